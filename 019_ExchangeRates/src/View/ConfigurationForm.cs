/*
 * Builds and drives the exchange-rate configuration form. A menu event with this form type opens
 * it: DesignForm loads the layout from saved XML or builds it, and OpenForm binds it to the setup
 * record, fills the combo values and then loads schedule data. Fields bound to ConfigTable are
 * saved by the form's own update. The schedule fields live in user data sources and are pushed to
 * the schedule server by UpdateConfiguration before that update goes ahead. The Enabled checkbox
 * switches to pane 1, which holds the server fields. The U_BOY_CONFID column links the setup
 * record to its schedule.
 */
using System;
using System.Collections.Generic;
using Elderix.ExchangeRates;
using ExchangeRates.Control;
using ExchangeRates.LRF;
using ExchangeRates.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;

// ReSharper disable once CheckNamespace
namespace ExchangeRates.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Also compared against the menu UID in EventMenu, so the menu entry that opens this form
        /// must use this same id.
        /// </summary>
        public const string FormType = "BOY_EXCHANGE_CONFIG";

        /// <summary>
        /// Given to every saved schedule as the program the schedule server runs.
        /// </summary>
        private const string ServerPath = "\\Components\\Exchange rates\\ExchangeRateComponent.exe";
        private const string ComponentName = "Exchange rates";
        /// <summary>
        /// Name of the database data source bound to the form. All U_BOY_* column names below are
        /// columns of this table.
        /// </summary>
        private const string ConfigTable = "@BOY_EXCHANGE_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // The base handler runs for every form; the rest of this method runs only for this
            // form type.
            if (pVal.FormTypeEx != FormType)
                return;

            // Item "1" pressed in update mode, before the action. Validation inside
            // UpdateConfiguration can set BubbleEvent to false, which cancels the save.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                UpdateConfiguration(pVal, eventForm);
            }
            else if (pVal.IsItemPressed(Button.SetRatesNow))
            {
                CurrencyRateController.SetCurrencyRates();

                // After the import, opens the standard exchange rates window so the user sees the
                // result.
                B1MenuItem.Favorits.ExchangeRatesAndIndexes.Activate();
            }
            else if (pVal.IsClick(Checkbox.Enabled, EventState.Before))
            {
                // Runs before the click toggles the box, so cancelling here leaves the checkbox
                // unchanged.
                ValidateServerEnabled(pVal, eventForm);
            }
            else if (pVal.IsDoubleClick(Checkbox.Enabled, EventState.Before))
            {
                // Double clicks also toggle the box, so they are checked the same way.
                ValidateServerEnabled(pVal, eventForm);
            }
        }

        private void ValidateServerEnabled(B1ItemEvent pVal, B1Form eventForm)
        {
            // The value is still the one from before the toggle. Not enabled means the user is
            // turning the server on.
            if (!eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean)
            {
                // Not enabled - check if it can be enabled
                if (ScheduleController.IsReadyForSchedules())
                    eventForm.PaneLevel = PaneLevels.Server;
                else
                {
                    // Cancels the click, so the box stays unchecked when the schedule server is
                    // not ready.
                    pVal.BubbleEvent = false;
                }
            }
            else
            {
                // Turning the server off switches to pane 0, which hides the server fields.
                eventForm.PaneLevel = 0;
            }
        }

        private static void SetScheduleInformation(B1Form f)
        {
            // Reads the id that links this setup record to its server schedule.
            string confId = f.DBDatasources[ConfigTable].GetValueAsString("U_BOY_CONFID");

            ScheduleModel s = null;
            // Same three checks as ConfigController.IsServerComponentEnabled. If any check fails,
            // s stays null and the form shows default values.
            if (ScheduleController.CanConnect() &&
                ScheduleController.DoesVelreVikExist() &&
                ScheduleController.HasProvidedCredentialsForDatabase()
                )
                s = ScheduleController.GetSchedule(confId);

            if (s != null)
            {
                // Schedule exist - populate controls
                f.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger = s.DayInMonth;
                // Only the hour and minute of StartDate are shown; the date part is not kept on
                // the form.
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = s.StartDate.Hour;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = s.StartDate.Minute;
                f.UserDatasources[UserdataSource.SucessEmail].ValueAsString = s.SuccessEmail;
                f.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = s.ErrorEmail;

                B1ComboBox rit = f.ComboBoxes[Combobox.Interval];
                // A recurring type other than Daily or Monthly leaves the interval combo as it
                // was.
                switch (s.RecuringType)
                {
                    case RecuringTypeEnum.Daily:
                        rit.SetDatasourceValue("D");
                        break;
                    case RecuringTypeEnum.Monthly:
                        rit.SetDatasourceValue("M");
                        break;
                }
                // Checks Enabled and shows the server pane so the loaded schedule can be seen
                // straight away.
                f.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean = true;

                f.PaneLevel = PaneLevels.Server;
            }
            else
            {
                // Schedule does not exist - populate controls with an imagined schedule
                f.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger = 1;
                // With no schedule found, the defaults are day 1 at 00:00.
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = 0;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = 0;
                // Puts a fresh GUID into the bound record, so a schedule saved later from this
                // form is stored under this new id.
                f.DBDatasources[ConfigTable].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case FormType:
                    {
                        // Opens the form only in the before-action phase of the menu event.
                        if (pVal.BeforeAction)
                        {
                            OpenForm();
                        }
                        break;
                    }
            }
        }

        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean)
            {
                // Values are read from the user data sources, not from the config table.
                int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
                int min = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
                int day = eventForm.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger;

                // For example, hour 24 or minute 60 is rejected and the save is cancelled; 23:59
                // passes.
                if (hour < 0 || hour > 23 || min < 0 || min > 59)
                {
                    Notification.StatusbarError(Translation.InvalidServerRunTime);
                    pVal.BubbleEvent = false;
                    return;
                }

                // Day 0 passes this range check; anything from 32 up, or below 0, is rejected.
                if (day < 0 || day > 31)
                {
                    Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
                    pVal.BubbleEvent = false;
                    return;
                }

                // An error email is required; the success email may be empty.
                if (String.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
                {
                    Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                    pVal.BubbleEvent = false;
                    return;
                }

                // The schedule is written before the config record is refreshed below.
                SaveSchedule(eventForm);
            }
            else
            {
                // Disabling the server removes any existing schedule for this id. If the server
                // cannot be reached, nothing is removed and the config is still saved.
                string confId = eventForm.DBDatasources[ConfigTable].GetValueAsString("U_BOY_CONFID");
                ScheduleModel s = null;
                if (ScheduleController.CanConnect() && ScheduleController.DoesVelreVikExist() &&
                    ScheduleController.HasProvidedCredentialsForDatabase()
                    )
                    s = ScheduleController.GetSchedule(confId);

                if (s != null)
                    ScheduleController.Remove(confId);
            }

            // Reads the form's current record into a Config and stores it through
            // ConfigController, which also refreshes the cached config. This happens in the
            // before-event, ahead of the form's own update.
            Config c = B1DBDatasource.ObjectGenerator<Config>.GetCurrentRecord(eventForm);
            ConfigController.UpdateConfiguration(c);
        }

        private static void SaveSchedule(B1Form eventForm)
        {
            // Daily is used when the combo holds neither "D" nor "M".
            RecuringTypeEnum rt = RecuringTypeEnum.Daily;
            switch (eventForm.ComboBoxes[Combobox.Interval].GetDataSourceValueAsString())
            {
                case "D":
                    rt = RecuringTypeEnum.Daily;
                    break;
                case "M":
                    rt = RecuringTypeEnum.Monthly;
                    break;
            }

            // Create start date
            int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
            int min = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;

            // Start is today's date at the chosen time with seconds set to 0; for example, 14:30
            // becomes today at 14:30:00.
            DateTime dtStart = new DateTime(DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                hour, min, 0);

            int dayInMonth = eventForm.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger;
            string sucessEmail = eventForm.UserDatasources[UserdataSource.SucessEmail].ValueAsString;
            string errorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            string confId = eventForm.DBDatasources[ConfigTable].GetValueAsString("U_BOY_CONFID");

            // Arguments are positional, so their order must match ScheduleModel's constructor. The
            // schedule never ends (EndTypeEnum.Never with DateTime.MaxValue), uses ComponentName
            // twice, is keyed by confId and runs ServerPath.
            ScheduleModel s = new ScheduleModel(
                null,
                ComponentName,
                ComponentName,
                rt,
                EndTypeEnum.Never,
                dtStart,
                DateTime.MaxValue,
                0,
                false,
                false,
                false,
                false,
                false,
                false,
                false,
                dayInMonth,
                ScheduleController.GetCompanyId(),
                sucessEmail,
                errorEmail,
                confId,
                ServerPath
                );

            // Inserts when no schedule exists under confId, otherwise updates the existing one.
            if (ScheduleController.GetSchedule(confId) == null)
            {
                ScheduleController.InsertSchedule(s);
            }
            else
            {
                ScheduleController.UpdateSchedule(s);
            }
        }

        private static void OpenForm()
        {
            // make sure we have setup the config
            ConfigController.GetConfiguration();
            // Loading the configuration on the line above ensures the setup row exists before the
            // Query below looks it up by SetupCode.
            B1Form f = DesignForm();
            try
            {
                // The form is frozen while it is filled. UnFreeze runs in finally even if filling
                // throws, and Update runs only after that.
                f.Freeze();
                f.AddEnviromentInformationToTitle();
                // Binds the data source to the setup row only.
                f.DBDatasources[ConfigTable].Query(new B1Conditions("Code", ConfigController.SetupCode));
                B1ComboBox cbSourceOption = f.ComboBoxes[Combobox.Source];
                // Shows descriptions in the list while keeping the keys as stored values.
                cbSourceOption.ExpandType = BoExpandType.et_ValueDescription;
                // We cannot use B1functions here, since ExchangeRatesProvider is placed in another project
                Dictionary<string, string> rateSources = new Dictionary<string, string>
                {
                    {((int) ExchangeRatesProvider.EuropeanCentralBank).ToString(), "European Central Bank"},
                    {((int) ExchangeRatesProvider.NationalBankDk).ToString(), "National Bank of Denmark"},
                    {((int) ExchangeRatesProvider.BankOfIsrael).ToString(), "Bank of Israel"},
                    {((int) ExchangeRatesProvider.WestPacNz).ToString(), "Westpac (NZ)"},
                    {((int) ExchangeRatesProvider.BankOfCanada).ToString(), "Bank of Canada"},
                    {((int) ExchangeRatesProvider.CzechNationalBank).ToString(), "Czech National Bank"},
                    {((int)ExchangeRatesProvider.Nordea).ToString(), "Nordea"},
                    {((int) ExchangeRatesProvider.ReserveBankOfAustralia).ToString(), "Reserve Bank Of Australia"},
                    {((int)ExchangeRatesProvider.FederalTaxadministrationSwitzerland).ToString(), "Federal Tax administration (Switzerland)"}
                };

                // Keys are the provider enum values as integer strings, which is what the combo
                // stores in U_BOY_SRC. For example, the entry for EuropeanCentralBank stores that
                // enum member's integer value as text.
                cbSourceOption.SetValidValues(rateSources);

                B1ComboBox rit = f.ComboBoxes[Combobox.Interval];
                rit.ExpandType = BoExpandType.et_ValueDescription;
                Dictionary<string, string> ritd = new Dictionary<string, string>
                {
                    {"D", Translation.Daily},
                    {"M", Translation.Monthly}
                };

                // "D" and "M" are the same codes that SetScheduleInformation writes and
                // SaveSchedule reads.
                rit.SetValidValues(ritd);

                // Runs last because it may switch the pane and overwrite U_BOY_CONFID in the
                // just-queried record.
                SetScheduleInformation(f);
            }
            finally
            {
                f.UnFreeze();
            }
            f.Update();
        }

        private static B1Form DesignForm()
        {
            // A form found in saved XML is returned as is. Layout changes below only take effect
            // when no saved XML is found.
            B1Form f = B1Form.GetFromXml(FormType);
            if (f != null)
                return f;

            // A fixed-border form, 430 wide and 315 high.
            f = new B1Form(Translation.OnlineExchangeRateConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 430, 315, true);

            // setup datasources
            f.UserDatasources.Add(UserdataSource.ServerEnabled, BoDataType.dt_SHORT_TEXT, 1);
            // Emails are held in 254-character text sources, not in the config table, so they
            // reach only the schedule.
            f.UserDatasources.Add(UserdataSource.SucessEmail, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
            // Hour, minute and day are numeric sources, read with ValueAsInteger when saving.
            f.UserDatasources.Add(UserdataSource.ServerRunTimeMinute, BoDataType.dt_LONG_NUMBER);
            f.UserDatasources.Add(UserdataSource.ServerRunTimeHour, BoDataType.dt_LONG_NUMBER);
            f.UserDatasources.Add(UserdataSource.ServerDayInMonth, BoDataType.dt_LONG_NUMBER);

            // Must be added before the items below that bind to ConfigTable columns.
            f.DBDatasources.Add(ConfigTable);

            // Shared width for the labels in the main two-column block.
            const int multiLabelWidth = 220;

            B1StaticText st1 = f.StaticTexts.Add("BOY_1", Translation.Source, multiLabelWidth);
            B1StaticText st2 = f.StaticTexts.Add("BOY_2", Translation.RoundingOffDecimals, multiLabelWidth);
            B1StaticText st3 = f.StaticTexts.Add("BOY_3", Translation.IntervalOfCheck, multiLabelWidth);
            B1StaticText st4 = f.StaticTexts.Add("BOY_4", Translation.FillInIndicatedDaysBackIfMissing, multiLabelWidth);
            B1StaticText st5 = f.StaticTexts.Add("BOY_5", Translation.WarnIfDeviationFromLastRateIsAbove, multiLabelWidth);
            B1StaticText st6 = f.StaticTexts.Add("BOY_12", Translation.AdditionalFeeDirect, multiLabelWidth);
            B1StaticText st7 = f.StaticTexts.Add("BOY_11", Translation.AdditionalFeePercentage, multiLabelWidth);
            B1StaticText st8 = f.StaticTexts.Add("BOY_13", Translation.DaysSetInTheFuture, multiLabelWidth);
            B1StaticText st9 = f.StaticTexts.Add("BOY_26", Translation.ServerSetup, multiLabelWidth);
            // Items added with AddToPane appear only when PaneLevel equals PaneLevels.Server.
            B1StaticText st10 = f.StaticTexts.AddToPane(PaneLevels.Server, "BOY_18", Translation.ServerRunTime, 215);
            B1StaticText st11 = f.StaticTexts.AddToPane(PaneLevels.Server, "BOY_19", ":", 5);
            B1StaticText st12 = f.StaticTexts.AddToPane(PaneLevels.Server, "BOY_22", Translation.ServerDayInMonthToRun, 215);
            B1StaticText st13 = f.StaticTexts.AddToPane(PaneLevels.Server, "BOY_28", Translation.SucessEmail, 215);
            B1StaticText st14 = f.StaticTexts.AddToPane(PaneLevels.Server, "BOY_29", Translation.ErrorEmail, 215);

            // Combo boxes
            B1ComboBox cb1 = f.ComboBoxes.Add(Combobox.Source, true, ConfigTable,
                "U_BOY_SRC", 150);
            // Each config-table field is bound to a U_BOY_* column, so its value is saved with the
            // setup record.
            B1EditText et1 = f.EditTexts.Add(EditText.Rounding, Translation.RoundingOffDecimals, ConfigTable, "U_BOY_RND", 150);
            B1ComboBox cb2 = f.ComboBoxes.Add(Combobox.Interval, true, ConfigTable,
                "U_BOY_INT", 150);
            B1EditText et2 = f.EditTexts.Add(EditText.FillMissingDays, Translation.FillInIndicatedDaysBackIfMissing, ConfigTable, "U_BOY_FM", 150);
            B1EditText et3 = f.EditTexts.Add(EditText.DeviationWarningPercentage, Translation.WarnIfDeviationFromLastRateIsAbove, ConfigTable, "U_BOY_DWP", 150);
            // Hour and minute are narrow fields meant to sit on one row with the ":" label between
            // them.
            B1EditText et11 = f.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.ServerRunTimeHour, 69);
            B1EditText et12 = f.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.ServerRunTimeMinute, 69);
            B1EditText et13 = f.EditTexts.AddToPane(PaneLevels.Server, EditText.ServerDayInMonth, Translation.ServerDayInMonthToRun, UserdataSource.ServerDayInMonth, 150);

            // Fees
            B1EditText et4 = f.EditTexts.Add(EditText.DirectFee, Translation.AdditionalFeeDirect,
                ConfigTable, "U_BOY_DFEE", 150);
            B1EditText et5 = f.EditTexts.Add(EditText.ProcentageFee,
                Translation.AdditionalFeePercentage, ConfigTable, "U_BOY_PFEE", 150);
            B1EditText et6 = f.EditTexts.Add(EditText.SetInFuture, Translation.DaysSetInTheFuture,
                ConfigTable, "U_BOY_SIF", 150);

            B1EditText et7 = f.EditTexts.AddToPane(PaneLevels.Server, EditText.SucessEmail, Translation.SucessEmail, UserdataSource.SucessEmail, 150);
            B1EditText et8 = f.EditTexts.AddToPane(PaneLevels.Server, EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail, 150);

            B1CheckBox cbServerUpdateAlways = f.CheckBoxes.AddToPane(PaneLevels.Server, Checkbox.ServerUpdateAlways, Translation.AlwaysUpdateExchangeRates, ConfigTable, "U_BOY_SUA", 300);
            B1Button b3 = f.Buttons.AddBottomRight(Button.SetRatesNow, Translation.SetRatesNow, 150);
            // Shifts the Set rates now button 20 to the left of its bottom-right slot.
            b3.Move(-20, 0);

            // Rectangles
            B1Rectangle re1 = f.Rectangles.Add(Rectangle.Server, 400, 105);

            // Checkboxes
            B1CheckBox serverEnabled = f.CheckBoxes.Add(Checkbox.Enabled,
                Translation.Enabled, UserdataSource.ServerEnabled);

            st1.Move(5, 5);
            // Lays out the label/field pairs in two columns, one row per setting, starting from
            // st1's position.
            f.PlaceItems(2, true, st1, cb1,
                st2, et1,
                st3, cb2,
                st4, et2,
                st5, et3,
                st6, et4,
                st7, et5,
                st8, et6);

            st9.PlaceBelow(st8);
            re1.PlaceBelow(st9);
            // Placed below the Server setup label with an offset of 10, so it sits inside the
            // rectangle and is visible on every pane.
            serverEnabled.PlaceBelow(st9, 10);
            serverEnabled.Move(5, 0);

            st13.PlaceBelow(serverEnabled);

            // The email rows form their own two-column block below the checkbox.
            f.PlaceItems(2, true, st13, et7,
                st14, et8);

            // The time row reads: label, hour field, ":" label, minute field.
            st10.PlaceBelow(st14);
            et11.PlaceRightTo(st10);
            st11.PlaceRightTo(et11, 2);
            et12.PlaceRightTo(st11, 5);

            st12.PlaceBelow(st10);
            et13.PlaceRightTo(st12);
            // The always-update checkbox closes the server pane, below the day-in-month row.
            cbServerUpdateAlways.PlaceBelow(st12);

            f.Buttons.AddHelpButton(EditText.FillMissingDays, true);
            f.Buttons.AddHelpButton(EditText.DeviationWarningPercentage, true);
            f.Buttons.AddHelpButton(EditText.SetInFuture, true);
            // Help buttons for server fields are added to the server pane so they show and hide
            // with those fields.
            f.Buttons.AddHelpButtonToPane(PaneLevels.Server,
                EditText.RunTimeMin, true);
            f.Buttons.AddHelpButtonToPane(PaneLevels.Server,
                EditText.ServerDayInMonth, true);

            f.AddSupportForHebrewLanguage();

            // Saves the built layout so later DesignForm calls load it from XML.
            f.SaveToXML();

            return f;
        }

        /// <summary>
        /// Item ids of the combo boxes, used both when building the form and when reading or
        /// writing values.
        /// </summary>
        private struct Combobox
        {
            public const string Source = "BOY_9";
            public const string Interval = "BOY_10";
        }

        /// <summary>
        /// Public ids of the edit fields.
        /// </summary>
        public struct EditText
        {
            public const string Rounding = "BOY_6";
            public const string FillMissingDays = "BOY_7";
            public const string DeviationWarningPercentage = "BOY_8";
            public const string ProcentageFee = "BOY_14";
            public const string DirectFee = "BOY_15";
            public const string SetInFuture = "BOY_16";
            public const string RunTimeHour = "BOY_20";
            public const string RunTimeMin = "BOY_21";
            public const string ServerDayInMonth = "BOY_23";
            public const string SucessEmail = "BOY_30";
            public const string ErrorEmail = "BOY_31";
        }

        /// <summary>
        /// Label ids that repeat the literals passed to StaticTexts.Add in DesignForm.
        /// </summary>
        private struct StaticText
        {
            public const string Source = "BOY_1";
            public const string Rounding = "BOY_2";
            public const string Interval = "BOY_3";
            public const string FillMissingDays = "BOY_4";
            public const string DeviationWarningPercentage = "BOY_5";
            public const string ProcentageFee = "BOY_11";
            public const string DirectFee = "BOY_12";
            public const string SetInFuture = "BOY_13";
            public const string ServerRunTime = "BOY_18";
            public const string TimeSeperator = "BOY_19";
            public const string ServerDayInMonth = "BOY_22";
            public const string ServerSetup = "BOY_26";
            public const string SucessEmail = "BOY_28";
            public const string ErrorEmail = "BOY_29";
        }

        /// <summary>
        /// Enabled is the item whose click and double-click events decide whether the server pane
        /// is shown.
        /// </summary>
        private struct Checkbox
        {
            public const string Enabled = "BOY_25";
            public const string ServerUpdateAlways = "BOY_36";
        }

        private struct Button
        {
            public const string SetRatesNow = "BOY_17";
        }

        private struct Rectangle
        {
            public const string Server = "BOY_27";
        }

        /// <summary>
        /// Pane number that holds the server fields; pane 0 hides them.
        /// </summary>
        private struct PaneLevels
        {
            public const int Server = 1;
        }

        /// <summary>
        /// User data source ids for the server fields, which are not stored in ConfigTable.
        /// </summary>
        private struct UserdataSource
        {
            public const string ServerEnabled = "BOY_24";
            public const string SucessEmail = "BOY_32";
            public const string ErrorEmail = "BOY_33";
            public const string ServerRunTimeMinute = "BOY_34";
            public const string ServerRunTimeHour = "BOY_36";
            public const string ServerDayInMonth = "BOY_35";
        }
    }
}
