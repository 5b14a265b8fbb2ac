/*
 * Stores and restores each user's default search options in the BOY_63_0 user table, one record
 * per user, whose Code and Name are the username. Flags are kept as "Y"/"N" strings, custom search
 * codes as one semicolon-terminated string, and an open-ended date range end as DateTime.MinValue.
 * GetUserDefault feeds GetSingleSearchOption, which narrows the saved defaults to one category but
 * keeps the date range and the closed/own-data flags. The remaining methods filter the
 * customizations from SearchCustomizationController down to the active ones the current user may
 * see, for a search picker's valid values and for the default or custom search lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using B1Search.Model;
using SBO.DI;
using SBO.Enviroment;

using Shared.Control;
using SBO.QuariFen.LRF;

namespace B1Search.Control
{
    public static class SearchOptionsController
    {
        /// <summary>
        /// Read once when the class is first used, so every lookup and save in this class is keyed
        /// by the user logged on at that moment; ValidForCurrentUser reads the name again instead.
        /// </summary>
        static readonly String Username = UserInformation.CurrentUser.Username;

        public static SearchOptions GetUserDefault()
        {
            var table = new B1UserTable("BOY_63_0");
            // Without a saved record, the built-in defaults are returned with the code of every
            // active custom search the user may see added.
            if (!table.GetByKey(Username))
            {
                //No user defaults exists. Return all options.
                var defaultSearchOptions = SearchOptions.GetDefaultSearchOptions();
                foreach (var searchCustomization in GetCustomSearches())
                {
                    defaultSearchOptions.CustomSearches.Add(searchCustomization.Code);
                }
                return defaultSearchOptions;
            }

            // Any stored value other than exactly "Y", including an empty field, reads as false.
            var activities = table["U_BOY_63_ACTIVITIES"].ValueAsString == "Y";
            var serviceCalls = table["U_BOY_63_SERVICE_CLS"].ValueAsString == "Y";
            var serviceContracts = table["U_BOY_63_SERCON"].ValueAsString == "Y";
            var custEqpmnt = table["U_BOY_63_CEC"].ValueAsString == "Y";
            var salesOpportunities = table["U_BOY_63_SALES_OPP"].ValueAsString == "Y";
            var outGoingPayments = table["U_BOY_63_OUTPAYMENTS"].ValueAsString == "Y";
            var apDocuments = table["U_BOY_63_AP_DOCS"].ValueAsString == "Y";
            var arDocuments = table["U_BOY_63_AR_DOCS"].ValueAsString == "Y";
            var apDocumentsLines = table["U_BOY_63_AP_DOCSL"].ValueAsString == "Y";
            var arDocumentsLines = table["U_BOY_63_AR_DOCSL"].ValueAsString == "Y";
            var production = table["U_BOY_63_PRODUCTION"].ValueAsString == "Y";
            var incomingPayments = table["U_BOY_63_INPAYMENTS"].ValueAsString == "Y";
            var employees = table["U_BOY_63_EMPLOYEES"].ValueAsString == "Y";
            var items = table["U_BOY_63_ITEMS"].ValueAsString == "Y";
            var businessPartners = table["U_BOY_63_BPS"].ValueAsString == "Y";
            var alsoClosed = table["U_BOY_63_ALSOCLOSED"].ValueAsString == "Y";
            var onlyMyData = table["U_BOY_63_ONLYMYDATA"].ValueAsString == "Y";
            // An open-ended range that SaveTo wrote as DateTime.MinValue reads back as
            // DateTime.MaxValue.
            var toDate = table["U_BOY_63_TO_DATE"].ValueAsDateTimeEx;
            if (toDate == DateTime.MinValue)
                toDate = DateTime.MaxValue;
            var dateRange = new DateRange(table["U_BOY_63_FROM_DATE"].ValueAsDateTimeEx, toDate);
            // SaveTo ends every code with ';', so "A;B;" splits into "A", "B" and an empty string,
            // which the filter below drops; an empty field gives an empty list.
            var customSearches = table["U_BOY_63_CUSTOMSE"].ValueAsString.Split(';');
            return new SearchOptions(activities, serviceCalls, serviceContracts, custEqpmnt, salesOpportunities, outGoingPayments, apDocuments, arDocuments, apDocumentsLines, arDocumentsLines, production, incomingPayments, employees, items, businessPartners, alsoClosed, onlyMyData, dateRange, customSearches.Where(s => !string.IsNullOrEmpty(s)).ToList());
        }

        /// <summary>
        /// Creates the user's record on first save and updates it afterwards; either failure throws
        /// ApplicationException carrying the GetLastError text, so nothing is reported through the
        /// status bar here.
        /// </summary>
        public static void SaveAsDefault(SearchOptions searchOptions)
        {
            var table = new B1UserTable("BOY_63_0");
            string id = Username;
            if (!table.GetByKey(Username))
            {
                //New
                table.Code = id;
                // Code and Name both hold the username, so GetByKey(Username) finds this record on
                // the next read or save.
                table.Name = id;
                SaveTo(table, searchOptions);
                if (!table.Add())
                    throw new ApplicationException("Could not add defaults for user '" + id + "': " + GetLastError.ErrorNumberAndDescription);
            }
            else
            {
                //Update
                SaveTo(table, searchOptions);
                if (!table.Update())
                    throw new ApplicationException("Could not update defaults for user '" + id + "': " + GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Fills every column of the record but does not add or update it; callers must follow with
        /// Add or Update.
        /// </summary>
        private static void SaveTo(B1UserTable defaultsTable, SearchOptions searchOptions)
        {
            // The username is also written to its own column, besides the record key.
            defaultsTable["U_BOY_63_USERCODE"].ValueAsString = Username;
            defaultsTable["U_BOY_63_ACTIVITIES"].ValueAsString = searchOptions.Activities ? "Y" : "N";
            defaultsTable["U_BOY_63_SERVICE_CLS"].ValueAsString = searchOptions.ServiceCalls ? "Y" : "N";
            defaultsTable["U_BOY_63_SERCON"].ValueAsString = searchOptions.ServiceContract ? "Y" : "N";
            defaultsTable["U_BOY_63_CEC"].ValueAsString = searchOptions.CustomerEquipmentCard ? "Y" : "N";
            defaultsTable["U_BOY_63_SALES_OPP"].ValueAsString = searchOptions.SalesOpportunities ? "Y" : "N";
            defaultsTable["U_BOY_63_OUTPAYMENTS"].ValueAsString = searchOptions.OutgoingPayments ? "Y" : "N";
            defaultsTable["U_BOY_63_AP_DOCS"].ValueAsString = searchOptions.ApDocuments ? "Y" : "N";
            defaultsTable["U_BOY_63_AR_DOCS"].ValueAsString = searchOptions.ArDocuments ? "Y" : "N";
            defaultsTable["U_BOY_63_AR_DOCSL"].ValueAsString = searchOptions.ArDocumentLines ? "Y" : "N";
            defaultsTable["U_BOY_63_AP_DOCSL"].ValueAsString = searchOptions.ApDocumentLines ? "Y" : "N";
            defaultsTable["U_BOY_63_PRODUCTION"].ValueAsString = searchOptions.Production ? "Y" : "N";
            defaultsTable["U_BOY_63_INPAYMENTS"].ValueAsString = searchOptions.IncomingPayments ? "Y" : "N";
            defaultsTable["U_BOY_63_EMPLOYEES"].ValueAsString = searchOptions.Employees ? "Y" : "N";
            defaultsTable["U_BOY_63_ITEMS"].ValueAsString = searchOptions.Items ? "Y" : "N";
            defaultsTable["U_BOY_63_BPS"].ValueAsString = searchOptions.BusinessPartners ? "Y" : "N";
            defaultsTable["U_BOY_63_ONLYMYDATA"].ValueAsString = searchOptions.OnlyMyData ? "Y" : "N";
            defaultsTable["U_BOY_63_ALSOCLOSED"].ValueAsString = searchOptions.AlsoClosedData ? "Y" : "N";
            defaultsTable["U_BOY_63_FROM_DATE"].ValueAsDateTimeEx = searchOptions.DateRange.From;
            // Appends ';' after each code: ["A","B"] becomes "A;B;", and an empty list becomes an
            // empty string, matching the split in GetUserDefault.
            defaultsTable["U_BOY_63_CUSTOMSE"].ValueAsString = searchOptions.CustomSearches.Aggregate(string.Empty, (current, c) => current + (c + ";"));
            // MaxValue means no upper bound and is written as MinValue, the marker GetUserDefault
            // turns back into MaxValue.
            DateTime toDate = searchOptions.DateRange.To;
            if (toDate == DateTime.MaxValue)
                toDate = DateTime.MinValue;
            defaultsTable["U_BOY_63_TO_DATE"].ValueAsDateTimeEx = toDate; //No support for null value for whatever reason..
        }

        /// <summary>
        /// Starts from the saved defaults, so the date range, AlsoClosedData and OnlyMyData carry
        /// over. It then clears every category and custom search before enabling only the one asked
        /// for. Each call reads the defaults table again.
        /// </summary>
        public static SearchOptions GetSingleSearchOption(SearchType searchType, String customSearchCode)
        {
            var searchOptions = GetUserDefault();
            searchOptions.Activities = false;
            searchOptions.ApDocumentLines = false;
            searchOptions.ApDocuments = false;
            searchOptions.ArDocumentLines = false;
            searchOptions.ArDocuments = false;
            searchOptions.BusinessPartners = false;
            searchOptions.Employees = false;
            searchOptions.IncomingPayments = false;
            searchOptions.Items = false;
            searchOptions.OutgoingPayments = false;
            searchOptions.Production = false;
            searchOptions.SalesOpportunities = false;
            searchOptions.ServiceCalls = false;
            searchOptions.ServiceContract = false;
            searchOptions.CustomerEquipmentCard = false;
            searchOptions.CustomSearches.Clear();

            // The two AndLines types turn on both header and line searches, and Custom adds
            // customSearchCode as given. A type with no case here, such as SearchType.Normal,
            // returns options with every category off.
            switch (searchType)
            {
                case SearchType.Activities:
                    searchOptions.Activities = true;
                    break;
                case SearchType.ServiceCalls:
                    searchOptions.ServiceCalls = true;
                    break;
                case SearchType.SalesOpportunities:
                    searchOptions.SalesOpportunities = true;
                    break;
                case SearchType.OutgoingPayments:
                    searchOptions.OutgoingPayments = true;
                    break;
                case SearchType.ApDocuments:
                    searchOptions.ApDocuments = true;
                    break;
                case SearchType.ArDocuments:
                    searchOptions.ArDocuments = true;
                    break;
                case SearchType.ArDocumentsAndLines:
                    searchOptions.ArDocumentLines = true;
                    searchOptions.ArDocuments = true;
                    break;
                case SearchType.ApDocumentsAndLines:
                    searchOptions.ApDocumentLines = true;
                    searchOptions.ApDocuments = true;
                    break;
                case SearchType.Production:
                    searchOptions.Production = true;
                    break;
                case SearchType.IncomingPayments:
                    searchOptions.IncomingPayments = true;
                    break;
                case SearchType.Employees:
                    searchOptions.Employees = true;
                    break;
                case SearchType.Items:
                    searchOptions.Items = true;
                    break;
                case SearchType.BusinessPartners:
                    searchOptions.BusinessPartners = true;
                    break;
                case SearchType.ServiceContract:
                    searchOptions.ServiceContract = true;
                    break;
                case SearchType.CustomerEquipmentCard:
                    searchOptions.CustomerEquipmentCard = true;
                    break;
                case SearchType.Custom:
                    searchOptions.CustomSearches.Add(customSearchCode);
                    break;
            }
            return searchOptions;
        }

        /// <summary>
        /// Builds key/caption pairs, starting with the plain search under SearchType.Normal as an
        /// integer string. Each active customization the user may see adds its type's integer as
        /// key, or "&lt;Custom integer&gt;_&lt;code&gt;" for custom searches, captioned with its
        /// Name. Dictionary.Add throws if two entries produce the same key, for example two valid
        /// customizations of one built-in type.
        /// </summary>
        public static Dictionary<string,string> GetSingleSearchValidValues()
        {
            var baseSearch = new Dictionary<String, string>() {{Convert.ToInt32(SearchType.Normal).ToString(), SboTranslation.Search}};
            foreach (var customSearches in SearchCustomizationController.GetConfigurations().Where(s => s.Value.Active))
            {
                if (ValidForCurrentUser(customSearches.Value))
                {
                    baseSearch.Add(customSearches.Value.SearchType == SearchType.Custom
                                       ? string.Format("{0}_{1}", Convert.ToInt32(SearchType.Custom), customSearches.Value.Code)
                                       : Convert.ToInt32(customSearches.Value.SearchType).ToString(),
                                       customSearches.Value.Name);
                }
            }

            return baseSearch;

        }

        /// <summary>
        /// Returns every active customization the user may see, of any search type.
        /// </summary>
        public static IEnumerable<SearchCustomization> GetDefaultSearches()
        {
            //Due to Out Of Memory exceptions, call ToList here
            return SearchCustomizationController.GetConfigurations().Where(s => s.Value.Active).Where(searchCustomization => ValidForCurrentUser(searchCustomization.Value)).Select(searchCustomization => searchCustomization.Value).ToList();
        }

        public static IEnumerable<SearchCustomization> GetCustomSearches()
        {
            // Same filter as GetDefaultSearches, limited to SearchType.Custom; GetUserDefault uses
            // it when the user has no saved record.
            return SearchCustomizationController.GetConfigurations().Where(s => s.Value.Active && s.Value.SearchType == SearchType.Custom).Where(searchCustomization => ValidForCurrentUser(searchCustomization.Value)).Select(searchCustomization => searchCustomization.Value).ToList();
        }

        private static Boolean ValidForCurrentUser(SearchCustomization validationConfig)
        {
            // The name is lower-cased before matching against the customization's Users and
            // UserSetting, unlike the cached Username used as the table key.
            String username = UserInformation.CurrentUser.Username.ToLowerInvariant();
            return UserController.IsRelevantForUser(username, validationConfig.Users, validationConfig.UserSetting);
        }
    }
}
