/*
 * Lets the user export chosen function button configurations to a folder as XML files, or import
 * them from the XML files in a folder. One form serves both tasks through pane levels. OpenForm
 * sets the pane, fills the shared grid with the stored configurations when exporting, and then
 * always runs Browse, which asks for a folder and, on the import pane, lists that folder's
 * configuration files. Import and Export both read the ticked Include cells of the same data
 * table: export rows carry the configuration Code and import rows carry the file path, both in
 * hidden columns. Successful imports and confirmed exports close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Configuration = FunctionButtons.Model.Configuration;

namespace FunctionButtons.View
{
    public class ImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_99_IE";

        /// <summary>
        /// One data table backs the grid on both panes. Include holds 'Y' or 'N'; Code is filled
        /// only on export rows and File only on import rows.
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
                    public const string FormType = "BOY_6c";
                    public const string Description = "BOY_6d";
                    public const string File = "BOY_6e";
                    public const string Remarks = "BOY_6f";
                }
            }
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        public ImportExportForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // At most one button handler runs per event, because each branch below returns.
            if (pVal.FormTypeEx != FormType)
                return;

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
                return;
            }
        }

        /// <summary>
        /// Collects the file paths of ticked rows, skipping empty ones. After the user confirms the
        /// count, it passes them to ImportExportController.ImportAll.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var configurations = eventForm.DataTables[DataTable.Configurations.Uid];

            var selectedConfigurationFiles = new List<string>();

            for (var i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                    continue;

                var file = configurations.GetValueAsString(DataTable.Configurations.Columns.File, i);

                if (!string.IsNullOrEmpty(file))
                {
                    selectedConfigurationFiles.Add(file);
                }
            }

            if (selectedConfigurationFiles.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations,
                                                      selectedConfigurationFiles.Count)))
                {
                    try
                    {
                        // Select is deferred, so GetXmlData reads each file only while ImportAll
                        // enumerates the sequence. A read or parse failure is therefore raised
                        // inside this try and shown with the exception text, and the form stays
                        // open.
                        var configurationsToImport = selectedConfigurationFiles.ToArray().Select(ImportExportController.GetXmlData);
                        ImportExportController.ImportAll(configurationsToImport);
                        Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                        eventForm.Close();
                    }
                    catch (Exception ex)
                    {
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + ex);
                    }
                }
            }
            else
            {
                // Reached when no ticked row has a file path, including when the grid is empty.
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Exporting needs a folder first. Ticked rows are matched back to the stored
        /// configurations by their hidden Code before ImportExportController.ExportAll writes them.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var selectedDirectory = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(selectedDirectory))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);

                return;
            }

            var configurations = eventForm.DataTables[DataTable.Configurations.Uid];

            // The configurations are fetched again here rather than rebuilt from the grid, because
            // the grid holds only code, description and form type.
            var allConfigurations = ConfigurationController.GetConfigurations();
            var selectedConfigurations = new List<Configuration>();

            for (var i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                    continue;

                var code = configurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                if (!string.IsNullOrEmpty(code))
                {
                    // Single throws when no configuration, or more than one, has this code, for
                    // example if a configuration was deleted after the form opened. There is no
                    // try in this method, so such an exception leaves the handler.
                    selectedConfigurations.Add(allConfigurations.Where(x => x.Code == code).Single());
                }
            }

            if (selectedConfigurations.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations,
                                                      selectedConfigurations.Count)))
                {
                    ImportExportController.ExportAll(selectedDirectory, selectedConfigurations);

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
        /// Fills the folder through the datasource bound to the disabled folder field. On the
        /// export pane, setting the folder is all this method does.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            var chosenFolder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(chosenFolder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = chosenFolder;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    // Fully qualified so that it calls the universal function
                    // ConfigurationController rather than the FunctionButtons one imported above.
                    // Refresh runs before its configurations are read for the lookup below.
                    UniversalFunctions.Control.ConfigurationController.Refresh();
                    var universalFunctions = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

                    try
                    {
                        eventForm.Freeze();
                        // GetFiles with a pattern searches only the chosen folder, not its
                        // subfolders. Files that IsFunctionButtonConfiguration rejects get no row.
                        var xmlConfigurationFiles = Directory.GetFiles(chosenFolder, "*.xml");
                        var configurations = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Rows are cleared first, so choosing another folder replaces the list
                        // instead of adding to it.
                        configurations.Rows.Clear();

                        foreach (var configurationFile in xmlConfigurationFiles.Where(ImportExportController.IsFunctionButtonConfiguration))
                        {
                            // Rows are appended one at a time because the count is known only
                            // after filtering; the new row is always the last one.
                            configurations.Rows.Add(1);
                            var rowIndex = configurations.Rows.Count - 1;

                            var xmlData = ImportExportController.GetXmlData(configurationFile);

                            var functionsMissing = false;
                            // A button names a missing function when its UniversalFunction is
                            // non-empty and the upper-cased value is not a key of the lookup; for
                            // example, 'calc' is looked up as 'CALC'. The first missing function
                            // ends the scan, and buttons without a universal function never count
                            // as missing.
                            foreach (var button in xmlData.Buttons)
                            {
                                if (!string.IsNullOrEmpty(button.UniversalFunction) &&
                                    !universalFunctions.ContainsKey(button.UniversalFunction.ToUpperInvariant()))
                                {
                                    functionsMissing = true;
                                    break;
                                }
                            }

                            if (functionsMissing)
                            {
                                // The remark is cut to 254 characters, the width DesignForm gives
                                // the Remarks column.
                                configurations.SetValue(DataTable.Configurations.Columns.Remarks,
                                                    rowIndex,
                                                    Translation.OneOrMoreUniversalFunctionsAreMissing.ShortenString(254));
                            }

                            // Files with missing functions are still listed but start unticked, so
                            // they are imported only if the user ticks them.
                            configurations.SetValue(DataTable.Configurations.Columns.Include, rowIndex,
                                                    functionsMissing ? "N" : "Y");
                            configurations.SetValue(DataTable.Configurations.Columns.File, rowIndex,
                                                    configurationFile);
                            configurations.SetValue(DataTable.Configurations.Columns.Description, rowIndex,
                                                    xmlData.Description);
                            configurations.SetValue(DataTable.Configurations.Columns.FormType, rowIndex,
                                                    xmlData.FormType);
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
        /// Sets Include to 'Y' or 'N' on every row, with the form frozen during the loop.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                var configurations = eventForm.DataTables[DataTable.Configurations.Uid];

                for (var i = 0; i < configurations.Rows.Count; i++)
                {
                    configurations.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Values for the form's PaneLevel. DesignForm uses them to place items on a pane, and
        /// OpenForm takes one as its argument.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        /// <summary>
        /// panelevel is compared with Import and Export. For any other value no title is set and no
        /// rows are added, but Browse still runs.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                eventForm.PaneLevel = panelevel;
                var configurations = eventForm.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;

                    var configurationList = ConfigurationController.GetConfigurations();
                    // Every stored configuration is listed and ticked by default; the import pane
                    // stays empty until Browse fills it.
                    configurations.Rows.Add(configurationList.Count);
                    for (var i = 0; i < configurationList.Count; i++)
                    {
                        var configuration = configurationList[i];
                        configurations.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        configurations.SetValue(DataTable.Configurations.Columns.Description, i,
                                                configuration.Description);
                        configurations.SetValue(DataTable.Configurations.Columns.FormType, i, configuration.FormType);
                        configurations.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                // Column captions, read-only flags and sorting are applied on every open, whether
                // the design was just built or loaded.
                var configurationsGrid = eventForm.Grids[Grid.Configurations];

                var ccgIncludeColumn = configurationsGrid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                ccgIncludeColumn.TitleObject.Caption = SboTranslation.Include;

                var ccgFormTypeColumn = configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                ccgFormTypeColumn.Editable = false;
                ccgFormTypeColumn.TitleObject.Caption = SboTranslation.Formtype;
                ccgFormTypeColumn.TitleObject.Sortable = true;

                var ccgDescriptionColumn =
                    configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.Description];
                ccgDescriptionColumn.Editable = false;
                ccgDescriptionColumn.TitleObject.Caption = SboTranslation.Description;
                ccgDescriptionColumn.TitleObject.Sortable = true;

                var ccgRemarksColumn = configurationsGrid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                ccgRemarksColumn.Editable = false;
                ccgRemarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                ccgRemarksColumn.TitleObject.Sortable = true;

                ccgRemarksColumn.ForeColorEx = Color.Red;

                if (panelevel == Panelevel.Export)
                {
                    // Remarks are written only while importing, so the column is hidden on the
                    // export pane.
                    configurationsGrid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }

                // Code and File stay hidden, but Export and Import read them to find what each
                // ticked row refers to.
                configurationsGrid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                configurationsGrid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                configurationsGrid.AutoResizeColumns();
            }
            finally
            {
                // Browse is called in finally after UnFreeze, so the folder dialog opens on both
                // panes right after setup, even when the setup above throws.
                eventForm.UnFreeze();
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Uses the design returned by GetFromXml when there is one. Otherwise it builds one data
        /// table and grid shared by both panes, plus pane-specific labels and action buttons, and
        /// calls SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                eventForm.UserDatasources.Add(Userdatasource.Folder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                var configurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                // Both folder labels are later moved to the same spot; each is added to a
                // different pane.
                var folderToExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                var folderToImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                var dataTable = eventForm.DataTables.Add(DataTable.Configurations.Uid);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 30);
                // File, which holds the full path, is the only text-type column. Remarks allows
                // 254 characters, matching the cut made in Browse.
                dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                var grid = eventForm.Grids.Add(Grid.Configurations, dataTable, 650, 400, BoMatrixSelect.ms_None);

                var browse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Export and Import are both added as OK-style buttons, and each is assigned to
                // its own pane level.
                var btnExport = eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export);
                btnExport.Panelevel(Panelevel.Export);

                var btnImport = eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                btnImport.Panelevel(Panelevel.Import);

                eventForm.Buttons.AddCancel();

                var btnAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);

                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);
                
                var folder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder,
                                                     Userdatasource.Folder, 610);
                // Disabled so the folder can be set only through the browse button.
                folder.Enabled = false;

                folderToImportFrom.Move(5, 5);
                folderToExportTo.Move(5, 5);

                folder.PlaceRightTo(folderToImportFrom);
                browse.PlaceRightTo(folder, 1);

                configurations.PlaceBelow(folderToImportFrom, 5);
                grid.PlaceRightTo(configurations);

                btnAll.PlaceLeftTo(Button.None);

                browse.LinkTo(folder);

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }
            return eventForm;
        }
    }
}
