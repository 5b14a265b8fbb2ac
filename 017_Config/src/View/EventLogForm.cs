/*
 * Shows the add-on's default log in an SAP Business One form as a grid of entries. The entries are
 * filtered by the Error, Warning and Information checkboxes and by the current company database,
 * and buttons archive or clear the log or open its folder. OpenForm gets the form from DesignForm,
 * ticks all three filters, then calls FillEventLog. FillEventLog queries the log, rewrites the
 * data table row by row and calls FormatEventLog for column titles and the type combo. EventItem
 * refills the grid on checkbox and button presses, selects a row on click and shows one entry on
 * double-click. The nested constant structs hold the item IDs that design, filling and event
 * handling all share.
 */
namespace Config.View
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using SAPbouiCOM;

    using Config.LRF;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;

    using Environment = System.Environment;

    public class EventLogForm : ModuleFormAdapter
    {
        /// <summary>
        /// Started with the log's directory as its argument, which opens that folder in Explorer.
        /// </summary>
        private const string WindowsExplorerExecuteable = "explorer.exe";
        /// <summary>
        /// Minute precision gives 16 characters, which fits the 20-character Date column created in
        /// DesignForm.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Serves as both the key for the saved XML definition and the filter in EventItem, so
        /// events from other forms are ignored.
        /// </summary>
        public const string FormType = "BOY_B1UP_EVENTLOG";

        #region Constructors (1)

        public EventLogForm(AddonData addonData) : base(addonData)
        {
        }

        #endregion Constructors

        // Double clicking will show a messagebox with the event message
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first, then this form adds its own reactions.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // FillEventLog rebuilds the filter from the user datasources bound to these
                // checkboxes, so toggling any of them reloads the grid with the new combination.
                if (pVal.IsItemPressed(Checkbox.Information) || pVal.IsItemPressed(Checkbox.Error) || pVal.IsItemPressed(Checkbox.Warning))
                {
                    FillEventLog(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Archive))
                {
                    // Archive and clear run only after the user confirms, and the grid is refilled
                    // so it no longer shows the entries that were acted on.
                    if (Notification.Prompt(Translation.AreYouSureYouWishToArchiveTheCurrentEventlog))
                    {
                        Log.DefaultLog.Archive();
                        Notification.MessageBox(Translation.ArchiveComplete);
                        FillEventLog(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Clear))
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWishToClearTheCurrentEventlog))
                    {
                        Log.DefaultLog.Clear();
                        Notification.MessageBox(Translation.ClearComplete);
                        FillEventLog(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Buttons.OpenEventLogFolder))
                {
                    // GetDirectoryName drops the file name from the log path, leaving the folder
                    // to open.
                    string directory = Path.GetDirectoryName(Log.DefaultLog.Path);
                    ExternalLauncher.Run(WindowsExplorerExecuteable, directory);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED
                         && pVal.ItemUID == Grid.EventLog
                         && pVal.BeforeAction == false
                         && pVal.Row != -1 && pVal.ColUID != "RowsHeader")
                {
                    // If the user clicks anywhere in a row then select that row
                    eventForm.Grids[Grid.EventLog].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK
                         && pVal.ItemUID == Grid.EventLog
                         && pVal.BeforeAction == false
                         && pVal.Row != -1)
                {
                    // The grid was created over this data table in DesignForm, so the grid row
                    // index is used directly as the table row.
                    B1DataTable dataTable = eventForm.DataTables[DataTable.EventLog.Uid];
                    string date = dataTable.GetValueAsString(DataTable.EventLog.Columns.Date, pVal.Row);
                    // FillEventLog stored the type as the enum's integer value, so the cast
                    // restores the enum and the message shows its name.
                    var eventType = (LogEntryType) dataTable.GetValueAsInteger(DataTable.EventLog.Columns.Type, pVal.Row);
                    string message = dataTable.GetValueAsString(DataTable.EventLog.Columns.Message, pVal.Row);

                    Notification.MessageBox(date + " - " + eventType + Environment.NewLine + message);
                }
            }
        }

        /// <summary>
        /// Fills the grid after setup; FillEventLog does its own freezing, so it is called after
        /// the form is unfrozen.
        /// </summary>
        public static void OpenForm()
        {
            // Returns either the form loaded from saved XML or a newly built one.
            B1Form form = DesignForm();

            // The finally block unfreezes the form even if setting the datasources throws, so it
            // is not left frozen.
            try
            {
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                // All three filters start ticked, so the first load shows entries of every type.
                form.UserDatasources[UserdataSource.Error].ValueAsBoolean = true;
                form.UserDatasources[UserdataSource.Warning].ValueAsBoolean = true;
                form.UserDatasources[UserdataSource.Information].ValueAsBoolean = true;
            }
            finally
            {
                form.UnFreeze();
            }

            FillEventLog(form);
        }

        /// <summary>
        /// Runs after every fill, not only on first open.
        /// </summary>
        private static void FormatEventLog(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.EventLog];
            GridEditTextColumnCollection columns = grid.EditTextColumns;
            columns[DataTable.EventLog.Columns.Date].Title = SboTranslation.Date;
            columns[DataTable.EventLog.Columns.Message].Title = SboTranslation.Message;
            columns[DataTable.EventLog.Columns.EventId].Title = Translation.EventId;
            columns[DataTable.EventLog.Columns.Source].Title = Translation.Source;
            columns[DataTable.EventLog.Columns.Category].Title = SboTranslation.Category;
            columns[DataTable.EventLog.Columns.Database].Title = Translation.Database;
            columns[DataTable.EventLog.Columns.User].Title = SboTranslation.User;

            B1GridColumnComboBox comboBoxColumn = grid.ComboBoxColumns[DataTable.EventLog.Columns.Type];
            comboBoxColumn.Title = SboTranslation.Type;
            // Valid values are added only when the combo has none. Without this check, each refill
            // would add them again.
            if (comboBoxColumn.ValidValues.Count == 0)
            {
                // Keys are the enum values as integer strings, matching what FillEventLog writes
                // to the Type column. For example, a row holding Error's integer shows the
                // translated Error text.
                var validValues = new Dictionary<string, string>
                {
                    { Convert.ToInt32(LogEntryType.Error).ToString(), SboTranslation.Error },
                    { Convert.ToInt32(LogEntryType.Information).ToString(), SboTranslation.Information },
                    { Convert.ToInt32(LogEntryType.Unknown).ToString(), Translation.Unknown },
                    { Convert.ToInt32(LogEntryType.Warning).ToString(), SboTranslation.Warning },
                };

                comboBoxColumn.SetValidValues(validValues);

                // Shows the translated description instead of the stored integer.
                comboBoxColumn.DisplayType = BoComboDisplayType.cdt_Description;
            }

            // Resized after each fill so column widths follow the new content.
            grid.AutoResizeColumns();
        }

        private static void FillEventLog(B1Form f)
        {
            bool includeErrors = f.UserDatasources[UserdataSource.Error].ValueAsBoolean;
            bool includeWarnings = f.UserDatasources[UserdataSource.Warning].ValueAsBoolean;
            bool includeInformation = f.UserDatasources[UserdataSource.Information].ValueAsBoolean;
            // Only entries for the current company database are shown.
            string database = Connection.SboApplication.Company.DatabaseName;

            var filter = new LogFilter
            {
                IncludeEventTypeError = includeErrors,
                IncludeEventTypeInformation = includeInformation,
                IncludeEventTypeWarning = includeWarnings,
                Database = database,
            };

            LogEntryCollection entries = Log.DefaultLog.GetEntries(filter);

            B1DataTable dataTable = f.DataTables[DataTable.EventLog.Uid];

            f.Freeze();

            // The table is emptied, then exactly entries.Count rows are added at once, so every
            // index the loop writes already exists. With no entries the loop does not run and the
            // grid is left empty.
            dataTable.Rows.Clear();
            dataTable.Rows.Add(entries.Count);

            for (int index = 0; index < entries.Count; index++)
            {
                // The status bar updates every tenth entry. With 25 entries it reports 1, 11 and
                // 21 of 25.
                if (index % 10 == 0)
                {
                    Notification.StatusbarWarning(String.Format(Translation.LoadingEventlogPleaseWait, index + 1, entries.Count));
                }

                string message = entries[index].Message;
                // Long messages are cut to their first 64000 characters before being stored.
                if (message.Length > 64000)
                {
                    message = message.Substring(0, 64000);
                }

                string source = entries[index].Source;
                // Sources are cut to their first 100 characters.
                if (source.Length > 100)
                {
                    source = source.Substring(0, 100);
                }

                dataTable.SetValue(DataTable.EventLog.Columns.Message, index, message);
                dataTable.SetValue(DataTable.EventLog.Columns.Category, index, entries[index].Category);
                dataTable.SetValue(DataTable.EventLog.Columns.Database, index, entries[index].Database);
                dataTable.SetValue(DataTable.EventLog.Columns.User, index, entries[index].User);
                dataTable.SetValue(DataTable.EventLog.Columns.Date, index, entries[index].DateTime.ToString(DateTimeFormat));
                dataTable.SetValue(DataTable.EventLog.Columns.EventId, index, entries[index].EventId);
                dataTable.SetValue(DataTable.EventLog.Columns.Source, index, source);
                // Stored as an integer so the combo column can map it to its description.
                dataTable.SetValue(DataTable.EventLog.Columns.Type, index, Convert.ToInt32(entries[index].Type));
            }

            // Formatting comes after the rows are written.
            FormatEventLog(f);

            f.UnFreeze();

            Notification.StatusbarSuccess(Translation.EventLogLoaded);
        }

        private static B1Form DesignForm()
        {
            // A null result means no saved definition exists, so the form is built from scratch
            // and saved at the end.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // Fixed-border form, 800 by 500.
                form = new B1Form(Translation.EventLog, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                // Length-1 short-text datasources hold the checkbox states that FillEventLog
                // reads.
                form.UserDatasources.Add(UserdataSource.Information, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Warning, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.Error, BoDataType.dt_SHORT_TEXT, 1);

                B1StaticText tip = form.StaticTexts.Add(StaticText.Tip, Translation.TipDoubleclickOnALineToSeeDetails, 300);

                B1DataTable dataTable = form.DataTables.Add(DataTable.EventLog.Uid);
                dataTable.Columns.Add(DataTable.EventLog.Columns.Date, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.EventLog.Columns.Type, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.EventLog.Columns.User, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.EventLog.Columns.Database, BoFieldsType.ft_AlphaNumeric, 254);
                // Message uses the text field type, unlike the other columns, which are
                // alphanumeric with set sizes.
                dataTable.Columns.Add(DataTable.EventLog.Columns.Message, BoFieldsType.ft_Text, -1);
                dataTable.Columns.Add(DataTable.EventLog.Columns.Source, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.EventLog.Columns.Category, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.EventLog.Columns.EventId, BoFieldsType.ft_AlphaNumeric, 20);

                // Disabling the grid stops cell editing. Row selection on click is therefore done
                // by hand in EventItem.
                B1Grid eventLog = form.Grids.Add(Grid.EventLog, dataTable, 770, 390, BoMatrixSelect.ms_Auto);
                eventLog.Enabled = false;

                B1CheckBox errorCb = form.CheckBoxes.Add(Checkbox.Error, SboTranslation.Error, UserdataSource.Error);
                B1CheckBox warningCb = form.CheckBoxes.Add(Checkbox.Warning, SboTranslation.Warning, UserdataSource.Warning);
                B1CheckBox informationCb = form.CheckBoxes.Add(Checkbox.Information, SboTranslation.Information, UserdataSource.Information);

                // Checkboxes are laid out left to right from the top-left corner, with the grid 10
                // below them.
                errorCb.Move(5, 5);
                warningCb.PlaceRightTo(errorCb);
                informationCb.PlaceRightTo(warningCb);

                eventLog.PlaceBelow(errorCb, 10);

                // Archive is anchored bottom right, and Clear and Open folder are placed to its
                // left in turn.
                form.Buttons.AddBottomRight(Buttons.Archive, Translation.Archive);
                B1Button clearBtn = form.Buttons.Add(Buttons.Clear, Translation.Clear);
                B1Button openBtn = form.Buttons.Add(Buttons.OpenEventLogFolder, Translation.OpenEventLogFolder, 150);

                openBtn.LinkTo(clearBtn);
                clearBtn.PlaceLeftTo(Buttons.Archive);
                openBtn.PlaceLeftTo(clearBtn);

                // Item "2" is the Cancel button; the tip text is placed 5 above it.
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                tip.PlaceAboveEx("2", 5);

                form.AddSupportForHebrewLanguage();
                // Saving the built form means the next OpenForm loads it through GetFromXml.
                form.SaveToXML();
            }

            return form;
        }

        #region Structs (6)

        /// <summary>
        /// Item IDs for the buttons, looked up in EventItem and DesignForm.
        /// </summary>
        private struct Buttons
        {
            public const string Clear = "BOY_3";
            public const string Archive = "BOY_4";
            public const string OpenEventLogFolder = "BOY_14";
        }

        /// <summary>
        /// Checkbox item IDs, bound to the matching UserdataSource entries in DesignForm.
        /// </summary>
        private struct Checkbox
        {
            public const string Information = "BOY_5";
            public const string Warning = "BOY_6";
            public const string Error = "BOY_7";
        }

        private struct DataTable
        {
            /// <summary>
            /// Data table UID and column IDs, shared by DesignForm, FillEventLog, FormatEventLog
            /// and the double-click handler.
            /// </summary>
            public struct EventLog
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string Message = "BOY_1a";
                    public const string Source = "BOY_1b";
                    public const string Type = "BOY_1c";
                    public const string EventId = "BOY_1d";
                    public const string Category = "BOY_1e";
                    public const string Date = "BOY_1f";
                    public const string User = "BOY_1g";
                    public const string Database = "BOY_1h";
                }
            }
        }

        private struct Grid
        {
            public const string EventLog = "BOY_2";
        }

        private struct StaticText
        {
            public const string Tip = "BOY_15";
        }

        /// <summary>
        /// Datasource IDs that keep the filter checkbox values OpenForm sets and FillEventLog
        /// reads.
        /// </summary>
        private struct UserdataSource
        {
            public const string Information = "BOY_11";
            public const string Warning = "BOY_12";
            public const string Error = "BOY_13";
        }

        #endregion Structs
    }
}
