/*
 * Runs a SAP Business One add-on form for editing keyword definitions for one root type at a time:
 * business partners or items. OpenForm checks the folder configuration, gets the form from
 * DesignForm, offers only the active root types in the combo, and loads rows through SetData.
 * Event handlers send root-type changes, the OK/Update button, grid type changes and right-click
 * deletion to KeywordController, then call SetData so the grid shows the stored state again.
 * Deletion from the context menu needs a right-click first: that step stores the row's code in a
 * user data source, and the menu handler reads it back from there.
 */
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    public class KeywordForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used both to create the form and to check that incoming item and right-click
        /// events belong to it.
        /// </summary>
        public const string FormType = "BOY_95_KEYS";

        public KeywordForm(AddonData addonData) : base(addonData)
        { }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Both menus are handled before the action. BOY_95_02 opens the form, and BOY_95_04 is
            // the delete entry that AddRightClickMenuEntries adds to the Edit menu.
            if (pVal.BeforeAction)
            {
                if (pVal.MenuUID == "BOY_95_02")
                {
                    OpenForm();
                }
                if (pVal.MenuUID == "BOY_95_04")
                {
                    DeleteKeywordConfiguration(eventForm);
                    // The grid reloads even when the prompt is declined, so any unsaved edits in
                    // the grid are replaced by stored data.
                    SetData(eventForm);
                }
            }
        }

        /// <summary>
        /// Does nothing but show a status bar error when the folder configuration fails validation.
        /// </summary>
        public static void OpenForm()
        {
            var configuration = FolderConfigurationController.GetConfiguration();
            var validationResult = FolderConfigurationController.IsConfigurationValid(configuration);

            if (validationResult.Success)
            {
                var form = DesignForm();

                try
                {
                    // The freeze is paired with UnFreeze in finally, so the form is released even
                    // if setup throws.
                    form.Freeze();
                    form.AddEnviromentInformationToTitle();
                    FormatGrid(form);

                    // Keys are the integer RootType values as strings. When both flags are set,
                    // business partners are added first and so become the default selection.
                    var comboDataSource = new Dictionary<string, string>();

                    if (configuration.BpActive)
                    {
                        comboDataSource.Add(((int) Model.RootType.BusinessPartner).ToString(), SboTranslation.BusinessPartner);
                    }

                    if (configuration.ItemsActive)
                    {
                        comboDataSource.Add(((int) Model.RootType.Items).ToString(), SboTranslation.Items);
                    }

                    var comboBox = form.ComboBoxes[ComboBox.RootType];
                    comboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                    comboBox.SetValidValues(comboDataSource);
                    // The combo is bound to UserdataSource.RootType in DesignForm, so this
                    // selection sets the value that SetData reads next.
                    comboBox.SelectByIndex(0);
                    
                    SetData(form);
                    form.Update();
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

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grid.KeywordsGrid, "RowsHeader");

            if (pVal.FormTypeEx == FormType)
            {
                // Blocks switching root type while there are unsaved edits, because SetData would
                // replace the edited rows with those of the new type.
                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == ComboBox.RootType && pVal.BeforeAction && pVal.IsFormModeUpdate)
                {
                    Notification.MessageBox(Translation.ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode);
                    pVal.BubbleEvent = false;
                    return;
                }

                // Any other root-type selection reloads the grid for the type just chosen.
                if (pVal.IsComboSelect(ComboBox.RootType))
                {
                    SetData(eventForm);
                    return;
                }

                // Item "1" is the form's OK/Update button. In update mode the save result decides
                // whether the event continues, so a failed validation keeps the form in update
                // mode with the user's edits.
                if (pVal.IsItemPressed("1", EventState.BeforeAction) && pVal.IsFormModeUpdate)
                {
                    pVal.BubbleEvent = UpdateKeywords(eventForm);

                    if (pVal.BubbleEvent)
                    {
                        SetData(eventForm);
                        return;
                    }
                }
                else if (pVal.IsComboSelect(Grid.KeywordsGrid, DataTable.Columns.KeywordType))
                {
                    var dataTable = eventForm.DataTables[DataTable.Uid];
                    // The grid row is mapped to its data table index before values are read.
                    var index = eventForm.Grids[Grid.KeywordsGrid].GetDataTableRowIndex(pVal.Row);
                    var keywordType = dataTable.GetValueAsString(DataTable.Columns.KeywordType, index);

                    if (string.IsNullOrEmpty(keywordType))
                    {
                        ClearRow(dataTable, index);
                    }
                }
            }
        }

        /// <summary>
        /// Resets Favorite to "N" instead of empty, matching the Y/N values that SetData writes and
        /// UpdateKeywords reads.
        /// </summary>
        private static void ClearRow(B1DataTable dataTable, int index)
        {
            dataTable.SetValue(DataTable.Columns.Keyword, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.Description, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.DefaultValue, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.ValidValues, index, string.Empty);
            dataTable.SetValue(DataTable.Columns.Favorite, index, "N");

            var code = dataTable.GetValueAsString(DataTable.Columns.Code, index);

            // Rows that were never saved have no code, so nothing is deleted for them.
            if (! string.IsNullOrEmpty(code))
            {
                KeywordController.DeleteKeyword(code);
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // The delete entry is offered only in OK mode, with no pending edits, and only for a
            // real row. Row -1 is skipped.
            if (eventForm.TypeEx == FormType && pVal.ItemUid == Grid.KeywordsGrid && eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE && pVal.Row != -1)
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        /// <summary>
        /// Reads the code that AddRightClickMenuEntries stored. The keyword is removed only after
        /// the user confirms and only when a code is present.
        /// </summary>
        private static void DeleteKeywordConfiguration(B1Form eventForm)
        {
            var prompt = Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisKeyword);

            if (prompt)
            {
                var code = eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted].ValueAsString;

                if (! string.IsNullOrEmpty(code))
                {
                    KeywordController.DeleteKeyword(code);
                }
            }
        }

        /// <summary>
        /// In the before-action pass, the row's code is stored and the Edit menu entry is added,
        /// but only for rows that hold a saved keyword. In the after-action pass, the entry is
        /// removed and the stored code is cleared.
        /// </summary>
        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (pVal.BeforeAction)
            {
                var index = eventForm.Grids[Grid.KeywordsGrid].GetDataTableRowIndex(pVal.Row);
                var dataTable = eventForm.DataTables[DataTable.Uid];
                var code = dataTable.GetValueAsString(DataTable.Columns.Code, index);

                if (! string.IsNullOrEmpty(code))
                {
                    eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted].ValueAsString = code;
                    B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_95_04", Translation.DeleteKeyword);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_95_04");
                eventForm.UserDatasources[UserdataSource.KeywordCodeToBeDeleted].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Turns every row that has a keyword type into a KeywordConfiguration for the selected
        /// root type. Rows with no type, such as the blank padding rows from SetData, are skipped.
        /// The validated list from the controller is saved, and failures are shown in a message
        /// box. Returns whether validation succeeded.
        /// </summary>
        private static bool UpdateKeywords(B1Form eventForm)
        {
            var keywords = new List<KeywordConfiguration>();
            var dataTable = eventForm.DataTables[DataTable.Uid];
            var rootType = (RootType) eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;

            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                var keywordType = dataTable.GetValueAsString(DataTable.Columns.KeywordType, i);

                if (! string.IsNullOrEmpty(keywordType))
                {
                    var code = dataTable.GetValueAsString(DataTable.Columns.Code, i);
                    var keyword = dataTable.GetValueAsString(DataTable.Columns.Keyword, i);
                    var defaultValue = dataTable.GetValueAsString(DataTable.Columns.DefaultValue, i);
                    var description = dataTable.GetValueAsString(DataTable.Columns.Description, i);
                    var validValues = dataTable.GetValueAsString(DataTable.Columns.ValidValues, i);
                    // The check box column stores "Y" or "N". Any other value counts as not a
                    // favorite.
                    var favorite = dataTable.GetValueAsString(DataTable.Columns.Favorite, i) == "Y";
                    var type = (KeywordType) dataTable.GetValueAsInteger(DataTable.Columns.KeywordType, i);

                    var keywordConfiguration = new KeywordConfiguration(keyword, description, type, defaultValue, validValues, code, rootType, favorite);
                    
                    keywords.Add(keywordConfiguration);
                }
            }

            var validationResult = KeywordController.Validate(keywords);

            if (validationResult.Success)
            {
                // Saves validationResult.Keywords, the list the controller returns, rather than
                // the local list.
                KeywordController.UpdateKeywordConfigurations(validationResult.Keywords);
            }
            else
            {
                Notification.MessageBox(validationResult.ErrorMessage);
            }

            return validationResult.Success;
        }

        /// <summary>
        /// Rebuilds the data table from the controller for the root type in the user data source.
        /// It clears all rows, adds ten, and fills them from the top. For example, three stored
        /// keywords fill rows 0 to 2 and leave rows 3 to 9 blank for new entries.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var rootType = eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;
                var keywords = KeywordController.GetKeywords((RootType)rootType, true);
                var dataTable = eventForm.DataTables[DataTable.Uid];

                dataTable.Rows.Clear();
                dataTable.Rows.Add(10);

                for (var i = 0; i < keywords.Count; i++)
                {
                    dataTable.SetValue(DataTable.Columns.Code, i, keywords[i].Code);
                    dataTable.SetValue(DataTable.Columns.DefaultValue, i, keywords[i].DefaultValue);
                    dataTable.SetValue(DataTable.Columns.Description, i, keywords[i].Description);
                    dataTable.SetValue(DataTable.Columns.Keyword, i, keywords[i].Keyword);
                    dataTable.SetValue(DataTable.Columns.KeywordType, i, (int)keywords[i].Type);
                    dataTable.SetValue(DataTable.Columns.Favorite, i, keywords[i].Favorite ? "Y" : "N");
                    dataTable.SetValue(DataTable.Columns.ValidValues, i, keywords[i].ValidValues);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets column captions, fills the keyword-type combo with the controller's valid types,
        /// and hides Code. Code stays in the table because UpdateKeywords, ClearRow and the
        /// right-click handler use it to identify stored keywords.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                var grid = form.Grids[Grid.KeywordsGrid];
                var keyword = grid.EditTextColumns[DataTable.Columns.Keyword];
                keyword.TitleObject.Caption = Translation.Keyword;

                var description = grid.EditTextColumns[DataTable.Columns.Description];
                description.TitleObject.Caption = SboTranslation.Description;

                var keywordType = grid.ComboBoxColumns[DataTable.Columns.KeywordType];
                keywordType.TitleObject.Caption = Translation.KeywordType;
                keywordType.SetValidValues(KeywordController.GetValidKeywordTypes());
                keywordType.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;

                var defaultValue = grid.EditTextColumns[DataTable.Columns.DefaultValue];
                defaultValue.TitleObject.Caption = Translation.DefaultValue;

                var validValues = grid.EditTextColumns[DataTable.Columns.ValidValues];
                validValues.TitleObject.Caption = SboTranslation.ValidValues;

                var code = grid.EditTextColumns[DataTable.Columns.Code];
                code.Visible = false;

                var favorite = grid.CheckBoxColumns[DataTable.Columns.Favorite];
                favorite.TitleObject.Caption = Translation.Favorite;

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a form returned by GetFromXml. Only when that returns null is the form built
            // here and saved to XML.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.AdministerKeywords, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Floating, 730, 300, true);
                // RootType holds the combo value. KeywordCodeToBeDeleted carries a row's code from
                // the right-click to the delete menu handler.
                form.UserDatasources.Add(UserdataSource.RootType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(UserdataSource.KeywordCodeToBeDeleted, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);

                var staticText = form.StaticTexts.Add(StaticText.ComboboxLabel, Translation.AdministerKeywordsFor, 150);
                var comboBox = form.ComboBoxes.Add(ComboBox.RootType, true, UserdataSource.RootType, 150);
                // Changing the root type does not switch the form into update mode. Together with
                // the check in EventItem, this lets the user change types freely in OK mode.
                comboBox.AffectsFormMode = false;

                var dataTable = form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.KeywordType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                // The keyword itself is limited to 5 characters. ValidValues uses an unbounded
                // text field, size -1. Favorite holds one character, "Y" or "N".
                dataTable.Columns.Add(DataTable.Columns.Keyword, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 5);
                dataTable.Columns.Add(DataTable.Columns.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Columns.DefaultValue, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.ValidValues, SAPbouiCOM.BoFieldsType.ft_Text, -1);
                dataTable.Columns.Add(DataTable.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Columns.Favorite, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                // Single-row selection, tied to this data table.
                var grid = form.Grids.Add(Grid.KeywordsGrid, dataTable, 700, 190, SAPbouiCOM.BoMatrixSelect.ms_Single);

                staticText.Move(5, 5);
                comboBox.PlaceRightTo(staticText);
                grid.PlaceBelow(staticText, 10);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Nested structs group the item UIDs so that the form layout and the event checks use the
        /// same values.
        /// </summary>
        private struct StaticText
        {
            public const string ComboboxLabel = "BOY_5";
        }

        private struct ComboBox
        {
            public const string RootType = "BOY_6";
        }

        private struct Grid
        {
            public const string KeywordsGrid = "BOY_1";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_2";

            /// <summary>
            /// Column UIDs used by the grid, SetData, UpdateKeywords and ClearRow.
            /// </summary>
            public struct Columns
            {
                public const string KeywordType = "BOY_2b";
                public const string Keyword = "BOY_2a";
                public const string Description = "BOY_2c";
                public const string DefaultValue = "BOY_2d";
                public const string ValidValues = "BOY_2e";
                public const string Code = "BOY_2g";
                public const string Favorite = "BOY_2h";
            }
        }

        /// <summary>
        /// UIDs of the user data sources created in DesignForm.
        /// </summary>
        private struct UserdataSource
        {
            public const string RootType = "BOY_7";
            public const string KeywordCodeToBeDeleted = "BOY_8";
        }
    }
}
