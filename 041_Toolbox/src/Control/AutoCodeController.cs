using SBO.Businesslogic;
using SBO.UI;

namespace Toolbox.Control
{
    /// <summary>
    /// The queries that give the next free code for new business partners (one per card type) and
    /// items. A query saved in the configuration replaces the default one; keywords in it (such as
    /// $[$item.column.type]) are filled from the form the code is meant for.
    /// </summary>
    internal static class AutoCodeController
    {
        public static string LeadSql(B1Form eventForm)
        {
            return FormSql(eventForm, ConfigurationController.GetConfiguration().BusinessPartner.LeadSql, DefaultLeadSql());
        }

        public static string CustomerSql(B1Form eventForm)
        {
            return FormSql(eventForm, ConfigurationController.GetConfiguration().BusinessPartner.CustomerSql, DefaultCustomerSql());
        }

        public static string SupplierSql(B1Form eventForm)
        {
            return FormSql(eventForm, ConfigurationController.GetConfiguration().BusinessPartner.SupplierSql, DefaultSupplierSql());
        }

        public static string ItemSql(B1Form eventForm)
        {
            return FormSql(eventForm, ConfigurationController.GetConfiguration().Items.ItemSql, DefaultItemSql());
        }

        public static string DefaultLeadSql()
        {
            return BusinessPartnerSql("L");
        }

        public static string DefaultCustomerSql()
        {
            return BusinessPartnerSql("C");
        }

        public static string DefaultSupplierSql()
        {
            return BusinessPartnerSql("S");
        }

        /// <summary>
        /// One above the highest numeric item code, leaving out the codes on the item ignore list.
        /// </summary>
        public static string DefaultItemSql()
        {
            return "SELECT ISNULL(MAX(CAST(ItemCode AS BIGINT)), 0) + 1 FROM OITM WHERE ISNUMERIC(ItemCode) = 1 " +
                   "AND ItemCode NOT IN (SELECT U_BOY_IGNORE FROM [@BOY_TOOLBOX_ACIC] WHERE U_BOY_IGNORE IS NOT NULL)";
        }

        /// <summary>
        /// One above the highest numeric code of the card type, leaving out the codes on the
        /// business partner ignore list.
        /// </summary>
        private static string BusinessPartnerSql(string cardType)
        {
            return "SELECT ISNULL(MAX(CAST(CardCode AS BIGINT)), 0) + 1 FROM OCRD WHERE CardType = '" + cardType + "' AND ISNUMERIC(CardCode) = 1 " +
                   "AND CardCode NOT IN (SELECT U_BOY_IGNORE FROM [@BOY_TOOLBOX_ACBC] WHERE U_BOY_IGNORE IS NOT NULL)";
        }

        private static string FormSql(B1Form eventForm, string sql, string defaultSql)
        {
            return DynamicItemData.ReplaceDynamicKeywordsWithData(-1, eventForm, string.IsNullOrEmpty(sql) ? defaultSql : sql);
        }
    }
}
