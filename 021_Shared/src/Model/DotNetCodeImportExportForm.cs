/*
 * Drives a two-pane SAP Business One dialog that moves .NET code configurations between the
 * database and XML files in a folder. OpenForm builds or reloads the form through DesignForm and
 * selects pane 1 (import) or 2 (export). On the export pane it also fills the grid from the stored
 * configurations, and it ends by calling Browse so a folder is chosen straight away. On the import
 * pane Browse fills the grid from the folder's XML files. EventItem routes button presses to
 * handlers that read the grid's Y/N Include flags and pass the selection to
 * DotNetCodeImportExportController.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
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
    public class DotNetCodeImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_B1UP_DOTNETEI";

        public DotNetCodeImportExportForm(AddonData addonData) : base(addonData){}

        #region Events

        /// <summary>
        /// The base handler runs first. Only events from this form type are handled, and the
        /// else-if chain runs at most one action per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.All))
                    IncludeExcludeAll(eventForm, true);
                else if (pVal.IsItemPressed(Button.None))
                    IncludeExcludeAll(eventForm, false);
                else if (pVal.IsItemPressed(Button.Browse))
                    Browse(eventForm);
                else if (pVal.IsItemPressed(Button.Import))
                    Import(eventForm);
                else if (pVal.IsItemPressed(Button.Export))
                    Export(eventForm);
            }
        }

        #endregion

        /// <summary>
        /// Builds a map from file path to its "Assign new code" flag, using rows whose Include is
        /// exactly "Y" and whose path is not empty. Browse adds one row per path returned by
        /// Directory.GetFiles, so the keys are distinct. With zero selections the user gets a
        /// warning and no prompt. If the user declines the prompt, nothing is imported and the form
        /// stays open.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
            Dictionary<string, bool> files = new Dictionary<string, bool>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string include = dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i);
                if(include != "Y")
                    continue;
                string file = dataTable.GetValueAsString(DataTable.Configurations.Columns.File, i);
                bool assignNewCode = dataTable.GetValueAsString(DataTable.Configurations.Columns.AssignNewCode, i) == "Y";
                if(!string.IsNullOrEmpty(file))
                    files.Add(file, assignNewCode);
            }
            if (files.Count > 0)
            {
                if(Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, files.Count)))
                {
                    DotNetCodeImportExportController.ImportAll(files);
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();
                }
            }
            else
                Notification.StatusbarWarning(Shared.LRF.Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// Sets every row's Include flag to "Y" or "N". Unfreezing in finally keeps the form from
        /// staying frozen if a SetValue call throws.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                    dataTable.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Export needs a folder, and that folder can only come from Browse, because the folder
        /// field is disabled.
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
            List<DotNetCode> configurations = DotNetCodeController.GetDotNotCode();
            List<DotNetCode> findagnedConfigurations = new List<DotNetCode>();

            // For each included row, every stored configuration with that code is added. The count
            // shown in the prompt is therefore the number of matching configurations, not the
            // number of ticked rows. For example, two ticked rows whose codes match one
            // configuration each give a count of 2.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y")
                    continue;
                string code = dataTable.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                if (!string.IsNullOrEmpty(code))
                    findagnedConfigurations.AddRange(configurations.Where(dotNetCode => dotNetCode.Code == code));
            }

            if (findagnedConfigurations.Count > 0)
            {
                if(Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, findagnedConfigurations.Count)))
                {
                    DotNetCodeImportExportController.ExportAll(folder, findagnedConfigurations, B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);
                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                }
            }
            else
                Notification.StatusbarWarning(Shared.LRF.Translation.NoConfigurationsSelected);
        }

        /// <summary>
        /// The chosen folder is always stored, but the grid is only rebuilt on the import pane. On
        /// the export pane the grid keeps the rows that OpenForm created. A cancelled dialog
        /// returns an empty result and changes nothing.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string chosenFolder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (!string.IsNullOrEmpty(chosenFolder))
            {
                eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = chosenFolder;
                if (eventForm.PaneLevel == Panelevel.Import)
                    try
                    {
                        List<DotNetCode> configurations = DotNetCodeController.GetDotNotCode();
                        eventForm.Freeze();
                        string[] files = System.IO.Directory.GetFiles(chosenFolder, "*.xml");

                        B1DataTable dataTable = eventForm.DataTables[DataTable.Configurations.Uid];
                        // Clearing the rows first means browsing again replaces the list instead
                        // of appending to it.
                        dataTable.Rows.Clear();

                        // Only XML files that the controller recognises as .NET code get a row.
                        // Each row is appended and then addressed by its new last index.
                        foreach (string file in files.Where(DotNetCodeImportExportController.IsDotNetCode))
                        {
                            dataTable.Rows.Add(1);
                            int r = dataTable.Rows.Count - 1;

                            DotNetCode configuration = DotNetCodeImportExportController.GetXmlData(file);
                            dataTable.SetValue(DataTable.Configurations.Columns.File, r, file);
                            dataTable.SetValue(DataTable.Configurations.Columns.Description, r, configuration.Description);
                            dataTable.SetValue(DataTable.Configurations.Columns.Code, r, configuration.Code);
                            // A file whose code already exists in the database starts unticked,
                            // with "Assign new code" ticked and a remark. Other files start ticked
                            // and keep their own code.
                            if (configurations.Any(x => x.Code == configuration.Code))
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, r, "N");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, r, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.Remarks, r, Shared.LRF.Translation.ConfigurationWithThisCodeAlreadyExist);
                            }
                            else
                            {
                                dataTable.SetValue(DataTable.Configurations.Columns.Include, r, "Y");
                                dataTable.SetValue(DataTable.Configurations.Columns.AssignNewCode, r, "N");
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

        /// <summary>
        /// The export pane gets one row per stored configuration, all ticked. The import pane gets
        /// only its title here, because its rows come from Browse.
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
                    List<DotNetCode> configurations = DotNetCodeController.GetDotNotCode();
                    // All rows are added in one call, so the index r lines up with the enumeration
                    // order of configurations.
                    dataTable.Rows.Add(configurations.Count);
                    int r = 0;
                    foreach (DotNetCode configuration in configurations)
                    {
                        dataTable.SetValue(DataTable.Configurations.Columns.Code, r, configuration.Code);
                        dataTable.SetValue(DataTable.Configurations.Columns.Description, r, configuration.Description);
                        dataTable.SetValue(DataTable.Configurations.Columns.Include, r, "Y");
                        r++;
                    }
                }
                else if (panelevel == Panelevel.Import)
                    form.Title = SboTranslation.Import;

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

                B1GridColumnCheckBox newCode = grid.CheckBoxColumns[DataTable.Configurations.Columns.AssignNewCode];
                newCode.TitleObject.Caption = "Assign new code";
                B1GridColumn code = grid.Columns[DataTable.Configurations.Columns.Code];
                code.TitleObject.Caption = SboTranslation.Code;
                code.Editable = false;
                description.TitleObject.Sortable = true;

                // On the export pane the import-only remarks and new-code columns are hidden. The
                // file path column is hidden on both panes.
                if (panelevel == Panelevel.Export)
                {
                    remarks.Visible = false;
                    newCode.Visible = false;
                    code.Visible = true;
                }

                grid.Columns[DataTable.Configurations.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                // Browse runs in finally after unfreezing, so the folder picker opens as soon as
                // the form is set up, even if the column setup threw.
                form.UnFreeze();
                Browse(form);
            }
        }

        /// <summary>
        /// Item UIDs of the buttons, matched by EventItem and used when DesignForm creates them.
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
        /// UIDs of the grid's data table and its columns. Include and AssignNewCode are
        /// one-character columns that hold "Y" or "N".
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
        /// These pane numbers are used for form.PaneLevel and to attach pane-specific labels and
        /// buttons, so they must match the values OpenForm receives.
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

        /// <summary>
        /// Reuses the form definition saved as XML under FormType when one exists. Otherwise it
        /// builds the form in code and saves it, so later calls take the XML path and skip the
        /// building step.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                form.UserDatasources.Add(Userdatasource.Folder, BoDataType.dt_LONG_TEXT);

                B1StaticText configurations = form.StaticTexts.Add(StaticText.Configurations, SboTranslation.Configurations);

                B1StaticText toFolderExport = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo);
                B1StaticText fromFolderImport = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom);

                // The grid is bound to this data table, so the handlers read and write rows
                // through the table rather than through the grid.
                B1DataTable dataConfiguration = form.DataTables.Add(DataTable.Configurations.Uid);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.Code, BoFieldsType.ft_AlphaNumeric);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.Description, BoFieldsType.ft_AlphaNumeric);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.File, BoFieldsType.ft_Text);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.Remarks, BoFieldsType.ft_AlphaNumeric);
                dataConfiguration.Columns.Add(DataTable.Configurations.Columns.AssignNewCode, BoFieldsType.ft_AlphaNumeric, 1);

                B1Grid configurationsGrid = form.Grids.Add(Grid.Configurations, dataConfiguration, 650, 400, BoMatrixSelect.ms_None);

                B1Button browse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                // Export and Import are OK-style buttons, each bound to its own pane, so only the
                // button for the current mode is visible.
                B1Button export = form.Buttons.AddOk(Button.Export, SboTranslation.Export);
                export.Panelevel(Panelevel.Export);
                B1Button import = form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                import.Panelevel(Panelevel.Import);
                form.Buttons.AddCancel();
                B1Button all = form.Buttons.Add(Button.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);
                // The folder field is bound to the user data source and disabled, so its value
                // only changes through Browse.
                B1EditText folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                folder.Enabled = false;

                // Both labels sit at the same position because they belong to different panes and
                // only one is shown at a time. The folder field, the browse button and the grid
                // are then placed relative to the import label.
                fromFolderImport.Move(5, 5);
                toFolderExport.Move(5, 5);
                folder.PlaceRightTo(fromFolderImport);
                browse.PlaceRightTo(folder, 1);
                configurations.PlaceBelow(fromFolderImport, 5);
                configurationsGrid.PlaceRightTo(configurations);
                all.PlaceLeftTo(Button.None);

                browse.LinkTo(folder);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

    }
}
