/*
 * Runs a billing wizard form. A user picks a date range and filters for customer, employee and
 * owner, loads billable objects, reviews and edits them in two grids, and then creates documents
 * from them. Search fills `_billingObjects` through BillingController, writes one header-grid row
 * per object and clears the lines grid. Clicking a header row copies that object's lines into the
 * lines grid, and each line row carries its header index in HeaderLineId. Edits to hours, remarks,
 * action and header flags are copied back into `_billingObjects` before
 * DocumentController.CreateDocuments uses them. Every grid handler indexes `_billingObjects`, so a
 * successful Search has to come first.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Documents = SBO.DI.B1BusinessObjects.Documents;

#endregion

namespace B1TimeTask.View
{
    /// <summary>
    /// Receives menu and item events through the ModuleFormAdapter overrides. The loaded billing
    /// objects live in a field of this adapter, not on the form, so they last until the next
    /// successful search or until the form is closed.
    /// </summary>
    public class BillingForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the form type, as the menu UID that EventMenu compares against, and as the key
        /// passed to B1Form.GetFromXml.
        /// </summary>
        public const string FormType = "BOY_38_BILL_WIZ";

        /// <summary>
        /// Stays null until the first successful search and is set back to null when the form
        /// closes. Element i belongs to header data table row i, because SetHeaderDataTableValues
        /// writes the rows in collection order and UpdateHeaderData reads them back by the same
        /// index. Each object's Lines are indexed by lines-grid row number.
        /// </summary>
        private BillingObjectCollection _billingObjects;

        public BillingForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Runs the base handling first. Then it opens the wizard only in the before-action phase
        /// of its own menu entry, and only when B1Form.IsFormOpen reports no form of this type, so
        /// a second click does not open a second form.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Only the before-action pass is handled, so the form is opened once per menu click
            // and not again on the after-action pass.
            if (pVal.MenuUID == FormType && pVal.BeforeAction)
            {
                if (!B1Form.IsFormOpen(FormType, true))
                {
                    OpenForm();
                }
            }
        }

        /// <summary>
        /// Dispatches item events through an else-if chain in which the first matching test wins. A
        /// later branch therefore runs only for events that no earlier test claims. For example,
        /// the header row-header press tested with EventState.After is reached only when the
        /// earlier header row-header test does not match that event. Keep this in mind when
        /// reordering branches.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Both calls run for every item event, before the form-type check, and receive
            // FormType together with the grid UID and the "RowsHeader" column.
            pVal.DisableGridColumnSelect(FormType, Grid.DcoumentHeader, "RowsHeader");
            pVal.DisableGridColumnSelect(FormType, Grid.DocumentLines, "RowsHeader");

            if (pVal.FormTypeEx == FormType)
            {
                // Picking a customer or an employee from a choose-from-list also switches the
                // matching radio choice to Specific.
                if (pVal.IsChooseFromList(EditText.SpecificCustomer, ChooseFromList.SpecificCustomer))
                {
                    ChooseCustomer(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.SpecificEmployee, ChooseFromList.SpecificEmployee))
                {
                    ChooseEmployee(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(RadioButton.AllCustomers, EventState.Both))
                {
                    eventForm.EditTexts[EditText.SpecificCustomer].SetDatasourceValue(string.Empty);
                    eventForm.StaticTexts[StaticText.CustomerName].Caption = string.Empty;
                }
                else if (pVal.IsItemPressed(RadioButton.AllEmployees, EventState.Both))
                {
                    eventForm.EditTexts[EditText.SpecificEmployee].SetDatasourceValue(string.Empty);
                    eventForm.StaticTexts[StaticText.EmployeeName].Caption = string.Empty;
                }
                else if (pVal.IsItemPressed(Button.Search))
                {
                    Search(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DcoumentHeader, "RowsHeader"))
                {
                    DisplayLineDataForSelected(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DocumentLines, "RowsHeader"))
                {
                    SelectLine(eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DcoumentHeader, "RowsHeader", EventState.After))
                {
                    UpdateRemarksAndHours(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
                {
                    UpdateHeaderData(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CreateDocuments, EventState.After))
                {
                    UpdateHeaderData(eventForm);
                    UpdateRemarksAndHours(eventForm);
                    CreateDocuments(pVal, eventForm);
                }
                else if (pVal.IsFormClosed())
                {
                    _billingObjects = null;
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.DocumentLines, DataTable.Lines.Columns.TaskId))
                {
                    int taskId = eventForm.DataTables[DataTable.Lines.Uid].GetValueAsInteger(DataTable.Lines.Columns.TaskId, pVal.Row);
                    TaskForm.OpenForm(taskId);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsValidate(Grid.DocumentLines, DataTable.Lines.Columns.BillableHours)
                         && pVal.ItemChanged)
                {
                    var dt = eventForm.DataTables[DataTable.Lines.Uid];
                    int row = dt.GetValueAsInteger(DataTable.Lines.Columns.TaskId, pVal.Row);
                    int docRow = dt.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, pVal.Row);
                    // The in-memory quantity still holds the value from before the edit, because
                    // UpdateRemarksAndHours has not yet copied the grid back. It serves as the
                    // value to restore.
                    double oldQty = _billingObjects[docRow].Lines[pVal.Row].Quantity;
                    // CanHoursChange returns false only for a fixed-price task whose connected
                    // object type is "2". Only that case rejects the edit.
                    if (CanHoursChange(row))
                    {
                        pVal.BubbleEvent = true;
                    }
                    else
                    {
                        Notification.MessageBox(Translation.HoursCannotBeChangedOnAFixedPriceTask);
                        // Puts the old quantity back into the cell, then moves focus to the
                        // Remarks cell of the same row. BubbleEvent false makes the validation
                        // fail, so the rejected value does not stay in place.
                        dt.SetValue(DataTable.Lines.Columns.BillableHours, pVal.Row, oldQty);
                        eventForm.Grids[Grid.DocumentLines].Columns[DataTable.Lines.Columns.Remarks].Click(pVal.Row);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_LOST_FOCUS
                         && pVal.ItemUID == Grid.DocumentLines
                         && pVal.ColUID == DataTable.Lines.Columns.BillableHours)
                {
                    UpdateHeaderData(eventForm);
                    UpdateRemarksAndHours(eventForm);

                    try
                    {
                        eventForm.Freeze();
                        SetHeaderDataTableValues(eventForm);
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE
                         && pVal.ActionSuccess
                         && eventForm.Visible
                         && eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    PlaceItemsAfterResize(eventForm);
                }
                else if (pVal.IsComboSelect(Grid.DocumentLines, DataTable.Lines.Columns.Action) && pVal.ItemChanged)
                {
                    HandleActionChanged(eventForm, pVal.Row);
                }
            }
        }

        /// <summary>
        /// The header grid must have at least one selected row, otherwise nothing happens. Freeze
        /// suspends redrawing while the columns are set up, and the finally block makes sure
        /// UnFreeze runs even if formatting throws, so the form is never left frozen.
        /// </summary>
        private static void SelectLine(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.DcoumentHeader];
            if (grid.Rows.SelectedRows.Count > 0)
            {
                try
                {
                    eventForm.Freeze();
                    FormatLinesGrid(eventForm);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// SetLinesDataTableValues ignores rows outside 0..Count-1, such as a negative row. In that
        /// case the lines table keeps its current contents and is only reformatted.
        /// </summary>
        private void DisplayLineDataForSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                SetLinesDataTableValues(eventForm, pVal.Row);
                FormatLinesGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Shows a wait message, refreshes the caches and calls GetData. GetData either replaces
        /// `_billingObjects` or sets BubbleEvent to false when the dates are invalid.
        /// </summary>
        private void Search(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                Notification.StatusbarWarning(Translation.RetrievingDataPleaseWait);
                CacheController.RefreshAllCache();
                eventForm.Freeze();

                GetData(pVal, eventForm);

                // Only after a successful load are the header rows rebuilt and the old lines
                // cleared. A failed date check leaves the previous objects and both grids as they
                // were.
                if (pVal.BubbleEvent)
                {
                    SetHeaderDataTableValues(eventForm);
                    B1DataTable dataTable = eventForm.DataTables[DataTable.Lines.Uid];
                    dataTable.Rows.Clear();
                    FormatHeaderGrid(eventForm);
                    // Create Documents becomes the default button only when something was found.
                    // Otherwise the default stays on Search.
                    if (_billingObjects.Count > 0)
                    {
                        eventForm.DefButton = Button.CreateDocuments;
                    }
                }
            }
            finally
            {
                eventForm.UnFreeze();
                // The status bar is cleared only on success, so the date error written by GetData
                // stays visible.
                if (pVal.BubbleEvent)
                {
                    Notification.StatusbarClear();
                }
            }
        }

        /// <summary>
        /// Takes CardCode and CardName from the selected choose-from-list object. The code goes
        /// into the bound edit field, the name into the label, and the customer choice is forced to
        /// Specific so that GetData uses the code.
        /// </summary>
        private static void ChooseCustomer(B1ItemEvent pVal, B1Form eventForm)
        {
            string cardCode = pVal.SelectedObjects.GetValueAsString("CardCode");
            string cardName = pVal.SelectedObjects.GetValueAsString("CardName");
            eventForm.EditTexts[EditText.SpecificCustomer].SetDatasourceValue(cardCode);
            eventForm.StaticTexts[StaticText.CustomerName].Caption = cardName;
            eventForm.UserDatasources[UserDatasource.CustomerChoice].ValueAsString = RadioButton.Values.Specific;
        }

        /// <summary>
        /// Reads empID with a default of 0 and builds the label text as first name, a space, then
        /// last name. It stores the id in the employee field and forces the employee choice to
        /// Specific.
        /// </summary>
        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            int slpCode = pVal.SelectedObjects.GetValueAsInteger("empID", 0);
            string name = pVal.SelectedObjects.GetValueAsString("firstName")
                          + " " + pVal.SelectedObjects.GetValueAsString("lastName");
            eventForm.EditTexts[EditText.SpecificEmployee].SetDatasourceValue(slpCode);
            eventForm.StaticTexts[StaticText.EmployeeName].Caption = name;
            eventForm.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString = RadioButton.Values.Specific;
        }

        /// <summary>
        /// The combo values "1", "2" and "3" come from GetValidValuesForAction and are cast
        /// directly to BillingObjectLineAction. The billing line is found by header index
        /// (HeaderLineId) and then by grid row, so lines-grid rows must stay in the same order as
        /// obj.Lines.
        /// </summary>
        private void HandleActionChanged(B1Form eventForm, int row)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Lines.Uid];
            int docRow = dataTable.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, row);

            var action = (BillingObjectLineAction)dataTable.GetValueAsInteger(DataTable.Lines.Columns.Action, row);
            BillingObject obj = _billingObjects[docRow];
            BillingObjectLine billingObjectLine = obj.Lines[row];
            billingObjectLine.Action = action;
        }

        /// <summary>
        /// Sizes both grids from the form size. At the designed 800 by 590 the width is 800 - 30 =
        /// 770 and the height is (590 - 170 - 30) / 2 - 15 = 195 - 15 = 180, the same values
        /// DesignForm uses. Integer division drops any odd pixel.
        /// </summary>
        private static void PlaceItemsAfterResize(B1Form form)
        {
            B1Grid grid1 = form.Grids[Grid.DcoumentHeader];
            B1Grid grid2 = form.Grids[Grid.DocumentLines];
            B1StaticText gridLabel = form.StaticTexts[StaticText.TaskGridHeader];
            try
            {
                form.Freeze();
                int gridWidth = form.Width - 30;
                grid1.Width = gridWidth;
                grid2.Width = gridWidth;

                const int availableHeight = 170;
                int gridHeight = (form.Height - availableHeight - 30) / 2 - 15;
                grid1.Height = gridHeight;
                grid2.Height = gridHeight;

                // The label and the lines grid are placed relative to the resized header grid, so
                // they move down when the grids get taller.
                gridLabel.PlaceBelow(grid1);
                grid2.PlaceBelow(gridLabel);

                // For Hebrew the label's left edge is mirrored: ClientWidth - Left - Width. For
                // example, with a client width of 780, Left 10 and Width 70, the new Left is 700.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    gridLabel.Left = form.ClientWidth - gridLabel.Left - gridLabel.Width;
                }

                grid1.AutoResizeColumns();
                grid2.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// For each lines-table row, copies the remark and billable hours into the referenced
        /// billing line. It then recomputes TotalAmount as hours times Price.Price and writes that
        /// amount back to the grid. For example, 2.5 hours at 80 gives 200. An empty lines table
        /// changes nothing.
        /// </summary>
        private void UpdateRemarksAndHours(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[DataTable.Lines.Uid];
                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    // Each row finds its object through HeaderLineId, and its line through the row
                    // index itself. This matches the way SetLinesDataTableValues fills the table
                    // from a single object.
                    int headerRow = dataTable.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, row);
                    string remarks = dataTable.GetValueAsString(DataTable.Lines.Columns.Remarks, row);
                    double hours = dataTable.GetValueAsDouble(DataTable.Lines.Columns.BillableHours, row);
                    _billingObjects[headerRow].Lines[row].Remark = remarks;
                    _billingObjects[headerRow].Lines[row].Quantity = hours;
                    _billingObjects[headerRow].Lines[row].TotalAmount = hours * _billingObjects[headerRow].Lines[row].Price.Price;
                    dataTable.SetValue(DataTable.Lines.Columns.Amount, row, _billingObjects[headerRow].Lines[row].TotalAmount);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Copies the Include, CreateAsDraft and target-type cells of header row i into
        /// `_billingObjects[i]`. It relies on the header table having been built from the current
        /// collection in the same order.
        /// </summary>
        private void UpdateHeaderData(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Header.Uid];
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                BillingObject obj = _billingObjects[row];
                obj.Include = dataTable.GetValueAsBoolean(DataTable.Header.Columns.Include, row);
                obj.CreateAsDraft = dataTable.GetValueAsBoolean(DataTable.Header.Columns.CreateAsDraft, row);
                obj.TargetObjectType = dataTable.GetValueAsString(DataTable.Header.Columns.DocumentTargetType, row);
            }
        }

        /// <summary>
        /// Asks for confirmation, showing how many included objects will be billed, then calls
        /// DocumentController.CreateDocuments with the chosen target date and the whole collection.
        /// A zero count or a failed result sets BubbleEvent to false and reports the problem.
        /// </summary>
        private void CreateDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            int objCount = GetNumberOfDocumentsToBeCreated();
            if (objCount > 0)
            {
                string question = string.Format(Translation.AreYouSureYouWantToCreateDocuments, objCount);
                if (Notification.Prompt(question))
                {
                    // The billing-run counter is incremented once per confirmed run, before
                    // creation is attempted, so failed runs are counted too.
                    Module.Feedback.BillingRuns++;
                    Notification.StatusbarWarning(Translation.CreatingInvoicesPleaseWait);
                    DateTime date = eventForm.UserDatasources[UserDatasource.TargetDocumentDate].ValueAsDateTime;
                    BillingObjectCreationResult result = DocumentController.CreateDocuments(date, _billingObjects);
                    if (result.Success == false)
                    {
                        Notification.MessageBox(result.ErrorString);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        Notification.StatusbarSuccess(Translation.CreatingOfInvoicesCompletedOpeningDocumentPrinting);
                        // After success, focus and the default button move back to Search, ready
                        // for the next run.
                        eventForm.Buttons[Button.Search].Focus();
                        eventForm.DefButton = Button.Search;

                        // "13" and "15" are the same codes the header target combo offers as
                        // Invoice and Delivery. For each code with results, the first and last
                        // created DocEntry are converted to document numbers, and printing is
                        // opened for that number range.
                        if (eventForm.UserDatasources[UserDatasource.OpenDocumentPrinting].ValueAsBoolean)
                        {
                            {
                                int? itemId = result.GetFirstDocEntry("13");
                                if (itemId != null)
                                {
                                    int firstInvoice = Documents.GetDocNumberFromDocEntry(
                                        BoObjectTypes.oInvoices, itemId.Value.ToString());
                                    int lastInvoice = Documents.GetDocNumberFromDocEntry(
                                        BoObjectTypes.oInvoices, result.GetLastDocEntry("13").Value.ToString());

                                    DocumentPrinting.OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing.SalesInvoice,
                                                                              -2, true, true, DateTime.MinValue, DateTime.MinValue,
                                                                              firstInvoice.ToString(), lastInvoice.ToString(), "1");
                                }
                            }

                            {
                                int? itemId = result.GetFirstDocEntry("15");
                                if (itemId != null)
                                {
                                    int firstDelivery = Documents.GetDocNumberFromDocEntry(
                                        BoObjectTypes.oDeliveryNotes, itemId.Value.ToString());
                                    int lastDelivery = Documents.GetDocNumberFromDocEntry(
                                        BoObjectTypes.oDeliveryNotes, result.GetLastDocEntry("15").Value.ToString());

                                    DocumentPrinting.OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing.SalesDelivery,
                                                                              -2, true, true, DateTime.MinValue, DateTime.MinValue,
                                                                              firstDelivery.ToString(), lastDelivery.ToString(), "1");
                                }
                            }
                        }

                        Notification.StatusbarSuccess(Translation.BillingComplete);
                    }
                }
            }
            else
            {
                Notification.StatusbarError(Translation.ThereAreNoInvoicesToBeCreated);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Counts the objects whose Include is true by starting from Count and subtracting the
        /// excluded ones. For example, 5 objects with 2 excluded gives 3. A null collection gives
        /// 0, so CreateDocuments reports that nothing is to be created.
        /// </summary>
        private int GetNumberOfDocumentsToBeCreated()
        {
            int objCount = 0;
            if (_billingObjects != null)
            {
                objCount = _billingObjects.Count;
                foreach (BillingObject obj in _billingObjects)
                {
                    if (obj.Include == false)
                    {
                        objCount--;
                    }
                }
            }
            return objCount;
        }

        /// <summary>
        /// Rebuilds the lines table from the object at header row `row`, adding one table row per
        /// line in list order. Nothing happens for an out-of-range row.
        /// </summary>
        private void SetLinesDataTableValues(B1Form eventForm, int row)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Lines.Uid];
            if (row >= 0 && row < _billingObjects.Count)
            {
                BillingObject obj = _billingObjects[row];
                dataTable.Rows.Clear();
                dataTable.Rows.Add(obj.Lines.Count);
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    BillingObjectLine line = obj.Lines[i];
                    dataTable.SetValue(DataTable.Lines.Columns.Amount, i, line.TotalAmount);
                    // Each line row stores the header index it came from. The validation, action
                    // and update handlers use this to find the owning object again.
                    dataTable.SetValue(DataTable.Lines.Columns.HeaderLineId, i, row);
                    dataTable.SetValue(DataTable.Lines.Columns.BillableHours, i, line.Quantity);
                    dataTable.SetValue(DataTable.Lines.Columns.Hours, i, line.Hours);
                    dataTable.SetValue(DataTable.Lines.Columns.Item, i, line.ItemCode);
                    // Price is stored as its string form in a 254-character text column. The
                    // numeric price used for totals is read from the object, not from this cell.
                    dataTable.SetValue(DataTable.Lines.Columns.Price, i, line.Price.ToString());
                    dataTable.SetValue(DataTable.Lines.Columns.TaskId, i, line.TaskId);
                    dataTable.SetValue(DataTable.Lines.Columns.TaskName, i, line.TaskName);
                    // Remarks are written only when non-empty. Otherwise the freshly added row
                    // keeps the column's default value.
                    if (!string.IsNullOrEmpty(line.Remark))
                    {
                        dataTable.SetValue(DataTable.Lines.Columns.Remarks, i, line.Remark);
                    }
                    dataTable.SetValue(DataTable.Lines.Columns.Action, i, (int)line.Action);
                    dataTable.SetValue(DataTable.Lines.Columns.Owner, i, line.TaskOwnerId);
                    dataTable.SetValue(DataTable.Lines.Columns.InternalRemark, i, line.InternalRemark);
                }
            }
        }

        /// <summary>
        /// Builds the search filters and loads the objects. `customerId` is filled from the
        /// specific-employee field. A value of 0 for it or for the owner becomes null, which means
        /// no filter. An All radio choice also forces the matching filter to null.
        /// </summary>
        private void GetData(B1ItemEvent pVal, B1Form eventForm)
        {
            int? customerId = eventForm.EditTexts[EditText.SpecificEmployee].GetDataSourceValueAsInteger();
            if (customerId == 0 && customerId != null)
            {
                customerId = null;
            }
            string customerCode = eventForm.EditTexts[EditText.SpecificCustomer].GetDataSourceValueAsString();
            int? targetOwnerId = eventForm.UserDatasources[UserDatasource.SpecificOwner].ValueAsInteger;
            if (targetOwnerId == 0 && targetOwnerId != null)
            {
                targetOwnerId = null;
            }
            if (eventForm.UserDatasources[UserDatasource.OwnerChoice].ValueAsString == RadioButton.Values.All)
            {
                targetOwnerId = null;
            }
            if (eventForm.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString == RadioButton.Values.All)
            {
                customerId = null;
            }
            if (eventForm.UserDatasources[UserDatasource.CustomerChoice].ValueAsString == RadioButton.Values.All)
            {
                customerCode = null;
            }
            DateTime startDate = eventForm.EditTexts[EditText.DateFrom].GetDataSourceValueAsDateTime();
            var minSapDate = new DateTime(1900, 1, 1);
            // A start date before 1900-01-01 is raised to that date, but an empty date
            // (DateTime.MinValue) is left alone so the check below can catch it. For example,
            // 1899-12-31 becomes 1900-01-01.
            if (startDate != DateTime.MinValue && startDate < minSapDate)
            {
                startDate = minSapDate;
            }
            DateTime endDate = eventForm.EditTexts[EditText.DateTo].GetDataSourceValueAsDateTime();
            // A missing date and an end before the start are each reported as errors and stop the
            // search by clearing BubbleEvent. Equal start and end dates are accepted.
            if (startDate == DateTime.MinValue || endDate == DateTime.MinValue)
            {
                Notification.StatusbarError(Translation.StartAndEndDateMustBeSelected);
                pVal.BubbleEvent = false;
            }
            else if (endDate < startDate)
            {
                Notification.StatusbarError(Translation.TheSelectedStartDateLiesAfterTheSelectedEndDate);
                pVal.BubbleEvent = false;
            }
            else
            {
                // Replaces the cached objects only when the dates are valid. An empty result is
                // still stored, and the user gets a warning.
                _billingObjects = BillingController.GetBillingObjectData(startDate, endDate, customerCode, customerId, targetOwnerId);
                if (_billingObjects.Count == 0)
                {
                    Notification.StatusbarWarning(Translation.NoDataWasFound);
                }
            }
        }

        /// <summary>
        /// Rebuilds the header table from `_billingObjects` while keeping the user's selection. It
        /// remembers the first selected row, clears and refills the table, and selects the same
        /// index again if it still exists. For example, a selected row 4 is not restored when only
        /// 3 rows remain.
        /// </summary>
        private void SetHeaderDataTableValues(B1Form form)
        {
            if (_billingObjects != null)
            {
                B1DataTable dataTable = form.DataTables[DataTable.Header.Uid];
                B1Grid grid = form.Grids[Grid.DcoumentHeader];

                int? lastSelectedRow = null;
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    lastSelectedRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                }

                // Clearing the rows removes the grid selection, which is why the selected index is
                // captured first.
                dataTable.Rows.Clear();
                dataTable.Rows.Add(_billingObjects.Count);
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Header.Columns.DocumentTargetType, i, _billingObjects[i].TargetObjectType);
                    dataTable.SetValue(DataTable.Header.Columns.CreateAsDraft, i, _billingObjects[i].CreateAsDraft);
                    dataTable.SetValue(DataTable.Header.Columns.CardCode, i, _billingObjects[i].CardCode);
                    dataTable.SetValue(DataTable.Header.Columns.CardName, i, _billingObjects[i].CardName);
                    dataTable.SetValue(DataTable.Header.Columns.TotalAmount, i, _billingObjects[i].Total);
                    dataTable.SetValue(DataTable.Header.Columns.Include, i, _billingObjects[i].Include);
                }

                if (lastSelectedRow != null && grid.Rows.Count - 1 >= lastSelectedRow.Value)
                {
                    grid.Rows.SelectedRows.Add(lastSelectedRow.Value);
                }
            }
        }

        /// <summary>
        /// Builds or loads the form and fills in the defaults. Customers and employees start as
        /// All, and the owner combo gets one value per distinct task owner, keyed by Id.
        /// ToDictionary throws if two owners share an Id.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                form.UserDatasources[UserDatasource.CustomerChoice].ValueAsString = RadioButton.Values.All;
                form.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString = RadioButton.Values.All;

                List<TaskOwner> owners = TaskController.GetDistinctTaskOwners();

                B1ComboBox taskOwnerCombo = form.ComboBoxes[ComboBox.SpecificOwner];
                taskOwnerCombo.ExpandType = BoExpandType.et_ValueDescription;
                taskOwnerCombo.SetValidValues(owners.ToDictionary(x => x.Id.ToString(), y => y.Name));

                // The owner filter defaults to the current user's employee only when that employee
                // appears among the task owners. In every other case it is All.
                if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
                {
                    if (owners.Any(x => x.Id == EmployeeController.CurrentEmployee.Id))
                    {
                        form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.Specific;
                        form.UserDatasources[UserDatasource.SpecificOwner].ValueAsInteger = EmployeeController.CurrentEmployee.Id;
                    }
                    else
                    {
                        form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.All;
                    }
                }
                else
                {
                    form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.All;
                }

                form.UserDatasources[UserDatasource.TargetDocumentDate].ValueAsDateTime = DateTime.Today;
                form.UserDatasources[UserDatasource.OpenDocumentPrinting].ValueAsBoolean = true;

                // The date range covers the current month: day 1, then one month later minus one
                // day. For a 30-day month this gives the 1st to the 30th.
                DateTime date = DateTime.Today;
                DateTime fromDate = new DateTime(date.Year, DateTime.Today.Month, 1);
                DateTime toDate = fromDate.AddMonths(1).AddDays(-1);
                form.EditTexts[EditText.DateFrom].SetDatasourceValue(fromDate);
                form.EditTexts[EditText.DateTo].SetDatasourceValue(toDate);

                form.DefButton = Button.Search;

                FormatGrids(form);
            }
            finally
            {
                form.UnFreeze();
            }
            // Runs after UnFreeze, so the refresh happens once all the defaults are in place.
            form.Update();
        }

        private static void FormatGrids(B1Form form)
        {
            FormatHeaderGrid(form);
            FormatLinesGrid(form);
        }

        /// <summary>
        /// Sets the lines-grid captions, widths and editability. Of the edit-text columns only
        /// quantity and remarks are editable, and HeaderLineId is hidden. The method runs again on
        /// each header-row click, so the setup must be repeatable.
        /// </summary>
        private static void FormatLinesGrid(B1Form form)
        {
            B1Grid grid = form.Grids[Grid.DocumentLines];

            B1GridColumnEditText task = grid.EditTextColumns[DataTable.Lines.Columns.TaskId];
            task.TitleObject.Caption = Translation.TaskId;
            // Gives TaskId a link arrow. EventItem intercepts that arrow and opens TaskForm
            // instead.
            task.LinkedObjectType = "1";
            task.Width = 70;
            task.Editable = false;
            B1GridColumnEditText taskHiddenId = grid.EditTextColumns[DataTable.Lines.Columns.HeaderLineId];
            taskHiddenId.Visible = false;
            B1GridColumnEditText taskTaskName = grid.EditTextColumns[DataTable.Lines.Columns.TaskName];
            taskTaskName.TitleObject.Caption = Translation.Task;
            taskTaskName.Width = 70;
            taskTaskName.Editable = false;
            B1GridColumnEditText item = grid.EditTextColumns[DataTable.Lines.Columns.Item];
            item.TitleObject.Caption = SboTranslation.Item;
            item.LinkedObjectType = "4";
            item.Width = 70;
            item.Editable = false;
            B1GridColumnEditText quantity = grid.EditTextColumns[DataTable.Lines.Columns.BillableHours];
            quantity.TitleObject.Caption = SboTranslation.Quantity;
            quantity.RightJustified = true;
            quantity.Width = 70;
            quantity.Editable = true;
            B1GridColumnEditText taskHours = grid.EditTextColumns[DataTable.Lines.Columns.Hours];
            taskHours.TitleObject.Caption = Translation.Logged;
            taskHours.RightJustified = true;
            taskHours.Width = 70;
            taskHours.Editable = false;
            B1GridColumnEditText price = grid.EditTextColumns[DataTable.Lines.Columns.Price];
            price.TitleObject.Caption = Translation.Price;
            price.RightJustified = true;
            price.Width = 70;
            price.Editable = false;
            B1GridColumnEditText amount = grid.EditTextColumns[DataTable.Lines.Columns.Amount];
            amount.TitleObject.Caption = Translation.Total;
            amount.RightJustified = true;
            amount.Width = 70;
            amount.Editable = false;
            SetSumInformationIfSupported(grid, DataTable.Lines.Columns.Amount);
            B1GridColumnEditText remark = grid.EditTextColumns[DataTable.Lines.Columns.Remarks];
            remark.TitleObject.Caption = SboTranslation.Remarks;
            remark.Width = 70;
            remark.Editable = true;
            
            B1GridColumnComboBox includeCombo = grid.ComboBoxColumns[DataTable.Lines.Columns.Action];
            includeCombo.ExpandType = BoExpandType.et_ValueDescription;
            includeCombo.TitleObject.Caption = SboTranslation.Include;
            // Valid values are added only when the combo is still empty, so repeated formatting
            // does not add duplicate entries.
            if (includeCombo.ValidValues.Count == 0)
            {
                Dictionary<string, string> validValuesAction = GetValidValuesForAction();
                includeCombo.SetValidValues(validValuesAction);
                includeCombo.DisplayType = BoComboDisplayType.cdt_Description;
            } 

            B1GridColumnComboBox ownerCombo = grid.ComboBoxColumns[DataTable.Lines.Columns.Owner];
            ownerCombo.TitleObject.Caption = SboTranslation.Owner;
            ownerCombo.DisplayType = BoComboDisplayType.cdt_both;
            ownerCombo.Editable = false;
            if (ownerCombo.ValidValues.Count == 0)
            {              
                var employees = EmployeeController.GetEmployees();
                var validValuesForEmployee = employees.ToDictionary(x => x.Id.ToString(), y => y.FullName);
                // A "-1" entry for no owner is placed before the employees in the owner list.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref validValuesForEmployee);
                ownerCombo.SetValidValues(validValuesForEmployee);
            }

            // The owner column is hidden when the owner filter is Specific and shown otherwise.
            // The choice is made again each time this grid is formatted.
            if(form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString == RadioButton.Values.Specific)
            {
                
                ownerCombo.Visible = false;
            }
            else
            {
                ownerCombo.Visible = true;
            }
            B1GridColumnEditText internalRemark = grid.EditTextColumns[DataTable.Lines.Columns.InternalRemark];
            internalRemark.TitleObject.Caption = Translation.InternalRemark;
            internalRemark.Editable = false;
           
            grid.AutoResizeColumns();
        }

        private static void SetSumInformationIfSupported(B1Grid grid, string colUid)
        {
        }

        /// <summary>
        /// The keys must stay "1", "2" and "3" in this order, because HandleActionChanged casts the
        /// selected key straight to BillingObjectLineAction.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesForAction()
        {
            var response = new Dictionary<string, string>
                {
                    {1.ToString(), SboTranslation.Include},
                    {2.ToString(), Translation.DoNotInclude},
                    {3.ToString(), Translation.RemovePermanently},
                };
            return response;
        }

        /// <summary>
        /// Sets the header-grid captions and makes the Include and Draft checkboxes and the target
        /// combo editable, while the card and total columns are read-only. The target values "15"
        /// and "13" are what TargetObjectType receives, and CreateDocuments looks up the same codes
        /// in its result.
        /// </summary>
        private static void FormatHeaderGrid(B1Form form)
        {
             B1Grid grid = form.Grids[Grid.DcoumentHeader];
             B1GridColumnCheckBox includeGridColumn = grid.CheckBoxColumns[DataTable.Header.Columns.Include];
             includeGridColumn.TitleObject.Caption = SboTranslation.Include;
             includeGridColumn.Editable = true;
             B1GridColumnEditText cardCodeGridColumn = grid.EditTextColumns[DataTable.Header.Columns.CardCode];
             cardCodeGridColumn.TitleObject.Caption = SboTranslation.BpCode;
             cardCodeGridColumn.LinkedObjectType = "2";
             cardCodeGridColumn.Editable = false;
             B1GridColumnEditText cardNameGridColumn = grid.EditTextColumns[DataTable.Header.Columns.CardName];
             cardNameGridColumn.TitleObject.Caption = SboTranslation.Customer;
             cardNameGridColumn.Editable = false;
             B1GridColumnEditText totalGridColumn = grid.EditTextColumns[DataTable.Header.Columns.TotalAmount];
             totalGridColumn.TitleObject.Caption = Translation.Total;
             totalGridColumn.RightJustified = true;
             totalGridColumn.Editable = false;
             SetSumInformationIfSupported(grid, DataTable.Header.Columns.TotalAmount);
             B1GridColumnComboBox comboBox = grid.ComboBoxColumns[DataTable.Header.Columns.DocumentTargetType];
             comboBox.ExpandType = BoExpandType.et_ValueDescription;
             comboBox.TitleObject.Caption = Translation.Target;
             comboBox.DisplayType = BoComboDisplayType.cdt_Description;
             comboBox.Editable = true;
             if (comboBox.ValidValues.Count == 0)
             {
                 var validValues = new Dictionary<string, string>
                     {
                         {"15", SboTranslation.Delivery},
                         {"13", SboTranslation.Invoice},
                     };
                 comboBox.SetValidValues(validValues);
             }
            B1GridColumnCheckBox draftGridColumn = grid.CheckBoxColumns[DataTable.Header.Columns.CreateAsDraft];
            draftGridColumn.TitleObject.Caption = SboTranslation.Draft;
            draftGridColumn.Editable = true;
            grid.AutoResizeColumns();
        }

        #region Static

        /// <summary>
        /// Tries B1Form.GetFromXml first. Only when that returns null does it build the form in
        /// code and call SaveToXML at the end. The UIDs, data table columns and layout below must
        /// therefore match what the event handlers look up.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // The designed size of 800 by 590 is the size PlaceItemsAfterResize reproduces
                // with 770-wide, 180-high grids.
                form = new B1Form(Translation.BillingWizard, FormType, BoFormBorderStyle.fbs_Fixed, 800, 590, false);
                form.UserDatasources.Add(UserDatasource.DateFrom, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasource.DateTo, BoDataType.dt_DATE);
                // The choice datasources hold one character, which fits the "A" and "S" values of
                // RadioButton.Values.
                form.UserDatasources.Add(UserDatasource.CustomerChoice, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.EmployeeChoice, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.OwnerChoice, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.SpecificCustomer, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDatasource.SpecificEmployee, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDatasource.SpecificOwner, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(UserDatasource.TargetDocumentDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasource.OpenDocumentPrinting, BoDataType.dt_SHORT_TEXT, 1);

                form.ChooseFromLists.Add(ChooseFromList.SpecificEmployee, "171", false);
                // The customer choose-from-list is limited by CommonConditions.BpOnlyCustomers.
                form.ChooseFromLists.Add(ChooseFromList.SpecificCustomer, "2", false, CommonConditions.BpOnlyCustomers);

                // Header table columns. Include and CreateAsDraft are one-character fields that
                // the grid shows as checkboxes and that UpdateHeaderData reads as booleans.
                B1DataTable columns = form.DataTables.Add(DataTable.Header.Uid);
                columns.Columns.Add(DataTable.Header.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                columns.Columns.Add(DataTable.Header.Columns.DocumentTargetType, BoFieldsType.ft_AlphaNumeric, 20);
                columns.Columns.Add(DataTable.Header.Columns.CreateAsDraft, BoFieldsType.ft_AlphaNumeric, 1);
                columns.Columns.Add(DataTable.Header.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 20);
                columns.Columns.Add(DataTable.Header.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
                columns.Columns.Add(DataTable.Header.Columns.TotalAmount, BoFieldsType.ft_Float);

                // Lines table columns. HeaderLineId is an integer column linking each line back to
                // its header row.
                B1DataTable taskColumns = form.DataTables.Add(DataTable.Lines.Uid);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Action, BoFieldsType.ft_Text, 1);
                taskColumns.Columns.Add(DataTable.Lines.Columns.HeaderLineId, BoFieldsType.ft_Integer);
                taskColumns.Columns.Add(DataTable.Lines.Columns.TaskId, BoFieldsType.ft_Integer);
                taskColumns.Columns.Add(DataTable.Lines.Columns.TaskName, BoFieldsType.ft_AlphaNumeric, 100);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Owner, BoFieldsType.ft_AlphaNumeric, 30);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Item, BoFieldsType.ft_AlphaNumeric, 100);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Price, BoFieldsType.ft_AlphaNumeric, 254);
                taskColumns.Columns.Add(DataTable.Lines.Columns.BillableHours, BoFieldsType.ft_Float);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Hours, BoFieldsType.ft_Float);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Amount, BoFieldsType.ft_Float);
                taskColumns.Columns.Add(DataTable.Lines.Columns.Remarks, BoFieldsType.ft_Text);
                taskColumns.Columns.Add(DataTable.Lines.Columns.InternalRemark, BoFieldsType.ft_Text);

                // Both grids start at 770 by 180 and are resized later by PlaceItemsAfterResize.
                B1Grid headerGrid = form.Grids.Add(Grid.DcoumentHeader, columns, 770, 180, BoMatrixSelect.ms_Auto);
                B1Grid linesGrid = form.Grids.Add(Grid.DocumentLines, taskColumns, 770, 180, BoMatrixSelect.ms_Auto);
                B1StaticText fromLabel = form.StaticTexts.Add(StaticText.DateFrom, Translation.FromDate, 100);
                B1StaticText toLabel = form.StaticTexts.Add(StaticText.DateTo, Translation.ToDate, 100);

                B1StaticText employeeStaticText = form.StaticTexts.Add(StaticText.EmployeeName, string.Empty, 200);
                B1StaticText customerStaticText = form.StaticTexts.Add(StaticText.CustomerName, string.Empty, 200);
                
                B1StaticText gridDocumentLabel = form.StaticTexts.Add(StaticText.DocumentGridHeader, SboTranslation.Documents, 70);
                B1StaticText gridTasksLabel = form.StaticTexts.Add(StaticText.TaskGridHeader, Translation.DocumentLines, 70);
                B1StaticText targetDocDateLable = form.StaticTexts.Add(StaticText.TargetDocumentDate, Translation.TargetDocDate, 80);
                B1StaticText filter = form.StaticTexts.Add(StaticText.Filter, Translation.Filter, 300);
                filter.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText billingOptions = form.StaticTexts.Add(StaticText.BillingOptions, Translation.BillingOptions, 300);
                billingOptions.TextStyle = BoTextStyle.ts_BOLD;

                B1EditText fromText = form.EditTexts.Add(EditText.DateFrom, SboTranslation.From, UserDatasource.DateFrom, 80);
                B1EditText toText = form.EditTexts.Add(EditText.DateTo, SboTranslation.To, UserDatasource.DateTo, 80);
                B1EditText specificCustomerText = form.EditTexts.Add(EditText.SpecificCustomer, Translation.SpecificCustomer, UserDatasource.SpecificCustomer, 80);
                specificCustomerText.SetChooseFromList(ChooseFromList.SpecificCustomer, "CardCode");
                B1EditText specificEmployeeText = form.EditTexts.Add(EditText.SpecificEmployee, Translation.SpecificEmployee, UserDatasource.SpecificEmployee, 80);
                specificEmployeeText.SetChooseFromList(ChooseFromList.SpecificEmployee, "empId");

                B1ComboBox comboBox = form.ComboBoxes.Add(ComboBox.SpecificOwner, true, UserDatasource.SpecificOwner, 80);

                B1EditText targetDocumentText = form.EditTexts.Add(EditText.TargetDocumentDate, Translation.TargetDocDate, UserDatasource.TargetDocumentDate, 70);

                B1CheckBox openDocumentPrintingCheck = form.CheckBoxes.Add(Checkbox.OpenDocumentPrinting, Translation.OpenDocumentPrintingAfterBilling, UserDatasource.OpenDocumentPrinting, 200);
                // Each pair of option buttons shares a group through the UID passed as the last
                // argument. ValOn and ValOff use "A" for all and "S" for specific.
                B1OptionBtn allCustomers = form.OptionBtns.Add(RadioButton.AllCustomers, Translation.AllCustomers, UserDatasource.CustomerChoice, string.Empty);
                B1OptionBtn specificCustomers = form.OptionBtns.Add(RadioButton.SpecificCustomer, Translation.SpecificCustomer, UserDatasource.SpecificCustomer, RadioButton.AllCustomers);
                allCustomers.ValOn = RadioButton.Values.All;
                allCustomers.ValOff = RadioButton.Values.Specific;
                allCustomers.Width = 100;
                specificCustomers.ValOff = RadioButton.Values.All;
                specificCustomers.ValOn = RadioButton.Values.Specific;
                specificCustomers.Width = 100;
                
                B1OptionBtn allEmployees = form.OptionBtns.Add(RadioButton.AllEmployees, Translation.AllEmployees, UserDatasource.EmployeeChoice, string.Empty);
                B1OptionBtn specificEmployees = form.OptionBtns.Add(RadioButton.SpecificEmployee, Translation.SpecificEmployee, UserDatasource.SpecificEmployee, RadioButton.AllEmployees);
                allEmployees.ValOn = RadioButton.Values.All;
                allEmployees.ValOff = RadioButton.Values.Specific;
                allEmployees.Width = 100;
                specificEmployees.ValOn = RadioButton.Values.Specific;
                specificEmployees.ValOff = RadioButton.Values.All;
                specificEmployees.Width = 100;

                // The literal UIDs "BOY_RB1" and "BOY_RB2" have the same values as
                // RadioButton.AllOwners and RadioButton.SpecificOwner.
                B1OptionBtn allOwners = form.OptionBtns.Add("BOY_RB1", Translation.AllOwners, UserDatasource.OwnerChoice, string.Empty);
                B1OptionBtn specificOwners = form.OptionBtns.Add("BOY_RB2", Translation.SpecificOwner, UserDatasource.SpecificOwner, "BOY_RB1");
                allOwners.ValOn = RadioButton.Values.All;
                allOwners.ValOff = RadioButton.Values.Specific;
                allOwners.Width = 100;
                specificOwners.ValOff = RadioButton.Values.All;
                specificOwners.ValOn = RadioButton.Values.Specific;
                specificOwners.Width = 100;

                B1Button searchBtn = form.Buttons.Add(Button.Search, Translation.Search, 70, 25);
                B1Button billBtn = form.Buttons.Add(Button.CreateDocuments, Translation.CreateDocuments, 100, 25);
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.LinkedButtons.Add(LinkedButton.Customer, EditText.SpecificCustomer, BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.Employee, EditText.SpecificEmployee, BoLinkedObject.lf_Employee);

                B1Rectangle rectangle = form.Rectangles.Add(Rectangle.Filter, 480, 100);
                rectangle.Move(5, 20);

                B1Rectangle rectangleTwo = form.Rectangles.Add(Rectangle.BillingOptions, 285, 100);
                rectangleTwo.Move(495, 20);

                // Filter
                filter.Move(8, 5);
                // Items are placed relative to items placed before them. Moving one line earlier
                // or later shifts every item positioned from it.
                fromLabel.PlaceBelow(filter, 5);
                fromText.PlaceRightTo(fromLabel);
                toLabel.PlaceRightTo(fromText, 5);
                toText.PlaceRightTo(toLabel);
                searchBtn.PlaceRightTo(toText, 3);
                allCustomers.PlaceBelow(fromLabel, 3);
                specificCustomers.PlaceBelow(allCustomers);
                specificCustomerText.PlaceRightTo(specificCustomers);
                customerStaticText.PlaceBelow(specificCustomerText);
                allEmployees.PlaceRightTo(specificCustomerText, 5);
                allEmployees.Move(0,-15);
                specificEmployees.PlaceBelow(allEmployees);
                specificEmployeeText.PlaceRightTo(specificEmployees);
                employeeStaticText.PlaceBelow(specificEmployeeText);
                allOwners.PlaceBelow(specificCustomers, 10);
                specificOwners.PlaceBelow(allOwners);
                comboBox.PlaceRightTo(specificOwners);
                // Header/content
                gridDocumentLabel.PlaceBelow(fromLabel, 90);
                headerGrid.PlaceBelow(gridDocumentLabel);
                gridTasksLabel.PlaceBelow(headerGrid);
                linesGrid.PlaceBelow(gridTasksLabel);

                // Connects the customer and employee fields to their linked buttons, which were
                // created with the business partner and employee link types.
                specificCustomerText.LinkToLinkButton(LinkedButton.Customer);
                specificEmployeeText.LinkToLinkButton(LinkedButton.Employee);

                // Billing options
                billingOptions.PlaceRightTo(searchBtn, 25);
                billingOptions.Move(0, -18);
                targetDocDateLable.PlaceBelow(billingOptions, 5);
                targetDocumentText.PlaceRightTo(targetDocDateLable, 5);
                openDocumentPrintingCheck.PlaceBelow(targetDocDateLable, 15);
                billingOptions.Move(-3, 0);
                customerStaticText.LinkTo(filter);
                employeeStaticText.LinkTo(filter);
                openDocumentPrintingCheck.LinkTo(billingOptions);
                toText.LinkTo(fromText);
                searchBtn.LinkTo(filter);
                billBtn.PlaceRightTo(targetDocumentText);

                // Tab order runs from the dates through the filters to the target document date.
                form.SetTabOrder(fromText, toText, specificCustomerText, specificEmployeeText, comboBox, targetDocumentText);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Loads the task by its doc entry and allows a change of hours unless both conditions
        /// hold: the connected object type is "2" and billing is fixed price. With either condition
        /// false, the result is true.
        /// </summary>
        private static bool CanHoursChange(int taskId)
        {
            Task task = TaskController.GetTaskByDocEntry(taskId);
            bool isBpId = (task.ConnectedObject.ConnectedObjectType == "2");
            bool isFixedPriceBilling = task.BillingType == BillingType.FixedPrice;
            return (isBpId == false || isFixedPriceBilling == false);
        }

        #endregion

        /// <summary>
        /// The constants in these nested structs are the form item UIDs shared by DesignForm and
        /// the event handlers. Each UID is defined once here, so both sides stay in step.
        /// </summary>
        private struct Button
        {
            public const string CreateDocuments = "BOY_28";
            public const string Search = "BOY_29";
        }

        private struct Checkbox
        {
            public const string OpenDocumentPrinting = "BOY_43";
        }

        private struct ChooseFromList
        {
            public const string SpecificCustomer = "BOY_24";
            public const string SpecificEmployee = "BOY_25";
        }

        private struct ComboBox
        {
            public const string SpecificOwner = "BOY_CB1";
        }

        /// <summary>
        /// UIDs of the header and lines data tables and of their columns. Hours ("BOY_34f1") is a
        /// separate column from BillableHours ("BOY_34f"). It shows the logged hours and is never
        /// copied back into the objects.
        /// </summary>
        private struct DataTable
        {
            public struct Header
            {
                public const string Uid = "BOY_33";

                public struct Columns
                {
                    public const string CardCode = "BOY_33a";
                    public const string CardName = "BOY_33b";
                    public const string TotalAmount = "BOY_33c";
                    public const string Include = "BOY_33d";
                    public const string DocumentTargetType = "BOY_33e";
                    public const string CreateAsDraft = "BOY_33f";
                }
            }

            public struct Lines
            {
                public const string Uid = "BOY_34";

                public struct Columns
                {
                    public const string HeaderLineId = "BOY_34a";
                    public const string TaskId = "BOY_34b";
                    public const string TaskName = "BOY_34c";
                    public const string Item = "BOY_34d";
                    public const string Amount = "BOY_34e";
                    public const string BillableHours = "BOY_34f";
                    public const string Hours = "BOY_34f1";
                    public const string Price = "BOY_34g";
                    public const string Remarks = "BOY_34h";
                    public const string Action = "BOY_34i";
                    public const string Owner = "BOY_34j";
                    public const string InternalRemark = "BOY_34k";
                }
            }
        }

        private struct EditText
        {
            public const string DateFrom = "BOY_1";
            public const string DateTo = "BOY_2";
            public const string SpecificCustomer = "BOY_3";
            public const string SpecificEmployee = "BOY_4";
            public const string TargetDocumentDate = "BOY_39";
        }

        private struct Grid
        {
            public const string DcoumentHeader = "BOY_30";
            public const string DocumentLines = "BOY_31";
        }

        private struct LinkedButton
        {
            public const string Customer = "BOY_26";
            public const string Employee = "BOY_27";
        }

        private struct RadioButton
        {
            public const string AllCustomers = "BOY_14";
            public const string SpecificCustomer = "BOY_15";
            public const string AllEmployees = "BOY_16";
            public const string SpecificEmployee = "BOY_17";
            public const string AllOwners = "BOY_RB1";
            public const string SpecificOwner = "BOY_RB2";

            /// <summary>
            /// These values are stored in the one-character choice datasources and compared in
            /// GetData and FormatLinesGrid.
            /// </summary>
            public struct Values
            {
                public const string All = "A";
                public const string Specific = "S";
            }
        }

        private struct Rectangle
        {
            public const string Filter = "BOY_1R";
            public const string BillingOptions = "BOY_2R";
        }

        private struct StaticText
        {
            public const string DateFrom = "BOY_5";
            public const string DateTo = "BOY_6";
            public const string CustomerName = "BOY_8";
            public const string EmployeeName = "BOY_9";
            public const string DocumentGridHeader = "BOY_11";
            public const string TaskGridHeader = "BOY_12";
            public const string TargetDocumentDate = "BOY_37";
            public const string Filter = "BOY_40";
            public const string BillingOptions = "BOY_41";
        }

        /// <summary>
        /// UIDs of the form's user datasources. OpenDocumentPrinting is a one-character text
        /// datasource that OpenForm and CreateDocuments access as a boolean.
        /// </summary>
        private struct UserDatasource
        {
            public const string DateFrom = "BOY_18";
            public const string DateTo = "BOY_19";
            public const string CustomerChoice = "BOY_20";
            public const string SpecificCustomer = "BOY_21";
            public const string EmployeeChoice = "BOY_22";
            public const string SpecificEmployee = "BOY_23";
            public const string TargetDocumentDate = "BOY_38";
            public const string OpenDocumentPrinting = "BOY_42";
            public const string OwnerChoice = "BOY_U1";
            public const string SpecificOwner = "BOY_U2";
        }
    }
}
