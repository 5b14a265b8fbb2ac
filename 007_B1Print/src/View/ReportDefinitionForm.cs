/*
 * Runs the form for report definitions: DesignForm builds the layout once and caches it as XML,
 * and OpenForm fills the report option combo and sets which items are enabled in each form mode.
 * EventItem, EventMenu and EventFormData then react to the form's events. They validate before add
 * or update, add and remove parameter lines, import and export XML, guard removal, and switch
 * duplicating on after a load and off in add and find mode. The five user datasources carry the
 * opener's form, item, column and row from OpenForm to the successful add, when the new code is
 * written back. Every successful add, update or delete refreshes the report configuration cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Crystal report definitions (UDO BOY_85_REPORTDEF): the report file, the data source the
    /// report uses and the parameters it is given. Opened from its menu, from a line of a report
    /// configuration, or from the "New" button of the definition choose-from-list, which gets the
    /// new code written back.
    /// </summary>
    public class ReportDefinitionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the form type when the form is built and to filter events, because these
        /// handlers also receive events of other forms.
        /// </summary>
        public const string FormType = "BOY_85_REP_DEF";

        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Remarks = "BOY_3";
            public const string ReportFile = "BOY_4";
            public const string ReportOption = "BOY_5";
        }

        private struct EditText
        {
            public const string Code = "BOY_6";
            public const string Name = "BOY_7";
            public const string Remarks = "BOY_8";
            public const string ReportFile = "BOY_9";
        }

        private struct ComboBox
        {
            /// <summary>
            /// The help entry of this form type (Module.AddHelpForB1PrintAndDeliveryCrystalDefinition)
            /// is tied to this item.
            /// </summary>
            public const string ReportOption = "BOY_11";
        }

        private struct Button
        {
            public const string Browse = "BOY_10";
            public const string AddParameter = "BOY_12";
            public const string RemoveParameter = "BOY_13";
            public const string Export = "BOY_14";
            public const string Import = "BOY_15";
        }

        private struct Matrix
        {
            public struct Parameters
            {
                public const string Uid = "BOY_16";

                public struct Columns
                {
                    public const string Hash = "BOY_17";
                    public const string Name = "BOY_18";
                    public const string Value = "BOY_19";
                }
            }
        }

        /// <summary>
        /// Form-level values that stay on the form between opening and adding. The first four say
        /// where the new code must be written, and AddTargetCode keeps the code typed before the
        /// add.
        /// </summary>
        private struct UserDatasources
        {
            public const string AddTargetParentFormUid = "BOY_90";
            public const string AddTargetItemUid = "BOY_91";
            public const string AddTargetColUid = "BOY_92";
            public const string AddTargetRow = "BOY_93";
            public const string AddTargetCode = "BOY_94";
        }

        public ReportDefinitionForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Called for every event, before the form type filter below, and given this form's
            // type, the parameter matrix and its "#" column.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Parameters.Uid, Matrix.Parameters.Columns.Hash);

            if (pVal.FormTypeEx != FormType)
                return;

            // The code is kept before an add, because the form is emptied for the next record once
            // the add succeeds.
            if (pVal.IsItemPressed("1", EventState.BeforeAction) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
            {
                // A false result cancels the add or update. The code is copied below even when
                // validation fails; the next press overwrites it.
                pVal.BubbleEvent = ValidateForm(eventForm);
                eventForm.UserDatasources[UserDatasources.AddTargetCode].ValueAsString = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();
            }
            else if (pVal.IsItemPressed("1", EventState.ActionSuccess) && pVal.IsFormModeAdd)
            {
                // Only OpenForm with a target stores a parent form uid. When it is empty, nothing
                // is written back and the form stays open.
                string addTargetFormUid = eventForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString;
                if (!string.IsNullOrEmpty(addTargetFormUid))
                    SendNewlyCreatedToWindowThatOpenedDefinition(eventForm, addTargetFormUid);
            }
            else if (pVal.IsItemPressed(Button.Browse))
            {
                ChooseReportFile(eventForm);
            }
            else if (pVal.IsItemPressed(Button.AddParameter))
            {
                // Uses the line table @BOY_85_REP_DEF_L, the same table whose LineId, U_BOY_PNAME
                // and U_BOY_PVALUE fields the matrix columns are bound to.
                eventForm.Matrixes[Matrix.Parameters.Uid].Data.Add(pVal, eventForm.DBDatasources["@BOY_85_REP_DEF_L"], true, Matrix.Parameters.Columns.Name, true);
            }
            else if (pVal.IsItemPressed(Button.RemoveParameter))
            {
                // Nothing is removed unless the user confirms; RemoveSelected is given the message
                // to show when no line is selected.
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                    eventForm.Matrixes[Matrix.Parameters.Uid].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_85_REP_DEF_L"], true, SboTranslation.NoLineSelected, true);
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import(eventForm);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // Opens the form only in the before-action pass, so a single menu click opens one
                // form and not two.
                case "BOY_85_REPORT_DEF":
                    if (pVal.BeforeAction)
                        OpenForm();
                    break;
                // Duplicating needs a loaded record, so it is off in add and find mode.
                case "1281":
                case "1282":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // Focus goes to the code, the field that both a new record and a search
                        // start from.
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
                // A definition used by a report configuration line cannot be removed.
                case "1283":
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        // Checked in the before-action pass, because only there does setting
                        // BubbleEvent to false stop the removal.
                        if (!CrystalReportDefinitionController.IsAllowedToDelete(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString()))
                        {
                            pVal.BubbleEvent = false;
                            Notification.StatusbarError(Translation.UnableToRemoveSinceItIsInUse);
                        }
                        else if (!Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    break;
                case "1287":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // The controller receives the form and the parameter matrix uid. The menu
                        // is switched off afterwards and comes back only on the next successful
                        // data load.
                        new ReportDefinitionImportExportController().Duplicate(eventForm, Matrix.Parameters.Uid);
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            // Saving while the form closes is validated too.
            if ((pVal.IsDataAdd() || pVal.IsDataUpdate()) && pVal.BeforeAction)
            {
                // This covers saves started outside the OK button, such as the prompt when a
                // changed form is closed; a false result cancels the save and a message box
                // explains why.
                pVal.BubbleEvent = ValidateForm(eventForm);
                if (!pVal.BubbleEvent)
                    Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
            }
            else if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                // Duplicating becomes possible only once a record is loaded; the add and find
                // menus and Duplicate itself switch it off again.
                eventForm.EnableMenu("1287", true);
                // Renumbers the row headers of the parameter matrix for the rows just loaded.
                eventForm.Matrixes[Matrix.Parameters.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
            }
            // The configurations cache holds the definitions, so running reports use the change.
            else if ((pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete()) && pVal.ActionSuccess)
            {
                ReportConfigurationController.RefreshCachedConfigurations();
            }
        }

        /// <summary>
        /// Every missing field is gathered into one status bar error. Returns false if anything is
        /// missing.
        /// </summary>
        private static bool ValidateForm(B1Form eventForm)
        {
            // Each check compares with an empty string, so a value of only spaces counts as
            // filled.
            var messageBuilder = new System.Text.StringBuilder();

            if (eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString() == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.Code);
            if (eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString() == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.Name);
            if (eventForm.EditTexts[EditText.ReportFile].GetDataSourceValueAsString() == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.CrystalReport);

            // Example: with the code and report file empty but the name filled, the builder holds
            // "[Code] [Crystal Report] " (the translated labels), and the status bar reads "The
            // following data is missing: [Code] [Crystal Report] ".
            if (messageBuilder.Length == 0)
                return true;

            Notification.StatusbarError(Translation.TheFollowingDataIsMissing + ": " + messageBuilder);
            return false;
        }

        /// <summary>
        /// The chosen file becomes the report file; a cancelled dialog changes nothing.
        /// </summary>
        private static void ChooseReportFile(B1Form eventForm)
        {
            // A null or empty path means the dialog was cancelled.
            string file = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.CrystalReport);
            if (string.IsNullOrEmpty(file))
                return;

            eventForm.EditTexts[EditText.ReportFile].SetDatasourceValue(file);
            // The file is written into the datasource from code, so an OK-mode form is switched to
            // update to let the change be saved; add and update mode need no switch.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Writes the new code into the opener's matrix cell or edit text, then closes this form.
        /// If the opener is gone, the form stays open.
        /// </summary>
        private static void SendNewlyCreatedToWindowThatOpenedDefinition(B1Form eventForm, string addTargetFormUid)
        {
            string addTargetItemUid = eventForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString;
            string addTargetColUid = eventForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString;
            string code = eventForm.UserDatasources[UserDatasources.AddTargetCode].ValueAsString;

            B1Form addTargetForm;
            // If the opener is no longer open, the code is not written anywhere and this form is
            // not closed.
            if (!B1Form.IsFormOpen(addTargetFormUid, false, out addTargetForm))
            {
                Notification.StatusbarError(Translation.ErrorTheFormThatOpenedTheWindowHasBeenClosed);
                return;
            }

            // An empty column uid means the target is an edit text; otherwise the code goes into
            // that column at the row stored by OpenForm.
            if (addTargetColUid == string.Empty)
                addTargetForm.EditTexts[addTargetItemUid].ValueAsString = code;
            else
                addTargetForm.Matrixes[addTargetItemUid].Columns[addTargetColUid].SetValue(eventForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger, code);

            // The form closes only after the code has been written to the opener.
            eventForm.Close();
        }

        private static void Import(B1Form eventForm)
        {
            string importFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
            if (string.IsNullOrEmpty(importFile))
                return;

            // A failed import is shown in the status bar and not counted.
            try
            {
                // The controller fills this form from the XML and is given the parameter matrix
                // uid. The success message and the import counter come only after it returns, so a
                // throw skips both.
                new ReportDefinitionImportExportController().ImportFromXml(importFile, eventForm, Matrix.Parameters.Uid);
                Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                Module.Feedback.NumberOfCrystalDefinitionImports++;
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(ex.Message);
            }
        }

        /// <summary>
        /// The default file name is "code - name", with characters not allowed in a file name
        /// replaced by '_'.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            // Uses the shown values, not the datasource. Example: code "A/1" and name "X:Y" give
            // "A/1 - X:Y", which becomes "A_1 - X_Y" on Windows, where '/' and ':' are not allowed
            // in file names.
            string fileName = string.Format("{0} - {1}", eventForm.EditTexts[EditText.Code].ValueAsString, eventForm.EditTexts[EditText.Name].ValueAsString);
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }

            string file = SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = true,
                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                FileName = fileName
            });
            // A cancelled save dialog returns an empty path, and nothing is exported.
            if (string.IsNullOrEmpty(file))
                return;

            try
            {
                // Like import, the counter is raised only when the export returns without
                // throwing.
                new ReportDefinitionImportExportController().ExportToXml(eventForm, file);
                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                Module.Feedback.NumberOfCrystalDefinitionExports++;
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(ex.Message);
            }
        }

        private static void OpenForm()
        {
            // With no code, the form opens without searching for a record.
            OpenForm(null);
        }

        /// <summary>
        /// Opens a new record on behalf of another window and stores where the new code must be
        /// written after it is added.
        /// </summary>
        public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            // Opens the form, then menu 1282 puts it in add mode. The target values are written to
            // B1Form.ActiveForm, so this relies on the form just opened being the active one.
            OpenForm();
            B1MenuItem.ActivateMenuItem("1282");

            B1Form activeForm = B1Form.ActiveForm;
            activeForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString = targetFormUid;
            activeForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString = targetItem;
            activeForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString = targetCol;
            // The row is used only when a column uid is given; for an edit-text target it is
            // stored but not read.
            activeForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger = targetRow;
        }

        /// <summary>
        /// Opens the form; with a code, that definition is found and shown.
        /// </summary>
        public static void OpenForm(string code)
        {
            // Either the cached XML layout or a newly designed form.
            B1Form eventForm = DesignForm();
            try
            {
                // The UnFreeze in the finally block keeps the form from staying frozen if any step
                // throws.
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();

                var reportOption = eventForm.ComboBoxes[ComboBox.ReportOption];
                reportOption.ExpandType = BoExpandType.et_ValueDescription;
                // The keys are the numeric values of ReportDatasource as strings, and they are
                // what U_BOY_SOURCE stores. For example, "This database" is saved as the number of
                // ReportDatasource.ThisDatabase, not as its text.
                reportOption.SetValidValues(new Dictionary<string, string>
                {
                    {Convert.ToInt32(ReportDatasource.AsInReport).ToString(), "As in report"},
                    {Convert.ToInt32(ReportDatasource.ThisDatabase).ToString(), "This database"},
                    {Convert.ToInt32(ReportDatasource.ThisDatabaseCompatibleConnection).ToString(), "This database Compatible Connection"}
                });

                // The code is the key of a saved definition; import fills a new one, export needs a
                // saved one.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Code, Button.Import);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, Button.Export);
                // In find mode only the fields needed for searching stay usable, so browsing,
                // parameter lines, import and export are all disabled.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.Browse, Button.AddParameter, Button.RemoveParameter, Button.Export, Button.Import);

                if (!string.IsNullOrEmpty(code))
                {
                    // The code is set and the form's main button is pressed, so the form acts on
                    // that code as its mode dictates; the form is unfrozen only after this.
                    eventForm.EditTexts[EditText.Code].ValueAsString = code;
                    eventForm.Buttons["1"].Click();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Loads the cached layout when one exists; otherwise designs the form in code and saves it
        /// as XML for later openings.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A null result means no layout has been saved for this form type yet, so it is built
            // below.
            B1Form f = B1Form.GetFromXml(FormType);
            if (f != null)
                return f;

            // The form is 600 by 370, fixed size, and tied to the UDO BOY_85_REPORTDEF, whose
            // header table @BOY_85_REP_DEF the fields below are bound to.
            f = new B1Form(Translation.CrystalReportDefinition, FormType, BoFormBorderStyle.fbs_Fixed, 600, 370, "BOY_85_REPORTDEF", true);

            f.UserDatasources.Add(UserDatasources.AddTargetColUid, BoDataType.dt_SHORT_TEXT, 20);
            f.UserDatasources.Add(UserDatasources.AddTargetItemUid, BoDataType.dt_SHORT_TEXT, 20);
            // The parent form uid gets 100 characters, item and column uids 20 each, and the kept
            // code 50.
            f.UserDatasources.Add(UserDatasources.AddTargetParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDatasources.AddTargetRow, BoDataType.dt_LONG_NUMBER, -1);
            f.UserDatasources.Add(UserDatasources.AddTargetCode, BoDataType.dt_SHORT_TEXT, 50);

            B1StaticText codeLabel = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
            B1StaticText nameLabel = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
            B1StaticText remarksLabel = f.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
            B1StaticText fileLabel = f.StaticTexts.Add(StaticText.ReportFile, SboTranslation.CrystalReport, 100);
            B1StaticText optionLabel = f.StaticTexts.Add(StaticText.ReportOption, "Report Options", 100);

            B1EditText code = f.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_85_REP_DEF", "Code", 150);
            B1EditText name = f.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_REP_DEF", "Name", 150);
            B1EditText remarks = f.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_85_REP_DEF", "U_BOY_REMARKS", 250, 30, true);
            B1EditText file = f.EditTexts.Add(EditText.ReportFile, SboTranslation.CrystalReport, "@BOY_85_REP_DEF", "U_BOY_FILE", 440);
            B1ComboBox option = f.ComboBoxes.Add(ComboBox.ReportOption, true, "@BOY_85_REP_DEF", "U_BOY_SOURCE", 250);
            B1Button browse = f.Buttons.Add(Button.Browse, "...", 20);

            B1Matrix parameters = f.Matrixes.Add(Matrix.Parameters.Uid, 480, 170, BoMatrixSelect.ms_Auto);
            parameters.Columns.AddEditText(Matrix.Parameters.Columns.Hash, "#", 25, false, true, "@BOY_85_REP_DEF_L", "LineId");
            parameters.Columns.AddEditText(Matrix.Parameters.Columns.Name, SboTranslation.Parameter, 200, true, true, "@BOY_85_REP_DEF_L", "U_BOY_PNAME");
            parameters.Columns.AddEditText(Matrix.Parameters.Columns.Value, SboTranslation.Value, 240, true, true, "@BOY_85_REP_DEF_L", "U_BOY_PVALUE");
            B1Button addParameter = f.Buttons.Add(Button.AddParameter, SboTranslation.Add);
            B1Button removeParameter = f.Buttons.Add(Button.RemoveParameter, SboTranslation.Remove);

            B1Button export = f.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            B1Button import = f.Buttons.Add(Button.Import, SboTranslation.Import);

            // The code label is anchored at (5, 5) and the other items are placed relative to it,
            // so moving it moves the whole layout.
            codeLabel.Move(5, 5);
            f.PlaceItems(2, true, codeLabel, code, nameLabel, name, fileLabel, file, optionLabel, option);
            remarksLabel.PlaceRightTo(code);
            remarks.PlaceRightTo(remarksLabel);
            browse.PlaceRightTo(file);
            f.Buttons.AddHelpButton(ComboBox.ReportOption);

            // The matrix sits 10 below the report option label, and the add and remove buttons are
            // placed beside it by PlaceRelatedButtons.
            parameters.PlaceBelow(optionLabel, 10);
            parameters.PlaceRelatedButtons(addParameter, removeParameter);
            import.PlaceLeftTo(export);

            // Record navigation goes by the code field.
            f.BrowseBy = EditText.Code;
            f.AddSupportForHebrewLanguage();
            // Saved only after every item is added and placed, so the cached XML that later
            // openings load holds the whole layout.
            f.SaveToXML();

            return f;
        }
    }
}
