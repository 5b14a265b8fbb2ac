/*
 * Handles item events for the function configuration form, where each function type is edited on
 * its own pane. EventItem lets the base adapter run first and then handles events for this form
 * type only, routing each one by item ID. Before the standard "1" button adds or updates, it
 * repairs the child-table datasources and checks the fields the current pane needs, cancelling the
 * event through BubbleEvent on the first failure. After a successful add it either hands the new
 * record to the window that opened the form or prepares a new code on the same pane. The other
 * branches add and remove matrix lines, open dialogs and helper forms, and write chosen values
 * back into datasources, switching the form to update mode where needed.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using UniversalFunctions.Functions.CrystalReport.Control;
using UniversalFunctions.Functions.DynamicCode.Control;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.Functions.FileExporter.View;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Scripter.View;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.Functions.SqlReport.View;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.LineLoop.Control;
using UniversalFunctions.Functions.FileExporter.Control;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type handled by EventItem: only events whose FormTypeEx equals this value get past
        /// the main check. It is also passed to every DisableMatrixColumnSelectEx call.
        /// </summary>
        public const string FormType = "BOY_41_Config";
        /// <summary>
        /// Value in the BOY_159 combo that means the item UID is typed by hand into BOY_108 rather
        /// than picked from the list.
        /// </summary>
        private const string KeyOther = "XX";

        /// <summary>
        /// Static, so these right-click values are shared by every instance of this form, not held
        /// per open window.
        /// </summary>
        private static string _rightClickItem;
        private static string _rightClickCol;
        private static int _rightClickRow;

        /// <summary>
        /// Per-instance state, unlike the static right-click fields above.
        /// </summary>
        private string _formUniqueId;
        private string _cSharpCode;
        private string _codeReferences;
        private string _cSharpField;

        private B1Form _eventForm;

        /// <summary>
        /// Subscribes EditorSaveClicked to EditorForm.SaveClicked, so saves from the editor opened
        /// by ShowEditor come back through this form.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            EditorForm.SaveClicked += EditorSaveClicked;
        }

        /// <summary>
        /// Runs the base handler first and then only acts when the event belongs to FormType. The
        /// body is several separate if/else-if chains, so one event can trigger at most one branch
        /// in each chain but branches in more than one chain.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // These calls run before the form-type check and pass FormType along with the matrix
            // ID, so the form-type filtering for them is left to DisableMatrixColumnSelectEx.
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_137");
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_138");
            // Everything below handles only events raised on this configuration form.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsValidate("BOY_5"))
                {
                    // The BOY_141 user datasource is only refreshed from the BOY_5 edit text when
                    // it already holds a value. An empty BOY_141 stays empty after BOY_5 is
                    // validated.
                    if (eventForm.UserDatasources["BOY_141"].ValueAsString != string.Empty)
                        eventForm.UserDatasources["BOY_141"].ValueAsString = eventForm.EditTexts[pVal.ItemUID].ValueAsString;
                }
                else if(pVal.IsComboSelect("BOY_8", EventState.After) && !pVal.IsFormModeFind)
                {
                    // Changes the pane after a function type is chosen, but not in find mode,
                    // where the combo is used as a search field.
                    ChangeFunctionConfigurationPanelevel(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && !pVal.BeforeAction && eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    // Layout is only recalculated after a resize of a visible, non-minimized form.
                    ControlResizeOfConfiguration(eventForm);
                }
                else
                {
                    // Item "1" is the form's add/update button. The checks below run in the before
                    // phase, so setting BubbleEvent to false stops the record from being written.
                    if (pVal.IsItemPressed("1", EventState.Before))
                    {
                        if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                        {
                            if (pVal.IsFormModeAdd)
                            {
                                // In add mode a new code is assigned before the datasources are
                                // repaired and the required fields are checked.
                                SetNewCode(eventForm);
                            }

                            // Each child line table is passed with the matrix bound to it, or with
                            // null for tables that have no matrix here. These repairs run before
                            // validation, so they take effect even when a check below rejects the
                            // save.
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L02", "BOY_32");
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L03", "BOY_66");
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L05", "BOY_138");
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L04", "BOY_137");
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L01", "BOY_9");
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L06", null);
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L07", null);
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L08", null);
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L09", null);
                            FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_41_FUNC_L10", null);

                            //Validation of input fields
                            if (string.IsNullOrEmpty(eventForm.EditTexts["BOY_5"].GetDataSourceValueAsString()) || string.IsNullOrEmpty(eventForm.EditTexts["BOY_6"].GetDataSourceValueAsString()) || string.IsNullOrEmpty(eventForm.ComboBoxes["BOY_8"].GetDataSourceValueAsString()))
                            {
                                // Code, name and type are read from their datasources, not from
                                // the displayed text, and an empty value in any of them cancels
                                // the save before any pane-specific check runs.
                                Notification.StatusbarError(Translation.CodeNameAndTypeAllNeedToBeFilled);
                                pVal.BubbleEvent = false;
                                return;
                            }

                            // Panel 7 is the Crystal Report panel. It needs a report file, a save
                            // path when the report is to be saved, and at least one of save,
                            // preview or print.
                            if (eventForm.PaneLevel == 7)
                            {
                                // The three action flags count as set only when the check box
                                // datasource holds exactly "Y".
                                var crystalReportPath = eventForm.EditTexts["BOY_59"].GetDataSourceValueAsString();
                                var saveReport = eventForm.CheckBoxes["BOY_69"].GetDataSourceValueAsString() == "Y";
                                var usePrintPreview = eventForm.CheckBoxes["BOY_68"].GetDataSourceValueAsString() == "Y";
                                var printReport = eventForm.CheckBoxes["BOY_70"].GetDataSourceValueAsString() == "Y";
                                var saveReportAsFilePath = eventForm.EditTexts["BOY_60"].GetDataSourceValueAsString();

                                // The missing report file is reported first; the save-path and
                                // action checks run only when a file is set.
                                if (crystalReportPath == string.Empty)
                                {
                                    Notification.StatusbarError(Translation.NoCrystalReportFileWasChosen);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                                // Checking the save-report box makes the save path (BOY_60)
                                // mandatory.
                                if (saveReport && saveReportAsFilePath == string.Empty)
                                {
                                    Notification.StatusbarError(Translation.NoCrystalReportSaveFileWasChosen);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                                // Example: save, preview and print all unchecked gives "N" for
                                // each flag, so all three are false and the save is cancelled.
                                if (!saveReport && !usePrintPreview && !printReport)
                                {
                                    Notification.StatusbarError(Translation.ACrystalReportMustTakeAtLeastOneAction);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                            }

                            // The content creator pane is validated in a separate method, which
                            // reports through pVal.BubbleEvent; the return stops any further
                            // checks once it has rejected the save.
                            if (eventForm.PaneLevel == 4)
                            {
                                ValidateContentCreator(pVal, eventForm);
                                if (!pVal.BubbleEvent) return;
                            }

                            if (eventForm.PaneLevel == 9)
                            {
                                // The line loop item UID is read from the edit text's displayed
                                // value, not its datasource.
                                var itemUid = eventForm.EditTexts["BOY_108"].ValueAsString;
                                if (itemUid == string.Empty)
                                {
                                    Notification.StatusbarError(Translation.ItemUidIsMandatoryForALineLoopConfiguration);
                                    // This check does not return. The pane tests below look for
                                    // other pane numbers, so none of them runs, and BubbleEvent
                                    // stays false, which cancels the save.
                                    pVal.BubbleEvent = false;
                                }
                            }

                            if (eventForm.PaneLevel == 3)
                            {
                                // The SQL report needs a query and a positive width and height.
                                // Example: a width of 0 is rejected by the second check even when
                                // the SQL is filled in.
                                var sqlReportSql = eventForm.EditTexts["BOY_17"].GetDataSourceValueAsString();
                                var sqlReportWidth = eventForm.EditTexts["BOY_18"].GetDataSourceValueAsInteger();
                                var sqlReportHeight = eventForm.EditTexts["BOY_19"].GetDataSourceValueAsInteger();

                                if (string.IsNullOrEmpty(sqlReportSql))
                                {
                                    Notification.StatusbarError(Translation.NoSqlDefined);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                                if (sqlReportWidth <= 0)
                                {
                                    Notification.StatusbarError(Translation.NoWidthDefined);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                                if (sqlReportHeight <= 0)
                                {
                                    Notification.StatusbarError(Translation.NoHeightDefined);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                            }

                            // Pane 10 only requires a log folder, taken from BOY_223, which the
                            // BOY_224 button fills.
                            if (eventForm.PaneLevel == 10)
                            {
                                var logFolder = eventForm.EditTexts["BOY_223"].GetDataSourceValueAsString();
                                if (string.IsNullOrEmpty(logFolder))
                                {
                                    Notification.StatusbarError(Translation.PleaseSpecifyALogFolder);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                            }

                            // Pane 11 checks four folders in a fixed order: log (BOY_215), work
                            // (BOY_212), success (BOY_213) and error (BOY_214). Only the first
                            // empty one is reported. The BOY_217 to BOY_220 buttons further down
                            // fill these fields.
                            if (eventForm.PaneLevel == 11)
                            {
                                var logFolder = eventForm.EditTexts["BOY_215"].GetDataSourceValueAsString();
                                if (string.IsNullOrEmpty(logFolder))
                                {
                                    Notification.StatusbarError(Translation.PleaseSpecifyALogFolder);
                                    pVal.BubbleEvent = false;
                                    return;
                                }

                                var workFolder = eventForm.EditTexts["BOY_212"].GetDataSourceValueAsString();
                                if (string.IsNullOrEmpty(workFolder))
                                {
                                    Notification.StatusbarError(Translation.PleaseSpecifyAWorkFolder);
                                    pVal.BubbleEvent = false;
                                    return;
                                }

                                var successFolder = eventForm.EditTexts["BOY_213"].GetDataSourceValueAsString();
                                if (string.IsNullOrEmpty(successFolder))
                                {
                                    Notification.StatusbarError(Translation.PleaseSpecifyASuccessFolder);
                                    pVal.BubbleEvent = false;
                                    return;
                                }

                                var errorFolder = eventForm.EditTexts["BOY_214"].GetDataSourceValueAsString();
                                if (string.IsNullOrEmpty(errorFolder))
                                {
                                    Notification.StatusbarError(Translation.PleaseSpecifyAErrorFolder);
                                    pVal.BubbleEvent = false;
                                    return;
                                }
                            }
                        }
                    }
                    // Runs only after the add or update has succeeded. BOY_91 and BOY_90 hold the
                    // opening window and its item UID, and are empty when the form was not opened
                    // from another window.
                    if (pVal.IsItemPressed("1", EventState.AfterSuccess)) 
                    {
                        var window = eventForm.UserDatasources["BOY_91"].ValueAsString;
                        var windowItemUid = eventForm.UserDatasources["BOY_90"].ValueAsString;

                        if (!string.IsNullOrEmpty(window) && !string.IsNullOrEmpty(windowItemUid) && pVal.IsFormModeAdd)
                        {
                            // When the form was opened from another window, a newly added record
                            // is sent back to that window instead of the form being reset for the
                            // next entry.
                            SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, eventForm, window, windowItemUid);
                        }
                        else if (pVal.IsFormModeAdd)
                        {
                            // After a plain add, a new code is prepared. The type combo is then
                            // set back to the current pane, so the form stays on the same function
                            // type.
                            SetNewCode(eventForm);
                            //Set panel level
                            eventForm.ComboBoxes["BOY_8"].SetDatasourceValue(eventForm.PaneLevel.ToString().PadLeft(8, '0'));
                        }
                    }
                    else if (pVal.IsItemPressed("BOY_52")) 
                    {
                        Export(eventForm);
                    }
                    else if (pVal.IsItemPressed("BOY_51"))
                    {
                        Import(eventForm);
                    }
                }
                // Row 0 is the column header, so only double clicks on data rows of the two color
                // columns open the color picker.
                if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction && pVal.ItemUID == "BOY_32" && (pVal.ColUID == "BOY_32v" || pVal.ColUID == "BOY_32u") && pVal.Row != 0)
                {
                    SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row, eventForm);
                }
                pVal.DisableMatrixColumnSelectEx(FormType, "BOY_9");
                if (pVal.IsItemPressed("BOY_10"))
                {
                    // Adds a line to the BOY_9 matrix, which is bound to the @BOY_41_FUNC_L01
                    // table. The same Add call pattern is used for the parameter matrices BOY_137
                    // and BOY_138 further down.
                    eventForm.Matrixes["BOY_9"].Data.Add(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L01"], true, "BOY_9b", true);
                }
                else if (pVal.IsItemPressed("BOY_11") && Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // Because of &&, the confirmation prompt is only shown for a BOY_11 press.
                    // Declining it leaves the lines in place and ends this chain.
                    eventForm.Matrixes["BOY_9"].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L01"], true, Translation.NoLinesWasSelected, true);
                }
                pVal.DisableMatrixColumnSelectEx(FormType, "BOY_32");
                if (pVal.IsItemPressed("BOY_33"))
                {
                    AddContentCreatorLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("BOY_34"))
                {
                    RemoveContentCreatorLine(pVal, eventForm);
                }
                else if (pVal.IsComboSelect("BOY_32", "BOY_32i"))
                {
                    ChooseTypeOnContentCreatorLine(pVal, eventForm);
                }
                pVal.DisableMatrixColumnSelectEx(FormType, "BOY_66", "BOY_66a");
                if (pVal.IsItemPressed("BOY_64"))
                {
                    // A cancelled dialog returns an empty path, in which case nothing on the form
                    // is changed.
                    var cryFile = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.CrystalReport);
                    if (!string.IsNullOrEmpty(cryFile))
                    {
                        //Choose source
                        eventForm.EditTexts["BOY_59"].SetDatasourceValue(cryFile);
                        try
                        {
                            // Reading the report parameters needs the Crystal runtime, so any
                            // exception is reported as a missing runtime and not passed on.
                            CrystalReportRefreshParameters(eventForm);
                        }
                        catch (Exception exc)
                        {
                            ShowMissingCrystalRuntimeError(exc);
                        }
                    }
                }
                else if (pVal.IsItemPressed("BOY_65"))
                {
                    // The saved format number from BOY_63 is cast to the save-format enum, which
                    // decides the file type preselected in the dialog.
                    var saveReportFormat = (Functions.CrystalReport.Model.CrystalReportSaveFormat)eventForm.ComboBoxes["BOY_63"].GetDataSourceValueAsInteger();
                    var saveFileDialog = new SaveFileDialog { Filter = SBO.UI.Dialogs.CommonDialogFunctions.GetFilter(SBO.UI.Dialogs.CommonDialogFilterTypes.CrystalReportExportTypes) };
                    // FilterIndex is 1-based and follows the filter order, not the order of these
                    // cases: Pdf 1, Word 2, Excel 3, Rtf 4. Any other format selects entry 5.
                    switch (saveReportFormat)
                    {
                        case Functions.CrystalReport.Model.CrystalReportSaveFormat.Pdf:
                            saveFileDialog.FilterIndex = 1;
                            break;
                        case Functions.CrystalReport.Model.CrystalReportSaveFormat.Excel:
                            saveFileDialog.FilterIndex = 3;
                            break;
                        case Functions.CrystalReport.Model.CrystalReportSaveFormat.Word:
                            saveFileDialog.FilterIndex = 2;
                            break;
                        case Functions.CrystalReport.Model.CrystalReportSaveFormat.Rtf:
                            saveFileDialog.FilterIndex = 4;
                            break;
                        default:
                            saveFileDialog.FilterIndex = 5;
                            break;
                    }
                    var cryFile = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(saveFileDialog);
                    if (!string.IsNullOrEmpty(cryFile))
                    {
                        //Choose source
                        eventForm.EditTexts["BOY_60"].SetDatasourceValue(cryFile);
                        // Only an unchanged form in OK mode is moved to update mode, so the new
                        // path can be saved with the "1" button. A form in add mode keeps its
                        // mode.
                        if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                        {
                            eventForm.SwitchToUpdate();
                        }
                    }
                }
                else if (pVal.IsItemPressed("BOY_67"))
                {
                    //Load Parameters
                    try
                    {
                        CrystalReportRefreshParameters(eventForm);
                    }
                    catch (Exception exc)
                    {
                        ShowMissingCrystalRuntimeError(exc);
                    }
                }
                else if (pVal.IsItemPressed("BOY_71"))
                {
                    //OpenForm printer manager
                    Functions.CrystalReport.View.ChoosePrinterForm.OpenForm(eventForm.UniqueID, "BOY_61");
                }

                //Validate number of copies
                else if (pVal.IsValidate("BOY_96"))
                {
                    // The number of copies must be at least 1. Example: entering 0 fails
                    // validation and cancels the event.
                    var copies = eventForm.EditTexts["BOY_96"].GetDataSourceValueAsInteger();
                    if (copies < 1)
                    {
                        Notification.StatusbarError(Translation.NumberOfCopiesError);
                        pVal.BubbleEvent = false;
                    }
                }

                //Dbase Info
                else if (pVal.IsItemPressed("BOY_124"))
                {
                    DatabaseInformationInternalForm.OpenForm();
                }

                //Common formats for signature, program, working directory etc.
                if (pVal.IsComboSelect("BOY_77") && !pVal.IsFormModeFind)
                {
                    // Picking a common program fills the launcher fields, but not in find mode.
                    SelectExternalLauncherCommonProgram(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_164", EventState.AfterSuccess))
                {
                    // The path chosen here is stored as it is, without quotes.
                    var signPath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(signPath))
                    {
                        eventForm.EditTexts["BOY_39"].SetDatasourceValue(signPath);
                        // Unlike the Crystal and exporter paths, this switches to update mode
                        // without first checking that the form is in OK mode.
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsItemPressed("BOY_165", EventState.AfterSuccess))
                {
                    var signPath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(signPath))
                    {
                        // The path is wrapped in double quotes before it is stored. Example: C:\My
                        // Tools\app.exe is saved as "C:\My Tools\app.exe".
                        eventForm.EditTexts["BOY_40"].SetDatasourceValue("\"" + signPath + "\"");
                        eventForm.SwitchToUpdate();
                    }
                }

                //Linked buttons on matrixes
                if (pVal.IsColumnLinkedButtonPressed("BOY_138", "BOY_138f") && pVal.Row != 0)
                {
                    // The cell value of the linked-button column, read from the clicked row, is
                    // passed to OpenForm. Row 0 is the header and is skipped.
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsItemPressed("BOY_129"))
                {
                    // The two edit-text linked buttons pass the edit texts' displayed values, not
                    // their datasources.
                    OpenForm((eventForm.EditTexts["BOY_109"].ValueAsString));
                }
                else if (pVal.IsItemPressed("BOY_130"))
                {
                    OpenForm((eventForm.EditTexts["BOY_110"].ValueAsString));
                }
                else if (pVal.IsColumnLinkedButtonPressed("BOY_137", "BOY_137c") && pVal.Row != 0)
                {
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.IsColumnLinkedButtonPressed("BOY_137", "BOY_137d") && pVal.Row != 0)
                {
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }

                    //Parameters matrix
                else if (pVal.IsItemPressed("BOY_127"))
                {
                    // The two parameter matrices are handled with the same calls, each paired with
                    // its own table: BOY_137 with L04 and BOY_138 with L05.
                    eventForm.Matrixes["BOY_137"].Data.Add(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L04"], true, "BOY_137b", true);
                }
                else if (pVal.IsItemPressed("BOY_139"))
                {
                    eventForm.Matrixes["BOY_138"].Data.Add(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L05"], true, "BOY_138c", true);
                }
                else if (pVal.IsItemPressed("BOY_128") && Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    eventForm.Matrixes["BOY_137"].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L04"], true, Translation.CouldNotRemoveLineSinceNonWasSelected, true);
                }
                else if (pVal.IsItemPressed("BOY_140") && Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    eventForm.Matrixes["BOY_138"].Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_41_FUNC_L05"], true, Translation.CouldNotRemoveLineSinceNonWasSelected, true);
                }

                    //Dynamic table chooser
                else if (pVal.BeforeAction && pVal.ItemUID == "BOY_109" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate("BOY_109"))
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, false);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == "BOY_110" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate("BOY_110"))
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, false);
                }

                    //137c and 137d
                else if (pVal.ItemUID == "BOY_137" && pVal.BeforeAction && pVal.ColUID == "BOY_137c" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.Row != 0 && pVal.CharPressed == 9)
                {
                    // The same Tab-then-validate pair is used for the BOY_137c and BOY_137d
                    // columns and the BOY_138f column, but only on data rows.
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate("BOY_137", "BOY_137c"))
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, false);
                }
                else if (pVal.ItemUID == "BOY_137" && pVal.BeforeAction && pVal.ColUID == "BOY_137d" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.Row != 0 && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate("BOY_137", "BOY_137d"))
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, false);
                }
                else if (pVal.ItemUID == "BOY_138" && pVal.BeforeAction && pVal.ColUID == "BOY_138f" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.Row != 0 && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsValidate("BOY_138", "BOY_138f"))
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, false);
                }

                    //Line loop item
                else if (pVal.IsItemPressed("BOY_158"))
                {
                    // Focus is moved to BOY_108 first, then the hidden item combo is made visible
                    // and clicked so its list opens for a choice.
                    eventForm.EditTexts["BOY_108"].Focus();
                    var itemCombo = eventForm.ComboBoxes["BOY_159"];
                    itemCombo.Visible = true;
                    itemCombo.Click();
                }
                else if (pVal.IsComboSelect("BOY_159"))
                {
                    var itemCombo = eventForm.ComboBoxes["BOY_159"];
                    var selectedValue = itemCombo.SelectedValue;
                    if (!string.IsNullOrEmpty(selectedValue))
                    {
                        // Picking the "other" entry shows a tip and puts focus back in BOY_108 for
                        // manual input; any other entry is copied into BOY_108 as the item UID.
                        if (selectedValue == KeyOther)
                        {
                            Notification.MessageBox(Translation.LineLoopItemUidTip);
                            eventForm.EditTexts["BOY_108"].Focus();
                        }
                        else
                        {
                            eventForm.EditTexts["BOY_108"].ValueAsString = selectedValue;
                        }
                    }
                }
                else if (pVal.LostFocus("BOY_159"))
                {
                    // The combo is hidden again as soon as it loses focus, so it is only visible
                    // while a choice is being made.
                    eventForm.ComboBoxes[pVal.ItemUID].Visible = false;
                }

                //Macro Wizard
                if (pVal.IsItemPressed("BOY_146"))
                {
                    var selectedValue = eventForm.ComboBoxes["BOY_143"].SelectedValue;

                    // Combo values starting with "X" are not commands and are rejected. Any other
                    // value must be numeric, since Convert.ToInt32 throws on non-numeric text.
                    if (!string.IsNullOrEmpty(selectedValue) && !selectedValue.StartsWith("X"))
                    {
                        var command = (MacroCommandSyntax)Convert.ToInt32(selectedValue);
                        Functions.Macro.View.MacroWizardForm.OpenForm(command, eventForm);
                        // The wizard usage counter goes up only when the wizard actually opens.
                        Module.MacroWizardUsageCount++;
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.NoCommandSelected);
                    }
                }
                else if (pVal.IsItemPressed("BOY_144"))
                {
                    // Quick insert uses the entry's description, not its value, and rejects the
                    // splitter entry that separates groups in the list.
                    var selectedValue = eventForm.ComboBoxes["BOY_143"].SelectedDescription;

                    if (!string.IsNullOrEmpty(selectedValue) && selectedValue != MacroWizardController.MacroCommandSplitter)
                    {
                        InsertCommand(eventForm, selectedValue);
                        Module.MacroWizardQuickInsertUsageCount++;
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.NoCommandSelected);
                    }
                }
                if (pVal.IsItemPressed("BOY_162"))
                {
                    // Opens the editor for BOY_50. Saves from it are returned through the handler
                    // subscribed in the constructor.
                    ShowEditor(eventForm, "BOY_50");
                }

                else if (pVal.IsItemPressed("BOY_153"))
                {
                    var code = eventForm.EditTexts["BOY_78"].ValueAsString;
                    // The language is the integer from the BOY_81 datasource cast to
                    // ProgrammingLanguage.
                    var language = (ProgrammingLanguage)eventForm.ComboBoxes["BOY_81"].GetDataSourceValueAsInteger();
                    var defaultUsingOrImportCodeSnippet = eventForm.EditTexts["BOY_79"].ValueAsString;
                    var codeReferences = eventForm.EditTexts["BOY_80"].ValueAsString;
                    // The test run gets an argument object with an empty string, this form as the
                    // current form, no previous form, and the current BubbleEvent copied into
                    // CommonEvent.
                    var funcArgs = new FunctionActivationArguments(string.Empty)
                    {
                        AddOnData = AddonData,
                        CommonEvent = new CommonEventObject(pVal.BubbleEvent, 0, 0, eventForm.TypeEx, null),
                        CurrentForm = eventForm,
                        PreviousForm = null
                    };

                    // The success box is shown only when CompileAndRunCode returns true. Its text
                    // only promises a compile, not correct behavior.
                    if (Functions.DynamicCode.Function.CompileAndRunCode(code, language, defaultUsingOrImportCodeSnippet, codeReferences, funcArgs, false))
                    {
                        Notification.MessageBox("Code can successfully compile " + Environment.NewLine + "(NB: This is not a guarantee that functionality is correct though)");
                    }
                }

                //SQl report
                else if (pVal.IsItemPressed("BOY_131"))
                {
                    SqlReportFormatWizardForm.OpenForm(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_132"))
                {
                    SqlReportVarsWizardForm.OpenForm(eventForm);
                }




                //File Exporter
                else if (pVal.IsItemPressed("BOY_183"))
                {
                    // The chosen path goes into BOY_182, and an unchanged form is then moved to
                    // update mode so the path can be saved.
                    var crystalPath = SBO.UI.Dialogs.SaveFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(crystalPath))
                    {
                        //Choose source
                        eventForm.EditTexts["BOY_182"].SetDatasourceValue(crystalPath);
                        if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                        {
                            eventForm.SwitchToUpdate();
                        }
                    }
                }
                else if (pVal.IsComboSelect("BOY_188"))
                {
                    // Changing the BOY_188 combo shows or hides the File Exporter controls that
                    // apply to the chosen setting.
                    ShowHideComponentsOfFileExporter(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_195"))
                {
                    LineSourcesForm.OpenForm(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_192"))
                {
                    // Header, body, footer and mark-as-handled each open the same SourceDataForm
                    // with a different SourceDataType.
                    SourceDataForm.OpenForm(eventForm, SourceDataForm.SourceDataType.Header);
                }
                else if (pVal.IsItemPressed("BOY_230"))
                {
                    SourceDataForm.OpenForm(eventForm, SourceDataForm.SourceDataType.Body);
                }
                else if (pVal.IsItemPressed("BOY_199"))
                {
                    SourceDataForm.OpenForm(eventForm, SourceDataForm.SourceDataType.Footer);
                }
                else if (pVal.IsItemPressed("BOY_100"))
                {
                    SourceDataForm.OpenForm(eventForm, SourceDataForm.SourceDataType.MarkAsHandled);
                }
                else if (pVal.IsItemPressed("BOY_202"))
                {
                    DefaultFormattingForm.OpenForm(eventForm);
                }
                else if (pVal.IsItemPressed("BOY_224"))
                {
                    // Fills BOY_223, the log folder that pane 10 requires before saving.
                    ChooseFileAndSaveToEdittext(eventForm, "BOY_223");
                }
                else if (pVal.IsItemPressed("BOY_231"))
                {
                    // Body, header and footer each write to their own field but take their
                    // starting template from GetHeaderDataTemplateCSharp; mark-as-handled uses its
                    // own template.
                    OpenCSharpForm(eventForm, "BOY_FE_BODYDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
                }
                else if (pVal.IsItemPressed("BOY_228"))
                {
                    OpenCSharpForm(eventForm, "BOY_FE_HEADERDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
                }
                else if (pVal.IsItemPressed("BOY_229"))
                {
                    OpenCSharpForm(eventForm, "BOY_FE_FOOTERDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
                }
                else if (pVal.IsItemPressed("BOY_232"))
                {
                    OpenCSharpForm(eventForm, "BOY_FE_MAHC", CSharpTemplateController.GetMarkAsHandledTemplateCSharp());
                }
                else if (pVal.IsItemPressed("BOY_217"))
                {
                    // These three buttons fill the work, success and error folders, and BOY_220
                    // fills the log folder, all checked on pane 11 before saving.
                    ChooseFileAndSaveToEdittext(eventForm, "BOY_212");
                }
                else if (pVal.IsItemPressed("BOY_218"))
                {
                    ChooseFileAndSaveToEdittext(eventForm, "BOY_213");
                }
                else if (pVal.IsItemPressed("BOY_219"))
                {
                    ChooseFileAndSaveToEdittext(eventForm, "BOY_214");
                }
                else if (pVal.IsItemPressed("BOY_220"))
                {
                    ChooseFileAndSaveToEdittext(eventForm, "BOY_215");
                }
                else if (pVal.IsItemPressed("BOY_225"))
                {
                    // The last branch of the File Exporter chain, reached only when none of the
                    // buttons above was pressed.
                    OpenCSharpEditor(eventForm);
                }
            }
        }
    }
}
