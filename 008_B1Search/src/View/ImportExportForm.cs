/*
 * Builds and runs a two-pane form that exports chosen search customizations to a folder or imports
 * them from XML files in a folder. OpenForm gets the form from DesignForm, sets the pane, fills
 * the grid's data table for export, sets up the columns and then calls Browse to ask for a folder.
 * In the import pane, Browse fills the table from that folder's files. EventItem routes this form
 * type's button presses to the select-all, browse, import and export handlers, which all share one
 * data table whose Include column holds Y or N.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using B1Search.Control;
using B1Search.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using Translation = B1Search.LRF.Translation;
using ImportExportController = B1Search.Control.ImportExportController;
using ConfigurationController = UniversalFunctions.Control.ConfigurationController;

namespace B1Search.View
{
    /// <summary>
    /// Every handler works on the B1Form passed in and keeps no instance state.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used both to filter events in EventItem and as the key for loading and saving
        /// the form definition in DesignForm.
        /// </summary>
        public const string FormType = "BOY_63_IEF";

        public ImportExportForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first for every event. The buttons below act only for this form
            // type, and at most one branch runs per event.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.All))
                {
                    IncludeExcludeAll(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.None))
                {
                    IncludeExcludeAll(eventForm, false);
                }
                else if (pVal.IsItemPressed(Button.Browse))
                {
                    Browse(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
            }
        }

        /// <summary>
        /// Imports the files of included rows after a confirmation prompt that shows their count.
        /// Declining the prompt leaves the form open and changes nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];

            var files = new List<string>();
            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                var isSelected = dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, i);
                // Only an exact Y counts as selected, and rows with an empty File are skipped as
                // well.
                if (isSelected != "Y")
                {
                    continue;
                }

                var file = dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.File, i);
                if (!string.IsNullOrEmpty(file))
                {
                    files.Add(file);
                }
            }

            if (files.Count > 0)
            {
                if (Notification.Prompt(string.Format(Translation.ImportSelectedConfigurations, files.Count)))
                {
                    // The form is closed before ReloadToolbarForm is called. If ImportAll throws,
                    // none of these later steps run.
                    ImportExportController.ImportAll(files.ToArray());

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();

                    SearchCustomizationForm.ReloadToolbarForm();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Exports the customizations whose codes are included, which requires a folder to be
        /// chosen first. With no folder, it shows an error and stops before reading the grid.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];

            // The full list is read once and each included code is matched against it. A code with
            // no match adds nothing, so the prompt counts matched customizations; for example,
            // three included rows with one code missing from the list gives 2.
            var configurations = SearchCustomizationController.GetConfigurationsList();
            var searchCustomization = new List<SearchCustomization>();
            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                var isSelected = dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Include, i);
                if (isSelected != "Y")
                {
                    continue;
                }

                var code = dataTable.GetValueAsString(DataTable.SearchCustomizationurations.Columns.Code, i);
                if (!string.IsNullOrEmpty(code))
                {
                    searchCustomization.AddRange(configurations.Where(searchCustomization1 => searchCustomization1.Code == code));
                }
            }

            if (searchCustomization.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations,
                                                      searchCustomization.Count)))
                {
                    ImportExportController.ExportAll(folder, searchCustomization);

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
        /// Asks for a folder and stores it in the form's folder data source. An empty result leaves
        /// the previous folder in place.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            var folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

            // Only *load* when in Import
            if (eventForm.PaneLevel == 1)
            {
                // The universal function list is refreshed before it is read, so the
                // missing-function check below compares against current configurations.
                ConfigurationController.Refresh();
                var configurations = ConfigurationController.GetConfigurations();

                try
                {
                    // Freezing stops redraws while rows are rebuilt. UnFreeze sits in finally, so
                    // an exception does not leave the form frozen.
                    eventForm.Freeze();

                    var filesInFolder = Directory.GetFiles(folder, "*.xml");
                    var dataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];
                    // Clearing first means that choosing another folder replaces the list instead
                    // of appending to it.
                    dataTable.Rows.Clear();
                    // Only *.xml files that ImportExportController.IsSearchCustomization accepts
                    // get a row, and each is then parsed with GetXmlData.
                    foreach (var file in filesInFolder.Where(ImportExportController.IsSearchCustomization))
                    {
                        dataTable.Rows.Add();
                        // Index of the row just added.
                        var row = dataTable.Rows.Count - 1;
                        var searchCustomization = ImportExportController.GetXmlData(file);
                        var isMissingUniversalFunction = false;
                        // The lookup uses the upper-cased name, so configuration keys are matched
                        // in upper case. An empty UniversalFunction never counts as missing.
                        if (!string.IsNullOrEmpty(searchCustomization.UniversalFunction) &&
                            !configurations.ContainsKey(searchCustomization.UniversalFunction.ToUpperInvariant()))
                        {
                            isMissingUniversalFunction = true;
                        }

                        if (isMissingUniversalFunction)
                        {
                            // A row with a missing universal function gets a remark cut to 254
                            // characters, the width of the Remarks column.
                            dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Remarks, row, 
                                Translation.UniversalFunctionIsMissing.ShortenString(254));
                        }

                        // Rows with a missing universal function start excluded; all other rows
                        // start included.
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Include, row, 
                            isMissingUniversalFunction ? "N" : "Y");
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.File, row, file);
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Name, row, searchCustomization.Name);
                    }

                    eventForm.Grids[Grid.SearchCustomizationurations].AutoResizeColumns();
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Sets Include to Y or N on every row for the All and None buttons, using the same freeze
        /// and unfreeze pairing as Browse.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                var dataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];
                for (var row = 0; row < dataTable.Rows.Count; row++)
                {
                    dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Include, row,
                                       include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();   
            }
        }

        /// <summary>
        /// panelevel is Panelevel.Import (1) or Panelevel.Export (2). Any other value sets that
        /// pane but fills no rows and sets no title.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var eventForm = DesignForm();
            try
            {
                eventForm.Freeze();

                eventForm.PaneLevel = panelevel;

                var dataTable = eventForm.DataTables[DataTable.SearchCustomizationurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;

                    // The export pane lists every customization except default searches, and all
                    // of them start included.
                    var searchCustomization = SearchCustomizationController.GetConfigurationsList().Where(s => !SearchCustomizationController.IsDefaultSearch(s.Code)).ToList();
                    // Adds all rows in one call, then fills them by index.
                    dataTable.Rows.Add(searchCustomization.Count);
                    for (var row = 0; row < searchCustomization.Count; row++)
                    {
                        var configuration = searchCustomization[row];
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Code, row, configuration.Code);
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Name, row, configuration.Name);
                        dataTable.SetValue(DataTable.SearchCustomizationurations.Columns.Include, row, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                // Specific column settings
                var dataGrid = eventForm.Grids[Grid.SearchCustomizationurations];

                // Checkbox column
                var columnChk = dataGrid.CheckBoxColumns[DataTable.SearchCustomizationurations.Columns.Include];
                columnChk.TitleObject.Caption = SboTranslation.Include;

                // Name column
                var columnName = dataGrid.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Name];
                columnName.Editable = false;
                columnName.TitleObject.Caption = Translation.Name;
                columnName.TitleObject.Sortable = true;

                var columnReason = dataGrid.EditTextColumns[DataTable.SearchCustomizationurations.Columns.Remarks];
                columnReason.Editable = false;
                columnReason.TitleObject.Caption = SboTranslation.Remarks;
                columnReason.TitleObject.Sortable = true;
                columnReason.ForeColorEx = Color.Red;

                // Only the import browse fills Remarks, so the column is hidden for export.
                if (panelevel == Panelevel.Export)
                {
                    dataGrid.Columns[DataTable.SearchCustomizationurations.Columns.Remarks].Visible = false;
                }

                // Hidden columns
                dataGrid.Columns[DataTable.SearchCustomizationurations.Columns.Code].Visible = false;
                dataGrid.Columns[DataTable.SearchCustomizationurations.Columns.File].Visible = false;

                dataGrid.AutoResizeColumns();
            }
            finally
            {
                // Browse runs after unfreezing, so the folder dialog opens as soon as the form is
                // set up, in both panes.
                eventForm.UnFreeze();
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Returns the stored form definition for FormType when GetFromXml finds one; otherwise it
        /// builds the form in code and saves it with SaveToXML. Layout changes made here take
        /// effect only when GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                // Backs the read-only folder edit text; 254 characters is the longest folder path
                // it holds.
                eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                var staticConfigurations = eventForm.StaticTexts.Add(StaticText.ConfigurationToWorkWith, SboTranslation.Configurations, 100);
                var staticExport = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                var staticImport = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                var dataTable = eventForm.DataTables.Add(DataTable.SearchCustomizationurations.Uid);
                // Column sizes: Include holds one Y or N character, Code holds 8 characters, and
                // File and Remarks hold 254 each.
                dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.File, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.SearchCustomizationurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                var dataGrid = eventForm.Grids.Add(Grid.SearchCustomizationurations, dataTable, 650, 400, BoMatrixSelect.ms_None);

                var btnBrowse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Each of these two buttons is tied to one pane, so the pane level set in OpenForm
                // decides whether Import or Export is shown.
                var btnExport = eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export);
                btnExport.Panelevel(Panelevel.Export);
                var btnImport = eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                btnImport.Panelevel(Panelevel.Import);

                eventForm.Buttons.AddCancel();

                var btnAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);

                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                var editTextFolder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder,
                                                             610);
                // Disabled so that the folder can only be set through Browse.
                editTextFolder.Enabled = false;
                
                // Both labels are moved to the same spot. Since they belong to different panes,
                // only one shows at a time, and the folder field is placed relative to the import
                // label.
                staticImport.Move(5, 5);
                staticExport.Move(5, 5);
                editTextFolder.PlaceRightTo(staticImport);
                btnBrowse.PlaceRightTo(editTextFolder, 1);
                staticConfigurations.PlaceBelow(staticImport, 5);
                dataGrid.PlaceRightTo(staticConfigurations);
                btnAll.PlaceLeftTo(Button.None);
                btnBrowse.LinkTo(editTextFolder);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Item UIDs of the buttons, matched in EventItem and used when the buttons are added in
        /// DesignForm.
        /// </summary>
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        /// <summary>
        /// UIDs of the data table and its columns, shared by the grid, OpenForm, Browse, Import and
        /// Export.
        /// </summary>
        private struct DataTable
        {
            public struct SearchCustomizationurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Name = "BOY_6c";
                    public const string File = "BOY_6d";
                    public const string Remarks = "BOY_6e";
                }
            }
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Grid
        {
            public const string SearchCustomizationurations = "BOY_5";
        }

        /// <summary>
        /// Public so that callers can choose the pane for OpenForm. Import is 1, which matches the
        /// PaneLevel == 1 check in Browse.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string ConfigurationToWorkWith = "BOY_3";
        }
    }
}
