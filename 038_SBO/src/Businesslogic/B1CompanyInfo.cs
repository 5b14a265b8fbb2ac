/*
 * Loads the company's settings with a single SQL query over OADM, ADM1, OADP and CINF and keeps
 * the result in a static field that every caller shares. GetCompanyInfo returns that cached
 * instance and loads it on first use. Refresh replaces it with a fresh load at once, and
 * ClearCache drops it so that the next GetCompanyInfo reloads. GetFromDatabase builds the query
 * and reads each column by its alias. It groups related columns into nested, mostly read-only
 * objects for address, paths, bank, pay-in form, decimal settings, partner defaults and tax
 * groups, then hands everything to the private constructor.
 */
using SBO.DI;
using System;
using System.Linq;
using System.Text;

namespace SBO.Businesslogic
{
    /// <summary>
    /// This class will be used to gain access to the compantInfo of a company.
    /// This should be a singleton. It can now be an statif cache.
    /// </summary>
    public class B1CompanyInfo
    {
        #region Members

        /// <summary>
        /// Shared by every caller of GetCompanyInfo. Null means nothing has been loaded yet or
        /// ClearCache has run. A change made through a public setter on the stored instance is seen
        /// by all later callers until this field is replaced.
        /// </summary>
        private static B1CompanyInfo _cachedCompanyInfo;

        /// <summary>
        /// Private, so instances come only from GetFromDatabase. The many positional string
        /// parameters must be passed in exactly this order, because swapping two of them still
        /// compiles and silently fills the wrong property.
        /// </summary>
        private B1CompanyInfo(string name, 
                              string phone1, 
                              string phone2, 
                              string fax,
                              string email, 
                              string manager, 
                              string localCurrency, 
                              string systemCurrency,
                              string federalTaxId,
                              string federalTaxId2, 
                              string federalTaxId3,
                              string additionalId,
                              string taxOffice,
                              string website,
                              string printHeader, 
                              string holidayCode, 
                              bool multiLanguageSupport, 
                              string logo, 
                              int defaultSalesEmployee,
                              int defaultLanguage,
                              bool directRate,
                              CompanyInfoPayInForm payInForm, 
                              CompanyInfoAddress address,
                              CompanyInfoPaths paths, 
                              CompanyInfoBank bank, 
                              CompanyInfoDecimalAndSeparators decimalAndSeparators, 
                              CompanyInfoBusinessPartnerSettings companyInfoBusinessPartnerSettings, 
                              CompanyInfoGlAccountDetermination companyInfoGlAccountDetermination)
        {
            this.Name = name;
            this.Phone1 = phone1;
            this.Phone2 = phone2;
            this.Fax = fax;
            this.Email = email;
            this.Manager = manager;
            this.LocalCurrency = localCurrency;
            this.SystemCurrency = systemCurrency;
            this.FederalTaxId = federalTaxId;
            this.FederalTaxId2 = federalTaxId2;
            this.FederalTaxId3 = federalTaxId3;
            this.AdditionalId = additionalId;
            this.TaxOffice = taxOffice;
            this.Website = website;
            this.PrintHeader = printHeader;
            this.HolidayCode = holidayCode;
            this.MultiLanguageSupport = multiLanguageSupport;
            this.Logo = logo;
            this.DefaultSalesEmployee = defaultSalesEmployee;
            this.DefaultLanguage = defaultLanguage;
            this.DirectRate = directRate;

            this.PayInForm = payInForm;
            this.Address = address;
            this.Paths = paths;
            this.Bank = bank;
            this.DecimalAndSeparators = decimalAndSeparators;
            this.BusinessPartnerSettings = companyInfoBusinessPartnerSettings;
            this.GlAccountDetermination = companyInfoGlAccountDetermination;

        }
        #endregion
        #region Properties

        /// <summary>
        /// Each string property here comes from a column wrapped in ISNULL(...,'') in the query, so
        /// an unset database field arrives as an empty string.
        /// </summary>
        public string Name { get; private set; }

        public string Phone1 { get; private set; }

        public string Phone2 { get; private set; }

        public string Fax { get; private set; }

        public string Email { get; private set; }

        public string Manager { get; private set; }

        public string LocalCurrency { get; private set; }

        public string SystemCurrency { get; private set; }

        public string FederalTaxId { get; private set; }

