/*
 * Runs a keyword search over the selected object types and over custom SQL searches, and returns
 * one sorted list of result lines. DoSearch walks the enabled categories of SearchOptions in a
 * fixed order and raises a progress notification before each one. Each Add…To method builds a
 * parameterized SELECT that ORs a LIKE test over fixed columns plus searchable user-defined
 * fields, then turns the rows into SearchResultLine objects labelled with a group name and a row
 * count. Custom searches take their SQL and display template from a SearchCustomization and splice
 * the search term into the SQL text. User-defined field names are read once from CUFD into a
 * static cache shared by all instances, and the static SearchCanceled flag is checked between
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using B1Search.Model;
using B1Search.LRF;

using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.DataAccess;
using SBO.QuariFen.LRF;

namespace B1Search.Control
{
    /// <summary>
    /// Search controller class that finds all relevant objects of a specific type.
    /// </summary>
    public class SearchController
    {
        #region Constants and Fields

        /// <summary>
        /// Const used to indicate the search term in custom searches
        /// </summary>
        private const string CustomSearchSearchTerm = "{SearchTerm}";

        /// <summary>
        /// Pattern string to find translateable character
        /// </summary>
        private const string CustomSearchPatternForResultString = @"\{(?<result>.[a-zA-Z0-9_ ]*)\}";

        /// <summary>
        /// Options selected for the search
        /// </summary>
        private readonly SearchOptions _searchOptions;

        /// <summary>
        /// The term to search for
        /// </summary>
        private readonly string _searchString;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchController"/> class.
        /// </summary>
        /// <param name="searchOptions">Options selected for the search</param>
        /// <param name="searchString">The term to search for</param>
        public SearchController(SearchOptions searchOptions, string searchString)
        {
            // Both values are only stored here. Every query built later reads them, and nothing in
            // this class changes them after construction.
            this._searchOptions = searchOptions;
            this._searchString = searchString;
        }

        #endregion

        #region Events

        /// <summary>
        /// Notification delegate used to inform GUI about progress
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Notification arguments</param>
        public delegate void NotificationDelegate(object sender, NotificationEventArgs e);

        /// <summary>
        /// Notification event used to inform GUI about progress
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// Indicates whether a search was canceled
        /// </summary>
        public static bool SearchCanceled = false;
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Search for all changes since the last search
        /// </summary>
        /// <returns>List of new, updated objects</returns>
        public IEnumerable<SearchResultLine> DoSearch()
        {
            // counter is the 1-based step number shown in progress messages, and NotifyProgress
            // advances it by reference. total adds the number reported by
            // GetNumberOfActiveSearchOptions to the number of custom searches. If that reports 3
            // and there are 2 custom searches, the messages run from (1/5) to (5/5).
            int counter = 1;
            int total = this._searchOptions.GetNumberOfActiveSearchOptions();
            total += this._searchOptions.CustomSearches.Count();

            // All categories append to this one list. Any exception escapes DoSearch, so a failure
            // in a later category means no list is returned at all, not a partial one.
            var result = new List<SearchResultLine>();
            // A predefined category runs only when its option is set and SearchCanceled is still
            // false. The flag is static, so setting it stops the remaining categories of every
            // running controller. This class starts it at false and never resets it.
            if (this._searchOptions.Activities && !SearchCanceled)
            {
                // Progress is raised before the query, so the message names the step that is
                // running while the database call blocks.
                this.NotifyProgress(ref counter, total);
                // Each Add…To call issues its own query and closes its own reader before the next
                // category starts.
                this.AddActivitiesTo(result);
            }

            if (this._searchOptions.BusinessPartners && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddBusinessPartnersTo(result);
            }

            if (this._searchOptions.Items && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddItemsTo(result);
            }

            if (this._searchOptions.SalesOpportunities && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddSalesOpportunitiesTo(result);
            }

            if (this._searchOptions.IncomingPayments && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddIncomingPaymentsTo(result);
            }

            if (this._searchOptions.OutgoingPayments && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddOutgoingPaymentsTo(result);
            }

            if (this._searchOptions.Production && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddProductionsTo(result);
            }

            if (this._searchOptions.ServiceCalls && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddServiceCallsTo(result);
            }

            if (this._searchOptions.ServiceContract && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddServiceContractTo(result);
            }

            if (this._searchOptions.CustomerEquipmentCard && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddCustomerEquipmentCardTo(result);
            }

            if (this._searchOptions.Employees && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddEmployeesTo(result);
            }

            // AR documents, and AP documents below, issue one query per document type but count as
            // a single progress step.
            if (this._searchOptions.ArDocuments && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddArDocumentsTo(result);
            }

            if (this._searchOptions.ApDocuments && !SearchCanceled)
            {
                this.NotifyProgress(ref counter, total);
                this.AddApDocumentsTo(result);
            }

            // Custom searches run after every predefined category and do not read SearchCanceled.
            // Once this point is reached, all of them run.
            if (this._searchOptions.CustomSearches.Any())
            {
                foreach (var custom in this._searchOptions.CustomSearches)
                {
                    try
                    {
                        this.NotifyProgress(ref counter, total);
                        // GetConfiguration turns the stored entry into the SearchCustomization
                        // whose Sql, ResultString, ActivatorString, GroupName and Code are read by
                        // AddSearchCustomizations.
                        this.AddSearchCustomizations(SearchCustomizationController.GetConfiguration(custom), result);
                    }
                    catch (SqlErrorException)
                    {
                        // Allow sql exception to go on
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any non-SQL failure is rethrown as a plain Exception whose message is
                        // the custom search entry, a line break, then the original message. Only
                        // the message text is carried over, not the original exception object.
                        throw new Exception($"{custom}: {Environment.NewLine} {ex.Message}");
                    }
                }
            }

            // The final order comes from SearchResultLine's own comparison, not from the order in
            // which the categories ran.
            result.Sort();
            // The same List instance is returned as an IEnumerable, already sorted.
            return result;
        }

        #endregion

        /// <summary>
        /// Runs one custom search. The stored SQL gets the search term spliced in as text, each row
        /// is rendered through the ResultString template, and every line is tagged with the group
        /// name plus the row count. Each line's object type is "CS-" plus the customization code,
        /// and its key comes from the activator column, or is empty when none is configured.
        /// </summary>
        private void AddSearchCustomizations(SearchCustomization searchCustomization, List<SearchResultLine> result)
        {
            // Regex.Replace returns a new string, so the customization's stored Sql stays
            // unchanged for the next search.
            var queryString = searchCustomization.Sql;

            // The {SearchTerm} placeholder is matched case-insensitively, and its braces match
            // literally because no digits follow them, so {searchterm} works too. A null term
            // becomes empty, and single quotes are doubled so the term can sit inside a quoted SQL
            // literal: it's becomes it''s. Unlike the predefined searches, the term becomes part
            // of the SQL text instead of being sent as a parameter.
            queryString = Regex.Replace(queryString, CustomSearchSearchTerm, (this._searchString ?? string.Empty).Replace("'", "''"), RegexOptions.IgnoreCase);
            IDataLayerReader reader;
            try
            {
                // Only the query call is wrapped here. A failure becomes a SqlErrorException that
                // carries the customization code, the SQL after substitution and the original
                // exception, and DoSearch passes that exception through unchanged.
                reader = DataLayer.GetRecords(queryString);
            }
            catch (Exception ex)
            {
                throw new SqlErrorException($"Error in B1 Search Customization SQL: {searchCustomization.Code}", queryString, ex);
            }

            try
            {
                // Field names are ordered longest first so that a name containing a shorter one is
                // replaced before the shorter one can cut into it. With {CardName} and {Card} in
                // the template, CardName is substituted first. OrderByDescending is deferred, so
                // the sort runs again each time a row enumerates it.
                var ordenedResultList = GetResults(searchCustomization.ResultString).OrderByDescending(x => x.Length);

                // The lines of this customization are kept apart from the shared list so the group
                // label can be stamped on exactly these lines once the count is known.
                var innerResult = new List<SearchResultLine>();
                var countOfResult = 0;
                foreach (var row in reader.Rows)
                {
                    // The braces are stripped from the whole template for every row, leaving the
                    // field names as bare text to replace. For example, "{DocNum} - {CardName}"
                    // becomes "DocNum - CardName", and a row with DocNum 15 and CardName C001 then
                    // yields "15 - C001".
                    string result2 = searchCustomization.ResultString
                        .Replace("{", string.Empty)
                        .Replace("}", string.Empty);
                    // Aggregate threads the text through one Replace per field name, starting from
                    // the brace-free template and feeding each result into the next Replace.
                    result2 = ordenedResultList.Aggregate(result2, (current, fieldName) =>
                    {
                        // The column's type picks the format. Dates print as the current culture's
                        // short date. Doubles use the "N" format, with grouped thousands and the
                        // culture's default decimals, so 1234.5 prints as 1,234.50 under en-US.
                        // Every other type is taken as its string value.
                        var type = row.GetColumnType(fieldName);
                        switch (type)
                        {
                            case DataLayerColumnType.DateTime:
                                return current.Replace(fieldName, row.GetValueAsDateTime(fieldName).ToShortDateString());
                            case DataLayerColumnType.Double:
                                return current.Replace(fieldName, row.GetValueAsDouble(fieldName).ToString("N"));
                            default:
                                return current.Replace(fieldName, row.GetValueAsString(fieldName));
                        }

                    });

                    var activator = string.Empty;
                    // ActivatorString names a column whose value becomes the line's key. When it
                    // is empty, the key stays an empty string.
                    if (!string.IsNullOrEmpty(searchCustomization.ActivatorString))
                    {
                        activator = row.GetValueAsString(searchCustomization.ActivatorString);
                    }

                    // The interpolation puts the literal CS- before the code, so code 7 gives the
                    // object type CS-7. This keeps custom lines apart from the numeric object
                    // types used by the predefined searches.
                    innerResult.Add(new SearchResultLine(string.Empty, result2, $"{"CS-"}{searchCustomization.Code}", activator));

                    countOfResult++;
                }

                // The group label needs the final row count, so it is built after the loop and
                // written into every collected line. Three rows in a group named Orders give
                // "Orders (3)".
                var groupName = $"{searchCustomization.GroupName} ({countOfResult})";
                foreach (var itemInList in innerResult)
                {
                    itemInList.TypeString = groupName;
                }

                // This customization's lines reach the shared list only after every row has
                // rendered. If a row throws, none of its lines are added.
                result.AddRange(innerResult);
            }
            finally
            {
                // The reader is closed whether rendering succeeds or fails. It is always assigned
                // at this point, because a failed GetRecords leaves the method before this try
                // block.
                reader.Close();
            }
        }

        /// <summary>
        /// Extracts the names inside braces from a result template, in template order, using
        /// CustomSearchPatternForResultString. The first character after { may be anything except a
        /// line break, and the rest may only be letters, digits, underscores or spaces, so "{Doc
        /// Num} / {x-y}" yields only "Doc Num". Duplicate names are kept, and a template without
        /// braces gives an empty list.
        /// </summary>
        private static IEnumerable<string> GetResults(string resultString)
        {
            var parser = new Regex(CustomSearchPatternForResultString, RegexOptions.IgnoreCase);
            var results = parser.Matches(resultString);

            // ToList materializes the matches, so later enumeration does not rerun the regex.
            return results
                .Cast<Match>()
                .Select(m => m.Groups["result"].Value)
                .ToList();
        }

        /// <summary>
        /// Raises Notify with Translation.ExecutingSearch followed by "(n/total)", marked
        /// NotificationType.Warning, and passes this controller as the sender. The counter advances
        /// only when there is a subscriber; since the number appears only in the message, that
        /// makes no visible difference.
        /// </summary>
        private void NotifyProgress(ref int counter, int total)
        {
            if (this.Notify != null)
            {
                // counter++ is evaluated inside the message, so the first call shows 1 and leaves
                // 2 for the next step, and the ref parameter carries the new value back to
                // DoSearch.
                this.Notify(this, new NotificationEventArgs($"{Translation.ExecutingSearch} ({counter++}/{total})", NotificationType.Warning));
            }
        }

        #region Methods

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddProductionsTo(List<SearchResultLine> result)
        {
            // These are the columns tested against the keyword: fixed OWOR and OITM columns, plus
            // every searchable user-defined field of OWOR under alias T0. Each entry is inserted
            // into the SQL verbatim, so it must be a valid column or expression for the aliases
            // joined below.
            var includedFields = new List<string> { "T0.ItemCode", "T0.Comments", "T0.JrnlMemo", "T1.ItemName", "T0.OriginNum", "T0.CardCode", "T0.DocNum" };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OWOR", "T0"));

            // Produces "T0.ItemCode LIKE @keyword OR T0.Comments LIKE @keyword OR …", with one
            // test per included field.
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            // @keyword wraps the @SearchString parameter in %, so every LIKE test is a
            // contains-match, and the user's text reaches the server only as that parameter.
            // Because the result is a LIKE pattern, any % or _ the user types still acts as a
            // wildcard.
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            // TOP takes the configured SearchResultLimit and caps this one query. Each category
            // can therefore return up to that many lines, and the count in its group label never
            // exceeds the limit.
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.DocEntry AS ObjectKey, ");
            statement.AppendFormat("T0.DocNum, ");
            statement.AppendFormat("T0.ItemCode, ");
            statement.AppendFormat("T1.ItemName ");
            // The table name is passed as a format argument, which yields the same text as writing
            // OWOR in the string.
            statement.AppendFormat("FROM {0} T0 ", "OWOR");
            statement.AppendFormat("LEFT JOIN OITM T1 ON T0.ItemCode = T1.ItemCode ");
            // The OR chain is wrapped in parentheses so the AND filters appended next apply to the
            // whole chain, not only to its last test.
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            // OnlyMyData appends UserCondition, which compares T0.UserSign with the current user's
            // internal key.
            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, only rows whose Status is P or R are kept.
                statement.AppendFormat(" AND (T0.Status = 'P' OR T0.Status = 'R') ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            // The parameter is declared with size 100, matching the NVARCHAR(100) declared for
            // @keyword in the SQL.
            dlc.AddParameter("@SearchString", this._searchString, 100);

            // The group label for this category is fetched from SearchCustomizationController
            // before the query runs.
            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.Production);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("ObjectKey");
                    string displayValues = $"{row.GetValueAsString("DocNum")} - {row.GetValueAsString("ItemCode")} - {row.GetValueAsString("ItemName")}";

                    // The key is DocEntry, read through its alias ObjectKey, and "202" is passed
                    // as the object type. The display reads DocNum - ItemCode - ItemName.
                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "202", key));
                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    // The label is set after the loop so it can carry the final count for this
                    // category.
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                // The lines reach the shared list only after the whole reader has been read.
                result.AddRange(searchResultLines);
            }
            finally
            {
                // Closing in finally releases the reader even when a row conversion throws.
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddArDocumentsTo(List<SearchResultLine> result)
        {
            // Returns without any query when ArDocuments is off. DoSearch checks the same flag
            // before calling.
            if (!this._searchOptions.ArDocuments)
            {
                return;
            }

            // BoObjectTypes.oInvoices
            AddSpecificDocumentsToResult(result, "INV", "13", SboTranslation.ArInvoices, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oQuotations
            AddSpecificDocumentsToResult(result, "QUT", "23", SboTranslation.SalesQuotations, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oOrders
            AddSpecificDocumentsToResult(result, "RDR", "17", SboTranslation.SalesOrders, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oDeliveryNotes
            AddSpecificDocumentsToResult(result, "DLN", "15", SboTranslation.Deliveries, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oReturns
            AddSpecificDocumentsToResult(result, "RDN", "16", SboTranslation.Returns, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oCreditNotes
            AddSpecificDocumentsToResult(result, "RIN", "14", SboTranslation.ArCreditMemos, this._searchOptions.ArDocumentLines);

            // BoObjectTypes.oDownPayments
            AddSpecificDocumentsToResult(result, "DPI", "203", SboTranslation.ArDownPayment, this._searchOptions.ArDocumentLines);
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddApDocumentsTo(List<SearchResultLine> result)
        {
            // Returns without any query when ApDocuments is off, just as the AR variant does.
            if (!this._searchOptions.ApDocuments)
            {
                return;
            }

            // BoObjectTypes.oPurchaseQuotations
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                // PQT is queried only when SboVersion reports that purchase quotations are
                // supported, while the other AP document types are always queried. Each type forms
                // its own result group.
                AddSpecificDocumentsToResult(result, "PQT", "540000006", SboTranslation.PurchaseQuotation, this._searchOptions.ApDocumentLines);
            }

            // BoObjectTypes.oPurchaseOrders
            AddSpecificDocumentsToResult(result, "POR", "22", SboTranslation.PurchaseOrders, this._searchOptions.ApDocumentLines);

            // BoObjectTypes.oPurchaseDeliveryNotes
            AddSpecificDocumentsToResult(result, "PDN", "20", SboTranslation.GoodsReceiptsPo, this._searchOptions.ApDocumentLines);

            // BoObjectTypes.oPurchaseReturns
            AddSpecificDocumentsToResult(result, "RPD", "21", SboTranslation.GoodsReturns, this._searchOptions.ApDocumentLines);

            // BoObjectTypes.oPurchaseInvoices
            AddSpecificDocumentsToResult(result, "PCH", "18", SboTranslation.ApInvoices, this._searchOptions.ApDocumentLines);

            // BoObjectTypes.oPurchaseCreditNotes
            AddSpecificDocumentsToResult(result, "RPC", "19", SboTranslation.ApCreditMemos, this._searchOptions.ApDocumentLines);

            // BoObjectTypes.oPurchaseDownPayments
            AddSpecificDocumentsToResult(result, "DPO", "204", SboTranslation.ApDownPayment, this._searchOptions.ApDocumentLines);
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        /// <param name="table">Table prefix</param>
        /// <param name="objectType">Object type</param>
        /// <param name="documentName">Name of the document</param>
        /// <param name="includeLines">True if lines should be included in the search</param>
        private void AddSpecificDocumentsToResult(List<SearchResultLine> result, string table, string objectType, string documentName, bool includeLines)
        {
            // table is the three-letter prefix. The header table is O+table, the line tables are
            // table+1 and table+10, and user-defined fields come from O+table and, when lines are
            // included, from table+1. For "INV" that means OINV, INV1 and INV10. The owner name is
            // matched in two forms, with and without the middle name, so a term spanning first and
            // last name matches either way.
            var includedFields = new List<string>
                                     {
                                         "T0.DocNum",
                                         "T0.CardCode",
                                         "T0.CardName",
                                         "T0.PaymentRef",
                                         "T0.NumAtCard",
                                         "T0.Comments",
                                         "T0.Address",
                                         "T0.Address2",
                                         "T0.JrnlMemo",
                                         "T0.TrackNo",
                                         "T1.Name",
                                         "T2.PrjName",
                                         "T3.SlpName",
                                         "T4.firstName + ' ' + T4.middleName + ' ' + T4.lastName",
                                         "T4.firstName + ' ' + T4.lastName"
                                     };
            // Header fields come from the O+table definition and carry alias T0, matching the FROM
            // clause.
            includedFields.AddRange(GetSearchableFieldsFromUdf("O" + table, "T0"));
            // The line-level columns and the line joins further down both depend on includeLines.
            // A T5–T8 field added here without those joins would make the SQL refer to unknown
            // aliases.
            if (includeLines)
            {
                includedFields.Add("T5.ItemCode");
                includedFields.Add("T5.Dscription");
                includedFields.Add("T5.SubCatNum");
                includedFields.Add("T5.CodeBars");
                includedFields.Add("T5.VendorNum");
                includedFields.Add("T5.SerialNum");
                includedFields.Add("T5.FreeTxt");
                includedFields.Add("T6.OcrName");
                includedFields.Add("T7.PrjName");
                includedFields.Add("T8.LineText");
                // Line fields are taken from table+1 under alias T5, the same alias the line join
                // uses.
                includedFields.AddRange(GetSearchableFieldsFromUdf(table + "1", "T5"));
            }

            // The full list feeds one OR chain, so a match on any header or line column selects
            // the document.
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            // DISTINCT matters here. With lines joined, a document comes back once for every
            // matching line, and DISTINCT over the selected header columns folds these into one
            // row per document before TOP counts them.
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.DocEntry, ");
            statement.AppendFormat("T0.DocNum, ");
            statement.AppendFormat("T0.CardName, ");
            statement.AppendFormat("T0.DocDate ");
            statement.AppendFormat("FROM ");
            // The header table name is built from the prefix, for example OINV for "INV".
            statement.AppendFormat("O{0} T0 ", table);
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OPRJ T2 ON T0.Project = T2.PrjCode ");
            statement.AppendFormat("LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            statement.AppendFormat("LEFT JOIN OHEM T4 ON T0.OwnerCode = T4.empID ");
            if (includeLines)
            {
                // These joins exist only with includeLines and are the reason the same document
                // can appear several times before DISTINCT.
                statement.AppendFormat("LEFT JOIN {0}1 T5 ON T0.DocEntry = T5.DocEntry ", table);
                statement.AppendFormat("LEFT JOIN OOCR T6 ON T5.OcrCode = T6.OcrCode ");
                statement.AppendFormat("LEFT JOIN OPRJ T7 ON T5.Project = T7.PrjCode ");
                // T8 is joined on DocEntry alone, so each of its rows is one more chance for
                // LineText to match.
                statement.AppendFormat("LEFT JOIN {0}10 T8 ON T0.DocEntry = T8.DocEntry ", table);
            }

            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                // The user filter is appended after the parenthesized OR chain, as in the other
                // categories.
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, documents whose DocStatus is 'C' are dropped.
                statement.AppendFormat("AND T0.DocStatus != 'C' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            // The same single parameter feeds @keyword no matter how many columns are tested.
            dlc.AddParameter("@SearchString", this._searchString, 100);
            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("DocEntry");
                    // The display reads DocNum - DocDate as a short date - CardName. The key is
                    // DocEntry, and objectType is the caller's code, such as "13" for INV.
                    string displayValues = string.Format("{0} - {1} - {2}", row.GetValueAsString("DocNum"), row.GetValueAsDateTime("DocDate").ToShortDateString(), row.GetValueAsString("CardName"));

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, objectType, key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    // documentName becomes the group label, so each document type forms its own
                    // group. Seven matching invoices, for example, get the label documentName
                    // followed by "(7)".
                    itemInList.TypeString = string.Format("{0} ({1})", documentName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddEmployeesTo(List<SearchResultLine> result)
        {
            // There are no joins here: every matched column comes from OHEM itself or from its
            // searchable user-defined fields. The full name is matched only with the middle name
            // included.
            var includedFields = new List<string> 
                                     {  
                                         "T0.firstName + ' ' + T0.middleName + ' ' + T0.lastName",       
                                         "T0.jobTitle",
                                         "T0.officeTel",
                                         "T0.mobile",
                                         "T0.pager",
                                         "T0.homeTel",
                                         "T0.fax",
                                         "T0.email",
                                         "T0.workStreet",
                                         "T0.workBlock",
                                         "T0.workZip",
                                         "T0.workCity",
                                         "T0.workCounty",
                                         "T0.workState",
                                         "T0.workCountr",
                                         "T0.homeStreet",
                                         "T0.homeBlock",
                                         "T0.homeZip",
                                         "T0.homeCity",
                                         "T0.homeCounty",
                                         "T0.homeState",
                                         "T0.homeCountr",
                                         "T0.govID",
                                         "T0.remark",
                                     };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OHEM", "T0"));

            // The list always has entries, so GetMatchCondition never rejects it here.
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);

            statement.AppendFormat("T0.empID, ");
            statement.AppendFormat("T0.firstName, ");
            statement.AppendFormat("T0.middleName, ");
            statement.AppendFormat("T0.lastName ");
            statement.AppendFormat("FROM OHEM T0 ");

            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            // No OnlyMyData filter is applied to this category. Unless closed data is requested,
            // only rows whose termDate is NULL are kept.
            if (!this._searchOptions.AlsoClosedData)
            {
                statement.AppendFormat("AND T0.termDate IS NULL ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.Employees);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("empID");
                    string middleName = row.GetValueAsString("middleName");
                    // The middle name brings its own trailing space only when it is present. For
                    // empID 5 with first name A, an empty middle name and last name B, the display
                    // is "5 - A B", with no doubled space.
                    middleName = middleName != string.Empty ? middleName + " " : string.Empty;
                    string displayValues = $"{key} - {row.GetValueAsString("firstName")} {middleName}{row.GetValueAsString("lastName")}";

                    // "171" is passed as the object type, and empID is the key.
                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "171", key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddServiceCallsTo(List<SearchResultLine> result)
        {
            // Matches call columns plus contact (T1) and customer (T2) phone and name columns.
            // Only OSCL user-defined fields are added, not those of the joined tables.
            var includedFields = new List<string> 
                                     {  
                                         "T0.customer",  
                                         "T0.custmrName",      
                                         "T0.itemCode",
                                         "T0.itemName",
                                         "T0.subject",
                                         "T0.descrption",
                                         "T0.resolution",           
                                         "T0.manufSN",
                                         "T0.internalSN",
                                         "T1.Name",
                                         "T1.Tel1",
                                         "T1.Tel2",
                                         "T1.Cellolar",
                                         "T2.Phone1",
                                         "T2.Phone2",
                                         "T2.Cellular"
                                     };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OSCL", "T0"));

            // The T1 and T2 columns can only match through the LEFT JOINs below. Without a contact
            // or customer row they are NULL and the LIKE tests on them fail.
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.custmrName, ");
            statement.AppendFormat("T0.subject, ");
            statement.AppendFormat("T0.callID ");
            statement.AppendFormat("FROM OSCL T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.contctCode = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OCRD T2 ON T0.customer = T2.CardCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, calls whose status is '-1' are dropped.
                statement.AppendFormat("AND T0.status != '-1' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.ServiceCalls);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("callID");
                    // The display reads callID - subject - custmrName. "191" is the object type,
                    // and callID is the key.
                    string displayValues = $"{key} - {row.GetValueAsString("subject")} - {row.GetValueAsString("custmrName")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "191", key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddServiceContractTo(List<SearchResultLine> result)
        {
            // User-defined fields come from both OCTR (T0) and CTR1 (T1). CTR1 is joined once per
            // contract line, so a contract matching on several lines comes back repeatedly until
            // DISTINCT folds it.
            var includedFields = new List<string> 
                                     {  
                                         "T0.ContractId",       
                                         "T0.CstmrCode",  
                                         "T0.CstmrName",      
                                         "T0.Descriptio",         
                                         "T0.Remarks1",
                                         "T0.Remarks2",
                                         "T1.ItemCode",
                                         "T1.ItemName",
                                         "T1.ManufSN",
                                         "T1.InternalSN",
                                         "T2.Name"
                                     };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OCTR", "T0"));
            includedFields.AddRange(GetSearchableFieldsFromUdf("CTR1", "T1"));

            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.cstmrName, ");
            statement.AppendFormat("T0.Descriptio, ");
            statement.AppendFormat("T0.ContractId ");
            statement.AppendFormat("FROM OCTR T0 ");
            statement.AppendFormat("LEFT JOIN CTR1 T1 ON T0.ContractId = T1.ContractId ");
            statement.AppendFormat("LEFT JOIN OCPR T2 ON T0.CntctCode = T2.CntctCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                // Ownership here is tested on T0.Owner instead of the T0.UserSign that
                // UserCondition uses. It is compared as a quoted literal with the user's internal
                // key.
                statement.AppendFormat("AND (T0.Owner = '{0}') ", UserInformation.CurrentUser.InternalKey);
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, contracts whose Status is 'T' are dropped.
                statement.AppendFormat("AND T0.Status != 'T' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.ServiceContract);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("ContractId");
                    // The display reads ContractId - Descriptio - cstmrName. "190" is the object
                    // type, and ContractId is the key.
                    string displayValues = $"{key} - {row.GetValueAsString("Descriptio")} - {row.GetValueAsString("cstmrName")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "190", key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddCustomerEquipmentCardTo(List<SearchResultLine> result)
        {
            // T2 and T3 are OINS joined to itself through replcIns and repByIns. A card is
            // therefore also found by the internalSN of the cards linked through those two
            // columns.
            var includedFields = new List<string> { "T0.manufSN", "T0.internalSN", "T0.itemCode", "T0.itemName", "T0.Customer", "T0.CustmrName", "T0.deliveryNo", "T0.invoiceNum", "T1.Name", "T2.internalSN", "T3.internalSN" };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OINS", "T0"));
            
            string matchCondition = GetMatchCondition(includedFields);
            
            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.custmrName, ");
            statement.AppendFormat("T0.internalSN, ");
            statement.AppendFormat("T0.insId ");
            statement.AppendFormat("FROM OINS T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.contactCod = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OINS T2 ON T0.replcIns = T2.insId ");
            statement.AppendFormat("LEFT JOIN OINS T3 ON T0.repByIns = T3.insId ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                // This is an inline user filter on T0.userSign instead of the shared
                // UserCondition.
                statement.AppendFormat("AND (T0.userSign = '{0}') ", UserInformation.CurrentUser.InternalKey);
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, cards whose Status is 'T' are dropped.
                statement.AppendFormat("AND T0.Status != 'T' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.CustomerEquipmentCard);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("insId");
                    // The display reads internalSN - custmrName. "176" is the object type, and
                    // insId is the key.
                    string displayValues = $"{row.GetValueAsString("internalSN")} - {row.GetValueAsString("custmrName")}";
                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "176", key));
                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddOutgoingPaymentsTo(List<SearchResultLine> result)
        {
            // The column set matches AddIncomingPaymentsTo, but this query reads OVPM instead of
            // ORCT. User-defined fields come from OVPM only.
            var includedFields = new List<string> { "T0.CardCode", "T0.CardName", "T0.Address", "T0.PaymentRef", "T0.CounterRef", "T0.Comments", "T0.JrnlMemo", "T1.Name", "T2.PrjName" };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OVPM", "T0"));

            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.CardName, ");
            statement.AppendFormat("T0.DocDate, ");
            statement.AppendFormat("T0.DocEntry ");
            statement.AppendFormat("FROM OVPM T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OPRJ T2 ON T0.PrjCode = T2.PrjCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, payments whose Canceled is 'Y' are dropped.
                statement.AppendFormat("AND T0.Canceled != 'Y' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.OutgoingPayments);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("DocEntry");
                    // The display reads CardName - DocDate as a short date. "46" is the object
                    // type, and DocEntry is the key.
                    string displayValues = $"{row.GetValueAsString("CardName")} - {row.GetValueAsDateTime("DocDate").ToShortDateString()}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "46", key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddIncomingPaymentsTo(List<SearchResultLine> result)
        {
            // The column set matches AddOutgoingPaymentsTo, but this query reads ORCT.
            // User-defined fields come from ORCT only.
            var includedFields = new List<string> { "T0.CardCode", "T0.CardName", "T0.Address", "T0.PaymentRef", "T0.CounterRef", "T0.Comments", "T0.JrnlMemo", "T1.Name", "T2.PrjName" };
            includedFields.AddRange(GetSearchableFieldsFromUdf("ORCT", "T0"));

            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.CardName, ");
            statement.AppendFormat("T0.DocDate, ");
            statement.AppendFormat("T0.DocEntry ");
            statement.AppendFormat("FROM ORCT T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OPRJ T2 ON T0.PrjCode = T2.PrjCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, payments whose Canceled is 'Y' are dropped.
                statement.AppendFormat("AND T0.Canceled != 'Y' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.IncomingPayments);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("DocEntry");
                    // The display reads CardName - DocDate as a short date. "24" is the object
                    // type, and DocEntry is the key.
                    string displayValues = $"{row.GetValueAsString("CardName")} - {row.GetValueAsDateTime("DocDate").ToShortDateString()}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "24", key));

                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add local search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddActivitiesTo(List<SearchResultLine> result)
        {
            // T1 supplies the partner name through CardCode, and T2 supplies the contact name.
            // Only OCLG user-defined fields are added.
            var includedFields = new List<string> 
                                     { 
                                         "T0.Details",     
                                         "T0.CardCode", 
                                         "T1.CardName",
                                         "T0.Tel",
                                         "T0.Notes",
                                         "T2.Name"
                                     };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OCLG", "T0"));
            string matchCondition = GetMatchCondition(includedFields);

            var statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T1.CardName, ");
            statement.AppendFormat("T0.ClgCode, ");
            statement.AppendFormat("T0.Details, ");
            statement.AppendFormat("T0.CntctDate ");
            statement.AppendFormat("FROM OCLG T0 ");
            statement.AppendFormat("LEFT JOIN OCRD T1 ON T0.CardCode = T1.CardCode ");
            statement.AppendFormat("LEFT JOIN OCPR T2 ON T0.CntctCode = T2.CntctCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, activities whose Closed is 'Y' are dropped.
                statement.AppendFormat("AND T0.Closed != 'Y' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.Activities);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;
                
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("ClgCode");
                    // The display reads CardName - CntctDate as a short date - Details. "33" is
                    // the object type, and ClgCode is the key.
                    string displayValues = $"{row.GetValueAsString("CardName")} - {row.GetValueAsDateTime("CntctDate").ToShortDateString()} - {row.GetValueAsString("Details")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "33", key));
                    
                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add sales opportunity search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddSalesOpportunitiesTo(List<SearchResultLine> result)
        {
            // The owner name from OHEM, joined on T0.Owner, is matched in two forms, with and
            // without the middle name, alongside the contact name and the sales employee name.
            var includedFields = new List<string> 
                                     { 
                                         "T0.Name",        
                                         "T0.CardCode",        
                                         "T0.CardName",        
                                         "T0.Memo",
                                         "T1.Name",
                                         "T2.SlpName",
                                         "T3.firstname+' '+T3.middlename+' '+T3.lastname",
                                         "T3.firstname+' '+T3.lastname",
                                     };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OOPR", "T0"));
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.Name, ");
            statement.AppendFormat("T0.CardName, ");
            statement.AppendFormat("T0.WtSumLoc, ");
            statement.AppendFormat("T0.OpprId ");
            statement.AppendFormat("FROM OOPR T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.CprCode = T1.CntctCode ");
            statement.AppendFormat("LEFT JOIN OSLP T2 ON T0.SlpCode = T2.SlpCode ");
            statement.AppendFormat("LEFT JOIN OHEM T3 ON T0.Owner = T3.empID ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, only rows whose Status is 'O' are kept. This
                // filter keeps one value, whereas most other categories exclude one.
                statement.AppendFormat("AND T0.Status = 'O' ");
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.SalesOpportunities);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;
                
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("OpprId");
                    // The display reads OpprId - Name - CardName. "97" is the object type, and
                    // OpprId is the key.
                    string displayValues = $"{key} - {row.GetValueAsString("Name")} - {row.GetValueAsString("CardName")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "97", key));
                    
                    searchResultCounter++;
                }

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add inventory item search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddItemsTo(List<SearchResultLine> result)
        {
            var includedFields = new List<string> 
                                    { 
                                        "T0.ItemCode",        
                                        "T0.ItemName",   
                                        "T0.CodeBars",        
                                        "T0.FrgnName",        
                                        "T0.SuppCatNum"
                                    };
            includedFields.AddRange(GetSearchableFieldsFromUdf("OITM", "T0"));
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            // @today is declared only here and in AddBusinessPartnersTo, because
            // FrozenAndValidCondition refers to it. Appending that condition to a query without
            // this declaration would fail. It is a VARCHAR filled from GETDATE() and compared with
            // the frozen and valid date columns.
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) DECLARE @today AS VARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' SET @today = GETDATE() ");
            statement.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            statement.AppendFormat("T0.ItemCode, ");
            statement.AppendFormat("T0.ItemName ");
            statement.AppendFormat("FROM OITM T0 ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // Unless closed data is requested, FrozenAndValidCondition keeps only items that
                // are not frozen today and, when they have a validity range, are valid today.
                statement.AppendFormat(FrozenAndValidCondition());
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
               var searchResultLines = new List<SearchResultLine>();
               int searchResultCounter = 0;
                
               foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("ItemCode");
                    // The display reads ItemCode - ItemName. "4" is the object type, and ItemCode
                    // is the key.
                    string displayValues = $"{key} - {row.GetValueAsString("ItemName")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "4", key));
                    
                    searchResultCounter++;
               }

                // The group name is read after the rows here, which gives the same labels as
                // fetching it before the query.
                string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.Items);

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }

                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Add business partner, addresses and contacts search result to result list
        /// </summary>
        /// <param name="result">List to add search result to</param>
        private void AddBusinessPartnersTo(List<SearchResultLine> result)
        {
            // Contacts (T1) and addresses (T2) are joined one-to-many, so a partner that matches
            // on several contacts or addresses returns duplicate rows, which DISTINCT folds.
            // User-defined fields come from OCRD, OCPR and CRD1 under their matching aliases.
            var includedFields = new List<string> 
                                     { 
                                         "T0.CardCode",  
                                         "T0.CardName",  
                                         "T0.CardFName",  
                                         "T0.Phone1",  
                                         "T0.Phone2",  
                                         "T0.Cellular",  
                                         "T0.E_Mail",  
                                         "T0.Fax",  
                                         "T0.IntrntSite",  
                                         "T0.LicTradNum",  
                                         "T0.Free_Text",
                                         "T1.Name",
                                         "T1.Tel1",
                                         "T1.Tel2",
                                         "T1.Cellolar",
                                         "T1.E_MailL",
                                         "T1.Fax",
                                         "T1.Notes1",
                                         "T1.Notes2",
                                         "T2.Address",
                                         "T2.Street",
                                         "T2.Block",
                                         "T2.ZipCode",
                                         "T2.City",
                                         "T2.County",
                                         "T2.State",
                                         "T2.Country",
                                         "T3.SlpName",
                                     };
            
            includedFields.AddRange(GetSearchableFieldsFromUdf("OCRD", "T0"));
            includedFields.AddRange(GetSearchableFieldsFromUdf("OCPR", "T1"));
            includedFields.AddRange(GetSearchableFieldsFromUdf("CRD1", "T2"));
            string matchCondition = GetMatchCondition(includedFields);

            StringBuilder statement = new StringBuilder();
            statement.AppendFormat("DECLARE @keyword AS NVARCHAR(100) DECLARE @today AS VARCHAR(100) ");
            statement.AppendFormat("SET @keyword = '%'+@SearchString+'%' SET @today = GETDATE() ");
            // The limit is concatenated into the format string instead of being passed as an
            // argument. This works only while its text contains no braces, since AppendFormat
            // parses them.
            statement.AppendFormat("SELECT DISTINCT TOP " + ConfigurationController.GetConfiguration().SearchResultLimit + " ");
            statement.AppendFormat("T0.CardCode, ");
            statement.AppendFormat("T0.CardName ");
            statement.AppendFormat("FROM OCRD T0 ");
            statement.AppendFormat("LEFT JOIN OCPR T1 ON T0.CardCode = T1.CardCode ");
            statement.AppendFormat("LEFT JOIN CRD1 T2 ON T0.CardCode = T2.CardCode ");
            statement.AppendFormat("LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            statement.AppendFormat("WHERE ({0}) ", matchCondition);

            if (this._searchOptions.OnlyMyData)
            {
                statement.AppendFormat(UserCondition());
            }

            if (!this._searchOptions.AlsoClosedData)
            {
                // This uses the same frozen and valid filter as items, which relies on the @today
                // declared above.
                statement.AppendFormat(FrozenAndValidCondition());
            }

            var dlc = new DataLayerCommand(statement.ToString());
            dlc.AddParameter("@SearchString", this._searchString, 100);

            IDataLayerReader reader = DataLayer.GetRecords(dlc);
            try
            {
                var searchResultLines = new List<SearchResultLine>();
                int searchResultCounter = 0;
                
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string key = row.GetValueAsString("CardCode");
                    // The display reads CardCode - CardName. "2" is the object type, and CardCode
                    // is the key.
                    string displayValues = $"{key} - {row.GetValueAsString("CardName")}";

                    searchResultLines.Add(new SearchResultLine(string.Empty, displayValues, "2", key));
                    
                    searchResultCounter++;
                }

                string groupName = SearchCustomizationController.GetGroupNamePredefined(SearchType.BusinessPartners);

                foreach (var itemInList in searchResultLines)
                {
                    itemInList.TypeString = string.Format("{0} ({1})", groupName, searchResultCounter);
                }
                result.AddRange(searchResultLines);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Gets the match condition.
        /// </summary>
        /// <param name="columns">Column list</param>
        /// <returns>The where condition that searches on all columns</returns>
        private static string GetMatchCondition(IList<string> columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            // An empty list is rejected because it would leave the callers' SQL with an empty
            // WHERE ().
            if (columns.Count < 1)
            {
                throw new ArgumentException("columns.Count < 1", "columns");
            }

            // The capacity is only a starting guess of 12 characters per column, and the builder
            // grows as needed. Columns T0.A and T0.B give "T0.A LIKE @keyword OR T0.B LIKE
            // @keyword", and callers wrap the result in parentheses before appending AND filters.
            var sb = new StringBuilder(columns.Count * 12);

            for (int i = 0; i < columns.Count; i++)
            {
                // Add OR string on all but first
                if (i > 0)
                {
                    sb.Append(" OR ");
                }

                // Each entry is copied verbatim, so it can be a column or an expression such as a
                // name concatenation.
                sb.Append(columns[i]);
                sb.Append(" LIKE @keyword");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Frozen and valid condition
        /// </summary>
        /// <returns>Where condition for finding non frozen or valid records at a specific date</returns>
        private static string FrozenAndValidCondition()
        {
            // The first part keeps rows whose FrozenFor is 'N', or whose FrozenFor is 'Y' with
            // today outside the freeze: both dates set and today not between them, only FrozenTo
            // set and already past, or only FrozenFrom set and still ahead. A freeze with no dates
            // excludes the row. The second part keeps rows whose ValidFor is 'N', or whose
            // ValidFor is 'Y' with today inside the range, one bound missing and the other
            // satisfied, or both bounds missing. The text contains no braces, as AppendFormat
            // requires.
            return "AND (T0.FrozenFor = 'N' OR (T0.FrozenFor = 'Y' AND ((@today NOT BETWEEN T0.FrozenFrom AND T0.FrozenTo) AND (T0.FrozenFrom IS NOT NULL AND T0.FrozenTo IS NOT NULL) OR (T0.FrozenFrom IS NULL AND T0.FrozenTo < @today) OR (T0.FrozenTo IS NULL AND T0.FrozenFrom > @today)))) AND (T0.ValidFor = 'N' OR (T0.ValidFor = 'Y' AND ((@today BETWEEN T0.ValidFrom AND T0.ValidTo) OR (T0.ValidFrom IS NULL AND T0.ValidTo IS NULL) OR (T0.ValidFrom IS NULL AND T0.ValidTo >= @today) OR (T0.ValidTo IS NULL AND T0.ValidFrom <= @today)))) ";
        }

        /// <summary>
        /// User condition
        /// </summary>
        /// <returns>Where condition for current user's records</returns>
        private static string UserCondition()
        {
            // Puts the current user's internal key into the SQL as a quoted literal. The text
            // starts with AND so it can follow WHERE (...) directly, and because it passes through
            // AppendFormat it must contain no braces.
            return $"AND (T0.UserSign = '{UserInformation.CurrentUser.InternalKey}') ";
        }
        #endregion
        /// <summary>
        /// Holds one CUFD row: the owning table, the alias and the raw type and edit-type codes.
        /// Instances are built only in GetAllUdfsFromTables, and the private setters mean they
        /// never change afterwards.
        /// </summary>
        private class SearchUdf
        {
            #region Constructors and Destructors

            public SearchUdf(string table, string alias, string type, string editType)
            {
                this.Table = table;
                this.Alias = alias;
                this.Type = type;
                this.EditType = editType;
            }

            #endregion

            #region Public Properties

            public string Table
            {
                get;
                private set;
            }

            public string Alias
            {
                get;
                private set;
            }

            /// <summary>
            /// The type is worked out by UdfHelper.GetUdfType on every read, not stored.
            /// GetSearchableFieldsFromUdf reads it for each cached row that passes the table
            /// filter, on every call.
            /// </summary>
            public UdfType UdfType
            {
                get
                {
                    return UdfHelper.GetUdfType(this.Type, this.EditType);
                }
            }

            #endregion

            #region Properties

            private string EditType
            {
                get;
                set;
            }

            private string Type
            {
                get;
                set;
            }

            #endregion
        }

        #region Fields

        /// <summary>
        /// All udf's, cached after the first search since they don't change
        /// </summary>
        private static List<SearchUdf> _cachedAllUdfs;

        #endregion

        /// <summary>
        /// Gets all user defined fields of the following types:
        /// AlphaRegular, AlphaText (memo) or Date
        /// </summary>
        private static IEnumerable<string> GetSearchableFieldsFromUdf(string table, string tablePrefix)
        {
            // There is a delay when calling CUFD for all search button presses
            // So the first search the CUFD is called will revieve all the udf's from the database and then store the udfs per table in a collection.
            // Then it iterates through all the udfs from the collection that match the table passed in
            if (_cachedAllUdfs == null)
            {
                // The cache is filled on the first call in the process and never refreshed here,
                // so fields added to CUFD later are not searched until the process restarts. Every
                // controller instance shares it.
                _cachedAllUdfs = GetAllUdfsFromTables();
            }

            // Table names are compared case-insensitively. Only AlphaRegular, AlphaText and Date
            // fields qualify, and each becomes prefix.U_alias: alias Ref on OCRD with prefix T0
            // gives T0.U_Ref. ToList turns the result into a fixed list before callers add it.
            return _cachedAllUdfs.Where(x => x.Table.ToUpperInvariant() == table.ToUpperInvariant())
                .Where(udf => udf.UdfType == UdfType.AlphaRegular || udf.UdfType == UdfType.AlphaText || udf.UdfType == UdfType.Date)
                .Select(udf => tablePrefix + ".U_" + udf.Alias).ToList();
        }

        /// <summary>
        /// Reads every CUFD row, with all four values as strings, into new SearchUdf objects;
        /// filtering by table happens later, per call. If reading throws, the reader is still
        /// closed and the cache stays unset, so the next search tries the load again.
        /// </summary>
        private static List<SearchUdf> GetAllUdfsFromTables()
        {
            var searchResult = new List<SearchUdf>();

            const string Query = "SELECT TableId, AliasID, TypeID, EditType FROM CUFD";

            IDataLayerReader reader = DataLayer.GetRecords(Query);
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // Values are kept as raw strings, and UdfType maps the type codes only when it
                    // is read.
                    searchResult.Add(new SearchUdf(row.GetValueAsString("TableId"), row.GetValueAsString("AliasID"), row.GetValueAsString("TypeID"), row.GetValueAsString("EditType")));
                }
            }
            finally
            {
                reader.Close();
            }

            return searchResult;
        }
    }
}
