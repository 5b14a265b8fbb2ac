/*
 * Provides an SAP Business One form where users manage document template files for one root type
 * at a time, either business partners or items. The form is opened from a menu, built once and
 * cached as XML, and filled from the controller for the root type chosen in the combo box. Adding,
 * removing and marking a default template only change the form's data tables and switch it to
 * update mode. Pressing the update button then removes the queued codes and saves every grid row
 * through the controller, after which the grid is reloaded.
 */
namespace B1DocumentManager.View
{
    using System.Collections.Generic;
    using System.IO;
    using LRF;
    using Model;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using Control = Control.TemplateAdministrationFormController;
    using FolderConfigurationController = Control.FolderConfigurationController;

    /// <summary>
    /// Handles the form's item and menu events and holds the private helpers that build, fill and
    /// save the template grid.
    /// </summary>
    public class TemplateAdministrationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to filter item events to this form and as the key for the cached XML form
        /// definition.
        /// </summary>
        public const string FormType = "BOY_TEMPL";

        private const string TemplateAdminMenuUid = "BOY_95_08";

        public TemplateAdministrationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// The branches are exclusive and are checked in order, so the first match handles the
        /// event. The root type guard must come before the plain combo-select branch.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs before the form type check and receives FormType itself, so it is called for
            // every item event this class gets.
            pVal.DisableGridColumnSelect(FormType, Grid.TemplateGrid);

            if (pVal.FormTypeEx == FormType)
            {
                // Checked before the action, so cancelling it keeps the old root type. Switching
                // would run SetData, which clears the grid and loses unsaved rows.
                if ((pVal.EventType == BoEventTypes.et_COMBO_SELECT) && (pVal.ItemUID == ComboBox.RootType)
                    && pVal.BeforeAction && pVal.IsFormModeUpdate)
                {
                    Notification.StatusbarError(Translation.ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsComboSelect(ComboBox.RootType))
                {
                    // Reloads the grid for the newly chosen root type.
                    SetData(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectFile))
                {
                    var filePath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();

                    // An empty result leaves the path field as it was.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        eventForm.EditTexts[EditText.FilePath].SetDatasourceValue(filePath);
                    }
                }
                else if (pVal.IsItemPressed(Button.AddFile))
                {
                    // A new row is only added from the path already in the field, not directly
                    // from the dialog.
                    AddFileToDataTable(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    // Item "1" is the form's main button, handled here only in update mode.
                    // Returning false cancels the press, so the form stays in update mode after a
                    // failed save.
                    pVal.BubbleEvent = UpdateTemplates(eventForm);

                    if (pVal.BubbleEvent)
                    {
                        // Reloading after a successful save makes codes for newly added rows
                        // appear in the hidden code column.
                        SetData(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Button.SetAsDefault))
                {
                    SetDefaultTemplate(eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveFile))
                {
                    RemoveLine(eventForm);
                }
            }
        }

        /// <summary>
        /// Removes one grid row. A row that was already saved has its code queued in the
        /// CodeToDelete table and is deleted only when the form is saved.
        /// </summary>
        private static void RemoveLine(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.TemplateGrid];

            if (grid.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // Only the first selected row is removed, even if several are selected.
                    int rowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The grid row is mapped to its data table row because the grid's order can
                    // differ from the table's order.
                    int dataTableRowIndex = grid.GetDataTableRowIndex(rowIndex);

                    B1DataTable templates = grid.DataTable;

                    string codeToDelete = templates.GetValueAsString(DataTable.Templates.Columns.Code, dataTableRowIndex);

                    // Rows added by AddFileToDataTable have no code yet, so they are dropped
                    // without being queued.
                    if (!string.IsNullOrEmpty(codeToDelete))
                    {
                        B1DataTable codeToDeleteDataTable = eventForm.DataTables[DataTable.CodeToDelete.Uid];
                        codeToDeleteDataTable.Rows.Add();
                        codeToDeleteDataTable.SetValue(DataTable.CodeToDelete.Columns.Code, codeToDeleteDataTable.Rows.Count - 1, codeToDelete);
                    }

                    templates.Rows.Remove(dataTableRowIndex);

                    // Switching to update mode enables the main button, so the removal can be
                    // saved.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case TemplateAdminMenuUid:
                    // The form opens only after the menu action has run, never before it.
                    if (!pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
            }
        }

        /// <summary>
        /// Leaves exactly one row marked "Y". For example, with three rows and data table row 1
        /// selected, the Default column becomes N, Y, N.
        /// </summary>
        private static void SetDefaultTemplate(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.TemplateGrid];

            if (grid.Rows.SelectedRows.Count > 0)
            {
                int rowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                B1DataTable templates = eventForm.DataTables[DataTable.Templates.Uid];
                int dataTableRowIndex = grid.GetDataTableRowIndex(rowIndex);

                // The loop runs over data table rows, not grid rows, so it compares against the
                // mapped index.
                for (int rowNumber = 0; rowNumber < templates.Rows.Count; rowNumber++)
                {
                    templates.SetValue(DataTable.Templates.Columns.Default, rowNumber, rowNumber == dataTableRowIndex ? "Y" : "N");
                }

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Persists the form's pending changes in two steps: first the queued removals, then every
        /// current grid row. Only the second step decides the return value.
        /// </summary>
        private static bool UpdateTemplates(B1Form eventForm)
        {
            List<string> codeToDelete = new List<string>();
            var codeToDeleteDataTable = eventForm.DataTables[DataTable.CodeToDelete.Uid];

            for (int rowNumber = 0; rowNumber < codeToDeleteDataTable.Rows.Count; rowNumber++)
            {
                var code = codeToDeleteDataTable.GetValueAsString(DataTable.CodeToDelete.Columns.Code, rowNumber);
                // The same code can be queued more than once, so duplicates are skipped before the
                // removal call.
                if (!codeToDelete.Contains(code))
                {
                    codeToDelete.Add(code);
                }
            }

            var remove = Control.RemoveTemplates(codeToDelete);

            // The queue is cleared only on success. After a failure the codes stay queued and are
            // sent again on the next save.
            if (remove.Success)
            {
                codeToDeleteDataTable.Rows.Clear();
            }
            else
            {
                // A failed removal is only reported. The remaining rows are still saved below.
                Notification.MessageBox(
                    string.Format(Translation.CouldNotRemoveTemplates, remove.ErrorMessage));
            }

            List<TemplateConfiguration> templateConfigurations = new List<TemplateConfiguration>();

            var templatesDataTable = eventForm.DataTables[DataTable.Templates.Uid];

            // Every row is saved under the root type selected now. The update-mode guard in
            // EventItem keeps this from changing while edits are pending.
            RootType rootType =
                (RootType)eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;

            for (int rowNumber = 0; rowNumber < templatesDataTable.Rows.Count; rowNumber++)
            {
                string code = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.Code, rowNumber);
                // The Default column stores "Y" or "N", so anything other than "Y" counts as not
                // default.
                bool isDefaultTemplate = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.Default, rowNumber) == "Y";
                string templateName = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.TemplateName, rowNumber);
                string filePath = templatesDataTable.GetValueAsString(DataTable.Templates.Columns.FilePath, rowNumber);

                var templateConfig = new TemplateConfiguration(code, isDefaultTemplate, templateName, filePath, rootType);

                templateConfigurations.Add(templateConfig);
            }