        public string FederalTaxId2 { get; private set; }

        public string FederalTaxId3 { get; private set; }

        public string AdditionalId { get; private set; }

        public string TaxOffice { get; private set; }

        public string Website { get; private set; }

        public string PrintHeader { get; private set; }

        public string HolidayCode { get; private set; }

        public bool MultiLanguageSupport { get; private set; }

        public string Logo { get; private set; }

        /// <summary>
        /// Unlike the properties above, this one and the next two have public setters, so code can
        /// change them on the shared cached instance. A Refresh, or a ClearCache followed by
        /// GetCompanyInfo, brings back the database values.
        /// </summary>
        public int DefaultSalesEmployee { get; set; }

        public int DefaultLanguage { get; set; }

        public bool DirectRate { get; set; }

        /// <summary>
        /// The nested objects below are created by GetFromDatabase. Only the last two can be
        /// changed after creation, through their own public setters.
        /// </summary>
        public CompanyInfoPayInForm PayInForm { get; private set; }

        public CompanyInfoAddress Address { get; private set; }

        public CompanyInfoPaths Paths { get; private set; }

        public CompanyInfoBank Bank { get; private set; }

        public CompanyInfoDecimalAndSeparators DecimalAndSeparators { get; private set; }

        public CompanyInfoBusinessPartnerSettings BusinessPartnerSettings { get; private set; }

        public CompanyInfoGlAccountDetermination GlAccountDetermination { get; private set; }
        #endregion
        #region Getter/Setter
        /// <summary>
        /// Lazy load: the first call, or the first after ClearCache, runs the query and stores the
        /// result. Later calls return the same instance without touching the database. If the load
        /// throws, the field stays null and the next call tries again.
        /// </summary>
        public static B1CompanyInfo GetCompanyInfo()
        {
            return _cachedCompanyInfo ?? (_cachedCompanyInfo = GetFromDatabase());
        }

        /// <summary>
        /// Reloads at once, whatever is cached. If GetFromDatabase throws, the assignment never
        /// happens and the earlier instance stays cached. Objects that callers already hold keep
        /// their old values, because a new instance replaces the field rather than updating the old
        /// one.
        /// </summary>
        public static void Refresh()
        {
            _cachedCompanyInfo = GetFromDatabase();
        }

