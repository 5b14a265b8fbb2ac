/*
 * Runs a multi-pane wizard in the SAP Business One client that creates one task for each chosen
 * connected object. Every task shares the header data entered on the general pane. Menu and item
 * events come in through EventMenu and EventItem, and Next and Back move the form's PaneLevel
 * through the base, general data, connected objects, allocated employees and summary panes.
 * Leaving the employees pane runs ValidateAndSummarizeTasks, which fills _tasksToCreate.
 * SetSummaryPaneData copies that list row for row into the summary grid, and CreateTasks later
 * reads the list and the grid by the same index. DesignForm builds the layout once and caches it
 * as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using B1Currency = SBO.Businesslogic.B1Currency;
using B1Price = SBO.Businesslogic.B1Price;

namespace B1TimeTask.View
{
    /// <summary>
    /// The Task Wizard form.
    /// </summary>
    public class TaskWizardForm : ModuleFormAdapter
    {
        /// <summary>The form type</summary>
        public const string FormType = "BOY_38_TASK_WIZ";

        /// <summary>The width of the form</summary>
        private const int FormWidth = 700;

        /// <summary>
        /// The tasks to create. This variable is used to pass data between the panes, and is created when the summary pane appears.
        /// </summary>
        private List<Task> _tasksToCreate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskWizardForm"/> class.
        /// </summary>
        ///
        /// <param name="addonData">The add-on's data.</param>
        public TaskWizardForm(AddonData addonData) : base(addonData)
        {
            // Starts with an empty list so the Count check in CreateTasks has something to test
            // even if the summary pane was never reached. ValidateAndSummarizeTasks replaces the
            // list with a new one each time validation succeeds.
            _tasksToCreate = new List<Task>();
        }

        /// <summary>
        /// Handles a menu event relevant for this form.
        /// </summary>
        ///
        /// <param name="pVal">The menu event type.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every menu event, before this form checks the menu
            // id.
            base.EventMenu(pVal, eventForm);

            // Only the menu whose UID equals FormType opens the wizard, so the form type string
            // also serves as the menu id.
            if (pVal.MenuUID == FormType)
            {
                // The form opens only in the before-action phase of the menu event, so one click
                // opens one form.
                if (pVal.BeforeAction)
                {
                    OpenForm();
                }
            }
        }

        /// <summary>
        /// Handles an item event relevant for this form.
        /// </summary>
        ///
        /// <param name="pVal">The item event type.</param>
        /// <param name="eventForm">The form this event relates to.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs for every item event before any filtering.
            base.EventItem(pVal, eventForm);
            // Column selection on the connected-objects grid is disabled for every item event,
            // ahead of the FormTypeEx filter below, with FormType passed in to the call.
            pVal.DisableGridColumnSelect(FormType, Grid.ConnectedObjects.ConnectedObjectsGrid);

            // Everything below reacts only to events raised on this wizard's form type. The
            // branches form one else-if chain, so an event runs at most one handler. The
            // choose-from-list checks compare both the item and the list id, which is how a
            // business-partner pick in the grid is told apart from a sales-order pick.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Next))
                {
                    HandleNextPaneChange(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Back))
                {
                    HandleBackPaneChange(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.GeneralData.ProfitCentre, ChooseFromList.GeneralData.ProfitCentre))
                {
                    SetProfitCentre(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.GeneralData.Project, ChooseFromList.GeneralData.Project))
                {
                    SetProject(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.GeneralData.Item, ChooseFromList.GeneralData.Item))
                {
                    SetItem(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Grid.ConnectedObjects.ConnectedObjectsGrid, DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id,
                    ChooseFromList.ConnectedObjects.ConnectedObjectBusinessPartner))
                {
                    // A business-partner pick reads the CardCode column of each selected row and
                    // tags the grid rows with connection type "2", the type that
                    // SetConnectedObjectType pairs with the business-partner list.
                    SetConnectedObjects(pVal, eventForm, "2", "CardCode");
                }
                else if (pVal.IsChooseFromList(Grid.ConnectedObjects.ConnectedObjectsGrid, DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id,
                    ChooseFromList.ConnectedObjects.ConnectedObjectSalesOrder))
                {
                    // A sales-order pick reads DocEntry from each selected row and tags the grid
                    // rows with connection type "17".
                    SetConnectedObjects(pVal, eventForm, "17", "DocEntry");
                }
                else if (pVal.IsChooseFromList(Grid.AllocatedEmployees.AllocatedEmployeesGrid, DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeId,
                    ChooseFromList.AllocatedEmployees.EmployeeCode))
                {
                    SetAllocatedEmployees(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.ConnectedObjects.ConnectedObjectType) && (pVal.ItemChanged))
                {
                    // Changing the connected-object type discards every row picked under the old
                    // type and leaves one blank row, because the Id column is about to be bound to
                    // a different choose-from-list.
                    B1Grid grid = eventForm.Grids[Grid.ConnectedObjects.ConnectedObjectsGrid];
                    grid.DataTable.Rows.Clear();
                    grid.DataTable.Rows.Add(1);
                    // Columns are made editable before SetConnectedObjectType rebinds the Id
                    // column. SetConnectedObjectType throws ArgumentException for any combo value
                    // other than "2" or "17", and that exception leaves this handler.
                    SetConnectedObjectsGridEnabledStatus(grid, true);
                    SetConnectedObjectType(eventForm);
                    // Clicking the Id cell of row 0 puts the user in the blank row, ready to pick
                    // the first object of the new type.
                    grid.Columns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id].Click(0, false, 0);
                }
                else if (pVal.IsItemPressed(Button.CreateTasks))
                {
                    // Tasks are created only after the user confirms the prompt. If the user
                    // declines, the summary pane and _tasksToCreate stay as they are.
                    if (Notification.Prompt(Translation.AreYouSureYouWishToCreateTheShownTasks))
                    {
                        CreateTasks(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.GeneralData.BillingType) && (pVal.ItemChanged))
                {
                    // The billing type is read from the combo's data source as an integer and
                    // compared with the BillingType enum value.
                    int billingType = eventForm.ComboBoxes[ComboBox.GeneralData.BillingType].GetDataSourceValueAsInteger();

                    // Fixed-price billing shows the fixed price label and field and hides the
                    // invoicing format label and combo. Every other billing type does the
                    // opposite. SetGeneralDataPane also hides the fixed price field on entry, but
                    // only when the billing type is 0.
                    if (billingType == (int) BillingType.FixedPrice)
                    {
                        eventForm.StaticTexts[StaticText.GeneralData.FixedPrice].Visible = true;
                        eventForm.EditTexts[EditText.GeneralData.FixedPrice].Visible = true;
                        eventForm.StaticTexts[StaticText.GeneralData.InvoicingFormatType].Visible = false;
                        eventForm.ComboBoxes[ComboBox.GeneralData.BillingFormat].Visible = false;
                    }
                    else
                    {
                        eventForm.StaticTexts[StaticText.GeneralData.FixedPrice].Visible = false;
                        eventForm.EditTexts[EditText.GeneralData.FixedPrice].Visible = false;
                        eventForm.StaticTexts[StaticText.GeneralData.InvoicingFormatType].Visible = true;
                        eventForm.ComboBoxes[ComboBox.GeneralData.BillingFormat].Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens this form.
        /// </summary>
        private static void OpenForm() {

            // Only EmployeeNotFoundException is caught here and shown in a message box with its
            // message appended. Any other exception raised while the form is built or filled goes
            // on to the caller.
            try
            {
                // DesignForm either loads the cached layout or builds it and saves it. The default
                // values below are set on every open in both cases.
                B1Form form = DesignForm();

                UserDatasourceCollection userDataSources = form.UserDatasources;
                // Billable starts as "Y" and the connected-object type as "2". The "2" matches the
                // business-partner list that FormatConnectedObjectsGrid binds to the Id column, so
                // the combo and the grid agree on a new form.
                userDataSources[UserDataSource.GeneralData.Billable].ValueAsString = "Y";
                userDataSources[UserDataSource.ConnectedObjects.ConnectedObjectType].ValueAsString = "2";

                B1DataTable connectedObjectsTable = form.DataTables[DataTable.ConnectedObjects.ConnectedObjectsGrid.Uid];
                // Each entry grid gets one blank row so the user has a cell to pick into.
                // SetConnectedObjects and SetAllocatedEmployees grow the tables from that row.
                connectedObjectsTable.Rows.Add(1);
                B1DataTable allocatedEmployeesGridDataTable = form.DataTables[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Uid];
                allocatedEmployeesGridDataTable.Rows.Add(1);

                B1ComboBox taskTypeComboBox = form.ComboBoxes[ComboBox.GeneralData.TaskType];
                // Task types are loaded into the combo here on each open. Billing types and
                // billing formats are loaded only in DesignGeneralPane, when the form is first
                // built.
                taskTypeComboBox.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());

                // Captions, widths, editability and choose-from-list bindings are applied after
                // the data tables exist. SetSummaryPane formats the summary grid again each time
                // it refills it.
                FormatConnectedObjectsGrid(form);
                FormatEmployeesGrid(form);
                FormatTaskSummaryGrid(form);

                form.Update();

            } catch (EmployeeNotFoundException error) 
            {
                Notification.MessageBox(Translation.EmployeeNotFoundError + " " + error.Message);
            }

        }
    

        /// <summary>
        /// Validates and summarizes the tasks.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        ///
        /// <returns>A summary of the tasks to create, or if the fields were not filled properly, returns all errors encountered.</returns>
        private string ValidateAndSummarizeTasks(B1Form eventForm)
        {
            // Errors collect in this builder. An empty result string means success, and
            // HandleNextPaneChange checks for exactly that before it shows the summary.
            StringBuilder errorBuilder = new StringBuilder();

            B1DataTable connectedObjectsGridDataTable = eventForm.DataTables[DataTable.ConnectedObjects.ConnectedObjectsGrid.Uid];
            // OpenForm adds one blank row, and each pick adds as many rows as objects chosen, so a
            // count of one or less means nothing was picked. For example, picking one business
            // partner into row 0 gives two rows, which passes this check.
            if (connectedObjectsGridDataTable.Rows.Count <= 1)
            {
                errorBuilder.AppendLine(Translation.NoConnectedObjectsSelected);
            }
            else
            {

                // All header fields are read once from the user data sources. Every task built
                // below shares these values and differs only in its connected object.
                UserDatasourceCollection dataSources = eventForm.UserDatasources;
                string taskName = dataSources[UserDataSource.GeneralData.Name].ValueAsString;
                string taskItemCode = dataSources[UserDataSource.GeneralData.Item].ValueAsString;
                DateTime taskStartDate = dataSources[UserDataSource.GeneralData.StartDate].ValueAsDateTime;
                BillingType taskBillingType = (BillingType)dataSources[UserDataSource.GeneralData.BillingType].ValueAsInteger;
                BillingFormatType taskBillingFormatType = (BillingFormatType)dataSources[UserDataSource.GeneralData.InvoiceFormatType].ValueAsInteger;
                List<AllocatedEmployee> allocatedEmployees = GetAllocatedEmployees(eventForm);
                double taskBudgetHours = dataSources[UserDataSource.GeneralData.BudgetHours].ValueAsDouble;
                string taskDescription = dataSources[UserDataSource.GeneralData.Description].ValueAsString;
                DateTime taskExpectedBillingDate = dataSources[UserDataSource.GeneralData.EndDate].ValueAsDateTime;
                string taskExternalRemarks = dataSources[UserDataSource.GeneralData.ExternalRemark].ValueAsString;
                string taskInternalRemarks = dataSources[UserDataSource.GeneralData.InternalRemark].ValueAsString;
                string taskProfitCentreCode = dataSources[UserDataSource.GeneralData.ProfitCentre].ValueAsString;
                // Profit centre dimensions 2 to 5 have no fields on this form and are passed as
                // empty strings.
                string taskProfitCentreCode2 = String.Empty;
                string taskProfitCentreCode3 = String.Empty;
                string taskProfitCentreCode4 = String.Empty;
                string taskProfitCentreCode5 = String.Empty;
                string taskProjectCode = dataSources[UserDataSource.GeneralData.Project].ValueAsString;
                string taskTypeCode = dataSources[UserDataSource.GeneralData.TaskType].ValueAsString;

                // When the task type combo is empty, the lookup is skipped and a null task type
                // goes into the task.
                TaskType taskType = null;
                if (!String.IsNullOrEmpty(taskTypeCode)) {
                    taskType = TaskTypeController.GetTaskTypeByCode(taskTypeCode);
                }
                string taskSourceType = dataSources[UserDataSource.ConnectedObjects.ConnectedObjectType].ValueAsString;

                // Both prices use the local currency. The fixed price is read from the edit text's
                // data source even when that field is hidden, and the internal price is always
                // zero.
                B1Currency currency = Currencies.GetLocalCurrency();
                double fixedPrice = eventForm.EditTexts[EditText.GeneralData.FixedPrice].GetDataSourceValueAsDouble();
                B1Price taskFixedPrice = new B1Price(currency, fixedPrice);

                // A first task is built from row 0's object only so that
                // TaskController.ValidateTask can run once. Every row shares the same header
                // fields, so validation runs on one task and not on each row.
                string sourceId = connectedObjectsGridDataTable.GetValueAsString(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id, 0);
                IConnectedObject taskConnectedObject = ConnectedObjectController.GetConnectedObject(taskSourceType, sourceId);

                TaskStatus taskStatus = TaskStatusController.GetDefaultOpenTaskStatus();
                B1Price taskInternalPrice = new B1Price(currency, 0);

                // New tasks carry id 0, an empty allocated-employee list, no transport or
                // transport-time registration with empty texts, and an owner of -1 labelled with
                // the NoOwner translation.
                Task taskToCreate = new Task(0, taskName, taskDescription, taskStartDate, taskExpectedBillingDate,
                    taskBudgetHours, taskConnectedObject, taskItemCode, null, taskProfitCentreCode, 
                    taskProfitCentreCode2, taskProfitCentreCode3, taskProfitCentreCode4, taskProfitCentreCode5,
                    taskProjectCode, taskType, taskInternalRemarks, taskExternalRemarks,
                    taskBillingType, taskBillingFormatType, taskFixedPrice, taskInternalPrice, taskStatus,
                    new List<AllocatedEmployee>(), TransportRegistration.No, String.Empty, 
                    TransportTimeRegistration.No, String.Empty, 
                    new TaskOwner(-1, Translation.NoOwner));

                // A null or empty string from ValidateTask means the task is valid.
                string error = TaskController.ValidateTask(taskToCreate);

                if (String.IsNullOrEmpty(error))
                {
                    // The list is replaced only when validation succeeds. After a failure the
                    // previous list stays in place, and the summary pane is not shown.
                    _tasksToCreate = new List<Task>();
                    // Every row of the connected-objects grid is visited, including the trailing
                    // blank row. Rows with an empty Id are skipped, so blank rows never become
                    // tasks.
                    for (int i = 0; i < connectedObjectsGridDataTable.Rows.Count; i++)
                    {
                        sourceId = connectedObjectsGridDataTable.GetValueAsString(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id, i);
                        if (!String.IsNullOrEmpty(sourceId))
                        {
                            // The connected object is looked up again for each row, using the type
                            // chosen in the combo and not the Type column stored in that row.
                            taskConnectedObject = ConnectedObjectController.GetConnectedObject(taskSourceType, sourceId);

                            // A new Task with its own empty employee list is built for each
                            // non-blank row.
                            taskToCreate = new Task(0, taskName, taskDescription, taskStartDate, taskExpectedBillingDate,
                                taskBudgetHours, taskConnectedObject, taskItemCode, null, taskProfitCentreCode,
                                taskProfitCentreCode2, taskProfitCentreCode3, taskProfitCentreCode4, taskProfitCentreCode5,
                                taskProjectCode, taskType, taskInternalRemarks, taskExternalRemarks,
                                taskBillingType, taskBillingFormatType, taskFixedPrice, taskInternalPrice, taskStatus,
                                new List<AllocatedEmployee>(), TransportRegistration.No, String.Empty,
                                TransportTimeRegistration.No, String.Empty, 
                                new TaskOwner(-1, Translation.NoOwner));

                            // Employees are added in grid order, and any whose Employee.Id is
                            // already on this task is skipped. For example, grid rows for employee
                            // 5 with 2 hours, employee 7, then employee 5 with 3 hours give the
                            // task employee 5 with 2 hours and employee 7.
                            foreach (AllocatedEmployee allocatedEmployee in allocatedEmployees.Where(allocatedEmployee => !taskToCreate.AllocatedEmployees.Any(x => x.Employee.Id == allocatedEmployee.Employee.Id)))
                            {
                                taskToCreate.AllocatedEmployees.Add(allocatedEmployee);
                            }

                            // Tasks are appended in grid order, so index i of _tasksToCreate is
                            // the i-th non-blank grid row and later becomes row i of the summary
                            // grid.
                            _tasksToCreate.Add(taskToCreate);
                        }
                    }
                }
                else
                {
                    // The validator's text is returned unchanged so HandleNextPaneChange can
                    // search it for field captions and choose which field to focus.
                    errorBuilder.Append(error);
                }
            }

            return errorBuilder.ToString();
        }

        /// <summary>
        /// Actually adds tasks to the database.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private void CreateTasks(B1Form eventForm)
        {
            // Summary row i and _tasksToCreate[i] describe the same task, because
            // SetSummaryPaneData writes the rows in list order.
            B1DataTable summaryDataTable = eventForm.DataTables[DataTable.SummaryPane.Tasks.Uid];
            for (int i = 0; i < summaryDataTable.Rows.Count; i++)
            {
                // Only rows whose create column reads "Y" are saved. The Count guard keeps the
                // index inside the list if the grid holds more rows than tasks.
                if (i < _tasksToCreate.Count && summaryDataTable.GetValueAsString(DataTable.SummaryPane.Tasks.Fields.ShouldCreate, i) == "Y")
                {
                    Task task = _tasksToCreate[i];
                    // Each chosen task is added by its own call, with no try block. If one call
                    // throws, the tasks added before it stay added, and the clearing, cache
                    // refresh and close below do not run.
                    TaskController.AddTaskToUdo(task);
                }
            }

            // After saving, the summary rows are cleared, the task cache is refreshed, the wizard
            // closes and a success message appears, in that order.
            summaryDataTable.Rows.Clear();
            TaskController.RefreshCache();
            eventForm.Close();
            Notification.MessageBox(Translation.TasksWereCreatedSuccessfully);
        }

        /// <summary>
        /// Handles the back pane change.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private static void HandleBackPaneChange(B1Form eventForm) {
            // Each pane steps back to the pane before it. The general data pane and any unlisted
            // level fall to the default case, which returns to the base pane.
            switch (eventForm.PaneLevel)
            {
                case PaneLevel.ConnectedObjects:
                    SetGeneralDataPane(eventForm);
                    break;
                case PaneLevel.AllocatedEmployees:
                    SetConnectedObjectPane(eventForm);
                    break;
                case PaneLevel.SummaryPane:
                    SetAllocatedEmployeesPane(eventForm);
                    break;
                default:
                    SetBasePane(eventForm);
                    break;
            }
        }

        /// <summary>
        /// Handles the next pane change.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private void HandleNextPaneChange(B1Form eventForm)
        {
            // Each pane steps forward to the next. The summary pane and any unlisted level fall to
            // the default case and return to the base pane, though SetSummaryPane disables Next on
            // that pane.
            switch (eventForm.PaneLevel)
            {
                case PaneLevel.BasePane:
                    SetGeneralDataPane(eventForm);
                    break;
                case PaneLevel.GeneralData:
                    SetConnectedObjectPane(eventForm);
                    break;
                case PaneLevel.ConnectedObjects:
                    SetAllocatedEmployeesPane(eventForm);
                    break;
                case PaneLevel.AllocatedEmployees:
                    // Validation runs only when leaving the employees pane. The same call builds
                    // _tasksToCreate, which SetSummaryPane then displays.
                    string errors = ValidateAndSummarizeTasks(eventForm);
                    if (String.IsNullOrEmpty(errors))
                    {
                        SetSummaryPane(eventForm);
                    }
                    else
                    {
                        // On error, the user sees all messages at once and is taken back to the
                        // pane that holds the problem.
                        Notification.MessageBox(errors);
                        // A missing connected object takes priority over field errors and sends
                        // the user to the connected-objects pane.
                        if (errors.Contains(Translation.NoConnectedObjectsSelected))
                        {
                            SetConnectedObjectPane(eventForm);
                        }
                        else
                        {
                            // Field errors return the user to the general data pane. Focus goes to
                            // the first field, in the fixed order below, whose translated caption
                            // appears anywhere in the error text. If none matches, focus stays on
                            // the name field that SetGeneralDataPane focused.
                            SetGeneralDataPane(eventForm);
                            if (errors.Contains(SboTranslation.Name))
                            {
                                eventForm.EditTexts[EditText.GeneralData.Name].Focus();
                            }
                            else if (errors.Contains(Translation.StartDate))
                            {
                                eventForm.EditTexts[EditText.GeneralData.Date].Focus();
                            }
                            else if (errors.Contains(SboTranslation.Item))
                            {
                                eventForm.EditTexts[EditText.GeneralData.Item].Focus();
                            }
                            else if (errors.Contains(Translation.BudgetHours))
                            {
                                eventForm.EditTexts[EditText.GeneralData.BudgetHours].Focus();
                            }
                            else if (errors.Contains(Translation.BillingType))
                            {
                                eventForm.EditTexts[ComboBox.GeneralData.BillingType].Focus();
                            }
                            else if (errors.Contains(Translation.BillingFormat))
                            {
                                eventForm.EditTexts[ComboBox.GeneralData.BillingFormat].Focus();
                            }
                        }
                    }

                    break;
                default:
                    SetBasePane(eventForm);
                    break;
            }
        }

        /// <summary>
        /// Gets a list of all the employees in the allocated employees grid.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        ///
        /// <returns>A list of allocated employees.</returns>
        private static List<AllocatedEmployee> GetAllocatedEmployees(B1Form form)
        {
            // Rows with an empty employee Id, such as the trailing blank row, are skipped.
            // Duplicate employees are kept here and are filtered out per task in
            // ValidateAndSummarizeTasks.
            List<AllocatedEmployee> employees = new List<AllocatedEmployee>();
            B1DataTable employeesDataTable = form.DataTables[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Uid];

            for (int i = 0; i < employeesDataTable.Rows.Count; i++)
            {
                string employeeId = employeesDataTable.GetValueAsString(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeId, i);
                if (!String.IsNullOrEmpty(employeeId))
                {
                    double hours = employeesDataTable.GetValueAsDouble(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.Hours, i);

                    // The Id text is converted with Convert.ToInt32, which throws FormatException
                    // for non-numeric text, and the full Employee is then fetched through
                    // EmployeeController.
                    Employee employee = EmployeeController.GetEmployeeById(Convert.ToInt32(employeeId));

                    employees.Add(new AllocatedEmployee(employee, hours));
                }
            }

            return employees;
        }

        /// <summary>
        /// Sets the connected object type grid columns and such.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void SetConnectedObjectType(B1Form form)
        {
            // Rebinds the grid's Id column to the choose-from-list and link type that match the
            // selected connection type. Type "2" uses the business-partner list with alias
            // CardCode, and "17" uses the sales-order list with alias DocNum. In both cases
            // LinkedObjectType is set to the combo value itself, and any other value throws
            // ArgumentException with a translated message.
            string connectedObjectType = form.ComboBoxes[ComboBox.ConnectedObjects.ConnectedObjectType].GetDataSourceValueAsString();
            B1Grid connectedObjectsGrid = form.Grids[Grid.ConnectedObjects.ConnectedObjectsGrid];
            B1GridColumnEditText editTextColumn = connectedObjectsGrid.EditTextColumns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id];

            switch (connectedObjectType)
            {
                case ("2"):
                    editTextColumn.SetChooseFromList(ChooseFromList.ConnectedObjects.ConnectedObjectBusinessPartner, "CardCode");
                    editTextColumn.LinkedObjectType = connectedObjectType;
                    break;
                case ("17"):
                    editTextColumn.SetChooseFromList(ChooseFromList.ConnectedObjects.ConnectedObjectSalesOrder, "DocNum");
                    editTextColumn.LinkedObjectType = connectedObjectType;
                    break;
                default:
                    throw new ArgumentException(Translation.UnknownObjectType);
            }
        }

        /// <summary>
        /// Sets allocated employees.
        /// </summary>
        ///
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form.</param>
        private static void SetAllocatedEmployees(B1ItemEvent pVal, B1Form eventForm)
        {
            // The table grows by the number of picked employees, and rows are written from the
            // event row downward. For example, picking two employees from row 0 of a one-row table
            // gives three rows, fills rows 0 and 1, and leaves row 2 blank for the next pick.
            B1DataTable allocatedEmployeesGridDataTable = eventForm.DataTables[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Uid];
            allocatedEmployeesGridDataTable.Rows.Add(pVal.SelectedObjects.Rows.Count);
            int row = pVal.Row;

            for (int i = 0; i < pVal.SelectedObjects.Rows.Count; i++)
            {
                // empID, firstName and lastName are column names in the choose-from-list result.
                // The displayed name is the first and last name joined by one space.
                string employeeId = pVal.SelectedObjects.GetValueAsString("empID", i);
                string employeeFirstName = pVal.SelectedObjects.GetValueAsString("firstName", i);
                string employeeLastName = pVal.SelectedObjects.GetValueAsString("lastName", i);

                allocatedEmployeesGridDataTable.SetValue(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeId, row, employeeId);
                allocatedEmployeesGridDataTable.SetValue(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeName, row, employeeFirstName + " " + employeeLastName);

                row++;
            }
        }

        /// <summary>
        /// Sets the profit centre for the current task.
        /// </summary>
        ///
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form.</param>
        private static void SetProfitCentre(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only the first selected row is used. Its OcrCode value is written into the profit
            // centre edit text's data source, which ValidateAndSummarizeTasks later reads.
            string profitCentreCode = pVal.SelectedObjects.GetValueAsString("OcrCode", 0);
            eventForm.EditTexts[EditText.GeneralData.ProfitCentre].SetDatasourceValue(profitCentreCode);
        }

        /// <summary>
        /// Sets connected objects.
        /// </summary>
        ///
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="connType">The connection type.</param>
        /// <param name="codeToGet">The code to get.</param>
        private static void SetConnectedObjects(B1ItemEvent pVal, B1Form eventForm, string connType, string codeToGet)
        {
            // Rows are added for every selected object and written from pVal.Row downward. Picking
            // three partners on row 0 of a one-row table fills rows 0 to 2 and leaves row 3 blank.
            // Picking on an earlier filled row overwrites rows from that point and adds blank rows
            // at the end, and those blank rows are skipped later.
            B1DataTable connectedObjectsGridDataTable = eventForm.DataTables[DataTable.ConnectedObjects.ConnectedObjectsGrid.Uid];
            connectedObjectsGridDataTable.Rows.Add(pVal.SelectedObjects.Rows.Count);
            int row = pVal.Row;

            for (int i = 0; i < pVal.SelectedObjects.Rows.Count; i++)
            {
                string selectedId = pVal.SelectedObjects.GetValueAsString(codeToGet, i);
                // Each selection is resolved through ConnectedObjectController. The grid then
                // stores that object's own Id, card code and card name plus the connection type,
                // not the raw value read from the selection.
                IConnectedObject connObject = ConnectedObjectController.GetConnectedObject(connType, selectedId);

                connectedObjectsGridDataTable.SetValue(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardCode, row, connObject.CardCode);
                connectedObjectsGridDataTable.SetValue(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardName, row, connObject.CardName);
                connectedObjectsGridDataTable.SetValue(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id, row, connObject.Id);
                connectedObjectsGridDataTable.SetValue(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Type, row, connType);
                row++;
            }

            // Columns are resized after filling so that longer card names fit.
            eventForm.Grids[Grid.ConnectedObjects.ConnectedObjectsGrid].AutoResizeColumns();
        }

        /// <summary>
        /// Sets the task's item.
        /// </summary>
        ///
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form.</param>
        private static void SetItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The ItemCode of the first selected row is copied into the item field's data source.
            // ItemCode is the alias DesignGeneralPane binds for the item list.
            string itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.GeneralData.Item].SetDatasourceValue(itemCode);
        }

        /// <summary>
        /// Sets the project for the current task.
        /// </summary>
        ///
        /// <param name="pVal">The item event arguments.</param>
        /// <param name="eventForm">The event form.</param>
        private static void SetProject(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only the first selected row is used. PrjCode matches the alias DesignGeneralPane
            // binds for the project list.
            string projectCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
            eventForm.EditTexts[EditText.GeneralData.Project].SetDatasourceValue(projectCode);
        }

        /// <summary>
        /// Sets the base pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private static void SetBasePane(B1Form eventForm)
        {
            // Returns to the welcome pane. Only Next is enabled, the three welcome texts are
            // shown, and the general pane's three linked buttons are hidden.
            B1Button backButton = eventForm.Buttons[Button.Back];
            B1Button nextButton = eventForm.Buttons[Button.Next];
            B1Button createTasksButton = eventForm.Buttons[Button.CreateTasks];
            B1StaticText welcomeText1 = eventForm.StaticTexts[StaticText.WelcomeText1];
            B1StaticText welcomeText2 = eventForm.StaticTexts[StaticText.WelcomeText2];
            B1StaticText welcomeText3 = eventForm.StaticTexts[StaticText.WelcomeText3];

            eventForm.PaneLevel = PaneLevel.BasePane;

            nextButton.Enabled = true;
            backButton.Enabled = false;
            createTasksButton.Enabled = false;

            welcomeText1.Visible = true;
            welcomeText2.Visible = true;
            welcomeText3.Visible = true;

            // SetGeneralDataPane makes these linked buttons visible again. No other pane method in
            // this class changes them.
            eventForm.LinkedButtons[LinkedButton.Item].Visible = false;
            eventForm.LinkedButtons[LinkedButton.Project].Visible = false;
            eventForm.LinkedButtons[LinkedButton.ProfitCentre].Visible = false;
        }

        /// <summary>
        /// Sets the general data pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private static void SetGeneralDataPane(B1Form eventForm) {
            // Sets the title and pane level, enables Back, hides the welcome texts and focuses the
            // name field. Next and Create Tasks keep the state the previous pane left them in.
            B1Button backButton = eventForm.Buttons[Button.Back];
            B1StaticText welcomeText1 = eventForm.StaticTexts[StaticText.WelcomeText1];
            B1StaticText welcomeText2 = eventForm.StaticTexts[StaticText.WelcomeText2];
            B1StaticText welcomeText3 = eventForm.StaticTexts[StaticText.WelcomeText3];

            eventForm.Title = String.Format("{0} - {1}", Translation.TaskCreationWizard, Translation.GeneralData);
            eventForm.PaneLevel = PaneLevel.GeneralData;

            backButton.Enabled = true;
            welcomeText1.Visible = false;
            welcomeText2.Visible = false;
            welcomeText3.Visible = false;
            eventForm.EditTexts[EditText.GeneralData.Name].Focus();
            // A billing type of 0 hides the fixed price label and field. Any other value leaves
            // their visibility as the billing type handler in EventItem last set it.
            int billingType = eventForm.ComboBoxes[ComboBox.GeneralData.BillingType].GetDataSourceValueAsInteger();
            if (billingType == 0)
            {
                eventForm.StaticTexts[StaticText.GeneralData.FixedPrice].Visible = false;
                eventForm.EditTexts[EditText.GeneralData.FixedPrice].Visible = false;
            }

            eventForm.LinkedButtons[LinkedButton.Item].Visible = true;
            eventForm.LinkedButtons[LinkedButton.Project].Visible = true;
            eventForm.LinkedButtons[LinkedButton.ProfitCentre].Visible = true;
        }

        /// <summary>
        /// Sets the connected object pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private static void SetConnectedObjectPane(B1Form eventForm) {

            // On entry, clicking the Id cell of row 0 puts the cursor in the first grid row. Next
            // and Back are enabled and Create Tasks is disabled.
            B1Button backButton = eventForm.Buttons[Button.Back];
            B1Button nextButton = eventForm.Buttons[Button.Next];
            B1Button createTasksButton = eventForm.Buttons[Button.CreateTasks];
            eventForm.Title = String.Format("{0} - {1}", Translation.TaskCreationWizard, Translation.ChooseConnectedObjects);
            eventForm.PaneLevel = PaneLevel.ConnectedObjects;

            B1Grid grid = eventForm.Grids[Grid.ConnectedObjects.ConnectedObjectsGrid];
            grid.Columns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id].Click(0, false, 0);

            nextButton.Enabled = true;
            backButton.Enabled = true;
            createTasksButton.Enabled = false;
        }

        /// <summary>
        /// Sets the enabled status to all columns in a give grid.
        /// </summary>
        ///
        /// <param name="grid">The grid</param>
        /// <param name="enable">true to to enable grid column editing.</param>
        private static void SetConnectedObjectsGridEnabledStatus(B1Grid grid, bool enable)
        {
            // Sets the same Editable flag on every column by index. In this class it is called
            // only with true, after the grid is cleared for a new connected-object type.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].Editable = enable;
            }

        }

        /// <summary>
        /// Sets the allocated employees pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private static void SetAllocatedEmployeesPane(B1Form eventForm)
        {
            // Back from the summary pane also lands here, which disables Create Tasks and enables
            // Next again.
            B1Button backButton = eventForm.Buttons[Button.Back];
            B1Button nextButton = eventForm.Buttons[Button.Next];
            B1Button createTasksButton = eventForm.Buttons[Button.CreateTasks];
            eventForm.Title = String.Format("{0} - {1}", Translation.TaskCreationWizard, Translation.ChooseAllocatedEmployees);
            eventForm.PaneLevel = PaneLevel.AllocatedEmployees;

            nextButton.Enabled = true;
            backButton.Enabled = true;
            createTasksButton.Enabled = false;
        }

        /// <summary>
        /// Sets the summary pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private void SetSummaryPane(B1Form eventForm)
        {
            // The form is frozen while the title, buttons and grid data change. UnFreeze sits in
            // finally, so an exception in SetSummaryPaneData or in the formatting still leaves the
            // form unfrozen.
            B1Button backButton = eventForm.Buttons[Button.Back];
            B1Button nextButton = eventForm.Buttons[Button.Next];
            B1Button createTasksButton = eventForm.Buttons[Button.CreateTasks];

            try
            {
                eventForm.Freeze();
                eventForm.Title = String.Format("{0} - {1}", Translation.TaskCreationWizard, Translation.Summary);
                eventForm.PaneLevel = PaneLevel.SummaryPane;

                // Create Tasks is enabled only on this pane, and Next is disabled so the wizard
                // cannot step past the summary.
                createTasksButton.Enabled = true;
                backButton.Enabled = true;
                nextButton.Enabled = false;

                SetSummaryPaneData(eventForm);
                // Formatting is applied again after the rows are refilled.
                FormatTaskSummaryGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets the data for the summary pane.
        /// </summary>
        ///
        /// <param name="eventForm">The event form.</param>
        private void SetSummaryPaneData(B1Form eventForm)
        {
            // Rebuilds the grid from _tasksToCreate. The rows are cleared and then exactly one row
            // per task is added, so row indexes match list indexes for CreateTasks.
            B1DataTable summaryDataTable = eventForm.DataTables[DataTable.SummaryPane.Tasks.Uid];
            summaryDataTable.Rows.Clear();
            summaryDataTable.Rows.Add(_tasksToCreate.Count);
            int row = 0;
            foreach (Task currentTask in _tasksToCreate)
            {
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.BudgetHours, row, currentTask.BudgetHours);
                // Card code and name come from each task's connected object, as resolved in
                // ValidateAndSummarizeTasks.
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.CardCode, row, currentTask.ConnectedObject.CardCode);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.CardName, row, currentTask.ConnectedObject.CardName);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.Description, row, currentTask.Description);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.ExpectedBillingDate, row, currentTask.ExpectedBillingDate);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.ExternalRemark, row, currentTask.ExternalRemark);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.InternalRemark, row, currentTask.InternalRemark);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.Item, row, currentTask.ItemCode);
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.Name, row, currentTask.Name);
                // Every task starts with the create column set to "Y". CreateTasks saves a row
                // only while this column still reads "Y".
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.ShouldCreate, row, "Y");
                summaryDataTable.SetValue(DataTable.SummaryPane.Tasks.Fields.StartDate, row, currentTask.StartDate);

                row++;
            }
        }

        /// <summary>
        /// Formats the connected objects grid.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void FormatConnectedObjectsGrid(B1Form form)
        {
            // By default the Id column is bound to the business-partner list with alias CardCode
            // and link type "2". This matches the "2" that OpenForm writes into the
            // connected-object type data source. The Type column, which SetConnectedObjects fills,
            // is hidden from the user.
            B1Grid grid = form.Grids[Grid.ConnectedObjects.ConnectedObjectsGrid];

            // Id column
            B1GridColumnEditText idColumn = grid.EditTextColumns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id];
            idColumn.TitleObject.Caption = Translation.ConnectedObjectId;
            idColumn.SetChooseFromList(ChooseFromList.ConnectedObjects.ConnectedObjectBusinessPartner, "CardCode");
            idColumn.LinkedObjectType = "2";

            // Type column
            B1GridColumnEditText typeColumn = grid.EditTextColumns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Type];
            typeColumn.Visible = false;

            // Card code
            B1GridColumnEditText cardCode = grid.EditTextColumns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardCode];
            cardCode.TitleObject.Caption = SboTranslation.BpCode;

            // Card name
            B1GridColumnEditText cardName = grid.EditTextColumns[DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardName];
            cardName.TitleObject.Caption = SboTranslation.Customer;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the task summary grid.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void FormatTaskSummaryGrid(B1Form form) {
            // Sets captions and fixed widths on the summary columns and makes every column other
            // than the create check box read-only here.
            B1Grid summaryGrid = form.Grids[Grid.SummaryPane.Tasks];

            // ShouldCreate
            B1GridColumnCheckBox shouldCreate = summaryGrid.CheckBoxColumns[DataTable.SummaryPane.Tasks.Fields.ShouldCreate];
            shouldCreate.TitleObject.Caption = Translation.Create;
            // Column widths are fixed here, while the two entry grids call AutoResizeColumns.
            shouldCreate.Width = 40;

            // Budget Hours
            B1GridColumnEditText budgetHours = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.BudgetHours];
            budgetHours.TitleObject.Caption = Translation.BudgetHours;
            budgetHours.RightJustified = true;
            budgetHours.Editable = false;
            budgetHours.Width = 60;

            // CardCode
            B1GridColumnEditText cardCode = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.CardCode];
            cardCode.TitleObject.Caption = SboTranslation.BpCode;
            cardCode.LinkedObjectType = "2";
            cardCode.Editable = false;
            cardCode.Width = 60;

            // CardName
            B1GridColumnEditText cardName = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.CardName];
            cardName.TitleObject.Caption = SboTranslation.Customer;
            cardName.Editable = false;
            cardName.Width = 100;

            // Description
            B1GridColumnEditText description = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.Description];
            description.TitleObject.Caption = SboTranslation.Description;
            description.Editable = false;
            description.Width = 100;

            // Expected Billing Date
            B1GridColumnEditText expectedBillingDate = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.ExpectedBillingDate];
            expectedBillingDate.TitleObject.Caption = Translation.ExpectedBillingDate;
            expectedBillingDate.Editable = false;
            expectedBillingDate.Width = 60;

            // External Remark
            B1GridColumnEditText externalRemark = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.ExternalRemark];
            externalRemark.TitleObject.Caption = Translation.ExternalRemark;
            externalRemark.Editable = false;
            externalRemark.Width = 100;

            // Internal Remark
            B1GridColumnEditText internalRemark = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.InternalRemark];
            internalRemark.TitleObject.Caption = Translation.InternalRemark;
            internalRemark.Editable = false;
            internalRemark.Width = 100;

            // Item
            B1GridColumnEditText item = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.Item];
            item.TitleObject.Caption = SboTranslation.Item;
            item.LinkedObjectType = "4";
            item.Editable = false;
            item.Width = 60;

            // Name
            B1GridColumnEditText name = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.Name];
            name.TitleObject.Caption = SboTranslation.Name;
            name.Editable = false;
            name.Width = 60;

            // Profit centre
            B1GridColumnEditText profitCentre = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.ProfitCentre];
            profitCentre.TitleObject.Caption = SboTranslation.ProfitCenter;
            profitCentre.Editable = false;
            profitCentre.LinkedObjectType = "61";
            profitCentre.Width = 60;

            // Project
            B1GridColumnEditText project = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.Project];
            project.TitleObject.Caption = SboTranslation.Project;
            project.Editable = false;
            project.LinkedObjectType = "63";
            project.Width = 60;

            // Start Date
            B1GridColumnEditText startDate = summaryGrid.EditTextColumns[DataTable.SummaryPane.Tasks.Fields.StartDate];
            startDate.TitleObject.Caption = Translation.StartDate;
            startDate.Editable = false;
            startDate.Width = 60;
        }

        /// <summary>
        /// Formats the employees grid.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void FormatEmployeesGrid(B1Form form) {
            // The employee Id column opens the employee choose-from-list with alias EmpId. The
            // name column is read-only because SetAllocatedEmployees fills it from the selection.
            // Hours is left editable and right-justified.
            B1Grid grid = form.Grids[Grid.AllocatedEmployees.AllocatedEmployeesGrid];

            // Employee Id
            B1GridColumnEditText employeeId = grid.EditTextColumns[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeId];
            employeeId.TitleObject.Caption = Translation.EmpId;
            employeeId.SetChooseFromList(ChooseFromList.AllocatedEmployees.EmployeeCode, "EmpId");
            employeeId.LinkedObjectType = "171";

            // Employee Name
            B1GridColumnEditText employeeName = grid.EditTextColumns[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeName];
            employeeName.TitleObject.Caption = SboTranslation.Employee;
            employeeName.Editable = false;

            // Hours
            B1GridColumnEditText hours = grid.EditTextColumns[DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.Hours];
            hours.TitleObject.Caption = Translation.Hours;
            hours.RightJustified = true;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Designs the form.
        /// </summary>
        ///
        /// <returns>The B1Form that was designed.</returns>
        private static B1Form DesignForm()
        {
            // B1Form.GetFromXml is tried first. Only when it returns null is the layout built
            // through the Design methods and saved with SaveToXML. Later opens load that saved
            // layout and skip every step below, so changes to the Design methods take effect only
            // when GetFromXml returns null.
            const string formId = FormType;
            B1Form form = B1Form.GetFromXml(formId);

            if (form == null)
            {
                // The form has a fixed-title border, a width of FormWidth and a height of 400.
                form = new B1Form(Translation.TaskCreationWizard, formId, BoFormBorderStyle.fbs_FixedTitle, FormWidth, 400, false);

                // The panes are designed before the shared buttons and before the tab order, which
                // names items created in DesignGeneralPane.
                DesignGeneralPane(form);
                DesignConnectedObjectsPane(form);
                DesignAllocatedEmployeesPane(form);
                DesignSummaryPane(form);

                B1StaticText welcomeText1 = form.StaticTexts.AddToPane(PaneLevel.BasePane, StaticText.WelcomeText1, Translation.TaskCreationWizardWelcomeText1, 400);
                B1StaticText welcomeText2 = form.StaticTexts.AddToPane(PaneLevel.BasePane, StaticText.WelcomeText2, Translation.TaskCreationWizardWelcomeText2, 400);
                B1StaticText welcomeText3 = form.StaticTexts.AddToPane(PaneLevel.BasePane, StaticText.WelcomeText3, Translation.TaskCreationWizardWelcomeText3, 400);

                // Back and Create Tasks start disabled. The pane methods enable them as the user
                // moves through the wizard.
                B1Button backButton = form.Buttons.Add(Button.Back, Translation.Back);
                backButton.Enabled = false;
                B1Button nextButton = form.Buttons.Add(Button.Next, Translation.Next);
                nextButton.FromPane = 0;
                nextButton.ToPane = PaneLevel.AllocatedEmployees;
                B1Button createTasksButton = form.Buttons.AddBottomRight(Button.CreateTasks, Translation.CreateTasks);
                createTasksButton.Enabled = false;
                B1Button cancelButton = form.Buttons.AddCancel();

                // The first welcome text is placed at 100,100, the second directly below it, and
                // the third 50 below the second.
                welcomeText1.Move(100, 100);
                welcomeText2.PlaceBelow(welcomeText1);
                welcomeText3.PlaceBelow(welcomeText2, 50);
                // Next, Back and Cancel are placed leftward in a chain from Create Tasks at bottom
                // right, so the buttons read Cancel, Back, Next, Create Tasks from left to right.
                nextButton.PlaceLeftTo(Button.CreateTasks);
                backButton.PlaceLeftTo(nextButton);
                cancelButton.PlaceLeftTo(backButton);

                // This tab order is set after the one in DesignGeneralPane and also lists the
                // billing type and billing format combos.
                form.SetTabOrder(new string[] {
                    EditText.GeneralData.Name,
                    EditText.GeneralData.Description,
                    EditText.GeneralData.BudgetHours,
                    EditText.GeneralData.Project,
                    ComboBox.GeneralData.TaskType,
                    ComboBox.GeneralData.BillingType,
                    EditText.GeneralData.Date,
                    EditText.GeneralData.ExpectedBillingDate,
                    EditText.GeneralData.ProfitCentre,
                    EditText.GeneralData.Item,
                    ComboBox.GeneralData.BillingFormat,
                    EditText.GeneralData.InternalRemark,
                    EditText.GeneralData.ExternalRemark
                });

                form.AddSupportForHebrewLanguage();
                // The finished design is saved so that GetFromXml can return it on the next open.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Designs the general pane.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void DesignGeneralPane(B1Form form) {

            // User data sources are created before the controls that bind to them by id. Text
            // sources have explicit lengths, for example 1 for the Billable flag that OpenForm
            // sets to "Y" and 254 for each remark. Budget hours use a long-number source, fixed
            // price a quantity source, and the two billing fields short numbers that are later
            // cast to enums.
            form.UserDatasources.Add(UserDataSource.GeneralData.Billable, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
            form.UserDatasources.Add(UserDataSource.GeneralData.BudgetHours, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
            form.UserDatasources.Add(UserDataSource.GeneralData.Description, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            form.UserDatasources.Add(UserDataSource.GeneralData.EndDate, SAPbouiCOM.BoDataType.dt_DATE);
            form.UserDatasources.Add(UserDataSource.GeneralData.ExternalRemark, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(UserDataSource.GeneralData.InternalRemark, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(UserDataSource.GeneralData.Item, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            form.UserDatasources.Add(UserDataSource.GeneralData.Name, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            form.UserDatasources.Add(UserDataSource.GeneralData.ProfitCentre, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            form.UserDatasources.Add(UserDataSource.GeneralData.Project, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
            form.UserDatasources.Add(UserDataSource.GeneralData.StartDate, SAPbouiCOM.BoDataType.dt_DATE);
            form.UserDatasources.Add(UserDataSource.GeneralData.TaskType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
            form.UserDatasources.Add(UserDataSource.GeneralData.FixedPrice, SAPbouiCOM.BoDataType.dt_QUANTITY);
            form.UserDatasources.Add(UserDataSource.GeneralData.BillingType, BoDataType.dt_SHORT_NUMBER);
            form.UserDatasources.Add(UserDataSource.GeneralData.InvoiceFormatType, BoDataType.dt_SHORT_NUMBER);

            // Choose-from-lists are registered for the item, profit centre and project fields. The
            // aliases ItemCode, OcrCode and PrjCode bound below are the same column names that
            // SetItem, SetProfitCentre and SetProject read from the selection.
            form.ChooseFromLists.Add(ChooseFromList.GeneralData.Item, "4");
            form.ChooseFromLists.Add(ChooseFromList.GeneralData.ProfitCentre, "62");
            form.ChooseFromLists.Add(ChooseFromList.GeneralData.Project, "63");

            B1StaticText generalDataBudgetHoursText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.BudgetHours, Translation.BudgetHours, 100);
            B1StaticText generalDataDescriptionText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.Description, SboTranslation.Description, 100);
            B1StaticText generalDataExpectedBillingDateText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.ExpectedBillingDate, 
                Translation.ExpectedBillingDate, 100);
            B1StaticText generalDataExternalRemarkText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.ExternalRemark, Translation.ExternalRemark, 235);
            B1StaticText generalDataInternalRemarkText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.InternalRemark, Translation.InternalRemark, 235);
            B1StaticText generalDataItemText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.Item, SboTranslation.Item, 100);
            B1StaticText generalDataNameText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.Name, SboTranslation.Name, 100);
            B1StaticText generalDataProfitCentreText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.ProfitCentre, SboTranslation.ProfitCenter, 100);
            B1StaticText generalDataProjectText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.Project, SboTranslation.Project, 100);
            B1StaticText generalDataStartDateText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.StartDate, Translation.StartDate, 100);
            B1StaticText generalDataTaskTypeText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.TaskType, Translation.TaskType, 100);
            B1StaticText generalDataBillingFormatTypeText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.InvoicingFormatType, Translation.BillingFormat, 100);
            B1StaticText generalDataBillingTypeText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.BillingType, Translation.BillingType, 100);
            // The fixed price label and field start hidden. The billing type handler in EventItem
            // shows them for fixed-price billing.
            B1StaticText generalDataFixedPriceText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.FixedPrice, Translation.FixedPrice, 100);
            generalDataFixedPriceText.Visible = false;
            // The mandatory notice is built from the same translated captions used on the labels
            // and names six fields.
            string mandatoryFieldsNotice = String.Format("{0} {1}, {2}, {3}, {4}, {5}, {6}.", Translation.TheFollowingFieldsAreMandatory, SboTranslation.Name,
                Translation.StartDate, SboTranslation.Item, Translation.BillingType, Translation.BillingFormat, Translation.TaskType);
            B1StaticText mandatoryFieldsNoticeText = form.StaticTexts.AddToPane(PaneLevel.GeneralData, StaticText.GeneralData.Information, mandatoryFieldsNotice, 680);

            B1EditText generalDataBudgetHoursEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.BudgetHours, Translation.BudgetHours, UserDataSource.GeneralData.BudgetHours, 120);
            B1EditText generalDataDescriptionEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.Description, SboTranslation.Description, UserDataSource.GeneralData.Description, 120);
            B1EditText generalDataExpectedBillingDateEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.ExpectedBillingDate, Translation.ExpectedBillingDate, UserDataSource.GeneralData.EndDate, 120);
            B1EditText generalDataExternalRemarkEdit = form.EditTexts.AddTextAreaToPane(PaneLevel.GeneralData, EditText.GeneralData.ExternalRemark, Translation.ExternalRemark, UserDataSource.GeneralData.ExternalRemark, 235, 30, false);
            B1EditText generalDataInternalRemarkEdit = form.EditTexts.AddTextAreaToPane(PaneLevel.GeneralData, EditText.GeneralData.InternalRemark, Translation.InternalRemark, UserDataSource.GeneralData.InternalRemark, 235, 30, false);
            B1EditText generalDataItemEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.Item, SboTranslation.Item, UserDataSource.GeneralData.Item, 120);
            B1EditText generalDataNameEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.Name, SboTranslation.Name, UserDataSource.GeneralData.Name, 120);
            B1EditText generalDataProfitCentreEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.ProfitCentre, SboTranslation.ProfitCenter, UserDataSource.GeneralData.ProfitCentre, 120);
            B1EditText generalDataProjectEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.Project, SboTranslation.Project, UserDataSource.GeneralData.Project, 120);
            // The start date edit text uses the id EditText.GeneralData.Date with the StartDate
            // data source. HandleNextPaneChange focuses this id when an error mentions the start
            // date.
            B1EditText generalDataStartDateEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.Date, SboTranslation.Date, UserDataSource.GeneralData.StartDate, 120);
            B1EditText generalDataFixedPriceEdit = form.EditTexts.AddToPane(PaneLevel.GeneralData, EditText.GeneralData.FixedPrice, Translation.FixedPrice, UserDataSource.GeneralData.FixedPrice, 120);
            generalDataFixedPriceEdit.Visible = false;

            generalDataItemEdit.SetChooseFromList(ChooseFromList.GeneralData.Item, "ItemCode");
            generalDataProjectEdit.SetChooseFromList(ChooseFromList.GeneralData.Project, "PrjCode");
            generalDataProfitCentreEdit.SetChooseFromList(ChooseFromList.GeneralData.ProfitCentre, "OcrCode");

            // All three combos are bound to their user data sources. Task types are filled in
            // OpenForm on every open, while billing types and billing formats are filled here,
            // only when the form is built.
            B1ComboBox generalDataTaskTypeCombo = form.ComboBoxes.AddToPane(PaneLevel.GeneralData, ComboBox.GeneralData.TaskType, true, UserDataSource.GeneralData.TaskType, 120);
            B1ComboBox generalDataBillingTypeCombo = form.ComboBoxes.AddToPane(PaneLevel.GeneralData, ComboBox.GeneralData.BillingType, true, UserDataSource.GeneralData.BillingType, 120);
            Dictionary<string,string> billingTypes = BillingTypeController.GetBilligTypesAsValidValues();
            generalDataBillingTypeCombo.SetValidValues(billingTypes);

            B1ComboBox generalDataBillingFormatCombo = form.ComboBoxes.AddToPane(PaneLevel.GeneralData, ComboBox.GeneralData.BillingFormat, true, UserDataSource.GeneralData.InvoiceFormatType, 120);
            Dictionary<string,string> billingFormatTypes = InvoiceFormatTypeController.GetInvoiceFormatTypesAsValidValues();
            generalDataBillingFormatCombo.SetValidValues(billingFormatTypes);

            // The linked buttons are added here and tied to their edit texts with LinkToLinkButton
            // after placement. SetBasePane and SetGeneralDataPane switch their visibility.
            form.LinkedButtons.Add(LinkedButton.Item, EditText.GeneralData.Item, BoLinkedObject.lf_Items);
            form.LinkedButtons.Add(LinkedButton.Project, EditText.GeneralData.Project, BoLinkedObject.lf_ProjectCodes);
            form.LinkedButtons.Add(LinkedButton.ProfitCentre, EditText.GeneralData.ProfitCentre, BoLinkedObject.lf_ProfitCenter);

            generalDataNameText.Move(5, 5);
            // Labels and fields are passed in pairs, and their order in this list decides where
            // each pair is placed.
            form.PlaceItems(4, true, generalDataNameText, generalDataNameEdit, generalDataStartDateText, generalDataStartDateEdit, 
                generalDataDescriptionText, generalDataDescriptionEdit, generalDataExpectedBillingDateText, generalDataExpectedBillingDateEdit, 
                generalDataBudgetHoursText, generalDataBudgetHoursEdit, generalDataProfitCentreText, generalDataProfitCentreEdit, generalDataProjectText, 
                generalDataProjectEdit, generalDataItemText, generalDataItemEdit, 
                generalDataTaskTypeText, generalDataTaskTypeCombo, generalDataBillingFormatTypeText, generalDataBillingFormatCombo,
                generalDataBillingTypeText, generalDataBillingTypeCombo, generalDataFixedPriceText, generalDataFixedPriceEdit);

            // The remark labels and text areas go below the billing type label in their own
            // two-item placement, and the mandatory notice sits 20 below the internal remark area.
            generalDataInternalRemarkText.PlaceBelow(generalDataBillingTypeText, 10);
            form.PlaceItems(2, false, generalDataInternalRemarkText, generalDataExternalRemarkText, generalDataInternalRemarkEdit, 
                generalDataExternalRemarkEdit);

            generalDataItemEdit.LinkToLinkButton(LinkedButton.Item);
            generalDataProfitCentreEdit.LinkToLinkButton(LinkedButton.ProfitCentre);
            generalDataProjectEdit.LinkToLinkButton(LinkedButton.Project);

            mandatoryFieldsNoticeText.PlaceBelow(generalDataInternalRemarkEdit, 20);

            // This tab order leaves out the billing combos. DesignForm sets a fuller tab order
            // after this method returns.
            form.SetTabOrder(new string[] {
                    EditText.GeneralData.Name,
                    EditText.GeneralData.Description,
                    EditText.GeneralData.BudgetHours,
                    EditText.GeneralData.Project,
                    ComboBox.GeneralData.TaskType,
                    EditText.GeneralData.Date,
                    EditText.GeneralData.ExpectedBillingDate,
                    EditText.GeneralData.ProfitCentre,
                    EditText.GeneralData.Item,
                    EditText.GeneralData.InternalRemark,
                    EditText.GeneralData.ExternalRemark
                });
        }

        /// <summary>
        /// Designs the connected objects pane.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void DesignConnectedObjectsPane(B1Form form) {

            // The connected-object type source is a short number. OpenForm writes "2" into it as
            // text, and SetConnectedObjectType reads it back as a string to match "2" or "17".
            form.UserDatasources.Add(UserDataSource.ConnectedObjects.ConnectedObjectType, BoDataType.dt_SHORT_NUMBER);

            // Both connected-object lists are registered here. Only one is bound to the Id column
            // at a time, and SetConnectedObjectType switches between them.
            form.ChooseFromLists.Add(ChooseFromList.ConnectedObjects.ConnectedObjectBusinessPartner, "2", true);
            form.ChooseFromLists.Add(ChooseFromList.ConnectedObjects.ConnectedObjectSalesOrder, "17", true);

            B1StaticText connectedObjectText = form.StaticTexts.AddToPane(PaneLevel.ConnectedObjects, 
                StaticText.ConnectedObjects.ConnectedObjectType, Translation.ConnectionType, 150);
            B1ComboBox connectedObjectCombo = form.ComboBoxes.AddToPane(PaneLevel.ConnectedObjects, ComboBox.ConnectedObjects.ConnectedObjectType, true, 
                UserDataSource.ConnectedObjects.ConnectedObjectType, 150);
            Dictionary<string, string> connectedObjectsAsValidValues = ConnectedObjectController.GetConnectedObjectsAsValidValues();
            // Key "17" is removed from the valid values, so the combo does not offer it, even
            // though SetConnectedObjectType and EventItem still handle that type.
            connectedObjectsAsValidValues.Remove("17");
            connectedObjectCombo.SetValidValues(connectedObjectsAsValidValues);

            // Column lengths limit what the grid stores: Id and card code hold up to 20 characters
            // and card name up to 100. Type is an integer column filled by SetConnectedObjects.
            B1DataTable dataTable = form.DataTables.Add(DataTable.ConnectedObjects.ConnectedObjectsGrid.Uid);
            dataTable.Columns.Add(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Id, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.Type, BoFieldsType.ft_Integer);
            dataTable.Columns.Add(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardCode, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(DataTable.ConnectedObjects.ConnectedObjectsGrid.Fields.CardName, BoFieldsType.ft_AlphaNumeric, 100);

            // The grid is 680 wide and 300 high, uses single-row selection, and is bound to the
            // data table created above.
            B1Grid connectedObjectsGrid = form.Grids.AddToPane(PaneLevel.ConnectedObjects, Grid.ConnectedObjects.ConnectedObjectsGrid, dataTable, 680, 300, SAPbouiCOM.BoMatrixSelect.ms_Single);

            connectedObjectText.Move(5, 5);        
            connectedObjectCombo.PlaceRightTo(connectedObjectText);
            connectedObjectsGrid.PlaceBelow(connectedObjectText, 10);
        }

        /// <summary>
        /// Designs the allocated employees pane.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void DesignAllocatedEmployeesPane(B1Form form)
        {

            // The employee list is registered here and bound to the Id column later, in
            // FormatEmployeesGrid.
            form.ChooseFromLists.Add(ChooseFromList.AllocatedEmployees.EmployeeCode, "171", true);

            B1StaticText gridTitleText = form.StaticTexts.AddToPane(PaneLevel.AllocatedEmployees, StaticText.AllocatedEmployees.GridTitle, SboTranslation.Employees);

            B1DataTable dataTable = form.DataTables.Add(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Uid);
            // Employee Id is stored as text of up to 11 characters, and GetAllocatedEmployees
            // converts it to an integer when reading. Hours is a float column read with
            // GetValueAsDouble.
            dataTable.Columns.Add(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeId, BoFieldsType.ft_AlphaNumeric, 11);
            dataTable.Columns.Add(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.EmployeeName, BoFieldsType.ft_AlphaNumeric, 100);
            dataTable.Columns.Add(DataTable.AllocatedEmployees.AllocatedEmployeesGrid.Fields.Hours, BoFieldsType.ft_Float);

            B1Grid employeesGrid = form.Grids.AddToPane(PaneLevel.AllocatedEmployees, Grid.AllocatedEmployees.AllocatedEmployeesGrid, dataTable, 680, 300, SAPbouiCOM.BoMatrixSelect.ms_Single);

            gridTitleText.Move(5, 5);
            employeesGrid.PlaceBelow(gridTitleText);
        }

        /// <summary>
        /// Designs the summary pane.
        /// </summary>
        ///
        /// <param name="form">The form.</param>
        private static void DesignSummaryPane(B1Form form)
        {
            // The summary data table holds display copies of each task's fields plus the create
            // flag. SetSummaryPaneData rebuilds its rows each time the pane is shown.
            B1StaticText taskSummaryTitle = form.StaticTexts.AddToPane(PaneLevel.SummaryPane, StaticText.SummaryPane.TaskGridTitle, Translation.TasksThatWillBeCreated, 150);

            B1DataTable taskSummaryDataTable = form.DataTables.Add(DataTable.SummaryPane.Tasks.Uid);
            // The create flag is a one-character text column, compared with "Y" in CreateTasks.
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.ShouldCreate, BoFieldsType.ft_AlphaNumeric, 1);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.Name, BoFieldsType.ft_AlphaNumeric, 100);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.Description, BoFieldsType.ft_AlphaNumeric, 100);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.CardCode, BoFieldsType.ft_AlphaNumeric, 20);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.CardName, BoFieldsType.ft_AlphaNumeric, 100);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.StartDate, BoFieldsType.ft_Date);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.ExpectedBillingDate, BoFieldsType.ft_Date);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.BudgetHours, BoFieldsType.ft_Float);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.Item, BoFieldsType.ft_AlphaNumeric, 100);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.ExternalRemark, BoFieldsType.ft_AlphaNumeric, 254);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.InternalRemark, BoFieldsType.ft_AlphaNumeric, 254);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.ProfitCentre, BoFieldsType.ft_AlphaNumeric, 20);
            taskSummaryDataTable.Columns.Add(DataTable.SummaryPane.Tasks.Fields.Project, BoFieldsType.ft_AlphaNumeric, 20);

            B1Grid taskSummaryGrid = form.Grids.AddToPane(PaneLevel.SummaryPane, Grid.SummaryPane.Tasks, taskSummaryDataTable, 680, 300, SAPbouiCOM.BoMatrixSelect.ms_Single);

            taskSummaryTitle.Move(5, 5);
            taskSummaryGrid.PlaceBelow(taskSummaryTitle);
        }

        #region Constants and such
        /// <summary>
        /// Buttons.
        /// </summary>
        private struct Button
        {
            /// <summary>Next.</summary>
            public const string Next = "BOY_42";

            /// <summary>Back.</summary>
            public const string Back = "BOY_43";

            /// <summary>Create tasks.</summary>
            public const string CreateTasks = "BOY_44";
        }

        /// <summary>
        /// Combo Boxes.
        /// </summary>
        private struct ComboBox
        {
            /// <summary>
            /// Connected objects pane related combo boxes.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>The connected object type combo box.</summary>
                public const string ConnectedObjectType = "BOY_40";
            }

            /// <summary>
            /// General data pane realted combo boxes.
            /// </summary>
            public struct GeneralData
            {
                /// <summary>The billing type</summary>
                public const string BillingType = "BOY_38";

                /// <summary>The task type.</summary>
                public const string TaskType = "BOY_37";

                /// <summary>
                /// Item id of the billing format combo. The billing type handler in EventItem shows
                /// and hides it opposite to the fixed price field.
                /// </summary>
                public const string BillingFormat = "BOY_39";
            }
        }

        /// <summary>
        /// Choose from lists.
        /// </summary>
        private struct ChooseFromList
        {
            /// <summary>
            /// Allocated employees.
            /// </summary>
            public struct AllocatedEmployees
            {
                /// <summary>The employee code.</summary>
                public const string EmployeeCode = "BOY_72";
            }

            /// <summary>
            /// Connected objects.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>Connected Object Business Partner</summary>
                public const string ConnectedObjectBusinessPartner = "BOY_70";

                /// <summary>Connected object sales order</summary>
                public const string ConnectedObjectSalesOrder = "BOY_71";
            }

            /// <summary>
            /// General data pane.
            /// </summary>
            public struct GeneralData
            {
                /// <summary>The item.</summary>
                public const string Item = "BOY_67";
                /// <summary>The project.</summary>
                public const string Project = "BOY_68";
                /// <summary>The profit centre.</summary>
                public const string ProfitCentre = "BOY_69";
            }
        }

        /// <summary>
        /// Data tables.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Allocated employees.
            /// </summary>
            public struct AllocatedEmployees
            {
                /// <summary>
                /// Allocated employees grid.
                /// </summary>
                public struct AllocatedEmployeesGrid
                {
                    /// <summary>The unique identifier for the employees grid data table.</summary>
                    public const string Uid = "BOY_46";

                    /// <summary>
                    /// Fields.
                    /// </summary>
                    public struct Fields
                    {
                        /// <summary>The employee code.</summary>
                        public const string EmployeeId = "BOY_46a";
                        /// <summary>The number of hours allocated to this employee.</summary>
                        public const string Hours = "BOY_46b";
                        /// <summary>
                        /// Holds the displayed employee name, first and last name, written by
                        /// SetAllocatedEmployees and read-only in the grid.
                        /// </summary>
                        public const string EmployeeName = "BOY_46c";
                    }
                }
            }

            /// <summary>
            /// Connected objects.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>
                /// Connected objects grid.
                /// </summary>
                public struct ConnectedObjectsGrid
                {
                    /// <summary>The unique identifier for the connected objects grid data table.</summary>
                    public const string Uid = "BOY_45";

                    /// <summary>
                    /// Fields.
                    /// </summary>
                    public struct Fields
                    {
                        /// <summary>
                        /// The connected object's id as returned by ConnectedObjectController. The
                        /// choose-from-lists are bound to this column, and
                        /// ValidateAndSummarizeTasks reads it.
                        /// </summary>
                        public const string Id = "BOY_45a";
                        /// <summary>
                        /// Connection type written for each picked row. FormatConnectedObjectsGrid
                        /// hides this column.
                        /// </summary>
                        public const string Type = "BOY_45b";
                        /// <summary>
                        /// Card code and card name of the connected object, shown under the BP code
                        /// and customer captions.
                        /// </summary>
                        public const string CardCode = "BOY_45c";
                        public const string CardName = "BOY_45d";
                    }
                }
            }

            /// <summary>
            /// Summary pane.
            /// </summary>
            public struct SummaryPane
            {
                /// <summary>
                /// Tasks.
                /// </summary>
                public struct Tasks
                {
                    /// <summary>The unique identifier for the tasks grid data table.</summary>
                    public const string Uid = "BOY_47";

                    /// <summary>
                    /// Fields.
                    /// </summary>
                    public struct Fields
                    {
                        /// <summary>The name.</summary>
                        public const string Name = "BOY_47a";
                        /// <summary>The description.</summary>
                        public const string Description = "BOY_47b";
                        /// <summary>The budget hours.</summary>
                        public const string BudgetHours = "BOY_47c";
                        /// <summary>The start date.</summary>
                        public const string StartDate = "BOY_47d";
                        /// <summary>The expected billing date.</summary>
                        public const string ExpectedBillingDate = "BOY_47e";
                        /// <summary>The profit centre.</summary>
                        public const string ProfitCentre = "BOY_47f";
                        /// <summary>The project.</summary>
                        public const string Project = "BOY_47g";
                        /// <summary>The item.</summary>
                        public const string Item = "BOY_47h";
                        /// <summary>The internal remark.</summary>
                        public const string InternalRemark = "BOY_47i";
                        /// <summary>The external remark.</summary>
                        public const string ExternalRemark = "BOY_47j";
                        /// <summary>
                        /// Card code and card name copied from each task's connected object by
                        /// SetSummaryPaneData.
                        /// </summary>
                        public const string CardCode = "BOY_47k";
                        public const string CardName = "BOY_47l";
                        /// <summary>A boolean value telling us whether or not this task should be created.</summary>
                        public const string ShouldCreate = "BOY_47m";
                    }
                }
            }
        }

        /// <summary>
        /// Editable text items.
        /// </summary>
        private struct EditText
        {
            /// <summary>
            /// General data pane related constants.
            /// </summary>
            public struct GeneralData
            {
                /// <summary>The name.</summary>
                public const string Name = "BOY_22";
                /// <summary>The description.</summary>
                public const string Description = "BOY_23";
                /// <summary>The budget hours.</summary>
                public const string BudgetHours = "BOY_24";
                /// <summary>The start date.</summary>
                public const string Date = "BOY_25";
                /// <summary>The expected billing date.</summary>
                public const string ExpectedBillingDate = "BOY_26";
                /// <summary>The profit centre.</summary>
                public const string ProfitCentre = "BOY_27";
                /// <summary>The project.</summary>
                public const string Project = "BOY_28";
                /// <summary>The item.</summary>
                public const string Item = "BOY_29";
                /// <summary>The internal remark.</summary>
                public const string InternalRemark = "BOY_30";
                /// <summary>The external remark.</summary>
                public const string ExternalRemark = "BOY_31";

                /// <summary>
                /// Fixed price edit text, hidden until fixed-price billing is chosen. Its data
                /// source value becomes the task's fixed price.
                /// </summary>
                public const string FixedPrice = "BOY_32";
            }
        }

        /// <summary>
        /// Grids.
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// Allocated Employees.
            /// </summary>
            public struct AllocatedEmployees
            {
                /// <summary>The allocated employees grid.</summary>
                public const string AllocatedEmployeesGrid = "BOY_34";
            }

            /// <summary>
            /// Connected objects.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>The connected objects grid.</summary>
                public const string ConnectedObjectsGrid = "BOY_33";
            }

            /// <summary>
            /// Summary pane.
            /// </summary>
            public struct SummaryPane
            {
                /// <summary>The tasks summary grid.</summary>
                public const string Tasks = "BOY_35";
            }
        }

        /// <summary>
        /// Linked buttons.
        /// </summary>
        private struct LinkedButton
        {
            /// <summary>Item</summary>
            public const string Item = "BOY_64";
            /// <summary>Project</summary>
            public const string Project = "BOY_65";
            /// <summary>Profit Centre</summary>
            public const string ProfitCentre = "BOY_66";
        }

        /// <summary>
        /// Pane Levels.
        /// </summary>
        private struct PaneLevel
        {
            /// <summary>The base pane.</summary>
            public const int BasePane = 0;

            /// <summary>The general data pane.</summary>
            public const int GeneralData = 1;

            /// <summary>The connected objects pane</summary>
            public const int ConnectedObjects = 2;

            /// <summary>The allocated employees pane.</summary>
            public const int AllocatedEmployees = 3;

            /// <summary>The summary pane.</summary>
            public const int SummaryPane = 4;
        }

        /// <summary>
        /// Static text items.
        /// </summary>
        private struct StaticText
        {
            /// <summary>First welcome text.</summary>
            public const string WelcomeText1 = "BOY_1";
            /// <summary>Second welcome text.</summary>
            public const string WelcomeText2 = "BOY_2";
            /// <summary>Third welcome text.</summary>
            public const string WelcomeText3 = "BOY_3";

            /// <summary>
            /// Allocated employees pane.
            /// </summary>
            public struct AllocatedEmployees
            {
                /// <summary>The grid title.</summary>
                public const string GridTitle = "BOY_20";
            }

            /// <summary>
            /// Connected objects pane.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>The connected object type static text.</summary>
                public const string ConnectedObjectType = "BOY_19";
            }

            /// <summary>
            /// General data pane.
            /// </summary>
            public struct GeneralData
            {
                /// <summary>Name</summary>
                public const string Name = "BOY_4";
                /// <summary>Description</summary>
                public const string Description = "BOY_5";
                /// <summary>Budget hours</summary>
                public const string BudgetHours = "BOY_6";
                /// <summary>Start date</summary>
                public const string StartDate = "BOY_7";
                /// <summary>Expected billing date</summary>
                public const string ExpectedBillingDate = "BOY_8";
                /// <summary>Profit centre</summary>
                public const string ProfitCentre = "BOY_9";
                /// <summary>Project</summary>
                public const string Project = "BOY_10";
                /// <summary>Item</summary>
                public const string Item = "BOY_11";
                /// <summary>Task type</summary>
                public const string TaskType = "BOY_12";
                /// <summary>Internal remark</summary>
                public const string InternalRemark = "BOY_13";
                /// <summary>External remark</summary>
                public const string ExternalRemark = "BOY_14";
                /// <summary>
                /// Item id of the mandatory fields notice placed below the remarks.
                /// </summary>
                public const string Information = "BOY_15";
                /// <summary>
                /// Labels for billing type, invoicing format and fixed price. The billing type
                /// handler shows and hides the last two together with their fields.
                /// </summary>
                public const string BillingType = "BOY_16";
                public const string InvoicingFormatType = "BOY_17";
                public const string FixedPrice = "BOY_18";
            }

            /// <summary>
            /// Summary pane.
            /// </summary>
            public struct SummaryPane
            {
                /// <summary>The task grid title.</summary>
                public const string TaskGridTitle = "BOY_21";
            }
        }

        /// <summary>
        /// Pane one's user datasources.
        /// </summary>
        private struct UserDataSource
        {

            /// <summary>
            /// Connected objects.
            /// </summary>
            public struct ConnectedObjects
            {
                /// <summary>
                /// Data source behind the connected-object type combo. OpenForm sets it to "2", and
                /// SetConnectedObjectType and ValidateAndSummarizeTasks read it.
                /// </summary>
                public const string ConnectedObjectType = "BOY_63";
            }

            /// <summary>
            /// General data pane user data sources.
            /// </summary>
            public struct GeneralData
            {
                /// <summary>Name</summary>
                public const string Name = "BOY_48";
                /// <summary>Description</summary>
                public const string Description = "BOY_49";
                /// <summary>Budget hours</summary>
                public const string BudgetHours = "BOY_50";
                /// <summary>Start date</summary>
                public const string StartDate = "BOY_51";
                /// <summary>End date</summary>
                public const string EndDate = "BOY_52";
                /// <summary>Profit center</summary>
                public const string ProfitCentre = "BOY_53";
                /// <summary>Project</summary>
                public const string Project = "BOY_54";
                /// <summary>Item</summary>
                public const string Item = "BOY_55";
                /// <summary>Task type</summary>
                public const string TaskType = "BOY_56";
                /// <summary>Billable</summary>
                public const string Billable = "BOY_57";

                /// <summary>
                /// Billing type and invoice format type are short-number sources that
                /// ValidateAndSummarizeTasks casts to the BillingType and BillingFormatType enums.
                /// FixedPrice is a quantity source.
                /// </summary>
                public const string BillingType = "BOY_58";
                public const string InvoiceFormatType = "BOY_59";
                public const string FixedPrice = "BOY_60";
                /// <summary>Internal remark</summary>
                public const string InternalRemark = "BOY_61";
                /// <summary>External remark</summary>
                public const string ExternalRemark = "BOY_62";
            }
        }
        #endregion
    }
}
