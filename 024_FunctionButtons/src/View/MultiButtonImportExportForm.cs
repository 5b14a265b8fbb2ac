/*
 * Runs a two-pane SAP Business One form that exports selected multi-button configurations to XML
 * files in a chosen folder, or imports them from such files. OpenForm builds or loads the layout
 * through DesignForm and fills the grid's data table for the export pane. It ends by calling
 * Browse, which stores the chosen folder and, on the import pane, lists the folder's configuration
 * files with include flags, new-code flags and remarks. EventItem routes the All, None, Browse,
 * Import and Export buttons. Import and Export read the Include column of that same data table,
 * ask the user to confirm, pass the work to MultiButtonImportExportController and close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Application = System.Windows.Forms.Application;

namespace FunctionButtons.View
{
    public class MultiButtonImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_99_MBIE";

        public MultiButtonImportExportForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Lets the base adapter handle the event first, then acts only for this form type; each
        /// branch returns, so one press runs at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.All))
                {
                    IncludeExcludeAll(eventForm, true);
                    return;
                }

                if (pVal.IsItemPressed(Button.None))
                {
                    IncludeExcludeAll(eventForm, false);
                    return;
                }
                
                if (pVal.IsItemPressed(Button.Browse))
                {
                    Browse(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
            }
        }

        /// <summary>
        /// Gathers the file path and assign-new-code flag of each included row that has a file,
        /// then asks for confirmation showing the count. After that it parses each file and passes
        /// the map of configuration to flag on to ImportAll. For example, two ticked rows, one of
        /// them with Assign new code ticked, give a two-entry map with the flags true and false.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var configurationsDataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            
            // Keyed by file path; Browse writes one row per file found in the folder, so each path
            // appears once.
            var filenames = new Dictionary<string, bool>();

            for (int i = 0; i < configurationsDataTable.Rows.Count; i++)
            {
                if (configurationsDataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                {
                    continue;
                }

                var filename = configurationsDataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);

                // The AssignNewCode checkbox value becomes the flag passed to ImportAll for this
                // file.
                var newCode = configurationsDataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, i) == "Y";

                if (!string.IsNullOrEmpty(filename))
                {
                    filenames.Add(filename, newCode);
                }
            }

            if (filenames.Count > 0)
            {
                if (Notification.Prompt(
                        string.Format(SboTranslation.ImportSelectedXConfigurations,
                                      filenames.Count)))
                {
                    try
                    {
                        // Every file is parsed before ImportAll runs, so a file that fails to
                        // parse stops the whole import and nothing reaches ImportAll.
                        var configurations = filenames
                            .Select(x => new KeyValuePair<MultiButtonConfiguration, bool>(MultiButtonImportExportController.GetXmlData(x.Key), x.Value))
                            .ToDictionary(x => x.Key, y => y.Value);

                        var importResult = MultiButtonImportExportController.ImportAll(configurations);

                        // The result form opens only when ImportAll reports at least one new code
                        // mapping.
                        if (importResult.NewCodeMappings.Count > 0)
                        {
                            ImportResultForm.OpenForm(importResult);
                        }
                        
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);

                        eventForm.Close();
                    }
                    catch (Exception ex)
                    {
                        // Any exception from parsing or importing is shown with its full text. The
                        // form stays open, so the selection can be changed and tried again.
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + ex);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Requires a folder first. It then matches each included row's code to a current
        /// configuration and, after confirmation, writes them all through ExportAll and closes the
        /// form.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var configurationsDataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            // Loaded once before the loop, so every row is matched against the same list.
            var configurations = MultiButtonController.GetConfigurations();

            var selectedConfigurations = new List<MultiButtonConfiguration>();

            for (int i = 0; i < configurationsDataTable.Rows.Count; i++)
            {
                if (configurationsDataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                {
                    continue;
                }

                var code = configurationsDataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                if (!string.IsNullOrEmpty(code))
                {
                    // Single needs exactly one configuration with this code, compared
                    // case-sensitively; a row whose configuration is missing from the list, or
                    // appears more than once, throws here.
                    selectedConfigurations.Add(configurations.Single(x => x.Code == code));
                }
            }

            if (selectedConfigurations.Count > 0)
            {
                if (Notification.Prompt(
                        string.Format(SboTranslation.ExportSelectedXConfigurations,
                                      selectedConfigurations.Count)))
                {
                    MultiButtonImportExportController.ExportAll(folder, selectedConfigurations);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Asks for a folder and stores it in the form's folder data source; an empty result
        /// changes nothing. Only on the import pane does it go on to rebuild the grid from the
        /// folder's files, so on the export pane it just records the target folder.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    // Refreshes the universal-function configurations before reading them, so
                    // lines are checked against current data; lookups use the upper-cased function
                    // name.
                    UniversalFunctions.Control.ConfigurationController.Refresh();

                    var universalFunctionsConfigurations = UniversalFunctions.Control.ConfigurationController.GetConfigurations();
                    
                    try
                    {
                        // Freeze stops the form redrawing while rows are rebuilt; the finally
                        // block unfreezes it even if a file fails to parse.
                        eventForm.Freeze();

                        // Only *.xml files directly in the folder are listed; subfolders are not
                        // searched.
                        var folderFiles = Directory.GetFiles(folder, "*.xml");

                        var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                        // Clearing first means that choosing another folder replaces the earlier
                        // list instead of adding to it.
                        dataTable.Rows.Clear();

                        var existingConfigurations = MultiButtonController.GetConfigurations();

                        // Files that IsMultiButtonConfiguration rejects get no row.
                        foreach (var file in folderFiles.Where(MultiButtonImportExportController.IsMultiButtonConfiguration))
                        {
                            dataTable.Rows.Add(1);

                            // The new row is always the last one, so its index is Count - 1.
                            var rowIndex = dataTable.Rows.Count - 1;

                            var configuration = MultiButtonImportExportController.GetXmlData(file);

                            var missingUniversalFunctions = false;

                            // Stops at the first line whose universal function name is not found;
                            // lines with no universal function are skipped.
                            foreach (var configurationLine in configuration.Lines)
                            {
                                if (!string.IsNullOrEmpty(configurationLine.UniversalFunction))
                                {
                                    if (!universalFunctionsConfigurations.ContainsKey(configurationLine.UniversalFunction.ToUpperInvariant()))
                                    {
                                        missingUniversalFunctions = true;
                                        break;
                                    }
                                }
                            }

                            // The code already exists (compared case-insensitively). The row
                            // starts unticked with Assign new code already ticked, so the user
                            // must tick Include to import it.
                            if (existingConfigurations.Any(x => x.Code.ToUpperInvariant() == configuration.Code.ToUpperInvariant()))
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, rowIndex, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, rowIndex, "Y");
                                var remark = Translation.MbAlreadyExistImportWithNewCode;
                                if (missingUniversalFunctions)
                                {
                                    remark += Translation.OneOrMoreUniversalFunctionsAreMissing;
                                }
                                // Remarks are cut to 254 characters, the width given to the
                                // Remarks column in DesignForm.
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, rowIndex, remark.ShortenString(254));
                            }
                            else
                            {
                                // The code is new: the row is included unless a universal function
                                // is missing, in which case it starts unticked and carries only
                                // the missing-function remark.
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, rowIndex, missingUniversalFunctions ? "N" : "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, rowIndex, "N");
                                if (missingUniversalFunctions)
                                {
                                    dataTable.SetValue(DataTable.Configurations.Columns.Remarks, rowIndex, Translation.OneOrMoreUniversalFunctionsAreMissing.ShortenString(254));
                                }
                            }

                            // The full path goes into the hidden File column, which Import reads
                            // back.
                            dataTable.SetValue(DataTable.Configurations.Columns.File, rowIndex, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, rowIndex, configuration.Code);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, rowIndex, configuration.Name);
                        }

                        eventForm.Grids[Grid.Configurations].AutoResizeColumns();
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// Sets Include to "Y" or "N" on every row inside a freeze, and the finally block always
        /// releases the freeze.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                var configurationsDataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < configurationsDataTable.Rows.Count; i++)
                {
                    configurationsDataTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the form on the given pane, Panelevel.Import or Panelevel.Export, sets its title,
        /// fills the export list and sets up the grid columns.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var form = DesignForm();

            try
            {
                form.Freeze();

                form.PaneLevel = panelevel;

                var configurationsDataTable = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    //Export
                    form.Title = SboTranslation.Export;

                    // The export pane lists every current configuration, all included by default;
                    // import rows are filled later by Browse.
                    var configurations = Control.MultiButtonController.GetConfigurations();

                    // All rows are added in one call and then filled by index, so row i holds
                    // configurations[i].
                    configurationsDataTable.Rows.Add(configurations.Count);

                    for (int i = 0; i < configurations.Count; i++)
                    {
                        var configuration = configurations[i];

                        configurationsDataTable.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        configurationsDataTable.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Name);
                        configurationsDataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    //Import
                    form.Title = SboTranslation.Import;
                }

                // Column setup runs for both panes; code, description and remarks are made
                // read-only and sortable.
                var grid = form.Grids[Grid.Configurations];

                var includeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                includeColumn.TitleObject.Caption = SboTranslation.Include;

                var codeColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Code];
                codeColumn.Editable = false;
                codeColumn.TitleObject.Caption = SboTranslation.Code;
                codeColumn.TitleObject.Sortable = true;

                var descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.TitleObject.Sortable = true;

                var remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarksColumn.Editable = false;
                remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarksColumn.TitleObject.Sortable = true;
                remarksColumn.ForeColorEx = Color.Red;

                var assignNewCodeColumn = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                assignNewCodeColumn.TitleObject.Caption = Translation.AssignNewCode;

                // Browse fills remarks and new-code flags only on the import pane, so the export
                // pane hides both columns.
                if (panelevel == Panelevel.Export)
                {
                    //Export
                    remarksColumn.Visible = false;
                    assignNewCodeColumn.Visible = false;
                }

                var fileColumn = grid.Columns[DataTable.Configurations.Columns.File];
                // The File column stays hidden on both panes; it only carries the path that Import
                // needs.
                fileColumn.Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                // Browse runs in finally, after the unfreeze, so opening the form always starts
                // with the folder dialog, even if the setup above threw.
                form.UnFreeze();

                Browse(form);
            }
        }

        /// <summary>
        /// Loads the form from its saved XML definition when GetFromXml returns one. Otherwise it
        /// builds every item in code and then calls SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                //Userdatasources
                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                //Static texts
                var configurationsLabel = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);
                // The two folder labels sit on separate panes, so only the one for the current
                // pane is shown.
                var folderToExportLabel = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);
                var folderToImportLabel = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

                //Grid
                var datatable = form.DataTables.Add(DataTable.Configurations.Uid);
                // Column sizes limit what each column holds: Include and AssignNewCode take a
                // single "Y" or "N", while File and Remarks take up to 254 characters, the same as
                // the folder data source.
                datatable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                datatable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 30);
                datatable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
                datatable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                datatable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                datatable.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1);

                // ms_None turns off row selection in the grid.
                var grid = form.Grids.Add(Grid.Configurations, datatable, 650, 400, BoMatrixSelect.ms_None);

                //Buttons
                var browseButton = form.Buttons.Add(Button.Browse, "...", 20, 14);
                
                // Export and Import are bound to their own panes, so each pane shows only its own
                // action button.
                var exportButton = form.Buttons.AddOk(Button.Export, SboTranslation.Export);
                exportButton.Panelevel(Panelevel.Export);

                var importButton = form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                importButton.Panelevel(Panelevel.Import);

                form.Buttons.AddCancel();

                var allButton = form.Buttons.Add(Button.All, SboTranslation.All);
                var noneButton = form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                //EditTexts
                var folderEditText = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                // The folder field is read-only, so the folder can only be set through the browse
                // button.
                folderEditText.Enabled = false;

                //Placements
                folderToImportLabel.Move(5, 5);
                // Both labels get the same position. The folder field, the browse button and the
                // grid are placed relative to the import label, which gives the same layout on the
                // export pane.
                folderToExportLabel.Move(5, 5);
                folderEditText.PlaceRightTo(folderToImportLabel);
                browseButton.PlaceRightTo(folderEditText, 1);
                configurationsLabel.PlaceBelow(folderToImportLabel, 5);
                grid.PlaceRightTo(configurationsLabel);
                // All is placed to the left of None, which was added at the bottom right.
                allButton.PlaceLeftTo(Button.None);
                browseButton.LinkTo(folderEditText);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }
        
        /// <summary>
        /// Item UIDs of this form; the data table, grid, data source and buttons are all looked up
        /// by these values, so each must be unique within the form.
        /// </summary>
        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        /// <summary>
        /// Public pane numbers that callers pass to OpenForm; OpenForm and Browse compare PaneLevel
        /// against them.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        /// <summary>
        /// The data table UID and the UIDs of its six columns, which also serve as the grid's
        /// column keys.
        /// </summary>
        private struct DataTable
        {
            public struct Configurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                    public const string AssignNewCode = "BOY_6g";
                }
            }
        }

        /// <summary>
        /// Button UIDs that EventItem compares against the pressed item.
        /// </summary>
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }
    }
}
