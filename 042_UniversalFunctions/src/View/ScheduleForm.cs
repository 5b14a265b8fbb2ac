/*
 * Builds and drives a form that ties a universal function batch configuration to a recurring run
 * time, and keeps the recurrence details in a separate schedule store reached through
 * ScheduleController. OpenForm designs the form or loads its saved XML, fills the recurrence combo
 * and applies defaults. EventItem, EventMenu and EventFormData then react to folder clicks, saves,
 * menu commands and record loads. Number, name, batch and active flag are bound to the
 * @BOY_41_UFSCHEDULES table, while dates, run time, weekdays, intervals and e-mails live in user
 * datasources that SaveSchedule writes out and LoadScheduleInformation reads back, joined by the
 * GUID held in the table field U_BOY_CONFID.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Elderix;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using DateTime = System.DateTime;


namespace UniversalFunctions.View
{
    /// <summary>
    /// Adapter whose item and form-data handlers act only when the event's form type equals
    /// FormType. Every item it touches is addressed by the string IDs in the nested structs below,
    /// and DesignForm creates the items under those same IDs, so an ID changed in one place must
    /// change in the other.
    /// </summary>
    public class ScheduleForm : ModuleFormAdapter
    {
        /// <summary>
        /// Passed as the component argument of each ScheduleModel that SaveSchedule builds, next to
        /// the path of the executable chosen there.
        /// </summary>
        private const string ComponentName = "UF"; //THIS CANNOT BE BLANK! USED AS PROGRAM PARAMETER

        /// <summary>
        /// Serves as form type, unique ID and XML key in DesignForm, and is compared with the type
        /// of each incoming event's form.
        /// </summary>
        public const string FormType = "BOY_41_UFSCHEDULE";

        /// <summary>
        /// Pane 1 holds the Options folder content, pane 4 the general Schedule page, and panes 5
        /// to 9 one page each per recurrence type. A folder's item ID is the folder prefix, "_" and
        /// its pane number, so the Schedule folder is "BOY_35_4".
        /// </summary>
        private struct PaneLevel
        {
            public const int Options = 1;
            public const int Schedule = 4;
            public const int ScheduleMinutely = 5;
            public const int ScheduleHourly = 6;
            public const int ScheduleDaily = 7;
            public const int ScheduleWeekly = 8;
            public const int ScheduleMonthly = 9;
        }

        /// <summary>
        /// Prefix that AddRangeEx gives the folder items; EventItem, ClearExistingData,
        /// EventFormData and OpenForm rebuild the same IDs to detect or click a folder.
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_35";
        }

        /// <summary>
        /// IDs of the edit fields. Number, Name and UFBatchConfiguration are bound to table fields;
        /// every other field here is bound to a user datasource.
        /// </summary>
        private struct EditText
        {
            public const string Number = "BOY_29";
            public const string Name = "BOY_30";
            public const string UFBatchConfiguration = "BOY_100";
            public const string RunTimeHour = "BOY_58";
            public const string RunTimeMin = "BOY_59";
            public const string DayOfTheMonth = "BOY_71";
            public const string StartRecurrence = "BOY_79";
            public const string EndBy = "BOY_78";
            public const string ErrorEmail = "BOY_82";
            public const string SuccessEmail = "BOY_83";
            public const string Minutely = "BOY_87";
            public const string Hourly = "BOY_88";
        }

        /// <summary>
        /// Label IDs; TimeSeperator is the ":" placed between the hour and minute fields.
        /// </summary>
        private struct StaticText
        {
            public const string Name = "BOY_33";
            public const string Number = "BOY_34";
            public const string SelectUniversalFunction = "BOY_1";
            public const string ScheduleTime = "BOY_51";
            public const string RecurrencePattern = "BOY_56";
            public const string RangeOfRecurrence = "BOY_54";
            public const string TimeSeperator = "BOY_60";
            public const string DayOfTheMonth = "BOY_70";
            public const string StartRecurrence = "BOY_72";
            public const string ErrorEmail = "BOY_80";
            public const string SuccessEmail = "BOY_81";
            public const string NoExtraOptions = "BOY_62";
            public const string Minutely = "BOY_85";
            public const string Hourly = "BOY_86";
            public const string NoAdditionalOptions = "BOY_109";
        }

        /// <summary>
        /// IDs of the two frames drawn on the Schedule pane around the recurrence pattern and the
        /// range of recurrence.
        /// </summary>
        private struct Rectangle
        {
            public const string RecurrencePattern = "BOY_53";
            public const string RangeOfReccurence = "BOY_55";
        }

        /// <summary>
        /// Active is bound to U_BOY_ACTIVE in the table; the weekday boxes are bound to
        /// one-character user datasources that SaveSchedule reads as booleans.
        /// </summary>
        private struct CheckBox
        {
            public const string Active = "BOY_12";
            public const string Monday = "BOY_69";
            public const string Tuesday = "BOY_63";
            public const string Wednesday = "BOY_64";
            public const string Thursday = "BOY_65";
            public const string Friday = "BOY_66";
            public const string Saturday = "BOY_67";
            public const string Sunday = "BOY_68";
        }

        /// <summary>
        /// The two end-of-range option buttons; DesignForm groups them and gives them the integer
        /// forms of EndTypeEnum as values, and the save path tests whether EndBy is selected.
        /// </summary>
        private struct RadioButton
        {
            public const string NoEndDate = "BOY_73";
            public const string EndBy = "BOY_75";
        }

        /// <summary>
        /// The recurrence combo, bound to the RecuringType user datasource, which holds the integer
        /// of a RecuringTypeEnum member.
        /// </summary>
        private struct ComboBox
        {
            public const string RecurrenceType = "BOY_57";
        }

        /// <summary>
        /// IDs of the user datasources that carry schedule values between the form and
        /// ScheduleModel; none of them is stored in the form's table.
        /// </summary>
        private struct UserdataSource
        {
            public const string RecuringType = "BOY_38";
            public const string NoEndDate = "BOY_39";
            public const string StartDate = "BOY_40";
            public const string RunTimeHour = "BOY_52";
            public const string RunTimeMin = "BOY_58";
            public const string EndDate = "BOY_41";
            public const string Monday = "BOY_42";
            public const string Tuesday = "BOY_43";
            public const string Wednesday = "BOY_44";
            public const string Thursday = "BOY_45";
            public const string Friday = "BOY_46";
            public const string Saturday = "BOY_47";
            public const string Sunday = "BOY_48";
            public const string DayInMonth = "BOY_49";
            public const string SuccessEmail = "BOY_50";
            public const string ErrorEmail = "BOY_51";
            public const string EndBy = "BOY_77";
            public const string Minutely = "BOY_89";
            public const string Hourly = "BOY_90";
        }

        /// <summary>
        /// Preview shows the SQL of the selected batch; OpenForm disables it in find and add modes.
        /// </summary>
        private struct Buttons
        {
            public const string Preview = "BOY_91";
        }

        /// <summary>
        /// Choose-from-list over object type BOY_41_UFBATCH, bound to the batch field through its
        /// Code column.
        /// </summary>
        private struct ChooseFromList
        {
            public const string UFBacthConfiguration = "BOY_101";
        }

        /// <summary>
        /// The link arrow beside the batch field; EventItem matches it with StartsWith and opens
        /// the batch configuration form itself.
        /// </summary>
        private struct LinkedButton
        {
            public const string UFBatchConfiguration = "BOY_102";
        }

        /// <summary>
        /// Relative path of the executable stored with a schedule; SaveSchedule uses this one
        /// unless the check below picks UFFI.
        /// </summary>
        public const string UffeServerPath = @"\Components\UFFE\UFFE.exe";
        /// <summary>
        /// Used instead of the UFFE path when the batch's universal function equals the string
        /// Module returns for pane level 11.
        /// </summary>
        public const string UffiServerPath = @"\Components\UFFI\UFFI.exe";

        /// <summary>
        /// Only hands the add-on data to the base adapter; no form exists until OpenForm runs.
        /// </summary>
        public ScheduleForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// The base handler runs first for every item event; then only events from a FormType form
        /// reach the chain below, and the first branch that matches handles the event. Branches
        /// tested with EventState.Before run while the action can still be cancelled through
        /// BubbleEvent, AfterAction branches once the action has completed.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);

            if (pVal.FormTypeEx == FormType)
            {
                // Clicking the Options folder (ID "BOY_35_1") switches the form to pane 1.
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + PaneLevel.Options, EventState.Before))
                {
                    eventForm.PaneLevel = PaneLevel.Options;
                    HandlePaneChange(eventForm);
                }
                else if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + PaneLevel.Schedule, EventState.Before))
                {
                    // Setting pane 4 first and then calling ChangeScheduleRecurrencePane lands on
                    // the sub-pane of the current recurrence type, for example pane 8 for Weekly;
                    // a type matching none of the five cases leaves the form on pane 4.
                    eventForm.PaneLevel = PaneLevel.Schedule;
                    ChangeScheduleRecurrencePane(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    // Runs before the record is added or updated, so a failed check can still stop
                    // the save by clearing BubbleEvent.
                    ValidateAndSaveSchedule(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterAction))
                {
                    // After a successful add the form is emptied and given defaults, including a
                    // new GUID, so the next schedule entered is not linked to the one just saved.
                    ClearExistingData(eventForm);
                    SetDefault(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.RecurrenceType, EventState.AfterAction))
                {
                    // After the user picks another recurrence type, the visible sub-pane follows
                    // the new value.
                    ChangeScheduleRecurrencePane(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.UFBatchConfiguration, ChooseFromList.UFBacthConfiguration))
                {
                    // The Code column of the selection is written straight into the U_BOY_UNI
                    // datasource behind the batch field.
                    string code = pVal.SelectedObjects.GetValueAsString("Code");
                    eventForm.EditTexts[EditText.UFBatchConfiguration].SetDatasourceValue(code);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.BeforeAction == false &&
                         pVal.ItemUID.StartsWith(LinkedButton.UFBatchConfiguration))
                {
                    // The button's LinkTo names the edit field it belongs to, so the code opened
                    // is the one held in that field's datasource.
                    string LinkedUID = eventForm.LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                    string code = eventForm.EditTexts[LinkedUID].GetDataSourceValueAsString();
                    BatchConfigurationForm.OpenForm(code);
                }
                else if (pVal.IsItemPressed(Buttons.Preview))
                {
                    // Reads the displayed value of the batch field, whereas the save path reads
                    // its datasource value.
                    string batchCode = eventForm.EditTexts[EditText.UFBatchConfiguration].ValueAsString;

                    // The batch is looked up on every click, and its Sql text is what the preview
                    // form receives.
                    UniversalFunctionBatch batch = UniversalFunctionBatchController.GetConfiguration(batchCode);

                    ScheduleFormPreview.OpenForm(batch.Sql);
                }
            }
        }

        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first failure, showing one
        /// status-bar error and clearing BubbleEvent so the record is not saved. SaveSchedule runs
        /// only when every check passes. The integer reads happen up front, but an empty hour or
        /// minute is reported by the string check, which comes before the range check in the chain.
        /// </summary>
        private void ValidateAndSaveSchedule(B1ItemEvent pVal, B1Form eventForm)
        {
            int StartDateHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
            int StartDateMinute = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;
            int dayInMonth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
            int minutes = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
            int hours = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;
            // The stored combo value is cast straight to RecuringTypeEnum, which works because
            // OpenForm makes the combo keys the enum's integer values.
            RecuringTypeEnum recuringTyp= (RecuringTypeEnum)eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;

            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.UFBatchConfiguration].GetDataSourceValueAsString()))
            {
                // A batch must be chosen before anything else is checked; the test uses the bound
                // datasource value.
                Notification.StatusbarError(Translation.PleaseSelectAUniversalFunction);
                // Clearing BubbleEvent in the before-action stops the add or update of the record.
                pVal.BubbleEvent = false;
            }
            else if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()))
            {
                // The schedule name is required next, again read from its bound datasource.
                Notification.StatusbarError(Translation.PleaseInputAName);
                pVal.BubbleEvent = false;
            }
            else if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsString) ||
                     string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsString))
            {
                // Either half of the run time left empty fails here.
                Notification.StatusbarError(Translation.PleaseProvideServerRunTime);
                pVal.BubbleEvent = false;
            }
            else if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString))
            {
                // A start date is required; its time part is ignored later because the run time
                // replaces it.
                Notification.StatusbarError(Translation.PleaseProvideAStartDate);
                pVal.BubbleEvent = false;
            }
            else if (eventForm.OptionBtns[RadioButton.EndBy].Selected &&
                     string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString))
            {
                // The end date is required only while the End By option is selected; with No End
                // Date an empty end date passes.
                Notification.StatusbarError(Translation.PleaseProvideEndDate);
                pVal.BubbleEvent = false;
            }
            else if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
            {
                // The error e-mail is required, while the success e-mail may stay empty.
                Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                pVal.BubbleEvent = false;
            }
            else if (StartDateHour < 0 || StartDateHour > 23 || StartDateMinute < 0 || StartDateMinute > 59)
            {
                // The hour must lie in 0 to 23 and the minute in 0 to 59, so 24:00 or 07:60 is
                // rejected.
                Notification.StatusbarError(Translation.InvalidServerStartTime);
                pVal.BubbleEvent = false;
            }
            else if (recuringTyp == RecuringTypeEnum.Monthly && (dayInMonth > 31 || dayInMonth < 1))
            {
                // Day in month is checked only for Monthly, against 1 to 31; 0 or 32 fails, while
                // 31 passes whatever month follows.
                Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
                pVal.BubbleEvent = false;
            }
            else if (recuringTyp == RecuringTypeEnum.Minutely && minutes < 5)
            {
                // For Minutely the interval must be at least 5 minutes: 4 fails and 5 passes.
                // Other recurrence types skip this check.
                Notification.StatusbarError(Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
                pVal.BubbleEvent = false;
            }
            else if (recuringTyp == RecuringTypeEnum.Hourly && hours <= 0)
            {
                // For Hourly any interval of 1 or more passes; 0 or a negative value fails.
                Notification.StatusbarError(Translation.InvalidHourlyInterval);
                pVal.BubbleEvent = false;
            }
            else
            {
                // Reached only when every check above has passed.
                SaveSchedule(pVal, eventForm);
            }
        }

        /// <summary>
        /// Turns the user datasources into a ScheduleModel and writes it through
        /// ScheduleController, inserting when no schedule exists for the form's GUID key and
        /// updating otherwise. It runs within the before-action of the save, so the schedule store
        /// is written before the table record.
        /// </summary>
        private void SaveSchedule(B1ItemEvent pVal, B1Form eventForm)
        {
            string name = eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString();
            string universalFunctionBatch = eventForm.EditTexts[EditText.UFBatchConfiguration].GetDataSourceValueAsString();
            string toEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            // Repeats three required-field checks so the save is still cancelled if this method is
            // reached with name, batch or error e-mail empty.
            if (string.IsNullOrEmpty(universalFunctionBatch) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(toEmail))
            {
                Notification.StatusbarError(Translation.NameUniversalFunctionAndEmailRequired);

                pVal.BubbleEvent = false;
                return;
            }
            // first date parameter
            RecuringTypeEnum recuringType = (RecuringTypeEnum) eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;


            // Only the year, month and day of this value are used below.
            DateTime startDate = eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime;

            // Hour and minute come from the separate run-time fields, already range-checked by
            // ValidateAndSaveSchedule.
            int StartDateHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
            int StartDateMinute = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;

            // Joins the start day with the run time and zero seconds; hour 2 and minute 30 give
            // 02:30 on the chosen start day.
            DateTime dateStart = new DateTime(startDate.Year, startDate.Month, startDate.Day, StartDateHour,
                StartDateMinute, 0);

            // second date parameter
            EndTypeEnum endType = EndTypeEnum.NoEnd;
            // With No End Date selected the model keeps NoEnd and DateTime.MaxValue as its end.
            DateTime endDate = DateTime.MaxValue;

            if (eventForm.OptionBtns[RadioButton.EndBy].Selected == true)
            {
                // End By switches the type and takes the end date exactly as the user datasource
                // holds it.
                endType = EndTypeEnum.EndBy;
                endDate = eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime;
            }

            // All seven weekday flags are stored whatever the recurrence type; the same holds for
            // the day in month below.
            bool monday = eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean;
            bool tuesday = eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean;
            bool wednesday = eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean;
            bool thursday = eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean;
            bool friday = eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean;
            bool saturday = eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean;
            bool sunday = eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean;

            int dayInMonth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
            string successEmail = eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString;

            // The GUID in U_BOY_CONFID links the table record to its schedule; SetDefault, the
            // 1287 menu branch and a failed load are where a new one is assigned.
            B1DBDatasource currentDatasource = eventForm.DBDatasources["@BOY_41_UFSCHEDULES"];
            string userDefinedKey = currentDatasource.GetValueAsString("U_BOY_CONFID");

            // Daily, Weekly and Monthly keep an interval of 0; Hourly stores the hour count and
            // Minutely the minute count.
            int interval = 0;

            if (recuringType == RecuringTypeEnum.Hourly)
            {
                interval = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;
            }
            else if (recuringType == RecuringTypeEnum.Minutely)
            {
                interval = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
            }

            // get univeral function batch datasource

            UniversalFunctionBatch ufBatch = UniversalFunctionBatchController.GetConfiguration(universalFunctionBatch);

            ChangeVisibleItemsBasedOnFunction(eventForm, ufBatch);

            // get universal function datasource
            Configuration univeralFunction = ConfigurationController.GetConfiguration(ufBatch.UniversalFunction);

            // The executable is chosen from the function of the universal function that the batch
            // points to through its UniversalFunction field.
            string serverPath = ScheduleForm.UffeServerPath;

            if (univeralFunction.Function == Module.GetPaneLevelAsString(11))
            {
                serverPath = ScheduleForm.UffiServerPath;
            }

            // The id is passed as null and the company id comes from ScheduleController; the same
            // model serves for insert and update.
            ScheduleModel existingSchedule = new ScheduleModel(null,
                name,
                ComponentName,
                recuringType,
                endType,
                dateStart,
                endDate,
                interval,
                monday,
                tuesday,
                wednesday,
                thursday,
                friday,
                saturday,
                sunday,
                dayInMonth,
                ScheduleController.GetCompanyId(),
                successEmail,
                toEmail,
                userDefinedKey,
                serverPath);

            // Whether the schedule exists is decided by the GUID key alone, which is why the
            // duplicate menu branch gives a copied record a new key before it is saved.
            ScheduleModel schedule = ScheduleController.GetSchedule(userDefinedKey);

            if (schedule == null)
            {
                ScheduleController.InsertSchedule(existingSchedule);
            }
            else
            {
                // An existing schedule is overwritten in full by the model built above.
                ScheduleController.UpdateSchedule(existingSchedule);
            }
        }

        /// <summary>
        /// Shows the sub-pane of the selected recurrence type: 5 Minutely, 6 Hourly, 7 Daily, 8
        /// Weekly, 9 Monthly; any other value leaves the current pane as it is.
        /// </summary>
        private void ChangeScheduleRecurrencePane(B1Form eventForm)
        {
            // Reads the same datasource the combo is bound to, so it reflects the user's latest
            // pick.
            RecuringTypeEnum recType = (RecuringTypeEnum) eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;

            switch (recType)
            {
                default:
                    break;
                case RecuringTypeEnum.Minutely:
                    eventForm.PaneLevel = PaneLevel.ScheduleMinutely;
                    break;
                case RecuringTypeEnum.Hourly:
                    eventForm.PaneLevel = PaneLevel.ScheduleHourly;
                    break;
                case RecuringTypeEnum.Daily:
                    eventForm.PaneLevel = PaneLevel.ScheduleDaily;
                    break;
                case RecuringTypeEnum.Weekly:
                    eventForm.PaneLevel = PaneLevel.ScheduleWeekly;
                    break;
                case RecuringTypeEnum.Monthly:
                    eventForm.PaneLevel = PaneLevel.ScheduleMonthly;
                    break;
            }
        }

        private static void HandlePaneChange(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Handles menu commands. Opening the form reacts after the menu action no matter which
        /// form is active, while the other branches act only when the active form is of FormType
        /// and each checks its own before or after state.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);

            // The batch list is refreshed and the company's schedule list read again on every menu
            // event, before the menu ID is checked.
            UniversalFunctionBatchController.Refresh(); // always get newest Univeral function configurations
            UniversalFunctionScheduleController.ResetCache();

            // Menu IDs are compared as strings.
            switch (pVal.MenuUID)
            {
                // Opens a new schedule form once the menu action has run.
                case "BOY_41_UFSCHEDULES":
                    if (pVal.BeforeAction == false)
                    {
                        OpenForm();
                    }
                    break;
                // On menu 1282 for this form the fields are cleared first and SetDefault then
                // overwrites the times, intervals, type and GUID; reversing the two calls would
                // wipe the defaults.
                case "1282":
                    if (eventForm.TypeEx == FormType)
                    {
                        ChangeVisibleItemsBasedOnFunction(eventForm, null);
                        ClearExistingData(eventForm);
                        SetDefault(eventForm);
                    }
                    break;
                // On menu 1281 the form is emptied: focus goes to Name, the Options folder is
                // shown and menu 1287 is disabled. SetDefault is not called, so no new GUID is
                // assigned here.
                case "1281":
                    if (eventForm.TypeEx == FormType)
                    {
                        eventForm.EditTexts[EditText.Name].Focus();
                        ChangeVisibleItemsBasedOnFunction(eventForm, null);
                        eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Options].Click();
                        eventForm.EnableMenu("1287", false);
                        ClearExistingData(eventForm);
                    }
                    break;
                // Menu 1283 is handled before the action so it can still be cancelled; declining
                // the prompt clears BubbleEvent.
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            // The stored schedule is removed by the GUID of the record on screen,
                            // before the record itself is removed.
                            ScheduleController.Remove(
                                eventForm.DBDatasources["@BOY_41_UFSCHEDULES"].GetValueAsString(
                                    "U_BOY_CONFID"));
                            // The schedule fields are then emptied and the form returns to the
                            // Options folder.
                            ClearExistingData(eventForm);
                            ChangeVisibleItemsBasedOnFunction(eventForm, null);
                        }
                    }
                    break;
                // After menu 1287 the copy gets the next number and a fresh GUID, so its first
                // save looks up a key with no schedule yet instead of updating the schedule it was
                // copied from; the menu stays disabled until another record is loaded.
                case "1287":
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction == false)
                    {
                        eventForm.EnableMenu("1287", false);
                        eventForm.SetNextAutoNumber(EditText.Name);
                        eventForm.DBDatasources["@BOY_41_UFSCHEDULES"].SetValue("U_BOY_CONFID",
                            Guid.NewGuid().ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the starting values for a new schedule: No End Date, start today at 02:00,
        /// minutely interval 30, hourly interval 1, Daily recurrence and a new GUID. It sets only
        /// these fields, so callers that need empty weekdays, day in month and e-mails run
        /// ClearExistingData first.
        /// </summary>
        private void SetDefault(B1Form eventForm)
        {
            // Value 1 is also what LoadScheduleInformation writes for a schedule with no end date.
            eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
            eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = DateTime.Today;
            eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 2;
            eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 30;
            eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 1;
            eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = (int) RecuringTypeEnum.Daily;
            // A fresh key means the next save of this form finds no schedule for it and inserts
            // one.
            eventForm.DBDatasources["@BOY_41_UFSCHEDULES"].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Empties the schedule user datasources, sets NoEndDate to 1, disables menu 1287 and
        /// returns to the Options folder. It leaves the recurrence type, the table-bound fields and
        /// the GUID as they are.
        /// </summary>
        private static void ClearExistingData(B1Form eventForm)
        {
            eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = false;
            eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = false;
            // The two dates are emptied through their string value.
            eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = string.Empty;
            // Run time and both intervals become 0 until SetDefault or a load fills them again.
            eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 0;
            eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
            eventForm.EnableMenu("1287", false);
            // Brings the user back to the Options folder.
            eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Options].Click();
        }

        /// <summary>
        /// After a successful data load on a FormType form, the form returns to Options, enables
        /// menu 1287 and fills the user datasources from the schedule store, since those values are
        /// not part of the loaded record.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        eventForm.Folders[Folders.FolderPrefix + "_" + PaneLevel.Options].Click();
                        eventForm.EnableMenu("1287", true);
                        LoadScheduleInformation(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads Schedule information from database by the key of the schedule that was selected
        /// </summary>
        /// <param name="eventForm">B1Form that is to be updated with schedule information</param>
        private void LoadScheduleInformation(B1Form eventForm)
        {
            B1DBDatasource currentDatasource = eventForm.DBDatasources["@BOY_41_UFSCHEDULES"];
            // The GUID read here is the one SaveSchedule stored the schedule under for this
            // record.
            string key = currentDatasource.GetValueAsString("U_BOY_CONFID");

            // The batch is looked up by the code held in U_BOY_UNI.
            UniversalFunctionBatch ufBatch =
                UniversalFunctionBatchController.GetConfiguration(currentDatasource.GetValueAsString("U_BOY_UNI"));

            ScheduleModel schedule = ScheduleController.GetSchedule(key);

            ChangeVisibleItemsBasedOnFunction(eventForm, ufBatch);

            if (schedule != null)
            {
                // The recurrence type goes back as its integer, matching the combo keys built in
                // OpenForm.
                eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = (int)schedule.RecuringType;
                eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = schedule.StartDate;

                // The stored start date carries the run time, so it is split back into the hour
                // and minute fields, while the date datasource receives the whole value.
                eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
                eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = schedule.StartDate.Minute;

                // For EndBy both option datasources are set to 2 and the end date is filled;
                // otherwise NoEndDate gets 1, the value SetDefault uses.
                if (schedule.EndType == EndTypeEnum.EndBy)
                {
                    eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 2;
                    eventForm.UserDatasources[UserdataSource.EndBy].ValueAsInteger = 2;
                    eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime = schedule.EndDate;
                }
                else
                {
                    eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
                }

                // Weekday flags and day in month are restored for every type, mirroring
                // SaveSchedule, which stores them for every type.
                eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = schedule.Monday;
                eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = schedule.Tuesday;
                eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = schedule.Wednesday;
                eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = schedule.Thursday;
                eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = schedule.Friday;
                eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = schedule.Saturday;
                eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = schedule.Sunday;

                eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = schedule.DayInMonth;
                eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = schedule.SuccessEmail;
                eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = schedule.ErrorEmail;

                // Only Hourly and Minutely bring an interval back; for other types the two
                // interval fields keep whatever they held before.
                if (schedule.RecuringType == RecuringTypeEnum.Hourly)
                {
                    eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = schedule.Interval;
                }
                else if (schedule.RecuringType == RecuringTypeEnum.Minutely)
                {
                    eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = schedule.Interval;
                }
            }
            else
            {
                // With no schedule for this key the user is told to enter it again.
                Notification.MessageBox(
                    Translation.ScheduleNotFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
                // A new GUID replaces the unmatched one, so the next save of this record looks up
                // the new key.
                currentDatasource.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            }
        }

        private static void ChangeVisibleItemsBasedOnFunction(B1Form eventForm,
            UniversalFunctionBatch universalFunction)
        {
            eventForm.EditTexts[EditText.Name].Focus();
        }

        /// <summary>
        /// Opens a new schedule form, or does nothing when ScheduleController reports it is not
        /// ready. The form stays frozen while combo values, enabled states, folder, auto number and
        /// defaults are applied, and the finally block unfreezes it even if one of these steps
        /// throws.
        /// </summary>
        public void OpenForm()
        {
            if (!ScheduleController.IsReadyForSchedules())
            {
                return;
            }

            // DesignForm either loads the saved layout or builds it, so the steps below run on
            // both paths.
            B1Form form = DesignForm();

            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                // The combo stores the value key while the description is what the user reads.
                B1ComboBox comboBox = form.ComboBoxes[ComboBox.RecurrenceType];
                comboBox.ExpandType = BoExpandType.et_ValueDescription;
                
                // Keys are the integer strings of RecuringTypeEnum members, which the casts in
                // ValidateAndSaveSchedule, SaveSchedule and ChangeScheduleRecurrencePane depend
                // on.
                Dictionary<string, string> validValues = new Dictionary<string, string>();
                validValues.Add(Convert.ToInt32(RecuringTypeEnum.Minutely).ToString(),Translation.Minutely);
                validValues.Add(Convert.ToInt32(RecuringTypeEnum.Hourly).ToString(), Translation.Hourly);
                validValues.Add(Convert.ToInt32(RecuringTypeEnum.Daily).ToString(), Translation.Daily);
                validValues.Add(Convert.ToInt32(RecuringTypeEnum.Weekly).ToString(), Translation.Weekly);
                validValues.Add(Convert.ToInt32(RecuringTypeEnum.Monthly).ToString(), Translation.Monthly);

                // The valid values are set on each OpenForm call rather than saved in the form
                // design.
                comboBox.SetValidValues(validValues);

                // Find mode disables the recurrence combo and Preview, add mode the number and
                // Preview, and OK mode only the number.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, new string[] {ComboBox.RecurrenceType, Buttons.Preview});
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, new string[] { EditText.Number, Buttons.Preview });
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, new string[] { EditText.Number});

                // A new form starts on the Options folder.
                form.Folders[Folders.FolderPrefix + "_" + PaneLevel.Options].Click();

                // Name receives its next auto number before SetDefault, which does not touch Name.
                form.SetNextAutoNumber(EditText.Name);

                // SetDefault also gives this new form its first GUID.
                SetDefault(form);
            }
            finally
            {
                // Unfreezing in finally keeps the form usable even when a step above fails.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the schedule form, loaded from its saved XML when one is found; otherwise the
        /// form is built item by item and then saved to XML. The building block runs only when no
        /// saved XML is found, so a layout change below shows only where that XML does not yet
        /// exist.
        /// </summary>
        private static B1Form DesignForm()
        {
            // ------------------------------------------------
            // Pane Level
            // ------------------------------------------------

            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A sizable window of 530 by 420 that uses FormType for both its type and its
                // unique ID.
                form = new B1Form(Translation.UniversalFunctionSchedules, FormType,
                    BoFormBorderStyle.fbs_Sizable, 530, 420, FormType, true);

                // Weekday and end-type datasources hold a single character, the recurrence type is
                // short text, and day, hour, minute and intervals are short numbers.
                form.UserDatasources.Add(UserdataSource.StartDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserdataSource.EndDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserdataSource.Monday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.RecuringType, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.Tuesday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Wednesday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Thursday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Friday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Saturday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Sunday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.DayInMonth, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.RunTimeHour, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserdataSource.RunTimeMin, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserdataSource.NoEndDate, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.EndBy, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Minutely, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserdataSource.Hourly, BoDataType.dt_SHORT_NUMBER);

                // The list must exist before SetChooseFromList binds the batch field to it further
                // down.
                form.ChooseFromLists.Add(ChooseFromList.UFBacthConfiguration, "BOY_41_UFBATCH", false);

                Dictionary<int, string> folders = new Dictionary<int, string>
                {
                    {PaneLevel.Options, Translation.Options},
                    {PaneLevel.Schedule, Translation.Schedule}
                };

                // Adds the Options and Schedule folders, whose IDs are the prefix plus pane
                // number, as EventItem expects.
                form.Folders.AddRangeEx(Folders.FolderPrefix, folders, 500, 230, 5, 85);

                form.Buttons.AddBottomRight(Buttons.Preview, Translation.Preview);

                B1StaticText lblFormName = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 130);
                B1StaticText lblFormNumber = form.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 40);
                B1StaticText lblSelectUFBatch =
                    form.StaticTexts.Add(StaticText.SelectUniversalFunction, Translation.SelectUFBatch, 130);
                B1StaticText lblSuccessEmail =
                    form.StaticTexts.Add(StaticText.SuccessEmail, Translation.SuccessEmail, 130);
                B1StaticText lblErrorEmail = form.StaticTexts.Add(StaticText.ErrorEmail, Translation.ErrorEmail, 130);
                B1StaticText lblNoAdditionalOptions =
                    form.StaticTexts.Add(StaticText.NoAdditionalOptions, Translation.NoAdditionalOptions, 130);

                // Number, Name and the batch field here, and the Active checkbox below, are the
                // only items bound to @BOY_41_UFSCHEDULES; all other values reach storage through
                // SaveSchedule.
                B1EditText txtNumber = form.EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_41_UFSCHEDULES", "DocNum", 35);
                B1EditText txtName = form.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_41_UFSCHEDULES", "U_BOY_NAME",
                    105);

                B1EditText txtFunctionBatch =
                    form.EditTexts.Add(EditText.UFBatchConfiguration, Translation.UniversalFunction, "@BOY_41_UFSCHEDULES",
                        "U_BOY_UNI", 105);

                // The Active flag is bound to the table field U_BOY_ACTIVE and is not copied into
                // the ScheduleModel.
                B1CheckBox chkActive = form.CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, "@BOY_41_UFSCHEDULES", "U_BOY_ACTIVE", 100);

                // The e-mail fields are bound to user datasources and are stored only with the
                // schedule.
                B1EditText txtSuccessEmail = form.EditTexts.Add(EditText.SuccessEmail, Translation.SuccessEmail,
                    UserdataSource.SuccessEmail, 210);
                B1EditText txtErrorEmail = form.EditTexts.Add(EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail,
                    210);

                // ------------------------------------------------
                // Pane 4 - Schedule
                // ------------------------------------------------

                B1StaticText lblScheduleTime = form.StaticTexts.AddToPane(4, StaticText.ScheduleTime,
                    Translation.ServerStartTime, 125);

                B1StaticText lblRecurrencePattern = form.StaticTexts.AddToPane(4, StaticText.RecurrencePattern,
                    Translation.RecurrencePattern, 125);

                B1StaticText lblRangeOfRecurrence = form.StaticTexts.AddToPane(4, StaticText.RangeOfRecurrence,
                    Translation.RangeOfRecurrence, 125);

                B1StaticText lblTimeSeperator = form.StaticTexts.AddToPane(4, StaticText.TimeSeperator, ":",
                    5);

                // Hour and minute are two separate fields on pane 4; SaveSchedule combines them
                // into the start DateTime.
                B1EditText txtRunTimeHour = form.EditTexts.AddToPane(4, EditText.RunTimeHour, Translation.ServerRunTime,
                    UserdataSource.RunTimeHour, 25);
                B1EditText txtRunTimeMinute = form.EditTexts.AddToPane(4, EditText.RunTimeMin, Translation.ServerRunTime,
                    UserdataSource.RunTimeMin, 25);


                // The combo is bound to the RecuringType datasource whose integer value selects
                // the sub-pane.
                B1ComboBox cmbRecurTyp = form.ComboBoxes.AddToPane(4, ComboBox.RecurrenceType, true, UserdataSource.RecuringType, 211);
                B1Rectangle boxRecurrencePattern = form.Rectangles.AddToPane(4, Rectangle.RecurrencePattern, 488, 60);
                B1Rectangle boxReccurance = form.Rectangles.AddToPane(4, Rectangle.RangeOfReccurence, 488, 102);

                // ------------------------------------------------
                // Pane 5 - Minutes
                // ------------------------------------------------

                B1StaticText lblMinutes = form.StaticTexts.AddToPane(5, StaticText.Minutely, Translation.IntervalInMinutes, 120);
                // Pane 5 holds only the minute interval and pane 6 only the hour interval;
                // SaveSchedule reads each only for its own recurrence type.
                B1EditText txtMinutes = form.EditTexts.AddToPane(5, EditText.Minutely, Translation.IntervalInMinutes, UserdataSource.Minutely, 88);

                // ------------------------------------------------
                // Pane 6 - Hourly
                // ------------------------------------------------

                B1StaticText lblHours = form.StaticTexts.AddToPane(6, StaticText.Hourly, Translation.IntervalInHours, 120);
                B1EditText txtHours = form.EditTexts.AddToPane(6, EditText.Hourly, Translation.IntervalInHours, UserdataSource.Hourly, 88);


                // ------------------------------------------------
                // Pane 7 - Daily
                // ------------------------------------------------

                B1StaticText lblDaily = form.StaticTexts.AddToPane(7, StaticText.NoExtraOptions, Translation.NoExtraOptions,
                    125);

                // ------------------------------------------------
                // Pane 8 - Weekly
                // ------------------------------------------------

                B1CheckBox chkMonday = form.CheckBoxes.AddToPane(8, CheckBox.Monday, Translation.Monday, UserdataSource.Monday, 80);

                B1CheckBox chkTueday = form.CheckBoxes.AddToPane(8, CheckBox.Tuesday, Translation.Tuesday,
                    UserdataSource.Tuesday, 80);
                B1CheckBox chkWednesday = form.CheckBoxes.AddToPane(8, CheckBox.Wednesday, Translation.Wednesday,
                    UserdataSource.Wednesday, 80);
                B1CheckBox chkThursday = form.CheckBoxes.AddToPane(8, CheckBox.Thursday, Translation.Thursday,
                    UserdataSource.Thursday, 80);
                B1CheckBox chkFriday = form.CheckBoxes.AddToPane(8, CheckBox.Friday, Translation.Friday,
                    UserdataSource.Friday, 80);
                B1CheckBox chkSaturday = form.CheckBoxes.AddToPane(8, CheckBox.Saturday, Translation.Saturday,
                    UserdataSource.Saturday, 80);
                B1CheckBox chkSunday = form.CheckBoxes.AddToPane(8, CheckBox.Sunday, Translation.Sunday,
                    UserdataSource.Sunday, 80);

                // ------------------------------------------------
                // Pane 9 - Monthly
                // ------------------------------------------------

                B1StaticText lblDayOfTheMonth = form.StaticTexts.AddToPane(9, StaticText.DayOfTheMonth,
                    Translation.DayOfTheMonth,
                    120);
                // The day in month is entered on pane 9 and validated to 1 to 31 only for Monthly.
                B1EditText txtDayInMonth = form.EditTexts.AddToPane(9, EditText.DayOfTheMonth, Translation.DayOfTheMonth,
                    UserdataSource.DayInMonth, 88);

                // ------------------------------------------------
                // Pane 4 - Schedule - Mass assigns
                // ------------------------------------------------

                B1StaticText lblStartRecurrence = form.StaticTexts.AddToPane(4, StaticText.StartRecurrence,
                    Translation.Start, 40);
                B1EditText txtStartRecurrence = form.EditTexts.AddToPane(4, EditText.StartRecurrence, Translation.Start,
                    UserdataSource.StartDate, 88);

                B1EditText txtEndBy = form.EditTexts.AddToPane(4, EditText.EndBy, Translation.EndBy, UserdataSource.EndDate, 88);

                // The EndBy button names NoEndDate as its group partner, so the two act as one
                // choice.
                B1OptionBtn rdbNoEndDate = form.OptionBtns.AddToPane(4, RadioButton.NoEndDate, Translation.NoEndDate, UserdataSource.NoEndDate, string.Empty);
                B1OptionBtn rdbEndBy = form.OptionBtns.AddToPane(4, RadioButton.EndBy, Translation.EndBy, UserdataSource.EndBy, RadioButton.NoEndDate);

                rdbNoEndDate.ValOff = Guid.NewGuid().ToString();
                rdbNoEndDate.ValOn = Guid.NewGuid().ToString();
                rdbEndBy.ValOff = Guid.NewGuid().ToString();
                rdbEndBy.ValOn = Guid.NewGuid().ToString();

                // Each button's on value is the integer of its own EndTypeEnum member and its off
                // value that of the other.
                rdbNoEndDate.ValOff = Convert.ToInt32(EndTypeEnum.EndBy).ToString();
                rdbNoEndDate.ValOn = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
                rdbEndBy.ValOff = Convert.ToInt32(EndTypeEnum.NoEnd).ToString();
                rdbEndBy.ValOn = Convert.ToInt32(EndTypeEnum.EndBy).ToString();

                // Both buttons get the same width of 80.
                rdbEndBy.Width = 80;
                rdbNoEndDate.Width = 80;


                // ----------------------------------------------------------------

                SetPaneLevelFromTo(lblScheduleTime, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                // Items added to pane 4 are stretched to panes 4 to 9, so the start time,
                // recurrence combo, frames and range controls stay visible whichever recurrence
                // sub-pane is shown.
                SetPaneLevelFromTo(lblRecurrencePattern, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(lblRangeOfRecurrence, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(lblTimeSeperator, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(txtRunTimeHour, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(txtRunTimeMinute, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(cmbRecurTyp, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(boxRecurrencePattern, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(boxReccurance, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(lblStartRecurrence, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(txtStartRecurrence, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(txtEndBy, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(rdbNoEndDate, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
                SetPaneLevelFromTo(rdbEndBy, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);

                // ------------------------------------------------
                // Place Items
                // ------------------------------------------------

                lblFormName.Move(5, 5);

                // The header labels and fields are laid out starting from the Name label, which
                // sits at 5,5.
                form.PlaceItems(2, true, lblFormName, txtName, lblSelectUFBatch, txtFunctionBatch, lblSuccessEmail, txtSuccessEmail, lblErrorEmail, txtErrorEmail);
                lblFormNumber.PlaceRightTo(txtName);
                txtNumber.PlaceRightTo(lblFormNumber);
                chkActive.PlaceAboveEx("1"); // Align with Ok Button

                // The No Additional Options label takes the same position as the schedule time
                // label.
                lblNoAdditionalOptions.Move(10, 110);

                // Schedule
                lblScheduleTime.Move(10, 110);
                // The start time row reads label, hour, ":" and minute.
                txtRunTimeHour.PlaceRightTo(lblScheduleTime);
                lblTimeSeperator.PlaceRightTo(txtRunTimeHour);
                txtRunTimeMinute.PlaceRightTo(lblTimeSeperator);
                lblRecurrencePattern.PlaceBelow(lblScheduleTime);
                cmbRecurTyp.PlaceRightTo(lblRecurrencePattern);
                boxRecurrencePattern.PlaceBelow(lblRecurrencePattern);
                lblRangeOfRecurrence.PlaceBelow(boxRecurrencePattern, 10);
                boxReccurance.PlaceBelow(lblRangeOfRecurrence);
                // Minutes
                lblMinutes.PlaceBelow(lblRecurrencePattern, 5);
                // Each recurrence sub-pane puts its controls at the same spot below the recurrence
                // pattern label; they do not collide because only one of panes 5 to 9 is shown at
                // a time.
                lblMinutes.Move(5, 0);
                txtMinutes.PlaceRightTo(lblMinutes);
                // Hours
                lblHours.PlaceBelow(lblRecurrencePattern, 5);
                lblHours.Move(5, 0);
                txtHours.PlaceRightTo(lblHours);
                // Daily
                lblDaily.PlaceBelow(lblRecurrencePattern, 5); 
                lblDaily.Move(5, 0);
                // Weekly
                chkMonday.PlaceBelow(lblRecurrencePattern, 5);
                // Monday to Thursday form one row and Friday to Sunday the row beneath it.
                chkMonday.Move(5, 0);
                chkTueday.PlaceRightTo(chkMonday);
                chkWednesday.PlaceRightTo(chkTueday);
                chkThursday.PlaceRightTo(chkWednesday);
                chkFriday.PlaceBelow(chkMonday);
                chkSaturday.PlaceRightTo(chkFriday);
                chkSunday.PlaceRightTo(chkSaturday);
                // Montly
                lblDayOfTheMonth.PlaceBelow(lblRecurrencePattern, 5);
                lblDayOfTheMonth.Move(5, 0);
                txtDayInMonth.PlaceRightTo(lblDayOfTheMonth);
                // Recurance
                lblStartRecurrence.PlaceBelow(lblRangeOfRecurrence, 5);
                // The range row has the start date, then No End Date beside it, with End By and
                // its date field below.
                lblStartRecurrence.Move(5, 0);
                txtStartRecurrence.PlaceRightTo(lblStartRecurrence);
                rdbNoEndDate.PlaceRightTo(txtStartRecurrence);
                rdbEndBy.PlaceBelow(rdbNoEndDate);
                txtEndBy.PlaceRightTo(rdbEndBy);

                // ------------------------------------------------
                // UI Settings
                // ------------------------------------------------

                form.BrowseBy = "BOY_29"; // Number

                // Picking from the list fills the batch field from the Code column, which
                // EventItem also writes into the datasource.
                txtFunctionBatch.SetChooseFromList(ChooseFromList.UFBacthConfiguration, "Code");

                // With lf_None the link arrow opens nothing itself; EventItem opens the batch
                // configuration form for it.
                B1LinkedButton button = form.LinkedButtons.Add(LinkedButton.UFBatchConfiguration, EditText.UFBatchConfiguration,
                    BoLinkedObject.lf_None);
                txtFunctionBatch.LinkToLinkButton(button);

                // ------------------------------------------------
                // Hebrew
                // ------------------------------------------------

                form.AddSupportForHebrewLanguage();

                // Saving the built design lets later DesignForm calls load it instead of building
                // it again.
                form.SaveToXML();
            }

            return form;
        }



        /// <summary>
        /// Sets StartPaneLevel And EndPaneLevel of a item
        /// </summary>
        /// <param name="item">Item to set</param>
        /// <param name="panelevelFrom">Start pane level (from pane level)</param>
        /// <param name="panelevelTo">End pane level (to pane level)</param>
        private static void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo)
        {
            // FromPane 4 and ToPane 9 make an item visible on panes 4 through 9 and hidden on pane
            // 1.
            item.FromPane = panelevelFrom;
            item.ToPane = panelevelTo;
        }
    }
}
