/*
 * Builds and drives a fixed-size form that moves user group configurations between the system and
 * XML files in a folder. OpenForm gets the layout from DesignForm, sets the pane from the chosen
 * method, fills the grid for Export and then calls Browse. The grid's data table is the shared
 * state: Browse fills it from the folder for Import, the All and None buttons tick or untick its
 * Include column, and the Import or Export button hands the ticked rows to ImportExportController.
 * The chosen folder is kept in a user data source that Export reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;

namespace Shared.View
{
    /// <summary>
    /// Form that lists user groups for export to XML files in a folder, or lists user group XML
    /// files in a folder for import. The method picks the pane: Import is 1, Export is 2.
    /// </summary>
    public class ImportExportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_B1UP_UGIE";

        /// <summary>
        /// These numbers are used directly as pane levels for PaneLevel, AddToPane and Panelevel,
        /// so changing them moves items to other panes.
        /// </summary>
        public enum ImportExportFormMethod
        {
            Import = 1,
            Export = 2
        }

        public ImportExportForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event. The buttons below are handled only for
            // this form type, and at most one branch runs per event.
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

        /// <summary>
        /// Imports the ticked rows; keys are file paths, values say whether the group gets a new
        /// code.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.UserGroups.Uid];
            var selectedFiles = new Dictionary<string, bool>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string file = dataTable.GetValueAsString(DataTable.UserGroups.Columns.File, i);
                // A row counts only when it is ticked and holds a file path, and Export-pane rows
                // have no path. Paths come from one folder listing in Browse, so each is a
                // distinct dictionary key.
                if (dataTable.GetValueAsString(DataTable.UserGroups.Columns.Include, i) == "Y" && !string.IsNullOrEmpty(file))
                    selectedFiles.Add(file, dataTable.GetValueAsString(DataTable.UserGroups.Columns.AssignNewCode, i) == "Y");
            }
            // If nothing is ticked, the user gets a warning and the form stays open.
            if (selectedFiles.Count == 0)
            {
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
                return;
            }
            // Declining the prompt leaves the form and its ticks as they are. The form closes only
            // after ImportAll returns.
            if (Notification.Prompt(string.Format(SboTranslation.ImportSelectedXConfigurations, selectedFiles.Count)))
            {
                ImportExportController.ImportAll(selectedFiles);
                Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                eventForm.Close();
            }
        }

        private static void Export(B1Form eventForm)
        {
            // The folder field is disabled, so a folder can be set only by Browse.
            string folder = eventForm.UserDatasources[Userdatasource.Folder].ValueAsString;
            if (string.IsNullOrEmpty(folder))
            {
                Notification.StatusbarError(SboTranslation.NoFolderSelected);
                return;
            }
            B1DataTable dataTable = eventForm.DataTables[DataTable.UserGroups.Uid];
            var codes = new List<string>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.UserGroups.Columns.Include, i) == "Y")
                    codes.Add(dataTable.GetValueAsString(DataTable.UserGroups.Columns.Code, i));
            }
            // Ticked codes are matched against the user groups as read now, so a ticked code with
            // no current group is dropped and the prompt counts only matched groups. For example,
            // three ticked codes with one group deleted in the meantime gives 2.
            List<UserGroup> userGroups = UserGroupController.GetUserGroups().Where(userGroup => codes.Contains(userGroup.Code)).ToList();
            if (userGroups.Count == 0)
            {
                Notification.StatusbarWarning(LRF.Translation.NoConfigurationsSelected);
                return;
            }
            if (Notification.Prompt(string.Format(SboTranslation.ExportSelectedXConfigurations, userGroups.Count)))
            {
                ImportExportController.ExportAll(folder, userGroups);
                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                eventForm.Close();
            }
        }

        private static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                // Freezing stops the form from redrawing for every row. The finally block
                // unfreezes it even if a SetValue throws.
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[DataTable.UserGroups.Uid];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                    dataTable.SetValue(DataTable.UserGroups.Columns.Include, i, include ? "Y" : "N");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Lets the user choose a folder; on the Import pane the grid is filled with the user group
        /// files found there. A file whose code already exists starts unticked with "assign new
        /// code" set.
        /// </summary>
        private static void Browse(B1Form eventForm)
        {
            string folder = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
            // An empty result, as when the dialog is cancelled, leaves the folder and the grid
            // unchanged.
            if (string.IsNullOrEmpty(folder))
                return;
            // The folder is stored on both panes, but only the Import pane lists its files.
            eventForm.UserDatasources[Userdatasource.Folder].ValueAsString = folder;
            if (eventForm.PaneLevel != (int)ImportExportFormMethod.Import)
                return;
            try
            {
                // Existing groups are read once before the loop and then compared by code for
                // every file.
                List<UserGroup> userGroups = UserGroupController.GetUserGroups();
                eventForm.Freeze();
                B1DataTable dataTable = eventForm.DataTables[DataTable.UserGroups.Uid];
                // Clearing first makes each Browse replace the list rather than add to it.
                dataTable.Rows.Clear();
                // Only .xml files that IsUsergroupConfiguration accepts are listed. Other XML
                // files in the folder are skipped.
                foreach (string file in Directory.GetFiles(folder, "*.xml").Where(ImportExportController.IsUsergroupConfiguration))
                {
                    dataTable.Rows.Add();
                    // The row just added is the last one, at index Count - 1.
                    int row = dataTable.Rows.Count - 1;
                    UserGroup userGroup = ImportExportController.GetXmlData(file);
                    bool exists = userGroups.Any(x => x.Code == userGroup.Code);
                    dataTable.SetValue(DataTable.UserGroups.Columns.File, row, file);
                    dataTable.SetValue(DataTable.UserGroups.Columns.Code, row, userGroup.Code);
                    dataTable.SetValue(DataTable.UserGroups.Columns.Name, row, userGroup.Name);
                    // For example, a file whose code matches an existing group gets Include N,
                    // AssignNewCode Y and the remark. A file with a new code gets Include Y,
                    // AssignNewCode N and no remark.
                    dataTable.SetValue(DataTable.UserGroups.Columns.Include, row, exists ? "N" : "Y");
                    dataTable.SetValue(DataTable.UserGroups.Columns.AssignNewCode, row, exists ? "Y" : "N");
                    if (exists)
                        dataTable.SetValue(DataTable.UserGroups.Columns.Remarks, row, LRF.Translation.ConfigurationWithThisCodeAlreadyExist);
                }
                eventForm.Grids[Grid.UserGroups].AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the form on the pane of the method. On Export the grid lists every user group,
        /// all ticked. The folder dialog follows.
        /// </summary>
        public static void OpenForm(ImportExportFormMethod method)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                // Setting the pane shows only the items bound to that pane, such as the matching
                // folder label and OK button.
                form.PaneLevel = (int)method;
                form.Title = method == ImportExportFormMethod.Export ? SboTranslation.Export : SboTranslation.Import;
                B1DataTable dataTable = form.DataTables[DataTable.UserGroups.Uid];
                dataTable.Rows.Clear();
                // Import starts with an empty grid for Browse to fill, while Export lists every
                // user group at once, all ticked.
                if (method == ImportExportFormMethod.Export)
                {
                    List<UserGroup> userGroups = UserGroupController.GetUserGroups();
                    // All rows are added in one call and then filled by index.
                    dataTable.Rows.Add(userGroups.Count);
                    for (int row = 0; row < userGroups.Count; row++)
                    {
                        dataTable.SetValue(DataTable.UserGroups.Columns.Code, row, userGroups[row].Code);
                        dataTable.SetValue(DataTable.UserGroups.Columns.Name, row, userGroups[row].Name);
                        dataTable.SetValue(DataTable.UserGroups.Columns.Include, row, "Y");
                    }
                }

                B1Grid grid = form.Grids[Grid.UserGroups];
                grid.CheckBoxColumns[DataTable.UserGroups.Columns.Include].TitleObject.Caption = SboTranslation.Include;
                B1GridColumn code = grid.Columns[DataTable.UserGroups.Columns.Code];
                code.TitleObject.Caption = SboTranslation.Code;
                code.Editable = false;
                B1GridColumn name = grid.Columns[DataTable.UserGroups.Columns.Name];
                name.TitleObject.Caption = SboTranslation.Name;
                name.Editable = false;
                B1GridColumnEditText remarks = grid.EditTextColumns[DataTable.UserGroups.Columns.Remarks];
                remarks.TitleObject.Caption = SboTranslation.Remarks;
                remarks.Editable = false;
                // Only Browse on the Import pane writes remarks and assign-new-code values, so
                // these columns are shown only there.
                remarks.Visible = method == ImportExportFormMethod.Import;
                B1GridColumnCheckBox assignNewCode = grid.CheckBoxColumns[DataTable.UserGroups.Columns.AssignNewCode];
                assignNewCode.TitleObject.Caption = "Assign new code";
                assignNewCode.Visible = method == ImportExportFormMethod.Import;
                // The file path stays in the data table for Import to read, but it is not shown.
                grid.Columns[DataTable.UserGroups.Columns.File].Visible = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
                // Because this call sits in finally, the folder dialog opens after UnFreeze even
                // if the grid setup throws.
                Browse(form);
            }
        }

        /// <summary>
        /// Returns the saved layout for this form type if there is one; otherwise builds the form
        /// once and saves it.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            // Null means that no layout has been saved for this form type yet.
            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                form.UserDatasources.Add(Userdatasource.Folder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText userGroups = form.StaticTexts.Add(StaticText.UserGroups, LRF.Translation.Usergroups, 100);
                B1StaticText folderToExportTo = form.StaticTexts.AddToPane((int)ImportExportFormMethod.Export, StaticText.FolderToExportTo, SboTranslation.FolderToExportTo, 100);
                B1StaticText folderToImportFrom = form.StaticTexts.AddToPane((int)ImportExportFormMethod.Import, StaticText.FolderToImportFrom, SboTranslation.FolderToImportFrom, 100);

                B1DataTable dataTable = form.DataTables.Add(DataTable.UserGroups.Uid);
                // Include and AssignNewCode hold a single "Y" or "N", the values the handlers
                // compare against.
                dataTable.Columns.Add(DataTable.UserGroups.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.UserGroups.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.UserGroups.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.UserGroups.Columns.File, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.UserGroups.Columns.Remarks, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.UserGroups.Columns.AssignNewCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                B1Grid grid = form.Grids.Add(Grid.UserGroups, dataTable, 650, 400);

                B1Button browse = form.Buttons.Add(Button.Browse, "...", 20, 14);
                // Export and Import are both OK-style buttons, but each is bound to its own pane,
                // so only the one for the current method shows.
                B1Button export = form.Buttons.AddOk(Button.Export, SboTranslation.Export);
                export.Panelevel((int)ImportExportFormMethod.Export);
                B1Button import = form.Buttons.AddOk(Button.Import, SboTranslation.Import);
                import.Panelevel((int)ImportExportFormMethod.Import);
                form.Buttons.AddCancel();
                B1Button all = form.Buttons.Add(Button.All, SboTranslation.All);
                form.Buttons.AddBottomRight(Button.None, SboTranslation.None);

                B1EditText folder = form.EditTexts.Add(EditText.Folder, SboTranslation.Folder, Userdatasource.Folder, 610);
                // Disabled so that the folder can be set only through the browse button.
                folder.Enabled = false;

                folderToImportFrom.Move(5, 5);
                // Both folder labels are moved to the same spot on their own panes, so the folder
                // field placed beside the import label lines up with either.
                folderToExportTo.Move(5, 5);
                folder.PlaceRightTo(folderToImportFrom);
                browse.PlaceRightTo(folder, 1);
                userGroups.PlaceBelow(folderToImportFrom, 5);
                grid.PlaceRightTo(userGroups);
                // The All button sits to the left of None, which was placed at the bottom right.
                all.PlaceLeftTo(Button.None);
                browse.LinkTo(folder);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// These are the item UIDs that DesignForm creates and EventItem matches, and the two must
        /// stay in step.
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
        /// Data table and column UIDs shared by DesignForm, OpenForm, Browse and the button
        /// handlers.
        /// </summary>
        private struct DataTable
        {
            public struct UserGroups
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Name = "BOY_6c";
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
            public const string UserGroups = "BOY_5";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string UserGroups = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string Folder = "BOY_14";
        }
    }
}
