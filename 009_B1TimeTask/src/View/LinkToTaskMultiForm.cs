/*
 * Lets a user turn a sales order's open lines into tasks in one step. When the add menu fires on
 * the order form, GetPossibleTaskLines queries that order's open lines that have no task ID yet
 * and builds one wizard line per line, using defaults from configuration and the current employee.
 * OpenForm loads or builds the wizard through DesignForm, copies the lines into its data table,
 * and FormatGrid sets up the grid columns. The user edits rows, may pick transport items through
 * two choose-from-lists, and presses Create. CreateTasks then reads back the included rows, checks
 * them, asks for confirmation and hands them to TaskController. The parent form's UID, kept in a
 * user data source, ties the wizard back to the order it came from.
 */
namespace B1TimeTask.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using B1TimeTask.Control;
    using B1TimeTask.Model;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.DataAccess;
    using SAPbouiCOM;

    /// <summary>
    /// Each event override calls the base handler first and then filters on menu UID or form type,
    /// so this class only reacts to its own menu entry and to items on forms of its own type.
    /// </summary>
    public class LinkToTaskMultiForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// One value serves as the form type EventItem matches and as the key DesignForm uses to
        /// load or create the form, so events and layout stay tied to the same type.
        /// </summary>
        public const string FormType = "BOY_38_LTTM";

        public LinkToTaskMultiForm(SBO.QuariFen.AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Acts only after the menu action has run (BeforeAction false). Here eventForm is the form
        /// the menu was used on, and its ORDR data source supplies the order for the query.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_38_ORDER_LINE_ADDM":
                    if (!pVal.BeforeAction)
                    {
                        var possibleTaskLines = GetPossibleTaskLines(eventForm);
                        // The query returns nothing when every line is closed or already carries a
                        // task ID. The user then gets a message box and the wizard is not opened.
                        if (possibleTaskLines.Count == 0)
                        {
                            Notification.MessageBox(LRF.Translation.ThereAreNoPossibleLinesToCreateAsTasksTheyAreAlreadyLinkedOrClosed);
                            break;
                        }
                        OpenForm(eventForm, possibleTaskLines);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only item events from this wizard's form type are handled. The Create press and the two
        /// choose-from-lists on the lines grid are told apart by item, column and list UID.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Create))
                {
                    CreateTasks(eventForm);
                }
                else if (pVal.IsChooseFromList(Grid.Lines, DataTable.Lines.Columns.TransportRegistrationItem, ChooseFromList.TransportationUnitItem))
                {
                    ChooseTransprotationUnitItem(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Grid.Lines, DataTable.Lines.Columns.TransportTimeRegistrationItem, ChooseFromList.TransportationTimeItem))
                {
                    ChooseTransprotationTimeItem(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Writes the chosen item's ItemCode into the transport time item column. The grid row from
        /// the event is first turned into a data table row, because SetValue works on data table
        /// indexes. Only the first selected object (index 0) is read.
        /// </summary>
        private static void ChooseTransprotationTimeItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Lines];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            grid.DataTable.SetValue(DataTable.Lines.Columns.TransportTimeRegistrationItem, row, pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
        }

        /// <summary>
        /// Mirrors ChooseTransprotationTimeItem, but is fed by the TransportationUnitItem list and
        /// writes the transport unit item column.
        /// </summary>
        private static void ChooseTransprotationUnitItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Lines];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            grid.DataTable.SetValue(DataTable.Lines.Columns.TransportRegistrationItem, row, pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
        }

        /// <summary>
        /// Rebuilds a SalesOrderTaskWizardLine for each row whose Include box is checked, reading
        /// every column back, including the hidden DocEntry, LineNum and CardCode that OpenForm
        /// wrote. Nothing is created until every check passes and the user confirms.
        /// </summary>
        private static void CreateTasks(B1Form eventForm)
        {
            var datatable = eventForm.DataTables[DataTable.Lines.Uid];

            var allLines = new List<SalesOrderTaskWizardLine>();

            foreach (var row in datatable.Rows)
            {
                var include = row.GetValueAsBoolean(DataTable.Lines.Columns.Include);
                // Unchecked rows are skipped completely, so they are neither validated nor counted
                // in the prompt.
                if (!include)
                {
                    continue;
                }

                int salesOrderDocEntry = row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.SalesOrderDocEntry);
                int salesOrderLineNumber = row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.LineNum);
                string cardCode = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.CardCode);
                string name = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.Name);
                string description = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.Description);
                double budgetHours = row.GetValueAsDouble(LinkToTaskMultiForm.DataTable.Lines.Columns.BudgetHours);
                // OpenForm writes the enum values into these columns with (int) casts, so here
                // they are read as integers and cast straight back to the enums.
                BillingType billingType = (BillingType)row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.BillingType);
                TransportRegistration transportRegistration = (TransportRegistration)row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportRegistration);
                string transportRegistrationItem = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportRegistrationItem);
                TransportTimeRegistration transportTimeRegistration = (TransportTimeRegistration)row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportTimeRegistration);
                string transportTimeRegistrationItem = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportTimeRegistrationItem);
                DateTime startDate = row.GetValueAsDateTime(LinkToTaskMultiForm.DataTable.Lines.Columns.StartDate);
                DateTime expectedEndDate = row.GetValueAsDateTime(LinkToTaskMultiForm.DataTable.Lines.Columns.ExpectedEndDate);
                int ownerId = row.GetValueAsInteger(LinkToTaskMultiForm.DataTable.Lines.Columns.OwnerId);
                string taskTypeCode = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.TaskType);
                // An empty task type code leaves taskType null and skips the controller lookup.
                // The task status code below is handled the same way.
                TaskType taskType = null;
                if (!string.IsNullOrEmpty(taskTypeCode))
                {
                    taskType = TaskTypeController.GetTaskTypeByCode(taskTypeCode);
                }
                string internalRemark = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.InternalRemark);
                string externalRemark = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.ExternalRemark);
                string taskStautsCode = row.GetValueAsString(LinkToTaskMultiForm.DataTable.Lines.Columns.TaskStatus);
                TaskStatus taskStatus = null;
                if (!string.IsNullOrEmpty(taskStautsCode))
                {
                    taskStatus = TaskStatusController.GetTaskStatusFromCode(taskStautsCode);
                }

                allLines.Add(new SalesOrderTaskWizardLine(salesOrderDocEntry, salesOrderLineNumber, cardCode, include, name, description,
                    budgetHours, billingType, transportRegistration, transportRegistrationItem, transportTimeRegistration,
                    transportTimeRegistrationItem, startDate, expectedEndDate, ownerId, taskType, internalRemark, externalRemark, taskStatus));
            }

            // Checks run in a fixed order: billing type, name, transport unit item, then transport
            // time item. Each item is required only when its registration is
            // YesAndIncludeInBilling. The first failing check shows a status bar error and
            // returns. Example: a row with a name and a billing type, TransportRegistration set to
            // YesAndIncludeInBilling and an empty unit item passes the first two checks and stops
            // at the third.
            if (allLines.Count > 0)
            {
                // GetPossibleTaskLines starts every line at BillingType.Undefined, so each
                // included row needs a billing type picked in the grid before it can pass this
                // check.
                if (allLines.Any(x => x.BillingType == BillingType.Undefined))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreIncludedLinesIsMissingABillingType);
                    return;
                }
                if (allLines.Any(x => string.IsNullOrEmpty(x.Name)))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreIncludedLinesIsMissingAName);
                    return;
                }
                if (allLines.Any(x => (x.TransportRegistration == TransportRegistration.YesAndIncludeInBilling) && (string.IsNullOrEmpty(x.TransportRegistrationItem))))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreIncludedLinesIsMissingATransportRegistrationUnitItem);
                    return;
                }
                if (allLines.Any(x => (x.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling) && (string.IsNullOrEmpty(x.TransportTimeRegistrationItem))))
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreIncludedLinesIsMissingATransportRegistrationTimeItem);
                    return;
                }

                // The included row count fills the prompt's placeholder; for example, three
                // checked rows give 3. If the user declines, nothing is created and the wizard
                // stays open with its edits.
                if (Notification.Prompt(string.Format(LRF.Translation.AreYouSureYouWillCreateTheIncludedLinesAsTasks, allLines.Count)))
                {
                    TaskController.CreateTaskFromWizard(ref allLines);
                    TaskController.RefreshCache();

                    // OpenForm stored the parent form's UID. If that form is still open, it is
                    // closed and the order is reopened through the universal link button for
                    // object type "17", using the first line's DocEntry. Every row came from the
                    // same order, so the first line's entry stands for all of them. If the parent
                    // was already closed, only the wizard closes.
                    var parentFormUid = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;
                    if (B1Form.IsFormOpen(parentFormUid, false))
                    {
                        B1Form.GetForm(parentFormUid).Close();

                        eventForm.ActivateUniversalLinkButton("17", allLines.First().SalesOrderDocEntry);
                    }

                    eventForm.Close();

                    Notification.StatusbarSuccess(LRF.Translation.TasksWereCreatedSuccessfully);
                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.NoLinesWasMarkedToBeIncluded);
            }
        }

        /// <summary>
        /// Fills a freshly designed wizard with the given lines. Freeze sits inside try and
        /// UnFreeze in finally, so the form is unfrozen even if filling or formatting throws. All
        /// rows are added in one call, then written by a running index that follows the
        /// collection's enumeration order.
        /// </summary>
        private static void OpenForm(B1Form eventForm, ICollection<SalesOrderTaskWizardLine> lines)
        {
            var form = DesignForm();

            try
            {
                form.Freeze();

                // Stores the originating form's UID so CreateTasks can find it, close it and
                // reopen the order after the tasks are created.
                form.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = eventForm.UniqueID;

                var datatable = form.DataTables[DataTable.Lines.Uid];
                datatable.Rows.Add(lines.Count);

                int row = 0;
                foreach (var line in lines)
                {
                    // Enum values are written as integers so that CreateTasks can read them back
                    // with GetValueAsInteger and cast them.
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.BillingType, row, (int)line.BillingType);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.BudgetHours, row, line.BudgetHours);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.CardCode, row, line.CardCode);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.Description, row, line.Description);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.ExpectedEndDate, row, line.ExpectedEndDate);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.ExternalRemark, row, line.ExternalRemark);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.Include, row, line.Include);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.InternalRemark, row, line.InternalRemark);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.Name, row, line.Name);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.OwnerId, row, line.OwnerId);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.SalesOrderDocEntry, row, line.SalesOrderDocEntry);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.LineNum, row, line.LineNum);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.StartDate, row, line.StartDate);
                    // A null status or task type leaves the cell unset rather than writing a code.
                    // CreateTasks only looks up a status or type when it reads a non-empty code.
                    if (line.TaskStatus != null)
                    {
                        datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TaskStatus, row, line.TaskStatus.Code);
                    }
                    if (line.TaskType != null)
                    {
                        datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TaskType, row, line.TaskType.Code);
                    }
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportRegistration, row, (int)line.TransportRegistration);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportRegistrationItem, row, line.TransportRegistrationItem);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportTimeRegistration, row, (int)line.TransportTimeRegistration);
                    datatable.SetValue(LinkToTaskMultiForm.DataTable.Lines.Columns.TransportTimeRegistrationItem, row, line.TransportTimeRegistrationItem);

                    row++;
                }

                // Formatting runs after the rows are filled and still inside the freeze.
                FormatGrid(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets captions, combo lists, visibility and choose-from-list links on each grid column,
        /// looked up by UID. Each combo's valid values are filled only when the column has none
        /// yet, so a column that already carries values does not get them a second time.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Lines];

            var billingTypeColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.BillingType];
            billingTypeColumn.ExpandType = BoExpandType.et_ValueDescription;
            billingTypeColumn.TitleObject.Caption = LRF.Translation.BillingType;
            billingTypeColumn.DisplayType = BoComboDisplayType.cdt_both;
            if (billingTypeColumn.ValidValues.Count == 0)
            {
                var validValues = BillingTypeController.GetBilligTypesAsValidValues();
                // The controller's billing types get an extra leading "0" entry with a blank
                // description.
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", ""), ref validValues);
                billingTypeColumn.SetValidValues(validValues);
            }

            var budgetHourseColumn = grid.EditTextColumns[DataTable.Lines.Columns.BudgetHours];
            budgetHourseColumn.TitleObject.Caption = LRF.Translation.BudgetHours;
            budgetHourseColumn.RightJustified = true;

            var cardCodeColumn = grid.EditTextColumns[DataTable.Lines.Columns.CardCode];
            // CardCode, LineNum and SalesOrderDocEntry are hidden but stay in the data table.
            // CreateTasks reads them to tie each task to its order line.
            cardCodeColumn.Visible = false;

            var descriptionColumn = grid.EditTextColumns[DataTable.Lines.Columns.Description];
            descriptionColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;

            var expectedEndDateColumn = grid.EditTextColumns[DataTable.Lines.Columns.ExpectedEndDate];
            expectedEndDateColumn.TitleObject.Caption = LRF.Translation.ExpectedBillingDate;

            var externalRemarkColumn = grid.EditTextColumns[DataTable.Lines.Columns.ExternalRemark];
            externalRemarkColumn.TitleObject.Caption = LRF.Translation.ExternalRemark;

            var includeColumn = grid.CheckBoxColumns[DataTable.Lines.Columns.Include];
            includeColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Include;

            var internalRemarkColumn = grid.EditTextColumns[DataTable.Lines.Columns.InternalRemark];
            internalRemarkColumn.TitleObject.Caption = LRF.Translation.InternalRemark;

            var lineNumColumn = grid.EditTextColumns[DataTable.Lines.Columns.LineNum];
            lineNumColumn.Visible = false;

            var nameColumn = grid.EditTextColumns[DataTable.Lines.Columns.Name];
            nameColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Name;

            var ownerIdColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.OwnerId];
            ownerIdColumn.ExpandType = BoExpandType.et_ValueDescription;
            ownerIdColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Owner;
            ownerIdColumn.DisplayType = BoComboDisplayType.cdt_both;
            if (ownerIdColumn.ValidValues.Count == 0)
            {
                var employees = EmployeeController.GetEmployees();
                var validValues = employees.ToDictionary(x => x.Id.ToString(), y => y.FullName);
                // Employee Ids map to full names. A leading "-1" entry labelled NoOwner matches
                // the -1 that GetPossibleTaskLines uses when the current user is not linked to an
                // employee.
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", LRF.Translation.NoOwner), ref validValues);
                ownerIdColumn.SetValidValues(validValues);
            }

            var salesOrderDocEntryColumn = grid.EditTextColumns[DataTable.Lines.Columns.SalesOrderDocEntry];
            salesOrderDocEntryColumn.Visible = false;

            var startDateColumn = grid.EditTextColumns[DataTable.Lines.Columns.StartDate];
            startDateColumn.TitleObject.Caption = LRF.Translation.StartDate;

            // The task status and task type combos take their code and description pairs from
            // their controllers. CreateTasks turns the chosen code back into an object.
            var taskStatusColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.TaskStatus];
            taskStatusColumn.TitleObject.Caption = LRF.Translation.TaskStatus;
            taskStatusColumn.DisplayType = BoComboDisplayType.cdt_both;
            taskStatusColumn.ExpandType = BoExpandType.et_ValueDescription;
            if (taskStatusColumn.ValidValues.Count == 0)
            {
                taskStatusColumn.SetValidValues(B1TimeTask.Control.TaskStatusController.GetTaskStatusesAsValidValues());
            }
            
            var taskTypeColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.TaskType];
            taskTypeColumn.TitleObject.Caption = LRF.Translation.TaskType;
            taskTypeColumn.DisplayType = BoComboDisplayType.cdt_both;
            taskTypeColumn.ExpandType = BoExpandType.et_ValueDescription;
            if (taskTypeColumn.ValidValues.Count == 0)
            {
                taskTypeColumn.SetValidValues(B1TimeTask.Control.TaskTypeController.GetTaskTypesAsValidValues());
            }
            
            // The transport registration combos list the controller's options. Their chosen value
            // decides whether CreateTasks requires the matching item column.
            var transportRegistrationColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.TransportRegistration];
            transportRegistrationColumn.TitleObject.Caption = LRF.Translation.TransportationUnit;
            transportRegistrationColumn.DisplayType = BoComboDisplayType.cdt_both;
            transportRegistrationColumn.ExpandType = BoExpandType.et_ValueDescription;
            if (transportRegistrationColumn.ValidValues.Count == 0)
            {
                transportRegistrationColumn.SetValidValues(B1TimeTask.Control.TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues());
            }

            var transportRegistrationrItemColumn = grid.EditTextColumns[DataTable.Lines.Columns.TransportRegistrationItem];
            transportRegistrationrItemColumn.TitleObject.Caption = LRF.Translation.TransportRegistrationItemcode;
            // The item column links to object type "4", the type both choose-from-lists use. It
            // binds its list by ItemCode, so picking an item raises the event that EventItem
            // routes to ChooseTransprotationUnitItem.
            transportRegistrationrItemColumn.LinkedObjectType = "4";
            transportRegistrationrItemColumn.SetChooseFromList(ChooseFromList.TransportationUnitItem, "ItemCode");

            var transportTimeRegistrationColumn = grid.ComboBoxColumns[DataTable.Lines.Columns.TransportTimeRegistration];
            transportTimeRegistrationColumn.TitleObject.Caption = LRF.Translation.TransportationTime;
            transportTimeRegistrationColumn.DisplayType = BoComboDisplayType.cdt_both;
            transportTimeRegistrationColumn.ExpandType = BoExpandType.et_ValueDescription;
            if (transportTimeRegistrationColumn.ValidValues.Count == 0)
            {
                transportTimeRegistrationColumn.SetValidValues(B1TimeTask.Control.TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues());
            }

            var transportTimeRegistrationItemColumn = grid.EditTextColumns[DataTable.Lines.Columns.TransportTimeRegistrationItem];
            transportTimeRegistrationItemColumn.TitleObject.Caption = LRF.Translation.TransportTimeRegistrationItemcode;
            // Same setup as the unit item column, bound to the TransportationTimeItem list and
            // routed to ChooseTransprotationTimeItem.
            transportTimeRegistrationItemColumn.LinkedObjectType = "4";
            transportTimeRegistrationItemColumn.SetChooseFromList(ChooseFromList.TransportationTimeItem, "ItemCode");

            // Column widths are fitted last, after every caption and visibility change has been
            // applied.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Reads DocEntry and CardCode from the order form's ORDR data source, then queries that
        /// order's lines. Each returned row becomes a wizard line: budget hours come from the line
        /// quantity, the expected end from the ship date, the start date is today, transport
        /// settings and task type come from configuration, the owner is the current employee or -1,
        /// and the status is the default open status. The returned list can be empty.
        /// </summary>
        private static List<SalesOrderTaskWizardLine> GetPossibleTaskLines(B1Form eventForm)
        {
            var lines = new List<SalesOrderTaskWizardLine>();

            var dbDatasource = eventForm.DBDatasources["ORDR"];

            var docEntry = dbDatasource.GetValueAsInteger("DocEntry");
            var cardCode = dbDatasource.GetValueAsString("CardCode");

            var configuration = ConfigurationController.GetConfiguration();

            var query = new StringBuilder();
            query.AppendFormat(" SELECT");
            // The format placeholder yields the item field T2.U_BOY_38_IISW, which decides whether
            // each line starts with Include checked.
            query.AppendFormat(" T2.U_{0},", "BOY_38_IISW");
            query.AppendFormat(" T0.DocEntry,");
            query.AppendFormat(" T1.LineNum,");
            query.AppendFormat(" T1.Quantity,");
            query.AppendFormat(" T1.Dscription,");
            query.AppendFormat(" T1.ShipDate");
            query.AppendFormat(" FROM ORDR T0 ");
            query.AppendFormat(" JOIN RDR1 T1 ON T0.DocEntry = T1.DocEntry");
            // The item table is left-joined, so a line whose item code matches no item is still
            // returned, just without an item field value.
            query.AppendFormat(" LEFT JOIN OITM T2 ON T1.ItemCode = T2.ItemCode");
            // Only open lines (LineStatus 'O') with no task ID are kept. ISNULL makes a null task
            // ID count the same as an empty one, so both are treated as not yet linked.
            query.AppendFormat(" WHERE T0.DocEntry = @DocEntry AND T1.LineStatus = 'O' AND ISNULL(T1.U_BOY_38_TASK_ID, '') = ''");

            var command = new DataLayerCommand(query.ToString());
            // DocEntry is passed as a command parameter instead of being placed into the SQL text.
            command.AddParameter("@DocEntry", docEntry);

            var records = DataLayer.GetRecords(command);
            try
            {
                foreach (var row in records.Rows)
                {
                    var includeIntServiceWizard = row.GetValueAsBoolean("U_BOY_38_IISW");
                    var description = row.GetValueAsString("Dscription");
                    var lineNumber = row.GetValueAsInteger("LineNum");
                    var name = string.Empty;
                    var budgetHours = row.GetValueAsDouble("Quantity");
                    var transportRegistration = configuration.DefaultTransportUnitReg;
                    var transportRegistrationItem = configuration.DefaultTransportUnitRegItem;
                    var transportTimeRegistration = configuration.DefaultTransportTimeReg;
                    var transportTimeRegistrationItem = configuration.DefaultTransportTimeRegItem;
                    var startDate = DateTime.Today;
                    var expectedEndDate = row.GetValueAsDateTime("ShipDate");
                    // -1 means no owner and matches the NoOwner entry that FormatGrid puts in
                    // front of the owner combo.
                    var ownerId = -1;
                    if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
                    {
                        ownerId = EmployeeController.CurrentEmployee.Id;
                    }
                    TaskType taskType = null;
                    // The task type lookup happens only when configuration names a default type;
                    // otherwise taskType stays null.
                    if (!string.IsNullOrEmpty(configuration.DefaultTaskType))
                    {
                        taskType = TaskTypeController.GetTaskTypeByCode(configuration.DefaultTaskType);
                    }
                    var internalRemark = string.Empty;
                    var externalRemark = string.Empty;
                    var taskStatus = TaskStatusController.GetDefaultOpenTaskStatus();

                    lines.Add(new SalesOrderTaskWizardLine(docEntry, lineNumber, cardCode, includeIntServiceWizard, description, name, budgetHours,
                                BillingType.Undefined, transportRegistration, transportRegistrationItem,
                                transportTimeRegistration, transportTimeRegistrationItem, startDate, expectedEndDate, ownerId, taskType,
                                internalRemark, externalRemark, taskStatus));
                }
            }
            finally
            {
                // Closing in finally releases the records even if building a line throws.
                records.Close();
            }

            return lines;
        }

        /// <summary>
        /// Tries GetFromXml with FormType first. Only when that returns null is the form built in
        /// code: a link button, user data source, both choose-from-lists, the lines data table, the
        /// grid and the buttons. It is then saved with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.SalesOrderTasks, LinkToTaskMultiForm.FormType, BoFormBorderStyle.fbs_Fixed, 1000, 500, false);

                form.AddUniversalLinkButton();

                // Holds the parent form's UID, up to 254 characters.
                form.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                // Both lists select from object type "4" under the ItemsSales common condition.
                // The grid's item columns are bound to them in FormatGrid.
                form.ChooseFromLists.Add(ChooseFromList.TransportationTimeItem, "4", false, SBO.UI.B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.TransportationUnitItem, "4", false, SBO.UI.B1Conditions.CommonConditions.ItemsSales);

                // Each column UID is created here, written in OpenForm, styled in FormatGrid and
                // read back in CreateTasks, so all four must use the same constants. Item code
                // columns allow 20 characters and CardCode 15.
                var linesDatatable = form.DataTables.Add(DataTable.Lines.Uid);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.BillingType, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TaskStatus, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.BudgetHours, BoFieldsType.ft_Float, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.OwnerId, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TaskType, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.StartDate, BoFieldsType.ft_Date, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.ExpectedEndDate, BoFieldsType.ft_Date, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.ExternalRemark, BoFieldsType.ft_Text, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.InternalRemark, BoFieldsType.ft_Text, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TransportRegistration, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TransportRegistrationItem, BoFieldsType.ft_AlphaNumeric, 20);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TransportTimeRegistration, BoFieldsType.ft_AlphaNumeric, 30);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.TransportTimeRegistrationItem, BoFieldsType.ft_AlphaNumeric, 20);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.SalesOrderDocEntry, BoFieldsType.ft_Integer, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.LineNum, BoFieldsType.ft_Integer, 254);
                linesDatatable.Columns.Add(DataTable.Lines.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);

                // The 960 by 430 grid is placed at (5, 5) inside the 1000 by 500 fixed form. It is
                // bound to the lines data table, so edits in the grid land in that table.
                var linesGrid = form.Grids.Add(Grid.Lines, linesDatatable, 960, 430, BoMatrixSelect.ms_None);
                linesGrid.Move(5, 5);

                // The Create button (BOY_BT1) is the OK button, and EventItem routes its press to
                // CreateTasks.
                form.Buttons.AddOk(Button.Create, LRF.Translation.Create);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// These nested structs only group UID constants. Each UID must match between DesignForm,
        /// which creates the item, and the handlers and FormatGrid, which look it up.
        /// </summary>
        public struct Button
        {
            public const string Create = "BOY_BT1";
        }

        public struct ChooseFromList
        {
            /// <summary>
            /// EventItem tells the two lists apart by these UIDs together with the column that
            /// raised the event.
            /// </summary>
            public const string TransportationUnitItem = "BOY_CFL1";
            public const string TransportationTimeItem = "BOY_CFL2";
        }

        public struct DataTable
        {
            public struct Lines
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string SalesOrderDocEntry = "BOY_DT1a";
                    public const string CardCode = "BOY_DT1b";
                    public const string Include = "BOY_DT1c";
                    public const string LineNum = "BOY_DT1d";
                    public const string Name = "BOY_DT1e";
                    public const string Description = "BOY_DT1f";
                    public const string BudgetHours = "BOY_DT1g";
                    public const string BillingType = "BOY_DT1h";
                    public const string TransportRegistration = "BOY_DT1j";
                    public const string TransportRegistrationItem = "BOY_DT1k";
                    public const string TransportTimeRegistration = "BOY_DT1l";
                    public const string TransportTimeRegistrationItem = "BOY_DT1m";
                    public const string StartDate = "BOY_DT1n";
                    public const string ExpectedEndDate = "BOY_DT1o";
                    public const string OwnerId = "BOY_DT1p";
                    public const string TaskType = "BOY_DT1q";
                    public const string InternalRemark = "BOY_DT1r";
                    public const string ExternalRemark = "BOY_DT1s";
                    public const string TaskStatus = "BOY_DT1t";
                }
            }
        }

        public struct Grid
        {
            public const string Lines = "BOY_G1";
        }

        /// <summary>
        /// Form-level storage for the parent form's UID, written in OpenForm and read in
        /// CreateTasks.
        /// </summary>
        public struct UserdataSource
        {
            public const string ParentFormUid = "BOY_UDS1";
        }
    }
}
