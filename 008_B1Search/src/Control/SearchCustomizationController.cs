/*
 * Keeps an in-memory copy of the search customization records from the BOY_63_SCONFIG user table,
 * keyed by upper-cased code. The copy is loaded from the database on first access and replaced as
 * a whole by Refresh. CreateDefaultConfiguration seeds the nineteen predefined records through
 * AddUdoObject. AddUdoObject checks the cached copy rather than the table, writes each missing
 * record, and then adds it to the cache so later lookups see it without a reload. GetNextCode asks
 * the database for the first unused code in the same SD-nnn format. RemoveCodeFromUserDefaults
 * strips a code from the semicolon-separated code lists stored in the BOY_63_0 table.
 */
using Elderix.Utilities;
using SBO.DI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace B1Search.Control
{
    /// <summary>
    /// Static only: the cached dictionary in _cachedConfigurations is the single shared state, and
    /// every getter and seeding method goes through it. The predefined codes below run from SD-001
    /// to SD-019 in the same prefix-plus-three-digits format that GetNextCode produces. GetNextCode
    /// skips them only when their rows already exist in the table.
    /// </summary>
    public static class SearchCustomizationController
    {
        // Predefined codes
        public const String ActivitiesCode = "SD-001";
        public const String APDocumentsCode = "SD-002";
        public const String APDocumentsAndLinesCode = "SD-003";
        public const String ARDocumentsCode = "SD-004";
        public const String ARDocumentsAndLinesCode = "SD-005";
        public const String BusinessPartnersCode = "SD-006";
        public const String EmployeesCode = "SD-007";
        public const String IncomingPaymentsCode = "SD-008";
        public const String ItemsCode = "SD-009";
        public const String OutgoingPaymentsCode = "SD-010";
        public const String ProductionCode = "SD-011";
        public const String SalesOpportunitiesCode = "SD-012";
        public const String ServiceCallsCode = "SD-013";
        public const String ServiceContractCode = "SD-014";
        public const String CustomerEquipmentCard = "SD-015";
        public const String WebGoogle = "SD-016";
        public const String WebBing = "SD-017";
        public const String WebWikipedia = "SD-018";
        public const String WebTwitter = "SD-019";

        /// <summary>
        /// Null until the first GetConfigurations, GetConfigurationsList or Refresh call. After
        /// that it always holds a dictionary, possibly empty, whose keys are upper-cased codes and
        /// whose values are built from table rows or added by AddUdoObject.
        /// </summary>
        private static Dictionary<String, Model.SearchCustomization> _cachedConfigurations;

        #region IsDefaultSearch

        /// <summary>
        /// Matches the exact string against the nineteen predefined constants, so the match is
        /// case-sensitive. This differs from the cache lookups, which upper-case the code: "sd-001"
        /// returns false here, while GetConfiguration("sd-001") still finds the SD-001 record. A
        /// null code falls through to the default branch and returns false.
        /// </summary>
        public static bool IsDefaultSearch(String code)
        {
            switch (code)
            {
                case ActivitiesCode:
                case APDocumentsCode:
                case APDocumentsAndLinesCode:
                case ARDocumentsCode:
                case ARDocumentsAndLinesCode:
                case BusinessPartnersCode:
                case EmployeesCode:
                case IncomingPaymentsCode:
                case ItemsCode:
                case OutgoingPaymentsCode:
                case ProductionCode:
                case SalesOpportunitiesCode:
                case ServiceCallsCode:
                case ServiceContractCode:
                case CustomerEquipmentCard:
                case WebGoogle:
                case WebBing:
                case WebWikipedia:
                case WebTwitter:
                    return true;

                default:
                    return false;
            }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Becomes true after the first load. Nothing shown sets the field back to null, and
        /// GetFromDatabase always returns a new dictionary, so once true it stays true.
        /// </summary>
        public static Boolean IsCached
        {
            get
            {
                return _cachedConfigurations != null;
            }
        }

        #endregion

        #region Get Configuration

        /// <summary>
        /// Retrives a search customization from the cache
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static Model.SearchCustomization GetConfiguration(String code)
        {
            // The first call here loads the whole table through GetConfigurations. The code is
            // upper-cased for both the lookup and the read, so a stored "SD-005" is found by
            // "sd-005". A null code throws on ToUpperInvariant before any lookup happens.
            Dictionary<String, Model.SearchCustomization> cachedConfigurations = GetConfigurations();
            if (cachedConfigurations.ContainsKey(code.ToUpperInvariant()) == false)
            {
                // An unknown code gives null instead of an exception, so callers must check the
                // result.
                return null;
            }
            return cachedConfigurations[code.ToUpperInvariant()];
        }

        /// <summary>
        /// Retrieves all configurations and cached them, the return the list of configurations.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<String, Model.SearchCustomization> GetConfigurations()
        {
            // if we aren't cached, retrieve it from database
            if (_cachedConfigurations == null)
            {
                // The table is read only once. Rows changed in the database afterwards are not
                // seen until Refresh replaces the dictionary.
                _cachedConfigurations = GetFromDatabase();
            }

            // now return it.
            return _cachedConfigurations;
        }

        /// <summary>
        /// Loads the cache if needed, like GetConfigurations, but returns the values rather than
        /// the dictionary itself.
        /// </summary>
        public static IEnumerable<Model.SearchCustomization> GetConfigurationsList()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }

            // ToList copies the values into a new list, so adding to or removing from the returned
            // list leaves the cache unchanged. The SearchCustomization objects inside the list are
            // the same instances the cache holds.
            return _cachedConfigurations
                .Select(cachedConfiguration => cachedConfiguration.Value)
                .ToList();
        }

        /// <summary>
        /// Replaces the reference instead of clearing the existing dictionary. A caller that kept
        /// the dictionary from an earlier GetConfigurations call goes on reading the old contents.
        /// </summary>
        public static void Refresh()
        {
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Retrieves all configurations from the database and returns the configurations
        /// </summary>
        /// <returns></returns>
        private static Dictionary<String, Model.SearchCustomization> GetFromDatabase()
        {
            // Builds a new dictionary on every call, so an empty table gives an empty dictionary,
            // never null.
            Dictionary<String, Model.SearchCustomization> result = new Dictionary<string, Model.SearchCustomization>();

            // The column list must match the names read by GetValueAsString and GetValueAsBoolean
            // in the loop below. Each U_ column is written with AppendFormat so that its suffix
            // appears once in the query.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("SELECT ");
            builder.AppendFormat("Code, ");
            builder.AppendFormat("Name, ");
            builder.AppendFormat("U_{0}, ", "BOY_RMKS");
            builder.AppendFormat("U_{0}, ", "BOY_GNAME");
            builder.AppendFormat("U_{0}, ", "BOY_STYPE");
            builder.AppendFormat("U_{0}, ", "BOY_CANDELETE");
            builder.AppendFormat("U_{0}, ", "BOY_ACTIVE");
            builder.AppendFormat("U_{0}, ", "BOY_RESTRING");
            builder.AppendFormat("U_{0}, ", "BOY_SQL");
            builder.AppendFormat("U_{0}, ", "BOY_UFUNCTION");
            builder.AppendFormat("U_{0}, ", "BOU_ACSTRING");
            builder.AppendFormat("U_{0}, ", "BOY_USR");
            builder.AppendFormat("U_{0}, ", "BOY_CATE");
            builder.AppendFormat("U_{0} ", "BOY_USRS");
            // The @ prefix and square brackets address the user-defined table BOY_63_SCONFIG.
            builder.AppendFormat("FROM [@{0}] ", "BOY_63_SCONFIG");
            // Rows arrive sorted by search type and then by code.
            builder.AppendFormat("ORDER BY U_{0}, Code ", "BOY_STYPE");

            // The reader is opened before the try block, so Close in the finally block runs only
            // once GetRecords has succeeded.
            SBO.DataAccess.IDataLayerReader records = SBO.DataAccess.DataLayer.GetRecords(builder.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow udo in records.Rows)
                {
                    // The code is upper-cased here, and this upper-cased form is also what the
                    // SearchCustomization object receives as its Code.
                    String code = udo.GetValueAsString("Code").ToUpperInvariant();
                    String name = udo.GetValueAsString("Name");
                    String remarks = udo.GetValueAsString("U_BOY_RMKS");
                    String category = udo.GetValueAsString("U_BOY_CATE");
                    String groupName = udo.GetValueAsString("U_BOY_GNAME");
                    String searchType = udo.GetValueAsString("U_BOY_STYPE");
                    Boolean canDelete = udo.GetValueAsBoolean("U_BOY_CANDELETE");
                    Boolean active = udo.GetValueAsBoolean("U_BOY_ACTIVE");
                    String resultString = udo.GetValueAsString("U_BOY_RESTRING");
                    String sql = udo.GetValueAsString("U_BOY_SQL");
                    String userFunction = udo.GetValueAsString("U_BOY_UFUNCTION");
                    String acceptStringField = udo.GetValueAsString("U_BOU_ACSTRING");
                    String isMyDataImplemented = udo.GetValueAsString("U_BOY_USR");
                    // The stored integer is cast straight to UserSetting without a range check, so
                    // any integer in the column becomes an enum value.
                    Shared.Model.UserSetting users = (Shared.Model.UserSetting)udo.GetValueAsInteger("U_BOY_USRS");

                    // An empty search type column falls back to Custom. Otherwise the text is
                    // parsed as an integer and cast to SearchType, matching the
                    // Convert.ToInt32(...).ToString() form that AddUdoObject writes. Non-numeric
                    // text makes Convert.ToInt32 throw, which aborts the whole load.
                    Model.SearchType st = Model.SearchType.Custom;
                    if (string.IsNullOrEmpty(searchType) == false)
                    {
                        st = (Model.SearchType)Convert.ToInt32(searchType);
                    }
                    
                    // Dictionary.Add throws on a repeated key. Two rows whose codes differ only in
                    // letter case therefore fail the load, because both upper-case to the same
                    // key.
                    result.Add(code.ToUpperInvariant(), new Model.SearchCustomization(code, name, remarks, groupName, st, canDelete, active, resultString, sql, userFunction, acceptStringField, isMyDataImplemented, users, category));
                }
            }
            finally
            {
                // Closes the reader whether the loop finishes or throws partway.
                records.Close();
            }
            
            return result;
        }

        #endregion

        #region Create default configuration

        /// <summary>
        /// Seeds the nineteen predefined searches one by one through AddUdoObject, which skips any
        /// code already in the cache. Calling this again adds only records that are still missing.
        /// Every seeded record has canDelete false, active true and UserSetting.All, and passes the
        /// remarks text "Predefined search option". The name and the group name are the same value:
        /// a translated label for business searches, and a fixed "Web: ..." label for the four web
        /// searches.
        /// </summary>
        public static void CreateDefaultConfiguration()
        {
            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ActivitiesCode,
                                                        SBO.QuariFen.LRF.SboTranslation.Activities,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.Activities,
                                                        Model.SearchType.Activities,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.APDocumentsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.ApDocuments,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.ApDocuments,
                                                        Model.SearchType.ApDocuments,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

        // Same pattern as the other entries, but the label comes from LRF.Translation instead of
        // SBO.QuariFen.LRF.SboTranslation.
        AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.APDocumentsAndLinesCode,
                                                    LRF.Translation.ApDocumentLines,
                                                    "Predefined search option",
                                                    LRF.Translation.ApDocumentLines,
                                                    Model.SearchType.ApDocumentsAndLines,
                                                    false,
                                                    true,
                                                    String.Empty,
                                                    String.Empty,
                                                    String.Empty,
                                                    String.Empty,
                                                    String.Empty,
                                                    Shared.Model.UserSetting.All,
                                                    String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ARDocumentsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.ArDocuments,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.ArDocuments,
                                                        Model.SearchType.ArDocuments,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ARDocumentsAndLinesCode, 
                                                        LRF.Translation.ArDocumentLines,
                                                        "Predefined search option",
                                                        LRF.Translation.ArDocumentLines,
                                                        Model.SearchType.ArDocumentsAndLines,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.BusinessPartnersCode,
                                                        SBO.QuariFen.LRF.SboTranslation.BusinessPartners,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.BusinessPartners,
                                                        Model.SearchType.BusinessPartners,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.EmployeesCode,
                                                        SBO.QuariFen.LRF.SboTranslation.Employees,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.Employees,
                                                        Model.SearchType.Employees,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.IncomingPaymentsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.IncomingPayments,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.IncomingPayments,
                                                        Model.SearchType.IncomingPayments,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ItemsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.Items,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.Items,
                                                        Model.SearchType.Items,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.OutgoingPaymentsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.OutgoingPayments,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.OutgoingPayments,
                                                        Model.SearchType.OutgoingPayments,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ProductionCode,
                                                        SBO.QuariFen.LRF.SboTranslation.Production,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.Production,
                                                        Model.SearchType.Production,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.SalesOpportunitiesCode,
                                                        SBO.QuariFen.LRF.SboTranslation.SalesOpportunities,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.SalesOpportunities,
                                                        Model.SearchType.SalesOpportunities,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ServiceCallsCode,
                                                        SBO.QuariFen.LRF.SboTranslation.ServiceCalls,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.ServiceCalls,
                                                        Model.SearchType.ServiceCalls,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.ServiceContractCode,
                                                        SBO.QuariFen.LRF.SboTranslation.ServiceContract,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.ServiceContract,
                                                        Model.SearchType.ServiceContract,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.CustomerEquipmentCard,
                                                        SBO.QuariFen.LRF.SboTranslation.CustomerEquipmentCard,
                                                        "Predefined search option",
                                                        SBO.QuariFen.LRF.SboTranslation.CustomerEquipmentCard,
                                                        Model.SearchType.CustomerEquipmentCard,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

            // The four web entries take fixed English labels instead of translated ones and map to
            // the Google, Bing, Wikipedia and Twitter search types.
            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.WebGoogle,
                                                       "Web: Google",
                                                        "Predefined search option",
                                                        "Web: Google",
                                                        Model.SearchType.Google,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));


            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.WebBing,
                                                        "Web: Bing",
                                                        "Predefined search option",
                                                        "Web: Bing",
                                                        Model.SearchType.Bing,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));


            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.WebWikipedia,
                                                        "Web: Wikipedia",
                                                        "Predefined search option",
                                                        "Web: Wikipedia",
                                                        Model.SearchType.Wikipedia,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));


            AddUdoObject(new Model.SearchCustomization(SearchCustomizationController.WebTwitter,
                                                        "Web: Twitter",
                                                        "Predefined search option",
                                                        "Web: Twitter",
                                                        Model.SearchType.Twitter,
                                                        false,
                                                        true,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        String.Empty,
                                                        Shared.Model.UserSetting.All,
                                                        String.Empty));

        }

        /// <summary>
        /// Checks existence against the cache, not the table, so the first call also loads the
        /// cache from the database. Only code, name, remarks, group name, search type and the
        /// delete flag are written to the user table. The object added to the cache is the one
        /// passed in, carrying every value given to its constructor.
        /// </summary>
        private static void AddUdoObject(Model.SearchCustomization configuration)
        {
            Dictionary<String, Model.SearchCustomization> cachedConfigurations = GetConfigurations();

            // The key is upper-cased as in GetFromDatabase, so a code already in the table in any
            // letter case is treated as present and not added again.
            if (cachedConfigurations.ContainsKey(configuration.Code.ToUpperInvariant()) == false)
            {
                B1UserObjectMasterData udo = new B1UserObjectMasterData("BOY_63_SCONFIG");
                udo["Code"].ValueAsString = configuration.Code;
                // Name and group name go through ShortenString with 100 and 254 respectively
                // before they are written.
                udo["Name"].ValueAsString = configuration.Name.ShortenString(100);
                udo["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
                udo["U_BOY_GNAME"].ValueAsString = configuration.GroupName.ShortenString(254);
                // The enum is stored as its integer in text form, which GetFromDatabase parses
                // back with Convert.ToInt32.
                udo["U_BOY_STYPE"].ValueAsString = Convert.ToInt32(configuration.SearchType).ToString();
                udo["U_BOY_CANDELETE"].ValueAsBoolean = configuration.CanDelete;

                // The cache entry is added only after udo.Add returns, so the cache lists a code
                // only once its write call has completed.
                udo.Add();

                cachedConfigurations.Add(configuration.Code.ToUpperInvariant(), configuration);
            }
        }

        #endregion

        #region Get next code

        /// <summary>
        /// Runs one T-SQL batch that counts up from SD-001 until it finds a code with no row in
        /// BOY_63_SCONFIG, then returns that code. For example, with SD-001 to SD-019 present and
        /// SD-020 absent it returns "SD-020". If SD-005 has been deleted, it returns "SD-005" even
        /// though higher codes exist, so gaps are filled first.
        /// </summary>
        public static string GetNextCode()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DECLARE @counter AS INTEGER; ");
            sb.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sb.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");
            sb.AppendFormat("SET @counter = 1; ");
            sb.AppendFormat("SET @counterPadded = '001'; ");
            sb.AppendFormat("SET @prefix = 'SD-'; ");
            sb.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_63_SCONFIG");
            sb.AppendFormat("BEGIN ");
            sb.AppendFormat("SET @counter = @counter+1; ");
            // Zero-pads the counter to three digits by prefixing "000" and keeping the rightmost
            // three characters. Counter 7 gives "0007" and then "007"; counter 42 gives "00042"
            // and then "042".
            sb.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sb.AppendFormat("END ");

            // The loop exits on the first code with no matching row, so the selected value is
            // always a code that was unused when it was checked.
            sb.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            return SBO.DataAccess.DataLayer.GetValueAsString(sb.ToString());
        }

        #endregion

        #region Remove code form users setting

        /// <summary>
        /// Removes one code from every user's custom-search list in the BOY_63_0 table, where each
        /// code is stored followed by a semicolon. For example, with code "SD-020", the value
        /// "SD-001;SD-020;" becomes "SD-001;".
        /// </summary>
        public static void RemoveCodeFromUserDefaults(string code)
        {
            StringBuilder sb = new StringBuilder();
            // The variable holds at most eight characters, so a code of up to seven characters
            // plus its semicolon fits whole.
            sb.AppendFormat("DECLARE @codeToRemove NVARCHAR(8);");
            // Single quotes in the code are doubled so the value stays inside the N'...' literal.
            // The semicolon is appended here so that only a whole list entry is matched.
            sb.AppendFormat("SET @codeToRemove = N'{0};';", (code ?? String.Empty).Replace("'", "''"));
            sb.AppendFormat("UPDATE [@{0}] ", "BOY_63_0");
            // The column is cast to NVARCHAR(4000) before REPLACE and LIKE are applied, so only
            // the first 4000 characters take part, and the update writes back that cast result.
            sb.AppendFormat("SET U_{0} = REPLACE(CAST(U_{0} AS NVARCHAR(4000)), @codeToRemove, '') ", "BOY_63_CUSTOMSE");
            // Limits the update to rows whose list actually contains the code followed by a
            // semicolon.
            sb.AppendFormat("WHERE CAST(U_{0} AS NVARCHAR(4000)) LIKE '%'+@codeToRemove+'%'", "BOY_63_CUSTOMSE");
            
            SBO.DataAccess.DataLayer.ExecuteCommand(sb.ToString());
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Returns the group name of the first cached entry with the given search type. Many custom
        /// entries can share SearchType.Custom, so which one is first depends on the dictionary's
        /// enumeration. When no entry matches, FirstOrDefault yields a default pair whose Value is
        /// null, and reading GroupName then throws.
        /// </summary>
        public static String GetGroupNamePredefined(Model.SearchType searchType)
        {
            Dictionary<String, Model.SearchCustomization> dictionary = GetConfigurations();
            var r = dictionary.FirstOrDefault(c => c.Value.SearchType == searchType);
            return r.Value.GroupName;
        }
        
        #endregion
    }
}
