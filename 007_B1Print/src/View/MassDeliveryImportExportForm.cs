/*
 * One dialog with two panes moves mass delivery configurations to and from XML files: pane 1
 * imports and pane 2 exports. OpenForm sets the pane, fills the grid with the existing
 * configurations when exporting, and then calls Browse, so the folder picker opens as soon as the
 * form is shown. The chosen folder is kept in a user datasource bound to a disabled edit text. On
 * the import pane, Browse also refills the grid from the folder's XML files. Import reads the
 * hidden File column of ticked rows, while Export matches the hidden Code column against a freshly
 * fetched configuration list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using B1Print.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public partial class MassDeliveryImportExportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to create the form, to reload its saved layout, and to limit EventItem's dispatch
        /// to this dialog.
        /// </summary>
        public const string FormType = "BOY_85_MIEF";

        public MassDeliveryImportExportForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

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

        /// <summary>
        /// Collects the paths of rows whose Include value is exactly Y and whose File cell is not
        /// empty. It asks for confirmation, quoting the file count, and passes the paths to
        /// ImportAll as an array. Declining the prompt leaves the form open with nothing imported.
        /// The status message, the closing and the feedback counter follow only once ImportAll
        /// returns without throwing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
            List<string> xmlFiles = new List<string>();

            //Load the selected files into a list
            for (int i = 0; i < dtConfigurations.Rows.Count; i++)
            {
                if (dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) != "Y") continue;

                string fileName = dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.File, i);
                if (string.IsNullOrEmpty(fileName)) continue;
                
                xmlFiles.Add(fileName);
            }

            //Import from an array of xml files
            if (xmlFiles.Count > 0)
            {
                if (Notification.Prompt(string.Format(Translation.ImportSelectedConfigurations, xmlFiles.Count)))
                {
                    Control.ImportExport.MassDeliveryImportExportController.ImportAll(xmlFiles.ToArray());
                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                    eventForm.Close();

                    // The counter grows by one per confirmed import run, not per file.
                    Module.Feedback.NumberOfMultipleMassDeliveryImports++;
                }
            }

            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// A folder must be in the datasource first. Then, for each ticked row with a code, every
        /// configuration in the list with an equal Code is added. The prompt's count is therefore
        /// the number of configurations matched, not rows ticked. A ticked row whose code is absent
        /// from the list adds nothing, and if nothing matches at all the warning replaces the
        /// prompt.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            string path = eventForm.UserDatasources[UserDatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(path))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }

            B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
            IEnumerable<Model.MassDelivery> configurations = Control.MassDeliveryController.GetConfigurationsList();

            List<Model.MassDelivery> selectedMassDeliveryConfigurations = new List<Model.MassDelivery>();

            for (int i = 0; i < dtConfigurations.Rows.Count; i++)
                if (dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Include, i) == "Y")
                {
                    string code = dtConfigurations.GetValueAsString(DataTable.Configurations.Columns.Code, i);
                    if (!string.IsNullOrEmpty(code))
                        selectedMassDeliveryConfigurations.AddRange(configurations.Where(searchCustomization => searchCustomization.Code == code));
                }

            if (selectedMassDeliveryConfigurations.Count > 0)
            {
                if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, selectedMassDeliveryConfigurations.Count)))
                {
                    Control.ImportExport.MassDeliveryImportExportController.ExportAll(path, selectedMassDeliveryConfigurations);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                    eventForm.Close();
                    Module.Feedback.NumberOfMultipleMassDeliveryExports++;
                }
            }

            else
            {
                Notification.StatusbarWarning(Translation.NoConfigurationsSelected);
            }
        }

        /// <summary>
        /// A cancelled or empty choice returns without touching the stored folder. The path is
        /// stored on both panes, but only the import pane rebuilds the grid. Rows are cleared, and
        /// one row is added for each *.xml file that IsMassDeliveryXml accepts, with its path in
        /// the hidden File column and its name from GetXmlData. Include is not set here, so a file
        /// is imported only after its row is ticked by hand or by All.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string path = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            if (string.IsNullOrEmpty(path)) return;

            eventForm.UserDatasources[UserDatasource.Folder].ValueAsString = path;

            if (eventForm.PaneLevel == Panelevel.Import)
            {
                try
                {
                    eventForm.Freeze();
                    // Directory.GetFiles without a SearchOption looks only in the folder itself,
                    // not in subfolders. If it throws, the finally block still unfreezes the form.
                    string[] files = Directory.GetFiles(path, "*.xml");

                    B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];
                    dtConfigurations.Rows.Clear();

                    //Load first check valid mass delivery xml files into the grid
                    foreach (string file in files.Where(Control.ImportExport.MassDeliveryImportExportController.IsMassDeliveryXml))
                    {
                        dtConfigurations.Rows.Add(1);
                        // Rows.Add(1) appends a single row, so the new row's index is the count
                        // minus one.
                        int rowIndex = dtConfigurations.Rows.Count - 1;

                        //Now get the configuration data from xml
                        Model.MassDelivery massDelivery = Control.ImportExport.MassDeliveryImportExportController.GetXmlData(file);

                        dtConfigurations.SetValue(DataTable.Configurations.Columns.File, rowIndex, file);
                        dtConfigurations.SetValue(DataTable.Configurations.Columns.Name, rowIndex, massDelivery.Name);
                    }

                    eventForm.Grids["BOY_5"].AutoResizeColumns();
                }

                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Overwrites the Include cell of every row with Y or N. The finally block unfreezes the
        /// form even if a cell update throws.
        /// </summary>
        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];

                //Check or uncheck all rows for choosen
                for (int i = 0; i < dtConfigurations.Rows.Count; i++)
                    dtConfigurations.SetValue(DataTable.Configurations.Columns.Include, i, include ? "Y" : "N");
            }

            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// panelevel selects the visible pane and the title. On export, all rows are allocated at
        /// once and then filled by index with Code, Name and Include Y, so every configuration
        /// starts selected. On import, the grid stays empty until Browse fills it.
        /// </summary>
        public static void OpenForm(int panelevel)
        {
            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();
                eventForm.PaneLevel = panelevel;

                B1DataTable dtConfigurations = eventForm.DataTables[DataTable.Configurations.Uid];

                // If we are exporting
                if (panelevel == Panelevel.Export)
                {
                    eventForm.Title = SboTranslation.Export;

                    List<Model.MassDelivery> massDeliveryConfigurations = Control.MassDeliveryController.GetConfigurationsList().ToList();

                    dtConfigurations.Rows.Add(massDeliveryConfigurations.Count);

                    for (int i = 0; i < massDeliveryConfigurations.Count; i++)
                    {
                        Model.MassDelivery massDelivery = massDeliveryConfigurations[i];
                        dtConfigurations.SetValue("BOY_6b", i, massDelivery.Code);
                        dtConfigurations.SetValue("BOY_6c", i, massDelivery.Name);
                        dtConfigurations.SetValue("BOY_6a", i, "Y");
                    }
                }
                // If we are importing
                else if (panelevel == Panelevel.Import)
                {
                    eventForm.Title = SboTranslation.Import;
                }

                // This column setup applies to both panes. Name and Remarks are read-only and
                // sortable, so Include is the only column the user can edit. Code and File are
                // hidden on both panes, and Remarks is also hidden when exporting.
                B1Grid grid = eventForm.Grids["BOY_5"];

                B1GridColumnCheckBox cbInclude = grid.CheckBoxColumns["BOY_6a"];
                cbInclude.TitleObject.Caption = SboTranslation.Include;

                B1GridColumnEditText colName = grid.EditTextColumns["BOY_6c"];
                colName.Editable = false;
                colName.TitleObject.Caption = SboTranslation.Name;
                colName.TitleObject.Sortable = true;

                B1GridColumnEditText colRemarks = grid.EditTextColumns["BOY_6e"];
                colRemarks.Editable = false;
                colRemarks.TitleObject.Caption = SboTranslation.Remarks;
                colRemarks.TitleObject.Sortable = true;
                colRemarks.ForeColorEx = Color.Red;

                if (panelevel == Panelevel.Export)
                    grid.Columns["BOY_6e"].Visible = false;

                grid.Columns["BOY_6b"].Visible = false;
                grid.Columns["BOY_6d"].Visible = false;
                grid.AutoResizeColumns();
            }

            finally
            {
                eventForm.UnFreeze();
                // Browse runs after UnFreeze, so the filled form is visible while the folder
                // dialog is open. Because it sits in finally, it runs even if the setup above
                // throws.
                Browse(eventForm);
            }
        }

        /// <summary>
        /// Reuses the layout saved under FormType when one exists; otherwise it builds the form
        /// once and saves it. Both folder labels sit at 5,5 but belong to different panes, so only
        /// one shows at a time. The edit text, the Browse button and the Configurations label are
        /// placed relative to the import label.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                // Holds the chosen folder path, up to 254 characters. The folder edit text is
                // bound to it and disabled, so the user can set the path only through Browse.
                form.UserDatasources.Add("BOY_14", BoDataType.dt_SHORT_TEXT, 254);

                //Static texts and text boxes
                B1StaticText stConfigurations = form.StaticTexts.Add(StaticText.ConfigurationToWorkWith, SboTranslation.Configurations, 100);

                B1StaticText stFolderExport = form.StaticTexts.AddToPane(Panelevel.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText stFolderImport = form.StaticTexts.AddToPane(Panelevel.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                //Grid for displaying all possible configurations and their details
                B1DataTable dtConfigurations = form.DataTables.Add(DataTable.Configurations.Uid);
                dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dtConfigurations.Columns.Add(DataTable.Configurations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                dtConfigurations.Columns.Add("BOY_6b", BoFieldsType.ft_AlphaNumeric, 8);
                dtConfigurations.Columns.Add("BOY_6d", BoFieldsType.ft_Text, 254);
                dtConfigurations.Columns.Add("BOY_6e", BoFieldsType.ft_AlphaNumeric, 254);
                B1Grid configurations = form.Grids.Add("BOY_5", dtConfigurations, 650, 400, BoMatrixSelect.ms_None);

                B1Button btnBrowse = form.Buttons.Add("BOY_13", "...", 20, 14);

                //Export and import buttons
                B1Button btnExport = form.Buttons.AddOk("BOY_12", SboTranslation.Export);
                // Export and Import are each added as an OK button and bound to their own pane, so
                // only the one matching the form's PaneLevel is shown.
                btnExport.Panelevel(Panelevel.Export);
                B1Button btnImport = form.Buttons.AddOk("BOY_11", SboTranslation.Import);
                btnImport.Panelevel(Panelevel.Import);

                //Buttons
                form.Buttons.AddCancel();
                B1Button btnAll = form.Buttons.Add(Button.All, SboTranslation.All);
                B1Button btnNone = form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText etFolderPath = form.EditTexts.Add("BOY_4", SboTranslation.Folder, UserDatasource.Folder, 610);
                etFolderPath.Enabled = false;

                stFolderImport.Move(5, 5);
                stFolderExport.Move(5, 5);
                etFolderPath.PlaceRightTo(stFolderImport);
                btnBrowse.PlaceRightTo(etFolderPath, 1);
                stConfigurations.PlaceBelow(stFolderImport, 5);
                configurations.PlaceRightTo(stConfigurations);
                btnAll.PlaceLeftTo(Button.None);
                btnBrowse.LinkTo(etFolderPath);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
    }
}
