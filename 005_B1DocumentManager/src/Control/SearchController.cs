/*
 * Runs one combined search over three sources: document files in configured folders, activity
 * attachments of a business partner, and SAP Business One records, all driven by the SearchOptions
 * given to the constructor. Search collects file hits first, then attachment hits, then database
 * hits into one list. For database hits, each requested object type code goes to a builder method
 * that returns a SearchObjects. It holds equality filters from the chosen business partner, item
 * and keyword values, plus Contains filters naming the columns and searchable user-defined fields
 * the term is matched against. The BusinessObjectSearch controller runs these descriptions, and
 * its notifications are relayed through Notify, while file and attachment hits are narrowed in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using BusinessObjectSearch.Control;
using BusinessObjectSearch.Model;
using Elderix.Utilities.EventHelper;
using SearchOptions = B1DocumentManager.Model.SearchOptions;
using SearchResult = B1DocumentManager.Model.SearchResult;
using BusinessObjectSearchController = BusinessObjectSearch.Control.SearchController;

namespace B1DocumentManager.Control
{
    /// <summary>
    /// Implements INotificationSender through the Notify event, which is filled only by forwarding
    /// the notifications of the database search it starts; each Search call works from the options
    /// again.
    /// </summary>
    public class SearchController : INotificationSender
    {
        /// <summary>
        /// The only state: every builder and filter reads its criteria from here, such as the
        /// search term, date range, business partner, item, keyword filters, category folders and
        /// the source flags. It is assigned once in the constructor and never replaced.
        /// </summary>
        private readonly SearchOptions _searchOptions;

        /// <summary>
        /// No check is made here; a null argument only surfaces when Search first reads a property.
        /// </summary>
        public SearchController(SearchOptions searchOptions)
        {
            _searchOptions = searchOptions;
        }

        /// <summary>
        /// Builds a fresh list on each call, in the order file hits, activity attachment hits,
        /// database hits. With both SearchInFiles and SearchInSapBusinessOne off, the list comes
        /// back empty.
        /// </summary>
        public List<SearchResult> Search()
        {
            var retVal = new List<SearchResult>();

            if (_searchOptions.SearchInFiles)
            {
                retVal.AddRange(GetFileSearchResults());

                // Attachments are fetched per business partner, so they join the results only when
                // a partner code is set; with SearchInFiles off they are never searched, even with
                // a partner.
                if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
                {
                    retVal.AddRange(GetActivityAttachments());
                }
            }

            if (_searchOptions.SearchInSapBusinessOne)
            {
                retVal.AddRange(GetSapObjectSearchResults());
            }

            return retVal;
        }

        /// <summary>
        /// Decides which object types to query, builds one SearchObjects per type, runs the
        /// external search once over all of them and maps its hits into this project's
        /// SearchResult.
        /// </summary>
        private IEnumerable<SearchResult> GetSapObjectSearchResults()
        {
            // These two flags gate the types tied to a business partner or to an item. With
            // neither a partner nor an item chosen, both are turned on, so nothing is gated out.
            bool includeBusinessPartnerObjectTypes = false;
            bool includeItemObjectTypes = false;

            if (string.IsNullOrEmpty(_searchOptions.BusinessPartner) && string.IsNullOrEmpty(_searchOptions.Item))
            {
                includeBusinessPartnerObjectTypes = includeItemObjectTypes = true;
            }
            else
            {
                // Once at least one of the two is chosen, only the matching group stays on.
                // Example: Item set and BusinessPartner empty gives includeItemObjectTypes true
                // and includeBusinessPartnerObjectTypes false, so codes "33", "2", "97", "24" and
                // "46" are skipped while "4" and every ungated code are kept.
                if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
                {
                    includeBusinessPartnerObjectTypes = true;
                }

                if (!string.IsNullOrEmpty(_searchOptions.Item))
                {
                    includeItemObjectTypes = true;
                }
            }

            // One entry per recognised code, in the order of ObjectTypesToIncludeInSearch; a code
            // listed twice gives two entries, and a code matched by no case adds nothing.
            var objectTypes = new List<SearchObjects>();
            foreach (string objectType in _searchOptions.ObjectTypesToIncludeInSearch)
            {
                switch (objectType)
                {
                    case "33":
                        // This continue belongs to the foreach, not the switch, so a gated type is
                        // dropped and the loop moves on to the next code.
                        if (!includeBusinessPartnerObjectTypes)
                        {
                            continue;
                        }

                        // Each builder reads its criteria straight from _searchOptions; the code
                        // itself is only passed through into the resulting SearchObjects.
                        objectTypes.Add(GetSearchObjectFromContactWithCustAndVend(objectType));

                        break;
                    case "2":
                        if (!includeBusinessPartnerObjectTypes)
                        {
                            continue;
                        }

                        objectTypes.Add(GetSearchObjectFromBusinessPartner(objectType));

                        break;
                    case "4":
                        if (!includeItemObjectTypes)
                        {
                            continue;
                        }

                        objectTypes.Add(GetSearchObjectFromItems(objectType));

                        break;
                    case "97":
                        if (!includeBusinessPartnerObjectTypes)
                        {
                            continue;
                        }

                        objectTypes.Add(GetSearchObjectFromSalesOpportunity(objectType));

                        break;
                    case "24":
                        if (!includeBusinessPartnerObjectTypes)
                        {
                            continue;
                        }

                        objectTypes.Add(GetSearchObjectFromIncomingPayment(objectType));

                        break;
                    case "46":
                        if (!includeBusinessPartnerObjectTypes)
                        {
                            continue;
                        }

                        objectTypes.Add(GetSearchObjectsFromOutgoingPayment(objectType));

                        break;
                    // From here on the codes are not gated by the two flags; each builder applies
                    // the partner or item value itself as a filter where it has a column for it.
                    case "202":
                        objectTypes.Add(GetSearchObjectsProductionOrder(objectType));

                        break;
                    case "191":
                        objectTypes.Add(GetSearchObjectFromServiceCall(objectType));

                        break;
                    case "171":
                        objectTypes.Add(GetSearchObjectFromEmployees(objectType));

                        break;
                    // Every code from here down shares one builder and differs only in the
                    // three-letter table base passed with it; the link from code to base exists
                    // only in these cases.
                    case "14":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RIN"));

                        break;
                    case "15":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DLN"));

                        break;
                    case "203":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DPI"));

                        break;
                    case "13":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "INV"));

                        break;
                    case "17":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RDR"));

                        break;
                    case "23":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "QUT"));

                        break;
                    case "16":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RDN"));

                        break;
                    case "19":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RPC"));

                        break;
                    case "204":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DPO"));

                        break;
                    case "20":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PDN"));

                        break;
                    case "18":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PCH"));

                        break;
                    case "540000006":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PQT"));

                        break;
                    case "22":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "POR"));

                        break;
                    case "21":
                        objectTypes.Add(GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RPD"));

                        break;
                }
            }

            // All object types go into one options object together with the term and date range;
            // the fixed 100 and the translated text are passed through unchanged.
            var searchOptions = new BusinessObjectSearch.Model.SearchOptions(_searchOptions.SearchTerm, objectTypes, _searchOptions.FromDate, _searchOptions.ToDate, 100, Translation.ExecutingSearch);
            var searchController = new BusinessObjectSearchController(searchOptions);
            // The handler is attached before Search runs, so notifications raised during the run
            // reach this class's subscribers. A new inner controller is made on every call, so
            // handlers do not pile up on one instance.
            searchController.Notify += BusinessObjectSearchControllerNotify;
            var searchResults = searchController.Search();

            // The fifth argument holds a file path for file hits and is left empty here; the last
            // carries the object key, which file hits leave empty. ToList runs the mapping at once
            // instead of deferring it.
            return searchResults.Select(searchResult => new SearchResult(searchResult.ObjectType, searchResult.Id, searchResult.Details, searchResult.Date, string.Empty, searchResult.ObjectKey)).ToList();
        }

        /// <summary>
        /// Prefix that qualifies every incoming payment column in the filters below.
        /// </summary>
        private const string IncomingPaymentTableName = "ORCT";

        /// <summary>
        /// Equality filters narrow the rows: the card code when a partner is chosen, and the
        /// project for each business partner keyword classified as Project. Contains filters list
        /// the payment columns, contact name, project name and user-defined fields the term may
        /// match. The item selection does not narrow this type.
        /// </summary>
        private SearchObjects GetSearchObjectFromIncomingPayment(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();


            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            string groupName;
            var filter = _searchOptions.BusinessPartnerKeywordsFilter;

            foreach (var filterItem in filter)
            {
                // GetTypeFromKeyword classifies the keyword key under the business partner root
                // and returns null when it cannot; only the Project kind adds a filter here, and
                // any other kind falls through the switch and adds nothing.
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.BusinessPartner, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    case KeywordType.Project:
                        searchObjectFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".Project", SearchOperation.Equals, filterItem.Value));

                        break;
                }
            }

            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".CardCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".CardName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".Address", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".PaymentRef", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".CounterRef", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".Comments", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(IncomingPaymentTableName + ".JrnlMemo", SearchOperation.Contains));
            // Columns of other tables carry their own table prefix rather than the payment prefix;
            // this method adds no join for them.
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OPRJ.PrjName", SearchOperation.Contains));
            // Appends a Contains filter for each searchable user-defined field of ORCT, so new
            // fields of the qualifying kinds are searched without changing this code.
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(IncomingPaymentTableName, IncomingPaymentTableName));

            // No join statements are passed (null), and the flag after them is false, as in the
            // other payment, activity, production order, service call and employee builders.
            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string ContactWithCustAndVendSearchTableName = "OCLG";

        /// <summary>
        /// Only a chosen business partner narrows activities; no keyword or item filter applies.
        /// The term is matched against details, card code, partner name from OCRD, phone, notes,
        /// contact name from OCPR and user-defined fields.
        /// </summary>
        private SearchObjects GetSearchObjectFromContactWithCustAndVend(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ContactWithCustAndVendSearchTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            // Set textfilter
            searchObjectTextFilters.Add(new SearchObjectFilter(ContactWithCustAndVendSearchTableName + ".Details", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ContactWithCustAndVendSearchTableName + ".CardCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCRD.CardName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ContactWithCustAndVendSearchTableName + ".Tel", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ContactWithCustAndVendSearchTableName + ".Notes", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(ContactWithCustAndVendSearchTableName, ContactWithCustAndVendSearchTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string OutgoingPaymentTableName = "OVPM";

        /// <summary>
        /// Built the same way as the incoming payment filters, column for column, but on OVPM,
        /// including the Project filter taken from business partner keywords.
        /// </summary>
        private SearchObjects GetSearchObjectsFromOutgoingPayment(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            string groupName;
            var filter = _searchOptions.BusinessPartnerKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.BusinessPartner, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    case KeywordType.Project:
                        searchObjectFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".Project", SearchOperation.Equals, filterItem.Value));

                        break;
                }
            }

            // Set textfilter
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".CardCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".CardName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".Address", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".PaymentRef", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".CounterRef", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".Comments", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OutgoingPaymentTableName + ".JrnlMemo", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OPRJ.PrjName", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(OutgoingPaymentTableName, OutgoingPaymentTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string ProductionOrderSearchTableName = "OWOR";

        /// <summary>
        /// Production orders are narrowed by both the item and the business partner when set, and
        /// by item keywords rather than business partner keywords.
        /// </summary>
        private SearchObjects GetSearchObjectsProductionOrder(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();


            if (!string.IsNullOrEmpty(_searchOptions.Item))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".ItemCode", SearchOperation.Equals, _searchOptions.Item));
            }

            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            string groupName;
            var filter = _searchOptions.ItemKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.Items, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                // Only a keyword classified as Document whose group name is "17" narrows OriginNum
                // to the keyword value; every other item keyword leaves this type untouched.
                if (keywordType == KeywordType.Document && groupName == "17")
                {
                    searchObjectFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".OriginNum", SearchOperation.Equals, filterItem.Value));
                }
            }

            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".ItemCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".Comments", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".JrnlMemo", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OITM.ItemName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".OriginNum", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".CardCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ProductionOrderSearchTableName + ".DocNum", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(ProductionOrderSearchTableName, ProductionOrderSearchTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string ServiceCallSearchTableName = "OSCL";

        /// <summary>
        /// Service calls are narrowed by the customer and itemCode columns, which play the roles of
        /// CardCode and ItemCode here. No keyword filters are applied.
        /// </summary>
        private SearchObjects GetSearchObjectFromServiceCall(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".customer", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            if (!string.IsNullOrEmpty(_searchOptions.Item))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".itemCode", SearchOperation.Equals, _searchOptions.Item));
            }

            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".customer", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".custmrName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".itemCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".itemName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".subject", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".descrption", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".resolution", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".manufSN", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ServiceCallSearchTableName + ".internalSN", SearchOperation.Contains));
            // Contact and partner phone columns are searched as well, so a call can be found by a
            // contact's or partner's phone number.
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Tel1", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Tel2", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Cellolar", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCRD.Phone1", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCRD.Phone2", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCRD.Cellular", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(ServiceCallSearchTableName, ServiceCallSearchTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string OHEMSearchTableName = "OHEM";

        /// <summary>
        /// Employees get no equality filters: none of the partner, item or keyword selections
        /// narrow this type, only the search term and the option flags.
        /// </summary>
        private SearchObjects GetSearchObjectFromEmployees(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            // The first entry is a SQL expression, not a column: it joins first, middle and last
            // name with spaces. For parts "Ann", "Marie", "Lee" it yields "Ann Marie Lee", so the
            // term "Marie Lee" matches although no single column contains it.
            var searchObjectTextFilters = new List<SearchObjectFilter>
                                          {
                                              new SearchObjectFilter(OHEMSearchTableName + ".firstName + ' ' + " + OHEMSearchTableName + ".middleName + ' ' + " + OHEMSearchTableName + ".lastName", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".jobTitle", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".officeTel", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".mobile", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".pager", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeTel", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".fax", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".email", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workStreet", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workBlock", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workZip", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workCity", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workCounty", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workState", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".workCountr", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeStreet", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeBlock", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeZip", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeCity", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeCounty", SearchOperation.Contains), 
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeState", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".homeCountr", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".govID", SearchOperation.Contains),
                                              new SearchObjectFilter(OHEMSearchTableName + ".remark", SearchOperation.Contains)
                                          };

            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(OHEMSearchTableName, OHEMSearchTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, false, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string OpportunitiesTableName = "OOPR";

        /// <summary>
        /// Opportunities are narrowed by card code and by business partner Project keywords, which
        /// map to ProjectCod here. The flag before the user options is true, unlike the payment
        /// builders.
        /// </summary>
        private SearchObjects GetSearchObjectFromSalesOpportunity(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            string groupName;
            var filter = _searchOptions.BusinessPartnerKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.BusinessPartner, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    case KeywordType.Project:
                        searchObjectFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".ProjectCod", SearchOperation.Equals, filterItem.Value));

                        break;
                }
            }

            // Set textfilter
            searchObjectTextFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".Name", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".CardCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".CardName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(OpportunitiesTableName + ".Memo", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OSLP.SlpName", SearchOperation.Contains));
            // Two name expressions are searched, with and without the middle name. For "Ann",
            // "Marie", "Lee" they give "Ann Marie Lee" and "Ann Lee", so either form of the term
            // matches.
            searchObjectTextFilters.Add(new SearchObjectFilter("OHEM.firstname+' '+OHEM.middlename+' '+OHEM.lastname", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter("OHEM.firstname+' '+OHEM.lastname", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(OpportunitiesTableName, OpportunitiesTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, true, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string ItemTableName = "OITM";

        /// <summary>
        /// Items are narrowed by item code and, when a partner is chosen, by OITM.CardCode; no
        /// keyword filters apply. The term is matched against code, name, bar code, foreign name,
        /// supplier catalogue number and user-defined fields.
        /// </summary>
        private SearchObjects GetSearchObjectFromItems(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.Item))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ItemTableName + ".ItemCode", SearchOperation.Equals, _searchOptions.Item));
            }

            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectFilters.Add(new SearchObjectFilter(ItemTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            // Set textfilter
            searchObjectTextFilters.Add(new SearchObjectFilter(ItemTableName + ".ItemCode", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ItemTableName + ".ItemName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ItemTableName + ".CodeBars", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ItemTableName + ".FrgnName", SearchOperation.Contains));
            searchObjectTextFilters.Add(new SearchObjectFilter(ItemTableName + ".SuppCatNum", SearchOperation.Contains));
            searchObjectTextFilters.AddRange(GetSearchableFieldsFromUdf(ItemTableName, ItemTableName));

            return new SearchObjects(objectType, searchObjectFilters, searchObjectTextFilters, null, true, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        private const string BusinessPartnerTableName = "OCRD";

        /// <summary>
        /// Despite the local names, searchObjectTextFilters here collects the equality filters and
        /// searchObjectFilters the Contains filters. The constructor call passes them in that
        /// swapped order, so SearchObjects receives equality filters second and Contains filters
        /// third, as in the other builders.
        /// </summary>
        private SearchObjects GetSearchObjectFromBusinessPartner(string objectType)
        {
            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectTextFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            string groupName;
            var filter = _searchOptions.BusinessPartnerKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.BusinessPartner, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    case KeywordType.Project:
                        // Project keywords become ProjectCod equalities on the partner itself,
                        // placed in the list that is passed as the equality filters.
                        searchObjectTextFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".ProjectCod", SearchOperation.Equals, filterItem.Value));

                        break;
                }
            }

            // Set textfilter
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".CardCode", SearchOperation.Contains));
            // The term reaches the partner record, its contact persons in OCPR, its addresses in
            // CRD1 and the sales employee name.
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".CardName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".CardFName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".Phone1", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".Phone2", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".Cellular", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".E_Mail", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".Fax", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".IntrntSite", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".LicTradNum", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(BusinessPartnerTableName + ".Free_Text", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Tel1", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Tel2", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Cellolar", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.E_MailL", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Fax", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Notes1", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Notes2", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.Address", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.Street", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.Block", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.ZipCode", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.City", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.County", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.State", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("CRD1.Country", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OSLP.SlpName", SearchOperation.Contains));
            // User-defined fields are gathered from all three tables, each qualified with its own
            // prefix.
            searchObjectFilters.AddRange(GetSearchableFieldsFromUdf(BusinessPartnerTableName, BusinessPartnerTableName));
            searchObjectFilters.AddRange(GetSearchableFieldsFromUdf("OCPR", "OCPR"));
            searchObjectFilters.AddRange(GetSearchableFieldsFromUdf("CRD1", "CRD1"));

            return new SearchObjects(objectType, searchObjectTextFilters, searchObjectFilters, null, true, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// Shared builder for every sales and purchase document type. The base gives three tables:
        /// for "INV" they are OINV for the header, INV1 for rows and INV10 for footer lines. As in
        /// the partner builder, searchObjectTextFilters holds the equality filters and
        /// searchObjectFilters the Contains filters. They are passed in that order, and this is the
        /// only builder that passes join statements.
        /// </summary>
        private SearchObjects GetSearchObjectFromSalesAndPurchaseDocuments(string objectType, string table)
        {
            string mainSearchTableName = "O" + table;
            string rowSearchTableName = table + "1";
            string footerTableName = table + "10";

            // Filter
            var searchObjectFilters = new List<SearchObjectFilter>();
            var searchObjectTextFilters = new List<SearchObjectFilter>();
            var joinStatements = new List<string>();

            // Set filter
            if (!string.IsNullOrEmpty(_searchOptions.BusinessPartner))
            {
                searchObjectTextFilters.Add(new SearchObjectFilter(mainSearchTableName + ".CardCode", SearchOperation.Equals, _searchOptions.BusinessPartner));
            }

            if (!string.IsNullOrEmpty(_searchOptions.Item))
            {
                // The item is compared with the row table's ItemCode, since a document carries its
                // items on its rows.
                searchObjectTextFilters.Add(new SearchObjectFilter(rowSearchTableName + ".ItemCode", SearchOperation.Equals, _searchOptions.Item));
            }

            string groupName;
            var filter = _searchOptions.BusinessPartnerKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.BusinessPartner, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    // A project can sit on the header or on a row, so it becomes a raw SQL
                    // condition with OR over both tables instead of a single equality filter.
                    // Example: value P'1 with base "INV" yields (OINV.Project = 'P''1' OR
                    // INV1.Project = 'P''1').
                    case KeywordType.Project:
                        var projectValue = EscapeSqlLiteral(filterItem.Value);
                        joinStatements.Add(("(" + mainSearchTableName + ".Project = '" + projectValue + "' OR " + rowSearchTableName + ".Project = '" + projectValue + "')"));
                        break;
                    case KeywordType.ProfitCenter:
                        searchObjectTextFilters.Add(new SearchObjectFilter(rowSearchTableName + ".OcrCode", SearchOperation.Equals, filterItem.Value));

                        break;
                    case KeywordType.Document:
                        // A Document keyword narrows DocNum to its value only when its group name
                        // equals this object type code. For any other type it still adds a DocNum
                        // equality, set to int.MinValue (-2147483648), which a document meets only
                        // if its number is that value.
                        searchObjectTextFilters.Add(groupName == objectType ? new SearchObjectFilter(mainSearchTableName + ".DocNum", SearchOperation.Equals, (filterItem.Value)) : new SearchObjectFilter(mainSearchTableName + ".DocNum", SearchOperation.Equals, int.MinValue.ToString()));

                        break;
                }
            }

            // Item keywords reuse the same groupName variable and filter list. Unlike partner
            // keywords, their Project value is compared with the row table only.
            filter = _searchOptions.ItemKeywordsFilter;

            foreach (var filterItem in filter)
            {
                var keywordType = KeywordController.GetTypeFromKeyword(RootType.Items, filterItem.Key, out groupName);

                if (keywordType == null)
                {
                    continue;
                }

                switch (keywordType)
                {
                    case KeywordType.ProfitCenter:
                        searchObjectTextFilters.Add(new SearchObjectFilter(rowSearchTableName + ".OcrCode", SearchOperation.Equals, filterItem.Value));

                        break;

                    case KeywordType.Project:
                        searchObjectTextFilters.Add(new SearchObjectFilter(rowSearchTableName + ".Project", SearchOperation.Equals, filterItem.Value));

                        break;

                    case KeywordType.Document:
                        searchObjectTextFilters.Add(groupName == objectType ? new SearchObjectFilter(mainSearchTableName + ".DocNum", SearchOperation.Equals, (filterItem.Value)) : new SearchObjectFilter(mainSearchTableName + ".DocNum", SearchOperation.Equals, int.MinValue.ToString()));

                        break;
                }
            }

            // Set textfilter
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".DocNum", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".CardCode", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".CardName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".PaymentRef", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".NumAtCard", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".Comments", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".Address", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".Address2", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".JrnlMemo", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(mainSearchTableName + ".TrackNo", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OCPR.Name", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OPRJ.PrjName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OSLP.SlpName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OHEM.firstName + ' ' + OHEM.middleName + ' ' + OHEM.lastName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OHEM.firstName + ' ' + OHEM.lastName", SearchOperation.Contains));

            // Header user-defined fields are placed between the header and row columns; the row
            // table's own user-defined fields come last.
            searchObjectFilters.AddRange(GetSearchableFieldsFromUdf(mainSearchTableName, mainSearchTableName));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".ItemCode", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".Dscription", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".SubCatNum", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".CodeBars", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".VendorNum", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".SerialNum", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter(rowSearchTableName + ".FreeTxt", SearchOperation.Contains));
            // OOCR, OPRJ_LINE and the footer table are referenced by name only; this method adds
            // no join for them.
            searchObjectFilters.Add(new SearchObjectFilter("OOCR.OcrName", SearchOperation.Contains));
            searchObjectFilters.Add(new SearchObjectFilter("OPRJ_LINE.PrjName", SearchOperation.Contains));
            // Footer lines come from the table named base plus 10, e.g. INV10 for base "INV".
            searchObjectFilters.Add(new SearchObjectFilter(footerTableName + ".LineText", SearchOperation.Contains));
            searchObjectFilters.AddRange(GetSearchableFieldsFromUdf(rowSearchTableName, rowSearchTableName));

            return new SearchObjects(objectType, searchObjectTextFilters, searchObjectFilters, joinStatements, true, _searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: P'1 becomes
        /// P''1. Null stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Relays each notification from the inner controller to this class's subscribers, keeping
        /// the inner sender; with no subscriber the notification is dropped.
        /// </summary>
        private void BusinessObjectSearchControllerNotify(object sender, NotifyEventArgs e)
        {
            if (Notify != null)
            {
                Notify(sender, e);
            }
        }

        /// <summary>
        /// Raised only by relaying the inner database search; the file and attachment searches
        /// raise nothing.
        /// </summary>
        public event NotifyDelegate Notify;

        /// <summary>
        /// Object type given to every file and activity attachment hit, which sets them apart from
        /// database hits in the combined list.
        /// </summary>
        public const string FileObjectType = "FILE";

        /// <summary>
        /// Searches one root only, business partner files or item files, chosen by SearchType; any
        /// other SearchType throws ArgumentOutOfRangeException. The filters run in a fixed order,
        /// each narrowing the array the previous one left: category folder, search term, creation
        /// date, keywords.
        /// </summary>
        private IEnumerable<SearchResult> GetFileSearchResults()
        {
            var retVal = new List<SearchResult>();

            var folderConfiguration = FolderConfigurationController.GetConfiguration();

            switch (_searchOptions.SearchType)
            {
                case RootType.BusinessPartner:

                    // The root folder from the folder configuration and the partner code go to
                    // FileHandler.GetFiles; the array it returns is then narrowed in place through
                    // the ref parameters.
                    var bpFiles = FileHandler.GetFiles(folderConfiguration.BpRootFolder, _searchOptions.BusinessPartner);

                    FilterByCategory(ref bpFiles, _searchOptions.CategoryFolderBusinessPartner);
                    FilterBySearchTerm(ref bpFiles);
                    FilterByDate(ref bpFiles);
                    FilterbyKeywords(ref bpFiles, _searchOptions.BusinessPartnerKeywordsFilter);

                    retVal.AddRange(bpFiles.Select(CreateSearchResultFromFile));

                    break;
                case RootType.Items:
                    // Same sequence for items, using the item root folder, item code, item
                    // category folder and item keywords.
                    var itemFiles = FileHandler.GetFiles(folderConfiguration.ItemsRootFolder, _searchOptions.Item);
                    FilterByCategory(ref itemFiles, _searchOptions.CategoryFolderItem);
                    FilterBySearchTerm(ref itemFiles);
                    FilterByDate(ref itemFiles);
                    FilterbyKeywords(ref itemFiles, _searchOptions.ItemKeywordsFilter);

                    retVal.AddRange(itemFiles.Select(CreateSearchResultFromFile));

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return retVal;
        }

        /// <summary>
        /// Keeps files whose directory path contains the category text, ignoring case; an empty or
        /// null category keeps all. Example: category "inv" keeps C:\Docs\BP1\Invoices\a.pdf, since
        /// its directory path upper-cased contains "INV". The match is a substring over the whole
        /// directory path, so any folder level can match.
        /// </summary>
        private static void FilterByCategory(ref string[] files, string categoryFolder)
        {
            if (!string.IsNullOrEmpty(categoryFolder))
            {
                files = files.Where(path => Path.GetDirectoryName(path).ToUpperInvariant().Contains(categoryFolder.ToUpperInvariant())).ToArray();
            }
        }

        /// <summary>
        /// Keeps files whose full path contains the search term, ignoring case, so the term can
        /// also match a folder name. An empty term keeps every file, since every string contains
        /// the empty string.
        /// </summary>
        private void FilterBySearchTerm(ref string[] files)
        {
            files = files.Where(file => file.ToUpperInvariant().Contains(_searchOptions.SearchTerm.ToUpperInvariant())).ToArray();
        }

        /// <summary>
        /// Builds the display name: the file name up to its first underscore plus the extension,
        /// then " - " and the folder that holds the file. Example:
        /// C:\Docs\BP1\Invoices\Offer_Project_P-01.pdf gives "Offer.pdf - Invoices". Without an
        /// underscore the whole file name is kept. The full path fills both the details and path
        /// arguments, and the date is the creation date without time.
        /// </summary>
        private static SearchResult CreateSearchResultFromFile(string file)
        {
            var fileName = Path.GetFileName(file);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);

            if (fileName != null)
            {
                var dash = fileName.IndexOf('_');

                if (dash != -1 && fileNameWithoutExtension != null)
                {
                    fileName = fileNameWithoutExtension.Remove(dash) + Path.GetExtension(file);
                }
            }

            var filePath = Path.GetDirectoryName(file);

            if (filePath != null)
            {
                // Takes the text after the last backslash, the folder directly holding the file;
                // with no backslash LastIndexOf gives -1 and the whole directory path is used.
                var directoryName = filePath.Substring(filePath.LastIndexOf("\\", StringComparison.Ordinal) + 1);

                fileName = fileName + " - " + directoryName;
            }

            var info = new FileInfo(file);

            return new SearchResult(FileObjectType, fileName, file, info.CreationTime.Date, file, string.Empty);
        }

        /// <summary>
        /// Keeps a file only when its full path contains every keyword as KEY_VALUE, ignoring case,
        /// with underscores in the value turned into hyphens first. Example: key "Project" and
        /// value "P_01" require "PROJECT_P-01" in the path, as in Offer_Project_P-01.pdf. Keywords
        /// combine with AND; an empty collection leaves the array unchanged.
        /// </summary>
        private static void FilterbyKeywords(ref string[] files, ICollection<KeyValuePair<string, string>> keywordsToMatch)
        {
            if (keywordsToMatch.Count > 0)
            {
                var filteredFiles = new List<string>();
                bool addFile;
                foreach (string file in files)
                {
                    addFile = true;
                    foreach (var keyword in keywordsToMatch)
                    {
                        if (file.ToUpperInvariant().Contains(keyword.Key.ToUpperInvariant() + "_" + keyword.Value.Replace('_', '-').ToUpperInvariant()) == false)
                        {
                            addFile = false;
                        }
                    }

                    if (addFile)
                    {
                        filteredFiles.Add(file);
                    }
                }

                files = filteredFiles.ToArray();
            }
        }

        /// <summary>
        /// Filters by creation day, and only when at least one bound differs from
        /// DateTime.MinValue, which stands for unset. An unset FromDate lets every date through,
        /// since no date is earlier than MinValue, and an unset ToDate removes the upper bound.
        /// Both comparisons include equality.
        /// </summary>
        private void FilterByDate(ref string[] files)
        {
            if (_searchOptions.FromDate != DateTime.MinValue || _searchOptions.ToDate != DateTime.MinValue)
            {
                var filteredFiles = new List<string>();

                foreach (var file in files)
                {
                    var info = new FileInfo(file);

                    if (info.CreationTime.Date >= _searchOptions.FromDate)
                    {
                        if (_searchOptions.ToDate == DateTime.MinValue || info.CreationTime.Date <= _searchOptions.ToDate)
                        {
                            filteredFiles.Add(file);
                        }
                    }
                }

                files = filteredFiles.ToArray();
            }
        }

        /// <summary>
        /// Reads a table's user-defined fields and returns a Contains filter for each of kind
        /// AlphaRegular, AlphaText, or any kind whose enum value lies between Rate and Measure
        /// inclusive; other kinds are left out. The column is prefix, ".U_" and alias, so alias
        /// Region on OCRD gives OCRD.U_Region. Every call here passes the same name as table and
        /// prefix.
        /// </summary>
        private static IEnumerable<SearchObjectFilter> GetSearchableFieldsFromUdf(string table, string tablePrefix)
        {
            var udfs = SBO.Businesslogic.UdfHelper.GetUdfsFromTable(table);

            return udfs.Where((udf) => udf.UdfType == SBO.Businesslogic.UdfType.AlphaRegular || udf.UdfType == SBO.Businesslogic.UdfType.AlphaText || (udf.UdfType >= SBO.Businesslogic.UdfType.Rate && udf.UdfType <= SBO.Businesslogic.UdfType.Measure)).Select((udf) => new SearchObjectFilter(tablePrefix + ".U_" + udf.Alias, SearchOperation.Contains)).ToList();
        }

        /// <summary>
        /// Fetches the partner's activity attachments and narrows them by term and date like the
        /// files, but with no category or keyword filter.
        /// </summary>
        private IEnumerable<SearchResult> GetActivityAttachments()
        {
            var retVal = new List<SearchResult>();

            var activityAttachments = ActivityAttachmentController.GetAttachments(_searchOptions.BusinessPartner);
            FilterAttachmentBySearchTerm(ref activityAttachments);
            FilterAttachmentByDate(ref activityAttachments);

            retVal.AddRange(activityAttachments.Select(CreateSearchResultFromActivityAttachment));

            return retVal;
        }

        /// <summary>
        /// Same bounds as FilterByDate, applied to AttachmentDate, which is compared directly
        /// instead of being cut to the day first as the file filter does.
        /// </summary>
        private void FilterAttachmentByDate(ref List<ActivityAttachment> activityAttachments)
        {
            if (_searchOptions.FromDate != DateTime.MinValue || _searchOptions.ToDate != DateTime.MinValue)
            {
                activityAttachments = activityAttachments.Where(a => a.AttachmentDate >= _searchOptions.FromDate && (_searchOptions.ToDate == DateTime.MinValue || a.AttachmentDate <= _searchOptions.ToDate)).ToList();
            }
        }

        /// <summary>
        /// Matches the term against the attachment's file name only, ignoring case, whereas file
        /// hits are matched on their full path.
        /// </summary>
        private void FilterAttachmentBySearchTerm(ref List<ActivityAttachment> activityAttachments)
        {
            activityAttachments = activityAttachments.Where(a => a.Filename.ToUpperInvariant().Contains(_searchOptions.SearchTerm.ToUpperInvariant())).ToList();
        }

        /// <summary>
        /// The file name is shown as stored, without the underscore trimming and folder suffix used
        /// for files; Path fills both the details and path arguments.
        /// </summary>
        private static SearchResult CreateSearchResultFromActivityAttachment(ActivityAttachment activityAttachment)
        {
            return new SearchResult(FileObjectType, activityAttachment.Filename, activityAttachment.Path, activityAttachment.AttachmentDate, activityAttachment.Path, string.Empty);
        }
    }
}