        /// <summary>
        /// Builds one SELECT, runs it through a B1Recordset and reads each column by the alias
        /// given in the query. An alias in the query and the name in its read call must stay
        /// identical. DefaultSalesEmployee falls back to -1. The decimal settings, DirectRate and
        /// the language are read without any ISNULL fallback.
        /// </summary>
        private static B1CompanyInfo GetFromDatabase()
        {
            var sb = new StringBuilder();
            sb.Append("SELECT  ");
            // ISNULL(x,'') replaces a NULL column value with an empty string, so the string reads
            // below see '' for an unset field.
            sb.Append("ISNULL(T0.CompnyName,'') AS 'Name', ");
            sb.Append("ISNULL(T0.CompnyAddr,'') AS AddressFull, ");
            sb.Append("ISNULL(T1.Street,'') AS AddressStreet, ");
            sb.Append("ISNULL(T1.StreetNo,'') AS AddressStreetNo, ");
            sb.Append("ISNULL(T1.Block,'') AS AddressBlock, ");
            sb.Append("ISNULL(T1.City,'') AS AddressCity, ");
            sb.Append("ISNULL(T1.ZipCode,'') AS AddressZipCode, ");
            sb.Append("ISNULL(T1.County,'') AS AddressCounty, ");
            sb.Append("ISNULL(T1.State,'') AS AddressState, ");
            sb.Append("ISNULL(T1.Building,'') AS AddressBuilding, ");
            sb.Append("ISNULL(T0.Country,'') AS AddressCountry, ");
            sb.Append("ISNULL(T0.Phone1,'') AS Phone1, ");
            sb.Append("ISNULL(T0.Phone2,'') AS Phone2, ");
            sb.Append("ISNULL(T0.Fax,'') AS Fax, ");
            sb.Append("ISNULL(T0.E_Mail,'') AS Email, ");
            sb.Append("ISNULL(T0.Manager,'') AS Manager, ");
            sb.Append("ISNULL(T0.MainCurncy,'') AS LocalCurrency, ");
            sb.Append("ISNULL(T0.SysCurrncy,'') AS SystemCurrency, ");
            sb.Append("ISNULL(T0.TaxIdNum,'') AS FederalTaxId, ");
            sb.Append("ISNULL(T0.TaxIdNum2,'') AS FederalTaxId2, ");
            sb.Append("ISNULL(T0.TaxIdNum3,'') AS FederalTaxId3, ");
            sb.Append("ISNULL(T0.FreeZoneNo,'') AS AdditionalId, ");
            sb.Append("ISNULL(T0.RevOffice,'') AS TaxOffice, ");
            sb.Append("ISNULL(T0.CaredType,'') AS PayInFormType, ");
            sb.Append("ISNULL(T0.PBSNumber,'') AS PayInFormNumber, ");
            sb.Append("ISNULL(T0.PBSGroupNo,'') AS PayInFormGroupNumber, ");
            sb.Append("ISNULL(T1.IntrntAdrs,'') AS Website, ");
            sb.Append("ISNULL(T0.PrintHeadr,'') AS PrintHeader, ");
            sb.Append("ISNULL(T0.XmlPath,'') AS PathXml, ");
            sb.Append("ISNULL(T0.ExcelPath,'') AS PathExcel, ");
            sb.Append("ISNULL(T2.WordPath,'') AS PathWord, ");
            sb.Append("ISNULL(T2.BitmapPath,'') AS PathBitmap, ");
            sb.Append("ISNULL(T2.AttachPath,'') AS PathAttach, ");
            sb.Append("ISNULL(T2.ExtPath,'') AS PathExtension, ");

            sb.Append("ISNULL(T0.BankCountr,'') AS BankCountry, ");
            sb.Append("ISNULL(T0.DflBnkCode,'') AS BankCode, ");


            sb.Append("ISNULL(T0.DfCustTerm,'') AS DefaultPaymentTermForCustomer, ");
            sb.Append("ISNULL(T0.DfVendTerm,'') AS DefaultPaymentTermForVendor, ");
            sb.Append("ISNULL(T0.DfsVatItem,'') AS DefaultSalesTaxGroupItems, ");
            sb.Append("ISNULL(T0.DfsVatServ,'') AS DefaultSalesTaxGroupService, ");


            // Bank name and SWIFT come from ODSC, matched on the default bank country and code. As
            // scalar subqueries they give NULL when no row matches, because the inner ISNULL only
            // applies to a row that is found. SQL Server rejects the statement if more than one
            // row matches.
            sb.Append("(SELECT ISNULL(TS0.BankName,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankName, ");
            sb.Append("(SELECT ISNULL(TS0.SwiftNum,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankSwift, ");
            // IBAN and bank address come from DSC1, matched on country, bank code, branch and
            // account together. A default bank without a matching account row leaves all seven of
            // these columns NULL.
            sb.Append("(SELECT ISNULL(TS0.IBAN,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankIban, ");
            sb.Append("(SELECT ISNULL(TS0.Street,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankStreet, ");
            sb.Append("(SELECT ISNULL(TS0.Block,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankBlock, ");
            sb.Append("(SELECT ISNULL(TS0.City,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCity, ");
            sb.Append("(SELECT ISNULL(TS0.County,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCounty, ");
            sb.Append("(SELECT ISNULL(TS0.State,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankState, ");
            sb.Append("(SELECT ISNULL(TS0.ZipCode,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankZipCode, ");

            // Account and branch are read straight from OADM. They are also the keys the DSC1
            // subqueries above match on.
            sb.Append("ISNULL(T0.DflBnkAcct,'') AS BankAccount, ");
            sb.Append("ISNULL(T0.DflBranch,'') AS BankBranch, ");

            
            sb.Append("ISNULL(T0.HldCode,'') AS HolidayCode, ");
            sb.Append("ISNULL(T0.MultiLang,'') AS MultiLanguageSupport, ");

            // Falls back to -1 rather than an empty string, so a company with no default sales
            // employee yields -1 from the integer read below.
            sb.Append("ISNULL(T0.DfltSlp,-1) AS DefaultSalesEmployee, ");


            // These accuracy and separator columns are not wrapped in ISNULL, so a NULL in OADM
            // reaches the reads below unchanged.
            sb.Append("T0.SumDec AS AmountsAccuracy, ");
            sb.Append("T0.PriceDec AS PricesAccuracy, ");
            sb.Append("T0.RateDec AS RatesAccuracy, ");
            sb.Append("T0.QtyDec AS QuantitiesAccuracy, ");
            sb.Append("T0.PercentDec AS PercentAccuracy, ");
            sb.Append("T0.MeasureDec AS UnitsAccuracy, ");
            sb.Append("T0.QueryDec AS DecimalInQueryAccuracy, ");
            sb.Append("T0.DecSep AS DecimalSeparator, ");
            sb.Append("T0.ThousSep AS ThousandsSeparator, ");
            sb.Append("T0.CurOnRight AS CurOnRight, ");

            // The only value taken from CINF; it is read as an integer into DefaultLanguage.
            sb.Append("T3.Language AS DefaultLanguage, ");
            sb.Append("T0.DirectRate, ");

            // Last column, hence no trailing comma. Any column appended after it must add one to
            // this line.
            sb.Append("ISNULL(T2.LogoFile,'') AS Logo ");
            
            // Each JOIN ON 1=1 pairs every row of one table with every row of the next. The result
            // therefore has exactly one row only when OADM, ADM1, OADP and CINF each hold one row,
            // and none of the reads below chooses a row.
            sb.Append("FROM OADM T0 JOIN ADM1 T1 ON 1=1 JOIN OADP T2 ON 1=1 JOIN CINF T3 ON 1=1 ");
            // Every value below is read from this one recordset, which is built from the query
            // text.
            var rs = new B1Recordset(sb.ToString());
            
            string name = rs.GetValueAsString("Name");
            string phone1 = rs.GetValueAsString("Phone1");
            string phone2 = rs.GetValueAsString("Phone2");
            string fax = rs.GetValueAsString("Fax");
            string email = rs.GetValueAsString("Email");
            string manager = rs.GetValueAsString("Manager");
            string localCurrency = rs.GetValueAsString("LocalCurrency");
            string systemCurrency = rs.GetValueAsString("SystemCurrency");
            string federalTaxId = rs.GetValueAsString("FederalTaxId");
            string federalTaxId2 = rs.GetValueAsString("FederalTaxId2");
            string federalTaxId3 = rs.GetValueAsString("FederalTaxId3");
            string additionalId = rs.GetValueAsString("AdditionalId");
            string taxOffice = rs.GetValueAsString("TaxOffice");
            string website = rs.GetValueAsString("Website");
            string printHeader = rs.GetValueAsString("PrintHeader");
            string holidayCode = rs.GetValueAsString("HolidayCode");
            // Only the exact value "Y" counts as true. "N", the empty string from ISNULL, or any
            // other text gives false.
            bool multiLanguageSupport = rs.GetValueAsString("MultiLanguageSupport") == "Y";
            // -1 here means the database had no default sales employee, through the ISNULL
            // fallback in the query.
            int defaultSalesEmployee = rs.GetValueAsInteger("DefaultSalesEmployee");
            int defaultLanguage = rs.GetValueAsInteger("DefaultLanguage");
            string logo = rs.GetValueAsString("Logo");

            string payInFormGroupNumber = rs.GetValueAsString("PayInFormGroupNumber");
            string payInFormNumber = rs.GetValueAsString("PayInFormNumber");
            string payInFormType = rs.GetValueAsString("PayInFormType");
            // The argument order (group number, number, type) follows the constructor's parameter
            // list, not the order of the columns in the query.
            var payInForm = new CompanyInfoPayInForm(payInFormGroupNumber, payInFormNumber, payInFormType);

            // Address
            string addressFull = rs.GetValueAsString("AddressFull");
            string addressBlock = rs.GetValueAsString("AddressBlock");
            string addressCity = rs.GetValueAsString("AddressCity");
            string addressCountry = rs.GetValueAsString("AddressCountry");
            string addressCounty = rs.GetValueAsString("AddressCounty");
            string addressStreet = rs.GetValueAsString("AddressStreet");
            string addressStreetNo = rs.GetValueAsString("AddressStreetNo");
            string addressZipCode = rs.GetValueAsString("AddressZipCode");
            string adressState = rs.GetValueAsString("AddressState");
            string addressBuilding = rs.GetValueAsString("AddressBuilding");
            // The state goes ninth and the building last, following the constructor's parameter
            // list rather than the order of the reads above.
            var address = new CompanyInfoAddress(addressFull, addressBlock, addressCity, addressCountry, addressCounty, addressStreet, addressStreetNo, addressZipCode, adressState, addressBuilding);

            // Paths
            string pathAtach = rs.GetValueAsString("PathAttach");
            string pathBitmap = rs.GetValueAsString("PathBitmap");
            string pathExcel = rs.GetValueAsString("PathExcel");
            string pathExtension = rs.GetValueAsString("PathExtension");
            string pathWord = rs.GetValueAsString("PathWord");
            string pathXml = rs.GetValueAsString("PathXml");
            // The attachments path comes first, matching the constructor's parameter order.
            var paths = new CompanyInfoPaths(pathAtach, pathBitmap, pathExcel, pathExtension, pathWord, pathXml);

            // Bank Info
            string bankAccount = rs.GetValueAsString("BankAccount");
            string bankBranch = rs.GetValueAsString("BankBranch");
            string bankCode = rs.GetValueAsString("BankCode");
            string bankIban = rs.GetValueAsString("BankIban");
            string bankName = rs.GetValueAsString("BankName");
            string bankSwift = rs.GetValueAsString("BankSwift");

            string bankBlock = rs.GetValueAsString("BankBlock");
            string bankCity = rs.GetValueAsString("BankCity");
            // BankCountry comes from OADM, not from DSC1, so it is filled even when the bank
            // address subqueries find nothing.
            string bankCountry = rs.GetValueAsString("BankCountry");
            string bankCounty = rs.GetValueAsString("BankCounty");
            string bankState = rs.GetValueAsString("BankState");
            string bankStreet = rs.GetValueAsString("BankStreet");
            string bankZipCode = rs.GetValueAsString("BankZipCode");
            
            // Decimal & Separators
            int amountsAccuracy = rs.GetValueAsInteger("AmountsAccuracy");
            int pricesAccuracy = rs.GetValueAsInteger("PricesAccuracy");
            int ratesAccuracy = rs.GetValueAsInteger("RatesAccuracy");
            int quantitiesAccuracy = rs.GetValueAsInteger("QuantitiesAccuracy");
            int percentAccuracy = rs.GetValueAsInteger("PercentAccuracy");
            int unitsAccuracy = rs.GetValueAsInteger("UnitsAccuracy");
            int decimalsInQueryAccuracy = rs.GetValueAsInteger("DecimalInQueryAccuracy");
            string decimalSeperator = rs.GetValueAsString("DecimalSeparator");
            string thousandsSeperator = rs.GetValueAsString("ThousandsSeparator");
            // Read with the boolean accessor, unlike MultiLanguageSupport and DirectRate, which
            // are compared as strings against letter codes.
            bool displayCurrencyOnTheRight = rs.GetValueAsBoolean("CurOnRight");
            // The object named bankSettings holds the decimal places and separators. It becomes
            // the DecimalAndSeparators property, not part of the bank data.
            var bankSettings = new CompanyInfoDecimalAndSeparators(amountsAccuracy, pricesAccuracy, ratesAccuracy, quantitiesAccuracy, percentAccuracy, unitsAccuracy, decimalsInQueryAccuracy, decimalSeperator, thousandsSeperator, displayCurrencyOnTheRight);

            // Business Partner Settings
            int defaultPaymentTermForCustomer = rs.GetValueAsInteger("DefaultPaymentTermForCustomer");
            int defaultPaymentTermForVendor = rs.GetValueAsInteger("DefaultPaymentTermForVendor");

            // GL Account determination
            string defaultSalesTaxGroupItems = rs.GetValueAsString("DefaultSalesTaxGroupItems");
            string defaultSalesTaxGroupService = rs.GetValueAsString("DefaultSalesTaxGroupService");

            // Kept as the raw string. It becomes the DirectRate flag only in the constructor call
            // below, where any value other than "N" means true.
            string directRateStr = rs.GetValueAsString("DirectRate");

            // Hint: Method is wanted since it speeds up garbage collection.
            GC.Collect();
            // The bank address is built first because CompanyInfoBank takes it as its last
            // argument. These four objects are created only after the forced collection above.
            var companyInfoBankAddress = new CompanyInfoBankAddress(bankBlock, bankCity, bankCountry, bankCounty, bankState, bankStreet, bankZipCode);
            var companyInfoBank = new CompanyInfoBank(bankCode, bankName, bankBranch, bankAccount, bankIban, bankSwift, companyInfoBankAddress);
            var companyInfoBusinessPartnerSettings = new CompanyInfoBusinessPartnerSettings(defaultPaymentTermForCustomer, defaultPaymentTermForVendor);
            var companyInfoGlAccountDetermination = new CompanyInfoGlAccountDetermination(defaultSalesTaxGroupItems, defaultSalesTaxGroupService);
            
           
            // The DirectRate argument is directRateStr != "N". For example, "Y" gives true, "N"
            // gives false, and an empty string also gives true, which is the reverse of the
            // MultiLanguageSupport test.
            return new B1CompanyInfo(
                    name, 
                    phone1, 
                    phone2, 
                    fax, 
                    email, 
                    manager, 
                    localCurrency, 
                    systemCurrency,    
                    federalTaxId, 
                    federalTaxId2,
                    federalTaxId3,
                    additionalId, 
                    taxOffice,
                    website,
                    printHeader, 
                    holidayCode, 
                    multiLanguageSupport, 
                    logo, 
                    defaultSalesEmployee,
                    defaultLanguage, 
                    directRateStr != "N",
                    payInForm, 
                    address, 
                    paths, 
                    companyInfoBank, 
                    bankSettings, 
                    companyInfoBusinessPartnerSettings, 
                    companyInfoGlAccountDetermination);

        }
        #endregion


