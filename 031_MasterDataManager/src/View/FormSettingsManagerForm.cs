/*
 * Provides an SAP Business One form for copying form settings from a source to a target, then
 * passes the choices to FormSettingsManagerController.Execute. The source is a folder or a single
 * user, and the target is a folder or a set of checked users. The menu event whose UID equals
 * FormType opens the form. DesignForm loads the layout from saved XML or builds and saves it, and
 * OpenForm fills the user grid, the source-user combo and the form-types grid. Item events route
 * header clicks to select-all, browse buttons to a folder dialog, and option buttons to the
 * enable/disable helpers. The chosen options live as integers in two user data sources, which
 * Execute reads together with the checked grid rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MasterDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.View
{
    /// <summary>
    /// Every helper is static and works only on the B1Form it is given, so the instance keeps no
    /// state beyond what the base adapter holds.
    /// </summary>
    public class FormSettingsManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the form type, as the menu UID that opens the form, and as the key under which
        /// the built layout is saved and reloaded as XML.
        /// </summary>
        public const string FormType = "BOY_81_FSM";

        public FormSettingsManagerForm(AddonData addonData) : base(addonData)
        {
        }

        #region Event Handlers

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs for every event first; only events from this form type reach the
            // checks below.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            // Row -1 is the column header, so a click on the Select header of either grid toggles
            // all of that grid's rows through Module.HandleSelectAll.
            if (pVal.IsItemPressed(Grid.FormTypes, Datatable.FormTypes.Columns.Select) && pVal.Row == -1)
            {
                Module.HandleSelectAll(eventForm, eventForm.Grids[pVal.ItemUID], pVal.ColUID);
            }
            else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select) && pVal.Row == -1)
            {
                Module.HandleSelectAll(eventForm, eventForm.Grids[pVal.ItemUID], pVal.ColUID);
            }
            else if (pVal.IsItemPressed(Grid.TargetUsers, Datatable.TargetUsers.Columns.Select))
            {
                eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Users);
            }
            else if (pVal.IsItemPressed(Button.SourceFolderSelect))
            {
                // A null or empty result leaves both the field and the option unchanged; a chosen
                // folder fills the field and switches the source option to Folder.
                string folder = FolderBrowserDialog.ChooseFolder();
                if (!string.IsNullOrEmpty(folder))
                {
                    eventForm.EditTexts[EditText.SourceFolder].ValueAsString = folder;
                    eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.Folder);
                }
            }
            else if (pVal.IsItemPressed(Button.TargetFolderSelect))
            {
                // Same as the source browse: only a non-empty result is written, and it switches
                // the target option to Folder.
                string folder = FolderBrowserDialog.ChooseFolder();
                if (!string.IsNullOrEmpty(folder))
                {
                    eventForm.EditTexts[EditText.TargetFolder].ValueAsString = folder;
                    eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Folder);
                }
            }

            // This chain is separate from the one above, so these checks run whether or not a
            // branch above matched.
            if (pVal.IsComboSelect(ComboBox.SourceUser))
            {
                // Choosing a source user sets the source option to User through its data source;
                // the enable/disable helper is not called here.
                eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.User);
            }
            else if (pVal.IsItemPressed(Button.Execute))
            {
                Execute(eventForm);
            }
            else if (pVal.IsItemPressed(OptionButton.SourceFolder))
            {
                // Each option button passes its own UID, and the helper compares it with the
                // Folder UID to decide which controls to enable.
                EnableDisableSource(eventForm, pVal.ItemUID);
            }
            else if (pVal.IsItemPressed(OptionButton.SourceUser))
            {
                EnableDisableSource(eventForm, pVal.ItemUID);
            }
            else if (pVal.IsItemPressed(OptionButton.TargetFolder))
            {
                EnableDisableTarget(eventForm, pVal.ItemUID);
            }
            else if (pVal.IsItemPressed(OptionButton.TargetUser))
            {
                EnableDisableTarget(eventForm, pVal.ItemUID);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    // The form opens in the before-action phase of its menu event; the
                    // after-action phase falls through without doing anything here.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds or loads the form, then fills and formats it while frozen. UnFreeze in the
        /// finally block runs even if loading users, form types or a category label throws.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                B1DataTable dtTargetUsers = form.DataTables[Datatable.TargetUsers.Uid];
                var sourceUsers = new Dictionary<string, string>();
                // The grid rows are added in one call and then filled by index, so table row i
                // always holds users[i].
                List<User> users = UserController.GetUsers(true, true);
                dtTargetUsers.Rows.Add(users.Count);
                for (int row = 0; row < users.Count; row++)
                {
                    User user = users[row];
                    dtTargetUsers.SetValue(Datatable.TargetUsers.Columns.UserId, row, user.Id);
                    dtTargetUsers.SetValue(Datatable.TargetUsers.Columns.Username, row, user.Username);
                    dtTargetUsers.SetValue(Datatable.TargetUsers.Columns.Name, row, user.Name);
                    // Every target user starts unchecked, so nothing is copied to a user until it
                    // is ticked.
                    dtTargetUsers.SetValue(Datatable.TargetUsers.Columns.Select, row, "N");
                    // The username-to-name map becomes the combo's valid values; Dictionary.Add
                    // throws ArgumentException if two users share a username.
                    sourceUsers.Add(user.Username, user.Name);
                }
                form.ComboBoxes[ComboBox.SourceUser].SetValidValues(sourceUsers);

                B1DataTable dtFormTypes = form.DataTables[Datatable.FormTypes.Uid];
                PopulateFormSettingFormTypes(dtFormTypes);

                // The defaults are source Folder and target Users. The two EnableDisable calls
                // below pass the matching option button UIDs, so the enabled controls agree with
                // the stored options.
                form.UserDatasources[Userdatasource.SourceOption].ValueAsInteger = Convert.ToInt32(FormSettingSource.Folder);
                form.UserDatasources[Userdatasource.TargetOption].ValueAsInteger = Convert.ToInt32(FormSettingTarget.Users);

                EnableDisableSource(form, OptionButton.SourceFolder);
                EnableDisableTarget(form, OptionButton.TargetUser);
                FormatFormTypes(form);
                FormatTargetUsers(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A previously saved layout is reused when found; otherwise every item is built in
            // code and saved with SaveToXML at the end, so later opens load it from XML.
            B1Form form = B1Form.GetFromXml(FormType);
            if (ReferenceEquals(form, null))
            {
                form = new B1Form(Translation.FormSettingsManager, FormType, BoFormBorderStyle.fbs_Sizable, 675, 600, false);

                // The folder sources hold up to 254 characters and the source user up to 8, the
                // same width as the Username column; the two option sources store
                // FormSettingSource and FormSettingTarget numbers.
                form.UserDatasources.Add(Userdatasource.SourceFolder, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.SourceOption, BoDataType.dt_LONG_NUMBER, 1);
                form.UserDatasources.Add(Userdatasource.SourceUser, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.TargetFolder, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.TargetOption, BoDataType.dt_LONG_NUMBER, 1);

                B1DataTable dtFormTypes = form.DataTables.Add(Datatable.FormTypes.Uid);
                // Select and IncludeSidebar are one-character columns holding "Y" or "N", and they
                // are formatted later as check box columns.
                dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
                dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 100);
                dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.FormDescription, BoFieldsType.ft_AlphaNumeric, 254);
                dtFormTypes.Columns.Add(Datatable.FormTypes.Columns.IncludeSidebar, BoFieldsType.ft_AlphaNumeric, 1);

                B1DataTable dtTargetUsers = form.DataTables.Add(Datatable.TargetUsers.Uid);
                dtTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Select, BoFieldsType.ft_AlphaNumeric, 1);
                dtTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Username, BoFieldsType.ft_AlphaNumeric, 8);
                dtTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                // UserId is kept as an integer column so Execute can rebuild each User;
                // FormatTargetUsers hides it.
                dtTargetUsers.Columns.Add(Datatable.TargetUsers.Columns.UserId, BoFieldsType.ft_Integer, 11);

                B1StaticText logOutWarning = form.StaticTexts.Add(StaticText.LogOutWarning, Translation.LogOutWarning, 600);
                logOutWarning.ForeColorEx = Color.Red;

                // The step numbers "1" and "2" are inserted into the translated headings with
                // string.Format.
                B1StaticText whereToCopyFrom = form.StaticTexts.Add(StaticText.WhereToCopyFrom, string.Format(Translation.WhereToCopyFrom, "1"), 300);
                whereToCopyFrom.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText whereToCopyTo = form.StaticTexts.Add(StaticText.WhereToCopyTo, string.Format(Translation.WhereToCopyTo, "2"), 300);
                whereToCopyTo.TextStyle = BoTextStyle.ts_BOLD;

                B1EditText dummyFocusItem = form.EditTexts.Add(EditText.DummyFocusItem, string.Empty);
                // This field sits off-screen at Top -100. The EnableDisable helpers focus it
                // first, so focus moves off whichever control they are about to disable.
                dummyFocusItem.Top = -100;

                B1EditText sourceFolder = form.EditTexts.Add(EditText.SourceFolder, Translation.SourceFolder, Userdatasource.SourceFolder, 450);
                B1EditText targetFolder = form.EditTexts.Add(EditText.TargetFolder, Translation.TargetFolder, Userdatasource.TargetFolder, 450);
                B1ComboBox sourceUser = form.ComboBoxes.Add(ComboBox.SourceUser, true, Userdatasource.SourceUser, 482);

                B1Button sourceFolderSelect = form.Buttons.Add(Button.SourceFolderSelect, "...", 30, 14);
                B1Button targetFolderSelect = form.Buttons.Add(Button.TargetFolderSelect, "...", 30, 14);
                form.Buttons.AddOk(Button.Execute, Translation.Execute);
                form.Buttons.AddCancel();

                B1OptionBtn sourceOptionFolder = form.OptionBtns.Add(OptionButton.SourceFolder, Translation.SourceOptionFolder, Userdatasource.SourceOption, string.Empty);
                sourceOptionFolder.Width = 125;
                // Passing the Folder button's UID as the last argument groups the User button with
                // it on the same SourceOption data source.
                B1OptionBtn sourceOptionUser = form.OptionBtns.Add(OptionButton.SourceUser, Translation.SourceOptionUser, Userdatasource.SourceOption, OptionButton.SourceFolder);
                sourceOptionUser.Width = 125;
                sourceOptionFolder.ValOff = Guid.NewGuid().ToString();
                sourceOptionFolder.ValOn = Guid.NewGuid().ToString();
                sourceOptionUser.ValOff = Guid.NewGuid().ToString();
                sourceOptionUser.ValOn = Guid.NewGuid().ToString();
                // Each button's ValOn is its own option's number and its ValOff the other option's
                // number, so SourceOption always holds the FormSettingSource value of the button
                // that is on.
                sourceOptionFolder.ValOff = Convert.ToInt32(FormSettingSource.User).ToString();
                sourceOptionFolder.ValOn = Convert.ToInt32(FormSettingSource.Folder).ToString();
                sourceOptionUser.ValOff = Convert.ToInt32(FormSettingSource.Folder).ToString();
                sourceOptionUser.ValOn = Convert.ToInt32(FormSettingSource.User).ToString();

                B1OptionBtn targetOptionFolder = form.OptionBtns.Add(OptionButton.TargetFolder, Translation.TargetOptionFolder, Userdatasource.TargetOption, string.Empty);
                targetOptionFolder.Width = 125;
                // The target pair is grouped the same way on TargetOption.
                B1OptionBtn targetOptionUser = form.OptionBtns.Add(OptionButton.TargetUser, Translation.TargetOptionUser, Userdatasource.TargetOption, OptionButton.TargetFolder);
                targetOptionUser.Width = 125;
                targetOptionFolder.ValOff = Guid.NewGuid().ToString();
                targetOptionFolder.ValOn = Guid.NewGuid().ToString();
                targetOptionUser.ValOff = Guid.NewGuid().ToString();
                targetOptionUser.ValOn = Guid.NewGuid().ToString();
                // As for the source pair, each target button's ValOn is its own FormSettingTarget
                // number and its ValOff the other one, so TargetOption follows the selected
                // button.
                targetOptionFolder.ValOff = Convert.ToInt32(FormSettingTarget.Users).ToString();
                targetOptionFolder.ValOn = Convert.ToInt32(FormSettingTarget.Folder).ToString();
                targetOptionUser.ValOff = Convert.ToInt32(FormSettingTarget.Folder).ToString();
                targetOptionUser.ValOn = Convert.ToInt32(FormSettingTarget.Users).ToString();

                // Both grids are bound to their data tables and use ms_None, so rows are not
                // row-selected by click; selection happens only through the Select check boxes.
                B1Grid formTypesGrid = form.Grids.Add(Grid.FormTypes, dtFormTypes, 500, 230, BoMatrixSelect.ms_None);
                B1Grid targetUsersGrid = form.Grids.Add(Grid.TargetUsers, dtTargetUsers, 500, 170, BoMatrixSelect.ms_None);

                // Layout is relative: the source block sits under the first heading and the
                // form-types grid under the user combo.
                whereToCopyFrom.Move(5, 5);
                sourceOptionFolder.PlaceBelow(whereToCopyFrom, 5);
                sourceOptionUser.PlaceBelow(sourceOptionFolder, 10);
                sourceFolder.PlaceRightTo(sourceOptionFolder);
                sourceFolderSelect.PlaceRightTo(sourceFolder, 1);
                sourceUser.PlaceRightTo(sourceOptionUser);
                formTypesGrid.PlaceBelow(sourceUser);

                // The target block starts 280 below the first heading, and the users grid sits to
                // the right of the User option.
                whereToCopyTo.PlaceBelow(whereToCopyFrom, 280);
                targetOptionFolder.PlaceBelow(whereToCopyTo, 5);
                targetOptionUser.PlaceBelow(targetOptionFolder, 10);
                targetFolder.PlaceRightTo(targetOptionFolder);
                targetFolderSelect.PlaceRightTo(targetFolder, 1);
                targetUsersGrid.PlaceRightTo(targetOptionUser);

                // The log-out warning is placed under the users grid, at the bottom of the form.
                logOutWarning.PlaceBelow(Grid.TargetUsers);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Adds one row per form type in the controller's order. The description reads "Category
        /// &gt; Name"; a form named "X" in the Inventory category shows as Translation.Inventory
        /// followed by " &gt; X".
        /// </summary>
        private static void PopulateFormSettingFormTypes(B1DataTable dtFormTypes)
        {
            IEnumerable<FormSettingsFormType> formTypes = FormTypeController.GetFormTypes();
            foreach (FormSettingsFormType formType in formTypes)
            {
                AddFormType(dtFormTypes, formType.FormType, string.Format("{0} > {1}", GetCategoryName(formType), formType.Name));
            }
        }

        /// <summary>
        /// Maps each of the thirteen listed categories to a label, using SboTranslation for
        /// BusinessPartners and Other and Translation for the rest. Any other value throws
        /// ArgumentException, which stops OpenForm after the form is frozen; the finally block
        /// still unfreezes it.
        /// </summary>
        private static string GetCategoryName(FormSettingsFormType formType)
        {
            switch (formType.Category)
            {
                case FormTypeCategory.Administration:
                    return Translation.Administration;
                case FormTypeCategory.Financials:
                    return Translation.Financials;
                case FormTypeCategory.SalesOpportunities:
                    return Translation.SalesOpportunities;
                case FormTypeCategory.SalesAr:
                    return Translation.SalesAR;
                case FormTypeCategory.PurchasingAp:
                    return Translation.PurchasingAp;
                case FormTypeCategory.BusinessPartners:
                    return SboTranslation.BusinessPartner;
                case FormTypeCategory.Banking:
                    return Translation.Banking;
                case FormTypeCategory.Inventory:
                    return Translation.Inventory;
                case FormTypeCategory.Production:
                    return Translation.Production;
                case FormTypeCategory.Mrp:
                    return Translation.Mrp;
                case FormTypeCategory.Service:
                    return Translation.Service;
                case FormTypeCategory.HumanResources:
                    return Translation.HumanResources;
                case FormTypeCategory.Other:
                    return SboTranslation.Other;
                default:
                    throw new ArgumentException("Unknown category", "formType");
            }
        }

        /// <summary>
        /// Appends one row and writes into the last index, Rows.Count - 1, so rows keep the order
        /// in which they were added. Every form type starts selected with its sidebar settings
        /// included.
        /// </summary>
        private static void AddFormType(B1DataTable dtFormTypes, string formType, string name)
        {
            dtFormTypes.Rows.Add(1);
            dtFormTypes.SetValue(Datatable.FormTypes.Columns.Select, dtFormTypes.Rows.Count - 1, "Y");
            dtFormTypes.SetValue(Datatable.FormTypes.Columns.FormType, dtFormTypes.Rows.Count - 1, formType);
            dtFormTypes.SetValue(Datatable.FormTypes.Columns.FormDescription, dtFormTypes.Rows.Count - 1, name);
            dtFormTypes.SetValue(Datatable.FormTypes.Columns.IncludeSidebar, dtFormTypes.Rows.Count - 1, "Y");
        }

        /// <summary>
        /// Leaves the Select header blank, since clicking that header toggles every row. Username
        /// and Name are made sortable, and UserId is hidden but kept for Execute.
        /// </summary>
        private static void FormatTargetUsers(B1Form form)
        {
            B1Grid grid = form.Grids[Grid.TargetUsers];

            B1GridColumnCheckBox select = grid.CheckBoxColumns[Datatable.TargetUsers.Columns.Select];
            select.TitleObject.Caption = string.Empty;

            B1GridColumnEditText username = grid.EditTextColumns[Datatable.TargetUsers.Columns.Username];
            username.SetInfo(false, 50, SboTranslation.Username);
            username.TitleObject.Sortable = true;

            B1GridColumnEditText name = grid.EditTextColumns[Datatable.TargetUsers.Columns.Name];
            name.SetInfo(false, 50, SboTranslation.Name);
            name.TitleObject.Sortable = true;

            grid.EditTextColumns[Datatable.TargetUsers.Columns.UserId].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Form type and description are read-only and sortable. Only the two check box columns can
        /// be edited, and EnableDisableSource then locks or unlocks those according to the source
        /// option.
        /// </summary>
        private static void FormatFormTypes(B1Form form)
        {
            B1Grid grid = form.Grids[Grid.FormTypes];

            B1GridColumnCheckBox select = grid.CheckBoxColumns[Datatable.FormTypes.Columns.Select];
            select.TitleObject.Caption = string.Empty;

            B1GridColumnEditText formType = grid.EditTextColumns[Datatable.FormTypes.Columns.FormType];
            formType.Editable = false;
            formType.TitleObject.Caption = SboTranslation.Formtype;
            formType.TitleObject.Sortable = true;

            B1GridColumnEditText description = grid.EditTextColumns[Datatable.FormTypes.Columns.FormDescription];
            description.TitleObject.Caption = SboTranslation.Description;
            description.Editable = false;
            description.TitleObject.Sortable = true;

            B1GridColumnCheckBox includeSidebar = grid.CheckBoxColumns[Datatable.FormTypes.Columns.IncludeSidebar];
            includeSidebar.TitleObject.Caption = Translation.IncludeUdfSidebarSettings;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// With Folder as source, the folder field and its browse button are enabled, while the
        /// user combo and both check box columns are locked. With User as source it is the reverse.
        /// Any trigger UID other than SourceFolder counts as User.
        /// </summary>
        private static void EnableDisableSource(B1Form eventForm, string triggerItem)
        {
            // Focus goes to the hidden field first, so no control keeps focus while its Enabled or
            // Editable state changes.
            eventForm.EditTexts[EditText.DummyFocusItem].Focus();

            bool folderSelected = triggerItem == OptionButton.SourceFolder;
            eventForm.EditTexts[EditText.SourceFolder].Enabled = folderSelected;
            eventForm.Buttons[Button.SourceFolderSelect].Enabled = folderSelected;
            eventForm.ComboBoxes[ComboBox.SourceUser].Enabled = !folderSelected;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.Select].Editable = !folderSelected;
            eventForm.Grids[Grid.FormTypes].Columns[Datatable.FormTypes.Columns.IncludeSidebar].Editable = !folderSelected;

            eventForm.Update();
        }

        /// <summary>
        /// With Folder as target, the target folder field and browse button are enabled and the
        /// users' Select column is locked. Any other trigger UID unlocks the column and disables
        /// the folder controls.
        /// </summary>
        private static void EnableDisableTarget(B1Form eventForm, string triggerItem)
        {
            eventForm.EditTexts[EditText.DummyFocusItem].Focus();

            bool folderSelected = triggerItem == OptionButton.TargetFolder;
            eventForm.EditTexts[EditText.TargetFolder].Enabled = folderSelected;
            eventForm.Buttons[Button.TargetFolderSelect].Enabled = folderSelected;
            eventForm.Grids[Grid.TargetUsers].Columns[Datatable.TargetUsers.Columns.Select].Editable = !folderSelected;

            eventForm.Update();
        }

        /// <summary>
        /// Reads options and paths from the user data sources, not the items, then gathers the
        /// checked rows of both grids. Nothing is validated here, so empty folders or an empty
        /// selection reach the controller as they are.
        /// </summary>
        private static void Execute(B1Form eventForm)
        {
            var source = (FormSettingSource)eventForm.UserDatasources[Userdatasource.SourceOption].ValueAsInteger;
            var target = (FormSettingTarget)eventForm.UserDatasources[Userdatasource.TargetOption].ValueAsInteger;
            string sourceFolder = eventForm.UserDatasources[Userdatasource.SourceFolder].ValueAsString;
            string sourceUser = eventForm.UserDatasources[Userdatasource.SourceUser].ValueAsString;
            string targetFolder = eventForm.UserDatasources[Userdatasource.TargetFolder].ValueAsString;

            var targetUsers = new List<User>();
            B1DataTable dtTargetUsers = eventForm.DataTables[Datatable.TargetUsers.Uid];
            for (int row = 0; row < dtTargetUsers.Rows.Count; row++)
            {
                // A row counts only when Select is exactly "Y". The hidden UserId, the username
                // and the name rebuild a User for each checked row.
                if (dtTargetUsers.GetValueAsString(Datatable.TargetUsers.Columns.Select, row) == "Y")
                {
                    int userId = dtTargetUsers.GetValueAsInteger(Datatable.TargetUsers.Columns.UserId, row);
                    string username = dtTargetUsers.GetValueAsString(Datatable.TargetUsers.Columns.Username, row);
                    string name = dtTargetUsers.GetValueAsString(Datatable.TargetUsers.Columns.Name, row);
                    targetUsers.Add(new User(userId, username, name));
                }
            }

            var formTypes = new List<string>();
            B1DataTable dtFormTypes = eventForm.DataTables[Datatable.FormTypes.Uid];
            for (int row = 0; row < dtFormTypes.Rows.Count; row++)
            {
                if (dtFormTypes.GetValueAsString(Datatable.FormTypes.Columns.Select, row) == "Y")
                {
                    string formType = dtFormTypes.GetValueAsString(Datatable.FormTypes.Columns.FormType, row);
                    // A repeated form type is skipped. When a newly added type has IncludeSidebar
                    // set to "Y", a second entry with a leading "-" follows it; a checked row "X"
                    // with sidebar gives ["X", "-X"]. IncludeSidebar counts only on rows whose
                    // Select is "Y".
                    if (!formTypes.Contains(formType))
                    {
                        formTypes.Add(formType);
                        if (dtFormTypes.GetValueAsString(Datatable.FormTypes.Columns.IncludeSidebar, row) == "Y")
                        {
                            string sidebarFormType = "-" + formType;
                            if (!formTypes.Contains(sidebarFormType))
                            {
                                formTypes.Add(sidebarFormType);
                            }
                        }
                    }
                }
            }

            FormSettingsManagerController.Execute(source, target, sourceFolder, sourceUser, targetFolder, targetUsers, formTypes);
        }

        #endregion

        #region Item UIDs

        /// <summary>
        /// These item UIDs are used both when building the form and when matching events, so they
        /// must stay unique and match the layout saved as XML.
        /// </summary>
        private struct Button
        {
            public const string TargetFolderSelect = "BOY_12";
            public const string SourceFolderSelect = "BOY_13";
            public const string Execute = "BOY_27";
        }

        private struct ComboBox
        {
            public const string SourceUser = "BOY_7";
        }

        /// <summary>
        /// Data table UIDs, each with its column UIDs nested inside. Column UIDs serve both as data
        /// table column names and as grid column keys.
        /// </summary>
        private struct Datatable
        {
            public struct FormTypes
            {
                public const string Uid = "BOY_16";

                public struct Columns
                {
                    public const string Select = "BOY_16a";
                    public const string FormType = "BOY_16b";
                    public const string FormDescription = "BOY_16c";
                    public const string IncludeSidebar = "BOY_16d";
                }
            }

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
            public const string SourceFolder = "BOY_5";
            public const string TargetFolder = "BOY_6";
            public const string DummyFocusItem = "BOY_23";
        }

        private struct Grid
        {
            public const string FormTypes = "BOY_14";
            public const string TargetUsers = "BOY_15";
        }

        private struct OptionButton
        {
            public const string SourceUser = "BOY_8";
            public const string SourceFolder = "BOY_9";
            public const string TargetUser = "BOY_10";
            public const string TargetFolder = "BOY_11";
        }

        private struct StaticText
        {
            public const string WhereToCopyFrom = "BOY_1";
            public const string WhereToCopyTo = "BOY_3";
            public const string LogOutWarning = "BOY_4";
        }

        /// <summary>
        /// These data sources are bound to the folder fields, the user combo and the option
        /// buttons. Event handlers write the options here, and Execute reads every choice from
        /// here.
        /// </summary>
        private struct Userdatasource
        {
            public const string SourceOption = "BOY_18";
            public const string TargetOption = "BOY_19";
            public const string SourceFolder = "BOY_20";
            public const string TargetFolder = "BOY_21";
            public const string SourceUser = "BOY_22";
        }

        #endregion
    }
}
