/*
 * SAP Business One UI form for setting the remote-access user, password and role of one employee.
 * OpenForm builds or loads the form layout, stores the employee id in a user datasource and fills
 * the fields from EmployeeRemoteAccessController. A press of item "1" in update mode is caught
 * before the action in EventItem, and UpdateData then validates the values, saves them through the
 * controller and closes the form. Item and datasource ids live in the nested structs, so the
 * designer, loader and event code all use the same keys.
 */
using System;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    public class EmployeeRemoteAccessForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_RASF";

        public EmployeeRemoteAccessForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only this form type, and only item "1" pressed in update mode before the action, is
            // handled here; every event first goes to the base adapter.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                UpdateData(eventForm, pVal);
            }
        }

        private static void UpdateData(B1Form eventForm, B1ItemEvent pVal)
        {
            // Role is held as an integer in the datasource and cast to EmployeeRemoterAccessRole.
            var employeeId = eventForm.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;
            var employeeData = new EmployeeRemoteAccess(eventForm.UserDatasources[Userdatasource.User].ValueAsString, eventForm.UserDatasources[Userdatasource.Password].ValueAsString, (EmployeeRemoterAccessRole)eventForm.UserDatasources[Userdatasource.Role].ValueAsInteger);

            // Every path here sets BubbleEvent to false, whether a check fails, the save succeeds
            // or it throws, so SAP's own handling of the press is cancelled and only this method
            // saves. On a validation failure the form stays open with focus on the empty field.
            if (String.IsNullOrEmpty(employeeData.User))
            {
                Notification.StatusbarError(SboTranslation.UserCantBeEmpty);
                eventForm.EditTexts[EditText.User].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            if (String.IsNullOrEmpty(employeeData.Pass))
            {
                Notification.StatusbarError(SboTranslation.PasswordCantBeEmpty);
                eventForm.EditTexts[EditText.Password].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            try
            {
                EmployeeRemoteAccessController.UpdateEmployeeData(employeeId, employeeData);
                pVal.BubbleEvent = false;
                eventForm.Close();
                Notification.StatusbarSuccess(SboTranslation.RemoteAccessSaved);
            }
            catch (Exception ex)
            {
                pVal.BubbleEvent = false;
                // A failed save is logged in full and only the message is shown, leaving the form
                // open for another try.
                Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
                Notification.StatusbarError(ex.Message);
            }
        }

        public static void OpenForm(int employeeId)
        {
            var form = DesignForm();

            try
            {
                // Freezing stops redraws while the fields are filled, and the finally block
                // unfreezes the form even when a lookup throws.
                form.Freeze();
                form.Centrer();
                form.AddEnviromentInformationToTitle();
                form.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger = employeeId;
                form.ComboBoxes[Combobox.Role].SetValidValues(EmployeeRemoteAccessController.GetRolesAsValidValues());

                var userData = EmployeeRemoteAccessController.GetEmployeeData(employeeId);

                form.UserDatasources[Userdatasource.User].ValueAsString = userData.User;

                // When a password is stored, the field receives a fixed literal rather than the
                // stored value; with none stored, the field is left untouched.
                if (!String.IsNullOrEmpty(userData.Pass))
                {
                    form.UserDatasources[Userdatasource.Password].ValueAsString = "DUMMY_%#¤%1";
                }

                form.UserDatasources[Userdatasource.Role].ValueAsInteger = Convert.ToInt32(userData.Role);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A null from GetFromXml means there is no saved layout. The form is then built from
            // scratch with its datasources, labels, fields and combo box, and saved with
            // SaveToXML.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.RemoteAccessSetup, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 350, 130, true);
                form.UserDatasources.Add(Userdatasource.EmployeeId, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.Password, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.Role, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.User, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                var lblUserName = form.StaticTexts.Add(StaticText.User, SboTranslation.User, 100);
                var lblUserPassword = form.StaticTexts.Add(StaticText.Password, SboTranslation.Password, 100);
                var lblUserRole = form.StaticTexts.Add(StaticText.Role, SboTranslation.Role, 100);

                var txtUser = form.EditTexts.Add(EditText.User, SboTranslation.User, Userdatasource.User, 200);
                var txtPass = form.EditTexts.Add(EditText.Password, SboTranslation.Password, Userdatasource.Password, 200);
                txtPass.IsPassword = true;
                var cmbRole = form.ComboBoxes.Add(Combobox.Role, true, Userdatasource.Role, 200);

                lblUserName.Move(5, 5);

                form.PlaceItems(2, true, lblUserName, txtUser, lblUserPassword, txtPass, lblUserRole, cmbRole);
                form.SetTabOrder(txtUser, txtPass, cmbRole);
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }

        private struct Combobox
        {
            public const string Role = "BOY_CB1";
        }

        private struct StaticText
        {
            public const string User = "BOY_S1";
            public const string Password = "BOY_S2";
            public const string Role = "BOY_S3";
        }

        private struct EditText
        {
            public const string User = "BOY_E1";
            public const string Password = "BOY_E2";
        }

        private struct Userdatasource
        {
            public const string User = "BOY_U1";
            public const string Password = "BOY_U2";
            public const string Role = "BOY_U3";
            public const string EmployeeId = "BOY_U4";
        }
    }
}
