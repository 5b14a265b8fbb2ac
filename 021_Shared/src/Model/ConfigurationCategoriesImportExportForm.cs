/*
 * Drives a two-pane dialog for importing and exporting configuration categories as XML. OpenForm
 * builds or loads the form, fills the grid for the chosen pane and then opens the folder picker.
 * On the import pane, Browse lists the recognised XML files in the folder; the export pane lists
 * every category from the database. Each grid row carries Include and AssignNewCode flags as "Y"
 * or "N", and Import and Export read these back to decide what
 * ConfigurationCategoriesExportController reads or writes. Item IDs live in the nested constant
 * structs, so the designer, the handlers and the grid setup all refer to the same items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;

namespace Shared.Model
{
    public class ConfigurationCategoriesImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used both to load or build the layout and to filter item events down to this
        /// dialog.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFEI";

        public ConfigurationCategoriesImportExportForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Routes button presses on this form to their handlers. Events from other form types go
        /// only to the base class.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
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
        /// Collects every included row that has a file path into a map from path to its
        /// AssignNewCode flag, asks for confirmation with the count, and imports them. Browse adds
        /// one row per file, so each path appears once.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            var selectedFiles = new Dictionary<string, bool>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);
                    bool assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, i) == "Y";

                    if (!string.IsNullOrEmpty(file))
                    {
                        selectedFiles.Add(file, assignNewCode);
                    }
                }
            }
            if (selectedFiles.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, selectedFiles.Count)))
                {
                    // The form closes only after the user has confirmed and the import has
                    // returned. Declining the prompt leaves the form open with its selections
                    // intact.
                    ConfigurationCategoriesExportController.ImportAll(selectedFiles);

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Sets the Include checkbox on every row to "Y" or "N". The form is frozen while the rows
        /// change and is unfrozen even if a set fails.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Exports the categories whose codes are ticked, after checking that a folder was chosen.
        /// Matching takes every category with the row's code, so if two categories share a code,
        /// both are written and the prompt count includes both.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

            List<ConfigurationCategory> allCategories = ConfigurationCategoriesController.GetCategories();
            var categories = new List<ConfigurationCategory>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                    if (!string.IsNullOrEmpty(code))
                    {
                        categories.AddRange(allCategories.Where(configurationCategory => configurationCategory.Code == code));
                    }
                }
            }

            if (categories.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, categories.Count)))
                {
                    // The company's multi-language setting is passed on to the exporter.
                    ConfigurationCategoriesExportController.ExportAll(folder, categories, B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Lets the user pick a folder and stores it in the form. Only on the import pane are the
        /// folder's .xml files then read, and each file that passes IsConfigurationCategory gets a
        /// row with its path, description and code. Cancelling the dialog leaves both the folder
        /// and the grid unchanged.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        // Existing categories are loaded once before the loop, so each file needs
                        // only an in-memory code check.
                        List<ConfigurationCategory> categories = ConfigurationCategoriesController.GetCategories();

                        eventForm.Freeze();
                        string[] files = Directory.GetFiles(folder, "*.xml");
                        B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Old rows are cleared, so picking another folder replaces the list rather
                        // than adding to it.
                        dataTable.Rows.Clear();
                        foreach (string file in files.Where(ConfigurationCategoriesExportController.IsConfigurationCategory))
                        {
                            dataTable.Rows.Add();
                            int row = dataTable.Rows.Count - 1;
                            ConfigurationCategory configuration = ConfigurationCategoriesExportController.GetXmlData(file);
                            dataTable.SetValue(DataTable.Configurations.Columns.File, row, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, row, configuration.Description);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, row, configuration.Code);
                            // A file whose code already exists starts unticked, with AssignNewCode
                            // ticked and a red remark. For example, a file with code "C1" when
                            // "C1" already exists shows Include N and AssignNewCode Y, so the user
                            // must tick it to import it.
                            if (categories.Any(x => x.Code == configuration.Code))
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, row, LRF.Translation.ConfigurationWithThisCodeAlreadyExist);
                            }
                            else
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, row, "N");
                            }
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
        /// Opens the dialog on the given pane, Panelevel.Import or Panelevel.Export. On export,
        /// every category is listed and ticked; on import, the grid stays empty until Browse fills
        /// it. The grid columns are then captioned and locked.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                form.PaneLevel = panelevel;
                B1DataTable dataTable = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;
                    List<ConfigurationCategory> categories = ConfigurationCategoriesController.GetCategories();
                    // All rows are added in one call up front, so the loop fills rows 0 to count-1
                    // by index.
                    dataTable.Rows.Add(categories.Count);
                    int row = 0;
                    foreach (ConfigurationCategory category in categories)
                    {
                        dataTable.SetValue(DataTable.Configurations.Columns.Code, row, category.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, row, category.Description);
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
                        row++;
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }

                B1Grid grid = form.Grids[Grid.Configurations];
                B1GridColumnCheckBox include = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                include.TitleObject.Caption = SboTranslation.Include;
                B1GridColumnEditText description = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                description.TitleObject.Caption = SboTranslation.Description;
                description.TitleObject.Sortable = true;
                B1GridColumnEditText remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                remarks.ForeColorEx = Color.Red;
                B1GridColumnCheckBox assignNewCode = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                assignNewCode.TitleObject.Caption = "Assign new code";
                B1GridColumn code = grid.Columns[DataTable.Configurations.Columns.Code];
                code.TitleObject.Caption = SboTranslation.Code;
                code.Editable = false;
                description.TitleObject.Sortable = true;
                // Remarks and AssignNewCode matter only for import, so they are hidden on the
                // export pane; the file path column is hidden on both panes.
                if (panelevel == Panelevel.Export)
                {
                    remarks.Visible = false;
                    assignNewCode.Visible = false;
                    code.Visible = true;
                }
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                // Browse runs in finally, after unfreezing, so the folder picker opens on every
                // OpenForm, even if grid setup threw. On the export pane it only records the
                // folder.
                form.UnFreeze();
                Browse(form);
            }
        }

        /// <summary>
        /// Returns the form from its stored XML layout when GetFromXml finds one. Otherwise it
        /// builds the datasource, labels, data table, grid, buttons and folder field in code, then
        /// saves the layout with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                // Holds the chosen folder path, up to 254 characters. The folder edit text is
                // bound to it and disabled, so it changes only through Browse.
                form.UserDatasources.Add(Userdatasource.Folder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText configurations = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                B1StaticText folderToExportTo = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText folderToImportFrom = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable dataTableConfigurations = form.DataTables.Add(DataTable.Configurations.Uid);
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                // File holds the full path of the XML file; it is ft_Text, while the other text
                // columns are alphanumeric.
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.File, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.Remarks, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTableConfigurations.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                B1Grid grid = form.Grids.Add(Grid.Configurations, dataTableConfigurations, 650, 400);

                B1Button browse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                B1Button export = form.Buttons.AddOk(Button.Export, SboTranslation.Export);
                export.Panelevel(Panelevel.Export);
                B1Button import = form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                import.Panelevel(Panelevel.Import);
                form.Buttons.AddCancel();
                B1Button all = form.Buttons.Add(Button.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                folder.Enabled = false;

                // Both folder labels go to the same spot because each sits on its own pane, so
                // placing the folder field beside the import label also lines it up with the
                // export label.
                folderToImportFrom.Move(5, 5);
                folderToExportTo.Move(5, 5);
                folder.PlaceRightTo(folderToImportFrom);
                browse.PlaceRightTo(folder, 1);
                configurations.PlaceBelow(folderToImportFrom, 5);
                grid.PlaceRightTo(configurations);
                all.PlaceLeftTo(Button.None);

                browse.LinkTo(folder);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Item IDs of the form's buttons.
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
        /// IDs of the grid's data table and its columns; Include and AssignNewCode hold "Y" or "N".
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
        
        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        /// <summary>
        /// Pane numbers that callers pass to OpenForm; the pane decides which labels and which of
        /// the Import or Export buttons are shown.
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
            public const string Configurations = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }
    }
}
