/*
 * Runs a dialog that moves mandatory-field configurations between the add-on and XML files in a
 * chosen folder, using the SAP Business One UI API. OpenForm loads or builds the form and sets its
 * pane level to import or export. On the export pane it fills the grid with every stored
 * configuration, then calls Browse so the folder chooser opens at once. Browse stores the folder
 * in a user data source and, on the import pane, refills the grid from the XML files in that
 * folder. EventItem sends button presses to Import, Export, Browse or the include/exclude-all
 * toggle, and all of them share one data table whose Include column holds "Y" or "N" for each row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MandatoryFields.Control;
using MandatoryFields.LRF;
using MandatoryFields.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MandatoryFields.View
{
    /// <summary>
    /// The instance only receives item events from the base adapter, and the static members do the
    /// work on the form passed in.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Filters incoming events in EventItem and is the key DesignForm uses to load or create
        /// the form definition.
        /// </summary>
        public const string FormType = "BOY_MANDATORY_IE";

        public ImportExportForm(AddonData addonData)
            : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first, and the form-type check then ignores
            // events raised by any other form.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // At most one branch runs per event, matched on the button UIDs in the Button
                // struct.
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
        /// Collects the File path of each row marked "Y" and skips blank paths. It asks for
        /// confirmation with the count, then parses each file and passes the results to ImportAll.
        /// For example, three checked rows where one has an empty path give a prompt for 2
        /// configurations.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            var included = new List<string>();

            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var fullPath = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);

                    if (!string.IsNullOrEmpty(fullPath))
                    {
                        included.Add(fullPath);
                    }
                }
            }

            if (included.Count > 0)
            {
                var doImport = Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations,
                                                                 included.Count));

                if (doImport)
                {
                    // Select is deferred, so each file is read by GetXmlData only while ImportAll
                    // enumerates the sequence.
                    var codes = included.ToArray().Select(ImportExportController.GetXmlData);

                    ImportExportController.ImportAll(codes);
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    // The form closes only after a confirmed import; if the prompt is declined,
                    // the form and its selection stay open.
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Needs a folder in the user data source, which Browse sets, and shows an error and stops
        /// if none was chosen. Each checked row's Code is matched against a freshly loaded list of
        /// configurations, and the matches are exported after confirmation.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var path = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            // The folder is empty if the chooser that OpenForm opens was cancelled.
            if (string.IsNullOrEmpty(path))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            // The grid keeps only the hidden Code as a key, so full configuration objects are
            // reloaded here at export time.
            var all = ConfigurationController.GetConfigurations();
            var selected = new MandatoryFieldConfigurationCollection();

            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    var code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                    if (!string.IsNullOrEmpty(code))
                    {
                        // Single needs exactly one stored configuration with this code; zero or
                        // several matches throw.
                        selected.Add(all.Where(x => x.Code == code).Single());
                    }
                }
            }

            if (selected.Count > 0)
            {
                var doExport = Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations,
                                                                  selected.Count));

                if (doExport)
                {
                    ImportExportController.ExportAll(path, selected);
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
        /// An empty result from the chooser, such as a cancel, changes nothing. On the export pane
        /// only the folder is recorded. On the import pane the grid is rebuilt with one row per
        /// accepted file, all checked. For example, a folder with 5 XML files, 3 of which pass
        /// IsMandatoryFieldConfigFile, gives 3 checked rows.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            var path = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(path))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = path;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        // Freeze suspends redrawing while rows change one by one, and the finally
                        // block unfreezes the form even if reading a file throws.
                        eventForm.Freeze();
                        // With no search option, GetFiles looks only in the top folder, not in
                        // subfolders.
                        var allFiles = Directory.GetFiles(path, "*.xml");
                        var includedFiles = allFiles.Where(ImportExportController.IsMandatoryFieldConfigFile);
                        var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                        // Clearing first lets a second browse replace the list instead of
                        // appending to it.
                        dataTable.Rows.Clear();

                        foreach (var includedFile in includedFiles)
                        {
                            dataTable.Rows.Add(1);

                            // Rows.Add appends at the end, so the new row's index is Count - 1.
                            var nextRow = dataTable.Rows.Count - 1;
                            // Each file is parsed here just to show its description and form type;
                            // Import parses it again.
                            var config = ImportExportController.GetXmlData(includedFile);

                            dataTable.SetValue(DataTable.Configurations.Columns.File, nextRow, includedFile);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, nextRow,
                                               config.Description);
                            dataTable.SetValue(DataTable.Configurations.Columns.FormType, nextRow,
                                               config.FormType);
                            dataTable.SetValue(DataTable.Configurations.Columns.Include, nextRow, "Y");
                        }
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// Writes "Y" or "N" to every row; an empty grid is left unchanged.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Configurations.Uid];

                for (var i = 0; i < dataTable.Rows.Count; i++)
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
        /// panelevel should be one of the Panelevel values. Any other value leaves the title unset
        /// and adds no rows.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            var form = DesignForm();

            try
            {
                form.Freeze();
                // The pane level decides which pane-bound items DesignForm added are visible: the
                // export or import button and the matching folder caption.
                form.PaneLevel = panelevel;

                var dataTable = form.DataTables[DataTable.Configurations.Uid];

                if (panelevel == Panelevel.Export)
                {
                    form.Title = SboTranslation.Export;

                    var configurations = ConfigurationController.GetConfigurations();

                    // All rows are added in one call and then filled by index, so row i holds
                    // configurations[i].
                    dataTable.Rows.Add(configurations.Count);

                    for (var i = 0; i < configurations.Count; i++)
                    {
                        var config = configurations[i];

                        dataTable.SetValue(DataTable.Configurations.Columns.Code, i, config.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, i,
                                           config.Description);
                        dataTable.SetValue(DataTable.Configurations.Columns.FormType, i, config.FormType);
                        // Every configuration starts included, so a plain OK exports all of them.
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                    }
                }
                else if (panelevel == Panelevel.Import)
                {
                    form.Title = SboTranslation.Import;
                }

                var grid = form.Grids[Grid.Configurations];
                var includeCheckbox = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];

                includeCheckbox.TitleObject.Caption = SboTranslation.Include;

                var formTypeColumn = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];

                // Only the Include checkbox stays editable, which keeps the user to ticking and
                // unticking rows.
                formTypeColumn.Editable = false;
                formTypeColumn.TitleObject.Caption = SboTranslation.Formtype;
                formTypeColumn.TitleObject.Sortable = true;

                var descriptionColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Description];

                descriptionColumn.Editable = false;
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.TitleObject.Sortable = true;

                var remarksColumn = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];

                remarksColumn.Editable = false;
                remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
                remarksColumn.TitleObject.Sortable = true;
                remarksColumn.ForeColorEx = Color.Red;

                if (panelevel == Panelevel.Export)
                {
                    // The export pane hides Remarks, which is only displayed on the import pane.
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }

                // Code and File are lookup keys for Export and Import, so they are kept hidden
                // from the user.
                grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                // Because the form is unfrozen first, it is visible before the folder chooser
                // opens.
                form.UnFreeze();

                // Calling Browse in the finally block opens the chooser even if grid setup threw.
                // On the import pane this is what fills the grid.
                Browse(form);
            }
        }

        #region Design Form

        /// <summary>
        /// Nested structs group the item and data-source UIDs shared by DesignForm and the event
        /// handlers.
        /// </summary>
        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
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

        /// <summary>
        /// Takes the definition from GetFromXml when one exists. The layout below is built and
        /// saved with SaveToXML only when that returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                // The folder path is kept as short text of up to 254 characters, and the disabled
                // folder edit text shows it.
                form.UserDatasources.Add(Userdatasource.Folder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                var configurations = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);
                var exportTo = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo,
                                                          SboTranslation.FolderToExportTo);
                var importFrom = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom,
                                                            SboTranslation.FolderToImportFrom);
                var dataTable = form.DataTables.Add(DataTable.Configurations.Uid);

                // Include is one character wide, enough for the "Y" or "N" flag that Import,
                // Export and IncludeExcludeAll read and write.
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include,
                                      SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Configurations.Columns.FormType,
                                      SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Description,
                                      SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                // Code is 8 characters wide, so codes compared in Export never exceed that length.
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code,
                                      SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Configurations.Columns.File,
                                      SAPbouiCOM.BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks,
                                      SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

                var grid = form.Grids.Add(Grid.Configurations, dataTable, 650, 400,
                                          SAPbouiCOM.BoMatrixSelect.ms_None);
                var browse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                // Export and Import are bound to separate panes, so only the button for the
                // current mode shows, and either one triggers its handler.
                var export = form.Buttons.AddOk(Button.Export, SboTranslation.Export);
                export.Panelevel(Panelevel.Export);
                var import = form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                import.Panelevel(Panelevel.Import);

                form.Buttons.AddCancel();

                var all = form.Buttons.Add(Button.All, SboTranslation.All);

                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                var folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                // Disabled so the path can only come from Browse.
                folder.Enabled = false;

                // Both captions sit at the same spot and only one is visible per pane, so placing
                // the folder field beside importFrom also lines it up with exportTo.
                importFrom.Move(5, 5);
                exportTo.Move(5, 5);
                folder.PlaceRightTo(importFrom);
                browse.PlaceRightTo(folder, 1);
                configurations.PlaceBelow(importFrom, 5);
                grid.PlaceRightTo(configurations);
                all.PlaceLeftTo(Button.None);
                browse.LinkTo(folder);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        /// <summary>
        /// These values are passed to OpenForm and compared against form.PaneLevel in Browse.
        /// </summary>
        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }
    }
}
