/*
 * Shows a checkable grid that previews the records a mass-delivery SQL query returns, and starts
 * report generation for the ticked rows on a background thread. OpenForm is the entry point.
 * DesignForm loads the saved layout or builds and saves it, the query rows are filtered against
 * the delivery log and copied into the result data table, and FormatGrid shows only the columns
 * that suit the object type. OpenForm also stores the report event, source table and report
 * configuration key in user data sources, which EventItem and LaunchReports read back later, so
 * OpenForm must have filled them before OK is pressed. EventItem dispatches button presses, header
 * clicks, link clicks and close requests, and LaunchReports turns the ticked rows into print data
 * for a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.Businesslogic;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter whose work is done in static methods. The constructor only hands the addon data
    /// to the base class, and EventItem is the per-event hook that routes this form's events to the
    /// static helpers below.
    /// </summary>
    public class MassDeliveryPreviewForm : ModuleFormAdapter
    {
        #region Fields

        /// <summary>
        /// DesignForm uses this uid to look up the saved XML layout, and EventItem compares
        /// incoming events against it so that events from other forms fall through after the base
        /// handler.
        /// </summary>
        public const string FormType = "BOY_85_CDPPF";

        #region Buttons

        /// <summary>
        /// Uids of the buttons that DesignForm creates and that EventItem matches against pressed
        /// items.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// The OK uid is also passed to the worker in LaunchReports, so the worker can reach
            /// this button by uid.
            /// </summary>
            public const string Ok = "BOY_7";

            public const string SelectAll = "BOY_13";

            public const string SelectNone = "BOY_14";
        }

        #endregion

        #region Grids

        /// <summary>
        /// Uid of the result grid. EventItem and ActivateLinkedButton use the literal "BOY_1",
        /// which holds the same value.
        /// </summary>
        private struct Grid
        {
            public const string Result = "BOY_1";
        }

        #endregion

        #region Userdatasources

        /// <summary>
        /// User data sources carry state from OpenForm to later events. OpenForm writes
        /// ReportEvent, Table and ReportConfiguration, and LaunchReports and ActivateLinkedButton
        /// read them back.
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            ///     Key to the report configuration to use
            /// </summary>
            public const string ReportConfiguration = "BOY_13";

            /// <summary>
            /// Holds the ReportEvent as its integer value (long number, size 11). LaunchReports
            /// casts it back to ReportEvent.
            /// </summary>
            public const string ReportEvent = "BOY_8";

            /// <summary>
            /// While this holds "Y", EventItem refuses to close the form. Its uid is handed to the
            /// worker in LaunchReports; nothing in this class writes it.
            /// </summary>
            public const string IsCurrentlyExecuting = "BOY_9";

            /// <summary>
            /// Holds the source table name from tableAndField.Table. LaunchReports switches on it,
            /// and ActivateLinkedButton maps it to an object type through the literal "BOY_12",
            /// which holds the same value.
            /// </summary>
            public const string Table = "BOY_12";
        }

        #endregion

        #region DataTables

        /// <summary>
        /// Uid and column ids of the data table behind the grid. DesignForm creates the columns,
        /// OpenForm fills them, and FormatGrid decides which are visible.
        /// </summary>
        private struct DataTable
        {
            #region Result table

            public struct Result
            {
                public const string Uid = "BOY_2";

                /// <summary>
                /// Column ids are single letters. ActivateLinkedButton and LaunchReports also use
                /// the literals "c", "d" and "t", which equal DocEntry, DocNum and BoMItemCode.
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// Checkbox column of one alphanumeric character. SelectOrdeselctAll reads and
                    /// writes it as "Y" or "N", the Select All and Select None buttons set it
                    /// through boolean values, and LaunchReports reads it as a boolean.
                    /// </summary>
                    public const string Checked = "a";

                    public const string BpCode = "b";

                    /// <summary>
                    /// DocEntry is hidden in the grid, but LaunchReports and ActivateLinkedButton
                    /// still read it from each row.
                    /// </summary>
                    public const string DocEntry = "c";

                    public const string DocNum = "d";

                    public const string BpName = "e";

                    #region Documents

                    /// <summary>
                    /// These two date columns also receive inventory transfer and goods
                    /// receipt/issue dates in OpenForm, because those types have no columns of
                    /// their own.
                    /// </summary>
                    public const string DocumentsDocDate = "f";

                    public const string DocumentsDocDueDate = "g";

                    public const string DocumentsDocTotal = "h";

                    #endregion

                    #region Sales Opportunities

                    public const string SalesOpportunityName = "i";

                    public const string SalesOpportunityOpenDate = "j";

                    #endregion

                    #region Service Calls

                    public const string ServiceCallSubject = "k";

                    #endregion

                    #region Service Contracts

                    public const string ServiceContractDescription = "l";

                    #endregion

                    #region Knowledge Base

                    public const string KnowledgeBaseSymptom = "m";

                    public const string KnowledgeBaseSolution = "n";

                    #endregion

                    #region Activities

                    public const string ActivityRemarks = "o";

                    #endregion

                    #region PickList

                    public const string PickListDate = "p";

                    public const string PickListPicker = "q";

                    /// <summary>
                    /// PickListStatus and BoMType are combo columns in FormatGrid. They store short
                    /// codes that the combo maps to translated descriptions.
                    /// </summary>
                    public const string PickListStatus = "r";

                    #endregion

                    #region ProductionPosting

                    public const string ProductionPostDate = "s";

                    #endregion

                    #region Bill of Materials

                    /// <summary>
                    /// For OITT rows, LaunchReports reads this column as the BoM tree code to
                    /// print.
                    /// </summary>
                    public const string BoMItemCode = "t";

                    public const string BoMItemName = "u";

                    public const string BoMType = "v";

                    #endregion
                }
            }

            #endregion
        }

        #endregion

        #endregion

        /// <summary>
        /// The constructor passes the addon data to the base class and does nothing else.
        /// </summary>
        public MassDeliveryPreviewForm(AddonData addonData) : base(addonData)
        {
            
        }

        #region Overridden methodes

        /// <summary>
        /// Per-event dispatcher. The base handler runs first for every event, and the branches
        /// below run only for this form type. The branches are exclusive, so the first matching
        /// condition decides what happens.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // OK builds print data from the ticked rows and starts the worker. In preview-only
                // mode OpenForm disables this button.
                if (pVal.IsItemPressed(Button.Ok))
                {
                    LaunchReports(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    // Freezing around the row loop makes the form redraw once after all rows are
                    // set, rather than once per row. Select None below does the same.
                    eventForm.Freeze();
                    foreach (B1DataRow row in eventForm.DataTables[DataTable.Result.Uid].Rows)
                        row.SetValue(DataTable.Result.Columns.Checked, true);
                    eventForm.UnFreeze();
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    eventForm.Freeze();
                    foreach (B1DataRow row in eventForm.DataTables[DataTable.Result.Uid].Rows)
                        row.SetValue(DataTable.Result.Columns.Checked, false);
                    eventForm.UnFreeze();
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.Row == -1 &&
                         pVal.ItemUID == "BOY_1" && pVal.ColUID == DataTable.Result.Columns.Checked)
                {
                    SelectOrdeselctAll(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    var isCurrentlyExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;

                    if (isCurrentlyExecuting == "Y")
                    {
                        Notification.MessageBox(LRF.Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsColumnLinkedButtonPressed("BOY_1", "d"))
                {
                    ActivateLinkedButton(pVal, eventForm);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the record behind a row's link arrow. It reads DocEntry from the same grid row,
        /// derives the object type from the table name that OpenForm stored, and opens the record
        /// through the universal link button that DesignForm added. Setting BubbleEvent to false
        /// stops the default link handling, so only this object is opened.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids["BOY_1"];
            // pVal.Row is the index of the grid row whose link arrow was pressed.
            var selectedRow = grid.Rows[pVal.Row];
            var documentEntry = selectedRow.GetValueAsInteger("c");
            var tableName = eventForm.UserDatasources["BOY_12"].ValueAsString;
            var objectType = ObjectType.GetFromTable(tableName);

            eventForm.ActivateUniversalLinkButton(objectType, documentEntry);
            pVal.BubbleEvent = false;
        }

        #endregion

        /// <summary>
        /// Builds one ExternalFormPrintingData per ticked row and runs
        /// MassDeliveryForm.WorkerClass.Generer on a new thread. It reads the ReportEvent, Table
        /// and ReportConfiguration data sources that OpenForm wrote, so it depends on OpenForm
        /// having filled the form. The finally block unfreezes the form even when building the list
        /// throws. It runs as soon as the thread has been started, not when the thread ends.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                // Despite its name, eventForm_Freeze holds the report event, cast back from the
                // stored integer.
                var eventForm_Freeze = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;
                var eventForm_tablename = eventForm.UserDatasources[Userdatasource.Table].ValueAsString;
                var eventForm_formtype = SBO.ID.FormType.GetFromTable(eventForm_tablename);
                var externalFormPrintingDataList = new List<ExternalFormPrintingData>();
                var eventForm_DT = eventForm.DataTables[DataTable.Result.Uid];
                // Bank-in integration is used only when the base configuration enables it and
                // report configurations exist for "BOY_85_ACCTBAL" under this report event. The
                // flag is computed once and reused for every OCRD row.
                var useBankInIntegration = BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration &&
                                           ReportConfigurationController.HasConfigurations("BOY_85_ACCTBAL", eventForm_Freeze);

                // Only rows whose checkbox reads as true are turned into print data. When nothing
                // is ticked, the list stays empty and is still handed to the worker.
                foreach (var row in eventForm_DT.Rows.Where(row => row.GetValueAsBoolean(DataTable.Result.Columns.Checked)))
                {
                    // The stored table name chooses the kind of print data. OITT rows print by BoM
                    // tree code, OCRD rows print an account balance, and every other table prints
                    // by document entry and number.
                    switch (eventForm_tablename)
                    {
                        case "OITT":
                            {
                                var cardCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                                // BoM rows take their code from BoMItemCode and get a null
                                // language, even with multi-language support on.
                                var code = row.GetValueAsString("t"); // BoM 'TreeCode'
                                var formData = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, eventForm_tablename, cardCode, null, new DocumentData(code));
                                externalFormPrintingDataList.Add(formData);
                                break;
                            }
                        case "OCRD":
                            {
                                var cardCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                                // The language stays null unless the company has multi-language
                                // support enabled.
                                int? language = null;
                                if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                                    language = LanguageController.GetLanguageFromBpCode(cardCode);
                                // accountBalanceData starts with this placeholder text and a null
                                // second value. HandelBankInIntegration then receives it together
                                // with the integration flag and the business partner model.
                                var accountBalanceData = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", null);
                                var businessPartnerModel = new BusinessPartnerModel(cardCode, language);

                                // A failure for one business partner is reported on the status
                                // bar, and that row is still added. One failing partner therefore
                                // does not stop the batch.
                                try
                                {
                                    AccountBalanceController.HandelBankInIntegration(useBankInIntegration, accountBalanceData, businessPartnerModel);
                                }
                                catch (Exception ex)
                                {
                                    Notification.StatusbarError("Could not update BankInformation for {0} - {1}", businessPartnerModel.BpCode, ex);
                                }

                                var formData = new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting, eventForm_tablename, cardCode,
                                                                            language, accountBalanceData);
                                externalFormPrintingDataList.Add(formData);
                                break;
                            }
                        default:
                            {
                                var cardCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                                var docEntry = row.GetValueAsInteger(DataTable.Result.Columns.DocEntry);
                                var docNum = row.GetValueAsInteger(DataTable.Result.Columns.DocNum);
                                int? language = null;
                                // With multi-language support, sales and purchase documents take
                                // the language of the document itself, and other tables take the
                                // language of the business partner. The language is resolved per
                                // row, so one batch can mix languages.
                                if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                                    language = SBO.ID.FormType.IsSalesOrPurchaseDocument(eventForm_formtype)
                                                   ? LanguageController.GetLanguageFromDocument(eventForm_tablename, docEntry)
                                                   : LanguageController.GetLanguageFromBpCode(cardCode);
                                var formData = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, eventForm_tablename, cardCode,
                                                                            language, new DocumentData(docEntry, docNum));
                                externalFormPrintingDataList.Add(formData);
                                break;
                            }
                    }
                }

                // An empty stored key leaves the configuration null for the worker. Otherwise the
                // key is compared as text because OpenForm stored a DocEntry as a string. For
                // example, a configuration whose key is 12 matches the stored "12".
                ReportConfiguration reportConfigurationToUse = null;
                var reportConfigurationKey = eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString;
                if (!string.IsNullOrEmpty(reportConfigurationKey))
                {
                    var avilableConfigurations = ReportConfigurationController.GetConfigurations();
                    var selectedConfiguration = avilableConfigurations.FirstOrDefault(x => x.Key.ToString() == reportConfigurationKey);
                    var selectedReportConfiguration = selectedConfiguration.Value;
                    reportConfigurationToUse = selectedReportConfiguration;
                }

                // The worker receives the form, the print data, the report event, the
                // configuration, and the uids of OK and the executing flag. The thread is started
                // and not joined, so this method returns at once.
                var workerClass = new MassDeliveryForm.WorkerClass(eventForm, externalFormPrintingDataList, eventForm_Freeze, reportConfigurationToUse, Button.Ok, Userdatasource.IsCurrentlyExecuting);
                var thread = new System.Threading.Thread(workerClass.Generer);
                thread.Start();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the preview for one mass-delivery run. It executes the SQL, drops rows already
        /// handled according to the delivery log unless IncludDocumentAlreadyHandled is set, fills
        /// and formats the grid, and stores the state that LaunchReports needs. If the query fails
        /// or no rows remain, the form is closed and the user is informed instead.
        /// </summary>
        public static void OpenForm(ReportEvent reportEvent, MassDelivery selectedConfiguration, ExecuteMassDeliveryParams executeMassDeliveryParams, string sql)
        {
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // In preview-only mode, OK and both selection buttons are disabled, and FormatGrid
                // hides the checkbox column, so nothing can be ticked or launched.
                if (executeMassDeliveryParams.PreviewOnly)
                {
                    eventForm.Buttons[Button.Ok].Enabled = false;
                    eventForm.Buttons[Button.SelectAll].Enabled = false;
                    eventForm.Buttons[Button.SelectNone].Enabled = false;
                }

                eventForm.EnableMenu("519", false); //First Record
                eventForm.EnableMenu("520", false); //Last Record
                eventForm.EnableMenu("7176", false); //Go to Value
                eventForm.EnableMenu("6657", false); //Go to the next or previous form

                // On a query error, SqlErrorForm is given the configuration code, the SQL and the
                // exception, and this form is closed. eventForm is then pointed at the active
                // form, so the finally block unfreezes a form that is still open rather than the
                // one just closed.
                IDataLayerReader results;
                try
                {
                    results = DataLayer.GetRecords(sql);
                }
                catch (Exception ex)
                {
                    SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, ex));
                    eventForm.Close();
                    eventForm = B1Form.ActiveForm;
                    return;
                }
                // cardCodes collects the preview rows that survive the filter, not just card
                // codes.
                var cardCodes = new List<MassDeliveryPreviewData>();
                // The configuration type supplies the table and field names, the object id that
                // the switches below compare against, and the table name used to read the delivery
                // log. The log is read once before the loop, and each result row is then checked
                // against it in memory.
                var tableAndField = MassDeliveryHelperController.GetTableAndFieldFromDocumentType(selectedConfiguration.ConfigurationType);
                var objectId = MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType);
                var tableName = MassDeliveryHelperController.GetObjectIdFromFormAndTable(objectId, tableAndField.Table);
                var deliveries = DeliveryLogControllerHelper.GetDeliveries(new DeliveryLogSearchOptions(tableName, 0, null, null, ReportActionType.NotDefined, DateTime.MinValue, DateTime.MinValue));

                foreach (var row in results.Rows)
                {
                    // The SQL must return DocEntry and DocNum columns. CardCode and CardName are
                    // read only when tableAndField names those fields; otherwise both stay empty
                    // strings.
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var docNum = row.GetValueAsInteger("DocNum");
                    var cardCode = string.Empty;
                    var cardName = string.Empty;

                    if (!string.IsNullOrEmpty(tableAndField.CardCode))
                        cardCode = row.GetValueAsString("CardCode");
                    if (!string.IsNullOrEmpty(tableAndField.CardName))
                        cardName = row.GetValueAsString("CardName");

                    var item = new MassDeliveryPreviewData(docEntry, docNum, cardCode, cardName);

                    // Date, due date and total are read only for sales or purchase documents and
                    // payments. The switch below reads type-specific columns, so the SQL must
                    // return those column names. The same name can mean different things: "Name"
                    // is the opportunity name for 320 but the picker for 85.
                    if (SBO.ID.FormType.IsSalesOrPurchaseDocument(objectId) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(objectId))
                    {
                        item.DocumentsDocDate = row.GetValueAsDateTime("DocDate");
                        item.DocumentsDocDueDate = row.GetValueAsDateTime("DocDueDate");
                        item.DocumentsDocTotal = row.GetValueAsDouble("DocTotal");
                    }

                    switch (objectId)
                    {
                        case "320": //SalesOpportunity
                            item.SalesOpportunityName = row.GetValueAsString("Name");
                            item.SalesOpportunityOpenDate = row.GetValueAsDateTime("OpenDate");
                            break;
                        case "60110": //ServiceCall
                            item.ServiceCallSubject = row.GetValueAsString("subject");
                            break;
                        case "60126": //ContServiceContractSetup
                            item.ServiceContractDescription = row.GetValueAsString("Descriptio");
                            break;
                        case "60120": //KnowledgeBaseSetup
                            item.KnowledgeBaseSymptom = row.GetValueAsString("Symptom");
                            item.KnowledgeBaseSolution = row.GetValueAsString("Subject");
                            break;
                        case "651": //Activity
                            item.ActivityRemarks = row.GetValueAsString("Details");
                            break;
                        case "940": //InventoryTransfer
                            item.InventoryTransferDocDate = row.GetValueAsDateTime("DocDate");
                            item.InventoryTransferDocDueDate = row.GetValueAsDateTime("DocDueDate");
                            break;
                        case "720":
                        case "721": //GoodReceiptAndIssue
                            item.GoodReceiptAndIssueDocDate = row.GetValueAsDateTime("DocDate");
                            item.GoodReceiptAndIssueDocDueDate = row.GetValueAsDateTime("DocDueDate");
                            break;
                        case "85": //PickList
                            item.PickListDate = row.GetValueAsDateTime("PickDate");
                            item.PickListPicker = row.GetValueAsString("Name");
                            item.PickListStatus = row.GetValueAsString("Status");
                            break;
                        case "65211": //ProductionPosting(Receipt from Production)
                            item.ProductionPostingDate = row.GetValueAsDateTime("PostDate");
                            break;
                        case "672": //BillOfMaterials
                            item.BoMItemCode = row.GetValueAsString("BoMItemCode");
                            item.BoMItemName = row.GetValueAsString("BoMItemName");
                            item.BoMType = row.GetValueAsString("BoMType");
                            break;
                    }

                    // A row is dropped when the log holds an entry with the same business partner
                    // (case-insensitive), the same entry number as text, and an action other than
                    // ShowReport. For example, row "c001"/57 against a log entry "C001"/"57" that
                    // was not ShowReport gives countFound 1, so the row is dropped; if the only
                    // match was ShowReport, the row is kept. An empty cardCode matches only log
                    // entries with an empty partner.
                    if (executeMassDeliveryParams.IncludDocumentAlreadyHandled)
                        cardCodes.Add(item);
                    else
                    {
                        var countFound = deliveries.Where(x => x.BusinessPartner.ToUpperInvariant() == cardCode.ToUpperInvariant() && x.Entry == docEntry.ToString() && x.ReportActionType != ReportActionType.ShowReport).ToArray().Count();
                        if (countFound == 0)
                            cardCodes.Add(item);
                    }

                }

                // Rows.Add(cardCodes.Count) adds one row per kept item in a single call. The loop
                // then writes item i into row i.
                if (cardCodes.Count != 0)
                {
                    var dataTable = eventForm.DataTables[DataTable.Result.Uid];
                    dataTable.Rows.Add(cardCodes.Count);

                    for (int i = 0; i < cardCodes.Count; i++)
                    {
                        var item = cardCodes[i];
                        dataTable.SetValue(DataTable.Result.Columns.DocEntry, i, item.DocEntry);
                        dataTable.SetValue(DataTable.Result.Columns.DocNum, i, item.DocNum);
                        dataTable.SetValue(DataTable.Result.Columns.BpCode, i, item.BpCardCode);
                        dataTable.SetValue(DataTable.Result.Columns.BpName, i, item.BpName);

                        // Uses the same split as the read loop above. Inventory transfer and goods
                        // receipt/issue dates go into the DocumentsDocDate columns, which
                        // FormatGrid shows with posting and due date captions for those types.
                        if (SBO.ID.FormType.IsSalesOrPurchaseDocument(objectId) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(objectId))
                        {
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, i, item.DocumentsDocDate);
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, i, item.DocumentsDocDueDate);
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocTotal, i, item.DocumentsDocTotal);
                        }

                        switch (objectId)
                        {
                            case "320": //SalesOpportunity
                                dataTable.SetValue(DataTable.Result.Columns.SalesOpportunityName, i, item.SalesOpportunityName);
                                dataTable.SetValue(DataTable.Result.Columns.SalesOpportunityOpenDate, i, item.SalesOpportunityOpenDate);
                                break;
                            case "60110": //ServiceCall
                                dataTable.SetValue(DataTable.Result.Columns.ServiceCallSubject, i, item.ServiceCallSubject);
                                break;
                            case "60126": //ContServiceContractSetup
                                dataTable.SetValue(DataTable.Result.Columns.ServiceContractDescription, i, item.ServiceContractDescription);
                                break;
                            case "60120": //KnowledgeBaseSetup
                                dataTable.SetValue(DataTable.Result.Columns.KnowledgeBaseSymptom, i, item.KnowledgeBaseSymptom);
                                dataTable.SetValue(DataTable.Result.Columns.KnowledgeBaseSolution, i, item.KnowledgeBaseSolution);
                                break;
                            case "651": //Activity
                                dataTable.SetValue(DataTable.Result.Columns.ActivityRemarks, i, item.ActivityRemarks);
                                break;
                            case "85": //PickList
                                dataTable.SetValue(DataTable.Result.Columns.PickListDate, i, item.PickListDate);
                                dataTable.SetValue(DataTable.Result.Columns.PickListPicker, i, item.PickListPicker);
                                dataTable.SetValue(DataTable.Result.Columns.PickListStatus, i, item.PickListStatus);
                                break;
                            case "940": //InventoryTransfer
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, i, item.InventoryTransferDocDate);
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, i, item.InventoryTransferDocDueDate);
                                break;
                            case "720":
                            case "721": //GoodReceiptAndIssue
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, i, item.GoodReceiptAndIssueDocDate);
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, i, item.GoodReceiptAndIssueDocDueDate);
                                break;
                            case "672": //BillOfMaterials
                                dataTable.SetValue(DataTable.Result.Columns.BoMItemCode, i, item.BoMItemCode);
                                dataTable.SetValue(DataTable.Result.Columns.BoMItemName, i, item.BoMItemName);
                                dataTable.SetValue(DataTable.Result.Columns.BoMType, i, item.BoMType);
                                break;
                            case "65211": //ProductionPosting(Receipt from Production)
                                dataTable.SetValue(DataTable.Result.Columns.ProductionPostDate, i, item.ProductionPostingDate);
                                break;
                        }
                    }

                    // The grid is formatted only after it is filled. The data sources written next
                    // are what LaunchReports and ActivateLinkedButton read. The configuration is
                    // stored as DocEntry text, or as an empty string, which LaunchReports treats
                    // as no configuration.
                    FormatGrid(eventForm, objectId, executeMassDeliveryParams.PreviewOnly);

                    eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                    eventForm.UserDatasources[Userdatasource.Table].ValueAsString = tableAndField.Table;
                    eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString = executeMassDeliveryParams.ReportConfiguration != null
                        ? executeMassDeliveryParams.ReportConfiguration.DocEntry.ToString()
                        : string.Empty;
                }
                else
                {
                    // No rows remained after filtering, so the user gets a warning and the form is
                    // closed. eventForm is reassigned as in the error path so that the finally
                    // block targets an open form.
                    Notification.StatusbarWarning(SboTranslation.NoData);
                    eventForm.Close();
                    eventForm = B1Form.ActiveForm;
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Decides which grid columns appear. It first hides every type-specific column and makes
        /// it sortable, then sets captions and read-only on the common columns, and finally uses
        /// the switch to reveal the columns for this object. eventFormType receives the object id
        /// from OpenForm, not this form's type. AutoResizeColumns runs last, so widths follow the
        /// final set of visible columns.
        /// </summary>
        private static void FormatGrid(B1Form eventForm, string eventFormType, bool previewOnly)
        {
            var previewGrid = eventForm.Grids[Grid.Result];

            // The checkbox column loses its title caption and is hidden entirely in preview-only
            // mode.
            var check = previewGrid.CheckBoxColumns[DataTable.Result.Columns.Checked];
            //To get rid of title
            check.TitleObject.Caption = string.Empty;
            if (previewOnly)
                check.Visible = false;


            #region Hidden columns

            var documentDate = previewGrid.EditTextColumns[DataTable.Result.Columns.DocumentsDocDate];
            var documentDueDate = previewGrid.EditTextColumns[DataTable.Result.Columns.DocumentsDocDueDate];
            var documentTotal = previewGrid.EditTextColumns[DataTable.Result.Columns.DocumentsDocTotal];
            var salesOpportunityName = previewGrid.EditTextColumns[DataTable.Result.Columns.SalesOpportunityName];
            var salesOpportunityOpenDate = previewGrid.EditTextColumns[DataTable.Result.Columns.SalesOpportunityOpenDate];
            var serviceCallSubject = previewGrid.EditTextColumns[DataTable.Result.Columns.ServiceCallSubject];
            var serviceContractDescription = previewGrid.EditTextColumns[DataTable.Result.Columns.ServiceContractDescription];
            var knowledgeBaseSymptom = previewGrid.EditTextColumns[DataTable.Result.Columns.KnowledgeBaseSymptom];
            var knowledgeBaseSolution = previewGrid.EditTextColumns[DataTable.Result.Columns.KnowledgeBaseSolution];
            var activityRemarks = previewGrid.EditTextColumns[DataTable.Result.Columns.ActivityRemarks];
            var pickListDate = previewGrid.EditTextColumns[DataTable.Result.Columns.PickListDate];
            var pickListPicker = previewGrid.EditTextColumns[DataTable.Result.Columns.PickListPicker];
            var pickListStatus = previewGrid.ComboBoxColumns[DataTable.Result.Columns.PickListStatus];
            var productionPostingDate = previewGrid.EditTextColumns[DataTable.Result.Columns.ProductionPostDate];
            var boMItemCode = previewGrid.EditTextColumns[DataTable.Result.Columns.BoMItemCode];
            var boMItemName = previewGrid.EditTextColumns[DataTable.Result.Columns.BoMItemName];
            var boMType = previewGrid.ComboBoxColumns[DataTable.Result.Columns.BoMType];

            documentDate.Visible = false;
            documentDate.TitleObject.Sortable = true;
            documentDueDate.Visible = false;
            documentDueDate.TitleObject.Sortable = true;
            documentTotal.Visible = false;
            documentTotal.TitleObject.Sortable = true;
            salesOpportunityName.Visible = false;
            salesOpportunityName.TitleObject.Sortable = true;
            salesOpportunityOpenDate.Visible = false;
            salesOpportunityOpenDate.TitleObject.Sortable = true;
            serviceCallSubject.Visible = false;
            serviceCallSubject.TitleObject.Sortable = true;
            serviceContractDescription.Visible = false;
            serviceContractDescription.TitleObject.Sortable = true;
            knowledgeBaseSymptom.Visible = false;
            knowledgeBaseSymptom.TitleObject.Sortable = true;
            knowledgeBaseSolution.Visible = false;
            knowledgeBaseSolution.TitleObject.Sortable = true;
            activityRemarks.Visible = false;
            activityRemarks.TitleObject.Sortable = true;
            pickListDate.Visible = false;
            pickListDate.TitleObject.Sortable = true;
            pickListPicker.Visible = false;
            pickListPicker.TitleObject.Sortable = true;
            pickListStatus.Visible = false;
            pickListStatus.TitleObject.Sortable = true;
            productionPostingDate.Visible = false;
            productionPostingDate.TitleObject.Sortable = true;
            boMItemCode.Visible = false;
            boMItemCode.TitleObject.Sortable = true;
            boMItemName.Visible = false;
            boMItemName.TitleObject.Sortable = true;
            boMType.Visible = false;
            boMType.TitleObject.Sortable = true;

            #endregion

            #region Doc date and due date visible is sales or purchase document

            // The common columns stay visible for most types. DocEntry is always hidden but still
            // read from the data table. BpCode and DocNum get linked object types, and the DocNum
            // link press is handled in ActivateLinkedButton.
            var bpCode = previewGrid.EditTextColumns[DataTable.Result.Columns.BpCode];
            var bpName = previewGrid.EditTextColumns[DataTable.Result.Columns.BpName];
            var docNum = previewGrid.EditTextColumns[DataTable.Result.Columns.DocNum];
            var docEntry = previewGrid.EditTextColumns[DataTable.Result.Columns.DocEntry];

            bpCode.TitleObject.Caption = SboTranslation.BpCode;
            bpCode.LinkedObjectType = "2";
            bpCode.Editable = false;
            bpCode.TitleObject.Sortable = true;

            bpName.TitleObject.Caption = SboTranslation.BpName;
            bpName.Editable = false;
            bpName.TitleObject.Sortable = true;

            docNum.TitleObject.Caption = B1Print.LRF.Translation.DocumentNo;
            docNum.TitleObject.Sortable = true;
            docNum.Editable = false;
            docNum.LinkedObjectType = "143";

            docEntry.Visible = false;

            // Documents and payments show posting date, due date and a right-justified total, all
            // read-only.
            if (SBO.ID.FormType.IsSalesOrPurchaseDocument(eventFormType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(eventFormType))
            {
                documentDate.Visible = true;
                documentDate.TitleObject.Caption = B1Print.LRF.Translation.PostingDate;
                documentDate.Editable = false;

                documentDueDate.Visible = true;
                documentDueDate.TitleObject.Caption = B1Print.LRF.Translation.DueDate;
                documentDueDate.Editable = false;

                documentTotal.Visible = true;
                documentTotal.TitleObject.Caption = B1Print.LRF.Translation.TotalLC;
                documentTotal.Editable = false;
                documentTotal.RightJustified = true;
            }

            #endregion

            #region Individual Columns

            // Reveals the columns that OpenForm filled for each object id. The knowledge base,
            // bill of materials, production posting and pick list cases also hide the BP columns.
            // Ids not listed keep only the common columns.
            switch (eventFormType)
            {
                case "320": //SalesOpportunity
                    salesOpportunityName.Visible = true;
                    salesOpportunityName.TitleObject.Caption = B1Print.LRF.Translation.OpportunityName;
                    salesOpportunityName.Editable = false;

                    salesOpportunityOpenDate.Visible = true;
                    salesOpportunityOpenDate.TitleObject.Caption = B1Print.LRF.Translation.StartDate;
                    salesOpportunityOpenDate.Editable = false;
                    break;
                case "60110": //ServiceCall
                    serviceCallSubject.Visible = true;
                    serviceCallSubject.TitleObject.Caption = B1Print.LRF.Translation.Subject;
                    serviceCallSubject.Editable = false;
                    break;
                case "60126": //ContServiceContractSetup
                    serviceContractDescription.Visible = true;
                    serviceContractDescription.TitleObject.Caption = SboTranslation.Description;
                    serviceContractDescription.Editable = false;
                    break;
                case "60120": //KnowledgeBaseSetup
                    knowledgeBaseSymptom.Visible = true;
                    knowledgeBaseSymptom.TitleObject.Caption = B1Print.LRF.Translation.Symptom;
                    knowledgeBaseSymptom.Editable = false;

                    knowledgeBaseSolution.Visible = true;
                    knowledgeBaseSolution.TitleObject.Caption = B1Print.LRF.Translation.Solution;
                    knowledgeBaseSolution.Editable = false;

                    bpCode.Visible = false;
                    bpName.Visible = false;
                    break;
                case "651": //Activity
                    activityRemarks.Visible = true;
                    activityRemarks.TitleObject.Caption = B1Print.LRF.Translation.Remarks;
                    activityRemarks.Editable = false;
                    break;
                case "672": //BillOfMaterials
                    docNum.Visible = false;

                    boMItemCode.Visible = true;
                    boMItemCode.TitleObject.Caption = SboTranslation.ItemCode;
                    boMItemCode.Editable = false;
                    boMItemCode.LinkedObjectType = "4";

                    boMItemName.Visible = true;
                    boMItemName.TitleObject.Caption = SboTranslation.ItemName;
                    boMItemName.Editable = false;

                    boMType.Visible = true;
                    boMType.TitleObject.Caption = B1Print.LRF.Translation.BoMType;
                    boMType.Editable = false;

                    // Valid values are added only when the combo has none, so formatting the grid
                    // again does not add the same codes twice. Display by description shows the
                    // translated text instead of the code; for example, a stored "P" shows as the
                    // Production translation.
                    if (boMType.ValidValues.Count == 0)
                    {
                        boMType.DisplayType = BoComboDisplayType.cdt_Description;
                        var comboValidValues = new Dictionary<string, string>
                        {
                            {"P", B1Print.LRF.Translation.Production},
                            {"A", B1Print.LRF.Translation.Assembly},
                            {"S", B1Print.LRF.Translation.Sales},
                            {"T", B1Print.LRF.Translation.Template}
                        };
                        boMType.SetValidValues(comboValidValues);
                    }

                    bpCode.Visible = false;
                    bpName.Visible = false;
                    break;
                case "65211": //PostingToProduction(Receipt from Production)
                    bpCode.Visible = false;
                    bpName.Visible = false;

                    productionPostingDate.TitleObject.Caption = B1Print.LRF.Translation.PostingDate;
                    productionPostingDate.Visible = true;
                    productionPostingDate.Editable = false;
                    break;
                case "940": //InventoryTransfer
                    documentDate.Visible = true;
                    documentDate.TitleObject.Caption = B1Print.LRF.Translation.PostingDate;
                    documentDate.Editable = false;

                    documentDueDate.Visible = true;
                    documentDueDate.TitleObject.Caption = B1Print.LRF.Translation.DueDate;
                    documentDueDate.Editable = false;
                    break;
                case "720":
                case "721": //GoodReceiptAndIssue
                    documentDate.Visible = true;
                    documentDate.TitleObject.Caption = B1Print.LRF.Translation.PostingDate;
                    documentDate.Editable = false;

                    documentDueDate.Visible = true;
                    documentDueDate.TitleObject.Caption = B1Print.LRF.Translation.DueDate;
                    documentDueDate.Editable = false;
                    break;
                case "85": //PickList
                    bpCode.Visible = false;
                    bpName.Visible = false;

                    pickListDate.Visible = true;
                    pickListDate.Editable = false;
                    pickListDate.TitleObject.Caption = SboTranslation.Date;

                    pickListPicker.Visible = true;
                    pickListPicker.Editable = false;
                    pickListPicker.TitleObject.Caption = B1Print.LRF.Translation.Picker;


                    pickListStatus.Visible = true;
                    pickListStatus.Editable = false;
                    pickListStatus.TitleObject.Caption = SboTranslation.Status;
                    // Same pattern as the BoM type combo. A stored pick status such as "Y" is
                    // shown as the Picked translation.
                    if (pickListStatus.ValidValues.Count == 0)
                    {
                        pickListStatus.DisplayType = BoComboDisplayType.cdt_Description;
                        var comboValidValues = new Dictionary<string, string>
                        {
                            {"R", B1Print.LRF.Translation.Released},
                            {"Y", B1Print.LRF.Translation.Picked},
                            {"P", B1Print.LRF.Translation.PartiallyPicked},
                            {"D", B1Print.LRF.Translation.PartiallyDelivered},
                            {"C", B1Print.LRF.Translation.Closed}
                        };
                        pickListStatus.SetValidValues(comboValidValues);
                    }
                    break;
                // The account balance case only hides DocNum and keeps the BP columns.
                case "BOY_85_ACCTBAL":
                    docNum.Visible = false;
                    break;
            }

            #endregion

            previewGrid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns this form. It loads the saved XML layout when one exists; otherwise it builds
        /// the form with its data sources, data table, grid and buttons, and saves it, so the build
        /// runs only when no saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.MassDeliveryPreview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 600, false);

                eventForm.AddUniversalLinkButton();

                // The configuration key source holds 11 characters, enough for any int as text,
                // including a sign, such as -2147483648.
                eventForm.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.Table, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.ReportConfiguration, BoDataType.dt_SHORT_TEXT, 11);

                #region Result DataTables

                // Column widths: Checked holds one character, and DocEntry and DocNum are
                // alphanumeric of length 20 even though OpenForm writes integers into them.
                var resultDataTable = eventForm.DataTables.Add(DataTable.Result.Uid);

                resultDataTable.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                resultDataTable.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_AlphaNumeric, 20);
                resultDataTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_AlphaNumeric, 20);

                resultDataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocDate, BoFieldsType.ft_Date, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocDueDate, BoFieldsType.ft_Date, 254);

                resultDataTable.Columns.Add(DataTable.Result.Columns.SalesOpportunityOpenDate, BoFieldsType.ft_Date, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.SalesOpportunityName, BoFieldsType.ft_Text, 100);

                resultDataTable.Columns.Add(DataTable.Result.Columns.ServiceCallSubject, BoFieldsType.ft_Text, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.ServiceContractDescription, BoFieldsType.ft_Text, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.KnowledgeBaseSymptom, BoFieldsType.ft_Text, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.KnowledgeBaseSolution, BoFieldsType.ft_Text, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.ActivityRemarks, BoFieldsType.ft_Text, 60);

                resultDataTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_Text, 100);
                resultDataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocTotal, BoFieldsType.ft_Sum, 254);

                resultDataTable.Columns.Add(DataTable.Result.Columns.PickListDate, BoFieldsType.ft_Date, 254);
                resultDataTable.Columns.Add(DataTable.Result.Columns.PickListPicker, BoFieldsType.ft_AlphaNumeric, 155);
                resultDataTable.Columns.Add(DataTable.Result.Columns.PickListStatus, BoFieldsType.ft_AlphaNumeric, 8);

                resultDataTable.Columns.Add(DataTable.Result.Columns.ProductionPostDate, BoFieldsType.ft_Date, 254);

                resultDataTable.Columns.Add(DataTable.Result.Columns.BoMItemCode, BoFieldsType.ft_AlphaNumeric, 20);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BoMItemName, BoFieldsType.ft_AlphaNumeric, 100);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BoMType, BoFieldsType.ft_AlphaNumeric, 8);

                // The grid is 770 by 520 and sits at 5,5 in an 800 by 600 fixed form. ms_None
                // turns off row selection.
                var grid = eventForm.Grids.Add(Grid.Result, resultDataTable, 770, 520, BoMatrixSelect.ms_None);
                grid.Move(5, 5);

                #endregion

                // Select None is placed first at the bottom right, because Select All is then
                // positioned to its left by uid.
                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();
                eventForm.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);
                var selectAll = eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
                selectAll.PlaceLeftTo(Button.SelectNone);

                eventForm.AddSupportForHebrewLanguage();


                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Toggles the checkbox column. The first loop stops at the first "Y". If any row is
        /// ticked, every row becomes "N"; if none is ticked, every row becomes "Y". For example,
        /// with four rows where only row 1 is "Y", the scan stops at i = 1 and all four rows are
        /// set to "N". An empty table changes nothing.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            eventForm.Freeze();

            var eventForm_DT = eventForm.DataTables[DataTable.Result.Uid];
            var selectAllState = false;

            for (int i = 0; !selectAllState && i < eventForm_DT.Rows.Count; i++)
            {
                if (eventForm_DT.GetValueAsString(DataTable.Result.Columns.Checked, i) == "Y")
                    selectAllState = true;
            }

            for (int i = 0; i < eventForm_DT.Rows.Count; i++)
                eventForm_DT.SetValue(DataTable.Result.Columns.Checked, i, selectAllState ? "N" : "Y");


            eventForm.UnFreeze();
        }
    }
}
