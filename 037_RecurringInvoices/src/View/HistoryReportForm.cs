/*
 * Shows a history of invoices with their templates, filtered by date range, customer and template,
 * with a summed total. EventMenu opens the form when its menu fires. DesignForm loads the layout
 * from saved XML or, the first time, builds every item in code and saves it; OpenForm then formats
 * the grid and disables the total field. EventItem handles choose-from-list picks, the Show
 * History button, and link presses that open an invoice or the template setup form. Show History
 * runs the query from HistoryController.GetHistorySql and sums the totals. The nested structs hold
 * item UIDs that the design code and the event handlers both look up.
 */
using System;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using RecurringInvoices.Controller;
using SAPbouiCOM;
namespace RecurringInvoices.View
{
    public class HistoryReportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_ABON_HISTORY";

        public HistoryReportForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Runs the base handling first, then reacts only to events of this form type. The branches
        /// are exclusive, so one event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsChooseFromList(Edittext.Customer, ChooseFromList.Customer))
                {
                    // After choosing customer, selected cardCode is saved
                    var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                    // The code is taken from row 0 of the selection, so only the first picked
                    // customer is kept. It is stored in the bound user datasource, which
                    // ShowHistoryData later reads.
                    eventForm.EditTexts[Edittext.Customer].SetDatasourceValue(cardCode);
                }
                else if (pVal.IsChooseFromList(Edittext.Template, ChooseFromList.Template))
                {
                    // Works as for the customer, using the DocEntry of the first selected
                    // template, which ShowHistoryData reads back as an integer.
                    var selectedDocEntry = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
                    eventForm.EditTexts[Edittext.Template].SetDatasourceValue(selectedDocEntry);

                }
                // Show history forms
                else if (pVal.IsItemPressed(Button.ShowHistory))
                {

                    ShowHistoryData(eventForm);
                }
                // Open Invoice Document
                else if (pVal.IsColumnLinkedButtonPressed(Grid.History, Datatable.History.Columns.Invoice))
                {
                    var grid = eventForm.Grids[Grid.History];
                    var data = eventForm.DataTables[Datatable.History.Uid];
                    // pVal.Row is a grid row; GetDataTableRowIndex converts it so the lookup reads
                    // the matching data table row.
                    int row = grid.GetDataTableRowIndex(pVal.Row);
                    // The key passed to the link comes from the hidden InvoiceEntry column, not
                    // from the visible Invoice column.
                    int invoiceEntry = data.GetValueAsInteger(Datatable.History.Columns.InvoiceEntry, row);

                    eventForm.ActivateUniversalLinkButton("13", invoiceEntry.ToString());
                    // Cancelling bubbling stops the column's default link handling from also
                    // running.
                    pVal.BubbleEvent = false;
                }
                // Open AR Invoice Template Document
                else if (pVal.IsColumnLinkedButtonPressed(Grid.History, Datatable.History.Columns.Template))
                {
                    var grid = eventForm.Grids[Grid.History];
                    var data = eventForm.DataTables[Datatable.History.Uid];
                    int row = grid.GetDataTableRowIndex(pVal.Row);
                    // Here the Template column's own value is the template document entry to look
                    // up.
                    int docentry = data.GetValueAsInteger(Datatable.History.Columns.Template, row); // Is the selected Docentry

                    // These steps must run in this order. Opening the setup menu makes that form
                    // active, which B1Form.ActiveForm picks up. The entry is typed into BOY_35
                    // only after switching to Find mode, and clicking button 1 then runs the
                    // search.
                    SBO.UI.B1MenuItem.ActivateMenuItem("BOY_ABON_SETUP"); // Activate Menu event
                    var form = B1Form.ActiveForm; // Gets active form from UI
                    form.SwitchToFind(); // Puts the form in Find Mode
                    form.EditTexts["BOY_35"].ValueAsInteger = docentry; // Search for selected doc
                    form.Buttons["1"].Click(); // Searches
                    
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed(LinkedButton.Template, EventState.Before))
                {
                    // Handled in the before phase with bubbling cancelled, so this code opens the
                    // setup form in place of the link button's own action; DesignForm created that
                    // link with lf_None.
                    int docentry = eventForm.EditTexts[Edittext.Template].ValueAsInteger; // Is the selected Docentry

                    SBO.UI.B1MenuItem.ActivateMenuItem("BOY_ABON_SETUP"); // Activate Menu event
                    var form = B1Form.ActiveForm; // Gets active form from UI
                    form.SwitchToFind(); // Puts the form in Find Mode
                    form.EditTexts["BOY_35"].ValueAsInteger = docentry; // Search for selected doc
                    form.Buttons["1"].Click(); // Searches

                    pVal.BubbleEvent = false;
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    // The form opens in the before-action phase; the after phase of the same menu
                    // does nothing here.
                    if (pVal.BeforeAction)
                        OpenForm();
                    break;
            }
        }

        private static void OpenForm()
        {
            // DesignForm returns either the saved XML layout or a newly built one, so the steps
            // below run on every open.
            var form = DesignForm();

            try
            {
                // Freeze stops the form from redrawing during setup, and the finally block
                // unfreezes it even if a step throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                FormatHistoryGrid(form);

                // Focuses on specific Item
                form.EditTexts[Edittext.From].Focus();

                // ShowHistoryData computes the total, so the field is disabled to keep it
                // read-only.
                form.EditTexts[Edittext.Total].Enabled=false;
            }
            finally
            {
                form.UnFreeze();
            }

        }

        private static B1Form DesignForm()
        {
            try
            {
                // Try to load from XML
                var form = B1Form.GetFromXml(FormType);
                // A null result means no saved layout exists yet. The block below builds the form
                // once and ends with SaveToXML, so later opens take the XML path.
                if (form == null)
                {
                    form = new B1Form(LRF.Translation.ShowHistoryReport, FormType, BoFormBorderStyle.fbs_Fixed, 630, 520, false);

                    form.AddUniversalLinkButton();

                    // Add Add-On fields
                    form.UserDatasources.Add(Userdatasource.Customer, BoDataType.dt_SHORT_TEXT, 20);
                    form.UserDatasources.Add(Userdatasource.From, BoDataType.dt_DATE);
                    form.UserDatasources.Add(Userdatasource.To, BoDataType.dt_DATE);
                    form.UserDatasources.Add(Userdatasource.Total, BoDataType.dt_PRICE);
                    form.UserDatasources.Add(Userdatasource.Template, BoDataType.dt_SHORT_TEXT, 25); // TEMPLATE-MOD

                    // Create ChooseFromList
                    form.ChooseFromLists.Add(ChooseFromList.Customer, "2", false, CommonConditions.BpOnlyCustomers);
                    form.ChooseFromLists.Add(ChooseFromList.Template, "BOY_ABON", false);

                    // Add static text
                    var customerLabel = form.StaticTexts.Add(Statictext.Customer, SboTranslation.Customer);
                    var fromLabel = form.StaticTexts.Add(Statictext.From, SboTranslation.From);
                    var toLabel = form.StaticTexts.Add(Statictext.To, SboTranslation.To);
                    var totalLabel = form.StaticTexts.Add(Statictext.Total, LRF.Translation.Total);
                    var templateLabel = form.StaticTexts.Add(Statictext.Template, LRF.Translation.InvoiceTemplate); // TEMPLATE-MOD

                    // Add edit text
                    var customerEditText = form.EditTexts.Add(Edittext.Customer, SboTranslation.Customer, Userdatasource.Customer);
                    customerEditText.SetChooseFromList(ChooseFromList.Customer, "CardCode");

                    var templateEditText = form.EditTexts.Add(Edittext.Template, LRF.Translation.InvoiceTemplate, Userdatasource.Template);
                    templateEditText.SetChooseFromList(ChooseFromList.Template, "DocEntry");

                    var fromEditText = form.EditTexts.Add(Edittext.From, SboTranslation.From, Userdatasource.From);
                    var toEditText = form.EditTexts.Add(Edittext.To, SboTranslation.To, Userdatasource.To);
                    var totalEditText = form.EditTexts.Add(Edittext.Total, LRF.Translation.Total, Userdatasource.Total, 100);
                    totalEditText.RightJustified = true;

                    //Add linked buttons
                    var customerLinkedButton = form.LinkedButtons.Add(LinkedButton.Customer, Edittext.Customer, BoLinkedObject.lf_BusinessPartner);
                    var templateLinkedButton = form.LinkedButtons.Add(LinkedButton.Template, Edittext.Template, BoLinkedObject.lf_None); // TEMPLATE-MOD

                    // Add data table and grid
                    var historyDataTable = form.DataTables.Add(Datatable.History.Uid);
                    historyDataTable.Columns.Add(Datatable.History.Columns.Date, BoFieldsType.ft_Date, -1);
                    historyDataTable.Columns.Add(Datatable.History.Columns.Template, BoFieldsType.ft_Integer, 11); // TEMPLATE-MOD
                    historyDataTable.Columns.Add(Datatable.History.Columns.Invoice, BoFieldsType.ft_Integer, 11); // TEMPLATE-MOD
                    historyDataTable.Columns.Add(Datatable.History.Columns.InvoiceEntry, BoFieldsType.ft_Integer, 11); // TEMPLATE-MOD
                    historyDataTable.Columns.Add(Datatable.History.Columns.Customer, BoFieldsType.ft_AlphaNumeric, 20);
                    historyDataTable.Columns.Add(Datatable.History.Columns.CustomerName, BoFieldsType.ft_AlphaNumeric, 100);
                    historyDataTable.Columns.Add(Datatable.History.Columns.InvoiceTotal, BoFieldsType.ft_Float, -1);
                    historyDataTable.Columns.Add(Datatable.History.Columns.Draft, BoFieldsType.ft_AlphaNumeric, 1);
                    var historyGrid = form.Grids.Add(Grid.History, historyDataTable, 600, 400, BoMatrixSelect.ms_None);

                    // Design
                    totalEditText.Left = form.Width - totalEditText.Width - 30;
                    totalEditText.Top = form.Height - totalEditText.Height - 50;
                    totalLabel.PlaceLeftTo(totalEditText); totalLabel.LinkTo(totalEditText);

                    // Add buttons
                    var showHistoryButton = form.Buttons.Add(Button.ShowHistory, LRF.Translation.ShowHistory, 100);
                    form.Buttons.AddOk("2", SboTranslation.Cancel);

                    // Layout starts from fromLabel at 5,5, and PlaceItems lays out the listed
                    // labels and fields after it in that order. The button sits to the right of
                    // the To field, and the grid sits 10 below the customer label.
                    fromLabel.Move(5, 5);
                    form.PlaceItems(4, true, fromLabel, fromEditText, toLabel, toEditText, 
                        customerLabel, customerEditText, templateLabel, templateEditText); // TEMPLATE-MOD
                    showHistoryButton.PlaceRightTo(toEditText);
                    historyGrid.PlaceBelow(customerLabel, 10);

                    customerEditText.LinkToLinkButton(customerLinkedButton);
                    templateEditText.LinkToLinkButton(templateLinkedButton); // TEMPLATE-MOD

                    form.SetTabOrder(fromEditText, toEditText, customerEditText, templateEditText); // TEMPLATE-MOD

                    // Set default button
                    form.DefButton = Button.ShowHistory;

                    // Formatting runs here before SaveToXML, and OpenForm applies it again on each
                    // open.
                    FormatHistoryGrid(form);

                    // Special features for Hebrew localization
                    form.AddSupportForHebrewLanguage();

                    form.SaveToXML();
                }

                return form;
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new Exception, so the caller sees neither
                // the original exception type nor its stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up each history column by name and sets its title and width. Draft is fetched as a
        /// check box column. Customer links to object "2", while Invoice and Template get "1".
        /// InvoiceEntry is hidden because it only feeds the invoice link. AutoResizeColumns runs
        /// last, after all widths are set.
        /// </summary>
        private static void FormatHistoryGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.History];
            var customerColumn = grid.EditTextColumns[Datatable.History.Columns.Customer];
            var customerNameColumn = grid.EditTextColumns[Datatable.History.Columns.CustomerName];
            var dateColumn = grid.EditTextColumns[Datatable.History.Columns.Date];
            var invoiceColumn = grid.EditTextColumns[Datatable.History.Columns.Invoice];
            var invoiceEntryColumn = grid.EditTextColumns[Datatable.History.Columns.InvoiceEntry];
            var totalColumn = grid.EditTextColumns[Datatable.History.Columns.InvoiceTotal];
            var templateColumn = grid.EditTextColumns[Datatable.History.Columns.Template]; // TEMPLATE-MOD
            var draftColumn = grid.CheckBoxColumns[Datatable.History.Columns.Draft];

            customerColumn.SetInfo(false, 80, SboTranslation.Customer);
            customerColumn.LinkedObjectType = "2";
            customerNameColumn.SetInfo(false, 80, SboTranslation.CustomerName);
            dateColumn.SetInfo(false, 80, SboTranslation.Date);
            invoiceColumn.SetInfo(false, 80, SboTranslation.Invoice);
            invoiceColumn.LinkedObjectType = "1";
            
            //Hide invoice entry column
            invoiceEntryColumn.Visible=false;

            draftColumn.SetInfo(false, 70, SboTranslation.Draft);
            totalColumn.SetInfo(false, 80, LRF.Translation.InvoiceTotalLc);
            totalColumn.RightJustified = true;

            templateColumn.SetInfo(false, 60, LRF.Translation.InvoiceTemplate);
            templateColumn.LinkedObjectType = "1"; // TEMPLATE-MOD

            grid.AutoResizeColumns();
        }

        private static void ShowHistoryData(B1Form eventForm)
        {
            // The filters are read from the user datasources, which the choose-from-list handlers
            // and typed input fill, not from the displayed text.
            var templateDocEntry = eventForm.EditTexts[Edittext.Template].GetDataSourceValueAsInteger();
            var customerCode = eventForm.EditTexts[Edittext.Customer].GetDataSourceValueAsString();
            var fromDate = eventForm.EditTexts[Edittext.From].GetDataSourceValueAsDateTime();
            var toDate = eventForm.EditTexts[Edittext.To].GetDataSourceValueAsDateTime();

            // The four filters go to HistoryController.GetHistorySql, and its query replaces the
            // contents of the history data table.
            var sql = HistoryController.GetHistorySql(templateDocEntry, fromDate, toDate, customerCode);
            eventForm.Freeze();
            eventForm.DataTables[Datatable.History.Uid].ExecuteQuery(sql);
            // The grid is formatted again after each query so the columns keep their titles,
            // widths and links.
            FormatHistoryGrid(eventForm);

            // Calculate total
            double total = 0;
            var dataTable = eventForm.DataTables[Datatable.History.Uid];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                total += dataTable.GetValueAsDouble(Datatable.History.Columns.InvoiceTotal, i);
            }
            eventForm.EditTexts[Edittext.Total].ValueAsDouble = total;
            eventForm.UnFreeze();
        }

        /// <summary>
        /// Defines all UI items used on form.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Each constant in these structs is a UID used both when building the form and when
            /// handling its events, so renaming one affects both sides.
            /// </summary>
            public const string ShowHistory = "BOY_12";
        }

        private struct ChooseFromList
        {
            public const string Customer = "BOY_11";
            public const string Template = "BOY_22";
        }

        private struct Datatable
        {
            public struct History
            {
                /// <summary>
                /// The data table UID and its column names are shared by the query load, the grid
                /// formatting and the link handlers.
                /// </summary>
                public const string Uid = "BOY_14";

                public struct Columns
                {
                    public const string Date = "DATE";
                    public const string Template = "TEMPLATE"; // TEMPLATE-MOD
                    public const string Invoice = "INVOICE";
                    public const string InvoiceEntry = "INVOICEENTRY";
                    public const string InvoiceTotal = "INVOICETOTAL";
                    public const string Customer = "CUSTOMER";
                    public const string CustomerName = "CUSTOMERNAME";
                    public const string Draft = "DRAFT";
                }
            }
        }

        private struct Edittext
        {
            public const string Customer = "BOY_7";
            public const string From = "BOY_8";
            public const string To = "BOY_9";
            public const string Total = "BOY_17";
            public const string Template = "BOY_20";
        }

        private struct Grid
        {
            public const string History = "BOY_13";
        }

        private struct LinkedButton
        {
            public const string Customer = "BOY_10";
            public const string Template = "BOY_21"; // TEMPLATE-MOD
        }

        private struct Statictext
        {
            public const string Customer = "BOY_4";
            public const string From = "BOY_5";
            public const string To = "BOY_6";
            public const string Total = "BOY_16";
            public const string Template = "BOY_19"; // TEMPLATE-MOD
        }

        private struct Userdatasource
        {
            public const string Customer = "BOY_1";
            public const string From = "BOY_2";
            public const string To = "BOY_3";
            public const string Total = "BOY_15";
            public const string Template = "BOY_18"; // TEMPLATE-MOD
        }
    }
}