        /// <summary>
        /// Drops the cached instance without loading, so the next GetCompanyInfo runs the query
        /// again. Instances already handed out are not affected.
        /// </summary>
        public static void ClearCache()
        {
            _cachedCompanyInfo = null;
        }

        #region NestedClasses

        /// <summary>
        /// The full address text and the country come from OADM; the split street, block, city,
        /// county, state, zip and building parts come from ADM1.
        /// </summary>
        public class CompanyInfoAddress
        {
            public CompanyInfoAddress(string addressFull, string block, string city, string country, string county, string street, string streetNo, string zipCode, string state, string building)
            {
                AddressFull = addressFull;
                State = state;
                Block = block;
                City = city;
                Country = country;
                County = county;
                Street = street;
                StreetNo = streetNo;
                ZipCode = zipCode;
                Building = building;
            }

            public string State { get; private set; }
            public string AddressFull { get; private set; }
            public string Block { get; private set; }
            public string City { get; private set; }
            public string Country { get; private set; }
            public string County { get; private set; }
            public string Street { get; private set; }
            public string StreetNo { get; private set; }
            public string ZipCode { get; private set; }
            public string Building { get; private set; }
        }

        /// <summary>
        /// Combines the default bank's code, branch and account from OADM with the name and SWIFT
        /// from ODSC, and the IBAN and address from DSC1.
        /// </summary>
        public class CompanyInfoBank
        {
            /// <summary>
            /// The parameter order (code, name, branch, account, iban, swift, address) differs from
            /// the assignment order below, and callers must follow the parameter list.
            /// </summary>
            public CompanyInfoBank(string code, string name, string branch, string account, string iban, string swift, CompanyInfoBankAddress address)
            {
                Account = account;
                Branch = branch;
                Code = code;
                Iban = iban;
                Name = name;
                Swift = swift;
                Address = address;
            }

