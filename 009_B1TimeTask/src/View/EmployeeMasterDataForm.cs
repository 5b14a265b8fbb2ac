/*
 * Extends form type 60100 with a TimeTask folder. Its pane holds a work-week template field with a
 * choose-from-list and a link button, a vehicle identification number field, and a remote access
 * button; both fields are bound to user fields on OHEM. Item events drive the flow: loading the
 * form builds these controls, pressing the folder shows pane 20, choosing a template writes its
 * DocEntry into the field, and the link and remote access buttons open their own forms. A
 * successful add, update or delete clears the employee cache, and menu event 1283 is cancelled for
 * employees that still have registrations or tasks.
 */
namespace B1TimeTask.View
{
    using System;

    /// <summary>
    /// The ModuleFormAdapter for the employee master data form (60100).
    /// </summary>
    public class EmployeeMasterDataForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// These nested structs only group item UIDs and the pane number as constants. The UIDs
        /// must match those passed to the Add calls in DesignForm and tested in EventItem.
        /// </summary>
        private struct LinkedButton
        {
            public const string WorkWeekTemplate = "BOY_38_3";
        }

        private struct Button
        {
            public const string SetupRemoteAccess = "BOY_38_8";
        }

        private struct Folder
        {
            public const string TimeTaskFolder = "BOY_38_1";
        }

        private struct PaneLevel
        {
            public const int TimeTaskPane = 20;
        }

        private struct StaticText
        {
            public const string WorkWeekTemplate = "BOY_38_6";
            public const string VehicleIdentificationNumber = "BOY_38_7";
        }

        private struct EditText
        {
            public const string WorkWeekTemplate = "BOY_38_4";
            public const string VehicleIdentificationNumber = "BOY_38_5";
        }

        private struct ChooseFromList
        {
            public const string WorkWeekTemplate = "BOY_38_2";
        }

