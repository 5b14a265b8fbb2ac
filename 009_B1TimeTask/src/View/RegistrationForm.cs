/*
 * Drives a SAP Business One time-registration form. It builds the form layout once and opens the
 * form in one of three ways: empty, preset to a task and date, or loaded on a given record. It
 * then reacts to the form's menu, right-click, data and item events. Users who are not managers
 * are kept to their own employee's records: record navigation and find are rerouted through
 * registration lookups filtered by employee, and loaded records of other employees are skipped.
 * Customer and task choose-from-lists are narrowed to what the form's employee may use, and the
 * chosen task decides which billable and transport fields are shown. Adding an entry checks the
 * task and hours, may mark the entry approved, and refreshes the calling week sheet on a
 * background thread.
 */
using System;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Color = System.Drawing.Color;
using Task = B1TimeTask.Model.Task;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask.View
{
    /// <summary>
    /// Each event override calls the base handler first and then acts only when the event's form
    /// type equals FormType. There are three exceptions. The menu BOY_38_TIME_SHORT opens a form
    /// from any form. The auto-number call at the end of EventMenu runs for every menu event. The
    /// auto-number call at the end of EventItem runs for every item event.
    /// </summary>
    public class RegistrationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id that every handler compares against. DesignForm passes it both to
        /// B1Form.GetFromXml and to the B1Form constructor, so the stored layout and new forms
        /// share this id.
        /// </summary>
        public const string FormType = "BOY_38_TIMEREG";

        public RegistrationForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // This check sits before the form-type test, so the shortcut opens a new blank
            // registration whichever form raised the menu event.
            if (pVal.MenuUID == "BOY_38_TIME_SHORT" && pVal.BeforeAction)
            {
                OpenForm();
            }
            if (eventForm.TypeEx == FormType)
            {
                // Once either of these menus has finished (after action), MakeFormReadyForEntry
                // resets the form. It clears task, customer, comments and hours, sets the date to
                // today and sets the employee to the user's own.
                if (pVal.MenuUID == "1282" || pVal.MenuUID == "1281")
                {
                    if (pVal.BeforeAction == false)
                    {
                        MakeFormReadyForEntry(eventForm);
                    }
                }
                if (pVal.BeforeAction)
                {
                    // Both menu ids are added by AddRightClickMenuEntries, which offers only the
                    // one that fits the record's current approval state. The handlers run before
                    // action and call ApproveUnapproveTimeRegistration with true or false.
                    if (pVal.MenuUID == "BOY_38_APP_TR")
                    {
                        ApproveUnapproveTimeRegistration(eventForm, true);
                    }
                    else if (pVal.MenuUID == "BOY_38_REV_APP")
                    {
                        ApproveUnapproveTimeRegistration(eventForm, false);
                    }
                    else if (pVal.MenuUID == "1290") // First record
                    {
                        // SetNextNumber returns true only for non-managers, after it has done its
                        // own employee-filtered move. Cancelling the event then stops the standard
                        // move, so the form does not jump twice. For a manager it returns false,
                        // and the standard navigation runs unchanged. The same pattern applies to
                        // the last, next and previous menus below.
                        if (SetNextNumber(eventForm, MenuDirection.FirstDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1291") // Last record
                    {
                        if (SetNextNumber(eventForm, MenuDirection.LastDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1288") // Next record
                    {
                        if (SetNextNumber(eventForm, MenuDirection.NextDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1289") // Prev record
                    {
                        if (SetNextNumber(eventForm, MenuDirection.PreviousDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1283")
                    {
                        // Removal depends on U_BOY_INV in the bound table. An invoiced (closed)
                        // entry is always blocked with an error. Any other entry needs a
                        // confirmation, and answering no cancels the removal.
                        bool invoiced = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_INV");
                        if (invoiced == false)
                        {
                            if (Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisEntry) == false)
                            {
                                pVal.BubbleEvent = false;
                            }
                        }
                        else
                        {
                            pVal.BubbleEvent = false;
                            Notification.StatusbarError(Translation.YouCannotRemoveATimeRegistrationThatHaveBeenClosed);
                        }
                    }
                }
            }
            // Runs for every menu event on every form, outside the form-type test. "BOY_9" is the
            // same item id as EditText.CustomerName.
            pVal.SetupAutoNumberControl(eventForm, FormType, "BOY_9");
        }

        /// <summary>
        /// Resets the form after a successful add or after the two menus above. Billable hours is
        /// made visible again whatever task was selected before. A later task choice hides it
        /// through ShowHideRegistrationData when that task is not billable.
        /// </summary>
        private static void MakeFormReadyForEntry(B1Form eventForm)
        {
            eventForm.Title = Translation.TimeRegistration;
            ClearFields(eventForm);
            eventForm.EditTexts["BOY_13a"]
                .SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
            eventForm.EditTexts[EditText.BillableHours].Visible = true;
        }

        /// <summary>
        /// Moves the form to another registration of the employee in the form's employee field,
        /// using RegistrationController lookups. It returns true whenever the user is not a
        /// manager, even when nothing was loaded. For managers it does nothing and returns false,
        /// leaving navigation to the caller. Stay maps to the current DocEntry and therefore never
        /// loads anything, which is why EventFormData can call it on every load without starting a
        /// new load.
        /// </summary>
        private static bool SetNextNumber(B1Form eventForm, MenuDirection menuDirection)
        {
            // The filter uses whatever employee id the form holds at the time of the call. After a
            // data load, this is the loaded record's employee rather than necessarily the user's
            // own.
            var currentEmployee = eventForm.EditTexts["BOY_13a"].GetDataSourceValueAsInteger();
            var configuration = ConfigurationController.GetConfiguration();
            var managersString = configuration.Managers;
            // This manager test is repeated in EventFormData, the find handler and both OpenForm
            // overloads. A user counts as a manager only when the configured Managers string is
            // non-empty and UserController reports the current username as relevant for
            // ViewLockedInformation. An empty Managers string therefore makes nobody a manager.
            var isManager = string.IsNullOrEmpty(managersString) == false &&
                            Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username,
                                managersString, Shared.Model.UserSetting.ViewLockedInformation);
            if (isManager == false)
            {
                // Read before the switch because the next and previous lookups step relative to
                // the record now shown. The comparison below also needs it.
                var currentDocEntry = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;

                int newDocEntry;
                switch (menuDirection)
                {
                    case MenuDirection.FirstDataRecord:
                        newDocEntry = RegistrationController.GetFirstDocEntryForEmployee(currentEmployee);
                        break;
                    case MenuDirection.LastDataRecord:
                        newDocEntry = RegistrationController.GetLastDocEntryForEmployee(currentEmployee);
                        break;
                    case MenuDirection.NextDataRecord:
                        newDocEntry = RegistrationController.GetNextDataRecord(currentDocEntry, currentEmployee);
                        break;
                    case MenuDirection.PreviousDataRecord:
                        newDocEntry = RegistrationController.GetPreviousDataRecord(currentDocEntry, currentEmployee);
                        break;
                    case MenuDirection.Stay:
                        newDocEntry = currentDocEntry;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("menuDirection");
                }

                // When the lookup returns the current DocEntry, as Stay always does, nothing is
                // reloaded, and the method still returns true.
                if (newDocEntry != currentDocEntry)
                {
                    try
                    {
                        // The record is loaded through the form's own find. If the form is not
                        // already in find mode, menu 1281 is activated first. Then the DocEntry is
                        // typed and button "1" is clicked, so EventFormData runs for the new
                        // record. The form is frozen to hide intermediate redraws, and UnFreeze
                        // sits in finally so the form is not left frozen if any step throws.
                        eventForm.Freeze();
                        if (eventForm.Mode != BoFormMode.fm_FIND_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1281");
                        }

                        eventForm.EditTexts[EditText.DocEntry].ValueAsInteger = newDocEntry;
                        eventForm.Buttons["1"].Click();
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                    // Stores the DocEntry read back from the field after the find, not
                    // newDocEntry, so it records what actually got loaded.
                    eventForm.UserDatasources[UserDatasource.LastLoadedDocEntry].ValueAsInteger = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
                  
                    // Focus goes to the hours field so the user can edit the loaded entry right
                    // away.
                    eventForm.EditTexts[EditText.Hours].Focus();
                }
                return true;
            }
            return false;
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                // Adds or removes the approve and revert-approval menu entries on each right-click
                // on this form type.
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        /// <summary>
        /// After a successful load, decides whether the user may work on the record. Access is
        /// allowed in three cases: the record's employee is the user's own, the user is a manager,
        /// or the configuration lets task owners see all registrations and the user owns the task.
        /// Allowed records that are open get all fields enabled; closed ones get them disabled.
        /// Either way, the customer and task names are filled in. Any other record is skipped by
        /// moving to the next registration of the employee in the form.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.FormTypeEx == RegistrationForm.FormType)
            {
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    var currentEmployee = eventForm.EditTexts["BOY_13a"].ValueAsInteger;
                    var configuration = ConfigurationController.GetConfiguration();
                    var managersString = configuration.Managers;
                    var isManager = string.IsNullOrEmpty(managersString) == false &&
                                    Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username,
                                        managersString, Shared.Model.UserSetting.ViewLockedInformation);
                    // Closed means the invoiced field (EditText.IsInvoiced, item "BOY_13b") holds
                    // "Y". Any other value counts as open.
                    var isClosed = eventForm.EditTexts["BOY_13b"].ValueAsString == "Y";
                    var taskId = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
                    var task = TaskController.GetTaskByDocEntry(taskId);
                    var userCurrentEmployee = EmployeeController.CurrentEmployee.Id;
                    // Because || and && short-circuit, task.Owner is read only when the record is
                    // neither the user's own nor the user a manager, and
                    // OwnerCanSeeAllRegistrationsForTask is set.
                    if(currentEmployee == userCurrentEmployee || isManager || (configuration.OwnerCanSeeAllRegistrationsForTask &&
                        task.Owner.Id == userCurrentEmployee))
                    {
                        if (isClosed == false)
                        {
                            SetFieldsEnabledStatus(eventForm, true);

                            // Stay never loads anything. It is called only for the side effect of
                            // the manager test and an unchanged DocEntry.
                            SetNextNumber(eventForm, MenuDirection.Stay);
                        }
                        else
                        {
                            SetFieldsEnabledStatus(eventForm, false);
                        }
                        SetTaskRelatedFields(eventForm);
                    }
                    else
                    {
                        // This branch is reached only for non-managers, so SetNextNumber does move
                        // here. Fields are enabled first so the form is editable on whichever
                        // record is loaded next.
                        SetFieldsEnabledStatus(eventForm, true);
                        SetNextNumber(eventForm, MenuDirection.NextDataRecord);
                    }
                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
                    // With no task on the record (0), the billable and transport visibility from
                    // before the load is kept.
                    if (taskDocEntry != 0)
                    {
                        ShowHideRegistrationData(eventForm, taskDocEntry);
                    }
                    // Title rules: approved and closed gives "(Closed)", approved and open gives
                    // "(Approved)", unapproved and closed gives "(Closed)", and unapproved and
                    // open gives the plain title. Closed therefore always wins over approved.
                    var approved = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_APP_EMP");
                    if (approved)
                    {
                        eventForm.Title = string.Format("{0} ({1})", Translation.TimeRegistration, isClosed ? Translation.Closed : Translation.Approved);
                    }
                    else
                    {
                        eventForm.Title = isClosed
                            ? string.Format("{0} ({1})", Translation.TimeRegistration, Translation.Closed)
                            : Translation.TimeRegistration;
                    }
                }
                else if (pVal.IsDataAdd() && pVal.BeforeAction)
                {
                    // Just before an add, an entry whose employee field is empty (0) is given the
                    // user's own employee. This way the row is not stored without one.
                    var employeeFK = eventForm.EditTexts["BOY_13a"];
                    if (employeeFK.GetDataSourceValueAsInteger() == 0)
                    {
                        employeeFK.SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
                    }
                }
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // At most one branch below runs per event, checked in the order written. The four
            // choose-from-list checks are therefore tested before the button, validate and focus
            // checks.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Choosing from any of the four lists changes fields from code. A saved, unchanged
                // record in OK mode is then switched to update mode so the change can be saved.
                if (pVal.IsChooseFromList(EditText.CustomerCode, ChooseFromList.CustomerId))
                {
                    ChooseBusinessPartner(pVal, eventForm);
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.TaskDocEntry, ChooseFromList.TaskId))
                {
                    HandleTaskSelected(pVal, eventForm);
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.TaskName, ChooseFromList.TaskName))
                {
                    HandleTaskSelected(pVal, eventForm);
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.CustomerName, ChooseFromList.CustomerName))
                {
                    ChooseBusinessPartner(pVal, eventForm);
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }

                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    // Runs in the before phase of an update. The calling week sheet refresh is
                    // therefore started before the form's update is carried out.
                    UpdateCallingForm(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                {
                    // Adding needs a task with DocEntry above zero; otherwise an error is shown
                    // and the add is cancelled. For tasks whose connected object type is not "17",
                    // hours must also be above zero. For example, 0 or -1 cancels with an error,
                    // while 0.25 passes.
                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].GetDataSourceValueAsInteger();
                    if (taskDocEntry > 0)
                    {
                        var task = TaskController.GetTaskByDocEntry(taskDocEntry);
                        var date =
                            eventForm.EditTexts[EditText.Date].GetDataSourceValueAsDateTime();
                      
                        if(task.ConnectedObject.ConnectedObjectType != "17")
                        {
                            var hours = eventForm.EditTexts[EditText.Hours].GetDataSourceValueAsDouble();
                            if(hours <= 0)
                            {
                                Notification.StatusbarError(Translation.HoursMustBeGreaterThanZero);
                                pVal.BubbleEvent = false;
                            }
                        }
                        // Handle automatical approval
                        if (pVal.BubbleEvent)
                        {
                            // Approval is handled only when validation passed. With
                            // AutomaticalApproval configured, U_BOY_APP_EMP is set to true without
                            // asking. Otherwise the user is prompted only if the day is already
                            // approved for this employee and date. Yes approves, No just warns,
                            // and Cancel aborts the add and returns at once, so UpdateCallingForm
                            // is not reached. If the day is not approved, nothing is set.
                            var ds = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"];
                            var config = ConfigurationController.GetConfiguration();
                            if (config.AutomaticalApproval)
                            {
                                ds.SetValue("U_BOY_APP_EMP", true);
                            }
                            else
                            {
                                // Uses the employee field's value and the date read above from the
                                // date field's datasource.
                                var dayStatus = ApprovalController.IsDayApproved(eventForm.EditTexts[EditText.EmployeeId].ValueAsInteger, date);
                               
                                if (dayStatus.Approved)
                                {
                                    var result =
                                        Notification.Prompt(
                                            Translation
                                                .TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved,
                                            SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel, MessageBoxButton.Button1);
                                    switch (result)
                                    {
                                        case MessageBoxButton.Button1:
                                            ds.SetValue("U_BOY_APP_EMP", true);
                                            Notification.StatusbarWarning(Translation.EntryAutomaticallyApproved);
                                            break;
                                        case MessageBoxButton.Button2:
                                            Notification.StatusbarWarning(
                                                Translation
                                                    .EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater);
                                            break;
                                        case MessageBoxButton.Button3:
                                            pVal.BubbleEvent = false;
                                            return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.NoTaskHasBeenSelected);
                        pVal.BubbleEvent = false;
                    }
                    // The calling week sheet is refreshed only when no check above cancelled the
                    // add.
                    if (pVal.BubbleEvent)
                    {
                        UpdateCallingForm(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(LinkedButton.Task))
                {
                    // The task link button opens TaskForm on the task DocEntry currently in the
                    // field. With no task the value is 0.
                    var docEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
                    TaskForm.OpenForm(docEntry);
                }
                else if (pVal.IsValidate(EditText.Hours) && pVal.ItemChanged)
                {
                  // The hours, transport unit and transport time validations act only when the
                  // value really changed. Each one can copy the new value into its billable
                  // counterpart.
                  HandleHoursChanged(eventForm);
                }
                else if (pVal.IsValidate(EditText.TransportUnit) && pVal.ItemChanged)
                {
                  HandleTranportUnitChanged(eventForm);
                }
                else if (pVal.IsValidate(EditText.TransportTime) && pVal.ItemChanged)
                {
                    HandleTransportTimeChanged(eventForm);
                }

                else if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && pVal.ItemUID == EditText.Date)
                {
                    // Remembers the date as it was when the field got focus, so the validate
                    // branch below can restore it.
                    var date = eventForm.EditTexts[EditText.Date].GetDataSourceValueAsDateTime();
                 
                    eventForm.UserDatasources[UserDatasource.DateOld].ValueAsDateTime = date;
                }
                else if (pVal.IsValidate(EditText.Date))
                {
                    // If the user has cleared the date, ValueAsDateTime gives DateTime.MinValue,
                    // and the remembered value from DateOld is written back. A registration
                    // therefore cannot be left without a date this way.
                    var date = eventForm.EditTexts[EditText.Date].ValueAsDateTime;
                    if (date == DateTime.MinValue)
                    {
                        var dateOld = eventForm.UserDatasources[UserDatasource.DateOld].ValueAsDateTime;
                        eventForm.EditTexts[EditText.Date].SetDatasourceValue(dateOld);
                    }
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ActionSuccess))
                {
                    // After a successful add, the form is reset for the next entry and the cursor
                    // is placed in the customer name field.
                    MakeFormReadyForEntry(eventForm);
                    eventForm.EditTexts[EditText.CustomerName].Click();
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_FIND_MODE, EventState.Before))
                {
                    // For non-managers with a non-empty search term, the term is looked up among
                    // the user's own registrations, with '*' replaced by '%'. With no match, the
                    // search is repeated with "%" for all of that employee's registrations. With
                    // more than one result, the chooser opens with this form's UniqueID and type,
                    // and the standard find is cancelled. Zero or one result, an empty term, or a
                    // manager leave the standard find to run.
                    var docEntry = eventForm.EditTexts[EditText.DocEntry].ValueAsString;
                    if (string.IsNullOrEmpty(docEntry) == false)
                    {
                        var configuration = ConfigurationController.GetConfiguration();
                        var managersString = configuration.Managers;
                        var isManager = string.IsNullOrEmpty(managersString) == false &&
                                        Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username,
                                            managersString, Shared.Model.UserSetting.ViewLockedInformation);
                        if (isManager ==
                            false)
                        {
                            var docEntries =
                                RegistrationController.SearchForTimeRegistrations(docEntry.Replace('*', '%'),
                                    EmployeeController.CurrentEmployee.Id);
                            if (docEntries.Count == 0)
                            {
                                docEntries =
                                    RegistrationController.SearchForTimeRegistrations("%", EmployeeController.CurrentEmployee.Id);
                            }
                            if (docEntries.Count > 1)
                            {
                                RegistrationChooserForm.OpenForm(docEntries, 0, DateTime.MinValue, eventForm.UniqueID, eventForm.TypeEx);
                                pVal.BubbleEvent = false;
                            }
                        }
                    }
                }
                else
                {
                    // Focus on any customer or task field re-narrows both sets of
                    // choose-from-lists. They then follow the current employee and the selected
                    // customer.
                    if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && pVal.ActionSuccess &&
                        (pVal.ItemUID == EditText.CustomerCode || pVal.ItemUID == EditText.CustomerName ||
                         pVal.ItemUID == EditText.TaskDocEntry || pVal.ItemUID == EditText.TaskName))
                    {
                        SetValidBusinessPartners(eventForm);
                        SetValidTasks(eventForm);
                    }
                    else if (pVal.IsComboSelect(ComboBox.LogAs))
                    {
                        ChooseANewLogAs(eventForm);
                    }
                }
            }
            // Runs for every item event on every form, outside the form-type test.
            // EditText.CustomerName is "BOY_9", the same id passed in EventMenu and OpenForm.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.CustomerName);
        }

        /// <summary>
        /// After a new employee is picked in the log-as combo, a selected task is kept only if
        /// GetTaskIds returns it for that employee and the current customer code. Otherwise the
        /// customer, task name and task DocEntry are cleared with a warning. For example, if the
        /// new employee's tasks are {4, 9}, task 7 is cleared and task 9 is kept. With no task
        /// selected (0), nothing is checked. An empty task list makes All return true, so any
        /// selected task is cleared.
        /// </summary>
        private void ChooseANewLogAs(B1Form eventForm)
        {
            var currentEmployeeId = eventForm.ComboBoxes[ComboBox.LogAs].Selected.ValueAsInteger;
            var selectedTask = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
            if (selectedTask != 0)
            {
                var currentCustomerId = eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString;
                var availableTasks =
                    TaskController.GetTaskIds(currentEmployeeId, currentCustomerId);
                if (availableTasks.All(x => x != selectedTask))
                {
                    Notification.StatusbarWarning(Translation.SelectedEmployeeDoesNotHaveAccessToSelectedTaskSoItIsTakenAway);
                    eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString = string.Empty;
                    eventForm.UserDatasources[UserDatasource.CardName].ValueAsString = string.Empty;
                    eventForm.UserDatasources[UserDatasource.TaskName].ValueAsString = string.Empty;
                    eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(string.Empty);
                }
            }
        }

        /// <summary>
        /// The calling form id is read from "BOY_25a", which is UserDatasource.CallingFormId, set
        /// by OpenForm. When it is empty, as when opened through the menu shortcut, nothing
        /// happens. Otherwise that form is fetched and WeekSheetForm.Refresh runs on a new thread.
        /// This method returns without waiting for it.
        /// </summary>
        private static void UpdateCallingForm(B1Form eventForm)
        {
            var callingFormId = eventForm.UserDatasources["BOY_25a"].ValueAsString;
            if (string.IsNullOrEmpty(callingFormId) == false)
            {
                var weekSheet = B1Form.GetForm(callingFormId);
                System.Threading.ThreadStart DoWork = () => WeekSheetForm.Refresh(weekSheet);

                var backgroundWorker = new System.Threading.Thread(DoWork);
                backgroundWorker.Start();
            }
        }

        /// <summary>
        /// Writes the approval status through ApprovalController. It then requeries the bound table
        /// for this DocEntry, so the form's U_BOY_APP_EMP matches what was stored before Update
        /// redraws. The title here ignores the closed state, since the right-click menu offers
        /// these actions only for entries that are not invoiced.
        /// </summary>
        private static void ApproveUnapproveTimeRegistration(B1Form eventForm, bool status)
        {
            var docEntry = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
            ApprovalController.ApproveTimeRegistration(docEntry, status);
            eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].Query(new B1Conditions("DocEntry", docEntry.ToString()));
            eventForm.Title = status ? string.Format("{0} ({1})", Translation.TimeRegistration, Translation.Approved) : Translation.TimeRegistration;
            eventForm.Update();
        }
        /// <summary>
        /// Turns all fourteen data fields on or off together. The DocEntry field, the invoiced
        /// field and the log-as combo are not touched.
        /// </summary>
        private static void SetFieldsEnabledStatus(B1Form eventForm, bool status)
        {
            // deselect the close box (invoiced), before enabling or disabling the form
            eventForm.EditTexts[EditText.IsInvoiced].Click();
            eventForm.EditTexts[EditText.CustomerCode].Enabled = status;
            eventForm.EditTexts[EditText.CustomerName].Enabled = status;
            eventForm.EditTexts[EditText.Date].Enabled = status;
            eventForm.EditTexts[EditText.EmployeeId].Enabled = status;
            eventForm.EditTexts[EditText.Hours].Enabled = status;
            eventForm.EditTexts[EditText.BillableHours].Enabled = status;
            eventForm.EditTexts[EditText.TaskDocEntry].Enabled = status;
            eventForm.EditTexts[EditText.TaskName].Enabled = status;
            eventForm.EditTexts[TextArea.ExternalComment].Enabled = status;
            eventForm.EditTexts[TextArea.InternalComment].Enabled = status;
            eventForm.EditTexts[EditText.TransportTime].Enabled = status;
            eventForm.EditTexts[EditText.TransportUnit].Enabled = status;
            eventForm.EditTexts[EditText.BillableTransportTime].Enabled = status;
            eventForm.EditTexts[EditText.BillableTransportUnit].Enabled = status;
        }

        /// <summary>
        /// Prefills billable hours from used hours only while billable hours is shown and still
        /// zero, so a hand-entered billable value is never overwritten. For example, hours 3.5 with
        /// billable 0 sets billable to 3.5. Later changing hours to 4 leaves billable at 3.5.
        /// </summary>
        private static void HandleHoursChanged(B1Form eventForm)
        {
            var editText = eventForm.EditTexts[EditText.BillableHours];
            if (editText.Visible)
            {
                var billableHours = editText.GetDataSourceValueAsDouble();
                if (billableHours == 0)
                {
                    var newHours = eventForm.EditTexts[EditText.Hours].GetDataSourceValueAsDouble();
                    editText.SetDatasourceValue(newHours);
                }
            }
        }
        /// <summary>
        /// Same rule as HandleHoursChanged, but for the billable transport unit. It copies only
        /// while that field is visible and still zero.
        /// </summary>
        private static void HandleTranportUnitChanged(B1Form eventForm)
        {
            var editText = eventForm.EditTexts[EditText.BillableTransportUnit];
            if (editText.Visible)
            {
                var billableHours = editText.GetDataSourceValueAsDouble();
                if (billableHours == 0)
                {
                    var newHours = eventForm.EditTexts[EditText.TransportUnit].GetDataSourceValueAsDouble();
                    editText.SetDatasourceValue(newHours);
                }
            }
        }

        /// <summary>
        /// Same rule for billable transport time, which takes the transport time value only while
        /// it is visible and zero.
        /// </summary>
        private static void HandleTransportTimeChanged(B1Form eventForm)
        {
            var editText = eventForm.EditTexts[EditText.BillableTransportTime];
            if (editText.Visible)
            {
                var billableHours = editText.GetDataSourceValueAsDouble();
                if (billableHours == 0)
                {
                    var newHours = eventForm.EditTexts[EditText.TransportTime].GetDataSourceValueAsDouble();
                    editText.SetDatasourceValue(newHours);
                }
            }
        }

        /// <summary>
        /// Takes CardCode and CardName from the first selected row (index 0) into the user
        /// datasources behind the customer fields. The task DocEntry and task name are cleared
        /// because a task chosen earlier may belong to another customer. SetValidTasks narrows
        /// tasks to the new code when a task field next gets focus.
        /// </summary>
        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var cardName = pVal.SelectedObjects.GetValueAsString("CardName", 0);
            eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(string.Empty);
            eventForm.EditTexts[EditText.TaskName].SetDatasourceValue(string.Empty);
            eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString = cardCode;
            eventForm.UserDatasources[UserDatasource.CardName].ValueAsString = cardName;
        }

        /// <summary>
        /// Resets task, customer, both comments and hours to empty or 0, and sets the date to
        /// today. The transport fields, billable fields and employee are not touched here.
        /// </summary>
        private static void ClearFields(B1Form form)
        {
            form.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(string.Empty);
            form.EditTexts[EditText.TaskName].SetDatasourceValue(string.Empty);
            form.EditTexts[EditText.CustomerCode].SetDatasourceValue(string.Empty);
            form.EditTexts[EditText.CustomerName].SetDatasourceValue(string.Empty);
            form.EditTexts[TextArea.ExternalComment].SetDatasourceValue(string.Empty);
            form.EditTexts[TextArea.InternalComment].SetDatasourceValue(string.Empty);
            form.EditTexts[EditText.Hours].SetDatasourceValue(0);
            form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);
        }

        /// <summary>
        /// The chosen task's name and DocEntry are written first, because PrepareBpAndTaskData
        /// reads the DocEntry back from the field. The customer of the task then replaces whatever
        /// customer was shown, and the five entry fields are enabled.
        /// </summary>
        private static void HandleTaskSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            var taskName = pVal.SelectedObjects.GetValueAsString("U_BOY_NAME", 0);
            var taskDocEntry = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);
            eventForm.UserDatasources[UserDatasource.TaskName].ValueAsString = taskName;
            eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(taskDocEntry);

            ShowHideRegistrationData(eventForm, taskDocEntry);
            PrepareBpAndTaskData(eventForm);

            SetEnabledStatus(eventForm, true);
        }

        /// <summary>
        /// Sets field visibility from the task's settings. Billable hours shows unless the task is
        /// not billable. Transport unit and its label "BOY_30" show unless transport registration
        /// is No; its billable field shows only for YesAndIncludeInBilling. Transport time, its
        /// label "BOY_31" and its billable field follow the same rules. For example, a not-billable
        /// task with transport YesAndIncludeInBilling and transport time No shows the transport
        /// unit, its billable field and the "BOY_29" billable header, and hides the hours-billable
        /// and transport-time fields.
        /// </summary>
        private static void ShowHideRegistrationData(B1Form eventForm, int taskDocEntry)
        {
            var task = TaskController.GetTaskByDocEntry(taskDocEntry);
            var billableHoursVisible = task.BillingType != BillingType.NotBillable;
            eventForm.EditTexts[EditText.BillableHours].Visible = billableHoursVisible;

            var transportUnitVisible = task.TransportRegistration != TransportRegistration.No;
            eventForm.EditTexts[EditText.TransportUnit].Visible = transportUnitVisible;
            eventForm.StaticTexts["BOY_30"].Visible = transportUnitVisible;

            var transportUnitBillableVisible = task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling;
            eventForm.EditTexts[EditText.BillableTransportUnit].Visible = transportUnitBillableVisible;

            var transportTimeVisible = task.TransportTimeRegistration != TransportTimeRegistration.No;
            eventForm.EditTexts[EditText.TransportTime].Visible = transportTimeVisible;
            eventForm.StaticTexts["BOY_31"].Visible = transportTimeVisible;

            var transportTimeBillableVisible =
                task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling;
            eventForm.EditTexts[EditText.BillableTransportTime].Visible = transportTimeBillableVisible;
           
            // The shared billable column header stays visible while at least one billable field is
            // shown.
            eventForm.StaticTexts["BOY_29"].Visible = transportUnitBillableVisible || transportTimeBillableVisible ||
                                   billableHoursVisible;
        }

        /// <summary>
        /// Fills customer name, customer code and task name from the task whose DocEntry is in the
        /// field. These edit texts are bound to the CardName, CardCode and TaskName user
        /// datasources. Billable hours visibility is set by the same rule ShowHideRegistrationData
        /// uses.
        /// </summary>
        private static void PrepareBpAndTaskData(B1Form eventForm)
        {
            var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
            var task = TaskController.GetTaskByDocEntry(taskDocEntry);
            eventForm.EditTexts[EditText.CustomerName].SetDatasourceValue(task.ConnectedObject.CardName);
            eventForm.EditTexts[EditText.CustomerCode].SetDatasourceValue(task.ConnectedObject.CardCode);
            eventForm.EditTexts[EditText.TaskName].SetDatasourceValue(task.Name);
            var hoursDisplayed = task.BillingType != BillingType.NotBillable;
            eventForm.EditTexts[EditText.BillableHours].Visible = hoursDisplayed;
        }

        /// <summary>
        /// Opens a blank form with no calling form, so UpdateCallingForm does nothing for it.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(0, string.Empty);
        }

        /// <summary>
        /// Limits both customer lists to card codes used in tasks for the employee stored in
        /// U_BOY_EMPFK. If the date field is empty, it is first set to today. When no card codes
        /// come back, an empty CardCode condition replaces the previous one and an error reports
        /// that no tasks exist.
        /// </summary>
        private static void SetValidBusinessPartners(B1Form form)
        {
            var customers = form.ChooseFromLists[ChooseFromList.CustomerId];
            var cusomerNames = form.ChooseFromLists[ChooseFromList.CustomerName];

            var employeeFK = form.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsInteger("U_BOY_EMPFK");
            
            
            var date = form.EditTexts[EditText.Date].ValueAsDateTime;
            if (date == DateTime.MinValue)
            {
                form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);
            }
            var cardCodes = TaskController.GetCardCodesUsedInTasks(employeeFK);
            if (cardCodes.Count > 0)
            {
                var conditions = new B1Conditions("CardCode", cardCodes);
                customers.SetConditions(conditions);
                cusomerNames.SetConditions(conditions);
            }
            else
            {
                var conditions = new B1Conditions("CardCode", "");
                customers.SetConditions(conditions);
                cusomerNames.SetConditions(conditions);
                Notification.StatusbarError(LRF.Translation.NoTasksHaveBeenCreated);
            }
        }

        /// <summary>
        /// Limits both task lists to the DocEntries GetTaskIds returns for the stored employee and
        /// the selected customer code. With none, a DocEntry "0" condition is applied, the task
        /// DocEntry and name fields are cleared, and an error is shown.
        /// </summary>
        private static void SetValidTasks(B1Form form)
        {
            var chooseFormListDocEntry = form.ChooseFromLists[ChooseFromList.TaskId];
            var chooseFormListName = form.ChooseFromLists[ChooseFromList.TaskName];
            
          
            var employeeFK =
                form.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsInteger("U_BOY_EMPFK");
            var selectedCustomerId = form.UserDatasources[UserDatasource.CardCode].ValueAsString;
            var validIds =
                TaskController.GetTaskIds(employeeFK, selectedCustomerId);
            if (validIds.Count > 0)
            {
                var conditions = new B1Conditions("DocEntry", validIds);
                chooseFormListDocEntry.SetConditions(conditions);
                chooseFormListName.SetConditions(conditions);
            }
            else
            {
                var configurations = new B1Conditions("DocEntry", "0");
                chooseFormListDocEntry.SetConditions(configurations);
                chooseFormListName.SetConditions(configurations);

             
                var docEntry = form.EditTexts[EditText.TaskDocEntry];
                var taskName = form.EditTexts[EditText.TaskName];
                docEntry.SetDatasourceValue(string.Empty);
                taskName.SetDatasourceValue(string.Empty);

                Notification.StatusbarError(LRF.Translation.NoTasksFoundForCustomer);
            }
        }

        private static void SetTaskRelatedFields(B1Form form)
        {
            var taskDocEntry = form.EditTexts[EditText.TaskDocEntry].GetDataSourceValueAsInteger();
            // Only a positive task DocEntry is looked up. With no task, the three user datasources
            // keep their current values.
            if (taskDocEntry > 0)
            {
                var task = TaskController.GetTaskByDocEntry(taskDocEntry);
                form.UserDatasources[UserDatasource.TaskName].ValueAsString = task.Name;
                // We get the customer-id from the task in case this is opened through the trees where we only know his name
                form.UserDatasources[UserDatasource.CardCode].ValueAsString = task.ConnectedObject.CardCode;
                form.UserDatasources[UserDatasource.CardName].ValueAsString = task.ConnectedObject.CardName;
            }
        }

        /// <summary>
        /// Enables only hours, billable hours, both comments and date. This is a subset of
        /// SetFieldsEnabledStatus, used after a task is chosen.
        /// </summary>
        private static void SetEnabledStatus(B1Form eventForm, bool enabled)
        {
            eventForm.EditTexts[EditText.Hours].Enabled = enabled;
            eventForm.EditTexts[EditText.BillableHours].Enabled = enabled;
            eventForm.EditTexts[TextArea.InternalComment].Enabled = enabled;
            eventForm.EditTexts[TextArea.ExternalComment].Enabled = enabled;
            eventForm.EditTexts[EditText.Date].Enabled = enabled;
        }

        /// <summary>
        /// When GetFromXml returns a form, it is used as is. Otherwise the whole layout is built in
        /// code and saved with SaveToXML before it is returned. Either way, the caller receives an
        /// empty form still to be filled.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.TimeRegistration, FormType, BoFormBorderStyle.fbs_Sizable, 300, 315, "BOY_38_TIME_REG", true);
                // These user datasources hold unbound values: the date before editing, the
                // customer code (15 characters) and name, the calling form id (20 characters), the
                // task name and the last loaded DocEntry.
                form.UserDatasources.Add(UserDatasource.DateOld, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasource.CardCode, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDatasource.CardName, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasource.CallingFormId, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDatasource.TaskName, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasource.LastLoadedDocEntry, BoDataType.dt_LONG_NUMBER);
                form.ChooseFromLists.Add(ChooseFromList.CustomerName, "2", false);
                form.ChooseFromLists.Add(ChooseFromList.CustomerId, "2");
                form.ChooseFromLists.Add(ChooseFromList.TaskId, "BOY_38_TASK", false);
                form.ChooseFromLists.Add(ChooseFromList.TaskName, "BOY_38_TASK", false);
                // Customer code and task DocEntry boxes are (int)(100 * 0.49) = 49 wide, next to
                // 100-wide name boxes placed to their right.
                const int TextColWidth = 100;
                const int UsedAndBillableWidth = 72;
                const int LogAsWidth = 35;
                var documentNumber = form.StaticTexts.Add(StaticText.DocEntry, SboTranslation.Number, TextColWidth);
                var customer = form.StaticTexts.Add(StaticText.Customer, SboTranslation.Customer,
                                                    TextColWidth);
                var task = form.StaticTexts.Add(StaticText.Task, Translation.Task, TextColWidth);
                var date = form.StaticTexts.Add(StaticText.Date, SboTranslation.Date, TextColWidth);
                var hoursRegistered = form.StaticTexts.Add(StaticText.Hours, Translation.Hours, TextColWidth);
                var staticTransportUnit = form.StaticTexts.Add(StaticText.TransportUnit,
                                                                     Translation.TransportationUnit,
                                                                     TextColWidth);
                // Transport labels and most billable and transport fields start hidden.
                // ShowHideRegistrationData later shows them per task.
                staticTransportUnit.Visible = false;
                var staticTransportTime = form.StaticTexts.Add(StaticText.TransportTime,
                                                                     Translation.TransportationTime,
                                                                     TextColWidth);
                staticTransportTime.Visible = false;
                var internalComment = form.StaticTexts.Add(StaticText.InternalComment, Translation.InternalRemark,
                                                           TextColWidth);
                var externalComment = form.StaticTexts.Add(StaticText.ExternalComment, Translation.ExternalRemark,
                                                           TextColWidth);
                var used = form.StaticTexts.Add(StaticText.Used, Translation.Used, UsedAndBillableWidth);
                var billable = form.StaticTexts.Add(StaticText.Billable, Translation.Billable, UsedAndBillableWidth);
                billable.Visible = false;
                var logAs = form.StaticTexts.Add(StaticText.LogAs, Translation.LogAs, LogAsWidth);

                var documentNumberText = form.EditTexts.Add(EditText.DocEntry, Translation.RegistrationNumber, "@BOY_38_TIMEREG_EX", "DocNum", 150);
                var customerCode = form.EditTexts.Add(EditText.CustomerCode, SboTranslation.BpCode, UserDatasource.CardCode,
                                                      (int) (TextColWidth*0.49));
                customerCode.SetChooseFromList(ChooseFromList.CustomerId, "CardCode");
                var customerName = form.EditTexts.Add(EditText.CustomerName, SboTranslation.Customer, UserDatasource.CardName, TextColWidth);
                customerName.SetChooseFromList(ChooseFromList.CustomerName, "CardName");
                var taskDocEntry = form.EditTexts.Add(EditText.TaskDocEntry, Translation.Task, "@BOY_38_TIMEREG_EX", "U_BOY_TASKFK",
                                                      (int) (TextColWidth*0.49));
                taskDocEntry.SetChooseFromList(ChooseFromList.TaskId, "DocEntry");
                var taskName = form.EditTexts.Add(EditText.TaskName, Translation.Task, UserDatasource.TaskName, TextColWidth);
                taskName.SetChooseFromList(ChooseFromList.TaskName, "U_BOY_NAME");
                var registrationDate = form.EditTexts.Add(EditText.Date, SboTranslation.Date, "@BOY_38_TIMEREG_EX", "U_BOY_DT", 150);
                var hours = form.EditTexts.Add(EditText.Hours, Translation.Hours, "@BOY_38_TIMEREG_EX",
                                               "U_BOY_HOURS", UsedAndBillableWidth);
                hours.RightJustified = true;
                var billableHours = form.EditTexts.Add(EditText.BillableHours, Translation.HoursToBeBilled,
                                                       "@BOY_38_TIMEREG_EX", "U_BOY_INV_HOURS",
                                                       UsedAndBillableWidth);
                billableHours.RightJustified = true;
                billableHours.Visible = false;
                var transportUnit = form.EditTexts.Add(EditText.TransportUnit, Translation.TransportationUnit,
                                                       "@BOY_38_TIMEREG_EX", "U_BOY_TRANS", UsedAndBillableWidth);
                transportUnit.RightJustified = true;
                transportUnit.Visible = false;
                var transportTime = form.EditTexts.Add(EditText.TransportTime, Translation.TransportationTime,
                                                       "@BOY_38_TIMEREG_EX", "U_BOY_TRANSTIME", UsedAndBillableWidth);
                transportTime.RightJustified = true;
                transportTime.Visible = false;
                var billableTransportUnit = form.EditTexts.Add(EditText.BillableTransportUnit, Translation.BillableTransportationUnit,
                                                      "@BOY_38_TIMEREG_EX", "U_BOY_BTRANS", UsedAndBillableWidth);
                billableTransportUnit.RightJustified = true;
                billableTransportUnit.Visible = false;
                var billableTransportTime = form.EditTexts.Add(EditText.BillableTransportTime, Translation.BillableTransportationTime,
                                                      "@BOY_38_TIMEREG_EX", "U_BOY_BTRANSTIME", UsedAndBillableWidth);
                billableTransportTime.RightJustified = true;
                billableTransportTime.Visible = false;
                // The hidden employee field and the log-as combo are both bound to U_BOY_EMPFK.
                // Picking in the combo therefore changes the same stored employee that the code
                // writes through item "BOY_13a".
                var employeeId = form.EditTexts.Add(EditText.EmployeeId, "Employee id", "@BOY_38_TIMEREG_EX", "U_BOY_EMPFK");
                employeeId.Visible = false;
                var isInvoiced = form.EditTexts.Add(EditText.IsInvoiced, "Is invoiced", "@BOY_38_TIMEREG_EX", "U_BOY_INV", 5);
                var externalComments = form.EditTexts.AddTextArea(TextArea.ExternalComment, Translation.ExternalRemark, "@BOY_38_TIMEREG_EX", "U_BOY_EXTCOM_EX", 150, 50, true);
                var internalComments = form.EditTexts.AddTextArea(TextArea.InternalComment, Translation.InternalRemark, "@BOY_38_TIMEREG_EX", "U_BOY_INTCOM_EX", 150, 50, true);
                var employees = form.ComboBoxes.Add(ComboBox.LogAs, true, "@BOY_38_TIMEREG_EX", "U_BOY_EMPFK", 90);

                form.LinkedButtons.Add(LinkedButton.BusinessPartner, EditText.CustomerCode, BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.Task, EditText.TaskDocEntry, BoLinkedObject.lf_None);

                documentNumber.Move(5, 5);
                isInvoiced.Left -= 10;
                const int col1 = 15;
                const int col2 = 40;
                // Places the number, customer, task, date and hours label/field pairs first. The
                // PlaceBelow and PlaceRightTo calls after it position the header, billable,
                // transport and name items relative to them.
                form.PlaceItems(2, true, documentNumber, documentNumberText, customer, customerCode, task, taskDocEntry,
                    date, registrationDate, hoursRegistered, hours);
                used.PlaceBelow(registrationDate);
                billable.PlaceRightTo(used, 5);
                hoursRegistered.PlaceBelow(date, 15);
                hours.PlaceRightTo(hoursRegistered);
                billableHours.PlaceRightTo(hours, 5);

                staticTransportUnit.PlaceBelow(hoursRegistered);
                transportUnit.PlaceRightTo(staticTransportUnit);
                billableTransportUnit.PlaceRightTo(transportUnit, 5);

                staticTransportTime.PlaceBelow(staticTransportUnit);
                transportTime.PlaceRightTo(staticTransportTime);
                billableTransportTime.PlaceRightTo(transportTime, 5);

                customerName.PlaceRightTo(customerCode, 1);
                taskName.PlaceRightTo(taskDocEntry, 1);
                externalComment.PlaceBelow(staticTransportTime, 5);
                // Comments are laid out below the transport time row, starting from the offset of
                // its label.
                form.PlaceItems(2, false, col1, col2, externalComment, externalComments, internalComment, internalComments);
                customerCode.LinkToLinkButton(LinkedButton.BusinessPartner);
                taskDocEntry.LinkToLinkButton(LinkedButton.Task);
                logAs.PlaceRightTo("2", 5);
                employees.PlaceRightTo(logAs, 5);
                form.SetTabOrder(new[]
                {
                    EditText.CustomerCode, EditText.CustomerName, EditText.TaskDocEntry, EditText.TaskName,
                    EditText.Date, EditText.Hours, EditText.BillableHours, EditText.TransportUnit,
                    EditText.BillableTransportUnit, EditText.TransportTime, EditText.BillableTransportTime,
                    TextArea.ExternalComment, TextArea.InternalComment, ComboBox.LogAs
                });
                // Record browsing is keyed on the DocEntry edit text, which SetNextNumber and
                // OpenForm also fill before clicking button "1".
                form.BrowseBy = EditText.DocEntry;
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Entries are added only in the before phase of a right-click in OK mode, and only for
        /// entries that are not invoiced. The entry offered is approve or revert-approval depending
        /// on U_BOY_APP_EMP. Any other right-click event, including other modes and after-action
        /// events, removes both entries.
        /// </summary>
        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                var invoiced = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_INV");
                if (invoiced == false)
                {
                    var isApproved = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_APP_EMP");
                    if (isApproved == false)
                    {
                        B1MenuItem.TopmenuSections.Goto.AddMenuItem("BOY_38_APP_TR",
                                                                    Translation.ApproveThisRegistration);
                    }
                    else
                    {
                        B1MenuItem.TopmenuSections.Goto.AddMenuItem("BOY_38_REV_APP",
                                                                    Translation.RevertApprovalOfThisRegistration);
                    }
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_38_APP_TR");
                B1MenuItem.RemoveMenuItem("BOY_38_REV_APP");
            }
        }

        /// <summary>
        /// Item id constant groups. Handlers and DesignForm must use the same ids.
        /// </summary>
        private struct ComboBox
        {
            public const string LogAs = "BOY_37";
        }

        private struct StaticText
        {
            public const string Task = "BOY_1";
            public const string DocEntry = "BOY_1a";
            public const string Customer = "BOY_2";
            public const string Date = "BOY_3";
            public const string Hours = "BOY_4";
            public const string InternalComment = "BOY_5";
            public const string ExternalComment = "BOY_6";
            public const string Used = "BOY_28";
            public const string Billable = "BOY_29";
            public const string TransportUnit = "BOY_30";
            public const string TransportTime = "BOY_31";
            public const string LogAs = "BOY_36";
        }

        private struct TextArea
        {
            public const string InternalComment = "BOY_18";
            public const string ExternalComment = "BOY_19";
        }

        /// <summary>
        /// CallingFormId "BOY_25a" is also written as a literal in UpdateCallingForm, so changing
        /// it here alone would break that lookup.
        /// </summary>
        private struct UserDatasource
        {
            public const string CardName = "BOY_20";
            public const string CardCode = "BOY_21";
            public const string TaskName = "BOY_23";
            public const string DateOld = "BOY_24";
            public const string CallingFormId = "BOY_25a";
            public const string LastLoadedDocEntry="BOY_27";
        }

        private struct ChooseFromList
        {
            public const string CustomerId = "BOY_14";
            public const string CustomerName = "BOY_15";
            public const string TaskId = "BOY_16";
            public const string TaskName = "BOY_17";
        }

        private struct LinkedButton
        {
            public const string BusinessPartner = "BOY_25";
            public const string Task = "BOY_26";
        }

        /// <summary>
        /// EmployeeId "BOY_13a" and IsInvoiced "BOY_13b" also appear as literals in several
        /// methods. Renaming either id means changing those literals too.
        /// </summary>
        private struct EditText
        {
            public const string CustomerCode = "BOY_8";
            public const string DocEntry = "BOY_8a";
            public const string CustomerName = "BOY_9";
            public const string Date = "BOY_10";
            public const string Hours = "BOY_11";
            public const string BillableHours = "BOY_11a";
            public const string TaskDocEntry = "BOY_12";
            public const string TaskName = "BOY_13";
            public const string EmployeeId = "BOY_13a";
            public const string IsInvoiced = "BOY_13b";
            public const string TransportUnit = "BOY_32";
            public const string TransportTime = "BOY_33";
            public const string BillableTransportUnit = "BOY_34";
            public const string BillableTransportTime = "BOY_35";
        }

        /// <summary>
        /// Exposes the DocEntry item id, equal to EditText.DocEntry, because the EditText struct is
        /// private.
        /// </summary>
        public static string DocEntryEditText
        {
            get { return "BOY_8a"; }
        }

        /// <summary>
        /// Opens a new entry preset to a task and a date, and remembers the calling form so adds
        /// and updates refresh it. The user must map to an employee, or no form is opened.
        /// </summary>
        public static void OpenForm(int taskId, DateTime date, string callingFormId)
        {
            try
            {
                // Reading CurrentEmployee serves as a check. Any exception is shown in a message
                // box with the username and the exception text, and the method returns without
                // designing a form.
                var employee = EmployeeController.CurrentEmployee;
            }
            catch (Exception e)
            {
                var msg = string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate,
                    UserInformation.CurrentUser.Username, e.Message);
                Notification.MessageBox(msg);
                return;
            }
            var form = DesignForm();
            try
            {
                form.Freeze();
                var logAsComboBox = form.ComboBoxes[ComboBox.LogAs];
                var allEmployees = EmployeeController.GetEmployees();
                // Log-as values map each employee Id string to the full name. Duplicate employee
                // Ids would make ToDictionary throw.
                var employeeValidValues = allEmployees.ToDictionary((x) => x.Id.ToString(), (y) => y.FullName);
                logAsComboBox.SetValidValues(employeeValidValues);
                // The log-as combo is disabled in OK mode for everyone. For anyone not a manager
                // it is disabled in every mode, so only managers can log hours as another
                // employee.
                logAsComboBox.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                form.EditTexts["BOY_13a"].SetDatasourceValue(EmployeeController.CurrentEmployee.Id);

                var configuration = ConfigurationController.GetConfiguration();
                var managersString = configuration.Managers;
                var isManager = string.IsNullOrEmpty(managersString) == false &&
                                Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managersString, Shared.Model.UserSetting.ViewLockedInformation);
                if (string.IsNullOrEmpty(managersString) || isManager == false)
                {
                    logAsComboBox.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                }

                form.SetNextAutoNumber("BOY_9");

                // The DocEntry field is first disabled in all modes. Task, date and DocEntry are
                // then enabled in find mode, so DocEntry can be typed only when searching.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, DocEntryEditText);
              
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.TaskDocEntry, EditText.Date, DocEntryEditText);
                
                // Presets task and date. The two calls after them look up this task to set
                // visibility and fill customer and task name.
                form.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(taskId);
                form.EditTexts[EditText.Date].SetDatasourceValue(date);
                ShowHideRegistrationData(form, taskId);
                PrepareBpAndTaskData(form);

                // Stored for UpdateCallingForm, which refreshes this form after an add or update.
                form.UserDatasources[UserDatasource.CallingFormId].ValueAsString = callingFormId;
            }
            finally
            {
                form.UnFreeze();
            }
            // Focus goes to hours because task and date are already preset.
            form.EditTexts[EditText.Hours].Focus();
            form.Update();
        }

        /// <summary>
        /// Opens a blank entry when docEntry is 0, or loads that registration otherwise. The
        /// callingFormId is kept for UpdateCallingForm.
        /// </summary>
        public static void OpenForm(int docEntry, string callingFormId)
        {
            try
            {
                var employee = EmployeeController.CurrentEmployee;
            }
            catch (Exception e)
            {
                var msg = string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate,
                    UserInformation.CurrentUser.Username, e.Message);
                Notification.MessageBox(msg);
                return;
            }
            var form = DesignForm();
            try
            {
                form.Freeze();
               
                var allEmployees = EmployeeController.GetEmployees();
                var employeeValidValues = allEmployees.ToDictionary((x) => x.Id.ToString(), (y) => y.FullName);

                form.EditTexts["BOY_13a"].SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
                var logAsComboBox = form.ComboBoxes[ComboBox.LogAs];
                logAsComboBox.SetValidValues(employeeValidValues);
                logAsComboBox.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                var configuration = ConfigurationController.GetConfiguration();
                var managersString = configuration.Managers;
                var isManager = string.IsNullOrEmpty(managersString) == false &&
                                Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managersString, Shared.Model.UserSetting.ViewLockedInformation);
                if (string.IsNullOrEmpty(managersString) || isManager == false)
                {
                    logAsComboBox.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                }

                // The other overload passes "BOY_9" here.
                form.SetNextAutoNumber("BOY_10");

                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, DocEntryEditText);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.TaskDocEntry, EditText.Date, DocEntryEditText);

                form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);
                form.UserDatasources[UserDatasource.CallingFormId].ValueAsString = callingFormId;
                form.Update();
            }
            finally
            {
                form.UnFreeze();
            }
            // For a non-zero docEntry, the form is switched to find mode, the number is typed and
            // button "1" is clicked to load it. EventFormData then runs its access checks.
            // Afterwards, customer and task names and field visibility are refreshed from the
            // loaded task.
            form.EditTexts[EditText.CustomerName].Focus();
            if (docEntry != 0)
            {
                form.Mode = BoFormMode.fm_FIND_MODE;
                form.EditTexts[DocEntryEditText].ValueAsInteger = docEntry;
                form.Buttons["1"].Click();
                SetTaskRelatedFields(form);
                var taskDocEntry = form.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
                if (taskDocEntry != 0)
                {
                    ShowHideRegistrationData(form, taskDocEntry);
                }
            }
        }
    }
}