            public string Account { get; private set; }

            public string Branch { get; private set; }

            public string Code { get; private set; }

            public string Iban { get; private set; }

            public string Name { get; private set; }

            public string Swift { get; private set; }

            public CompanyInfoBankAddress Address { get; private set; }
        }

        /// <summary>
        /// All values except Country come from the DSC1 subqueries; Country is the default bank
        /// country from OADM.
        /// </summary>
        public class CompanyInfoBankAddress
        {
            public CompanyInfoBankAddress(string block, string city, string country, string county, string state, string street, string zipCode)
            {
                Block = block;
                City = city;
                Country = country;
                County = county;
                State = state;
                Street = street;
                ZipCode = zipCode;
            }

            public string Block { get; private set; }

            public string City { get; private set; }

            public string Country { get; private set; }

            public string County { get; private set; }

            public string State { get; private set; }

            public string Street { get; private set; }

            public string ZipCode { get; private set; }
        }

        /// <summary>
        /// Holds the XML and Excel paths from OADM and the Word, bitmap, attachment and extension
        /// paths from OADP, stored exactly as read.
        /// </summary>
        public class CompanyInfoPaths
        {
            public CompanyInfoPaths(string attachments, string bitmap, string excel, string extension, string word, string xml)
            {
                Attachments = attachments;
                Bitmap = bitmap;
                Excel = excel;
                Extension = extension;
                Word = word;
                Xml = xml;
            }

