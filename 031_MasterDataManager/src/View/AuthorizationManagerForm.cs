/*
 * Builds and handles a SAP Business One form that copies authorizations from a file or from one
 * user to a file or to chosen users, then passes the choices to
 * AuthorizationManagerController.Execute. The menu event calls OpenForm, which gets the form from
 * DesignForm and fills the target-users grid and the source-user combo from
 * UserController.GetUsers. Two integer user data sources, SourceOption and TargetOption, hold the
 * chosen source and target as enum values, and the option buttons, file pickers, combo and grid
 * select column all write them. The EnableDisable helpers keep only the controls of the chosen
 * mode enabled.
 */
namespace MasterDataManager.View
{
    using MasterDataManager.Control;
    using MasterDataManager.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using System;
    using System.Collections.Generic;
    using SapUi = SAPbouiCOM;

    public class AuthorizationManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the form's type id and as the menu UID that opens it; EventItem ignores
        /// events from any other form type.
        /// </summary>
        public const string FormType = "BOY_81_AM";

        public AuthorizationManagerForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// The branch order matters: a press on the select column header (Row -1) goes to
        /// Module.HandleSelectAll, while any other press in that column falls to the next branch
        /// and switches the target to Users. Picking a file or a source user likewise switches the
        /// matching option, so the user does not also have to click the radio button.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select) && pVal.Row == -1)
                {
                    Module.HandleSelectAll(eventForm, eventForm.Grids[pVal.ItemUID], pVal.ColUID);
                }
                else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select))
                {
                    eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.Users);
                }
                else if (pVal.IsItemPressed(Button.SourceFileSelect))
                {
                    string file = OpenFileDialog.ChooseFile();

                    // A null or empty result leaves both the path and the selected option as they
                    // were.
                    if (!string.IsNullOrEmpty(file))
                    {
                        eventForm.EditTexts[EditText.SourceFile].ValueAsString = file;
                        eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.File);
                    }
                }
                else if (pVal.IsItemPressed(Button.TargetFolderSelect))
                {
                    string file = SaveFileDialog.ChooseFile();

                    if (!string.IsNullOrEmpty(file))
                    {
                        eventForm.EditTexts[EditText.TargetFile].ValueAsString = file;
                        eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.File);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.SourceUser))
                {
                    eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.User);
                }
                else if (pVal.IsItemPressed(Button.Execute))
                {
                    Execute(eventForm);
                }
                else if (pVal.IsItemPressed(OptionButton.SourceFile))
                {
                    EnableDisableSource(eventForm, pVal.ItemUID);
                }
                else if (pVal.IsItemPressed(OptionButton.SourceUser))
                {
                    EnableDisableSource(eventForm, pVal.ItemUID);
                }
                else if (pVal.IsItemPressed(OptionButton.TargetFile))
                {
                    EnableDisableTarget(eventForm, pVal.ItemUID);
                }
                else if (pVal.IsItemPressed(OptionButton.TargetUser))
                {
                    EnableDisableTarget(eventForm, pVal.ItemUID);
                }
            }
        }

        /// <summary>
        /// Reads every option from the user data sources rather than from the controls, and
        /// collects the usernames of grid rows whose Select cell is "Y". The include flags are read
        /// even when the source is a file; their checkboxes are disabled then but keep their last
        /// value.
        /// </summary>
        private static void Execute(B1Form eventForm)
        {
            // These integers are the ValOn values set in DesignForm, so casting gives back the
            // enum member of the selected button; picking SourceUser, for example, stores
            // Convert.ToInt32(AuthorizationSource.User).
            AuthorizationSource source = (AuthorizationSource)eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger;
            AuthorizationTarget target = (AuthorizationTarget)eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger;

            bool copySystem = eventForm.UserDatasources[Userdatasource.IncludeSystemAuthorization].ValueAsString == "Y";
            bool copyUser = eventForm.UserDatasources[Userdatasource.IncludeUserAuthorization].ValueAsString == "Y";

            string sourceFile = eventForm.UserDatasources[Userdatasource.SourceFile].ValueAsString;
            string targetFile = eventForm.UserDatasources[Userdatasource.TargetFile].ValueAsString;

            string sourceUser = eventForm.UserDatasources[Userdatasource.SourceUser].ValueAsString;
            List<string> targetUsers = new List<string>();

            // With no row ticked, targetUsers stays empty and is still passed on to the
            // controller.
            B1DataTable dataTable = eventForm.DataTables[Datatable.TargetUsers.Uid];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(Datatable.TargetUsers.Columns.Select, i) == "Y")
                {
                    targetUsers.Add(dataTable.GetValueAsString(Datatable.TargetUsers.Columns.Username, i));
                }
            }

            AuthorizationManagerController.Execute(source, target, copySystem, copyUser, sourceFile, sourceUser, targetFile, targetUsers);
        }

        /// <summary>
        /// Opens the form in the before-action phase when the clicked menu's UID equals FormType.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the form from DesignForm, then loads users and defaults while the form is frozen;
        /// the finally block unfreezes it even if loading throws.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                B1DataTable dataTablee = form.DataTables[Datatable.TargetUsers.Uid];
                var combovValues = new Dictionary<string, string>();
                // Manager and superusers are excluded, so they appear neither in the target grid
                // nor in the source combo.
                List<User> users = UserController.GetUsers(false, false);
                // Adds all rows in one call, then fills them by index u; every row starts
                // unselected with "N".
                dataTablee.Rows.Add(users.Count);
                for (int u = 0; u < users.Count; u++)
                {
                    dataTablee.SetValue(Datatable.TargetUsers.Columns.UserId, u, users[u].Id);
                    dataTablee.SetValue(Datatable.TargetUsers.Columns.Username, u, users[u].Username);
                    dataTablee.SetValue(Datatable.TargetUsers.Columns.Name, u, users[u].Name);
                    dataTablee.SetValue(Datatable.TargetUsers.Columns.Select, u, "N");

                    // Keyed by username with the name as its partner; Dictionary.Add throws if two
                    // users share a username.
                    combovValues.Add(users[u].Username, users[u].Name);
                }

                // Valid values
                form.ComboBoxes[ComboBox.SourceUser].SetValidValues(combovValues);

                // Default options
                form.UserDatasources[Userdatasource.IncludeSystemAuthorization].ValueAsString = "Y";
                form.UserDatasources[Userdatasource.IncludeUserAuthorization].ValueAsString = "Y";
                // These defaults match the EnableDisable calls below: File source and Users
                // target, so the source file edit is enabled, the combo and include checkboxes are
                // disabled, and the grid's select column is editable.
                form.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(AuthorizationSource.File);
                form.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(AuthorizationTarget.Users);

                // Set state
                EnableDisableSource(form, OptionButton.SourceFile);
                EnableDisableTarget(form, OptionButton.TargetUser);

                // Format Target Users table
                FormatTargetUsers(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Loads the form with B1Form.GetFromXml; only when that returns null are data sources,
        /// items, option buttons and layout built in code, and SaveToXML is called. The event
        /// handlers find items again through the same helper struct constants used here.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Create form
                form = new B1Form(LRF.Translation.FormAuthorizationManagerTitle, FormType, SapUi.BoFormBorderStyle.fbs_FixedNoTitle, 575, 415, false);

                #region User data sources

                // File paths get 254 characters, each option source holds one integer, and
                // SourceUser is sized 8 to match the Username column.
                form.UserDatasources.Add(Userdatasource.SourceFile, SapUi.BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.SourceOption, SapUi.BoDataType.dt_LONG_NUMBER, 1);
                form.UserDatasources.Add(Userdatasource.SourceUser, SapUi.BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.TargetFile, SapUi.BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.TargetOption, SapUi.BoDataType.dt_LONG_NUMBER, 1);

                // One-character flags that OpenForm sets to "Y" and Execute compares with "Y".
                form.UserDatasources.Add(Userdatasource.IncludeSystemAuthorization, SapUi.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.IncludeUserAuthorization, SapUi.BoDataType.dt_SHORT_TEXT, 1);

                #endregion User data sources

                #region Datatables

                // Select holds "Y" or "N"; UserId keeps the internal key and is hidden by
                // FormatTargetUsers.
                B1DataTable dataTableTargetUsers = form.DataTables.Add(Datatable.TargetUsers.Uid);
                dataTableTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Select, SapUi.BoFieldsType.ft_AlphaNumeric, 1);
                dataTableTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Username, SapUi.BoFieldsType.ft_AlphaNumeric, 8);
                dataTableTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Name, SapUi.BoFieldsType.ft_AlphaNumeric, 254);
                dataTableTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.UserId, SapUi.BoFieldsType.ft_Integer, 11);

                #endregion Datatables

                // Static texts
                B1StaticText textWhereToCopyFrom = form.StaticTexts.Add(StaticText.WhereToCopyFrom, string.Format(LRF.Translation.WhereToCopyFrom, "1"), 300);
                textWhereToCopyFrom.TextStyle = SapUi.BoTextStyle.ts_BOLD;
                B1StaticText textWhereToCopyTo = form.StaticTexts.Add(StaticText.WhereToCopyTo, string.Format(LRF.Translation.WhereToCopyTo, "2"), 300);
                textWhereToCopyTo.TextStyle = SapUi.BoTextStyle.ts_BOLD;

                // Dummy
                B1EditText textDummyFocus = form.EditTexts.Add(EditText.DummyFocusItem, string.Empty);
                // Top -100 puts this edit outside the visible area; it only exists to take focus
                // in the EnableDisable helpers.
                textDummyFocus.Top = -100;

                // Edit texts
                B1EditText editSourceFile = form.EditTexts.Add(EditText.SourceFile, LRF.Translation.SourceFile, Userdatasource.SourceFile, 350);
                B1EditText editTargetFile = form.EditTexts.Add(EditText.TargetFile, LRF.Translation.TargetFile, Userdatasource.TargetFile, 350);

                // Combo box
                B1ComboBox comboSourceUser = form.ComboBoxes.Add(ComboBox.SourceUser, true, Userdatasource.SourceUser, 382);

                // Checkboxes
                B1CheckBox checkboxIncludeSystemAuthorization = form.CheckBoxes.Add(Checkbox.IncludeSystemAuthorization, LRF.Translation.IncludeSystemAuthorization, Userdatasource.IncludeSystemAuthorization, 300);
                B1CheckBox checkboxIncludeUserAuthorization = form.CheckBoxes.Add(Checkbox.IncludeUserAuthorization, LRF.Translation.IncludeUserAuthorization, Userdatasource.IncludeUserAuthorization, 300);

                // File select buttons
                B1Button buttonSourceFileSelect = form.Buttons.Add(Button.SourceFileSelect, "...", 30, 14);
                B1Button buttonTargetFolderSelect = form.Buttons.Add(Button.TargetFolderSelect, "...", 30, 14);

                // Form buttons
                form.Buttons.AddOk(Button.Execute, LRF.Translation.Execute);
                form.Buttons.AddCancel();

                #region Option buttons

                // Copy from
                B1OptionBtn radioSourceFile = form.OptionBtns.Add(OptionButton.SourceFile, LRF.Translation.SourceOptionFile, Userdatasource.SourceOption, string.Empty);
                radioSourceFile.Width = 125;
                // Both source buttons are bound to SourceOption, and SourceUser is added with
                // SourceFile as its last argument, linking it to the same group.
                B1OptionBtn radioSourceUser = form.OptionBtns.Add(OptionButton.SourceUser, LRF.Translation.SourceOptionUser, Userdatasource.SourceOption, OptionButton.SourceFile);
                radioSourceUser.Width = 125;

                // FIX: valondefined don't work, so set after
                radioSourceFile.ValOff = Guid.NewGuid().ToString();
                // Random GUID strings are written first and then replaced by the enum values
                // below.
                radioSourceFile.ValOn = Guid.NewGuid().ToString();
                radioSourceUser.ValOff = Guid.NewGuid().ToString();
                radioSourceUser.ValOn = Guid.NewGuid().ToString();

                radioSourceFile.ValOff = Convert.ToInt32(AuthorizationSource.User).ToString();
                // Each button ends with ValOn equal to its own enum value and ValOff equal to the
                // other's, so SourceOption always holds the integer of whichever source is
                // selected.
                radioSourceFile.ValOn = Convert.ToInt32(AuthorizationSource.File).ToString();

                radioSourceUser.ValOff = Convert.ToInt32(AuthorizationSource.File).ToString();
                radioSourceUser.ValOn = Convert.ToInt32(AuthorizationSource.User).ToString();

                // Copy to
                B1OptionBtn radioTargetFile = form.OptionBtns.Add(OptionButton.TargetFile, LRF.Translation.TargetOptionFile, Userdatasource.TargetOption, string.Empty);
                radioTargetFile.Width = 125;
                B1OptionBtn radioTargetUser = form.OptionBtns.Add(OptionButton.TargetUser, LRF.Translation.TargetOptionUser, Userdatasource.TargetOption, OptionButton.TargetFile);
                radioTargetUser.Width = 125;

                // FIX: valondefined don't work, so set after
                radioTargetFile.ValOff = Guid.NewGuid().ToString();
                radioTargetFile.ValOn = Guid.NewGuid().ToString();
                radioTargetUser.ValOff = Guid.NewGuid().ToString();
                radioTargetUser.ValOn = Guid.NewGuid().ToString();

                // Same pattern for the target group: each button's ValOn is its own
                // AuthorizationTarget value, written into TargetOption.
                radioTargetFile.ValOff = Convert.ToInt32(AuthorizationTarget.Users).ToString();
                radioTargetFile.ValOn = Convert.ToInt32(AuthorizationTarget.File).ToString();

                radioTargetUser.ValOff = Convert.ToInt32(AuthorizationTarget.File).ToString();
                radioTargetUser.ValOn = Convert.ToInt32(AuthorizationTarget.Users).ToString();

                #endregion Option buttons

                // Grid
                B1Grid gridTargetUsers = form.Grids.Add(Grid.TargetUsers, dataTableTargetUsers, 400, 200, SapUi.BoMatrixSelect.ms_None);

                // Positioning
                textWhereToCopyFrom.Move(5, 5);
                radioSourceFile.PlaceBelow(textWhereToCopyFrom, 5);
                radioSourceUser.PlaceBelow(radioSourceFile, 10);
                editSourceFile.PlaceRightTo(radioSourceFile);
                buttonSourceFileSelect.PlaceRightTo(editSourceFile, 1);
                comboSourceUser.PlaceRightTo(radioSourceUser);
                checkboxIncludeSystemAuthorization.PlaceBelow(comboSourceUser);
                checkboxIncludeUserAuthorization.PlaceBelow(checkboxIncludeSystemAuthorization);

                textWhereToCopyTo.PlaceBelow(textWhereToCopyFrom, 85);
                radioTargetFile.PlaceBelow(textWhereToCopyTo, 5);
                radioTargetUser.PlaceBelow(radioTargetFile, 10);
                editTargetFile.PlaceRightTo(radioTargetFile);
                buttonTargetFolderSelect.PlaceRightTo(editTargetFile, 1);
                gridTargetUsers.PlaceRightTo(radioTargetUser);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// The select checkbox column gets no caption, username and name get SboTranslation titles
        /// through SetInfo and become sortable, and UserId is hidden before columns are resized.
        /// </summary>
        private static void FormatTargetUsers(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.TargetUsers];

            B1GridColumnCheckBox columnSelect = grid.CheckBoxColumns[Datatable.TargetUsers.Columns.Select];
            columnSelect.TitleObject.Caption = string.Empty;

            B1GridColumnEditText columnUsername = grid.EditTextColumns[Datatable.TargetUsers.Columns.Username];
            columnUsername.SetInfo(false, 50, SboTranslation.Username);
            columnUsername.TitleObject.Sortable = true;

            B1GridColumnEditText columnName = grid.EditTextColumns[Datatable.TargetUsers.Columns.Name];
            columnName.SetInfo(false, 50, SboTranslation.Name);
            columnName.TitleObject.Sortable = true;

            grid.EditTextColumns[Datatable.TargetUsers.Columns.UserId].Visible = false;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Enables the source file edit and its picker only for the File option, and the user combo
        /// and both include checkboxes only otherwise; any trigger other than SourceFile counts as
        /// the User option.
        /// </summary>
        private static void EnableDisableSource(B1Form eventForm, string triggerItem)
        {
            // Focus moves to the hidden dummy item first so it does not stay on an item that is
            // about to be disabled.
            eventForm.EditTexts[EditText.DummyFocusItem].Focus();

            if (triggerItem == OptionButton.SourceFile)
            {
                // Copy option is From file
                eventForm.EditTexts[EditText.SourceFile].Enabled = true;
                eventForm.Buttons[Button.SourceFileSelect].Enabled = true;

                eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = false;
                eventForm.CheckBoxes[Checkbox.IncludeSystemAuthorization].Enabled = false;
                eventForm.CheckBoxes[Checkbox.IncludeUserAuthorization].Enabled = false;
            }
            else
            {
                // Copy option is from user
                eventForm.EditTexts[EditText.SourceFile].Enabled = false;
                eventForm.Buttons[Button.SourceFileSelect].Enabled = false;

                eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = true;
                eventForm.CheckBoxes[Checkbox.IncludeSystemAuthorization].Enabled = true;
                eventForm.CheckBoxes[Checkbox.IncludeUserAuthorization].Enabled = true;
            }

            // refresh
            eventForm.Update();
        }

        /// <summary>
        /// Mirror of EnableDisableSource for the target side: File enables the target path and its
        /// picker and makes the grid's select column read-only, while any other trigger lets rows
        /// be ticked. Switching to File does not clear ticks already made.
        /// </summary>
        private static void EnableDisableTarget(B1Form eventForm, string triggerItem)
        {
            eventForm.EditTexts[EditText.DummyFocusItem].Focus();

            if (triggerItem == OptionButton.TargetFile)
            {
                // Copy option is to file
                eventForm.EditTexts[EditText.TargetFile].Enabled = true;
                eventForm.Buttons[Button.TargetFolderSelect].Enabled = true;

                eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = false;
            }
            else
            {
                // Copy option is to user
                eventForm.EditTexts[EditText.TargetFile].Enabled = false;
                eventForm.Buttons[Button.TargetFolderSelect].Enabled = false;

                eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = true;
            }

            // refresh
            eventForm.Update();
        }

        #region Helper structs

        /// <summary>
        /// Item UIDs used both when DesignForm creates items and when handlers look them up, so
        /// each must stay unique within the form.
        /// </summary>
        private struct Button
        {
            public const string TargetFolderSelect = "BOY_12";
            public const string SourceFileSelect = "BOY_13";
            public const string Execute = "BOY_27";
        }

        private struct Checkbox
        {
            public const string IncludeSystemAuthorization = "BOY_28";
            public const string IncludeUserAuthorization = "BOY_29";
        }

        private struct ComboBox
        {
            public const string SourceUser = "BOY_7";
        }

        /// <summary>
        /// Data table UID and its column UIDs; the grid columns use the same UIDs, which is how
        /// FormatTargetUsers and EventItem reach them.
        /// </summary>
        private struct Datatable
        {
            public struct TargetUsers
            {
                public const string Uid = "BOY_17";

                public struct Columns
                {
                    public const string Select = "BOY_17a";
                    public const string Username = "BOY_17b";
                    public const string UserId = "BOY_17c";
                    public const string Name = "BOY_17d";
                }
            }
        }

        private struct EditText
        {
            public const string SourceFile = "BOY_5";
            public const string TargetFile = "BOY_6";
            public const string DummyFocusItem = "BOY_32";
        }

        private struct Grid
        {
            public const string TargetUsers = "BOY_15";
        }

        /// <summary>
        /// SourceUser with SourceFile, and TargetUser with TargetFile, form the two radio groups.
        /// </summary>
        private struct OptionButton
        {
            public const string SourceUser = "BOY_8";
            public const string SourceFile = "BOY_9";
            public const string TargetUser = "BOY_10";
            public const string TargetFile = "BOY_11";
        }

        private struct StaticText
        {
            public const string WhereToCopyFrom = "BOY_1";
            public const string WhereToCopyTo = "BOY_3";
        }

        /// <summary>
        /// Keys of the user data sources the controls are bound to; SourceOption and TargetOption
        /// hold integers, the others text.
        /// </summary>
        private struct Userdatasource
        {
            public const string SourceOption = "BOY_18";
            public const string TargetOption = "BOY_19";

            public const string SourceFile = "BOY_20";
            public const string TargetFile = "BOY_21";
            public const string SourceUser = "BOY_22";

            public const string IncludeSystemAuthorization = "BOY_30";
            public const string IncludeUserAuthorization = "BOY_31";
        }

        #endregion Helper structs
    }
}
