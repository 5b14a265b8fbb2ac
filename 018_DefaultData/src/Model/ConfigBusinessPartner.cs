/*
 * Holds the business-partner half of the default-data configuration. Each property with a B1Field
 * attribute is bound to a column of the @BOY_DEFAULT_CONFIG table named on the class, and the data
 * layer uses these bindings to fill the object from a table row or form data source or to write it
 * back. The setters are internal, so code outside this assembly can only read the values.
 */
namespace DefaultData.Model
{
    using System;

    using SBO;

    [B1Table("@BOY_DEFAULT_CONFIG")]
    public class ConfigBusinessPartner : IB1Object
    {
        /// <summary>
        /// Leaves every property at its type default, with null strings and zero numbers, unlike
        /// GetEmptyObject.
        /// </summary>
        public ConfigBusinessPartner()
        {
        }

        /// <summary>
        /// Arguments are positional and many share a type, so swapping two ints or two strings
        /// still compiles. GetEmptyObject depends on this exact order, including
        /// territoryDescription between territory and interestOnArrears.
        /// </summary>
        public ConfigBusinessPartner(string type, int groupCustomer, int groupSupplier, string currency, int shipmentType, string project, string territory, string territoryDescription, double interestOnArrears, int pricelistCustomer, int pricelistSupplier, double discount, double creditLimit, double commitmentLevel, string holidays, string bankCountry, string bankName, string bankAccount, string taxTypeCustomer, string taxGroupCustomer, string taxTypeSupplier, string taxGroupSupplier, int languageCode)
        {
            this.Type = type;
            this.GroupCustomer = groupCustomer;
            this.GroupSupplier = groupSupplier;
            this.Currency = currency;
            this.ShipmentType = shipmentType;
            this.Project = project;
            this.Territory = territory;
            this.TerritoryDescription = territoryDescription;
            this.InterestOnArrears = interestOnArrears;
            this.PricelistCustomer = pricelistCustomer;
            this.PricelistSupplier = pricelistSupplier;
            this.Discount = discount;
            this.CreditLimit = creditLimit;
            this.CommitmentLevel = commitmentLevel;
            this.Holidays = holidays;
            this.BankCountry = bankCountry;
            this.BankName = bankName;
            this.BankAccount = bankAccount;
            this.TaxTypeCustomer = taxTypeCustomer;
            this.TaxGroupCustomer = taxGroupCustomer;
            this.TaxTypeSupplier = taxTypeSupplier;
            this.TaxGroupSupplier = taxGroupSupplier;
            this.LanguageCode = languageCode;
        }

        [B1Field("U_BOY_FPT")]
        public string Type { get; internal set; }

        [B1Field("U_BOY_FPGC")]
        public int GroupCustomer { get; internal set; }

        [B1Field("U_BOY_FPSC")]
        public int GroupSupplier { get; internal set; }

        [B1Field("U_BOY_FPV")]
        public string Currency { get; internal set; }

        [B1Field("U_BOY_FPFA")]
        public int ShipmentType { get; internal set; }

        [B1Field("U_BOY_FPPR")]
        public string Project { get; internal set; }

        [B1Field("U_BOY_FPOM")]
        public string Territory { get; internal set; }

        /// <summary>
        /// Has no B1Field attribute, so it is not stored in the table or written to XML;
        /// ConfigController fills it from a separate query whenever Territory is set.
        /// </summary>
        public string TerritoryDescription { get; internal set; }

        [B1Field("U_BOY_FPRG")]
        public double InterestOnArrears { get; internal set; }

        [B1Field("U_BOY_FPPL")]
        public int PricelistCustomer { get; internal set; }

        [B1Field("U_BOY_FPPLS")]
        public int PricelistSupplier { get; internal set; }

        [B1Field("U_BOY_FPSR")]
        public double Discount { get; internal set; }

        [B1Field("U_BOY_FPKM")]
        public double CreditLimit { get; internal set; }

        [B1Field("U_BOY_FPFM")]
        public double CommitmentLevel { get; internal set; }

        [B1Field("U_BOY_FPHE")]
        public string Holidays { get; internal set; }

        [B1Field("U_BOY_FPBL")]
        public string BankCountry { get; internal set; }

        [B1Field("U_BOY_FPBB")]
        public string BankName { get; internal set; }

        [B1Field("U_BOY_FPBK")]
        public string BankAccount { get; internal set; }

        [B1Field("U_BOY_FPMT")]
        public string TaxTypeCustomer { get; internal set; }

        [B1Field("U_BOY_FPMG")]
        public string TaxGroupCustomer { get; internal set; }

        [B1Field("U_BOY_FPMTL")]
        public string TaxTypeSupplier { get; internal set; }

        [B1Field("U_BOY_FPMGL")]
        public string TaxGroupSupplier { get; internal set; }

        /// <summary>
        /// Defaults to -1 in GetEmptyObject. Import validation checks the code only when it is
        /// above zero, so -1 and 0 both pass as unset.
        /// </summary>
        [B1Field("U_BOY_BPLANG")]
        public int LanguageCode { get; internal set; }

        /// <summary>
        /// Supplies the values for a newly created configuration row and the starting point of an
        /// XML import: Type "C", every numeric code and amount 0, every text empty, and
        /// LanguageCode -1. Fields missing from an imported file keep these values.
        /// </summary>
        public static ConfigBusinessPartner GetEmptyObject()
        {
            return new ConfigBusinessPartner("C", 0, 0, string.Empty, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, -1);
        }
    }
}
