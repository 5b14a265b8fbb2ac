/*
 * Runs one form for both exporting and importing configurations, with the pane level (Import 1,
 * Export 2) choosing which folder label and OK button are shown. OpenForm builds or reloads the
 * layout, fills the grid with all current configurations on the export pane, and then calls
 * Browse, which asks for a folder and, on the import pane, lists the XML files
 * ImportExportController accepts. EventItem routes button presses to select all or none, browse,
 * import or export. Import and export read the Include checkbox column of the shared data table,
 * ask for confirmation, pass the work to ImportExportController and close the form.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

#endregion

namespace UniversalFunctions.View
{
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to filter item events and as the key under which DesignForm caches and reloads
        /// the form layout.
        /// </summary>
        public const string FormType = "BOY_41_IE";


        public ImportExportForm(AddonData addonData) : base(addonData)
        {
        }


        /// <summary>
        /// The base handler runs first, and events from forms of another type stop there; the
        /// else-if chain makes each press run exactly one action.
        /// </summary>
        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm)
        {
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
        /// Collects every checked row that has a file path into a map from that path to the row's
        /// AssignNewCode flag, so each file carries its own choice about keeping or replacing its
        /// code.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            var values = new Dictionary<string, bool>();

            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, row) == "Y")
                {
                    string file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, row);
                    bool assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, row) == "Y";

                    if (!String.IsNullOrEmpty(file))
                    {
                        // Dictionary.Add throws on a repeated key; the rows filled by Browse come
                        // from one directory listing, so each path appears once.
                        values.Add(file, assignNewCode);
                    }
                }
            }

            // With nothing selected, only a warning appears and the form stays open so the user
            // can adjust the selection.
            if (values.Count > 0)
            {
                // The prompt shows the count of selected files; for example, three checked rows
                // with paths give a count of 3, and declining does nothing.
                if (Notification.Prompt(String.Format(SboTranslation.ImportSelectedXConfigurations, values.Count)))
                {
                    // Each selected file is parsed again here rather than reusing what Browse
                    // read, and its flag travels with the parsed configuration into ImportAll.
                    Dictionary<Configuration, bool> configurations = values.Select(x => new KeyValuePair<Configuration, bool>(ImportExportController.GetXmlData(x.Key), x.Value)).ToDictionary(x => x.Key, y => y.Value);
                    ImportResult importResult = ImportExportController.ImportAll(configurations);

                    //41.00
                    if (importResult.NewCodeMappings.Count > 0)
                    {
                        // The mapping form opens only when ImportAll reports at least one replaced
                        // code; the import form closes whether or not it opens.
                        ImportResultForm.OpenForm(importResult);
                    }

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Needs the folder chosen through Browse; with an empty folder it reports an error and
        /// exports nothing.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (String.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
            }
            else
            {
                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                // Refreshing before the lookup lets the grid codes be matched against the
                // configurations as they are now, not as they were when the form opened.
                ConfigurationController.Refresh();
                var configurations = ConfigurationController.GetConfigurations();
                var toBeExported = new List<Configuration>();

                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, row) == "Y")
                    {
                        string code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, row);

                        if (!String.IsNullOrEmpty(code))
                        {
                            // The grid code is upper-cased before comparing, so a match needs the
                            // dictionary key to be upper case as well; Single requires exactly one
                            // matching key and throws otherwise.
                            toBeExported.Add(configurations.Where(x => x.Key == code.ToUpperInvariant()).Select(x => x.Value).Single());
                        }
                    }
                }

                // As with import, an empty selection gives a warning and keeps the form open.
                if (toBeExported.Count > 0)
                {
                    if (Notification.Prompt(String.Format(SboTranslation.ExportSelectedXConfigurations, toBeExported.Count)))
                    {
                        // All selected configurations are written to the chosen folder in one
                        // call, after which the form closes.
                        ImportExportController.ExportAll(folder, toBeExported);
                        Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        eventForm.Close();
                    }
                }
                else
                {
                    Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
                }
            }
        }

        /// <summary>
        /// Called by the browse button and at the end of OpenForm. A cancelled dialog returns an
        /// empty string and leaves the folder and grid untouched; on the export pane only the
        /// folder is stored.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!String.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        // Loaded before the rows are built so each file's code can be checked
                        // against the existing configurations.
                        ConfigurationController.Refresh();
                        var configurations = ConfigurationController.GetConfigurations();

                        eventForm.Freeze();

                        string[] files = System.IO.Directory.GetFiles(folder, "*.xml");

                        B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Clearing first means choosing another folder replaces the list instead
                        // of appending to it.
                        dataTable.Rows.Clear();

                        // XML files that ImportExportController does not accept as universal
                        // functions are skipped without a row or a message.
                        foreach (string file in files.Where(ImportExportController.IsUniversalFunction))
                        {
                            // 41.00: Check if uf exist.
                            dataTable.Rows.Add();
                            // The new row is the last one, so its index is the count minus one.
                            int row = dataTable.Rows.Count - 1;
                            Configuration config = ImportExportController.GetXmlData(file);
                            dataTable.SetValue(DataTable.Configurations.Columns.File, row, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, row, config.Name);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, row, config.Code);

                            // A file whose code already exists, compared in upper case (for
                            // example "abc" against an existing "ABC"), starts unchecked with
                            // AssignNewCode set and a remark cut to the 254-character width of the
                            // Remarks column; any other file starts checked and keeps its code.
                            if (configurations.ContainsKey(config.Code.ToUpperInvariant()))
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, row, Translation.UfWithThisCodeAllreadyExist.ShortenString(254));
                            }
                            else
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "N");
                            }
                        }

                        B1Grid grid = eventForm.Grids[Grid.Configurations];
                        grid.AutoResizeColumns();
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Include column of every row to "Y" or "N"; freezing keeps the form from
        /// redrawing for each row, and the finally block unfreezes even if a row update throws.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    dataTable.SetValue(DataTable.Configurations.Columns.Include, row, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Expects Panelevel.Import or Panelevel.Export; any other value sets no title and fills no
        /// rows.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                // The pane level decides which folder label and OK button are visible and later
                // tells Browse whether to list files.
                form.PaneLevel = panelevel;
                B1DataTable dataTable = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;
                    ConfigurationController.Refresh();
                    List<Configuration> configurations = ConfigurationController.GetConfigurations().Values.ToList();
                    // All rows are added in one call and then filled by index, each checked so
                    // that by default everything is exported.
                    dataTable.Rows.Add(configurations.Count);

                    for (int row = 0; row < configurations.Count; row++)
                    {
                        Configuration configuration = configurations[row];
                        dataTable.SetValue(DataTable.Configurations.Columns.Code, row, configuration.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Name);
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }

                B1Grid grid = form.Grids[Grid.Configurations];
                // Only the Include and AssignNewCode checkbox columns stay editable; code,
                // description and remarks are made read-only below.
                var include = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                include.TitleObject.Caption = SboTranslation.Include;

                var code = grid.EditTextColumns[DataTable.Configurations.Columns.Code];
                code.Editable = false;
                code.TitleObject.Caption = SboTranslation.Code;
                code.TitleObject.Sortable = true;

                var description = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                description.TitleObject.Caption = SboTranslation.Description;
                description.TitleObject.Sortable = true;

                //41.00
                var remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                remarks.ForeColorEx = System.Drawing.Color.Red;

                var assignNewCode = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                assignNewCode.TitleObject.Caption = Translation.AssignNewCode;

                // Remarks and AssignNewCode only mean something for import conflicts, so they are
                // hidden on the export pane.
                if (panelevel == Panelevel.Export)
                {
                    remarks.Visible = false;
                    assignNewCode.Visible = false;
                }

                // The File column stays in the data table because Import reads the path from it,
                // but the user never sees it.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                // Browse runs in the finally block, so the folder dialog opens right after setup
                // on both panes, even if a step above threw.
                form.UnFreeze();

                // 41.00: We do this after form is unfreeze to avoid double loading.
                Browse(form);
            }
        }

        /// <summary>
        /// Loads the layout saved under FormType; only when none exists is the form built in code
        /// and saved with SaveToXML, so later openings reuse the stored layout.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(String.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500);

                // Holds the chosen folder; both Import's read of the path and Export's check of
                // the folder go through this data source.
                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText staticText = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                B1StaticText staticTextFolderExport = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText staticTextFolderImport = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable dataTable = form.DataTables.Add(DataTable.Configurations.Uid);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                // The 8-character width matches the code column of ImportResultForm.
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1); //41.00

                // The grid allows no row selection, so rows are chosen only through the Include
                // checkbox.
                B1Grid grid = form.Grids.Add(Grid.Configurations, dataTable, 650, 400, BoMatrixSelect.ms_None);

                //Buttons
                B1Button browse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                // Each OK button is tied to one pane, so only the action matching the current pane
                // can be pressed.
                form.Buttons.AddOk(Button.Export, SboTranslation.Export).Panelevel(Panelevel.Export);
                form.Buttons.AddOk(Button.Import, SboTranslation.Import).Panelevel(Panelevel.Import);
                form.Buttons.AddCancel();
                B1Button buttonAll = form.Buttons.Add(Button.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                //Edit Text
                B1EditText folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                // Disabled so the folder can only be set through the browse dialog.
                folder.Enabled = false;

                // Both folder labels share one position because only the label of the current pane
                // is visible; the other items are placed relative to the import label.
                staticTextFolderImport.Move(5, 5);
                staticTextFolderExport.Move(5, 5);
                folder.PlaceRightTo(staticTextFolderImport);
                browse.PlaceRightTo(folder, 1);
                staticText.PlaceBelow(staticTextFolderImport, 5);
                grid.PlaceRightTo(staticText);

                //Right corner below
                buttonAll.PlaceLeftTo(Button.None);
                browse.LinkTo(folder);

                form.AddSupportForHebrewLanguage(); //41.00

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// These values are assigned directly to the form's PaneLevel and compared with it in
        /// Browse and OpenForm.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }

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
                    public const string AssignNewCode = "BOY_6g"; //41.00
                }
            }
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string Configurations = "BOY_3";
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

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }
    }
}
