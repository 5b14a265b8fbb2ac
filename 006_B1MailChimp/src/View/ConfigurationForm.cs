/*
 * Builds and runs the configuration form. Its items are the API key and secure-connection flag
 * bound to the configuration user table, buttons for clearing caches, syncing and opening the
 * merge tag mapping, and a server pane that sets up a daily scheduled run. OpenForm loads or
 * designs the form, queries the row with Code "Setup" and fills the server pane from an existing
 * schedule or from defaults. EventItem routes button presses and checkbox clicks. Saving in update
 * mode validates the run time and error email, inserts, updates or removes the schedule, then
 * writes the configuration through ConfigurationController.
 */
using System;
using B1MailChimp.Control;
using B1MailChimp.LRF; // DO NOT CHANGE
using SAPbouiCOM;
using SBO.QuariFen;
using Shared.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Model;

namespace B1MailChimp.View {
    /// <summary>
    /// Container for the ConfigurationForm
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter {
        #region Parameters

        #region Consts

        /// <summary>
        /// Defines the component path relative to the startup FOLDER
        /// </summary>
        private const string ServerPath = @"\Components\B1MailChimp\B1MailChimpComponent.exe";

        /// <summary>
        /// Defines the name of the component
        /// </summary>
        private const string ComponentName = "B1 MailChimp";

        /// <summary>
        /// FormType for identification
        /// </summary>
        public const string FormType = "BOY_18_CONF";

        #endregion

        #region Structs

        /// <summary>
        /// Userdatasources of the form
        /// </summary>
        private struct UserdataSource {
            /// <summary>
            /// ServerEnabled has the same id as Checkbox.Enabled, which is why the code reads the
            /// checkbox state through UserDatasources[Checkbox.Enabled].
            /// </summary>
            public const string ServerEnabled = "BOY_14";
            public const string SucessEmail = "BOY_15";
            public const string ErrorEmail = "BOY_16";
            /// <summary>
            /// Hour and minute are kept as separate numeric sources and are only combined into a
            /// DateTime in SaveSchedule.
            /// </summary>
            public const string ServerRunTimeMinute = "BOY_17";
            public const string ServerRunTimeHour = "BOY_18";
        }
        /// <summary>
        /// StaticTexts of the form
        /// </summary>
        private struct StaticText {
            public const string ApiKey = "BOY_02";
            public const string ServerSetup = "BOY_11";
            public const string SucessEmail = "BOY_12";
            public const string ErrorEmail = "BOY_13";
            public const string ServerRunTime = "BOY_21";
            /// <summary>
            /// Label for the ":" shown between the hour and minute fields.
            /// </summary>
            public const string TimeSeperator = "BOY_22";
        }
        /// <summary>
        /// EditTexts of the form
        /// </summary>
        public struct EditText {
            public const string ApiKey = "BOY_01";
            public const string RunTimeHour = "BOY_07";
            public const string RunTimeMin = "BOY_08";
            public const string SucessEmail = "BOY_09";
            public const string ErrorEmail = "BOY_10";
        }

        /// <summary>
        /// CheckBoxes of the form
        /// </summary>
        private struct CheckBox {
            /// <summary>
            /// Bound to the Secure field of the configuration table. The similarly named Checkbox
            /// struct below holds the server switch, which is bound to a user data source instead.
            /// </summary>
            public const string SecureConnection = "BOY_03";
        }

        /// <summary>
        /// Checkbox of the form
        /// </summary>
        private struct Checkbox {
            /// <summary>
            /// Same id as UserdataSource.ServerEnabled; both a click and a double click on it run
            /// ValidateServerEnabled.
            /// </summary>
            public const string Enabled = "BOY_14";
        }

        /// <summary>
        /// Buttons of the form
        /// </summary>
        private struct Button {
            public const string Sync = "BOY_05";
            public const string OpenMergeConfiguration = "BOY_06";
            public const string ClearCache = "BOY_04";
        }

        /// <summary>
        /// Rectangles of the form
        /// </summary>
        private struct Rectangle {
            public const string Server = "BOY_20";
        }
        /// <summary>
        /// PanenLevels of the form
        /// </summary>
        private struct PaneLevels {
            /// <summary>
            /// ValidateServerEnabled and SetScheduleInformation switch the form to this level to
            /// show the items added with AddToPane, and ValidateServerEnabled switches back to 0
            /// otherwise.
            /// </summary>
            public const int Server = 1;
        }
        #endregion

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="addonData">AddOnData</param>
        public ConfigurationForm(AddonData addonData) : base(addonData) {}
        #region B1 Event Handlers

        /// <summary>
        /// EventHandler for ItemEvents thrown on this form
        /// </summary>
        /// <param name="pVal">BusinessOne ItemEvent Object; uses ExtendedItemEvents</param>
        /// <param name="eventForm">Form which loads the event</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            // The base handler runs for every form type; only the handling below is limited to
            // this form.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) {
                return;
            }

