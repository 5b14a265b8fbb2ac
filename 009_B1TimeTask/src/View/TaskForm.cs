/*
 * Keeps the task form's derived display state in step with the task record bound to the "@" +
 * FormType table. Data, menu and item events for this form type recompute that state: the
 * allocated-hours total, the billed amount, the connected-object display text, the status captions
 * and which billing controls are visible. Loads, menu mode switches and connection-type changes do
 * this inside Freeze/UnFreeze. Choose-from-list picks write codes into datasources and move an
 * OK-mode form into update mode. Pressing item "1" before an add or update runs ValidateForm,
 * which builds a Task and cancels the event on any error. OpenForm builds the form through
 * DesignForm and either loads a task or prepares a new one, optionally prefilled from a sales
 * order line that is kept in user datasources until the add succeeds.
 */
namespace B1TimeTask.View
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using B1TimeTask.Control;
    using B1TimeTask.LRF;
    using B1TimeTask.Model;
    using Elderix.Utilities;
	using SBO.QuariFen;
	using SBO.QuariFen.LRF;
	using SBO.Businesslogic;
	using SBO.UI;
	using SBO.UI.Collections;
	using SBO.UI.Events;
	using SBO.UI.FormItemCollections;
	using SBO.UI.FormItems;
	using SAPbouiCOM;

	public partial class TaskForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the form type, as the menu UID that opens the form, and, prefixed with "@", as
        /// the name of the main task table the datasources read.
        /// </summary>
        public const string FormType = "BOY_38_TASK";

		#region Constructors (1) 

        /// <summary>
        /// Only forwards addonData to the adapter base class; all handlers below are static and
        /// work on the B1Form passed to each event.
        /// </summary>
        public TaskForm(AddonData addonData)
			: base(addonData) { }

		#endregion Constructors 

		#region Methods (15) 
		// Public Methods (7) 

		public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
		{
			// Base handling runs first; everything after this only acts when the event belongs to
			// this form's type.
			base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
			{
			    // After a record has loaded, rebuild every value that is not stored on the task
			    // itself. HandleBillingTypeChanged gets false so the configured default task
			    // status is not applied over the loaded task's own status.
			    if (pVal.IsDataLoad() && pVal.ActionSuccess && !pVal.BeforeAction)
                {
                    try
                    {
                        // Freeze holds redraws while many items change; the finally block makes
                        // sure UnFreeze runs even if one of the steps throws.
                        eventForm.Freeze();
                        SetAllocatedHoursTotal(eventForm);
                        SetBilledAmount(eventForm);
                        SetConnectedObjectType(eventForm);
                        HandleBillingTypeChanged(eventForm, false);
                        // The combo is bound to U_BOY_CONNOBJ, so this is the stored connection
                        // type code of the loaded task, or empty when none is set.
                        string connectionType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();

                        // Profit centres, project, the hourly-rate link and billing format are
                        // hidden only for tasks connected to a sales order.
                        SetVisibility(eventForm, connectionType != ConnectedObjectController.TypeCodeSalesOrder);
                        // Sets the two status captions and enables or disables the editable fields
                        // according to the loaded task's status.
                        OpenCloseTaskEditablility(eventForm);
                        // Throws ArgumentOutOfRangeException if the stored connection type is
                        // neither empty nor one of the two known codes.
                        ShowHideCardCode(eventForm, connectionType);
                        // Renumbers the allocated-employee row headers for the rows just loaded.
                        eventForm.Matrixes[Matrix.AllocatedEmployees.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (pVal.IsDataAdd() && pVal.ActionSuccess)
			    {
                    // Non-zero only when the form was opened from a sales order line through the
                    // long OpenForm overload; a plain new task leaves it at 0 and skips the
                    // write-back.
                    int salesOrderDocEntry = eventForm.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger;
                    // The DocEntry edit text is bound to the DocNum field (see DesignForm), and
                    // its value is used as the task id written back to the sales order.
                    int taskId = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
                    if (salesOrderDocEntry != 0)
                    {
                        int salesOrderLineNum = eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsInteger;
                        // Stamps the new task id on the originating sales order line so the line
                        // and the task point at each other.
                        SalesOrderController.UpdateTaskIdOnSalesOrderLine(salesOrderDocEntry, salesOrderLineNum, taskId);
                        // Both values are reset so a later add on the same form does not link a
                        // second task to the same line. The empty line number also sends
                        // HandleBillingTypeChanged back to looking up lines by task id.
                        eventForm.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger = 0;
                        eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsString = string.Empty;
                    }
                    // The task cache is refreshed after every successful add, update and delete so
                    // later lookups see the change.
                    TaskController.RefreshCache();
                }
                else if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                {
                    TaskController.RefreshCache();
                }
                else if (pVal.IsDataDelete() && pVal.ActionSuccess)
                {
                    // The connection display value sits in a user datasource rather than the task
                    // table, so it is cleared by hand after a delete.
                    ClearConnectedObjectDisplayValue(eventForm);
			        TaskController.RefreshCache();
                }
            }
        }

        /// <summary>
        /// Reads the status code from the combo and looks up its flags. CanRegisterHours and
        /// CanBeBilled each pick a green or maroon caption, and TaskIsEditable turns on or off
        /// every field listed below. The task status combo, connection fields and task id are not
        /// in that list, so their enabled state is left to the mode settings made in OpenForm.
        /// </summary>
        private static void OpenCloseTaskEditablility(B1Form eventForm)
        {
            var taskStatusCode = eventForm.ComboBoxes[ComboBox.TaskStatus].GetDataSourceValueAsString();
            // The status object is used without a null check, so every code the combo can hold has
            // to resolve to a status.
            var status = TaskStatusController.GetTaskStatusFromCode(taskStatusCode);
            var statusText = eventForm.StaticTexts[StaticText.CanRegisterHours];

            if (status.CanRegisterHours)
            {
                statusText.Caption = Translation.UsersCanRegisterTimeOnThisTask;
                statusText.ForeColorEx = Color.DarkGreen;
            }
            else
            {
                statusText.Caption = Translation.UsersCanNotRegisterTimeOnThisTask;
                statusText.ForeColorEx = Color.Maroon;
            }

            // Billing inclusion is shown independently of hour registration; a status can allow
            // one and not the other.
            var canBeBilledText = eventForm.StaticTexts[StaticText.CanBeBilled];

            if (status.CanBeBilled)
            {
                canBeBilledText.Caption = Translation.TaskWillBeIncludedInBillingProcess;
                canBeBilledText.ForeColorEx = Color.DarkGreen;
            }
            else
            {
                canBeBilledText.Caption = Translation.TaskWillNotBeIncludedInBillingProcess;
                canBeBilledText.ForeColorEx = Color.Maroon;
            }

            // A single Enabled flag is applied to every item in the list, so adding a new editable
            // field to the form needs a new UID here as well.
            EnableDisableFields(
                status.TaskIsEditable, eventForm,
                ComboBox.BillingType,
                ComboBox.Owner,
                EditText.Budget,
                EditText.Description,
                EditText.EndDate,
                TextArea.ExternalRemark,
                EditText.FixedPriceForBp,
                ComboBox.FixedPriceCurrencyForBp,
                TextArea.InternalRemark,
                ComboBox.BillingFormat,
                EditText.HourlyRateItem,
                EditText.Name,
                EditText.ProfitCentre1,
                EditText.ProfitCentre2,
                EditText.ProfitCentre3,
                EditText.ProfitCentre4,
                EditText.ProfitCentre5,
                EditText.Project,
                EditText.StartDate,
                ComboBox.TaskType,
                Matrix.AllocatedEmployees.Uid,
                Buttons.AddEmployee,
                Buttons.RemoveEmployee,
                EditText.TransportTimeItemCode,
                EditText.TransportUnitItemCode,
                ComboBox.TransportUnitRegistration,
                ComboBox.TransportTimeRegistration
                );
        }

        /// <summary>
        /// Sets Enabled on each item UID given; with no UIDs it does nothing, and an unknown UID
        /// fails at the Items lookup.
        /// </summary>
        private static void EnableDisableFields(bool enabled, B1Form eventForm, params string[] fields)
        {
            foreach (string field in fields)
            {
                eventForm.Items[field].Enabled = enabled;
            }
        }

	    /// <summary>
	    /// Handles the opening menu plus Add, Find and Remove for this form. The auto-number setup
	    /// is called for every menu event before the form-type checks; the branches after it are
	    /// exclusive, so at most one runs per event.
	    /// </summary>
	    public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
            
            // Auto numbering targets the Name edit text of this form type.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);

            if (pVal.MenuUID == FormType && pVal.BeforeAction)
            {
                // The menu UID equals FormType; with no task id OpenForm builds a blank form ready
                // for a new entry.
                OpenForm();
            }
            else

                if (eventForm.TypeEx == FormType &&
                    pVal.MenuUID == SboMenuItem.Add &&
                    pVal.BeforeAction == false)
				{
                    // Runs after the Add menu has put the form into add mode, so the new-entry
                    // defaults are written over the cleared record.
                    SwitchToAddMode(eventForm);
			}
			else
                    if (eventForm.TypeEx == FormType &&
                        pVal.MenuUID == SboMenuItem.Find &&
                        pVal.BeforeAction == false)
					{
                        // Runs after the Find menu has cleared the form, removing derived values
                        // left over from the previous record.
                        SwitchToFindMode(eventForm);
					}
                else
                        if (eventForm.TypeEx == FormType &&
                            pVal.MenuUID == SboMenuItem.Remove &&
                            pVal.BeforeAction)
                        {
                            // Handled before the action so that setting BubbleEvent to false can
                            // still stop the delete.
                            CheckAndConfirmRemovalOfTask(pVal, eventForm);
                        }
		}

        /// <summary>
        /// Clears computed and display-only values so nothing from the previously shown task
        /// remains on screen in find mode. Passing an empty connection type to ShowHideCardCode
        /// shows the card code fields, and both status captions are blanked.
        /// </summary>
        private static void SwitchToFindMode(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                SetAllocatedHoursTotal(eventForm);
                HandleBillingTypeChanged(eventForm, false);
                ClearConnectedObjectDisplayValue(eventForm);
                ShowHideCardCode(eventForm, string.Empty);
                eventForm.StaticTexts[StaticText.CanBeBilled].Caption = string.Empty;
                eventForm.StaticTexts[StaticText.CanRegisterHours].Caption = string.Empty;
                eventForm.UserDatasources[UserDatasource.FixedPriceCurrencyForSalesOrder].ValueAsString = string.Empty;
                eventForm.UserDatasources[UserDatasource.BilledAmount].ValueAsString = string.Empty;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Recomputes the hours total and billing controls for the current rows, then writes
        /// new-entry defaults and blanks the connection display text.
        /// </summary>
        private static void SwitchToAddMode(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                SetAllocatedHoursTotal(eventForm);
                HandleBillingTypeChanged(eventForm, false);
                MakeFormReadyForNewEntry(eventForm);
                ClearConnectedObjectDisplayValue(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// A task with time registrations can never be deleted: the event is cancelled and a status
        /// bar error is shown. Otherwise the user is asked to confirm, and answering no cancels the
        /// delete. On yes the totals and billing controls are refreshed before the delete goes
        /// ahead.
        /// </summary>
        private static void CheckAndConfirmRemovalOfTask(B1MenuEvent pVal, B1Form eventForm)
        {
            int taskId = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
            if (RegistrationController.TaskHasTimeRegistrations(taskId) == false)
            {
                if (Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisTask))
                {
                    SetAllocatedHoursTotal(eventForm);
                    HandleBillingTypeChanged(eventForm, false);
                }
                else
                {
                    pVal.BubbleEvent = false;
                }
            }
            else
            {
                Notification.StatusbarError(Translation.TaskCannotBeDeletedDueToTimeRegistrations);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// This user datasource backs the ConnectedObjectId edit text, so clearing it blanks the
        /// visible connection field without touching U_BOY_CONNOBJID in the task table.
        /// </summary>
        private static void ClearConnectedObjectDisplayValue(B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasource.ConnectedObjectDisplayValue].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Runs the base handler, the auto-number update after a successful add and the matrix
        /// column-select restriction for every item event, then dispatches on form type. Within
        /// FormType the branches form one else-if chain, so only the first matching condition
        /// handles an event; the order of the conditions therefore decides which handler wins.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
            base.EventItem(pVal, eventForm);
			// After a successful add, the next auto number is put into the Name edit text.
			pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
			// Keeps the "#" column of the allocated-employees matrix from being used for
			// selection.
			pVal.DisableMatrixColumnSelectEx(FormType, Matrix.AllocatedEmployees.Uid, Matrix.AllocatedEmployees.Columns.Hash);

			switch (pVal.FormTypeEx)
			{
				case FormType:
                    // The add button appends an empty row; the return value is only used by
                    // ChooseEmployee.
                    if (pVal.IsItemPressed(Buttons.AddEmployee))
					{
						AddEmployee(eventForm, pVal);
					}
					else
                        if (pVal.IsItemPressed(Buttons.RemoveEmployee))
						{
							RemoveEmployee(eventForm, pVal);
						}
					else
                            if (pVal.IsChooseFromList(Matrix.AllocatedEmployees.Uid, Matrix.AllocatedEmployees.Columns.EmployeeId, ChooseFromList.EmployeeCode))
							{
								// Fills the row the list was opened from and adds a row for each
								// further selected employee.
								ChooseEmployee(pVal, eventForm);
							}
					else
                                if (pVal.IsChooseFromList(EditText.ConnectedObjectId, ChooseFromList.ConnectedObjectBusinessPartner) &&
                                    pVal.IsFormModeFind == false)
								{
									// Only reached outside find mode; the sales order list below
									// has no such guard and is also handled while searching.
									ChooseBusinessPartner(pVal, eventForm);
								}
					else
                                    if (pVal.IsChooseFromList(EditText.ConnectedObjectId, ChooseFromList.ConnectedObjectSalesOrder))
									{
										ChooseSalesOrder(pVal, eventForm);
									}
					else
                                        if (pVal.IsChooseFromList(EditText.ProfitCentre1, ChooseFromList.ProfitCentre1))
										{
											// The five profit-centre lists share one handler,
											// which writes into whichever edit text UID it is
											// given.
											ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre1);
										}
					else
                                            if (pVal.IsChooseFromList(EditText.ProfitCentre2, ChooseFromList.ProfitCentre2))
											{
												ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre2);
											}
					else
                                                if (pVal.IsChooseFromList(EditText.ProfitCentre3, ChooseFromList.ProfitCentre3))
												{
													ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre3);
												}
					else
                                                    if (pVal.IsChooseFromList(EditText.ProfitCentre4, ChooseFromList.ProfitCentre4))
													{
														ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre4);
													}
					else
                                                        if (pVal.IsChooseFromList(EditText.ProfitCentre5, ChooseFromList.ProfitCentre5))
														{
															ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre5);
														}
					else
                                                            if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
															{
																ChooseProject(pVal, eventForm);
															}
					else
                                                                if (pVal.IsChooseFromList(EditText.HourlyRateItem, ChooseFromList.Item))
															    {
																    // The hourly-rate item list and the two transport
																    // item lists each write their chosen ItemCode into
																    // their own field.
																    ChooseTimeItem(pVal, eventForm);
															    }
                        else
                                                                    if (pVal.IsChooseFromList(EditText.TransportUnitItemCode, ChooseFromList.TransportUnitItemCode))
                                                                    {
                                                                        ChooseTransportUnitItem(pVal, eventForm);
                                                                    }
                        else
                                                                        if (pVal.IsChooseFromList(EditText.TransportTimeItemCode, ChooseFromList.TransportTimeItemCode))
                                                                        {
                                                                            ChooseTransportTimeItem(pVal, eventForm);
                                                                        }
                        else
                                                                            if (pVal.IsValidate(Matrix.AllocatedEmployees.Uid, Matrix.AllocatedEmployees.Columns.Hours))
                                                                            {
                                                                                ValidateEnteredHoursForAllocatedEmployee(pVal, eventForm);
                                                                            }
                                                                            else
                                                                                if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ActionSuccess))
                                                                                {
                                                                                    // After a successful add in add mode, the form is
                                                                                    // reset for the next entry.
                                                                                    ClearScreenAfterAdd(eventForm);
                                                                                }
                                                                                else
                                                                                    if (pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE, EventState.ActionSuccess))
                                                                                    {
                                                                                        // After a successful save in OK mode the status may
                                                                                        // have changed, so captions and field editability
                                                                                        // are applied again.
                                                                                        OpenCloseTaskEditablility(eventForm);
                                                                                    }
                                                                                    else
                                                                                        if (pVal.IsItemPressed("1", EventState.Before))
                                                                                        {
                                                                                            // Validation only runs for add and update; an error
                                                                                            // sets BubbleEvent to false, which stops the save.
                                                                                            if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                                                                                                ValidateForm(pVal, eventForm);
                                                                                        }
                                                                                        else
                                                                                            if (pVal.IsComboSelect(ComboBox.ConnectedObjectType) && pVal.ItemChanged)
                                                                                            {
                                                                                                // Only fires when the user actually changed the
                                                                                                // selection, so reselecting the same type does not
                                                                                                // clear the connected object.
                                                                                                ChangeConnectionType(eventForm);
                                                                                            }
                                                                                            else
                                                                                                if (pVal.IsComboSelect(ComboBox.BillingType) && pVal.ItemChanged)
                                                                                                {
                                                                                                    // True here means a user-made change, so the
                                                                                                    // configured default status for the new billing type
                                                                                                    // is applied.
                                                                                                    HandleBillingTypeChanged(eventForm, true);
                                                                                                }
					else
                                                                                                    if (pVal.GotFocus(EditText.ConnectedObjectId))
					{
                                                                                                        // Rebinds the connection field's choose-from-list
                                                                                                        // and link to the current type each time it gets
                                                                                                        // focus, warning if no type has been chosen yet.
                                                                                                        SetConnectedObjectType(eventForm);
					}
                    else
                                                                                                        if (pVal.IsComboSelect(ComboBox.TaskStatus, EventState.After) &&
                                                                                                            pVal.IsFormModeFind == false)
                    {
                        // After the status changes, outside find mode, the captions and
                        // editability follow the new status at once.
                        OpenCloseTaskEditablility(eventForm);
                    }
                    else
                                                                                                            if (pVal.IsItemPressed(LinkedButton.ConnectedObject, EventState.Before))
                    {
                        // Handled before the default action so the sales order link can be opened
                        // itself and the default suppressed.
                        PressObjectTypeLinkedButton(pVal, eventForm);
                    }
                    else
                                                                                                                if (pVal.IsValidate(EditText.Budget))
                    {
                        // Budget and fixed price share one check, which reads the item being
                        // validated.
                        CheckForNegativeValue(eventForm, pVal);
                    }
					else 
                                                                                                                    if (pVal.IsValidate(EditText.FixedPriceForBp))
                    {
                        CheckForNegativeValue(eventForm, pVal);
                    }

					break;
				// For forms of type "9999", when item "1" is pressed or matrix "7" is
				// double-clicked on a row other than 0, checkbox "11" is checked and the first DB
				// datasource is this task table, the selected task is opened in this form instead.
				// The original event is then cancelled.
				case "9999":
                    if (pVal.IsItemPressed("1", EventState.Before) ||
                        (pVal.IsDoubleClick("7", EventState.Before) && pVal.Row != 0))
                    {
                        if (eventForm.CheckBoxes["11"].Checked == true)
                            if (eventForm.DBDatasources.Count > 0)
                            {
                                // Only the first DB datasource is checked against the task table
                                // name.
                                var dataSource = eventForm.DBDatasources[0];
                                string tableName = dataSource.TableName;
                                if (tableName == "@" + FormType)
                                {
                                    // Matrix for selecting row in document
                                    var matrix = eventForm.Matrixes["7"];
                                    // A return of -1 means no row is selected, and then nothing
                                    // happens.
                                    int row = matrix.GetNextSelectedRow();
                                    if (row != -1)
                                    {
                                        int? docEntry = null;
                                        // DocNum is tried first, then DocEntry; if both lookups
                                        // throw, docEntry stays null and the event continues
                                        // unchanged.
                                        try
                                        {
                                            docEntry = matrix.Columns["DocNum"].GetValueAsInteger(row);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                docEntry = matrix.Columns["DocEntry"].GetValueAsInteger(row);
                                            }
                                            catch { }
                                        }

                                        if (docEntry.HasValue)
                                        {
                                            // Cancelling the event before opening the task form
                                            // keeps the default handling of item "1" or the
                                            // double-click from also running.
                                            pVal.BubbleEvent = false;
                                            OpenForm(docEntry.Value);
                                        }
                                    }
                                }
                            }
                    }
		    	    break;
			}

		}

        /// <summary>
        /// Reads the datasource value of whichever item is being validated, so one method serves
        /// any numeric field. Negative values cancel the validate event and show an error, while
        /// zero and positive values pass.
        /// </summary>
        private static void CheckForNegativeValue(B1Form eventForm, B1ItemEvent pVal)
        {
            double value = eventForm.EditTexts[pVal.ItemUID].GetDataSourceValueAsDouble();
            if (value < 0)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.NotAllowToHaveANegativeValue);
            }
        }

        /// <summary>
        /// Reads the edited hours cell from the matrix column at the event's row. A negative value
        /// cancels the validate and leaves the total as it was. Otherwise the total is recomputed,
        /// e.g. rows of 4 and 2.5 hours give 6.5.
        /// </summary>
        private static void ValidateEnteredHoursForAllocatedEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[pVal.ItemUID];
            double hours = matrix.Columns[pVal.ColUID].GetValueAsDouble(pVal.Row);

            if (hours < 0)
            {
                Notification.StatusbarError("Negative hours are is not allowed");
                pVal.BubbleEvent = false;

                return;
            }

            // The recount covers every row, including the cell that was just validated.
            SetAllocatedHoursTotal(eventForm);
        }

        /// <summary>
        /// Only sales order connections are handled here: the universal link button opens the order
        /// using the id stored in U_BOY_CONNOBJID, and the default link action is cancelled. Any
        /// other type, including business partner, falls through to the linked button's default
        /// action, whose LinkedObject is set by SetConnectedObjectType.
        /// </summary>
        private static void PressObjectTypeLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var dataSource = eventForm.DBDatasources["@" + FormType];
            string connectedObject = dataSource.GetValueAsString("U_BOY_CONNOBJ");
            switch (connectedObject)
            {
                case ConnectedObjectController.TypeCodeSalesOrder:
                    var objectId = dataSource.GetValueAsString("U_BOY_CONNOBJID");
                    eventForm.ActivateUniversalLinkButton(connectedObject, objectId);
                    pVal.BubbleEvent = false;
                    break;
            }
        }

        /// <summary>
        /// On a user change of connection type, the shown connected object and the stored id, card
        /// code and card name are cleared so they cannot belong to the old type. A sales order
        /// connection also forces the billing format to ConsolidatedPerInternalRemark. Visibility
        /// and card-code placement then follow the new type.
        /// </summary>
        private static void ChangeConnectionType(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                // Clear connected object fields
                var dataSource = eventForm.DBDatasources["@" + FormType];
                B1EditText connectedObjectAutoEdit = eventForm.EditTexts[EditText.ConnectedObjectId];
                // The edit text is bound to the display user datasource, so the table field
                // holding the real id is cleared separately on the next line.
                connectedObjectAutoEdit.SetDatasourceValue(string.Empty);
                dataSource.SetValue("U_BOY_CONNOBJID", string.Empty);
                dataSource.SetValue("U_BOY_BP_C", string.Empty);
                dataSource.SetValue("U_BOY_BP_N", string.Empty);

                var connectionType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
                if (connectionType == ConnectedObjectController.TypeCodeSalesOrder)
                {
                    // The enum is cast to int because the field stores the billing format as a
                    // number.
                    dataSource.SetValue("U_BOY_INV_FORM", (int) BillingFormatType.ConsolidatedPerInternalRemark);
                }

                SetVisibility(eventForm, connectionType != ConnectedObjectController.TypeCodeSalesOrder);                
                ShowHideCardCode(eventForm, connectionType);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// An empty type and the sales order type show the card code and its link button, stacking
        /// card code and card name under the connected object. The business partner type hides the
        /// card code and moves card name up under the connected object. Any other value throws
        /// ArgumentOutOfRangeException, so a new connection type needs its own case here.
        /// </summary>
        private static void ShowHideCardCode(B1Form eventForm, string connectionType)
	    {
	     
            var cardCodeText = eventForm.EditTexts[EditText.CardCode];
            var cardNameText = eventForm.EditTexts[EditText.CardName];
            var cardCodeBtn = eventForm.LinkedButtons[LinkedButton.CardCode];
            switch (connectionType)
            {
                // Empty is the state of a new or searched form before a connection type has been
                // chosen.
                case "":
                case ConnectedObjectController.TypeCodeSalesOrder:
                    cardCodeBtn.Visible = true;
                    cardCodeText.Visible = true;
                    cardCodeText.PlaceBelow(EditText.ConnectedObjectId);
                    cardNameText.PlaceBelow(cardCodeText);
                    break;
                
                case ConnectedObjectController.TypeCodeBusinessPartner:
                    cardCodeBtn.Visible = false;
                    cardCodeText.Visible = false;
                   
                    cardNameText.PlaceBelow(EditText.ConnectedObjectId);
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException("connectionType", string.Format("Unknown connection type: {0}", connectionType));
            }
	    }

	    /// <summary>
	    /// Runs after a successful add and resets the computed values and defaults for the next
	    /// entry on the same form.
	    /// </summary>
	    private static void ClearScreenAfterAdd(B1Form eventForm)
        {
            SetAllocatedHoursTotal(eventForm);
            SetBilledAmount(eventForm);
            MakeFormReadyForNewEntry(eventForm);
            ClearConnectedObjectDisplayValue(eventForm);
        }


		#endregion Methods 

        /// <summary>
        /// Takes the DocEntry of the first selected row only, resolves it to a connected object and
        /// copies its id, display text and card fields into the form.
        /// </summary>
        private static void ChooseSalesOrder(B1ItemEvent pVal, B1Form eventForm)
        {
            var docEntry = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
            var obj = ConnectedObjectController.GetConnectedObject(ConnectedObjectController.TypeCodeSalesOrder, docEntry); 
            SetConnectedObjectFields(obj, eventForm);
        }

        /// <summary>
        /// Uses the first selected row's CardCode; any further selections are ignored.
        /// </summary>
        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var obj = ConnectedObjectController.GetConnectedObject(ConnectedObjectController.TypeCodeBusinessPartner, cardCode);
            SetConnectedObjectFields(obj, eventForm);
        }

        /// <summary>
        /// Shows or hides the fields that only apply to tasks not tied to a sales order.
        /// Profit-centre dimensions 2 to 5 are only touched when multi-dimension cost accounting is
        /// on and that dimension is active, so inactive dimensions stay hidden as OpenForm left
        /// them. Profit centre 1, project, the hourly-rate link and billing format follow the flag
        /// in every case.
        /// </summary>
        private static void SetVisibility(B1Form eventForm, bool visible)
        {
            eventForm.StaticTexts[StaticText.ProfitCentre1].Visible = visible;

            // When multi-dimension cost accounting is off, dimensions 2 to 5 are left exactly as
            // OpenForm set them.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre2].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre2].Visible = visible;
                }

                if (CostAccountingHelper.Dimension3().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre3].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre3].Visible = visible;
                }

                if (CostAccountingHelper.Dimension4().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre4].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre4].Visible = visible;
                }

                if (CostAccountingHelper.Dimension5().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre5].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre5].Visible = visible;
                }
            }

            eventForm.StaticTexts[StaticText.Project].Visible = visible;
            eventForm.EditTexts[EditText.ProfitCentre1].Visible = visible;
            eventForm.EditTexts[EditText.Project].Visible = visible;            
            eventForm.LinkedButtons[LinkedButton.HourlyRateItem].Visible = visible;

            eventForm.StaticTexts[StaticText.BillingFormat].Visible = visible;
            eventForm.ComboBoxes[ComboBox.BillingFormat].Visible = visible;
        }

        /// <summary>
        /// Hides every price, currency and item control first, then shows the ones that fit the
        /// billing type and connection type, so the result never depends on what was visible
        /// before. For sales order connections the linked order lines drive the fixed price. If
        /// there are no lines, a billable type is switched to NotBillable after a message is shown.
        /// applyDefaultValues also selects the configured default task status for the type.
        /// </summary>
        private static void HandleBillingTypeChanged(B1Form eventForm, bool applyDefaultValues)
        {
            var fixedPriceLabelText = eventForm.StaticTexts[StaticText.FixedPrice];
            var billedAmountLabelText = eventForm.StaticTexts[StaticText.Item];
            var currencyCombo = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForBp];
            var fixedPriceText = eventForm.EditTexts[EditText.FixedPriceForBp];
            var hourlyRateItemEditText = eventForm.EditTexts[EditText.HourlyRateItem];
            var fixedPriceSalesOrderCurrencyCombo = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForSalesOrder];
            var fixedPriceSalesOrderEditText = eventForm.EditTexts[EditText.FixedPriceForSalesOrder];
            var hourlyRateItemLinkedButton = eventForm.LinkedButtons[LinkedButton.HourlyRateItem];
            
            // All of these start hidden; each case below turns on only the controls it needs.
            currencyCombo.Visible = false;
            fixedPriceText.Visible = false;
            fixedPriceLabelText.Visible = false;
            fixedPriceSalesOrderCurrencyCombo.Visible = false;
            fixedPriceSalesOrderEditText.Visible = false;
            
            hourlyRateItemEditText.Visible = false;
            billedAmountLabelText.Visible = false;
            hourlyRateItemLinkedButton.Visible = false;

            var configuration = ConfigurationController.GetConfiguration();

            var ds = eventForm.DBDatasources["@" + FormType];
            // The stored integer is cast straight to the enum; any value not named in the switch
            // goes to the default branch.
            var billingType = (BillingType)eventForm.ComboBoxes[ComboBox.BillingType].GetDataSourceValueAsInteger();
            int taskId = ds.GetValueAsInteger("DocEntry");

            var lines = new List<SalesOrderLine>();
            var connectedObjectType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
            // Lines are only looked up for sales order connections; for other types the list stays
            // empty.
            if (connectedObjectType == ConnectedObjectController.TypeCodeSalesOrder)
            {
                var salesOrderId = ds.GetValueAsInteger("U_BOY_CONNOBJID");
                // The temporary line number is non-empty only between opening a task from a sales
                // order line and a successful add, which clears it. In that state only that one
                // line is used; otherwise all lines already linked to this task id are read.
                string soTempLineNo = eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsString;
                if (string.IsNullOrEmpty(soTempLineNo))
                {
                    lines = SalesOrderController.GetTaskLines(salesOrderId, taskId).ToList();
                }
                else
                {
                    // Convert.ToInt32 throws on any value that is not numeric.
                    lines.Add(SalesOrderController.GetLine(salesOrderId, Convert.ToInt32(soTempLineNo)));
                }
            }


            // Warns once whenever a sales-order task is billable but no order line is linked;
            // NotBillable tasks are not warned.
            if (connectedObjectType == ConnectedObjectController.TypeCodeSalesOrder &&
                lines.Count == 0 &&
                billingType != BillingType.NotBillable)
            {
                Notification.MessageBox(Translation.ThisTaskIsNotConnectedToASalesOrderLine);
            }

            switch (billingType)
            {
                case BillingType.FixedPrice:
                    // Sales-order fixed price comes from the order lines, while other connections
                    // use the fixed price and currency entered on the task.
                    if (connectedObjectType == ConnectedObjectController.TypeCodeSalesOrder)
                    {
                        fixedPriceLabelText.Visible = true;
                        fixedPriceSalesOrderCurrencyCombo.Visible = true;
                        fixedPriceSalesOrderEditText.Visible = true;

                        if (lines.Count() > 0)
                        {
                            // The fixed price is the sum of the line totals in the first line's
                            // header currency, e.g. lines of 100 and 250 give 350.
                            fixedPriceSalesOrderEditText.SetDatasourceValue(lines.Sum(x => x.Total));
                            fixedPriceSalesOrderCurrencyCombo.SetDatasourceValue(lines.First().HeaderCurrency);
                        }
                        else
                        {
                            fixedPriceSalesOrderEditText.SetDatasourceValue(0.0);
                            fixedPriceSalesOrderCurrencyCombo.SetDatasourceValue(string.Empty);
                            // With no order lines there is nothing to bill, so the billing type is
                            // reset to NotBillable.
                            eventForm.ComboBoxes[ComboBox.BillingType].SelectByValue((int)BillingType.NotBillable);
                        }
                    }
                    else
                    {
                        hourlyRateItemEditText.Visible = true;
                        currencyCombo.Visible = true;
                        fixedPriceLabelText.Visible = true;
                        fixedPriceText.Visible = true;
                        billedAmountLabelText.Visible = true;
                        hourlyRateItemLinkedButton.Visible = true;
                    }

                    // applyDefaultValues is only true for a user change of the billing type, so
                    // loads and mode switches never overwrite the stored status.
                    if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusFixedPrice))
                        eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusFixedPrice);

                    break;
                // For sales-order tasks the hourly-rate item controls stay hidden; for other
                // connections the item field, its label and its link are shown.
                case BillingType.HourlyRate:
                    if (connectedObjectType != ConnectedObjectController.TypeCodeSalesOrder)
                    {
                        hourlyRateItemEditText.Visible = true;
                        billedAmountLabelText.Visible = true;
                        hourlyRateItemLinkedButton.Visible = true;
                    }

                    // The BP fixed price is zeroed whenever the type is not FixedPrice, so an
                    // earlier fixed price is not kept on an hourly or non-billable task.
                    fixedPriceText.SetDatasourceValue(0.0);
                    if (connectedObjectType == ConnectedObjectController.TypeCodeSalesOrder && lines.Count == 0)
                        eventForm.ComboBoxes[ComboBox.BillingType].SelectByValue((int)BillingType.NotBillable);

                    if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusForHourlyRate))
                        eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusForHourlyRate);

                    break;
                case BillingType.NotBillable:
                    fixedPriceText.SetDatasourceValue(0.0);

                    if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusNotBillable))
                        eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusNotBillable);

                    break;
                default:
                    fixedPriceText.SetDatasourceValue(0.0);
                    break;
            }
        }

        /// <summary>
        /// Rebinds the connection field to the stored connection type. A business partner uses the
        /// BP list with CardCode and a business-partner link; a sales order uses the order list
        /// with DocNum and an order link. Without a type a warning is shown and the type combo is
        /// clicked so the user picks one first. If an id is stored, its display value is looked up
        /// and put into the user datasource behind the connection field.
        /// </summary>
        private static void SetConnectedObjectType(B1Form eventForm)
        {
            var dataSource = eventForm.DBDatasources["@" + FormType];
            string connectedObjectType = dataSource.GetValueAsString("U_BOY_CONNOBJ");

            var connectedObjectCombo = eventForm.ComboBoxes[ComboBox.ConnectedObjectType];

            var connectedObjectLinkedButton = eventForm.LinkedButtons[LinkedButton.ConnectedObject];
            var connectedObjectIdEditText = eventForm.EditTexts[EditText.ConnectedObjectId];

            switch (connectedObjectType)
            {
                case ConnectedObjectController.TypeCodeBusinessPartner:
                    connectedObjectIdEditText.SetChooseFromList(ChooseFromList.ConnectedObjectBusinessPartner, "CardCode");
                    connectedObjectLinkedButton.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                    break;
                case ConnectedObjectController.TypeCodeSalesOrder:
                    connectedObjectLinkedButton.LinkedObject = BoLinkedObject.lf_Order;
                    connectedObjectIdEditText.SetChooseFromList(ChooseFromList.ConnectedObjectSalesOrder, "DocNum");
                    break;
                // No connection type set: the bindings stay as they were and the user is sent to
                // the type combo.
                default:
                    Notification.StatusbarWarning(Translation.PleaseSelectConnectionTypeFirst);
                    connectedObjectCombo.Click();
                    break;
            }
            var connectedObjectId = dataSource.GetValueAsString("U_BOY_CONNOBJID");

            // Skipped when no id is stored, so a new task with no connection shows an empty field.
            if (!string.IsNullOrEmpty(connectedObjectId))
            {
                var connectedObject = ConnectedObjectController.GetConnectedObject(connectedObjectType, connectedObjectId);
                var displayText = connectedObject.DisplayValue;
                eventForm.UserDatasources[UserDatasource.ConnectedObjectDisplayValue].ValueAsString = displayText;
            }
        }

        /// <summary>
        /// Blocks the save when an employee appears more than once in the matrix. Otherwise it
        /// builds a Task from the task table fields and passes it to TaskController.ValidateTask.
        /// Any non-empty message returned is shown and the event is cancelled. Allocated employees
        /// are passed as an empty list, so that validation does not see the matrix rows.
        /// </summary>
        private static void ValidateForm(B1ItemEvent pVal, B1Form eventForm)
        {
            // Duplicate employees are checked first; the task itself is only built and validated
            // when there are none.
            var employeeIdsThatHaveBeenChosenMoreThanOnce = ValidateAllocatedEmployees(eventForm);

            if (employeeIdsThatHaveBeenChosenMoreThanOnce.Count == 0)
            {
                var dataSource = eventForm.DBDatasources["@" + FormType];
                int number = dataSource.GetValueAsInteger("DocEntry");
                string name = dataSource.GetValueAsString("U_BOY_NAME");
                DateTime startDate = dataSource.GetValueAsDateTime("U_BOY_ST_DT");

                var connectedObjectType = dataSource.GetValueAsString("U_BOY_CONNOBJ");
                var connectedObjectId = dataSource.GetValueAsString("U_BOY_CONNOBJID");


                // Stays null when no connected object id is stored, and the null is passed on to
                // the Task.
                IConnectedObject connectedObject = null;
                if (!String.IsNullOrEmpty(connectedObjectId))
                {
                    connectedObject = ConnectedObjectController.GetConnectedObject(connectedObjectType, connectedObjectId);
                }

                var hourlyRateItem = dataSource.GetValueAsString("U_BOY_ITM");
                var billingType = (BillingType)dataSource.GetValueAsInteger("U_BOY_BILLT");
                var billingFormatType = (BillingFormatType) dataSource.GetValueAsInteger("U_BOY_INV_FORM");
                var description = dataSource.GetValueAsString("U_BOY_DESC");
                var endDateWhereYouCanBill = dataSource.GetValueAsDateTime("U_BOY_END_DT");
                double hours = dataSource.GetValueAsDouble("U_BOY_HOURS");
                
                var profitCenter = dataSource.GetValueAsString("U_BOY_PRFC");
                var profitCenter2 = dataSource.GetValueAsString("U_BOY_PRFC2");
                var profitCenter3 = dataSource.GetValueAsString("U_BOY_PRFC3");
                var profitCenter4 = dataSource.GetValueAsString("U_BOY_PRFC4");
                var profitCenter5 = dataSource.GetValueAsString("U_BOY_PRFC5");
                var project = dataSource.GetValueAsString("U_BOY_PROJ");
                var taskTypeCode = dataSource.GetValueAsString("U_BOY_TASK_TYPE");
                // Stays null when no task type code is stored.
                TaskType taskType = null;
                if (!String.IsNullOrEmpty(taskTypeCode))
                {
                    taskType = TaskTypeController.GetTaskTypeByCode(taskTypeCode);
                }

                var internalRemark = dataSource.GetValueAsString("U_BOY_INT_REM");
                var externalRemark = dataSource.GetValueAsString("U_BOY_EXT_REM");
                var fixedPrice = dataSource.GetValueAsDouble("U_BOY_FIXED");
                string fixedPriceCurrencyString = dataSource.GetValueAsString("U_BOY_CURR");
                // The BP fixed price pairs the stored U_BOY_FIXED amount with the stored
                // U_BOY_CURR currency.
                var fixedPriceCurrency = new B1Currency(fixedPriceCurrencyString);

                var fixedPriceForBp = new B1Price(fixedPriceCurrency, fixedPrice);
                
                var taskStatusCode = dataSource.GetValueAsString("U_BOY_STAT");
                var taskStatus = TaskStatusController.GetTaskStatusFromCode(taskStatusCode);


                // The sales-order fixed price argument is read from the InvoicedAmount edit text,
                // which is bound to the BilledAmount user datasource. If that text cannot be read
                // as a price, an ArgumentException falls back to zero in the local currency.
                B1Price fixedPriceForSalesOrder;
                try
                {
                    fixedPriceForSalesOrder = eventForm.EditTexts[EditText.InvoicedAmount].ValueAsB1Price;
                }
                catch (ArgumentException)
                {
                    fixedPriceForSalesOrder = new B1Price(Currencies.GetLocalCurrency(), 0);
                }
                var transportUnitRegistration = (TransportRegistration)dataSource.GetValueAsInteger("U_BOY_USETR");
                var transportUnitRegistrationItemCode = dataSource.GetValueAsString("U_BOY_USETRIC");
                var transportTimeRegistration = (TransportTimeRegistration)dataSource.GetValueAsInteger("U_BOY_USETTR");
                var transportTimeRegistrationItemCode = dataSource.GetValueAsString("U_BOY_USETTRIC");

                var ownerEmployeeId = dataSource.GetValueAsInteger("U_BOY_OWNER");
                var owner = TaskOwnerController.GetOwnerFromId(ownerEmployeeId);
                // The argument order must match the Task constructor exactly; the ninth argument
                // is passed as null.
                var task = new Task(number,
                                    name,
                                    description,
                                    startDate,
                                    endDateWhereYouCanBill,
                                    hours,
                                    connectedObject,
                                    hourlyRateItem,
                                    null,
                                    profitCenter,
                                    profitCenter2,
                                    profitCenter3,
                                    profitCenter4,
                                    profitCenter5,
                                    project,
                                    taskType,
                                    internalRemark,
                                    externalRemark,
                                    billingType,
                                    billingFormatType,
                                    fixedPriceForBp,
                                    fixedPriceForSalesOrder,
                                    taskStatus,
                                    new List<AllocatedEmployee>(),
                                    transportUnitRegistration,
                                    transportUnitRegistrationItemCode,
                                    transportTimeRegistration,
                                    transportTimeRegistrationItemCode,
                                    owner);

                // The form accepts the task only when the returned message is null or empty.
                string errorMessage = TaskController.ValidateTask(task);

                if (!string.IsNullOrEmpty(errorMessage))
                {   
                    Notification.StatusbarError(errorMessage);
                    pVal.BubbleEvent = false;
                }
            }
            else // Employees has been selected multiple times
            {
                // Builds one message: a heading line, one line per duplicated employee name, then
                // a closing instruction line.
                var sb = new StringBuilder();
                sb.AppendLine(Translation.TheFollowingEmployeesHaveBeenSelectedMoreThanOnce);

                foreach (string s1 in employeeIdsThatHaveBeenChosenMoreThanOnce)
                {
                    sb.AppendLine(s1);
                }

                sb.AppendLine(Translation.PleaseRemoveDuplicates);

                Notification.StatusbarError(sb.ToString());
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Walks rows 1 to RowCount, loading each into the datasource with GetLineData and reading
        /// its employee id and name. Dictionary.Add throws ArgumentException on an id already seen,
        /// so every later occurrence adds that row's name to the result. For ids 5, 7, 5 the result
        /// holds only the name from the third row. An empty list means no duplicates.
        /// </summary>
        private static List<string> ValidateAllocatedEmployees(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            var employeeNameColumn = matrix.Columns[Matrix.AllocatedEmployees.Columns.EmployeeName];
            var employeeIdColumn = matrix.Columns[Matrix.AllocatedEmployees.Columns.EmployeeId];

            var result = new List<string>();

            var employeeAndEmployeeNameDictionary = new Dictionary<int, string>();
            // Matrix rows are 1-based here, so the loop runs up to and including RowCount.
            for (int i = 1; i <= matrix.RowCount; i++)
            {
                matrix.GetLineData(i);
                int employeeId = employeeIdColumn.GetDataSourceValueAsInteger();
                string employeeName = employeeNameColumn.GetDataSourceValueAsString();

                try
                {
                    employeeAndEmployeeNameDictionary.Add(employeeId, employeeName);
                }
                catch(ArgumentException)
                {
                    // An id repeated three times is reported twice, once for each extra row.
                    result.Add(employeeName); // Add duplicate to the list of duplicates
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the first selected ItemCode into the hourly-rate item field. An OK-mode form is
        /// switched to update mode, because a datasource change alone does not do that and the
        /// change could not be saved otherwise.
        /// </summary>
        private static void ChooseTimeItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.HourlyRateItem].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Same pattern as ChooseTimeItem, for the transport unit item field.
        /// </summary>
        private static void ChooseTransportUnitItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.TransportUnitItemCode].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Same pattern as ChooseTimeItem, for the transport time item field.
        /// </summary>
        private static void ChooseTransportTimeItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.TransportTimeItemCode].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Writes the chosen PrjCode into the project field and moves an OK-mode form into update
        /// mode.
        /// </summary>
        private static void ChooseProject(B1ItemEvent pVal, B1Form eventForm)
        {
            var projectCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
            eventForm.EditTexts[EditText.Project].SetDatasourceValue(projectCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Used by all five profit-centre lists: the chosen OcrCode goes into whichever edit text
        /// UID is passed in, and an OK-mode form is moved into update mode.
        /// </summary>
        private static void ChooseProfitCentres(B1ItemEvent pVal, B1Form eventForm, string profitCenterEditUid)
        {
            var profitCenterCode = pVal.SelectedObjects.GetValueAsString("OcrCode", 0);
            eventForm.EditTexts[profitCenterEditUid].SetDatasourceValue(profitCenterCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Copies a resolved connected object into the form. The real id goes into U_BOY_CONNOBJID,
        /// the readable text into the connection field's display datasource, and card code and card
        /// name into their table-bound edit texts.
        /// </summary>
        private static void SetConnectedObjectFields(IConnectedObject obj, B1Form eventForm)
        {
            var dataSource = eventForm.DBDatasources["@" + FormType];
            dataSource.SetValue("U_BOY_CONNOBJID", obj.Id);
            eventForm.EditTexts[EditText.ConnectedObjectId].SetDatasourceValue(obj.DisplayValue);
            eventForm.EditTexts[EditText.CardCode].SetDatasourceValue(obj.CardCode);
            eventForm.EditTexts[EditText.CardName].SetDatasourceValue(obj.CardName);
        }

        /// <summary>
        /// Fills the row the list was opened from with the first selected employee. Each further
        /// selection adds a new row through AddEmployee and uses its return value plus one as the
        /// target row. Every row is loaded with GetLineData, given the id and a name of first name,
        /// a space and last name, then written back with SetLineData. An OK-mode form is switched
        /// to update mode at the end.
        /// </summary>
        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            var idCol = matrix.Columns[Matrix.AllocatedEmployees.Columns.EmployeeId];

            var nameCol = matrix.Columns[Matrix.AllocatedEmployees.Columns.EmployeeName];

            int currentRow = pVal.Row;
            for (int i = 0; i < pVal.SelectedObjects.Rows.Count; i++)
            {
                // No row is added for the first selection, so picking one employee never grows the
                // matrix.
                if (i > 0)
                    currentRow = AddEmployee(eventForm, pVal) + 1;

                var id = pVal.SelectedObjects.GetValueAsString("empID", i);
                var firstName = pVal.SelectedObjects.GetValueAsString("firstName", i);
                var lastName = pVal.SelectedObjects.GetValueAsString("lastName", i);
                // GetLineData must come before setting the column values and SetLineData after
                // them, or the values would not reach the chosen row.
                matrix.GetLineData(currentRow);
                idCol.SetDatasourceValue(id);
                nameCol.SetDatasourceValue(firstName + " " + lastName);
                matrix.SetLineData(currentRow);
            }
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        private static int AddEmployee(B1Form form, B1ItemEvent pVal)
        {
	        var matrix = form.Matrixes[Matrix.AllocatedEmployees.Uid];
	        return matrix.Data.Add(pVal, form.DBDatasources["@BOY_38_ALLOC_EMP"], true, Matrix.AllocatedEmployees.Columns.EmployeeId, true);
        }

        /// <summary>
        /// Loads each row into the datasource and sums its hours, then stores the total in the
        /// AllocatedHours user datasource. An empty matrix gives 0, and rows of 3, 2 and 1.5 hours
        /// give 6.5.
        /// </summary>
        private static void SetAllocatedHoursTotal(B1Form form)
        {
            var matrix = form.Matrixes[Matrix.AllocatedEmployees.Uid];
            double totalHours = 0;
            var hoursCol = matrix.Columns[Matrix.AllocatedEmployees.Columns.Hours];
            for (int i = 1; i <= matrix.RowCount; i++)
            {
                matrix.GetLineData(i);
                totalHours += hoursCol.GetDataSourceValueAsDouble();
            }

            form.UserDatasources[UserDatasource.AllocatedHours].ValueAsDouble = totalHours;
        }

        /// <summary>
        /// Removes the selected row from the allocated-employees matrix and its table, passing the
        /// no-line-selected message for when nothing is selected. The hours total is recomputed
        /// only when a row was actually deleted.
        /// </summary>
        private static void RemoveEmployee(B1Form eventForm, B1ItemEvent pVal)
        {
	        var matrix = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            bool wasDeleted = matrix.Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_38_ALLOC_EMP"], true, SboTranslation.NoLineSelected, true);
	        if (wasDeleted)
		        SetAllocatedHoursTotal(eventForm);
        }

	    /// <summary>
	    /// Opens the form without sales-order data; a task id loads that task, while no id starts a
	    /// new entry.
	    /// </summary>
	    public static void OpenForm(int? taskId = null)
		{
            OpenForm(null, null, null, null, null, taskId);
        }

	    /// <summary>
	    /// Builds the form through DesignForm, then sets auto numbering, combo values, per-mode
	    /// enabled states, cost-accounting dimensions and the employee and owner choices. A task id
	    /// puts the form into find mode with that id and applies billing and connection visibility;
	    /// without one, new-entry defaults are written. Sales-order prefill runs only when order
	    /// entry, line number, delivery date and quantity are all given; description may be null.
	    /// The form is unfrozen and updated last.
	    /// </summary>
	    public static void OpenForm(int? salesOrderDocEntry, int? lineNum, DateTime? deliveryDate, double? quantity, string description, int? taskId = null)
	    {
	        // Reuses the stored form definition when there is one; otherwise the layout is built
	        // and saved first.
	        var eventForm = DesignForm();

	        try
	        {
	            eventForm.Freeze();

	            eventForm.SetNextAutoNumber(EditText.Name);

                SetValidValuesOnComboboxes(eventForm);

                // The listed fields are first disabled in every mode; the next two calls re-enable
                // a subset for add mode and for find mode. Later calls win for the modes they
                // name, so this order matters.
                eventForm.MassSetEnabledStatus(
                    BoAutoFormMode.afm_All, false,
                    EditText.AllocatedHours,
                    EditText.ConnectedObjectId,
                    ComboBox.ConnectedObjectType,
                    EditText.CardCode,
                    EditText.CardName,
                    EditText.InvoicedAmount,
                    EditText.FixedPriceForSalesOrder,
                    ComboBox.FixedPriceCurrencyForSalesOrder
                    );
                // The connection type and connected object can only be chosen while adding a task.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, true, EditText.ConnectedObjectId, ComboBox.ConnectedObjectType);
                // In find mode the computed and card fields become enabled so they can be typed
                // into.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.AllocatedHours, EditText.CardCode, EditText.CardName, ComboBox.ConnectedObjectType, EditText.InvoicedAmount);

                var taskIdEditText = eventForm.EditTexts[EditText.DocEntry];
                // The task id cannot be edited in OK or add mode; find mode leaves it enabled.
                taskIdEditText.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                taskIdEditText.SetEnabledStatus(BoAutoFormMode.afm_Add, false);

                var staticTextProfitCentre1 = eventForm.StaticTexts[StaticText.ProfitCentre1];
                var staticTextProfitCentre2 = eventForm.StaticTexts[StaticText.ProfitCentre2];
                var staticTextProfitCentre3 = eventForm.StaticTexts[StaticText.ProfitCentre3];
                var staticTextProfitCentre4 = eventForm.StaticTexts[StaticText.ProfitCentre4];
                var staticTextProfitCentre5 = eventForm.StaticTexts[StaticText.ProfitCentre5];

                // Dimensions 2 to 5 start hidden and are shown below only if they are active;
                // dimension 1 keeps its designed visibility and default caption unless it is
                // active.
                staticTextProfitCentre2.Visible = false;
                staticTextProfitCentre3.Visible = false;
                staticTextProfitCentre4.Visible = false;
                staticTextProfitCentre5.Visible = false;

                var editTextProfitCentre1 = eventForm.EditTexts[EditText.ProfitCentre1];
                var editTextProfitCentre2 = eventForm.EditTexts[EditText.ProfitCentre2];
                var editTextProfitCentre3 = eventForm.EditTexts[EditText.ProfitCentre3];
                var editTextProfitCentre4 = eventForm.EditTexts[EditText.ProfitCentre4];
                var editTextProfitCentre5 = eventForm.EditTexts[EditText.ProfitCentre5];

                editTextProfitCentre2.Visible = false;
                editTextProfitCentre3.Visible = false;
                editTextProfitCentre4.Visible = false;
                editTextProfitCentre5.Visible = false;

                // Captions come from the dimension descriptions, so each active dimension is
                // labelled with its configured name.
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension1().Active)
                    {
                        staticTextProfitCentre1.Caption = CostAccountingHelper.Dimension1().Description;
                        staticTextProfitCentre1.Visible = true;
                        editTextProfitCentre1.Visible = true;
                    }
                    if (CostAccountingHelper.Dimension2().Active)
                    {
                        staticTextProfitCentre2.Caption = CostAccountingHelper.Dimension2().Description;
                        staticTextProfitCentre2.Visible = true;
                        editTextProfitCentre2.Visible = true;
                    }
                    if (CostAccountingHelper.Dimension3().Active)
                    {
                        staticTextProfitCentre3.Caption = CostAccountingHelper.Dimension3().Description;
                        staticTextProfitCentre3.Visible = true;
                        editTextProfitCentre3.Visible = true;
                    }
                    if (CostAccountingHelper.Dimension4().Active)
                    {
                        staticTextProfitCentre4.Caption = CostAccountingHelper.Dimension4().Description;
                        staticTextProfitCentre4.Visible = true;
                        editTextProfitCentre4.Visible = true;
                    }
                    if (CostAccountingHelper.Dimension5().Active)
                    {
                        staticTextProfitCentre5.Caption = CostAccountingHelper.Dimension5().Description;
                        staticTextProfitCentre5.Visible = true;
                        editTextProfitCentre5.Visible = true;
                    }
                }
                
                var employees = EmployeeController.GetEmployees();
                // The employee list is limited to the ids returned by GetEmployees, the same set
                // offered as owners below.
                eventForm.ChooseFromLists[ChooseFromList.EmployeeCode].SetConditions(new B1Conditions("EmpId", employees.Select(x => x.Id)));

                // ToDictionary throws if GetEmployees returns the same id twice.
                var ownerDictionary = employees
                    .ToDictionary(x => x.Id.ToString(), y => y.FullName);

                // A "-1" entry is placed first so a task can have no owner.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref ownerDictionary);

                var ownerComboBox = eventForm.ComboBoxes[ComboBox.Owner];
                ownerComboBox.ExpandType = BoExpandType.et_ValueDescription;
                ownerComboBox.SetValidValues(ownerDictionary);

                if (taskId.HasValue)
                {
                    // The task id is written into the DocEntry edit text (bound to DocNum) while
                    // in find mode, and item "1" is given focus.
                    eventForm.Mode = BoFormMode.fm_FIND_MODE;
                    taskIdEditText.ValueAsInteger = taskId.Value;
                    eventForm.Buttons["1"].Focus();

                    // Only FixedPrice unhides the BP fixed price, its currency and label here.
                    var billingType = (BillingType) eventForm.ComboBoxes[ComboBox.BillingType].GetDataSourceValueAsInteger();

                    if (billingType == BillingType.FixedPrice)
                    {
                        eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForBp].Visible = true;
                        eventForm.StaticTexts[StaticText.FixedPrice].Visible = true;
                        eventForm.EditTexts[EditText.FixedPriceForBp].Visible = true;
                    }
                    var connectionType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
                    SetVisibility(eventForm, connectionType != ConnectedObjectController.TypeCodeSalesOrder);

                    SetBilledAmount(eventForm);
                }
                else
                {
                    // A new entry gets the configured defaults before the first Update.
                    MakeFormReadyForNewEntry(eventForm);
                    eventForm.Update();
                }             
    
                // All four values must be present to prefill from a sales order; otherwise the
                // form stays as prepared above.
                if (salesOrderDocEntry.HasValue &&
                    lineNum.HasValue &&
                    deliveryDate.HasValue &&
                    quantity.HasValue)
                {
                    eventForm.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger = salesOrderDocEntry.Value;
                    eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsInteger = lineNum.Value;
                    // ToString on the nullable order entry gives its number as text, which is the
                    // key for a sales-order connection.
                    var obj = ConnectedObjectController.GetConnectedObject(ConnectedObjectController.TypeCodeSalesOrder, salesOrderDocEntry.ToString());

                    var ds = eventForm.DBDatasources["@" + FormType];
                    ds.SetValue("U_BOY_CONNOBJID", obj.Id);
                    ds.SetValue("U_BOY_CONNOBJ", obj.ConnectedObjectType);
                    ds.SetValue("U_BOY_BP_C", obj.CardCode);
                    ds.SetValue("U_BOY_BP_N", obj.CardName);
                    ds.SetValue("U_BOY_END_DT", deliveryDate.Value);
                    // The task starts today with the default open status, budget hours equal to
                    // the line quantity and the description as its name.
                    ds.SetValue("U_BOY_ST_DT", DateTime.Today);
                    ds.SetValue("U_BOY_STAT", TaskStatusController.GetDefaultOpenTaskStatus().Code);
                    ds.SetValue("U_BOY_HOURS", quantity.Value);
                    ds.SetValue("U_BOY_NAME", description);
                    SetConnectedObjectType(eventForm);
                    SetVisibility(eventForm, false);
                }
      
	        }
	        finally
	        {
	            eventForm.UnFreeze();
            }

	        // Called after UnFreeze so the form redraws with every change made above.
	        eventForm.Update();
        }

        /// <summary>
        /// Loads the valid values of the task type, connection type, both currency, task status and
        /// both transport combos on every open. Billing type and billing format get only their
        /// ExpandType here; their values are set once in DesignForm.
        /// </summary>
        private static void SetValidValuesOnComboboxes(B1Form eventForm)
        {
            var taskTypes = TaskTypeController.GetTaskTypesAsValidValues();
            var taskTypeCombo = eventForm.ComboBoxes[ComboBox.TaskType];
            taskTypeCombo.ExpandType = BoExpandType.et_ValueDescription;
            taskTypeCombo.SetValidValues(taskTypes);

            var connectedObjectTypes = ConnectedObjectController.GetConnectedObjectsAsValidValues();
            var connectedObjectTypesCombo = eventForm.ComboBoxes[ComboBox.ConnectedObjectType];
            connectedObjectTypesCombo.ExpandType = BoExpandType.et_ValueDescription;
            connectedObjectTypesCombo.SetValidValues(connectedObjectTypes);



            // Both currency combos share one list and keep their default expand type.
            var currencies = ValidValuesHelper.Common.Currencies;
            var currencyCombo1 = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForBp];
            currencyCombo1.SetValidValues(currencies);

            var currencyCombo2 = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForSalesOrder];
            currencyCombo2.SetValidValues(currencies);

            var taskStatusCombo = eventForm.ComboBoxes[ComboBox.TaskStatus];
            taskStatusCombo.ExpandType = BoExpandType.et_ValueDescription;
            taskStatusCombo.SetValidValues(TaskStatusController.GetTaskStatusesAsValidValues());

            var transportTimeRegistrationCombo = eventForm.ComboBoxes[ComboBox.TransportTimeRegistration];
            transportTimeRegistrationCombo.ExpandType = BoExpandType.et_ValueDescription;
            transportTimeRegistrationCombo.SetValidValues(TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues());

            var transportRegistrationCombo = eventForm.ComboBoxes[ComboBox.TransportUnitRegistration];
            transportRegistrationCombo.ExpandType = BoExpandType.et_ValueDescription;
            transportRegistrationCombo.SetValidValues(TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues());

            eventForm.ComboBoxes[ComboBox.BillingType].ExpandType = BoExpandType.et_ValueDescription;
            eventForm.ComboBoxes[ComboBox.BillingFormat].ExpandType = BoExpandType.et_ValueDescription;
        }

        /// <summary>
        /// Writes new-entry defaults: the default open status, today as start date, a zero billed
        /// amount in the local currency and a zero sales-order fixed price. Configuration values
        /// are written only when set (non-empty, not No, not 0), so unset options leave the fields
        /// as they are. Profit-centre dimensions 2 to 5 are only defaulted when multi-dimension
        /// accounting is on and the dimension is active.
        /// </summary>
        private static void MakeFormReadyForNewEntry(B1Form eventForm)
        {
            // The status has to be set before OpenCloseTaskEditablility runs below, since that
            // method reads it from the combo.
            eventForm.ComboBoxes[ComboBox.TaskStatus].SetDatasourceValue(TaskStatusController.GetDefaultOpenTaskStatus().Code);
            eventForm.EditTexts[EditText.StartDate].SetDatasourceValue(DateTime.Today);

            // The billed amount is stored as the formatted text of a B1Price, the same form
            // SetBilledAmount produces.
            eventForm.UserDatasources[UserDatasource.BilledAmount].ValueAsString = (new B1Price(Currencies.GetLocalCurrency(), 0)).ToString();
            eventForm.UserDatasources[UserDatasource.FixedPriceForSalesOrder].ValueAsDouble = 0;

            eventForm.StaticTexts[StaticText.CanRegisterHours].Caption = string.Empty;
            eventForm.StaticTexts[StaticText.CanBeBilled].Caption = string.Empty;

            // An empty connection type shows the card code fields, matching a form with no type
            // chosen.
            ShowHideCardCode(eventForm, string.Empty);

            // Writes the captions for the default status over the blanks set just above and
            // enables the fields it allows.
            OpenCloseTaskEditablility(eventForm);

            var ds = eventForm.DBDatasources["@" + FormType];

            // Each default below is written only when the configuration sets it; a blank or No
            // option leaves the field unchanged.
            var configuration = ConfigurationController.GetConfiguration();

            if (!string.IsNullOrEmpty(configuration.DefaultTimeItem))
                ds.SetValue("U_BOY_ITM", configuration.DefaultTimeItem);

            // The No value counts as no default for both transport registration options.
            if (configuration.DefaultTransportTimeReg != TransportTimeRegistration.No)
                ds.SetValue("U_BOY_USETTR", (int)configuration.DefaultTransportTimeReg);

            if (configuration.DefaultTransportUnitReg != TransportRegistration.No)
                ds.SetValue("U_BOY_USETR", (int)configuration.DefaultTransportUnitReg);

            if (!string.IsNullOrEmpty(configuration.DefaultProfitCenter1))
                ds.SetValue("U_BOY_PRFC", configuration.DefaultProfitCenter1);

            // Dimension 1 is defaulted above regardless of this setting; dimensions 2 to 5 only
            // when active.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                    if (!string.IsNullOrEmpty(configuration.DefaultProfitCenter2))
                        ds.SetValue("U_BOY_PRFC2", configuration.DefaultProfitCenter2);

                if (CostAccountingHelper.Dimension3().Active)
                    if (!string.IsNullOrEmpty(configuration.DefaultProfitCenter3))
                        ds.SetValue("U_BOY_PRFC3", configuration.DefaultProfitCenter3);

                if (CostAccountingHelper.Dimension4().Active)
                    if (!string.IsNullOrEmpty(configuration.DefaultProfitCenter4))
                        ds.SetValue("U_BOY_PRFC4", configuration.DefaultProfitCenter4);

                if (CostAccountingHelper.Dimension5().Active)
                    if (!string.IsNullOrEmpty(configuration.DefaultProfitCenter5))
                        ds.SetValue("U_BOY_PRFC5", configuration.DefaultProfitCenter5);
            }

            if (!string.IsNullOrEmpty(configuration.DefaultTransportTimeRegItem))
                ds.SetValue("U_BOY_USETTRIC", configuration.DefaultTransportTimeRegItem);

            if (!string.IsNullOrEmpty(configuration.DefaultTransportUnitRegItem))
                ds.SetValue("U_BOY_USETRIC", configuration.DefaultTransportUnitRegItem);

            if (!string.IsNullOrEmpty(configuration.DefaultProject))
                ds.SetValue("U_BOY_PROJ", configuration.DefaultProject);

            if (!string.IsNullOrEmpty(configuration.DefaultTaskType))
                ds.SetValue("U_BOY_TASK_TYPE", configuration.DefaultTaskType);

            if (configuration.DefaultBillingFormat != 0)
                ds.SetValue("U_BOY_INV_FORM", (int)configuration.DefaultBillingFormat);

            // The owner defaults to the current user's employee only when the user is linked to
            // one; otherwise the field is left unchanged.
            if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
            {
                ds.SetValue("U_BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            

            // With a default connection type, ChangeConnectionType applies its side effects
            // (clearing connection fields, visibility, and for sales orders the billing format),
            // then the Name field gets focus.
            if (!string.IsNullOrEmpty(configuration.DefaultConnectionType))
            {
                eventForm.ComboBoxes[ComboBox.ConnectedObjectType].SetDatasourceValue(configuration.DefaultConnectionType);
                ChangeConnectionType(eventForm);

                eventForm.EditTexts[EditText.Name].Focus();
            }
        }

        /// <summary>
        /// Builds the billed-amount text from the stored U_BOY_INV_AM amount and U_BOY_INV_AM_C
        /// currency and writes it into the BilledAmount text datasource, which is 254 characters
        /// wide.
        /// </summary>
        private static void SetBilledAmount(B1Form form)
        {
            var ds = form.DBDatasources["@" + FormType];
            double amount = ds.GetValueAsDouble("U_BOY_INV_AM");
            string currency = ds.GetValueAsString("U_BOY_INV_AM_C");
            form.UserDatasources[UserDatasource.BilledAmount].ValueAsString = (new B1Price(new B1Currency(currency), amount)).ToString();
        }
    }
}
