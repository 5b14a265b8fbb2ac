/*
 * Holds the business partner settings as one object, filled entirely through the constructor and
 * read through config.BusinessPartner, as AddressCopySystem does. Most properties have private
 * setters and are fixed once constructed; only LeadSql, CustomerSql and SupplierSql have public
 * setters and can be changed by anyone holding the instance. Parameters map one to one onto
 * properties, but some names differ: useGotonewCtrlTrigger feeds UseGoToNewCtrlTrigger,
 * showWebsiteButton feeds WebsiteButton, and useMandatorydBillTo and useMandatorydShipTo feed
 * UseMandatoryBillTo and UseMandatoryShipTo.
 */
namespace Toolbox.Model
{
    public class ConfigBusinessPartner
    {
        /// <summary>
        /// Takes 26 positional arguments, 19 of them bool; swapping two neighbouring bools still
        /// compiles, so callers must keep this exact order.
        /// </summary>
        public ConfigBusinessPartner(
            bool useAutoZipCode,
            bool useOpenWebsite,
            bool useGoToNew,
            bool useGotonewCtrlTrigger,
            bool useAutoCodes,
            bool usePasswordGenerator,
            bool passwordGeneratorButton,
            bool showWebsiteButton,
            int passwordGeneratorLenght,
            bool useFlags,
            bool useAddressCopySystem,
            bool useEmailButton,
            bool useUpdatePaymentTerm,
            bool useValidFederalTaxIdCheck,
            bool useStartInName,
            bool useShowOnlyCurrentUserBps,
            bool useHideFromList, 
            bool useMandatoryContactPerson, 
            string mandatoryContactPersonType,
            bool useMandatorydBillTo,
            string mandatoryBillToType,
            bool useMandatorydShipTo,
            string mandatoryShipToType,
            string leadSql, 
            string customerSql, 
            string supplierSql)
        {
            this.UseAutoZipCode = useAutoZipCode;
            this.UseOpenWebsite = useOpenWebsite;
            this.UseGoToNew = useGoToNew;
            this.UseGoToNewCtrlTrigger = useGotonewCtrlTrigger;
            this.UseAutoCodes = useAutoCodes;
            this.UsePasswordGenerator = usePasswordGenerator;
            this.PasswordGeneratorButton = passwordGeneratorButton;
            this.WebsiteButton = showWebsiteButton;
            // No range check is made; whatever length is passed is stored as is.
            this.PasswordGeneratorLenght = passwordGeneratorLenght;
            this.UseFlags = useFlags;
            this.UseAddressCopySystem = useAddressCopySystem;
            this.UseEmailButton = useEmailButton;
            this.UseUpdatePaymentTerm = useUpdatePaymentTerm;
            this.UseValidFederalTaxIdCheck = useValidFederalTaxIdCheck;
            this.UseStartInName = useStartInName;
            this.UseShowOnlyCurrentUserBps = useShowOnlyCurrentUserBps;
            this.UseHideFromList = useHideFromList;
            this.UseMandatoryContactPerson = useMandatoryContactPerson;
            // The type strings and SQL strings are stored unchecked, and null passes straight
            // through.
            this.MandatoryContactPersonType = mandatoryContactPersonType;
            this.UseMandatoryBillTo = useMandatorydBillTo;
            this.MandatoryBillToType = mandatoryBillToType;
            this.UseMandatoryShipTo = useMandatorydShipTo;
            this.MandatoryShipToType = mandatoryShipToType;
            this.LeadSql = leadSql;
            this.CustomerSql = customerSql;
            this.SupplierSql = supplierSql;
        }

        /// <summary>
        /// Each mandatory flag pairs with a ...Type string, which is stored even when its flag is
        /// false.
        /// </summary>
        public bool UseMandatoryContactPerson { get; private set; }

        public bool UseMandatoryBillTo { get; private set; }

        public string MandatoryBillToType { get; private set; }

        public bool UseMandatoryShipTo { get; private set; }

        public string MandatoryShipToType { get; private set; }

        /// <summary>
        /// These three SQL texts are the only mutable members; a change is seen by every reader of
        /// this instance.
        /// </summary>
        public string LeadSql { get; set; }

        public string CustomerSql { get; set; }

        public string SupplierSql { get; set; }

        public string MandatoryContactPersonType { get; private set; }

        public bool UseAutoZipCode { get; private set; }

        public bool UseOpenWebsite { get; private set; }

        public bool UseGoToNew { get; private set; }

        public bool UseGoToNewCtrlTrigger { get; private set; }

        public bool UseAutoCodes { get; private set; }

        public bool UsePasswordGenerator { get; private set; }

        public bool PasswordGeneratorButton { get; private set; }

        public bool WebsiteButton { get; private set; }

        public int PasswordGeneratorLenght { get; private set; }

        public bool UseFlags { get; private set; }

        /// <summary>
        /// AddressCopySystem reads this both when registering events and on each right-click.
        /// </summary>
        public bool UseAddressCopySystem { get; private set; }

        public bool UseEmailButton { get; private set; }

        public bool UseUpdatePaymentTerm { get; private set; }

        public bool UseValidFederalTaxIdCheck { get; private set; }

        public bool UseStartInName { get; private set; }

        public bool UseShowOnlyCurrentUserBps { get; private set; }

        public bool UseHideFromList { get; private set; }
    }
}
