/*
 * Handles the configuration form's events: menu commands, form data loads and saves, right clicks,
 * and the helpers they call. Menu and data events keep the form consistent by switching pane
 * level, enabling or disabling the duplicate menu, renumbering matrix rows and showing or hiding
 * the file exporter controls. The C# editor runs on its own STA thread: OpenCSharpForm fills the
 * _formUniqueId, _cSharpCode, _codeReferences and _cSharpField fields, and ShowCSharpForm reads
 * them. Edits come back through form_SaveData, which finds the form again by its unique ID.
 * EventRightClick records the clicked item, column and row, and the pick-color branch of EventMenu
 * later reads them. Several helpers move the form from OK mode to update mode after changing data
 * in code, so the change can be saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Functions;
using UniversalFunctions.Functions.ContentCreator.Control;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Functions.FileExporter.Control;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.View;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;
using BoFormMode = SAPbouiCOM.BoFormMode;
using ApplicationContext = System.Windows.Forms.ApplicationContext;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using FolderBrowserDialog = SBO.UI.Dialogs.FolderBrowserDialog;
using OpenFileDialog = SBO.UI.Dialogs.OpenFileDialog;
using SaveFileDialog = SBO.UI.Dialogs.SaveFileDialog;
using ImportExportController = UniversalFunctions.Control.ImportExportController;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Reads the code from column "U_" + cSharpField of the main table (for example,
        /// cSharpField "X" reads "U_X") and falls back to defaultIfEmpty when it is empty.
        /// References come from U_BOY_FE_CODER or the template defaults. Everything is stored in
        /// fields before the thread starts because ShowCSharpForm takes no parameters and reads
        /// only those fields.
        /// </summary>
        private void OpenCSharpForm(B1Form eventForm, string cSharpField, string defaultIfEmpty)
        {
            _formUniqueId = eventForm.UniqueID;

            B1DBDatasource dbSource = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];

            _cSharpCode = dbSource.GetValueAsString("U_" + cSharpField);
            if (string.IsNullOrEmpty(_cSharpCode))
            {
                _cSharpCode = defaultIfEmpty;
            }

            _codeReferences = dbSource.GetValueAsString("U_BOY_FE_CODER");
            if (string.IsNullOrEmpty(_codeReferences))
            {
                _codeReferences = CSharpTemplateController.GetDefaultReferences();
            }
            _cSharpField = cSharpField;

            // The editor thread uses a single-threaded apartment, which WinForms windows need.
            // Making it a background thread means it does not keep the process alive when the
            // add-on exits.
            var thread = new Thread(ShowCSharpForm);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on the editor thread. A null row index is passed because this editor edits a header
        /// field, not a matrix line. Show is modeless, so Application.Run with an
        /// ApplicationContext supplies the message loop that keeps the window responsive on this
        /// thread.
        /// </summary>
        private void ShowCSharpForm()
        {
            var form = new CSharpEditorForm(_formUniqueId, _cSharpCode, _codeReferences, null, _cSharpField);
            form.SaveData += form_SaveData;
            form.Show();
            var context = new ApplicationContext();
            Application.Run(context);
        }

        /// <summary>
        /// Editor save callback. The form is looked up again by unique ID because it may have been
        /// closed while the editor was open. The code goes back into the same "U_" + cSharpField
        /// column it was read from, and the references go to U_BOY_FE_CODER. If the form is gone,
        /// nothing is written and the user is asked to copy the source elsewhere.
        /// </summary>
        void form_SaveData(string uniqueId, string code, string references, int? rowIndex, string cSharpField)
        {
            B1Form form;
            bool isOpen = B1Form.IsFormOpen(uniqueId, false, out form);
            if (isOpen)
            {
                B1DBDatasource dbSource = form.DBDatasources["@BOY_41_FUNCTIONS"];
                dbSource.SetValue("U_" + cSharpField, code);
                dbSource.SetValue("U_BOY_FE_CODER", references);
                // After a change made in code, an OK-mode form is switched to update mode so the
                // user can save the new code.
                if (form.Mode == BoFormMode.fm_OK_MODE)
                {
                    form.SwitchToUpdate();
                }
            }
            else
            {
                MessageBox.Show("Could not save code back to SAP. Please do not close any SAP windows while working in the editor. Please copy you source to a safe location and then re-open the editor.");
            }
        }

        /// <summary>
        /// Opens a folder picker, not a file picker, and writes the chosen path into the data
        /// source of the given edit text. A cancelled or empty choice leaves the field and the form
        /// mode unchanged.
        /// </summary>
        private static void ChooseFileAndSaveToEdittext(B1Form eventForm, string editText)
        {
            var chosenPath = FolderBrowserDialog.ChooseFolder();
            if (!string.IsNullOrEmpty(chosenPath))
            {
                eventForm.EditTexts[editText].SetDatasourceValue(chosenPath);
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        /// <summary>
        /// Validation before saving. Active content creator lines that have an item UID, a binding
        /// table and a binding field are grouped by table, and the user-defined fields are fetched
        /// once per table. Each line whose field has no match raises a prompt. Declining any prompt
        /// sets BubbleEvent to false, which blocks the save.
        /// </summary>
        private static void ValidateContentCreator(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["BOY_32"];
            // Flushes the matrix first so that unsaved cell edits are in the data source before
            // the records are read from it.
            matrix.FlushToDataSource();
            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
            List<ConfigurationContentCreatorLine> records = B1DBDatasource.ObjectGenerator<ConfigurationContentCreatorLine>.GetRecords(dataSource);

            IEnumerable<ConfigurationContentCreatorLine> haveBindings = records.Where(x => x.Active && !String.IsNullOrEmpty(x.ItemUid) && !String.IsNullOrEmpty(x.BindingTable) && !String.IsNullOrEmpty(x.BindingField));
            if (haveBindings.Count() > 0)
            {
                IEnumerable<IGrouping<string, ConfigurationContentCreatorLine>> groupedContent = haveBindings.GroupBy(x => x.BindingTable);
                foreach (IGrouping<string, ConfigurationContentCreatorLine> contentGroup in groupedContent)
                {
                    // The inner loop's break only leaves the current group, so this check stops
                    // the remaining tables from being queried and prompted once the user has
                    // declined.
                    if (!pVal.BubbleEvent)
                    {
                        break;
                    }

                    List<UdfHelper.Udf> availableUdf = UdfHelper.GetUdfsFromTable(contentGroup.Key);
                    // A match needs the same table and the field equal to "U_" + alias, compared
                    // case-insensitively. For example, a line with table "@abc" and field
                    // "u_color" matches a field with table "@ABC" and alias "Color", because both
                    // sides become "U_COLOR".
                    Func<ConfigurationContentCreatorLine, bool> noneFound = line => !availableUdf.Any(x => x.Table.ToUpperInvariant() == line.BindingTable.ToUpperInvariant() && "U_" + x.Alias.ToUpperInvariant() == line.BindingField.ToUpperInvariant());
                    IEnumerable<ConfigurationContentCreatorLine> cannotFind = contentGroup.Where(noneFound);
                    foreach (ConfigurationContentCreatorLine missing in cannotFind)
                    {
                        bool keepGoing = Notification.Prompt(string.Format(Translation.TheLineWithItemUidFailedToValidateUnknownField, missing.ItemUid, missing.BindingField, missing.BindingTable, Environment.NewLine));
                        if (!keepGoing)
                        {
                            pVal.BubbleEvent = false;
                            break;
                        }
                    }

                }
            }



            // The second check runs only if the binding check did not already cancel. Declining
            // here cancels the event as well.
            if (pVal.BubbleEvent && !GroupWithFieldContainsData(matrix))
            {
                bool continueIt = Notification.Prompt(Translation.OneOrMoreOfTheFolderRowsDoesNotContainDataInTheGroupWithField + " " + SboTranslation.ContinueAnyway);
                if (!continueIt)
                {
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Writes the text from the external editor back into the named edit text, but only if the
        /// form is still open. Text of 15999 characters or more is cut to its first 15999
        /// characters and a status bar error is shown; for example, 20000 characters become 15999.
        /// </summary>
        private static void EditorSaveClicked(EventArgs e, string formUniqueId, string text, string item)
        {
            B1Form form;
            bool isOpen = B1Form.IsFormOpen(formUniqueId, true, out form);
            if (isOpen)
            {
                if (text.Length < 15999)
                {
                    form.EditTexts[item].ValueAsString = text;
                }
                else
                {
                    Notification.StatusbarError("SAP cannot handle a string bigger than 16000, your text has been shortened");
                    form.EditTexts[item].ValueAsString = text.Substring(0, 15999);
                }
            }
        }

        /// <summary>
        /// Places the external editor over the form. The form's position is offset by the desktop
        /// origin plus 5 pixels to the left and 65 pixels down, the width is the form's width and
        /// the height is the form's height plus 5. For example, desktop left 0 and form left 100
        /// give 105. Any failure is shown as an add-on error and does not propagate.
        /// </summary>
        private static void ShowEditor(B1Form eventForm, string item)
        {
            try
            {
                string valueAsString = eventForm.EditTexts[item].ValueAsString;
                int left = Connection.SboApplication.Desktop.Left + eventForm.Left + 5;
                int top = Connection.SboApplication.Desktop.Top + eventForm.Top + 65;
                int width = eventForm.Width;
                int height = eventForm.Height + 5;

                OpenEditor.OpenEditorInThread(valueAsString, eventForm.UniqueID, item, left, top, width, height);
            }
            catch (Exception ex)
            {
                SBO.QuariFen.Addon.ShowError(ex);
            }
        }

        /// <summary>
        /// Copies the clicked row into the data source, reads the type column and writes false into
        /// column BOY_32q when the type is Folder and true otherwise. It then copies the row back.
        /// GetLineData must come before the read and SetLineData after the write, or the matrix
        /// would not show the new value.
        /// </summary>
        private static void ChooseTypeOnContentCreatorLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["BOY_32"];
            matrix.GetLineData(pVal.Row);
            int anInt = matrix.Columns["BOY_32i"].GetDataSourceValueAsInteger();
            bool enabled = !(anInt == System.Convert.ToInt32(ItemType.Folder));
            matrix.Columns["BOY_32q"].SetDatasourceValue(enabled);
            matrix.SetLineData(pVal.Row);
        }

        /// <summary>
        /// Removes the selected content creator line only after the user confirms. If no line is
        /// selected, RemoveSelected gets a message to show.
        /// </summary>
        private static void RemoveContentCreatorLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                var matrix = eventForm.Matrixes["BOY_32"];
                B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
                matrix.Data.RemoveSelected(pVal, dataSource, true, Translation.NoLinesWasSelected);
            }
        }

        /// <summary>
        /// Adds a line, then proposes a unique ID for it. The proposal is computed from every
        /// U_BOY_UID in the data source, including the new row, and written into the last row
        /// (RowCount), where the new line is expected. Freeze and UnFreeze are paired in finally so
        /// the form is never left frozen if adding fails.
        /// </summary>
        private static void AddContentCreatorLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1Matrix matrix = eventForm.Matrixes["BOY_32"];
                B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
                matrix.Data.Add(pVal, dataSource, true, "BOY_32b", true);
                IEnumerable<string> allMenuUids = dataSource.Rows.Select(x => x.GetValueAsString("U_BOY_UID"));
                string suggestion = NewItemUidController.GetNextSuggestedMenuUid(allMenuUids);
                matrix.Columns["BOY_32b"].SetValue(matrix.RowCount, suggestion);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Lays out the file exporter pane from the type combo box. Single hides the source,
        /// filter, drive and output controls with their labels, moves the success and failure
        /// function fields and the menu up to where the filter label sits, and makes the success
        /// field 257 high. Batch shows those controls, places the fields at top 141 and makes the
        /// success field 125 high. Any other value throws after the form is unfrozen.
        /// </summary>
        private static void ShowHideComponentsOfFileExporter(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                ConfigurationFileExporterType type = (ConfigurationFileExporterType)eventForm.ComboBoxes["BOY_188"].GetDataSourceValueAsInteger();

                B1Item lbSource = eventForm.Items["BOY_228"];
                B1Item sourceFormat = eventForm.Items["BOY_192"];
                B1Item lbFilter = eventForm.Items["BOY_226"];
                B1Item filter = eventForm.Items["BOY_191"];
                B1Item lbDrives = eventForm.Items["BOY_229"];
                B1Item drives = eventForm.Items["BOY_199"];
                B1Item lbOutput = eventForm.Items["BOY_227"];
                B1Item outputPath = eventForm.Items["BOY_197"];

                B1Item lbFuncOnFail = eventForm.Items["BOY_231"];
                B1Item funcOnFail = eventForm.Items["BOY_230"];
                B1Item lbFuncOnSuccess = eventForm.Items["BOY_195"];
                B1Item funcOnSucess = eventForm.Items["BOY_176"];
                B1Item menu = eventForm.Items["BOY_177"];

                switch (type)
                {
                    case ConfigurationFileExporterType.Single:
                        lbSource.Visible = false;
                        sourceFormat.Visible = false;
                        lbFilter.Visible = false;
                        filter.Visible = false;
                        lbDrives.Visible = false;
                        drives.Visible = false;
                        lbOutput.Visible = false;
                        outputPath.Visible = false;

                        funcOnSucess.Top = lbFilter.Top;
                        funcOnSucess.Height = 257;
                        funcOnFail.Top = lbFilter.Top;
                        // The failure label is placed first and the success label is then placed
                        // below it, so the second placement uses the first label's new position.
                        // Swapping these two lines would place the success label from the old
                        // position.
                        lbFuncOnFail.PlaceBelow(funcOnFail);
                        lbFuncOnSuccess.PlaceBelow(lbFuncOnFail);
                        menu.Top = lbFilter.Top;
                        break;
                    case ConfigurationFileExporterType.Batch:
                        lbSource.Visible = true;
                        sourceFormat.Visible = true;
                        lbFilter.Visible = true;
                        filter.Visible = true;
                        lbDrives.Visible = true;
                        drives.Visible = true;
                        lbOutput.Visible = true;
                        outputPath.Visible = true;

                        funcOnSucess.Top = 141;
                        funcOnSucess.Height = 125;
                        funcOnFail.Top = funcOnSucess.Top;
                        lbFuncOnFail.PlaceBelow(funcOnFail);
                        lbFuncOnSuccess.PlaceBelow(lbFuncOnFail);
                        menu.Top = funcOnSucess.Top;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Appends a new line and the command to the code text in BOY_50, so an empty field ends up
        /// starting with a line break; for example, "" becomes Environment.NewLine + command. The
        /// form is switched to update mode so the change can be saved.
        /// </summary>
        public static void InsertCommand(B1Form eventForm, string commandToInsert)
        {
            eventForm.Freeze();
            string currentText = eventForm.EditTexts["BOY_50"].ValueAsString;
            currentText = currentText + Environment.NewLine + commandToInsert;

            eventForm.EditTexts["BOY_50"].SetDatasourceValue(currentText);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
            eventForm.UnFreeze();
        }

        /// <summary>
        /// Menu events are dispatched by UID after the base handler. Before-action branches can
        /// cancel the standard action through BubbleEvent; after-action branches adjust a form the
        /// host has already changed.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_41_DOTNETCODE":
                    if (pVal.BeforeAction)
                    {
                        Shared.View.DotNetCodeForm.OpenForm();
                    }
                    break;
                case "BOY_41_FUNCTIONS":
                    {
                        if (pVal.BeforeAction)
                        {
                            OpenForm(string.Empty);
                        }
                        break;
                    }
                // After "1282" (add new), the form receives a new code, returns to the first pane
                // with focus on the code field and gets the file import template. Duplicate is
                // disabled because an unsaved record has nothing to duplicate.
                case "1282":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        SetNewCode(eventForm);
                        eventForm.PaneLevel = 0;
                        eventForm.EditTexts["BOY_5"].Focus();
                        eventForm.EnableMenu("1287", false); //Duplicate
                        AddTemplateCodeForFileImport(eventForm);
                    }
                    break;
                // Same pane reset and focus as for add, but the code and the template are left
                // untouched.
                case "1281":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        eventForm.PaneLevel = 0;
                        eventForm.EditTexts["BOY_5"].Focus();
                        eventForm.EnableMenu("1287", false); //Duplicate
                    }
                    break;
                // Before the record is removed, the user must confirm. The extended storage entry
                // is deleted at this point because its GUID can still be read from the data
                // source.
                case "1283":
                    {
                        if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                        {
                            bool remove = Notification.Prompt(Translation.AreYouSureYouWantToRemoveThisUniversalFunction);
                            if (!remove)
                            {
                                pVal.BubbleEvent = false;
                            }

                            if (pVal.BubbleEvent)
                            {
                                RemoveCsharpFromVelreVikForFileImporter(eventForm);
                            }
                        }
                        break;
                    }
                // Copies the listed matrices into the current form, clears the code field and
                // assigns a new code. Setting BubbleEvent to false stops the standard duplicate
                // handling. If duplication throws, the error is shown and BubbleEvent keeps its
                // previous value.
                case "1287":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            eventForm.Freeze();
                            ImportExportController.Duplicate(
                                eventForm,
                                "BOY_8", // case list
                                "BOY_137", // for main form defintion
                                "BOY_138", // column setup
                                "BOY_66", // expressions setup
                                "BOY_32", // content creator setup
                                "BOY_9");  // code
                            eventForm.EditTexts["BOY_5"].SetDatasourceValue(string.Empty);
                            SetNewCode(eventForm);
                            eventForm.EnableMenu("1287", false); //Duplicate
                            pVal.BubbleEvent = false;
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox(string.Format("{0} ({1})", Translation.ErrorWhileDuplicatingData, ex.Message));
                        }
                        finally
                        {
                            eventForm.UnFreeze();
                        }
                    }
                    break;
                case "BOY_41_PICK_COLOR":
                    if (pVal.BeforeAction)
                    {
                        // Uses the item, column and row stored when the color cell was
                        // right-clicked.
                        SelectColor(_rightClickItem, _rightClickCol, _rightClickRow, eventForm);
                    }
                    break;
                case "BOY_41_EXALL":
                    {
                        if (!pVal.BeforeAction)
                        {
                            // The temporary context menu item is removed before the multiple
                            // export form opens.
                            B1MenuItem.RemoveMenuItem("BOY_41_EXALL");
                            ExportMultiple();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// AffectsFormMode is turned off while the import template is written, so the write does
        /// not change the form mode, and then turned back on. Default references are written
        /// directly into U_BOY_FI_CODEREF in the main table.
        /// </summary>
        private static void AddTemplateCodeForFileImport(B1Form eventForm)
        {
            B1EditText codeField = eventForm.EditTexts["BOY_210"];
            codeField.AffectsFormMode = false;
            string template = CSharpImportTemplateController.GetImportTemplate();
            codeField.ValueAsString = template;
            codeField.AffectsFormMode = true;

            string defaultReferences = CSharpImportTemplateController.GetDefaultReferences();
            eventForm.DBDatasources["@BOY_41_FUNCTIONS"].SetValue("U_BOY_FI_CODEREF", defaultReferences);
        }

        /// <summary>
        /// Only successful data actions cause work. A load resets the pane, enables duplicate,
        /// renumbers the row headers of the five matrices, loads the file import code and lays out
        /// the exporter pane. An add, update or delete refreshes the configuration and then does
        /// the same exporter layout and import code load.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            switch (pVal.FormTypeEx)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        ChangeFunctionConfigurationPanelevel(eventForm);
                        eventForm.EnableMenu("1287", true); //Duplicate
                        eventForm.Matrixes["BOY_137"].UpdateRowHeaderNumbers();
                        eventForm.Matrixes["BOY_138"].UpdateRowHeaderNumbers();
                        eventForm.Matrixes["BOY_66"].UpdateRowHeaderNumbers();
                        eventForm.Matrixes["BOY_32"].UpdateRowHeaderNumbers();
                        eventForm.Matrixes["BOY_9"].UpdateRowHeaderNumbers();

                        UpdateFileImportData(eventForm);
                        ShowHideComponentsOfFileExporter(eventForm);
                    }
                    else
                    {
                        if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                        {
                            if (pVal.ActionSuccess)
                            {
                                ConfigurationController.Refresh();
                                ShowHideComponentsOfFileExporter(eventForm);
                                UpdateFileImportData(eventForm);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes the extended storage entry whose GUID is held in U_BOY_FI_GUIDOFCO. An empty
        /// GUID means there is nothing to delete.
        /// </summary>
        private void RemoveCsharpFromVelreVikForFileImporter(B1Form eventForm)
        {
            B1DBDatasource maintable = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];
            string extendedStorageGuid = maintable.GetValueAsString("U_BOY_FI_GUIDOFCO");
            if (!string.IsNullOrEmpty(extendedStorageGuid))
            {
                ExtendedStorageController.DeleteExtendedStorageValue(extendedStorageGuid);
            }
        }

        /// <summary>
        /// Loads the code referenced by the GUID in U_BOY_FI_GUIDOFCO into user data source BOY_U1,
        /// where the form shows it. This runs after every successful load and save.
        /// </summary>
        private void UpdateFileImportData(B1Form eventForm)
        {
            B1DBDatasource maintable = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];
            string extendedStorageGuid = maintable.GetValueAsString("U_BOY_FI_GUIDOFCO");
            string velreVik = GetCodeForUffiFromVelreVikByGuid(extendedStorageGuid);
            eventForm.UserDatasources["BOY_U1"].ValueAsString = velreVik;
        }

        /// <summary>
        /// Context menu items are added on the before-action click and removed in the after-action
        /// or non-matching branches, so each item exists only while its context menu can be open.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                if (pVal.ItemUid == "BOY_32")
                {
                    // Pick color is offered only on the text color and background columns of
                    // matrix BOY_32, and not on the header row. The clicked item, column and row
                    // are kept for EventMenu.
                    if (pVal.ColUid == "BOY_32u" || pVal.ColUid == "BOY_32v") //u = text color, v = background
                    {
                        if (pVal.Row != 0) // not header
                        {
                            if (pVal.BeforeAction)
                            {
                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_41_PICK_COLOR", SboTranslation.PickColor, base.AddonData.GetAddonResourceFolder() + "\\color_wheel.bmp");
                                _rightClickCol = pVal.ColUid;
                                _rightClickItem = pVal.ItemUid;
                                _rightClickRow = pVal.Row;
                            }
                            else
                            {
                                B1MenuItem.RemoveMenuItem("BOY_41_PICK_COLOR");
                            }
                        }
                    }
                }

                // With advanced development active, ".NET Code" is added only for a before-action
                // right click on BOY_50. Every other right click removes it.
                if (MainConfigurationController.IsAdvancedDevelopmentActivated())
                {
                    if (pVal.BeforeAction && pVal.ItemUid == "BOY_50")
                    {
                        B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_41_DOTNETCODE", ".NET Code");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_41_DOTNETCODE");
                    }
                }


                // Export all is offered only in OK mode, when the form has no pending changes, and
                // is removed otherwise.
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_41_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_41_EXALL");
                }
            }
        }

        /// <summary>
        /// Fills the launcher file name and arguments with a template for the chosen common
        /// program. The angle-bracket placeholders are meant to be replaced by the user, which is
        /// why focus moves to the arguments field. Mail and WebPage put the whole target in the
        /// file name and leave the arguments empty. Skype's path is built from the Program Files
        /// folder. A value with no case leaves fileName null, and nothing is written.
        /// </summary>
        private static void SelectExternalLauncherCommonProgram(B1Form eventForm)
        {
            B1UserDatasource commonPrograms = eventForm.UserDatasources["BOY_89"];
            CommonExternalLauncherPrograms selectedProgram = (CommonExternalLauncherPrograms)commonPrograms.ValueAsInteger;
            string fileName = null;
            string arguments = string.Empty;
            switch (selectedProgram)
            {
                case CommonExternalLauncherPrograms.InternetExplorer:
                    fileName = "iexplore.exe";
                    arguments = "http://www.";
                    break;
                case CommonExternalLauncherPrograms.Word:
                    fileName = "winword.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.Excel:
                    fileName = "excel.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.TerminalServer:
                    fileName = "mstsc.exe";
                    arguments = "/v <ip adress>";
                    break;
                case CommonExternalLauncherPrograms.AcrobatReader:
                    fileName = "AcroRd32.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.FireFox:
                    fileName = "Firefox.exe";
                    arguments = "http://www.";
                    break;
                case CommonExternalLauncherPrograms.GoogleChrome:
                    fileName = "chrome.exe";
                    arguments = "http://www.";
                    break;
                case CommonExternalLauncherPrograms.Mail:
                    fileName = "mailto:<email address>?subject=<subject>&body=<body>";
                    arguments = string.Empty;
                    break;
                case CommonExternalLauncherPrograms.Notepad:
                    fileName = "Notepad.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.Paint:
                    fileName = "mspaint.exe";
                    arguments = "\"<path>\\<file>\"";
                    break;
                case CommonExternalLauncherPrograms.PowerPoint:
                    fileName = "POWERPNT.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.WebPage:
                    fileName = "http://www.";
                    arguments = string.Empty;
                    break;
                case CommonExternalLauncherPrograms.WindowsExplorer:
                    fileName = "explorer.exe";
                    arguments = "\"<path>\"";
                    break;
                case CommonExternalLauncherPrograms.Skype:
                    fileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Skype\\Phone\\Skype.exe";
                    arguments = "\"/callto:<number to call>\"";
                    break;
            }

            if (fileName != null)
            {
                try
                {
                    eventForm.Freeze();

                    eventForm.EditTexts["BOY_39"].ValueAsString = fileName;
                    eventForm.EditTexts["BOY_40"].ValueAsString = arguments;
                    eventForm.EditTexts["BOY_40"].Focus();
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Sends the key of the newly created record back to the form that opened this one. With no
        /// target column, the key goes into an edit text. Otherwise, depending on the target item's
        /// type, it goes into a grid's data table or a matrix column at the stored row; other item
        /// types receive nothing. This form is then closed.
        /// </summary>
        private static void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, B1Form eventForm, string addTargetItemUid, string addTargetFormUid)
        {
            string targetColumn = eventForm.UserDatasources["BOY_92"].ValueAsString;
            int rowInMatrix = eventForm.UserDatasources["BOY_93"].ValueAsInteger;
            string keyValueNoSingleQuote = eventForm.UserDatasources["BOY_141"].ValueAsString;
            string keyValue = keyValueNoSingleQuote;
            try
            {
                B1Form targetForm = B1Form.GetForm(addTargetFormUid);
                if (targetColumn == string.Empty)
                {
                    targetForm.EditTexts[addTargetItemUid].ValueAsString = keyValue;
                }
                else
                {
                    BoFormItemTypes type = targetForm.Items[addTargetItemUid].Type;
                    switch (type)
                    {
                        case BoFormItemTypes.it_GRID: //Grid
                            targetForm.Grids[addTargetItemUid].DataTable.SetValue(targetColumn, rowInMatrix, keyValue);
                            break;
                        case BoFormItemTypes.it_MATRIX: //Matrix
                            targetForm.Matrixes[addTargetItemUid].Columns[targetColumn].SetValue(rowInMatrix, keyValue);
                            break;
                    }
                }
                eventForm.Close();
            }
            catch
            {
                if (pVal.IsFormModeAdd)
                {
                    SetNewCode(eventForm);
                }
            }
        }

        /// <summary>
        /// The user chooses one or multiple configurations, with One as the default. For one, a
        /// chosen XML file is imported into the form after switching to add mode through menu
        /// "1282". That also runs the add-new branch of EventMenu, which prepares a new code and
        /// template that the import then fills. Import errors are shown in a message box. Multiple
        /// opens the import form; cancelling does nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var answer = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);
            switch (answer)
            {
                case MessageBoxButton.Button1:
                    try
                    {
                        string selectedFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if (!String.IsNullOrEmpty(selectedFile))
                        {
                            if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            {
                                B1MenuItem.ActivateMenuItem("1282"); //Add new
                            }
                            ImportExportController.Import(
                                selectedFile,
                                eventForm,
                                "BOY_8", // case list
                                "BOY_137", // for main form defintion
                                "BOY_138", // column setup
                                "BOY_66", // expressions setup
                                "BOY_32", // content creator setup
                                "BOY_9");  // code
                        }
                    }
                    catch (Exception ex)
                    {
                        Notification.MessageBox(string.Format("{0} ({1})", SboTranslation.ErrorDuringImport, ex.Message));
                    }
                    break;
                case MessageBoxButton.Button2:
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Only a loaded record, in OK or update mode, can be exported on its own. In any other
        /// mode the multiple export form opens directly.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var answer = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);
                switch (answer)
                {
                    case MessageBoxButton.Button1:
                        // The proposed file name is code + " - " + name, with every character not
                        // allowed in file names replaced by '_'. For example, code "A/1" and name
                        // "Test" give "A_1 - Test".
                        string proposedFileName = eventForm.EditTexts["BOY_5"].ValueAsString + " - " + eventForm.EditTexts["BOY_6"].ValueAsString;//code + name
                        foreach (char invalidChar in Path.GetInvalidFileNameChars())
                        {
                            proposedFileName = proposedFileName.Replace(invalidChar, '_');
                        }

                        var sfg = new System.Windows.Forms.SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                FileName = proposedFileName
                            };
                        string filePath = SaveFileDialog.ChooseFile(sfg);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            ImportExportController.Export(eventForm, filePath);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Opens the import/export form on its export pane. Export and the export-all menu command
        /// both use it.
        /// </summary>
        private static void ExportMultiple()
        {
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }
    }
}
