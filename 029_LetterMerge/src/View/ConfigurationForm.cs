/*
 * Runs a fixed-size configuration form for letter merge with two parts: template files listed in a
 * matrix bound to @BOY_20_BFCFG, and activity defaults bound to @BOY_20_BFCFGD. Menu BOY_20_01
 * opens the form through OpenForm, which builds or reloads the layout, fills the combo boxes and
 * queries both data sources. EventItem routes button presses to handlers that change the matrix
 * data source in memory and switch the form to update mode. RemoveFile collects the codes of
 * stored rows it drops. Update, run before item "1" acts in update mode, checks the descriptions,
 * sends the file list and those codes to ConfigurationFileController, saves the activity defaults
 * and reloads the matrix.
 */
using System;
using System.Collections.Generic;
using LetterMerge.Control;
using LetterMerge.IXVONIX;
using LetterMerge.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoOrderType = SAPbouiCOM.BoOrderType;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace LetterMerge.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Holds the codes of stored rows dropped by RemoveFile, with no repeats, until Update
        /// passes them to UpdateConfiguration. Rows added but never saved have an empty Code, so
        /// they are not added here.
        /// </summary>
        private readonly List<string> _configurationFileCodesToRemove;
        /// <summary>
        /// Form type used to detect an open form, load the saved XML layout and filter events to
        /// this form in EventItem.
        /// </summary>
        public const string FormType = "BOY_20_LMC";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            _configurationFileCodesToRemove = new List<string>();
        }

        /// <summary>
        /// The base handler runs first, then the hash column is made non-selectable. Only events of
        /// this form type reach the chain below, and only the first matching branch runs. Item "1"
        /// is matched only before its action in update mode, so Update can still cancel the save
        /// through BubbleEvent.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Docs.Uid, Matrix.Docs.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Update(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveFile))
                {
                    RemoveFile(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SetAsDefault))
                {
                    SetDefaultFile(eventForm);
                }
                else if (pVal.IsItemPressed(Button.BrowseFile))
                {
                    BrowseAndSelectFile(eventForm);
                }
                else if (pVal.IsItemPressed(Button.AddFile))
                {
                    AddFile(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(Combobox.DefaultActivity))
                {
                    SetReminderVisibility(eventForm);
                }
                else if (pVal.IsValidate(EditText.DefaultReminderPeriod))
                {
                    ValidateReminderPeriod(pVal, eventForm);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The form opens on the before-action phase of menu BOY_20_01; the after phase does
            // nothing here.
            switch (pVal.MenuUID)
            {
                case "BOY_20_01":
                {
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns a layout loaded from saved XML when one exists. Only when GetFromXml returns
        /// null does it build the 800x480 form, bind controls to the two tables and the user
        /// source, and save the result as XML. Edits to the building code therefore show only when
        /// no saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.LetterMergeConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 800, 480, true);
                eventForm.DBDatasources.Add("@BOY_20_BFCFG");
                eventForm.DBDatasources.Add("@BOY_20_BFCFGD");
                // The path box is backed by a 254-character user data source, not by a table
                // field, so a typed or browsed path is not stored until AddFile copies it into a
                // matrix row.
                eventForm.UserDatasources.Add(UserDataSources.FilePath, BoDataType.dt_SHORT_TEXT, 254);

                var activityDefaults = eventForm.StaticTexts.Add(StaticText.ActivityDefault, Translation.ActivityDefaults);
                var defaultReminderPeriod = eventForm.EditTexts.Add(EditText.DefaultReminderPeriod, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REMP", 99);
                var defaultAttachMergeFile = eventForm.CheckBoxes.Add(CheckBox.DefaultAttachMergeFile, Translation.AttachMergeFile, "@BOY_20_BFCFGD", "U_BOY_AMF", 120);
                var defaultClosed = eventForm.CheckBoxes.Add(CheckBox.DefaultClosed, Translation.Closed, "@BOY_20_BFCFGD", "U_BOY_CLO");
                var defaultInactive = eventForm.CheckBoxes.Add(CheckBox.DefaultInactive, Translation.Inactive, "@BOY_20_BFCFGD", "U_BOY_IN");
                var defaultPersonal = eventForm.CheckBoxes.Add(CheckBox.DefaultPersonal, Translation.Personal, "@BOY_20_BFCFGD", "U_BOY_PER");
                var defaultSaveAsActivity = eventForm.CheckBoxes.Add(CheckBox.DefaultSaveAsActivity, Translation.SaveAsActivity, "@BOY_20_BFCFGD", "U_BOY_SAA", 120);
                var defaultReminder = eventForm.CheckBoxes.Add(CheckBox.DefaultReminder, Translation.Reminder, "@BOY_20_BFCFGD", "U_BOY_REM", 120);
                var defaultActivity = eventForm.ComboBoxes.Add(Combobox.DefaultActivity, true, "@BOY_20_BFCFGD", "U_BOY_A", 200);
                var defaultAttachMergeFileType = eventForm.ComboBoxes.Add(Combobox.DefaultAttachMergeFileType, true, "@BOY_20_BFCFGD", "U_BOY_AMFT", 200);
                var defaultReminderType = eventForm.ComboBoxes.Add(Combobox.DefaultReminderType, true, "@BOY_20_BFCFGD", "U_BOY_REMT", 100);

                var docs = eventForm.Matrixes.Add(Matrix.Docs.Uid, 782, 320, BoMatrixSelect.ms_Auto);
                // The hash column has no data binding. Default, Path and Desc map to U_BOY_DEFA,
                // U_BOY_PATH and U_BOY_DESC of @BOY_20_BFCFG.
                docs.Columns.AddEditText(Matrix.Docs.Columns.Hash, String.Empty, 20, false, true);
                docs.Columns.AddCheckBox(Matrix.Docs.Columns.Default, SboTranslation.Default, 20, false, true, "@BOY_20_BFCFG", "U_BOY_DEFA");
                docs.Columns.AddEditText(Matrix.Docs.Columns.Path, Translation.AbsoluteFilePath, 200, false, true, "@BOY_20_BFCFG", "U_BOY_PATH");
                docs.Columns.AddEditText(Matrix.Docs.Columns.Desc, Translation.FileDescription, 200, true, true, "@BOY_20_BFCFG", "U_BOY_DESC");
                docs.AutoResizeColumns();

                var removeFile = eventForm.Buttons.Add(Button.RemoveFile, Translation.RemoveFile, 100);
                var setAsDefault = eventForm.Buttons.Add(Button.SetAsDefault, SboTranslation.SetAsDefault, 100);
                var addFile = eventForm.Buttons.Add(Button.AddFile, Translation.AddFile);
                var browseFile = eventForm.Buttons.Add(Button.BrowseFile, "...", 30, 13);
                var addFileLabel = eventForm.StaticTexts.Add(StaticText.FilePath, Translation.AddFile, 50);
                var filePath = eventForm.EditTexts.Add(EditText.FilePath, String.Empty, UserDataSources.FilePath, 362);
                // Filling in the path box does not switch the form into update mode; only the
                // matrix actions do that.
                filePath.AffectsFormMode = false;

                // Each item is placed relative to an item positioned before it, so the order of
                // these calls decides the final layout.
                activityDefaults.Move(5, 5);
                defaultSaveAsActivity.PlaceBelow(activityDefaults);
                defaultAttachMergeFile.PlaceBelow(defaultSaveAsActivity);
                defaultReminder.PlaceBelow(defaultAttachMergeFile);
                defaultReminderPeriod.PlaceRightTo(defaultReminder);
                defaultReminderType.PlaceRightTo(defaultReminderPeriod, 1);
                defaultAttachMergeFileType.PlaceRightTo(defaultAttachMergeFile);
                defaultActivity.PlaceRightTo(defaultSaveAsActivity);
                defaultPersonal.PlaceRightTo(defaultActivity);
                defaultInactive.PlaceBelow(defaultPersonal);
                defaultClosed.PlaceBelow(defaultInactive);
                docs.PlaceBelow(defaultReminder, 10);
                removeFile.PlaceBelow(eventForm.Matrixes[Matrix.Docs.Uid]);
                setAsDefault.PlaceRightTo(Button.RemoveFile);
                addFileLabel.PlaceRightTo(setAsDefault, 30);
                addFileLabel.Move(0, 2);
                filePath.PlaceRightTo(addFileLabel, 5);
                browseFile.PlaceRightTo(filePath, 2);
                addFile.PlaceRightTo(browseFile, 5);
                addFile.Move(0, -3);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Does nothing if a form of this type is already open. Otherwise it loads the activity
        /// defaults, gets the layout from DesignForm and fills the form while frozen; the finally
        /// block unfreezes it even if a step throws.
        /// </summary>
        public static void OpenForm()
        {
            if (!B1Form.IsFormOpen(FormType, true))
            {
                ActivityDefaultController.GetConfiguration();
                var eventForm = DesignForm();

                try
                {
                    eventForm.Freeze();
                    eventForm.AddEnviromentInformationToTitle();

                    // Keys are enum values written as integer strings. UpdateActivityDefault reads
                    // them back with GetDataSourceValueAsInteger. For example, du_Hours is stored
                    // under the string of its integer value.
                    var reminderPeriodValidValues = new Dictionary<string, string>
                    {
                        { ((int)BoDurations.du_Minuts).ToString(), Translation.Minutes },
                        { ((int)BoDurations.du_Hours).ToString(), Translation.Hours }
                    };

                    var defaultReminderPeriodCombobox = eventForm.ComboBoxes[Combobox.DefaultReminderType];
                    defaultReminderPeriodCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    defaultReminderPeriodCombobox.SetValidValues(reminderPeriodValidValues);

                    // Single-letter activity codes stored in U_BOY_A; "T" is the code
                    // SetReminderVisibility checks to hide the reminder controls.
                    var defaultActivityValidValues = new Dictionary<string, string>
                    {
                        { "C", Translation.PhoneCall },
                        { "M", Translation.Meeting },
                        { "T", Translation.Task },
                        { "E", Translation.Note },
                        { "N", SboTranslation.Other }
                    };

                    var defaultActivityCombobox = eventForm.ComboBoxes[Combobox.DefaultActivity];
                    defaultActivityCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    defaultActivityCombobox.SetValidValues(defaultActivityValidValues);

                    var defaultAttachTypes = new Dictionary<string, string>
                    {
                        { ((int)AttachmentType.Template).ToString(), Translation.TemplateFile },
                        { ((int)AttachmentType.MergedDocument).ToString(), Translation.MergedDoc }
                    };

                    var defaultAttachTypesCombobox = eventForm.ComboBoxes[Combobox.DefaultAttachMergeFileType];
                    defaultAttachTypesCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    defaultAttachTypesCombobox.SetValidValues(defaultAttachTypes);

                    // Both tables are queried before the matrix loads, so the matrix shows the
                    // stored file rows and the bound controls show the stored defaults.
                    eventForm.DBDatasources["@BOY_20_BFCFG"].Query();
                    eventForm.DBDatasources["@BOY_20_BFCFGD"].Query();

                    eventForm.Matrixes[Matrix.Docs.Uid].LoadFromDataSource();

                    ConfigurationFileController.GetConfigurations();
                    // Runs after the data load so the reminder controls match the stored activity
                    // code.
                    SetReminderVisibility(eventForm);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Hides the reminder checkbox, period and type when the activity code is "T" and shows
        /// them for any other code. Focus moves first to the file path box, which is never hidden
        /// here, so focus does not stay on a control about to be hidden.
        /// </summary>
        private static void SetReminderVisibility(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.FilePath].Focus();

            var enableReminder = eventForm.ComboBoxes[Combobox.DefaultActivity].GetDataSourceValueAsString() != "T";
            eventForm.CheckBoxes[CheckBox.DefaultReminder].Visible = enableReminder;
            eventForm.EditTexts[EditText.DefaultReminderPeriod].Visible = enableReminder;
            eventForm.ComboBoxes[Combobox.DefaultReminderType].Visible = enableReminder;
        }

        /// <summary>
        /// Adds a matrix row only when the typed or browsed path names an existing file; otherwise
        /// it shows a status bar error and leaves the matrix unchanged.
        /// </summary>
        private static void AddFile(B1ItemEvent pVal, B1Form eventForm)
        {
            var filePath = eventForm.UserDatasources[UserDataSources.FilePath].ValueAsString;

            if (System.IO.File.Exists(filePath))
            {
                var matrixDocs = eventForm.Matrixes[Matrix.Docs.Uid];
                var dbConfigurationDetails = eventForm.DBDatasources["@BOY_20_BFCFG"];

                matrixDocs.Data.Add(pVal, dbConfigurationDetails, true, false);
                // SetValue without a row index writes the path into the record just added by
                // Data.Add, before the matrix reloads to show it.
                dbConfigurationDetails.SetValue("U_BOY_PATH", filePath);
                matrixDocs.LoadFromDataSource();
                eventForm.UserDatasources[UserDataSources.FilePath].ValueAsString = String.Empty;
                // Focus goes to the description cell of the last row, since Update refuses to save
                // while any description is empty.
                matrixDocs.Columns[Matrix.Docs.Columns.Desc].Focus(matrixDocs.RowCount);
            }
            else
            {
                Notification.StatusbarError(filePath + " " + Translation.FileDoesNotExist);
            }
        }

        /// <summary>
        /// Opens a file dialog filtered to Word files. A cancelled dialog returns null or empty
        /// text, which leaves the path box unchanged.
        /// </summary>
        private static void BrowseAndSelectFile(B1Form eventForm)
        {
            var path = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.Word);

            if (!String.IsNullOrEmpty(path))
            {
                eventForm.UserDatasources[UserDataSources.FilePath].ValueAsString = path;
            }
        }

        /// <summary>
        /// Makes the selected row the only default. Every record is set to "N", the matrix reloads,
        /// then the selected row is read into the data source, set to "Y" and written back. For
        /// example, with three rows and row 2 selected, rows 1 and 3 end as "N" and row 2 as "Y".
        /// GetNextSelectedRow returns -1 when nothing is selected, which gives a warning instead.
        /// </summary>
        private static void SetDefaultFile(B1Form eventForm)
        {
            var matrixDocs = eventForm.Matrixes[Matrix.Docs.Uid];

            var selectedDocumentRow = matrixDocs.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

            if (selectedDocumentRow != -1)
            {
                // Flushing first keeps any unsaved description edits in the matrix from being lost
                // when it reloads.
                matrixDocs.FlushToDataSource();

                var dbConfigurationDetails = eventForm.DBDatasources["@BOY_20_BFCFG"];

                for (var i = 0; i < dbConfigurationDetails.Size; i++)
                {
                    dbConfigurationDetails.SetValue("U_BOY_DEFA", i, "N");
                }

                matrixDocs.LoadFromDataSource();

                matrixDocs.GetLineData(selectedDocumentRow);
                dbConfigurationDetails.SetValue("U_BOY_DEFA", "Y");
                matrixDocs.SetLineData(selectedDocumentRow);

                // The reload clears the selection, so the row is selected again. Update mode lets
                // item "1" run Update to save the change.
                matrixDocs.SelectRow(selectedDocumentRow, false);
                eventForm.SwitchToUpdate();
            }
            else
            {
                Notification.StatusbarWarning(Translation.AFileMustBeChosen);
            }
        }

        /// <summary>
        /// Removes the selected row after the user confirms. Matrix rows count from 1 and data
        /// source records from 0, so selected row 3 removes record 2. The record's code is queued
        /// for deletion only if it is non-empty and not already queued. The record is removed only
        /// in memory until Update saves it.
        /// </summary>
        private void RemoveFile(B1Form eventForm)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveThisTemplate, SboTranslation.Yes, SboTranslation.No))
            {
                var matrixDocs = eventForm.Matrixes[Matrix.Docs.Uid];

                var selectedDocumentRow = matrixDocs.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

                if (selectedDocumentRow != -1)
                {
                    matrixDocs.FlushToDataSource();

                    var dbConfigurationDetails = eventForm.DBDatasources["@BOY_20_BFCFG"];
                    var code = dbConfigurationDetails.GetValueAsString("Code", selectedDocumentRow - 1);

                    if (!String.IsNullOrEmpty(code) && !_configurationFileCodesToRemove.Contains(code))
                    {
                        _configurationFileCodesToRemove.Add(code);
                    }

                    dbConfigurationDetails.RemoveRecord(selectedDocumentRow - 1);
                    matrixDocs.LoadFromDataSource();
                    eventForm.SwitchToUpdate();
                }
                else
                {
                    Notification.StatusbarWarning(Translation.AFileMustBeChosen);
                }
            }
        }

        /// <summary>
        /// A negative period keeps focus on the field and cancels the validate event. Any exception
        /// while reading the value, such as from non-numeric text, shows a format error but does
        /// not cancel the event.
        /// </summary>
        private static void ValidateReminderPeriod(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                if (eventForm.EditTexts[EditText.DefaultReminderPeriod].ValueAsDouble < 0)
                {
                    eventForm.EditTexts[EditText.DefaultReminderPeriod].Focus();
                    pVal.BubbleEvent = false;
                }
            }
            catch
            {
                Notification.StatusbarError(Translation.IncorrectFormat);
            }
        }

        /// <summary>
        /// Flushes the matrix, then scans the records and stops at the first empty description. The
        /// scan is skipped entirely when the matrix has no rows. If every description is filled,
        /// every record goes to UpdateConfiguration with the queued removal codes, the activity
        /// defaults are saved, and the table is queried again so the matrix shows the stored rows.
        /// If a description is missing, BubbleEvent is set to false to cancel item "1" before it
        /// acts.
        /// </summary>
        private void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.Docs.Uid].FlushToDataSource();

            var dbConfigurationDetails = eventForm.DBDatasources["@BOY_20_BFCFG"];

            var i = 0;
            var itemMissing = false;

            while (i < dbConfigurationDetails.Size && !itemMissing && eventForm.Matrixes[Matrix.Docs.Uid].RowCount != 0)
            {
                if (dbConfigurationDetails.GetValueAsString("U_BOY_DESC", i) == String.Empty)
                {
                    itemMissing = true;
                }

                i++;
            }

            if (!itemMissing)
            {
                var configurationFiles = new ConfigurationFileCollection();

                for (var j = 0; j < dbConfigurationDetails.Size; j++)
                {
                    // New rows carry an empty Code. The default flag is true only for the exact
                    // value "Y".
                    configurationFiles.Add(new ConfigurationFile(dbConfigurationDetails.GetValueAsString("Code", j), dbConfigurationDetails.GetValueAsString("U_BOY_DEFA", j) == "Y", dbConfigurationDetails.GetValueAsString("U_BOY_DESC", j), dbConfigurationDetails.GetValueAsString("U_BOY_PATH", j)));
                }

                ConfigurationFileController.UpdateConfiguration(configurationFiles, _configurationFileCodesToRemove);
                UpdateActivityDefault(eventForm);
                eventForm.DBDatasources["@BOY_20_BFCFG"].Query();
                eventForm.Matrixes[Matrix.Docs.Uid].LoadFromDataSource();
            }
            else
            {
                Notification.StatusbarError(Translation.FileDescriptionMustBeProvided);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Builds the defaults from data source values, not control text. Checkboxes count as true
        /// only for "Y". The reminder type and attachment type are read as integers matching the
        /// keys set in OpenForm, and the attachment value is cast to AttachmentType.
        /// </summary>
        private static void UpdateActivityDefault(B1Form eventForm)
        {
            var activityDefault = new ActivityDefault(
                eventForm.ComboBoxes[Combobox.DefaultActivity].GetDataSourceValueAsString(),
                eventForm.CheckBoxes[CheckBox.DefaultClosed].GetDataSourceValueAsString() == "Y",
                eventForm.CheckBoxes[CheckBox.DefaultInactive].GetDataSourceValueAsString() == "Y",
                eventForm.CheckBoxes[CheckBox.DefaultPersonal].GetDataSourceValueAsString() == "Y",
                eventForm.CheckBoxes[CheckBox.DefaultReminder].GetDataSourceValueAsString() == "Y",
                eventForm.EditTexts[EditText.DefaultReminderPeriod].GetDataSourceValueAsDouble(),
                eventForm.ComboBoxes[Combobox.DefaultReminderType].GetDataSourceValueAsInteger(),
                eventForm.CheckBoxes[CheckBox.DefaultSaveAsActivity].GetDataSourceValueAsString() == "Y",
                eventForm.CheckBoxes[CheckBox.DefaultAttachMergeFile].GetDataSourceValueAsString() == "Y",
                (AttachmentType)eventForm.ComboBoxes[Combobox.DefaultAttachMergeFileType].GetDataSourceValueAsInteger()
                );

            ActivityDefaultController.SaveToDatabase(activityDefault);
        }

        /// <summary>
        /// Item UIDs shared by DesignForm and the event handlers. A layout loaded from saved XML
        /// keeps the UIDs it was saved with.
        /// </summary>
        private struct Button
        {
            public const string AddFile = "BOY_03";
            public const string BrowseFile = "BOY_04";
            public const string RemoveFile = "BOY_02";
            public const string SetAsDefault = "BOY_07";
        }

        private struct CheckBox
        {
            public const string DefaultAttachMergeFile = "BOY_25";
            public const string DefaultClosed = "BOY_27";
            public const string DefaultInactive = "BOY_28";
            public const string DefaultPersonal = "BOY_26";
            public const string DefaultReminder = "BOY_22";
            public const string DefaultSaveAsActivity = "BOY_24";
        }

        private struct Combobox
        {
            public const string DefaultActivity = "BOY_21";
            public const string DefaultAttachMergeFileType = "BOY_20";
            public const string DefaultReminderType = "BOY_23";
        }

        private struct EditText
        {
            public const string DefaultReminderPeriod = "BOY_19";
            public const string FilePath = "BOY_05";
        }

        private struct Matrix
        {
            public struct Docs
            {
                public const string Uid = "BOY_01";
                
                /// <summary>
                /// Column UIDs of the files matrix. Hash ("C1") is the unbound column whose
                /// selection EventItem disables.
                /// </summary>
                public struct Columns
                {
                    public const string Default = "C3";
                    public const string Desc = "C5";
                    public const string Hash = "C1";
                    public const string Path = "C4";
                }
            }
        }

        private struct StaticText
        {
            public const string ActivityDefault = "BOY_08";
            public const string FilePath = "BOY_06";
        }

        /// <summary>
        /// User data source UID behind the file path box; AddFile reads it and clears it after
        /// adding a row.
        /// </summary>
        private struct UserDataSources
        {
            public const string FilePath = "BOY_05U";
        }
    }
}