        /// <summary>
        /// Each branch returns once it has handled the event, so one item event triggers at most
        /// one action. Events from other form types pass through untouched.
        /// </summary>
        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "60100")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Folder.TimeTaskFolder))
                {
                    eventForm.PaneLevel = PaneLevel.TimeTaskPane;
                    return;
                }

                // HandleWorkWeekSelected copies the chosen DocEntry into the template field.
                if (pVal.IsChooseFromList(EditText.WorkWeekTemplate, ChooseFromList.WorkWeekTemplate))
                {
                    HandleWorkWeekSelected(pVal, eventForm);
                    return;
                }

                if (pVal.IsItemPressed(LinkedButton.WorkWeekTemplate, SBO.UI.Events.EventState.Before))
                {
                    int workWeekTemplateDocEntry = eventForm.EditTexts[EditText.WorkWeekTemplate].ValueAsInteger;
                    WorkWeekTemplateForm.OpenForm(workWeekTemplateDocEntry);
                    // Cancelling here stops the platform's own link handling, so only the template
                    // form opens.
                    pVal.BubbleEvent = false;
                    return;
                }

                if (pVal.IsItemPressed(Button.SetupRemoteAccess, SBO.UI.Events.EventState.Before))
                {
                    OpenRemoteAccess(eventForm);
                    return;
                }
            }
        }

        private static void OpenRemoteAccess(SBO.UI.B1Form eventForm)
        {
            // Remote access setup is refused with a status bar error unless the form is in OK
            // mode.
            if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_OK_MODE)
            {
                SBO.UI.Notification.StatusbarError(LRF.Translation.RemoteAccessCanOnlyBeSetUpInOkMode);
                return;
            }
            // The integer in item 33 is passed as the employee key; CheckForUsageOfEmployee reads
            // the same item.
            int employeeKey = eventForm.EditTexts["33"].ValueAsInteger;

            SBO.QuariFen.View.EmployeeRemoteAccessForm.OpenForm(employeeKey);
        }

        public override void EventFormData(SBO.UI.Events.B1FormDataEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            // Only a successful add, update or delete on form 60100 clears EmployeeController's
            // caches, so the next lookup reloads employees and their templates from the database.
            if (pVal.ActionSuccess)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.FormTypeEx == "60100")
                    {
                        Control.EmployeeController.RefreshCache();
                    }
                }
            }
        }

        public override void EventMenu(SBO.UI.Events.B1MenuEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "1283":
                    {
                        // This check runs only before the action and only for form 60100, so
                        // setting BubbleEvent to false in CheckForUsageOfEmployee can still cancel
                        // it.
                        if (pVal.BeforeAction && eventForm.TypeEx == "60100")
                        {
                            CheckForUsageOfEmployee(eventForm, pVal);
                        }

                        break;
                    }
            }
        }

        private static void CheckForUsageOfEmployee(SBO.UI.B1Form eventForm, SBO.UI.Events.B1MenuEvent pVal)
        {
            int employeeKey = eventForm.EditTexts["33"].ValueAsInteger;
            bool employeeHasUsage = Control.RegistrationController.HasEmployeeRegistrations(employeeKey);

            // Check task, if there is use some messages
            bool employeeIsOnTasks = Control.TaskController.IsEmployeeOnTasks(employeeKey);

            // Both checks run even when the first is already true; either one blocks the action
            // with a status bar error.
            if (employeeHasUsage || employeeIsOnTasks)
            {
                SBO.UI.Notification.StatusbarError(LRF.Translation.CannotRemoveThisEmployeeAsItIsUsedByB1TimeTask);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Writes the chosen template's DocEntry as text into the bound template field.
        /// </summary>
        private static void HandleWorkWeekSelected(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            try
            {
                string workWeekTemplateDocEntry = pVal.SelectedObjects.GetValueAsString("DocEntry");
                eventForm.EditTexts[EditText.WorkWeekTemplate].ValueAsString = workWeekTemplateDocEntry;
            }
            catch (Exception)
            {
                // If reading or writing the value throws, the exception is swallowed and, outside
                // add mode, the form is switched to update mode.
                if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        private static void DesignForm(SBO.UI.B1Form eventForm)
        {
            try
            {
                // The form stays frozen while items are added, and the finally block unfreezes it
                // even if a step throws, so it is never left frozen.
                eventForm.Freeze();

                // The choose-from-list is registered first because the template edit text refers
                // to its UID in SetChooseFromList below.
                eventForm.ChooseFromLists.Add(ChooseFromList.WorkWeekTemplate, "BOY_38_WORKWEEKTMPL", false);

                var timeTaskFolder = eventForm.Folders.Add(Folder.TimeTaskFolder, LRF.Translation.B1TimeTask, "26");
                // Places the folder tab 100 units from the right edge; for example, left is 500 on
                // a form 600 wide.
                timeTaskFolder.Left = eventForm.Width - 100;

                var workWeekLabel = eventForm.StaticTexts.AddToPane(PaneLevel.TimeTaskPane, StaticText.WorkWeekTemplate, LRF.Translation.WorkWeekTemplate, 150);
                eventForm.StaticTexts.AddToPane(PaneLevel.TimeTaskPane, StaticText.VehicleIdentificationNumber, LRF.Translation.VehicleIdentificationNumber, 150);

                var vinEditText = eventForm.EditTexts.AddToPane(PaneLevel.TimeTaskPane, EditText.VehicleIdentificationNumber, LRF.Translation.VehicleIdentificationNumber, "OHEM", "U_BOY_38_VIN", 150);
                var workWeekEditText = eventForm.EditTexts.AddToPane(PaneLevel.TimeTaskPane, EditText.WorkWeekTemplate, LRF.Translation.WorkWeekTemplate, "OHEM", "U_BOY_38_WWT", 150);
                workWeekEditText.SetChooseFromList(ChooseFromList.WorkWeekTemplate, "DocEntry");

                // The link button's linked object type is GL accounts, and EventItem cancels its
                // default action and opens the work-week template form instead.
                eventForm.LinkedButtons.AddToPane(PaneLevel.TimeTaskPane, LinkedButton.WorkWeekTemplate, EditText.WorkWeekTemplate, SAPbouiCOM.BoLinkedObject.lf_GLAccounts);
                var setupRemoteAccessButton = eventForm.Buttons.AddToPane(PaneLevel.TimeTaskPane, Button.SetupRemoteAccess, LRF.Translation.SetupRemoteAccess, 150);

                // Anchors the template label 200 units above the form's bottom edge at left 10;
                // for example, top is 400 on a form 600 high.
                int topPosition = eventForm.Height - 200;
                workWeekLabel.Move(10, topPosition);

                eventForm.PlaceItems(1, true, StaticText.WorkWeekTemplate, EditText.WorkWeekTemplate, StaticText.VehicleIdentificationNumber, EditText.VehicleIdentificationNumber);
                setupRemoteAccessButton.PlaceBelow(vinEditText, 10);
                // The link button was added earlier, so its UID already exists when the edit text
                // is linked to it.
                workWeekEditText.LinkToLinkButton(LinkedButton.WorkWeekTemplate);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Passes the add-on data to the base adapter; all behaviour comes from the overridden
        /// event handlers.
        /// </summary>
        public EmployeeMasterDataForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
        }
    }
}