            // Only a press of item "1" while the form is in update mode saves; the same press in
            // other modes is not handled here.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE)) {
                UpdateConfiguration(pVal, eventForm);
            } else if (pVal.IsItemPressed(Button.ClearCache)) {
                // Clears every cache held through CacheController, not only the interest groups,
                // and reports it in the status bar.
                CacheController.ClearAllCache();
                Notification.StatusbarSuccess(Translation.CacheCleared);
            } else if (pVal.IsItemPressed(Button.Sync)) {
                SyncMailChimpToSap();
            } else if (pVal.IsItemPressed(Button.OpenMergeConfiguration)) {
                OpenMergeTagConfiguration();
            } else if (pVal.IsClick(Checkbox.Enabled)) {
                // A click and a double click go through the same check.
                ValidateServerEnabled(pVal, eventForm);
            } else if (pVal.IsDoubleClick(Checkbox.Enabled)) {
                ValidateServerEnabled(pVal, eventForm);
            } 
        }

        /// <summary>
        /// Opens the Mergeconfiguration depending on the current configuration screen
        /// </summary>
        private void OpenMergeTagConfiguration() {
            MergeTagsMapperForm.OpenForm();
        }

        /// <summary>
        /// Validates if the server should be enabled. Shows a prompt
        /// then.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        private void ValidateServerEnabled(B1ItemEvent pVal, B1Form eventForm) {
            // When the stored value is still false, the server pane is shown only if
            // ScheduleController reports that schedules can be set up. Otherwise BubbleEvent is
            // cleared to cancel the event. When the value is true, the form returns to pane 0.
            if(eventForm.UserDatasources[Checkbox.Enabled].ValueAsBoolean == false) {
                if(ScheduleController.IsReadyForSchedules()) {
                    eventForm.PaneLevel = PaneLevels.Server;
                } else {
                    pVal.BubbleEvent = false;
                }
            } else {
                eventForm.PaneLevel = 0;
            }
        }

        /// <summary>
        /// Synchronizes MailChimp to SAP
        /// </summary>
        private static void SyncMailChimpToSap() {
            // Nothing happens unless the user confirms the prompt. Caches are cleared before the
            // sync, so it does not read results cached from earlier calls.
            if(Notification.Prompt(Translation.AreYouSureYouWantToSynchronize)) {
                Notification.StatusbarWarning(Translation.PleaseWaitWhileDoingTheSynchronization);
                CacheController.ClearAllCache();
                SyncController.SyncMailChimpToSap();
            }
        }

        /// <summary>
        /// Updates the configuration, and depending on the server settings updates schedules
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm) {
            // Read before the branch because the disabled path needs it to find the schedule to
            // remove.
            string configId = eventForm.DBDatasources["@" + Tables.Configuration.Uid].GetValueAsString("U_" + Tables.Configuration.Fields.ConfigurationId);

            if (eventForm.UserDatasources[Checkbox.Enabled].ValueAsBoolean == true) {
                int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
                int min = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
                // Both parts are range-checked; for example 24:00 or 7:60 is refused. Clearing
                // BubbleEvent stops the save, and returning here keeps SaveSchedule from building
                // an invalid DateTime.
                if (hour < 0 || hour > 23 || min < 0 || min > 59) {
                    Notification.StatusbarError(Translation.InvalidServerRunTime);
                    pVal.BubbleEvent = false;
                    return;
                }

                // An error email is required for an enabled schedule; the success email may stay
                // empty.
                if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString)) {
                    Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                    pVal.BubbleEvent = false;
                    return;
                }

                // The schedule is written before the configuration, so an exception inside it
                // stops the method before ConfigurationController is reached.
                SaveSchedule(eventForm);
            } else {
                // Disabling removes an existing schedule only when the schedule back end can be
                // reached and credentials are provided; otherwise GetSchedule is not called and
                // nothing is removed.
                ScheduleModel schedule = null;

                // If it can connect to the DI we have schedules enabled
                if (ScheduleController.CanConnect() && 
                    ScheduleController.DoesVelreVikExist() && 
                    ScheduleController.HasProvidedCredentialsForDatabase()) {

                    schedule = ScheduleController.GetSchedule(configId);
                }

                if (schedule != null) {
                    ScheduleController.Remove(configId);
                }

                // The configuration is then stored with an empty id, so the saved row no longer
                // carries the schedule key.
                configId = string.Empty;
            }

            // API key and secure flag are read from the form items, not from the data source.
            string apiKey = eventForm.EditTexts[EditText.ApiKey].ValueAsString;
            bool secure = eventForm.CheckBoxes[CheckBox.SecureConnection].Checked;

            Model.Configuration c = new Model.Configuration(apiKey, secure, null, configId);
            ConfigurationController.UpdateConfiguration(c);
        }

        /// <summary>
        /// Saves the schedule
        /// </summary>
        /// <param name="eventForm"></param>
        private static void SaveSchedule(B1Form eventForm) {
            int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
            int min = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;

            // Combines today's date with the entered time; for example, hour 2 and minute 0 give
            // 02:00 today. Values outside 0-23 or 0-59 would make this constructor throw, which
            // UpdateConfiguration checks first.
            DateTime runTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, min, 0);
            string successEmail = eventForm.UserDatasources[UserdataSource.SucessEmail].ValueAsString;
            string errorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            // Abilitty to only have one entry to VELREVIK.
            // If not it would be ComponentName in stead of CONFID
            string id = eventForm.DBDatasources["@" + Tables.Configuration.Uid].GetValueAsString("U_" + Tables.Configuration.Fields.ConfigurationId);

            //CompnayId is set wrongly in VelreVikSettings. 
            // The following settings makes sure it gets correctly added
            var schedule = new ScheduleModel(null, ComponentName, ComponentName, RecuringTypeEnum.Daily, EndTypeEnum.NoEnd,
                runTime, DateTime.MaxValue, 0, false, false, false, false, false, false, false, 1, ScheduleController.GetCompanyId(), successEmail, errorEmail, id, ServerPath);

            // The configuration id decides between insert and update. Unlike the disabled branch
            // of UpdateConfiguration, no connection checks are made before this GetSchedule call.
            if (ScheduleController.GetSchedule(id) == null) {
                ScheduleController.InsertSchedule(schedule);
            } else {
                ScheduleController.UpdateSchedule(schedule);
            }
        }


        /// <summary>
        /// EventHandlder for MenuEvents thrown on this form
        /// </summary>
        /// <param name="pVal">BusinessOne MenuEvent Object; uses ExtendedMenuEvents</param>
        /// <param name="eventForm">Form which loads the event</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            // Base handling runs first. The form opens in the before-action phase of the
            // configuration menu event; other menu ids are ignored here.
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID) {
                case MenuItems.Configuration:
                    if (pVal.BeforeAction) {
                        OpenForm();
                    }
                    break;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Openes the form and shows the configdata
        /// </summary>
        public static void OpenForm() {
            // Called before the form is designed; its return value is not used.
            ConfigurationController.GetConfiguration();

            B1Form f = DesignForm();
            try {
                // Freeze holds off redraw while data loads; the finally block unfreezes the form
                // even when the query or the schedule lookup throws.
                f.Freeze();
                f.AddEnviromentInformationToTitle();

                // Load data
                f.DBDatasources["@" + Tables.Configuration.Uid].Query(new B1Conditions("Code", "Setup"));

                // Must follow the query, because it reads the ConfigurationId just loaded from the
                // Setup row.
                SetScheduleInformation(f);
            } finally {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Sets the scheduleinformation
        /// </summary>
        /// <param name="f"></param>
        private static void SetScheduleInformation(B1Form f) {
            // The id of the loaded Setup row is the key of its schedule, if one exists.
            string id = f.DBDatasources["@" + Tables.Configuration.Uid].GetValueAsString("U_" + Tables.Configuration.Fields.ConfigurationId);
            ScheduleModel schedule = null;

            // If it can connect to the DI we have schedules enabled
            if (ScheduleController.CanConnect() && 
                ScheduleController.DoesVelreVikExist() &&
                ScheduleController.HasProvidedCredentialsForDatabase()) {
                schedule = ScheduleController.GetSchedule(id);
            }

            // An existing schedule fills the pane from its start time and emails, ticks the enable
            // box and shows the server pane.
            if (schedule != null) {
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = schedule.StartDate.Minute;
                f.UserDatasources[UserdataSource.SucessEmail].ValueAsString = schedule.SuccessEmail;
                f.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = schedule.ErrorEmail;
                f.UserDatasources[Checkbox.Enabled].ValueAsBoolean = true;
                f.PaneLevel = PaneLevels.Server;
            } else {
                // Without a schedule the pane defaults to 02:00, and the row gets a new GUID as
                // ConfigurationId. If the user then enables the server and saves, SaveSchedule
                // uses that GUID as the schedule id.
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = 2;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = 0;

                f.DBDatasources["@" + Tables.Configuration.Uid].SetValue("U_" + Tables.Configuration.Fields.ConfigurationId, Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Designs the form and saves it to the xml if not allready done
        /// </summary>
        /// <returns>ScenaryForm</returns>
        private static B1Form DesignForm() {
            // A saved XML design for FormType is reused, so layout changes in this block take
            // effect only when no saved design exists yet.
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null) {
                eventForm = new B1Form(Translation.MailChimpConfiguration, FormType,
                    BoFormBorderStyle.fbs_Sizable, 308, 235, true);

                // Binds the configuration user table, whose name needs the "@" prefix.
                eventForm.DBDatasources.Add("@" + Tables.Configuration.Uid);

                // The enable flag is a one-character text source, the emails allow 254 characters,
                // and both run time parts are numeric.
                eventForm.UserDatasources.Add(UserdataSource.ServerEnabled, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserdataSource.SucessEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserdataSource.ServerRunTimeMinute, BoDataType.dt_LONG_NUMBER);
                eventForm.UserDatasources.Add(UserdataSource.ServerRunTimeHour, BoDataType.dt_LONG_NUMBER);

                // Api
                B1StaticText apiText = eventForm.StaticTexts.Add(StaticText.ApiKey, Translation.ApiKey, 50);
                B1EditText apiEditText = eventForm.EditTexts.Add(EditText.ApiKey, Translation.ApiKey, "@" + Tables.Configuration.Uid, "U_" + Tables.Configuration.Fields.Apikey, 200);

                B1CheckBox secureCheckBox = eventForm.CheckBoxes.Add(CheckBox.SecureConnection, Translation.SecureConnection, "@" + Tables.Configuration.Uid, "U_" + Tables.Configuration.Fields.Secure, 260);

                B1Button clearButton = eventForm.Buttons.Add(Button.ClearCache, Translation.ClearCache);
                B1Button syncButton = eventForm.Buttons.Add(Button.Sync, Translation.Sync, 138);

                B1Button configurationButton = eventForm.Buttons.Add(Button.OpenMergeConfiguration, Translation.MergeTagMapping, 138);

                // "Server" panel
                B1StaticText serverSetupLabel = eventForm.StaticTexts.Add(StaticText.ServerSetup, Translation.ServerSetup, 121);
                B1StaticText timeLabel = eventForm.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ServerRunTime, Translation.ServerRunTime, 116);
                B1StaticText timeSeperatorLabel = eventForm.StaticTexts.AddToPane(PaneLevels.Server, StaticText.TimeSeperator, ":", 5);

                B1StaticText successLabel = eventForm.StaticTexts.AddToPane(PaneLevels.Server, StaticText.SucessEmail, Translation.SucessEmail, 116);
                B1StaticText errorLabel = eventForm.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ErrorEmail, Translation.ErrorEmail, 116);

                B1EditText timeHourEditText = eventForm.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.ServerRunTimeHour, 59);
                B1EditText timeMinEditText = eventForm.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.ServerRunTimeMinute, 59);

                B1EditText successEditText = eventForm.EditTexts.AddToPane(PaneLevels.Server, EditText.SucessEmail, Translation.SucessEmail, UserdataSource.SucessEmail, 130);
                B1EditText errorEditText = eventForm.EditTexts.AddToPane(PaneLevels.Server, EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail, 130);

                B1Rectangle serverRectangle = eventForm.Rectangles.Add(Rectangle.Server, 280, 80);
                B1CheckBox serverCheckbox = eventForm.CheckBoxes.Add(Checkbox.Enabled, Translation.Enabled, Checkbox.Enabled);

                // Placement
                apiText.Move(5, 5);
                apiEditText.PlaceRightTo(apiText);
                secureCheckBox.PlaceBelow(apiText);
                clearButton.PlaceRightTo("2", 5);

                serverSetupLabel.PlaceBelow(secureCheckBox);
                serverRectangle.PlaceBelow(serverSetupLabel);

                serverCheckbox.PlaceBelow(serverSetupLabel, 10);
                serverCheckbox.Move(5, 0);
                successLabel.PlaceBelow(serverCheckbox);
                eventForm.PlaceItems(2, true, successLabel, successEditText, errorLabel, errorEditText);
                timeLabel.PlaceBelow(errorLabel);

                timeHourEditText.PlaceRightTo(timeLabel);
                timeSeperatorLabel.PlaceRightTo(timeHourEditText, 2);
                timeMinEditText.PlaceRightTo(timeSeperatorLabel, 5);

                syncButton.PlaceBelow(serverRectangle, 10);

                configurationButton.PlaceRightTo(syncButton, 5);

                eventForm.Buttons.AddHelpButtonToPane(0, EditText.ApiKey, true);
                eventForm.AddSupportForHebrewLanguage();
                // Saving the design makes later calls load it from XML instead of rebuilding it
                // here.
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        #endregion
    }
}
