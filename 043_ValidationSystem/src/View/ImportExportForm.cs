/*
 * Runs the dialog that moves validation configurations between the database and XML files in a
 * folder, with one pane for import and one for export. OpenForm loads or builds the form, selects
 * the pane, fills the grid from the cached configurations when exporting, sets up the grid columns
 * and then calls Browse to ask for a folder. On the import pane Browse lists the XML files that
 * pass the controller's check, and it marks a file as not included when a universal function it
 * uses is missing. EventItem sends the five buttons to their handlers. Import and Export act only
 * on grid rows whose Include column holds "Y".
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ValidationSystem.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using System.Linq;

namespace ValidationSystem.View
{
    /// <summary>
    /// Form adapter for the form type below; all of its handlers are static and work on the B1Form
    /// passed in, so no state is kept between events.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// The FormTypeEx used to filter events and the key used to load and save the form layout
        /// as XML.
        /// </summary>
        public const string FormType = "BOY_40_IE";
        #region Struct

        /// <summary>
        /// Item UIDs of the buttons, checked against pressed items in EventItem.
        /// </summary>
        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        private struct DataTable
        {
            /// <summary>
            /// UID and column ids of the single data table behind the grid; Include holds "Y"/"N",
            /// Code holds a config DocEntry and File holds a full file path.
            /// </summary>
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

        /// <summary>
        /// Pane numbers given to OpenForm; items added to a pane show only when the form's
        /// PaneLevel has that value.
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
            /// <summary>
            /// Holds the chosen folder path; the disabled folder edit text is bound to it, so it
            /// changes only through Browse.
            /// </summary>
            public const string Folder = "BOY_14";
        }

        #endregion Struct

        public ImportExportForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter is called first. The form-type check follows because this handler
            // can receive events for other forms.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == ImportExportForm.FormType)
            {
            // Each handled press returns at once, so a single event runs at most one action.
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
        /// Collects the file paths of the included rows, asks for confirmation with their count,
        /// reads each file into a ValidationConfig and hands them all to the import controller.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[ImportExportForm.DataTable.Configurations.Uid];

            List<string> fileNames = new List<string>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Only rows ticked "Y" are used; a row marked "N" by Browse is skipped unless the
                // user ticks it again.
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                {
                    continue;
                }

                string fileName = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);

                if (string.IsNullOrEmpty(fileName))
                {
                    continue;
                }

                fileNames.Add(fileName);
            }

            if (fileNames.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, fileNames.Count)))
                {
                    // Select is deferred, so each file is read only when the sequence is
                    // enumerated.
                    IEnumerable<ValidationConfig> configs = fileNames.ToArray().Select(ImportExportController.GetXmlData);
                    ImportExportController.ImportAll(configs);

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    // The form closes only after a confirmed import; declining the prompt leaves
                    // it open with the selection unchanged.
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// Requires a folder, maps each included row's Code back to a cached configuration by
        /// DocEntry and hands them to the export controller after confirmation.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;

            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            //Get selected configurations
            B1DataTable dataTable = eventForm.DataTables[ImportExportForm.DataTable.Configurations.Uid];
            // Uses the cached configurations, the same source OpenForm used to fill the grid, so
            // the codes in the grid match DocEntry values in this collection.
            ValidationConfigCollection configs = ConfigurationController.GetConfigurations();
            ValidationConfigCollection exportConfigs = new ValidationConfigCollection();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                {
                    continue;
                }

                string code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);

                if (string.IsNullOrEmpty(code))
                {
                    continue;
                }

                // Codes are compared as strings with DocEntry.ToString(). Single throws if no
                // cached config, or more than one, has that DocEntry.
                exportConfigs.Add(configs.Where(x => x.DocEntry.ToString() == code).Single());
            }

            if (exportConfigs.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, exportConfigs.Count)))
                {
                    ImportExportController.ExportAll(folder, exportConfigs);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        private static void Browse(B1Form eventForm)
        {
            // An empty result leaves the form unchanged.
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(folder))
            {
                // The folder is stored on both panes, but files are only listed on the import
                // pane.
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;

                if (eventForm.PaneLevel == Panelevel.Import)
                {
                    try
                    {
                        /* We refresh the configurations, in case they exists. We want to know if the universal function
                         * is available in the database, so we need the newest version.
                         */
                        ConfigurationController.Refresh();
                        // Universal functions currently in the database, keyed by name; used below
                        // to mark files that refer to a function that does not exist.
                        Dictionary<string, UniversalFunctions.Model.Configuration> universalFunctions = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

                        eventForm.Freeze();
                        // Only the top folder is searched, for files with the .xml extension.
                        string[] files = Directory.GetFiles(folder, "*.xml");

                        B1DataTable dataTable = eventForm.DataTables[ImportExportForm.DataTable.Configurations.Uid];
                        // Earlier rows are cleared, so browsing again replaces the list instead of
                        // adding to it.
                        dataTable.Rows.Clear();

                        //Check if configurations are valid
                        foreach (string file in files.Where(ImportExportController.IsB1ValidationConfig))
                        {
                            dataTable.Rows.Add(1);
                            // Rows.Add appends at the end, so the new row is at Count - 1.
                            int lastIndex = dataTable.Rows.Count - 1;

                            ValidationConfig config = ImportExportController.GetXmlData(file);

                            dataTable.SetValue(DataTable.Configurations.Columns.File, lastIndex, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, lastIndex, config.Name);
                            dataTable.SetValue(DataTable.Configurations.Columns.FormType, lastIndex, config.Trigger.FormType);

                            bool universalFunctionsExists = true;

                            // The no-condition function name is upper-cased before lookup; the
                            // simple-condition name and the line names below are looked up as
                            // stored.
                            if (!string.IsNullOrEmpty(config.NoCondition.UniversalFunction) && !universalFunctions.ContainsKey(config.NoCondition.UniversalFunction.ToUpperInvariant()))
                            {
                                universalFunctionsExists = false;
                            }

                            if (!string.IsNullOrEmpty(config.SimpleCondition.UniversalFunction) && !universalFunctions.ContainsKey(config.SimpleCondition.UniversalFunction))
                            {
                                universalFunctionsExists = false;
                            }

                            // One missing function in any SQL condition line is enough to mark the
                            // whole file.
                            foreach (ValidationConfigLine condition in config.SqlCondition.ConditionResults)
                            {
                                if (!string.IsNullOrEmpty(condition.UniversalFunction) && !universalFunctions.ContainsKey(condition.UniversalFunction))
                                {
                                    universalFunctionsExists = false;
                                }
                            }

                            // Rows whose functions all exist are preselected. The others start
                            // unticked, with a red remark cut to 254 characters, the size of the
                            // Remarks column.
                            if (universalFunctionsExists)
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, lastIndex, "Y");
                            }
                            else
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, lastIndex, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, lastIndex, StringHelper.ShortenString(Translation.OneOrMoreUniversalFunctionsAreMissing, 254));
                            }
                        }

                        eventForm.Grids[Grid.Configurations].AutoResizeColumns();
                    }
                    finally
                    {
                        // UnFreeze runs in finally so the form does not stay frozen if reading a
                        // file or the folder throws.
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Include column of every row to "Y" or "N"; the other columns, including
        /// Remarks, stay unchanged.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[ImportExportForm.DataTable.Configurations.Uid];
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
        /// Panelevel.Import leaves the grid empty until Browse fills it; Panelevel.Export lists
        /// every cached configuration, each ticked for export.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form uiForm = DesignForm();
            try
            {
                uiForm.Freeze();
                // PaneLevel is set before any rows are filled, so only the items of the chosen
                // pane show.
                uiForm.PaneLevel = panelevel;

                B1DataTable dataTable = uiForm.DataTables[ImportExportForm.DataTable.Configurations.Uid];

                switch (panelevel)
                {
                    case Panelevel.Import:
                        uiForm.Title = SboTranslation.Import;

                        break;

                    case Panelevel.Export:
                        uiForm.Title = SboTranslation.Export;

                        ValidationConfigCollection configurations = ConfigurationController.GetConfigurations();
                        // Adds all rows in one call and then fills them by index; an empty
                        // collection adds no rows.
                        dataTable.Rows.Add(configurations.Count);
                        for (int i = 0; i < configurations.Count; i++)
                        {
                            ValidationConfig config = configurations[i];
                            // The DocEntry goes into Code, the value Export later compares with
                            // DocEntry.ToString().
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, i, config.DocEntry);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, i, config.Name);
                            dataTable.SetValue(DataTable.Configurations.Columns.FormType, i, config.Trigger.FormType);
                            dataTable.SetValue(DataTable.Configurations.Columns.Include, i, "Y");
                        }

                        break;
                }

                B1Grid grid = uiForm.Grids[Grid.Configurations];

                B1GridColumnCheckBox column = grid.CheckBoxColumns[DataTable.Configurations.Columns.Include];
                column.TitleObject.Caption = SboTranslation.Include;

                B1GridColumnEditText columnEditText = grid.EditTextColumns[DataTable.Configurations.Columns.FormType];
                columnEditText.Editable = false;
                columnEditText.TitleObject.Caption = SboTranslation.Formtype;
                columnEditText.TitleObject.Sortable = true;

                columnEditText = grid.EditTextColumns[DataTable.Configurations.Columns.Description];
                columnEditText.Editable = false;
                columnEditText.TitleObject.Caption = SboTranslation.Name;
                columnEditText.TitleObject.Sortable = true;

                columnEditText = grid.EditTextColumns[DataTable.Configurations.Columns.Remarks];
                columnEditText.Editable = false;
                columnEditText.TitleObject.Caption = SboTranslation.Remarks;
                columnEditText.TitleObject.Sortable = true;
                columnEditText.ForeColorEx = Color.Red;

                // On export the Remarks column is hidden, since only Browse on the import pane
                // fills it.
                if (panelevel == Panelevel.Export)
                {
                    grid.Columns[DataTable.Configurations.Columns.Remarks].Visible = false;
                }

                if (panelevel == Panelevel.Export)
                {
                    B1GridColumn columnEditTextNumber = grid.Columns[DataTable.Configurations.Columns.Code];
                    columnEditTextNumber.Editable = false;
                    columnEditTextNumber.TitleObject.Sortable = true;
                    columnEditTextNumber.TitleObject.Caption = SboTranslation.Number;
                }
                else
                {
                    // On import the Code column is hidden, since imported rows are identified by
                    // File instead.
                    grid.Columns[DataTable.Configurations.Columns.Code].Visible = false;
                }

                // The file path stays hidden on both panes; it is only read back by Import.
                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                uiForm.UnFreeze();

                // Browse runs in finally, after UnFreeze, so the folder dialog opens right away,
                // even when the grid setup above throws.
                Browse(uiForm);
            }
        }

        /// <summary>
        /// Loads the saved layout for the form type if one exists; otherwise it builds the form
        /// item by item and saves it as XML, so later opens take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form uiForm = B1Form.GetFromXml(ImportExportForm.FormType);

            if (uiForm == null)
            {

                // Fixed-border form of 800 by 500.
                uiForm = new B1Form(string.Empty, ImportExportForm.FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                uiForm.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_LONG_TEXT, 254);

                B1StaticText staticText = uiForm.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations, 100);
                // Both folder captions sit at the same spot (5,5), since only one of them shows
                // for a given pane.
                B1StaticText staticTextExport = uiForm.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText staticTextImport = uiForm.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable dataTable = uiForm.DataTables.Add(ImportExportForm.DataTable.Configurations.Uid);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                // A ShortNumber column, filled with DocEntry values on the export pane.
                dataTable.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_ShortNumber, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                B1Grid grid = uiForm.Grids.Add(Grid.Configurations, dataTable, 650, 400, BoMatrixSelect.ms_None);
                B1Button browseButton = uiForm.Buttons.Add(Button.Browse, "...", 20, 14);

                // Export and Import buttons are each tied to their own pane, so only the action
                // that fits the open pane can be pressed.
                B1Button exportButton = uiForm.Buttons.AddOk(Button.Export, SboTranslation.Export);
                exportButton.Panelevel(Panelevel.Export);

                B1Button importButton = uiForm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                importButton.Panelevel(Panelevel.Import);

                uiForm.Buttons.AddCancel();
                B1Button allButton = uiForm.Buttons.Add(Button.All, SboTranslation.All);
                uiForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText editText = uiForm.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                editText.Enabled = false;

                staticTextImport.Move(5, 5);

                staticTextExport.Move(5, 5);

                // The edit text and Browse button are placed against the import caption; the
                // export caption is at the same spot, so the layout fits both panes.
                editText.PlaceRightTo(staticTextImport);

                browseButton.PlaceRightTo(editText, 1);

                staticText.PlaceBelow(staticTextImport, 5);
                grid.PlaceRightTo(staticText);

                allButton.PlaceLeftTo(Button.None);
                browseButton.LinkTo(editText);

                uiForm.AddSupportForHebrewLanguage();
                // Saving here lets GetFromXml return the stored layout on later calls.
                uiForm.SaveToXML();
            }

            return uiForm;
        }
    }
}