            public string Attachments { get; private set; }

            public string Bitmap { get; private set; }

            public string Excel { get; private set; }

            public string Extension { get; private set; }

            public string Word { get; private set; }

            public string Xml { get; private set; }
        }

        public class CompanyInfoPayInForm
        {
            public CompanyInfoPayInForm(string groupNumber, string number, string type)
            {
                GroupNumber = groupNumber;
                Number = number;
                Type = type;
            }

            public string GroupNumber { get; private set; }

            public string Number { get; private set; }

            public string Type { get; private set; }
        }

        /// <summary>
        /// Holds the integer accuracy settings and the separator strings as read from OADM; nothing
        /// here validates or converts them.
        /// </summary>
        public class CompanyInfoDecimalAndSeparators
        {
            public CompanyInfoDecimalAndSeparators(int amountsAccuracy, int pricesAccuracy, int ratesAccuracy, int quantitiesAccuracy, int percentAccuracy, int unitsAccuracy, int decimalsInQueryAccuracy, string decimalSeperator, string thousandsSeparator, bool displayCurrencyOnTheRight)
            {
                AmountsAccuracy = amountsAccuracy;
                PricesAccuracy = pricesAccuracy;
                RatesAccuracy = ratesAccuracy;
                QuantitiesAccuracy = quantitiesAccuracy;
                PercentAccuracy = percentAccuracy;
                UnitsAccuracy = unitsAccuracy;
                DecimalsInQueryAccuracy = decimalsInQueryAccuracy;
                DecimalSeperator = decimalSeperator;
                ThousandsSeparator = thousandsSeparator;
                DisplayCurrencyOnTheRight = displayCurrencyOnTheRight;
            }