            var result = Control.UpdateTemplates(templateConfigurations);

            if (!result.Success)
            {
                Notification.StatusbarError(result.ErrorMessage);
            }

            return result.Success;
        }

        /// <summary>
        /// Adds a row for the file path typed or chosen in the edit text. The path must be
        /// non-empty and must exist on disk when it is added.
        /// </summary>
        private static void AddFileToDataTable(B1Form eventForm)
        {
            string filePath = eventForm.UserDatasources[UserdataSource.FilePath].ValueAsString;

            if (!string.IsNullOrEmpty(filePath))
            {
                if (File.Exists(filePath))
                {
                    B1DataTable templates = eventForm.DataTables[DataTable.Templates.Uid];
                    templates.Rows.Add();
                    int rowIndex = templates.Rows.Count - 1;
                    // New rows start as not default, with an empty name and an empty code. The
                    // empty code marks them as unsaved.
                    templates.SetValue(DataTable.Templates.Columns.Default, rowIndex, "N");
                    templates.SetValue(DataTable.Templates.Columns.FilePath, rowIndex, filePath);
                    // Clicks the name cell of the new row so the user can type the template name
                    // there.
                    eventForm.Grids[Grid.TemplateGrid].Columns[DataTable.Templates.Columns.TemplateName].Click(rowIndex, false);

                    // Clears the path field so the same file is not added twice by accident.
                    eventForm.EditTexts[EditText.FilePath].SetDatasourceValue(string.Empty);
                    eventForm.SwitchToUpdate();
                }
                else
                {
                    Notification.StatusbarError(string.Format(Translation.FileDoesNotExist, filePath));
                }
            }
            else
            {
                Notification.StatusbarError(Translation.NoFileSelected);
            }
        }

        /// <summary>
        /// Opens the form only when the folder configuration passes validation. Otherwise it only
        /// shows the validation error.
        /// </summary>
        public static void OpenForm()
        {
            FolderConfig folderConfiguration = FolderConfigurationController.GetConfiguration();
            ConfigurationValidationResult validationResult = FolderConfigurationController.IsConfigurationValid(folderConfiguration);

            if (validationResult.Success)
            {
                B1Form form = DesignForm();

                try
                {
                    // The form stays frozen while it is being filled. The finally block unfreezes
                    // it even if a step throws.
                    form.Freeze();

                    FormatGrid(form);

                    // Keys are the numeric RootType values as strings. This lets SetData and
                    // UpdateTemplates read the combo's data source with ValueAsInteger.
                    Dictionary<string, string> rootTypesForComboBox = new Dictionary<string, string>();

                    if (folderConfiguration.BpActive)
                    {
                        rootTypesForComboBox.Add(((int)RootType.BusinessPartner).ToString(),
                            SboTranslation.BusinessPartner);
                    }

                    if (folderConfiguration.ItemsActive)
                    {
                        rootTypesForComboBox.Add(((int)RootType.Items).ToString(),
                            SboTranslation.Items);
                    }

                    B1ComboBox rootTypesComboBox = form.ComboBoxes[ComboBox.RootType];
                    rootTypesComboBox.ExpandType = BoExpandType.et_ValueDescription;
                    rootTypesComboBox.SetValidValues(rootTypesForComboBox);

                    // Selects the first active root type so SetData has a root type to load.
                    rootTypesComboBox.SelectByIndex(0);

                    SetData(form);

                    form.Update();
                    form.EditTexts[EditText.FilePath].Focus();
                }
                finally
                {
                    form.UnFreeze();
                }
            }
            else
            {
                Notification.StatusbarError(validationResult.ErrorMessage);
            }

        }

        /// <summary>
        /// Replaces the template table's contents with the controller's templates for the selected
        /// root type. Any unsaved rows in the grid are discarded.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                RootType rootType =
                    (RootType)eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;
                List<TemplateConfiguration> templateConfigurations = Control.GetTemplates(rootType);

                B1DataTable templates = eventForm.DataTables[DataTable.Templates.Uid];
                templates.Rows.Clear();

                // Adds one row per configuration in a single call. The loop then fills the rows by
                // position, so row n shows configuration n.
                templates.Rows.Add(templateConfigurations.Count);

                for (int rowNumber = 0; rowNumber < templates.Rows.Count; rowNumber++)
                {
                    templates.SetValue(DataTable.Templates.Columns.Default, rowNumber, templateConfigurations[rowNumber].IsDefaultTemplate ? "Y" : "N");
                    templates.SetValue(DataTable.Templates.Columns.TemplateName, rowNumber, templateConfigurations[rowNumber].TemplateName);
                    templates.SetValue(DataTable.Templates.Columns.FilePath, rowNumber, templateConfigurations[rowNumber].FilePath);
                    templates.SetValue(DataTable.Templates.Columns.Code, rowNumber, templateConfigurations[rowNumber].Code);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }

        }

        /// <summary>
        /// Sets the captions and widths of the grid columns. The Default and file path columns are
        /// read-only, so they change only through the buttons and the add-file action.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            B1Grid grid = form.Grids[Grid.TemplateGrid];

            B1GridColumnCheckBox isDefault = grid.CheckBoxColumns[DataTable.Templates.Columns.Default];

            isDefault.TitleObject.Caption = SboTranslation.Default;
            isDefault.Width = 60;
            isDefault.Editable = false;

            B1GridColumnEditText templateName = grid.EditTextColumns[DataTable.Templates.Columns.TemplateName];

            templateName.TitleObject.Caption = SboTranslation.Name;
            templateName.Width = 140;

            B1GridColumnEditText filePath = grid.EditTextColumns[DataTable.Templates.Columns.FilePath];

            filePath.TitleObject.Caption = Translation.FilePath;
            // The file path column takes the width left after the other columns: 60 plus 140 is
            // 200. With the 450-wide grid from DesignForm, it is 250 wide.
            filePath.Width = grid.Width - 200;
            filePath.Editable = false;

            // Invisible column to give a link to actual code of the template when checking / deleting templates
            B1GridColumnEditText code = grid.EditTextColumns[DataTable.Templates.Columns.Code];
            code.Visible = false;
        }

        /// <summary>
        /// Returns the cached form if one exists. Otherwise it builds the data sources, data
        /// tables, grid, buttons and layout in code and saves them as XML, so later openings skip
        /// this branch.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(
                        Translation.TemplateAdministration,
                        FormType,
                        BoFormBorderStyle.fbs_Fixed,
                        600,
                        450,
                        true);

                form.UserDatasources.Add(UserdataSource.FilePath, BoDataType.dt_SHORT_TEXT, 254);
                // Declared as short text but read as an integer. It holds the numeric string keys
                // set in OpenForm.
                form.UserDatasources.Add(UserdataSource.RootType, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable templatesDataTable = form.DataTables.Add(DataTable.Templates.Uid);
                // One character is enough for the "Y"/"N" default flag.
                templatesDataTable.Columns.Add(DataTable.Templates.Columns.Default, BoFieldsType.ft_AlphaNumeric, 1);
                templatesDataTable.Columns.Add(DataTable.Templates.Columns.TemplateName, BoFieldsType.ft_AlphaNumeric, 100);
                templatesDataTable.Columns.Add(DataTable.Templates.Columns.FilePath, BoFieldsType.ft_AlphaNumeric, 254);
                // This has the same length as the CodeToDelete column, so codes copied by
                // RemoveLine fit unchanged.
                templatesDataTable.Columns.Add(DataTable.Templates.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);

                B1DataTable codeToDeleteValues = form.DataTables.Add(DataTable.CodeToDelete.Uid);
                codeToDeleteValues.Columns.Add(DataTable.CodeToDelete.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);

                B1Grid grid = form.Grids.Add(Grid.TemplateGrid, templatesDataTable, 450, 300, BoMatrixSelect.ms_Auto);

                form.Buttons.Add(Button.RemoveFile, Translation.RemoveFile, 95);

                form.Buttons.Add(Button.SetAsDefault, SboTranslation.SetAsDefault, 95);

                B1Button selectFile = form.Buttons.Add(Button.SelectFile, "...", 35);
                B1Button addFile = form.Buttons.Add(Button.AddFile, Translation.AddFile, 55);

                B1StaticText filePath = form.StaticTexts.Add(StaticText.FilePath, Translation.FilePath, 70);
                B1StaticText rootType = form.StaticTexts.Add(StaticText.RootType, Translation.AdministerTemplatesFor, 120);

                B1EditText filePathEdit = form.EditTexts.Add(EditText.FilePath, Translation.FilePath, UserdataSource.FilePath, 250);

                B1ComboBox rootTypeCombo = form.ComboBoxes.Add(ComboBox.RootType, true, UserdataSource.RootType, 100);
                // Changing the root type does not put the form into update mode by itself. Only
                // real edits enable the save button.
                rootTypeCombo.AffectsFormMode = false;

                rootType.Move(5, 5);
                rootTypeCombo.PlaceRightTo(rootType);

                grid.PlaceBelow(rootType);
                grid.PlaceRelatedButtons(10, Button.RemoveFile, Button.SetAsDefault);

                filePath.PlaceBelow(grid, 10);

                // Lays out the label, path field and both file buttons in one row below the grid.
                form.PlaceItems(4, false, 5, 1, StaticText.FilePath, EditText.FilePath, Button.SelectFile, Button.AddFile);

                // Both buttons are moved up two pixels after the row layout, then linked to the
                // path edit text.
                addFile.Top -= 2;
                selectFile.Top -= 2;
                addFile.LinkTo(filePathEdit);
                selectFile.LinkTo(filePathEdit);

                form.AddSupportForHebrewLanguage();

                // Saves the finished layout as XML, which GetFromXml loads on later calls.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item UIDs for the form's buttons. Each UID must be unique among the form's items.
        /// </summary>
        private struct Button
        {
            public const string SelectFile = "BOY_6";
            public const string AddFile = "BOY_7";
            public const string RemoveFile = "BOY_8";
            public const string SetAsDefault = "BOY_9";
        }
        private struct ComboBox
        {
            public const string RootType = "BOY_12";
        }
        private struct DataTable
        {
            /// <summary>
            /// A queue of codes for saved templates removed from the grid. RemoveLine fills it and
            /// UpdateTemplates drains it.
            /// </summary>
            public struct CodeToDelete
            {
                public const string Uid = "BOY_13";

                public struct Columns
                {
                    public const string Code = "BOY_13a";
                }
            }

            /// <summary>
            /// The data table behind the template grid. The hidden code column links each row to
            /// its saved template.
            /// </summary>
            public struct Templates
            {
                public const string Uid = "BOY_3";
                public struct Columns
                {
                    public const string Default = "BOY_3a";
                    public const string TemplateName = "BOY_3b";
                    public const string FilePath = "BOY_3c";
                    public const string Code = "BOY_3d";
                }
            }
        }
        private struct EditText
        {
            public const string FilePath = "BOY_1";
        }
        private struct Grid
        {
            public const string TemplateGrid = "BOY_2";
        }
        private struct StaticText
        {
            public const string FilePath = "BOY_4";
            public const string RootType = "BOY_5";
        }
        /// <summary>
        /// Data sources bound to the path edit text and the root type combo. They are read with
        /// ValueAsString and ValueAsInteger.
        /// </summary>
        private struct UserdataSource
        {
            public const string FilePath = "BOY_10";
            public const string RootType = "BOY_11";
        }
    }
}
