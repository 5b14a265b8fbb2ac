/*
 * Shows a preview grid for a mass delivery driven by a custom SQL query, and launches the selected
 * rows as a print batch. OpenForm runs the query, turns each result row into a CustomPreviewData,
 * fills the data table, and saves the report event, table, form type, doc key column and report
 * configuration in user datasources. LaunchReports later reads those datasources back, together
 * with the checked rows, and hands the resulting printing data to MassDeliveryForm.WorkerClass on
 * a new thread. It passes along the ids of the OK button and the executing flag. The Select All
 * and Select None buttons, and a click on the check column header, change the Checked column, and
 * closing is refused while the flag is "Y".
 */
namespace B1Print.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using global::B1Print.Control;
    using global::B1Print.LRF;
    using global::B1Print.Model;

    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.QuariFen.View;
    using SBO.DataAccess;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    public class MassDeliveryCustomPreviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same id is used to load the form from XML, to create it, and to match events to it.
        /// </summary>
        public const string FormType = "BOY_85_CCDPPF";

        public MassDeliveryCustomPreviewForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    LaunchReports(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    // Freezing the form around the loop lets all rows change before the form is
                    // drawn again.
                    eventForm.Freeze();
                    var dt = eventForm.DataTables[DataTable.Result.Uid];

                    foreach (var row in dt.Rows)
                    {
                        row.SetValue(DataTable.Result.Columns.Checked, true);
                    }

                    eventForm.UnFreeze();
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    eventForm.Freeze();
                    var dt = eventForm.DataTables[DataTable.Result.Uid];

                    foreach (var row in dt.Rows)
                    {
                        row.SetValue(DataTable.Result.Columns.Checked, false);
                    }

                    eventForm.UnFreeze();
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.Row == -1 && pVal.ItemUID == Grid.Result && pVal.ColUID == DataTable.Result.Columns.Checked)
                {
                    SelectOrdeselctAll(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    // This class never sets the flag itself. LaunchReports hands its id to the
                    // worker class.
                    string isExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;

                    if (isExecuting == "Y")
                    {
                        Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the batch from state stored by OpenForm. The report event was saved as an
        /// integer and is cast back here. Only rows with Checked true are used. UnFreeze runs in
        /// the finally block as soon as the thread has started, not when the batch ends.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var reportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;
                var table = eventForm.UserDatasources[Userdatasource.Table].ValueAsString;
                var tableType = eventForm.UserDatasources[Userdatasource.ReportFormType].ValueAsString;
                var docKeyColumnName = eventForm.UserDatasources[Userdatasource.ReportDocKey].ValueAsString;

                List<ExternalFormPrintingData> selectedLines = new List<ExternalFormPrintingData>();
                var resultDays = eventForm.DataTables[DataTable.Result.Uid];
                var queryValuesDays =
                    from row in resultDays.Rows
                    where row.GetValueAsBoolean(DataTable.Result.Columns.Checked) == true
                    select new
                    {
                        bpCode = row.GetValueAsString(DataTable.Result.Columns.BpCode),
                        contactId = row.GetValueAsString(DataTable.Result.Columns.ContactId),
                        docKey = row.GetValueAsString(DataTable.Result.Columns.DocKey),
                        languageIdRaw = row.GetValueAsString(DataTable.Result.Columns.LanguageId)
                    };

                foreach (var queryValue in queryValuesDays)
                {
                    int? languageID = null;
                    int id;

                    // A language id that is not a valid integer leaves languageID null. For
                    // example, "3" becomes 3, while "" becomes null.
                    if (int.TryParse(queryValue.languageIdRaw, out id))
                    {
                        languageID = id;
                    }

                    // Create printing data.
                    selectedLines.Add(new ExternalFormPrintingData(
                        ExternalPrintSource.CustomPrinting,
                        table,
                        queryValue.bpCode,
                        languageID,
                        new CustomPrintingData(queryValue.docKey, queryValue.contactId, tableType, docKeyColumnName)));
                }

                ReportConfiguration filter = null;

                // The datasource holds the chosen configuration's DocEntry as text, or an empty
                // string. When it is empty, filter stays null and is passed to the worker that
                // way.
                string reportConfigurationToUse = eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString;

                if (!string.IsNullOrEmpty(reportConfigurationToUse))
                {
                    ReportConfigurationCollection configuration = ReportConfigurationController.GetConfigurations();
                    // The stored text is matched against each entry's Key turned into a string.
                    filter = configuration.FirstOrDefault(x => x.Key.ToString() == reportConfigurationToUse).Value;
                }

                MassDeliveryForm.WorkerClass workerClass = new MassDeliveryForm.WorkerClass(eventForm, selectedLines, reportEvent, filter, Button.Ok, Userdatasource.IsCurrentlyExecuting);
                Thread workerThread = new Thread(workerClass.Generer);
                workerThread.Start();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Builds or loads the form and runs the SQL. Each field named in the mass delivery
        /// configuration is read either from a result column or as a fixed value. When the form is
        /// preview only, the OK and selection buttons are disabled here, and the check column later
        /// in FormatGrid.
        /// </summary>
        public static void OpenForm(ReportEvent reportEvent, MassDelivery selectedConfiguration, ExecuteMassDeliveryParams executeMassDeliveryParams, string sql)
        {
            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                if (executeMassDeliveryParams.PreviewOnly)
                {
                    eventForm.Buttons[Button.Ok].Enabled = false;
                    eventForm.Buttons[Button.SelectAll].Enabled = false;
                    eventForm.Buttons[Button.SelectNone].Enabled = false;
                }
                
                // These are the same menu ids that DocumentPrintingResultForm maps to preview,
                // print, PDF and email. Here they are switched off for this form.
                eventForm.EnableMenu("519", false);
                eventForm.EnableMenu("520", false);
                eventForm.EnableMenu("7176", false);
                eventForm.EnableMenu("6657", false);

                IDataLayerReader publicDateRecords;

                try
                {
                    publicDateRecords = DataLayer.GetRecords(sql);
                }
                catch (Exception ex)
                {
                    SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, ex));
                    eventForm.Close();
                    // After the form is closed, eventForm points to the active form, so the outer
                    // finally unfreezes a form that still exists. The same happens in the no-data
                    // branch below.
                    eventForm = B1Form.ActiveForm;
                    return;
                }

                if (publicDateRecords != null)
                {
                    try
                    {
                        // The column names are collected once, so every field lookup in the rows
                        // below can check whether it names a real column.
                        List<string> columnNamesInRs = new List<string>();

                        for (int i = 0; i < publicDateRecords.ColumnCount; i++)
                        {
                            columnNamesInRs.Add(publicDateRecords.GetColumnName(i));
                        }

                        List<CustomPreviewData> customPreviewDatas = new List<CustomPreviewData>();

                        foreach (var publicDateRecord in publicDateRecords.Rows)
                        {
                            string docKey = GetValueFromRsOrMassDeliveryFixedValue(publicDateRecord, columnNamesInRs, selectedConfiguration.CustomDocKeyDi);
                            string bpCode = GetValueFromRsOrMassDeliveryFixedValue(publicDateRecord, columnNamesInRs, selectedConfiguration.CustomBpCodeDi);
                            string contactCode = GetValueFromRsOrMassDeliveryFixedValue(publicDateRecord, columnNamesInRs, selectedConfiguration.CustomContactCodeDi);
                            string languageId = GetValueFromRsOrMassDeliveryFixedValue(publicDateRecord, columnNamesInRs, selectedConfiguration.CustomLangIdDi);

                            customPreviewDatas.Add(new CustomPreviewData(docKey, bpCode, contactCode, languageId));
                        }

                        // An empty result shows a no-data warning and closes the form instead of
                        // showing an empty grid.
                        if (customPreviewDatas.Count != 0)
                        {
                            eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                            eventForm.UserDatasources[Userdatasource.Table].ValueAsString = selectedConfiguration.CustomTable;
                            eventForm.UserDatasources[Userdatasource.ReportFormType].ValueAsString = selectedConfiguration.CustomFormType;
                            eventForm.UserDatasources[Userdatasource.ReportDocKey].ValueAsString = selectedConfiguration.CustomDocKeyDi;
                            // The DocEntry of the chosen report configuration is stored as text,
                            // so LaunchReports can find the configuration again.
                            eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString = executeMassDeliveryParams.ReportConfiguration != null ? executeMassDeliveryParams.ReportConfiguration.DocEntry.ToString() : string.Empty;

                            var dt = eventForm.DataTables[DataTable.Result.Uid];
                            // All rows are added at once and then filled by index, from 0 to Count
                            // - 1.
                            dt.Rows.Add(customPreviewDatas.Count);
                            int rowIndex = 0;

                            foreach (var customPreviewData in customPreviewDatas)
                            {
                                dt.SetValue(DataTable.Result.Columns.BpCode, rowIndex, customPreviewData.BpCode);
                                dt.SetValue(DataTable.Result.Columns.ContactId, rowIndex, customPreviewData.ContactId);
                                dt.SetValue(DataTable.Result.Columns.DocKey, rowIndex, customPreviewData.DocKey);
                                dt.SetValue(DataTable.Result.Columns.LanguageId, rowIndex, customPreviewData.LanguageId);
                                rowIndex++;
                            }

                            FormatGrid(eventForm, executeMassDeliveryParams.PreviewOnly);
                        }
                        else
                        {
                            Notification.StatusbarWarning(SboTranslation.NoData);
                            eventForm.Close();
                            eventForm = B1Form.ActiveForm;
                        }
                    }
                    finally
                    {
                        // The reader is closed even if filling the grid throws.
                        publicDateRecords.Close();
                    }
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The name is matched against the result columns without regard to case. If it matches,
        /// that row's value is returned. Otherwise the name itself is the value. For example,
        /// "CardCode" against column "CARDCODE" reads the row, while "C0001", which is not a
        /// column, gives "C0001" on every row.
        /// </summary>
        private static string GetValueFromRsOrMassDeliveryFixedValue(IDataLayerReaderRow row, IEnumerable<string> fieldsInRs, string uid)
        {
            if (fieldsInRs.Any(x => x.ToUpperInvariant() == uid.ToUpperInvariant()) == false)
            {
                return uid;
            }

            return row.GetValueAsString(uid);
        }

        /// <summary>
        /// The check column gets an empty caption and, in preview mode, cannot be edited. DocKey
        /// and BpCode are always read-only. The contact and language columns are hidden but stay in
        /// the data table, because LaunchReports reads them.
        /// </summary>
        private static void FormatGrid(B1Form eventForm, bool previewOnly)
        {
            B1Grid grid = eventForm.Grids[Grid.Result];

            // Formatting check box column.
#pragma warning disable 612
            var checkbox = grid.CheckBoxColumns[DataTable.Result.Columns.Checked];
            checkbox.TitleObject.Caption = string.Empty;
#pragma warning restore 612

            if (previewOnly)
            {
                checkbox.Editable = false;
            }

            // Formatting DocKey column.
#pragma warning disable 612
            var docKey = grid.EditTextColumns[DataTable.Result.Columns.DocKey];
            docKey.Editable = false;
            docKey.TitleObject.Caption = "DocKey";
#pragma warning restore 612

            // Formatting BpCode column.
#pragma warning disable 612
            var businessPartner = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
#pragma warning restore 612
            businessPartner.TitleObject.Caption = SboTranslation.BpCode;
            businessPartner.Editable = false;
            businessPartner.LinkedObjectType = "2"; // Business Partners.

            // Formatting ContactId column.
            grid.Columns[DataTable.Result.Columns.ContactId].Visible = false;

            // Formatting LanguageId column.
            grid.Columns[DataTable.Result.Columns.LanguageId].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// The form is built only when GetFromXml finds nothing. The built form is then saved with
        /// SaveToXML, and later opens load that saved form. The user datasource sizes limit the
        /// stored values: the table name to 20 characters, the flag to 1 character, and the form
        /// type and doc key column to 254 characters.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.MassDeliveryPreview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 600);

                eventForm.AddUniversalLinkButton();

                eventForm.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.Table, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.ReportConfiguration, BoDataType.dt_SHORT_TEXT, 11);

                eventForm.UserDatasources.Add(Userdatasource.ReportFormType, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(Userdatasource.ReportDocKey, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable resultDatatable = eventForm.DataTables.Add(DataTable.Result.Uid);
                resultDatatable.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                resultDatatable.Columns.Add(DataTable.Result.Columns.DocKey, BoFieldsType.ft_AlphaNumeric, 254);
                resultDatatable.Columns.Add(DataTable.Result.Columns.LanguageId, BoFieldsType.ft_AlphaNumeric, 254);
                resultDatatable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 254);
                resultDatatable.Columns.Add(DataTable.Result.Columns.ContactId, BoFieldsType.ft_AlphaNumeric, 254);

                B1Grid resultGrid = eventForm.Grids.Add(Grid.Result, resultDatatable, 770, 520);
                resultGrid.Move(5, 5);

                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();
                eventForm.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);

                B1Button selectAll = eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
                // Select All is placed to the left of Select None, which sits at the bottom right.
                selectAll.PlaceLeftTo(Button.SelectNone);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// If any row is checked, every row is unchecked; otherwise every row is checked. For
        /// example, Y, N, N becomes N, N, N, and N, N becomes Y, Y. The first loop stops at the
        /// first "Y" it finds.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            eventForm.Freeze();
            B1DataTable resultDataTable = eventForm.DataTables[DataTable.Result.Uid];
            bool someSelected = false;

            for (int i = 0; !someSelected && i < resultDataTable.Rows.Count; i++)
            {
                if (resultDataTable.GetValueAsString(DataTable.Result.Columns.Checked, i) == "Y")
                {
                    someSelected = true;
                }
            }

            for (int i = 0; i < resultDataTable.Rows.Count; i++)
            {
                resultDataTable.SetValue(DataTable.Result.Columns.Checked, i, !someSelected ? "Y" : "N");
            }

            eventForm.UnFreeze();
        }

        private struct Button
        {
            public const string Ok = "BOY_7";
            public const string SelectAll = "BOY_13";
            public const string SelectNone = "BOY_14";
        }

        /// <summary>
        /// Ids for the result data table and its columns. The one-character column "a" holds the
        /// check value read as "Y" or as a boolean.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Checked = "a";
                    public const string BpCode = "b";
                    public const string DocKey = "c";
                    public const string ContactId = "d";
                    public const string LanguageId = "e";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_1";
        }

        /// <summary>
        /// The context saved by OpenForm for LaunchReports, and the id of the executing flag.
        /// </summary>
        private struct Userdatasource
        {
            public const string ReportConfiguration = "BOY_13";
            public const string ReportEvent = "BOY_8";
            public const string IsCurrentlyExecuting = "BOY_9";
            public const string Table = "BOY_12";
            public const string ReportFormType = "BOY_U_1";
            public const string ReportDocKey = "BOY_U_2";
        }
    }

    /// <summary>
    /// Holds the four strings taken from one SQL result row. OpenForm passes the contact code in
    /// the contactId position.
    /// </summary>
    public class CustomPreviewData
    {
        public CustomPreviewData(string docKey, string bpCode, string contactId, string languageId)
        {
            this.DocKey = docKey;
            this.BpCode = bpCode;
            this.ContactId = contactId;
            this.LanguageId = languageId;
        }

        public string DocKey { get; private set; }

        public string BpCode { get; private set; }

        public string ContactId { get; private set; }

        public string LanguageId { get; private set; }
    }
}
