/*
 * Turns a saved mass-delivery configuration into a SQL query, and then turns the rows that query
 * returns into a list of print jobs. A configuration type code is mapped to a form type by
 * GetConfigurationTypes. That form type is then mapped by GetTableAndFieldFromFormType to a table
 * and its key, number and business-partner column names. GetSqlFromConfiguration uses those names
 * to build the SELECT with fixed aliases, and CreateExternalFormPrintingData reads the same
 * aliases back from each row. Unless already-handled documents are wanted, each row is checked
 * against the delivery log and dropped when anything other than a preview was logged for it.
 * Display titles for the configuration types are kept in a static cache after their first build.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using B1Print.Control.DI;
using B1Print.Control.UI;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI;
using Application = System.Windows.Forms.Application;

namespace B1Print.Control
{
    public static class MassDeliveryHelperController
    {
        /// <summary>
        /// Name of a table that does not exist in the database, used for the internal-printing form
        /// type "-1". It is never queried and only serves as a switch key in
        /// CreateExternalFormPrintingData.
        /// </summary>
        private const string InteralDocumentTable = "InteralDocument";
        /// <summary>
        /// Maps configuration type to display title. GetConfigurationTypesAsValidValues fills it on
        /// its first call, and later calls return it unchanged.
        /// </summary>
        private static Dictionary<string, string> _cachedValidValues;

        /// <summary>
        /// Immutable set of column names for one form type's table. An empty string means the table
        /// has no such column; the SQL builder then selects a constant 0 in its place or leaves the
        /// column out.
        /// </summary>
        public class TableAndField
        {
            public string Table { get; private set; }
            public string DocEntry { get; private set; }
            public string DocNum { get; private set; }
            public string CardCode { get; private set; }
            public string CardName { get; private set; }
            public string ItemCode { get; private set; }

            public TableAndField(string table, string docEntry, string docNum, string cardCode, string cardName, string itemCode)
            {
                Table = table;
                DocEntry = docEntry;
                DocNum = docNum;
                CardCode = cardCode;
                CardName = cardName;
                ItemCode = itemCode;
            }
        }

        /// <summary>
        /// Create ExternalFormPrintingData objects when using mass delivery. 
        /// </summary>
        public static List<ExternalFormPrintingData> CreateExternalFormPrintingData(bool includDocumentAlreadyHandled, MassDelivery selectedConfiguration, IDataLayerReader re, ReportEvent reportEvent)
        {
            var externalFormPrintingData = new List<ExternalFormPrintingData>();

            // Resolved once per call because every row comes from the same configuration, so the
            // table and column names are the same for all rows.
            TableAndField tableAndField = GetTableAndFieldFromDocumentType(selectedConfiguration.ConfigurationType);
            // Also computed once, outside the loop. The flag is true only when the base
            // configuration enables bank-in integration and an account-balance report
            // configuration exists for this report event.
            var useBankIn = BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration && ReportConfigurationController.HasConfigurations("BOY_85_ACCTBAL", reportEvent);

            foreach (IDataLayerReaderRow tableRow in re.Rows)
            {
                // Reset for each row. The bill-of-materials branch never assigns it, so those jobs
                // and their log lookups use an empty card code.
                var cardCode = string.Empty;

                switch (tableAndField.Table)
                {
                    // The row content is ignored and one internal job is added per row. For this
                    // configuration type GetSqlFromConfiguration returns a one-row query, so a run
                    // produces a single job.
                    case InteralDocumentTable:
                        // Simpleset way to print interal documents
                        externalFormPrintingData.Add(new ExternalFormPrintingData(ExternalPrintSource.InternalPrinting, string.Empty, string.Empty, null, new DocumentData(string.Empty)));
                        break;
                    // Bill of materials
                    case "OITT":
                        // BoMItemCode is the alias that GetSqlFromConfiguration gives the bill's
                        // Code column.
                        var itemCode = tableRow.GetValueAsString("BoMItemCode");
                        var bom = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, tableAndField.Table, cardCode, null, new DocumentData(itemCode));

                        if (includDocumentAlreadyHandled)
                        {
                            externalFormPrintingData.Add(bom);
                        }
                        else
                        {
                            // The item code is passed as the document key for the delivery-log
                            // search, because bills of materials have no DocEntry.
                            var bomObjectId = GetObjectIdFromFormAndTable(GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType), bom.Table);
                            List<DeliveryLogEntry> bomDeliveries = DeliveryLogControllerHelper.GetDeliveries(new DeliveryLogSearchOptions(bomObjectId, 0, itemCode, cardCode, ReportActionType.NotDefined, DateTime.MinValue, DateTime.MinValue));

                            // The bill is kept when every logged action is a preview. An empty log
                            // also passes, because All returns true for no entries.
                            if (bomDeliveries.All(x => x.ReportActionType == ReportActionType.ShowReport))
                            {
                                externalFormPrintingData.Add(bom);
                            }
                        }

                        break;
                    // Accounting Balance Printing
                    case "OCRD":
                        cardCode = tableRow.GetValueAsString("CardCode");

                        int? lang = null;

                        // Without multi-language support, lang stays null and the job carries no
                        // language.
                        if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                        {
                            lang = LanguageController.GetLanguageFromBpCode(cardCode);
                        }

                        // Created with a message text as its first value. HandelBankInIntegration
                        // then receives useBankIn together with this object, so that call decides
                        // what the job finally carries.
                        var ab = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", null);
                        var bp = new BusinessPartnerModel(cardCode, lang);

                        // A failure is only logged, and the row is still added below, so one
                        // partner's bank lookup does not end the whole run.
                        try
                        {
                            AccountBalanceController.HandelBankInIntegration(useBankIn, ab, bp);
                        }
                        catch (Exception ex)
                        {
                            // Ignore error as we don't want to break printing as this is the only place you get error feedback)
                            Log.WriteDefaultLogEntry(string.Format("Could not update BankInformation for {0} - {1}", bp.BpCode, ex));
                        }

                        externalFormPrintingData.Add(new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting, "OCRD", cardCode, lang, ab));
                        break;
                    default:
                        // These are the DocEntry and DocNum aliases from GetSqlFromConfiguration.
                        // Tables without these columns yield the constant 0 there.
                        var docEntry = tableRow.GetValueAsInteger("DocEntry");
                        var docNum = tableRow.GetValueAsInteger("DocNum");
                        int? lang2 = null;

                        // Only open if CardCode present
                        if (!string.IsNullOrEmpty(tableAndField.CardCode))
                        {
                            // The query selects a CardCode column only when the mapping names one,
                            // so the value is read only in that case; otherwise cardCode stays
                            // empty.
                            cardCode = tableRow.GetValueAsString("CardCode");
                        }

                        if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                        {
                            // Sales and purchase documents take the language stored on the
                            // document. Other types use the business partner's language, even when
                            // the card code is empty.
                            lang2 = FormType.IsSalesOrPurchaseDocument(FormType.GetFromTable(tableAndField.Table)) ? LanguageController.GetLanguageFromDocument(tableAndField.Table, docEntry) : LanguageController.GetLanguageFromBpCode(cardCode);
                        }

                        var ep = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, tableAndField.Table, cardCode, lang2, new DocumentData(docEntry, docNum));

                        if (includDocumentAlreadyHandled)
                        {
                            externalFormPrintingData.Add(ep);
                        }
                        else
                        {
                            var objectId = GetObjectIdFromFormAndTable(MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType), ep.Table);
                            // The delivery log is searched by this object id, the DocEntry as text
                            // and the card code.
                            List<DeliveryLogEntry> deliveries = DeliveryLogControllerHelper.GetDeliveries(new DeliveryLogSearchOptions(objectId, 0, docEntry.ToString(), cardCode, ReportActionType.NotDefined, DateTime.MinValue, DateTime.MinValue));

                            // The document is kept only when the log holds no action other than
                            // ShowReport. For example, a log with one preview and one print gives
                            // a count of 1, so the document is skipped; an empty log gives 0, so
                            // it is printed.
                            if (deliveries.Where(x => x.ReportActionType != ReportActionType.ShowReport).Count() == 0)
                            {
                                externalFormPrintingData.Add(ep);
                            }
                        }

                        break;
                }
            }

            return externalFormPrintingData;
        }

        /// <summary>
        /// Builds the query in this order: key columns, optional preview columns, DocNum, then FROM
        /// with the configuration's own WHERE text. After that come the filters taken from the run
        /// parameters, and finally the configuration's ORDER BY text.
        /// </summary>
        public static string GetSqlFromConfiguration(MassDelivery customDocumentPrinting, ExecuteMassDeliveryParams executeMassDeliveryParams)
        {
            // The internal-printing type has no table to query. A single row lets
            // CreateExternalFormPrintingData produce exactly one internal job.
            if (customDocumentPrinting.ConfigurationType == "00000035")
            {
                return "SELECT TOP 1 'Dummy' AS 'Dummy'"; // Works on both hana and sql
            }

            // This is a reverse lookup by value. An unknown configuration type gives the default
            // pair, whose Key is null.
            var formType = GetConfigurationTypes().FirstOrDefault(x => x.Value == customDocumentPrinting.ConfigurationType).Key;
            TableAndField tableAndField = GetTableAndFieldFromFormType(formType);

            var sb = new StringBuilder();
            // Every column added before DocNum ends with a comma, and DocNum closes the list
            // without one, so any new column must be appended before the DocNum step.
            sb.AppendFormat("SELECT ");
            
            if (!string.IsNullOrEmpty(tableAndField.DocEntry))
            {
                sb.AppendFormat("T0.{0} AS DocEntry, ", tableAndField.DocEntry);
            }
            else
            {
                // The constant keeps the DocEntry alias present for the row readers even when the
                // table has no entry column.
                sb.AppendFormat("0 AS DocEntry, ");
            }

            if (!string.IsNullOrEmpty(tableAndField.CardCode))
            {
                sb.AppendFormat("T0.{0} AS CardCode, ", tableAndField.CardCode);
            }

            // Descriptive columns are added only when the run opens a preview form.
            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                AddPreviewSql(tableAndField, sb, formType);
            }

            // Bill of materials
            if (formType == "672")
            {
                // The bill's Code column is aliased BoMItemCode, which
                // CreateExternalFormPrintingData reads as the item code. The item name comes from
                // a subquery on OITM.
                sb.AppendFormat("T0.{0} AS BoMItemCode, ", "Code");
                sb.AppendFormat("(SELECT TS0.ItemName FROM OITM TS0 WHERE TS0.ItemCode = T0.{0}) AS BoMItemName, ", "Code");
                sb.AppendFormat("T0.{0} AS BoMType, ", "TreeType");
            }

            if (!string.IsNullOrEmpty(tableAndField.DocNum))
            {
                sb.AppendFormat("T0.{0} AS DocNum ", tableAndField.DocNum);
            }
            else
            {
                sb.AppendFormat("0 AS DocNum ");
            }

            // The configuration's SqlWhere text is placed straight after the table alias, so it
            // may bring its own joins or its own WHERE clause.
            sb.AppendFormat("FROM {0} T0 {1}", tableAndField.Table, customDocumentPrinting.SqlWhere);

            // The whole text is upper-cased first, so the check ignores case. If no WHERE appears
            // anywhere yet, WHERE 1 = 1 is added so that each later filter can begin with AND.
            if (!sb.ToString().ToUpperInvariant().Contains("WHERE"))
            {
                sb.AppendFormat(" WHERE 1 = 1 ");
            }

            string tempSql;

            // Each document family has its own open-status test: DocStatus 'O' for documents,
            // goods movements and transfers, Status other than 'C' for picking slips, and Status
            // 'R' for production orders.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    sb.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    sb.AppendFormat(" AND T0.DocStatus = 'O'");
                }
            }
            else if (formType == "85") // Picking slips
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    sb.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    sb.AppendFormat(" AND T0.Status <> 'C'");
                }
            }
            else if (formType == "940" || formType == "720" || formType == "721") // Goods transfer/Issue/Receipt
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    sb.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    sb.AppendFormat(" AND T0.DocStatus = 'O'");
                }
            }
            else if (formType == "65211") // Production order
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    sb.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    sb.AppendFormat(" AND T0.Status = 'R'"); // Release
                }
            }
            else if (formType == "BOY_85_ACCTBAL")
            {
                // The whole account-balance filter text comes from AccountBalanceController. It is
                // built from the partner range, group, properties with their and/or and ignore
                // options, and the zero-balance option.
                tempSql = AccountBalanceController.GetSqlCondition(executeMassDeliveryParams.BpFrom, executeMassDeliveryParams.BpTo, executeMassDeliveryParams.BpGroup, executeMassDeliveryParams.BpProperties, executeMassDeliveryParams.BpPropertiesAndOr, executeMassDeliveryParams.BpPropertiesIgnore, executeMassDeliveryParams.BpIncludeBpsWithZeroBalance);
                sb.AppendFormat(" {0} ", tempSql);
            }
            else if (formType == "170" || formType == "426") // Incoming / Outgoing payments
            {
                // Payments filter only on the printed flag; OpenDocumentsOnly has no effect for
                // them.
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    sb.AppendFormat(" AND T0.Printed = 'N'");
                }
            }

            // Date conditions
            if (executeMassDeliveryParams.FromDate != DateTime.MinValue)
            {
                // DateTime.MinValue means no limit. Dates are written in quotes as yyyyMMdd, eight
                // digits of year, month and day. GetPostingDateFieldName throws for form types it
                // has no date column for, such as account balance or bill of materials, so a date
                // limit on those types raises an exception here.
                sb.AppendFormat(" AND T0.{0} >= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.FromDate.ToString("yyyyMMdd"));
            }

            if (executeMassDeliveryParams.ToDate != DateTime.MinValue)
            {
                sb.AppendFormat(" AND T0.{0} <= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.ToDate.ToString("yyyyMMdd"));
            }

            // Zero means no limit. Both bounds apply to the column mapped as DocNum for this form
            // type.
            if (executeMassDeliveryParams.InternalNumberFrom != 0)
            {
                sb.AppendFormat(" AND T0.{0} >= {1}", tableAndField.DocNum, executeMassDeliveryParams.InternalNumberFrom);
            }

            if (executeMassDeliveryParams.InternalNumberTo != 0)
            {
                sb.AppendFormat(" AND T0.{0} <= {1}", tableAndField.DocNum, executeMassDeliveryParams.InternalNumberTo);
            }

            // Order by
            if (!string.IsNullOrEmpty(customDocumentPrinting.SqlOrderBy))
            {
                // The configuration's ORDER BY text goes last, after all filters.
                sb.AppendFormat(" " + customDocumentPrinting.SqlOrderBy);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends descriptive columns, each followed by a comma, to the select list. It runs
        /// before the DocNum column that closes the list.
        /// </summary>
        private static void AddPreviewSql(TableAndField data, StringBuilder str, string formType)
        {
            // Activities are skipped here because their CardName comes from a subquery on OCRD in
            // the switch below.
            if (!string.IsNullOrEmpty(data.CardName) && formType != "651")
            {
                str.AppendFormat("T0.{0} AS CardName, ", data.CardName);
            }

            // Sales and purchase documents and payments all share the date, due date and total
            // columns.
            if (FormType.IsSalesOrPurchaseDocument(formType) || IsIncommingOrOutgoingPayments(formType))
            {
                str.AppendFormat("T0.{0}, ", "DocDate");
                str.AppendFormat("T0.{0}, ", "DocDueDate");
                str.AppendFormat("T0.{0}, ", "DocTotal");
            }

            switch (formType)
            {
                // Opportunity
                case "320":
                    str.AppendFormat("T0.{0}, ", "Name");
                    str.AppendFormat("T0.{0}, ", "OpenDate");
                    break;
                // Service Call
                case "60110":
                    str.AppendFormat("T0.{0}, ", "Subject");
                    break;
                // Agreements
                case "60126":
                    str.AppendFormat("T0.{0}, ", "Descriptio");
                    break;
                // Service Equipment cards
                case "60120":
                    str.AppendFormat("T0.{0}, ", "Subject");
                    str.AppendFormat("T0.{0}, ", "Symptom");

                    break;
                // Activites
                case "651":
                    str.AppendFormat("(SELECT TS0.CardName FROM OCRD TS0 WHERE TS0.CardCode = T0.CardCode) AS CardName, ");
                    str.AppendFormat("T0.{0}, ", "Details");
                    break;
                // Picking slip
                case "85":
                    str.AppendFormat("T0.{0}, ", "PickDate");
                    str.AppendFormat("T0.{0}, ", "Name");
                    str.AppendFormat("T0.{0}, ", "Status");
                    break;
                // Inventory transfer/Goods issue/Goods reciept
                case "940":
                case "720":
                case "721":
                    str.AppendFormat("T0.{0}, ", "DocDate");
                    str.AppendFormat("T0.{0}, ", "DocDueDate");
                    break;
                // Production order
                case "65211":
                    str.AppendFormat("T0.{0}, ", "DocNum");
                    str.AppendFormat("T0.{0}, ", "PostDate");
                    break;
                // Bill of materials
                case "672":
                    // These are the same three BoM columns that GetSqlFromConfiguration adds again
                    // for form type 672 after this method returns.
                    str.AppendFormat("T0.{0} AS BoMItemCode, ", "Code");
                    str.AppendFormat("(SELECT TS0.ItemName FROM OITM TS0 WHERE TS0.ItemCode = T0.{0}) AS BoMItemName, ", "Code");
                    str.AppendFormat("T0.{0} AS BoMType, ", "TreeType");
                    break;
            }
        }

        /// <summary>
        /// Maps data tables with form types
        /// </summary>
        /// <returns>(Key: Form type, Value: Configuration type)</returns>
        public static Dictionary<string, string> GetConfigurationTypes()
        {
            // A new dictionary is built on every call. Values must stay unique, because
            // GetFormTypeFromConfigurationType, GetTableAndFieldFromDocumentType and
            // GetSqlFromConfiguration find keys by value and take the first match.
            var dict = new Dictionary<string, string>();

            dict.Add("149", "00000000"); // Sales Quotation
            dict.Add("139", "00000001"); // Sales Order
            dict.Add("140", "00000002"); // Delivery
            dict.Add("180", "00000003"); // Return
            dict.Add("65300", "00000004"); // A/R Down Payment Invoice
            dict.Add("65308", "00000005");
            dict.Add("133", "00000006"); // A/R Invoice
            dict.Add("60090", "00000007"); // A/R Invoice + Payment
            dict.Add("60091", "00000008"); // A/R Reserve Invoice
            dict.Add("179", "00000009"); // A/R Credit Note
            // The purchase quotation entry exists only when the connected version supports it, so
            // the number of entries can vary.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                dict.Add("540000988", "00000027"); // Purchase Quotation
            }
            dict.Add("142", "00000010"); // Purchase Order
            dict.Add("143", "00000011"); // Goods Receipt PO
            dict.Add("182", "00000012"); // Goods Return
            dict.Add("65301", "00000013"); // A/P Down Payment Invoice
            dict.Add("65309", "00000014");
            dict.Add("141", "00000015"); // A/P Invoice
            dict.Add("60092", "00000016"); // A/P Reserve Invoice
            dict.Add("181", "00000017"); // A/P Credit Note
            dict.Add("60110", "00000019"); // Service Call
            dict.Add("60150", "00000020"); // Installation
            dict.Add("60126", "00000021"); // Agreements
            dict.Add("60120", "00000022"); // Equipment Cards
            dict.Add("651", "00000023"); // Activities
            dict.Add("320", "00000024"); // Opportunity
            dict.Add("170", "00000025"); // Incomming Payment
            dict.Add("426", "00000026"); // Outgoing payment
            dict.Add("85", "00000029"); // Picking slip
            dict.Add("940", "00000032"); // Inventory transfers
            dict.Add("720", "00000034"); // Goods issue
            dict.Add("721", "00000033"); // Goods receipt
            dict.Add("672", "00000030"); // Bill of materials
            dict.Add("65211", "00000031"); // Production order
            dict.Add("BOY_85_ACCTBAL", "00000018"); // Account Balance Report
            dict.Add("-1", "00000035"); // External document for internal printing.
            dict.Add("BOY_CUST", "00000036"); // Custom Report

            return dict;
        }

        /// <summary>
        /// Get form name from form type
        /// </summary>
        public static string GetFormTypeFromConfigurationType(string documentType)
        {
            // Returns null when no entry has this configuration type.
            return GetConfigurationTypes().FirstOrDefault(x => x.Value == documentType).Key;
        }

        /// <summary>
        /// Maps data tables with form types
        /// </summary>
        /// <returns>(Key: ConfigurationTypes, Value: Form name)</returns>
        public static Dictionary<string, string> GetConfigurationTypesAsValidValues()
        {
            // Once the cache is filled, later calls return it as it is. Entries that depend on the
            // version check in GetConfigurationTypes are therefore fixed at the first call.
            if (_cachedValidValues != null)
            {
                return _cachedValidValues;
            }

            _cachedValidValues = new Dictionary<string, string>();
            Dictionary<string, string> cachedList = GetConfigurationTypes();

            foreach (var item in cachedList)
            {
                var key = item.Key;
                var value = item.Value;

                // Keys that are not real form types take a translated text. Every other key takes
                // the title of the client form with that type.
                switch (key)
                {
                    case "BOY_85_ACCTBAL":
                        _cachedValidValues.Add(value, Translation.AccountBalance);
                        break;
                    case "BOY_CUST":
                        _cachedValidValues.Add(value, Translation.Custom);
                        break;
                    case "-1":
                        _cachedValidValues.Add(value, Translation.Internal);
                        break;
                    case "60090":
                        // The form title gets a payments suffix unless it already contains the
                        // translated payments word.
                        var t = Connection.SboApplication.ResourceData.GetFormInfo(key).Title;

                        if (!t.Contains(Translation.Payments))
                        {
                            t = t + " + " + Translation.Payments;
                        }

                        _cachedValidValues.Add(value, t);
                        break;
                    default:
                        _cachedValidValues.Add(value, Connection.SboApplication.ResourceData.GetFormInfo(key).Title);
                        break;
                }
            }

            return _cachedValidValues;
        }

        public static bool IsIncommingOrOutgoingPayments(string formType)
        {
            return formType == "170" || formType == "426";
        }

        /// <summary>
        /// Returns the date column used for the FromDate and ToDate filters. Any form type not
        /// listed throws, including the account-balance, bill-of-materials and internal types.
        /// </summary>
        private static string GetPostingDateFieldName(string formType)
        {
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return "DocDate";
            }

            switch (formType)
            {
                // Incomming / Outgoing
                case "170":
                case "426":
                    return "DocDate";
                // Opportunity
                case "320":
                    return "OpenDate";
                // Service > Installations + Service > Service Calls 
                case "60110":
                case "60150":
                    return "createDate";
                // Agreement
                case "60126":
                    return "StartDate";
                // Service Equipment cards
                case "60120":
                    return "DateCreate";
                // Activites
                case "651":
                    return "CntctDate";
                // Production order
                case "65211":
                    return "PostDate";
                // Picking slip
                case "85":
                    return "PickDate";
                // Inventory: Goods issue/Goods reciept/Inventory transfer
                case "940":
                case "720":
                case "721":
                    return "DocDate";
            }

            throw new Exception("Error getting DateField from method GetPostingDateFieldName (Formtype " + formType + " is not yet implemented)");
        }

        /// <summary>
        /// Get table and where field (fx. FormType "140 = 'Delivery'", "Table = 'ODLN'", "DocEntry = 'DocEntry'", "CardCode = 'CardCode')
        /// </summary>
        public static TableAndField GetTableAndFieldFromDocumentType(string documentType)
        {
            var formType = GetConfigurationTypes().FirstOrDefault(x => x.Value == documentType).Key;
            return GetTableAndFieldFromFormType(formType);
        }

        /// <summary>
        /// Resolves the object id used for the delivery log. Document and account-balance form
        /// types use the object type of the table; dunning and internal types use fixed ids; all
        /// others use the object id from the report keywords.
        /// </summary>
        public static string GetObjectIdFromFormAndTable(string eventFormType, string table)
        {
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType) || ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType))
            {
                // Sales Orders, Purchase Orders.
                return ObjectType.GetFromTable(table);
            }

            if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
            {
                return "BOY_DUN";
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(eventFormType))
            {
                return "BOY_INT";
            }

            object x = B1CrystalReportKeywords.GetCrystalReportObjectId(eventFormType);
            return x.ToString();
        }

        /// <summary>
        /// Get table and where field (Fx. FormType "140 = 'Delivery'", "Table = 'ODLN'", "DocEntry = 'DocEntry'", "CardCode = 'CardCode')
        /// </summary>
        public static TableAndField GetTableAndFieldFromFormType(string formType)
        {
            string table;

            // The account-balance and internal types get their table name here; every other type
            // is looked up by form type.
            if (formType == "BOY_85_ACCTBAL")
            {
                table = "OCRD";
            }
            else if (formType == "-1")
            {
                table = InteralDocumentTable;
            }
            else
            {
                table = Table.GetFromFormType(formType);
            }

            // A null table means the lookup does not know this form type, so no column mapping is
            // possible.
            if (table == null)
            {
                throw new Exception("Error getting tablename from method GetTableAndFieldFromFormType (Formtype '" + formType + "' is not yet implemented)");
            }

            // All sales and purchase documents use the same column names, so they return before
            // the switch.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return new TableAndField(table, "DocEntry", "DocNum", "CardCode", "CardName", string.Empty);
            }

            string docNum;
            string docEntry;
            string cardCode;
            string cardName;
            string itemCode;

            // Each case names the key, number, partner and item columns. Several types use one
            // identifier column for both DocEntry and DocNum.
            switch (formType)
            {
                case "170":
                case "426":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                // Opportunity
                case "320":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "OpprId";
                    docEntry = "OpprId";
                    itemCode = string.Empty;
                    break;
                // Service > Installations
                case "60150":
                    cardName = "custmrName";
                    cardCode = "customer";
                    docNum = "insID";
                    docEntry = "insID";
                    itemCode = string.Empty;
                    break;
                // Service > Service Calls
                case "60110":
                    cardName = "custmrName";
                    cardCode = "customer";
                    docNum = "callID";
                    docEntry = "callID";
                    itemCode = string.Empty;
                    break;
                // Agreements
                case "60126":
                    cardName = "CstmrName";
                    cardCode = "CstmrCode";
                    docNum = "ContractID";
                    docEntry = "ContractID";
                    itemCode = string.Empty;
                    break;
                // Service Equipment cards
                case "60120":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "SltCode";
                    docEntry = "SltCode";
                    itemCode = string.Empty;
                    break;
                // Activities
                case "651":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "ClgCode";
                    docEntry = "ClgCode";
                    itemCode = string.Empty;
                    break;
                // Picking slip
                case "85":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "AbsEntry";
                    docEntry = "AbsEntry";
                    itemCode = string.Empty;
                    break;
                // Bill of materials
                case "672":
                    // Bills of materials have no entry or number columns and are identified by
                    // their Code column.
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = "Code";
                    break;
                // Production order
                case "65211":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                // Inventory transfer
                case "940":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                // Goods Issue/Receipt
                case "720":
                case "721":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                // Accounting Balance
                case "BOY_85_ACCTBAL":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = string.Empty;
                    break;
                // Internal
                case "-1":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = string.Empty;
                    break;
                default:
                    throw new Exception(string.Format("Error getting DocEntry, DocNum, CardCode from method GetTableAndFieldFromFormType (Formtype {0} is not yet implemented)", formType));
            }

            return new TableAndField(table, docEntry, docNum, cardCode, cardName, itemCode);
        }
    }
}
