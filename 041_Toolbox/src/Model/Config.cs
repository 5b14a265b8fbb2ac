/*
 * Holds the add-on settings as seven sections, one per area, each set once through the constructor
 * and read-only afterwards; feature classes read the section they need, such as BusinessPartner or
 * Documents.
 */
namespace Toolbox.Model
{
    public class Config
    {
        public Config(ConfigBusinessPartner businessPartner, ConfigItems items, ConfigDocuments documents, ConfigBanking banking, ConfigFinancials financials, ConfigHumanResources humanResources, ConfigUsability usability)
        {
            BusinessPartner = businessPartner;
            Items = items;
            Documents = documents;
            Banking = banking;
            Financials = financials;
            HumanResources = humanResources;
            Usability = usability;
        }

        /// <summary>
        /// Read by the email, website and payment-term features for their on/off options.
        /// </summary>
        public ConfigBusinessPartner BusinessPartner { get; private set; }

        public ConfigItems Items { get; private set; }

        public ConfigDocuments Documents { get; private set; }

        public ConfigBanking Banking { get; private set; }

        public ConfigFinancials Financials { get; private set; }

        public ConfigHumanResources HumanResources { get; private set; }

        public ConfigUsability Usability { get; private set; }
    }
}