            public int AmountsAccuracy { get; private set; }

            public int PricesAccuracy { get; private set; }

            public int RatesAccuracy { get; private set; }

            public int QuantitiesAccuracy { get; private set; }

            public int PercentAccuracy { get; private set; }

            public int UnitsAccuracy { get; private set; }

            public int DecimalsInQueryAccuracy { get; private set; }

            /// <summary>
            /// Spelled DecimalSeperator, and code that reads it must use this spelling.
            /// </summary>
            public string DecimalSeperator { get; private set; }

            public string ThousandsSeparator { get; private set; }

            public bool DisplayCurrencyOnTheRight { get; private set; }
        }

        /// <summary>
        /// Unlike most nested classes, this one and CompanyInfoGlAccountDetermination have public
        /// setters. A change made on the cached instance is therefore seen by every later caller
        /// until the cache is replaced.
        /// </summary>
        public class CompanyInfoBusinessPartnerSettings
        {
            public int DefaultPaymentTermForCustomer { get; set; }
            public int DefaultPaymentTermForVendor { get; set; }

            public CompanyInfoBusinessPartnerSettings(int defaultPaymentTermForCustomer, int defaultPaymentTermForVendor)
            {
                DefaultPaymentTermForCustomer = defaultPaymentTermForCustomer;
                DefaultPaymentTermForVendor = defaultPaymentTermForVendor;
            }
        }

        /// <summary>
        /// Holds the two default sales tax group codes read from OADM as strings.
        /// </summary>
        public class CompanyInfoGlAccountDetermination
        {
            public CompanyInfoGlAccountDetermination(string defaultSalesTaxGroupItems, string defaultSalesTaxGroupService)
            {
                DefaultSalesTaxGroupItems = defaultSalesTaxGroupItems;
                DefaultSalesTaxGroupService = defaultSalesTaxGroupService;
            }

            public string DefaultSalesTaxGroupItems { get; set; }
            public string DefaultSalesTaxGroupService { get; set; }
        }
        #endregion
    }
}
