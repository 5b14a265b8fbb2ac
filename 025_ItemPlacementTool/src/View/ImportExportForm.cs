/*
 * Drives one form that shows either an import pane or an export pane, each listing configurations
 * in a grid with an Include check box column. OpenForm loads or builds the layout through
 * DesignForm, selects the pane, and for export fills the grid with existing configurations. It
 * then always calls Browse so the user picks a folder. In the import pane, Browse fills the grid
 * with the folder's XML files that ImportExportController accepts. EventItem sends button presses
 * to IncludeExcludeAll, Browse, Import or Export. These handlers share state only through the
 * form's data table and the folder user data source.
 */
namespace ItemPlacementTool.View
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;

    using Elderix.Utilities;

    using ItemPlacementTool.Control;
    using ItemPlacementTool.LRF;
    using ItemPlacementTool.Model;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using UniversalFunctions.Control;

    using ConfigurationController = UniversalFunctions.Control.ConfigurationController;
    using ImportExportController = ItemPlacementTool.Control.ImportExportController;

    /// <summary>
    /// The import export form.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// The form type.
        /// </summary>
        public new const string FormType = "BOY_IPT_IE";

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportForm"/> class.
        /// </summary>
        public ImportExportForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Items the event.
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handling runs first. After that, only events whose FormTypeEx matches this
            // form's type are handled, so events from other forms pass through untouched.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // The else-if chain means a single event runs at most one handler.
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
        /// Imports the specified event form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void Import(B1Form eventForm)
        {
            // Import reads the File column, which only Browse fills in the import pane. Rows that
            // are included but have an empty file path are skipped.
            B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
            List<string> selectedFiles = new List<string>();

            for (int i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string file = configurations.GetValueAsString(DataTable.Configurations.Columns.File, i);

                    if (!string.IsNullOrEmpty(file))
                    {
                        selectedFiles.Add(file);
                    }
                }
            }

            // With no selection the user gets a warning. If the user declines the prompt, nothing
            // is imported and the form stays open.
            if (selectedFiles.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, selectedFiles.Count)))
                {
                    // Select is lazy, so each file is parsed again by GetXmlData while ImportAll
                    // enumerates, not when this line runs.
                    IEnumerable<IptConfiguration> selectedConfigurations = selectedFiles.ToArray().Select(ImportExportController.GetXmlData);
                    ImportExportController.ImportAll(selectedConfigurations);

                    // The form closes only after ImportAll returns. An exception from it leaves
                    // the form open and shows no success message.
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
        /// Exports the specified event form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void Export(B1Form eventForm)
        {
            // The folder comes from the user data source that only Browse writes to. An empty
            // folder stops the export before any configuration is loaded.
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
            // All configurations are loaded once, and the rows of the grid are then matched
            // against this list by Code.
            List<IptConfiguration> existsingConfigurations = Control.ConfigurationController.GetConfigurations();
            List<IptConfiguration> selectedConfigurations = new List<IptConfiguration>();

            for (int i = 0; i < configurations.Rows.Count; i++)
            {
                if (configurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string code = configurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                    if (!string.IsNullOrEmpty(code))
                    {
                        // Single throws unless exactly one loaded configuration has this Code, so
                        // every code in the grid must still exist and be unique when Export runs.
                        selectedConfigurations.Add(existsingConfigurations.Where(x => x.Code == code).Single());
                    }
                }
            }

            // These steps mirror Import: warn when nothing is selected, ask for confirmation with
            // the count, then export and close on success.
            if (selectedConfigurations.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selectedConfigurations.Count)))
                {
                    ImportExportController.ExportAll(folder, selectedConfigurations);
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
        /// Browses the specified event form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void Browse(B1Form eventForm)
        {
            // An empty result from the dialog leaves both the folder value and the grid unchanged.
            string folder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(folder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                // The folder is recorded in both panes, but only the import pane scans it. The
                // export pane keeps the rows that OpenForm filled.
                if (eventForm.PaneLevel == ImportExportForm.Panelevel.Import)
                {
                    try
                    {
                        // This ConfigurationController is the UniversalFunctions one, through the
                        // using alias. It is refreshed so that the missing-function check below
                        // sees the current list.
                        ConfigurationController.Refresh();
                        var ufConfigurations = ConfigurationController.GetConfigurations();

                        // Freezing batches the grid updates. The finally block unfreezes the form
                        // even if reading a file throws.
                        eventForm.Freeze();
                        // With a search pattern and no option given, GetFiles searches only the
                        // top level of the folder, not its subfolders.
                        string[] files = Directory.GetFiles(folder, "*.xml");
                        B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];
                        // The rows are cleared so that browsing again replaces the list instead of
                        // adding to it.
                        configurations.Rows.Clear();

                        // Only files that IsItemPlacementTool accepts get a row, and GetXmlData
                        // then parses each accepted file for the columns shown.
                        foreach (string file in files.Where(ImportExportController.IsItemPlacementTool))
                        {
                            // Each file adds one row and uses Count - 1 as its index. For example,
                            // the third accepted file lands in row 2.
                            configurations.Rows.Add(1);
                            int row = configurations.Rows.Count - 1;
                            IptConfiguration xmlData = ImportExportController.GetXmlData(file);

                            configurations.SetValue(DataTable.Configurations.Columns.File, row, file);
                            configurations.SetValue(DataTable.Configurations.Columns.Description, row, xmlData.Description);
                            configurations.SetValue(DataTable.Configurations.Columns.FormType, row, xmlData.FormType);

                            // The function name is uppercased before the lookup. A configuration
                            // that names a function missing from the current list is unticked and
                            // given a remark. A configuration with no function name is always
                            // ticked.
                            if (!string.IsNullOrEmpty(xmlData.UniversalFunction) && !ufConfigurations.ContainsKey(xmlData.UniversalFunction.ToUpperInvariant()))
                            {
                                configurations.SetValue(DataTable.Configurations.Columns.Include, row, "N");
                                // The remark is cut to 254 characters, which is the width of the
                                // Remarks column in DesignForm.
                                configurations.SetValue(DataTable.Configurations.Columns.Remarks, row, StringHelper.ShortenString(LRF.Translation.UniversalFunctionIsMissing, 254));
                            }
                            else
                            {
                                configurations.SetValue(DataTable.Configurations.Columns.Include, row, "Y");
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
        /// Includes the exclude all.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="include">if set to <c>true</c> [include].</param>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            // Sets every row to "Y" or "N", the only two values that Import and Export compare
            // against.
            try
            {
                eventForm.Freeze();
                B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];

                for (int i = 0; i < configurations.Rows.Count; i++)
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
        /// Opens the form.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            // DesignForm returns either a form built from the saved layout or one that it has just
            // built and saved.
            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();
                // The pane level decides which pane-bound labels and buttons are visible, and the
                // handlers check it to choose between import and export behaviour.
                eventForm.PaneLevel = panelevel;
                B1DataTable configurations = eventForm.DataTables[DataTable.Configurations.Uid];

                // For export, all rows are added in one call, so rows 0 to Count-1 line up with
                // the configuration indexes. Each row starts ticked, and its Code is kept for the
                // lookup in Export.
                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;
                    ConfigFormTypeCollection existsingConfigurations = Control.ConfigurationController.GetConfigurations();
                    configurations.Rows.Add(existsingConfigurations.Count);

                    for (int i = 0; i < existsingConfigurations.Count; i++)
                    {
                        IptConfiguration configuration = existsingConfigurations[i];
                        configurations.SetValue(DataTable.Configurations.Columns.Code, i, configuration.Code);
                        configurations.SetValue(DataTable.Configurations.Columns.Description, i, configuration.Description);
                        configurations.SetValue(DataTable.Configurations.Columns.FormType, i, configuration.FormType);
                        configurations.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    // The import grid stays empty here. Browse, called from the finally block,
                    // fills it once a folder is chosen.
                    eventForm.Title = SboTranslation.Import;
                }

                B1Grid grid = eventForm.Grids[Grid.Configurations];

                // The grid columns can only be reached here because DesignForm bound the grid to
                // the data table and its columns.
                B1GridColumnCheckBox checkBox = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                checkBox.TitleObject.Caption = SboTranslation.Include;

                B1GridColumnEditText formtype = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                formtype.Editable = false;
                formtype.TitleObject.Caption = SboTranslation.Formtype;
                formtype.TitleObject.Sortable = true;

                B1GridColumnEditText description = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                description.Editable = false;
                description.TitleObject.Caption = SboTranslation.Description;
                description.TitleObject.Sortable = true;

                B1GridColumnEditText remarks = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                remarks.Editable = false;
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.TitleObject.Sortable = true;
                remarks.ForeColorEx = Color.Red;

                // Only the import branch of Browse writes remarks, so the Remarks column is hidden
                // in the export pane.
                if (panelevel == ImportExportForm.Panelevel.Export)
                {
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }

                // Code and File are hidden but still hold values that Export and Import read.
                grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
                // Browse runs after UnFreeze and inside finally, so the folder dialog opens for
                // both panes even if the setup above threw.
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Designs the form.
        /// </summary>
        private static B1Form DesignForm()
        {
            // If GetFromXml returns null, the layout is built in code and saved with SaveToXML. A
            // non-null form is used as it is.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                // The folder value is limited to 254 characters and shown in a disabled edit text,
                // so only Browse can change it.
                eventForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText configurations = eventForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                B1StaticText folderToExportTo = eventForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText folderToImportFrom = eventForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable formtypes = eventForm.DataTables.Add(DataTable.Configurations.Uid);
                // Include is one character wide for "Y" or "N". Code is 8 characters, File uses
                // the text type at 254, and Remarks allows 254 characters.
                formtypes.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                formtypes.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
                formtypes.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 50);
                formtypes.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                formtypes.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                formtypes.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                // The grid is bound to the data table built above and does not allow row
                // selection.
                B1Grid grid = eventForm.Grids.Add(Grid.Configurations, formtypes, 650, 400, BoMatrixSelect.ms_None);

                B1Button button = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Export and Import are both OK buttons but are tied to different panes, so each
                // pane shows only its own action button.
                B1Button exportbutton = eventForm.Buttons.AddOk(Button.Export, SboTranslation.Export);
                exportbutton.Panelevel(Panelevel.Export);

                B1Button importbutton = eventForm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                importbutton.Panelevel(Panelevel.Import);

                eventForm.Buttons.AddCancel();

                // All and None set the Include column on every row through IncludeExcludeAll.
                var buttonAll = eventForm.Buttons.Add(Button.All, SboTranslation.All);
                eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText folder = eventForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                folder.Enabled = false;

                // Both folder labels are moved to the same spot because only the label of the
                // current pane is visible.
                folderToImportFrom.Move(5, 5);
                folderToExportTo.Move(5, 5);
                // The folder field, the browse button and the configurations label are placed
                // relative to the import label, which shares its position with the export label.
                folder.PlaceRightTo(folderToImportFrom);
                button.PlaceRightTo(folder, 1);
                configurations.PlaceBelow(folderToImportFrom, 5);
                grid.PlaceRightTo(configurations);
                // None is placed at the bottom right, and All is placed just to its left.
                buttonAll.PlaceLeftTo(Button.None);
                button.LinkTo(folder);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        #region Nested type: Button

        /// <summary>
        /// The button.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// The all.
            /// </summary>
            public const string All = "BOY_15";

            /// <summary>
            /// The none.
            /// </summary>
            public const string None = "BOY_16";

            /// <summary>
            /// The import.
            /// </summary>
            public const string Import = "BOY_11";

            /// <summary>
            /// The export.
            /// </summary>
            public const string Export = "BOY_12";

            /// <summary>
            /// The browse.
            /// </summary>
            public const string Browse = "BOY_13";
        }

        #endregion

        #region Nested type: DataTable

        /// <summary>
        /// The data table.
        /// </summary>
        private struct DataTable
        {
            #region Nested type: Configurations

            /// <summary>
            /// The configurations.
            /// </summary>
            public struct Configurations
            {
                /// <summary>
                /// The uid.
                /// </summary>
                public const string Uid = "BOY_6";

                #region Nested type: Columns

                /// <summary>
                /// The columns.
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// The include.
                    /// </summary>
                    public const string Include = "BOY_6a";

                    /// <summary>
                    /// The code.
                    /// </summary>
                    public const string Code = "BOY_6b";

                    /// <summary>
                    /// The form type.
                    /// </summary>
                    public const string FormType = "BOY_6c";

                    /// <summary>
                    /// The description.
                    /// </summary>
                    public const string Description = "BOY_6d";

                    /// <summary>
                    /// The file.
                    /// </summary>
                    public const string File = "BOY_6e";

                    /// <summary>
                    /// The remarks.
                    /// </summary>
                    public const string Remarks = "BOY_6f";
                }

                #endregion
            }

            #endregion
        }

        #endregion

        #region Nested type: EditText

        /// <summary>
        /// The edit text.
        /// </summary>
        private struct EditText
        {
            /// <summary>
            /// The folder.
            /// </summary>
            public const string Folder = "BOY_4";
        }

        #endregion

        #region Nested type: Grid

        /// <summary>
        /// The grid.
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// The configurations.
            /// </summary>
            public const string Configurations = "BOY_5";
        }

        #endregion

        /// <summary>
        /// The panelevel.
        /// </summary>
        public struct Panelevel
        {
            /// <summary>
            /// These values are public because callers pass them to OpenForm. They are set as the
            /// form's PaneLevel, and DesignForm uses them to tie pane-bound items to a pane.
            /// </summary>
            public const int Import = 1;
            public const int Export = 2;
        }

        #region Nested type: StaticText

        /// <summary>
        /// The static text.
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// The folder to import from.
            /// </summary>
            public const string FolderToImportFrom = "BOY_1";

            /// <summary>
            /// The folder to export to.
            /// </summary>
            public const string FolderToExportTo = "BOY_2";

            /// <summary>
            /// The configurations.
            /// </summary>
            public const string Configurations = "BOY_3";
        }

        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// The userdatasource.
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            /// The folder.
            /// </summary>
            public const string Folder = "BOY_14";
        }

        #endregion
    }
}
