/*
 * Shows a small fixed form for editing the stored database login and for choosing Windows
 * authentication or a user name with password. OpenForm designs the form or loads a saved design.
 * It then fills the form from DatabaseInformationController while frozen and enables or disables
 * the credential fields to match the stored choice. EventItem handles presses on this form type.
 * The test button tries a connection built from the entered values and the current company. OK in
 * update mode saves through the controller and closes the form, and the two option buttons toggle
 * the fields.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;
using Connection = SBO.DI.Connection;

namespace SBO.QuariFen.View
{
    public class DatabaseInformationInternalForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the key of this form's saved design and limits EventItem to events from this
        /// form.
        /// </summary>
        public const string FormType = "BOY_SBO_DBIFI";

        public DatabaseInformationInternalForm(AddonData addonData) : base(addonData)
        { }

        public static void OpenForm()
        {
            var newForm = DesignForm();

            try
            {
                // Freezing holds back screen updates while values are set. The finally block
                // unfreezes the form even if loading the stored values throws.
                newForm.Freeze();

                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                newForm.UserDatasources[Userdatasource.Username].ValueAsString = databaseInformation.DatabaseUsername;
                newForm.UserDatasources[Userdatasource.Password].ValueAsString = databaseInformation.DatabasePassword;

                // The W and U codes must equal the option buttons' ValOn values, so writing the
                // datasource selects the matching button.
                if (databaseInformation.UseIntegratedSecurity)
                {
                    newForm.UserDatasources[Userdatasource.ConnectionType].ValueAsString = "W";
                    SwithToWindowsAuthentication(newForm);
                }
                else
                {
                    newForm.UserDatasources[Userdatasource.ConnectionType].ValueAsString = "U";
                    SwithToUsernameAndPassword(newForm);
                }
            }
            finally
            {
                newForm.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Once SaveToXML below has stored a design, later calls return it here and skip every
            // build step.
            var form = B1Form.GetFromXml(FormType);
            if (form != null) return form;

            form = new B1Form(SboTranslation.DatabaseInformation, FormType, BoFormBorderStyle.fbs_Fixed, width: 330, height: 140, addOkAndCancelButtons: true);

            form.UserDatasources.Add(Userdatasource.Username, BoDataType.dt_SHORT_TEXT, 254);
            form.UserDatasources.Add(Userdatasource.Password, BoDataType.dt_SHORT_TEXT, 254);
            // One character is enough to hold the W or U code.
            form.UserDatasources.Add(Userdatasource.ConnectionType, BoDataType.dt_SHORT_TEXT, 1);

            var usernameLabel = form.StaticTexts.Add(StaticText.Username, SboTranslation.Username);
            var passwordLabel = form.StaticTexts.Add(StaticText.Password, SboTranslation.Password);

            var username = form.EditTexts.Add(EditText.Username, SboTranslation.Username, Userdatasource.Username, 150);
            var password = form.EditTexts.Add(EditText.Password, SboTranslation.Password, Userdatasource.Password, 150);
            password.IsPassword = true;

            // Placed off screen, this field takes focus before the credential fields are disabled.
            var dummy = form.EditTexts.Add(EditText.DummyItemForFocus, "Dummy item for focus");
            dummy.MoveOffScreen();

            // Both option buttons bind to ConnectionType, so selecting one writes its ValOn code
            // into that datasource.
            var useWindowsAuthenticationOption = form.OptionBtns.Add(RadioButtons.UseWindowsAuthentication, "Use Windows Authentication", Userdatasource.ConnectionType, string.Empty);
            useWindowsAuthenticationOption.Width = 300;
            
            var useUsernameAndPasswordOption = form.OptionBtns.Add(RadioButtons.UseTheFollowingUsernameAndPassword, "Use the following User Name and Password", Userdatasource.ConnectionType, RadioButtons.UseWindowsAuthentication);
            useUsernameAndPasswordOption.Width = 300;

            // Each button's ValOn is the other's ValOff, so the single-character datasource holds
            // W when Windows authentication is selected and U otherwise.
            useWindowsAuthenticationOption.ValOn = "W";
            useWindowsAuthenticationOption.ValOff = "U";
            useUsernameAndPasswordOption.ValOn = "U";
            useUsernameAndPasswordOption.ValOff = "W";

            form.Buttons.AddBottomRight(Button.TestConnection, SboTranslation.TestConnection, 100);

            useWindowsAuthenticationOption.Move(5, 5);
            useUsernameAndPasswordOption.PlaceBelow(useWindowsAuthenticationOption);
            usernameLabel.PlaceBelow(useUsernameAndPasswordOption);
            usernameLabel.Move(20, 0);

            // Lays out the label and field pairs beneath the option buttons, starting from the
            // indented user name label.
            form.PlaceItems(alternatingLeftMargin: 2, moveBeneath: true, usernameLabel, username, passwordLabel, password);

            form.SetTabOrder(username, password, dummy);

            form.AddSupportForHebrewLanguage();
            form.SaveToXML();

            return form;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every form; only events from this form type get past
            // the next check.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

            // Each branch returns, so one press triggers at most one action. Test and save run
            // before action, which lets them cancel B1's own handling.
            if (pVal.IsItemPressed(Button.TestConnection, EventState.BeforeAction))
            {
                TestConnection(pVal, eventForm);
                return;
            }

            // Item 1 is the standard OK button, and pressing it saves only while the form is in
            // update mode.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                SetDatabaseInformation(pVal, eventForm);
                return;
            }

            if (pVal.IsItemPressed(RadioButtons.UseWindowsAuthentication))
            {
                SwithToWindowsAuthentication(eventForm);
                return;
            }

            if (pVal.IsItemPressed(RadioButtons.UseTheFollowingUsernameAndPassword))
            {
                SwithToUsernameAndPassword(eventForm);
                return;
            }
        }

        /// <summary>
        /// Focus moves to the hidden field before the credential fields are disabled, so neither
        /// field holds focus when it is turned off.
        /// </summary>
        private static void SwithToWindowsAuthentication(B1Form eventForm)
        {
            var usernameEditText = eventForm.EditTexts[EditText.Username];
            var passwordEditText = eventForm.EditTexts[EditText.Password];
            var dummyEditText = eventForm.EditTexts[EditText.DummyItemForFocus];

            dummyEditText.Focus();

            usernameEditText.Enabled = false;
            passwordEditText.Enabled = false;
        }

        /// <summary>
        /// The fields are enabled before the focus call, so the user name field can take focus.
        /// </summary>
        private static void SwithToUsernameAndPassword(B1Form eventForm)
        {
            var usernameEditText = eventForm.EditTexts[EditText.Username];
            var passwordEditText = eventForm.EditTexts[EditText.Password];

            usernameEditText.Enabled = true;
            passwordEditText.Enabled = true;

            usernameEditText.Focus();
        }

        /// <summary>
        /// Reads the values from the form before closing it, and passes the user name and password
        /// on even when Windows authentication is chosen. Setting BubbleEvent to false stops B1's
        /// own handling of the OK press, and the form is closed here instead.
        /// </summary>
        private static void SetDatabaseInformation(B1ItemEvent pVal, B1Form eventForm)
        {
            var username = eventForm.UserDatasources[Userdatasource.Username].ValueAsString;
            var password = eventForm.UserDatasources[Userdatasource.Password].ValueAsString;
            var useIntegratedSecurity = eventForm.OptionBtns[RadioButtons.UseWindowsAuthentication].Selected;

            DatabaseInformationController.SetDatabaseInformation(username, password, useIntegratedSecurity);
            pVal.BubbleEvent = false;
            
            eventForm.Close();
            Notification.StatusbarSuccess(SboTranslation.DatabaseInformationSaved);
        }

        /// <summary>
        /// Cancels B1's handling of the button, then checks the entered values against the server,
        /// database and server type of the current company connection. Nothing is saved: the result
        /// is only shown, with the error message filled into the failure text.
        /// </summary>
        private static void TestConnection(B1ItemEvent pVal, B1Form eventForm)
        {
            pVal.BubbleEvent = false;

            var username = eventForm.UserDatasources[Userdatasource.Username].ValueAsString;
            var password = eventForm.UserDatasources[Userdatasource.Password].ValueAsString;
            var useIntegratedSecurity = eventForm.OptionBtns[RadioButtons.UseWindowsAuthentication].Selected;

            var databaseInformation = new DatabaseInformation(username, password, useIntegratedSecurity, Connection.SboCompany.Server, Connection.SboCompany.CompanyDB, Connection.SboCompany.DbServerType);
            var result = DatabaseInformationController.CanConnect(databaseInformation);

            Notification.MessageBox(result.CanConnect ? SboTranslation.ConnectedSuccessfully : string.Format(SboTranslation.CouldNotConnect, result.ErrorMessage));
        }

        /// <summary>
        /// Item ids must be unique within the form. These private structs keep them as constants
        /// shared by the design code and the event handling.
        /// </summary>
        private struct Button
        {
            public const string TestConnection = "BOY_7";
        }

        private struct EditText
        {
            public const string Username = "BOY_3";
            public const string Password = "BOY_4";
            public const string DummyItemForFocus = "BOY_12";
        }

        private struct RadioButtons
        {
            public const string UseWindowsAuthentication = "BOY_10";
            public const string UseTheFollowingUsernameAndPassword = "BOY_11";
        }

        private struct StaticText
        {
            public const string Username = "BOY_1";
            public const string Password = "BOY_2";
        }

        /// <summary>
        /// The user datasources that the edit fields and option buttons are bound to.
        /// </summary>
        private struct Userdatasource
        {
            public const string Username = "BOY_5";
            public const string Password = "BOY_6";
            public const string ConnectionType = "BOY_9";
        }
    }
}
