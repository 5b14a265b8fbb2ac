/*
 * Builds and drives a SAP Business One form for editing search configurations stored in the
 * @BOY_63_SCONFIG user table, reacting to item, form-data and menu events. DesignForm builds the
 * layout or reloads it from XML, and OpenForm fills the category combo and can find a record by
 * code. Item events check required fields before OK, import, export, pick users and pick a
 * universal function. A choose-from-list Before event stores target fields that a later event on
 * form type 9999 reads to add a New button there. Data and menu events pick the pane level, assign
 * new codes, block removing or duplicating non-deletable configurations and refresh the search
 * toolbar.
 */
using System;
using System.Drawing;
using B1Search.Control;
using B1Search.LRF;
using B1Search.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using UniversalFunctions.View;
using Translation = B1Search.LRF.Translation;
using ImportExportController = B1Search.Control.ImportExportController;

namespace B1Search.View
{
    /// <summary>
    /// Form adapter whose handlers receive events for every form type, so each handler first checks
    /// FormTypeEx or TypeEx before acting; the 9999 branch in EventItem is the one exception that
    /// acts on another form.
    /// </summary>
    public class SearchCustomizationForm : ModuleFormAdapter
    {
        public const String FormType = "BOY_63_SC";
        /// <summary>
        /// Pane levels. Items added through AddToPane(Panelevels.Custom, ...) belong to level 2.
        /// Data load chooses level 1 for configurations whose SearchType is not Custom.
        /// </summary>
        private struct Panelevels
        {
            public const Int32 Predefined = 1;

            public const Int32 Custom = 2;
        }

        private struct StaticText
        {
            public const String Code = "BOY_1";

            public const String Name = "BOY_2";

            public const String Remarks = "BOY_3";

            public const String GroupName = "BOY_9";

            public const String Sql = "BOY_16";

            public const String ResultString = "BOY_17";

            public const String UniversalFunction = "BOY_21";

            public const String ActivatorString = "BOY_23";

            public const String Users = "BOY_25";

            public const String UfStringExplation = "BOY_30";

            public const String UfStringExplationLine2 = "BOY_32";

            public const String Category = "BOY_S1";
        }

        public struct EditText
        {
            public const String Code = "BOY_4";

            public const String Name = "BOY_5";

            public const String Remarks = "BOY_6";

            public const String GroupName = "BOY_10";

            public const String SearchType = "BOY_11";

            public const String Sql = "BOY_15";

            public const String ResultString = "BOY_18";

            public const String UniversalFunction = "BOY_19";

            public const String ActivatorString = "BOY_24";

            public const String Users = "BOY_26";
        }

        private struct LinkedButtons
        {
            public const String UniversalFunction = "BOY_20";
        }

        private struct Buttons
        {
            public const String Import = "BOY_7";

            public const String Export = "BOY_8";

            public const String SelectUsers = "BOY_27";
        }

        private struct Checkboxs
        {
            public const String Active = "BOY_12";
        }

        private struct RadioButton
        {
            public const String UserInclude = "BOY_28";

            public const String UserExclude = "BOY_29";
        }

        private struct ChooseFromList
        {
            public const String UniversalFunction = "BOY_22";
        }

        private struct ChooseFromListForm
        {
            public struct Button
            {
                public const String New = "BOY_31";
            }
        }

        private struct Combobox
        {
            public const String Category = "BOY_CB1";
        }

        #region Constructors

        public SearchCustomizationForm(AddonData addonData)
            : base(addonData) { }

        #endregion

        #region Event handling

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                #region OK

                // Before the OK press in add or update mode, a new record gets its code first, so
                // the Code check below can pass even when the user left Code empty.
                if (pVal.IsItemPressed("1", EventState.Before)
                    && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    if (pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm);
                    }

                    // Code, Name and GroupName are required for every configuration. Setting
                    // BubbleEvent to false cancels the save.
                    if (String.IsNullOrEmpty(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString()) ||
                        String.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()) ||
                        String.IsNullOrEmpty(eventForm.EditTexts[EditText.GroupName].GetDataSourceValueAsString()))
                    {
                        Notification.StatusbarError(Translation.CodeNameAndGroupNameNeedToBeFilled);
                        pVal.BubbleEvent = false;
                        return;
                    }

                    // make sure that the resultstring and the sql is filled in if it's editable (cusomized, user created)
                    String code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

                    var config = SearchCustomizationController.GetConfiguration(code);

                    // A null config means the code is not stored yet, so it is treated like a
                    // user-created one. Configurations with CanDelete also need a result string
                    // and SQL, while non-deletable (predefined) ones skip this check.
                    if (config == null || config.CanDelete)
                    {
                        if ((String.IsNullOrEmpty(eventForm.EditTexts[EditText.ResultString].GetDataSourceValueAsString()) ||
                            String.IsNullOrEmpty(eventForm.EditTexts[EditText.Sql].GetDataSourceValueAsString())))
                        {
                            Notification.StatusbarError(Translation.ResultStringAndSQLAreMandatory);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    // Reached only after both checks pass, so open search forms are closed before
                    // the save runs.
                    CloseAllSearchForms();
                }
                    #endregion OK
                #region After add

                else if (pVal.IsItemPressed("1", EventState.After)
                    && pVal.IsFormModeAdd)
                {
                    // After an add, SetNewCode assigns the next code if the Code field is empty
                    // and puts the form on the custom pane.
                    SetNewCode(eventForm);

                    CloseAllSearchForms();
                }
                #endregion
                #region Import
                else if (pVal.IsItemPressed(Buttons.Import))
                {
                    // Import may load one file into this form or open the multi-import form;
                    // either way, open search forms are closed afterwards.
                    SearchCustomizationForm.Import(eventForm);
                    CloseAllSearchForms();
                }
                #endregion
                #region Export
                else if (pVal.IsItemPressed(Buttons.Export))
                {
                    // Default searches are refused with a message box instead of being exported.
                    if (!SearchCustomizationController.IsDefaultSearch(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString()))
                    {
                        SearchCustomizationForm.Export(eventForm);
                    }
                    else
                    {
                        Notification.MessageBox(Translation.YouCannotExportDefaultConfigurations);
                    }
                }
                #endregion
                #region Select users
                else if (pVal.IsItemPressed(Buttons.SelectUsers))
                {
                    // Opens the user picker, which targets the Users edit text on this form.
                    Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users);
                }
                #endregion
                #region Universal function
                else if (pVal.IsItemPressed(LinkedButtons.UniversalFunction))
                {
                    var selectedUf = eventForm.EditTexts[EditText.UniversalFunction].ValueAsString;
                    UniversalFunctions.View.ConfigurationForm.OpenForm(selectedUf);
                } // uf from list
                else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    // After a selection, the first selected row's Code goes into the field. OK
                    // mode is switched to update mode so the change can be saved.
                    eventForm.EditTexts[EditText.UniversalFunction].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code", 0));
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction, EventState.Before))
                {
                    // Before the list opens, these fields record where a new universal function
                    // should go. The column is empty and the row is -1 because the target is a
                    // plain edit text, not a matrix cell.
                    _addTargetFormUid = eventForm.UniqueID;
                    _addTargetItemUid = pVal.ItemUID;
                    _addTargetColUid = String.Empty;
                    _addTargetRow = -1;
                    _chooseFromListWindowAboutToBeShown = true;
                }
                #endregion
            }

            // The choose-from-list form has its own type, so this branch runs outside the FormType
            // check above.
            if (pVal.FormTypeEx == "9999") // choose from list
            {
                // The flag limits the New button to a list opened from this form's
                // universal-function field. Resetting it on load adds the button only once per
                // opening.
                if (_chooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    _chooseFromListWindowAboutToBeShown = false;
                    if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                    {
                        // Under Hebrew the layout mirrors, so the New button goes to the left of
                        // button "2" instead of the right.
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, "&" + SboTranslation.New).PlaceLeftTo("2", 3);
                    }
                    else
                    {
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, "&" + SboTranslation.New).PlaceRightTo("2", 3);
                    }
                }
                else if (pVal.IsItemPressed(ChooseFromListForm.Button.New))
                {
                    // Clicking "2" closes the list first. The universal-function configuration
                    // form then opens with the target form, item, column and row recorded when the
                    // list opened.
                    eventForm.Buttons["2"].Click();
                    UniversalFunctions.View.ConfigurationForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColUid, _addTargetRow);
                }
            }
        }

        /// <summary>
        /// Closes every open form of type BOY_63_02. It is called before save, after add, after
        /// import and before a confirmed removal.
        /// </summary>
        private static void CloseAllSearchForms()
        {
            // close any open search forms
            if (B1Form.IsAnyFormOfTypeOpen("BOY_63_02"))
            {
                var searchForms = B1Form.GetFormsOfType("BOY_63_02");

                foreach (var form in searchForms)
                {
                    form.Close();
                }
            }
        }

        private static void Import(B1Form eventForm)
        {
            // Button1 imports one file into this form, Button2 opens the import/export form, and
            // Cancel matches neither case, so nothing happens.
            var importOption = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations,
                                                   SboTranslation.One,
                                                   SboTranslation.Multiple,
                                                   SboTranslation.Cancel, MessageBoxButton.Button1);

            switch (importOption)
            {
                case MessageBoxButton.Button1:
                    {
                        var fileName = OpenFileDialog.ChooseFile();
                        if (!String.IsNullOrEmpty(fileName))
                        {
                            // Activating menu 1282 runs this class's own 1282 handler, which
                            // assigns a code, focuses Code and disables menu 1287. The file is
                            // then imported into the form in that state.
                            if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            {
                                B1MenuItem.ActivateMenuItem("1282");
                            }

                            // The file is checked first; a file that is not a search customization
                            // only produces a message box.
                            if (ImportExportController.IsSearchCustomization(fileName))
                            {
                                ImportExportController.Import(fileName, eventForm);
                            }
                            else
                            {
                                Notification.MessageBox(String.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, B1Search.LRF.Translation.SearchCustomization));
                            }
                        }
                    }
                    break;
                // ImportExportForm is opened with 1 here and with 2 from ExportMultiple.
                case MessageBoxButton.Button2:
                    {
                        ImportExportForm.OpenForm(1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Offers a single-record export only when a record is loaded or being edited, meaning OK
        /// or update mode. Any other mode goes straight to the multi-export form.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE
                || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var exportOption = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
                                                       SboTranslation.This,
                                                       SboTranslation.Multiple,
                                                       SboTranslation.Cancel, MessageBoxButton.Button1);

                switch (exportOption)
                {
                    case MessageBoxButton.Button1:
                        {
                            var fileName = SaveFileDialog.ChooseFile();
                            // A cancelled save dialog returns an empty name and ends the export
                            // without a success message.
                            if (String.IsNullOrEmpty(fileName))
                            {
                                return;
                            }
                            ImportExportController.Export(eventForm, fileName);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        {
                            ExportMultiple();
                        }
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Refreshes the controller's configuration data before ImportExportForm.OpenForm(2) runs.
        /// </summary>
        private static void ExportMultiple()
        {
            SearchCustomizationController.Refresh();
            ImportExportForm.OpenForm(2);
        }
        #endregion

        #region Data event handling

        /// <summary>
        /// Handles data events only for this form type. Load sets menu state and pane level, and
        /// successful add, update or delete reloads the toolbar.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case FormType:
                {
                    // After a successful load, menu 1287 is enabled again; the 1281 and 1282
                    // handlers disable it. A stored configuration with a SearchType other than
                    // Custom shows pane 1. A missing or Custom configuration shows pane 2.
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        eventForm.EnableMenu("1287", true);
                        var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();
                        var config = SearchCustomizationController.GetConfiguration(code);

                        if (config != null && config.SearchType != SearchType.Custom)
                        {
                            eventForm.PaneLevel = Panelevels.Predefined;
                        }
                        else
                        {
                            eventForm.PaneLevel = Panelevels.Custom;
                        }
                    }
                    else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                    {
                        // Failed actions leave the toolbar untouched.
                        if (pVal.ActionSuccess)
                        {
                            ReloadToolbarForm();
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes the controller's data, then reloads the search toolbar form.
        /// </summary>
        public static void ReloadToolbarForm()
        {
            SearchCustomizationController.Refresh();
            SearchToolbarForm.ReloadToolbarForm();
        }
        #endregion

        #region Event menu

        /// <summary>
        /// Handles menus by UID. The 1283 and 1287 cases act only in the Before phase and can
        /// cancel the menu action through BubbleEvent.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // In this menu case a new code is assigned, Code gets focus and menu 1287 is
                // disabled until the next successful data load.
                case "1282":
                    {
                        if (eventForm.TypeEx == FormType)
                        {
                            SetNewCode(eventForm);
                            eventForm.EditTexts[EditText.Code].Focus();
                            eventForm.EnableMenu("1287", false);
                        }
                    }

                    break;
                case "1281":
                    {
                        if (eventForm.TypeEx == FormType)
                        {
                            eventForm.EditTexts[EditText.Code].Focus();
                            eventForm.EnableMenu("1287", false);
                        }
                    }

                    break;
                case "1283":
                {
                    // The three steps each check BubbleEvent, so a block by an earlier step skips
                    // the later ones. For example, a non-deletable configuration shows an error
                    // and gets no confirmation prompt. A deletable one removes its code from user
                    // defaults only after the user confirms.
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

                        var config = SearchCustomizationController.GetConfiguration(code);

                        if (config != null && !config.CanDelete)
                        {
                            Notification.StatusbarError(Translation.YouCannotRemovePredefinedConfigurations);
                            pVal.BubbleEvent = false;
                        }

                        if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                        }

                        if (pVal.BubbleEvent)
                        {
                            CloseAllSearchForms();
                            SearchCustomizationController.RemoveCodeFromUserDefaults(code);
                        }
                    }

                    break;
                }
                case "1287":
                {
                    // The 1287 case refuses non-deletable configurations with a status-bar error.
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

                        var config = SearchCustomizationController.GetConfiguration(code);

                        if (config != null && !config.CanDelete)
                        {
                            Notification.StatusbarError(Translation.YouCannotDuplicatePredefinedConfigurations);
                            pVal.BubbleEvent = false;
                        }

                        if (pVal.BubbleEvent)
                        {
                            // The code is cleared first because SetNewCode only assigns when Code
                            // is empty. Without this step, the copy would keep the source record's
                            // code.
                            eventForm.EditTexts[EditText.Code].SetDatasourceValue(String.Empty);
                            SetNewCode(eventForm);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Fills the Code data source with GetNextCode only when it is empty, so an existing code
        /// is kept. The form always switches to the custom pane.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

            if (code == String.Empty)
            {
                var nextCode = SearchCustomizationController.GetNextCode();
                eventForm.EditTexts[EditText.Code].SetDatasourceValue(nextCode);
            }

            eventForm.PaneLevel = Panelevels.Custom;
        }

        #endregion

        #region Form design and loading

        public static void OpenForm(string code)
        {
            var eventForm = DesignForm();

            try
            {
                // Freezing keeps the form from redrawing while it is filled. The finally block
                // unfreezes it even if a step throws.
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();

                var categories = ConfigurationCategoriesController.GetCategoriesAsValidValues();
                eventForm.ComboBoxes[Combobox.Category].SetValidValues(categories);

                // Code cannot be edited in OK mode, so a loaded record keeps its key.
                eventForm.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                // With a code given, the form switches to find mode, writes the code and clicks
                // button "1" to load that record. Without a code, the form opens as DesignForm
                // left it.
                if (!String.IsNullOrEmpty(code))
                {
                    eventForm.SwitchToFind();
                    eventForm.EditTexts[EditText.Code].Value = code;
                    eventForm.Buttons["1"].Click();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from GetFromXml when that yields one. Otherwise it builds every item,
        /// places them and calls SaveToXML at the end.
        /// </summary>
        private static B1Form DesignForm()
        {
            const int labelWidth = 100;
            const int width = 150;
            const string tableName = "@BOY_63_SCONFIG";
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                // Creates an 824 by 444 form with a fixed border, bound to the BOY_63_SCONFIG
                // table, with a choose-from-list over BOY_41_FUNCTIONS.
                eventForm = new B1Form(Translation.SearchCustomization, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 824, 444, "BOY_63_SCONFIG");
                eventForm.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS");

                // static text
                var code = eventForm.StaticTexts.Add(StaticText.Code, SboTranslation.Code, labelWidth);
                var name = eventForm.StaticTexts.Add(StaticText.Name, SboTranslation.Name, labelWidth);
                var groupName = eventForm.StaticTexts.Add(StaticText.GroupName, Translation.GroupName, labelWidth);
                var category = eventForm.StaticTexts.Add(StaticText.Category, SboTranslation.Category, labelWidth);
                var remarks = eventForm.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, width - 90);
                var resultstring = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.ResultString, Translation.ResultString, labelWidth);
                var sql = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.Sql, SboTranslation.Sql, labelWidth);
                var uf = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.UniversalFunction, Translation.UniversalFunction, labelWidth);
                var uffield = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.ActivatorString, "UF string", width - 90);
                var users = eventForm.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, labelWidth);
                var ufExpl = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.UfStringExplation, Translation.YouCanUse, 300);
                var ufExpl2 = eventForm.StaticTexts.AddToPane(Panelevels.Custom, StaticText.UfStringExplationLine2, Translation.InTheUf, 300);
                ufExpl.ForeColorEx = Color.Maroon;
                ufExpl2.ForeColorEx = Color.Maroon;

                // edit text
                var txtCode = eventForm.EditTexts.Add(EditText.Code, SboTranslation.Code, tableName, "Code", width);
                var txtName = eventForm.EditTexts.Add(EditText.Name, SboTranslation.Name, tableName, "Name", width);
                var txtGroupName = eventForm.EditTexts.Add(EditText.GroupName, Translation.GroupName, tableName, "U_BOY_GNAME", width);
                // The search type field has no label, is disabled and is later moved to negative
                // coordinates. It stays bound to U_BOY_STYPE while out of sight.
                var txtSearchType = eventForm.EditTexts.Add(EditText.SearchType, string.Empty, tableName, "U_BOY_STYPE", width);
                txtSearchType.Enabled = false;

                var txtRemarks = eventForm.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, tableName, "U_BOY_RMKS", 425, 58, false);
                var ckbActive = eventForm.CheckBoxes.Add(Checkboxs.Active, SboTranslation.Active, tableName, "U_BOY_ACTIVE");
                var txtSql = eventForm.EditTexts.AddTextAreaToPane(Panelevels.Custom, EditText.Sql, SboTranslation.Sql, tableName, "U_BOY_SQL", 665, 251, true);
                var txtResultString = eventForm.EditTexts.AddToPane(Panelevels.Custom, EditText.ResultString, Translation.ResultString, tableName, "U_BOY_RESTRING", 665);
                var txtUfField = eventForm.EditTexts.AddToPane(Panelevels.Custom, EditText.ActivatorString, "UF string", tableName, "U_BOU_ACSTRING", labelWidth);
                var txtUf = eventForm.EditTexts.AddToPane(Panelevels.Custom, EditText.UniversalFunction, Translation.UniversalFunction, tableName, "U_BOY_UFUNCTION", width);
                var txtUsers = eventForm.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, tableName, "U_BOY_USR", 420);

                txtUf.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

                var linkUf = eventForm.LinkedButtons.AddToPane(Panelevels.Custom, LinkedButtons.UniversalFunction, EditText.UniversalFunction, BoLinkedObject.lf_None);

                // buttons
                eventForm.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);
                var btnImport = eventForm.Buttons.Add(Buttons.Import, SboTranslation.Import);
                btnImport.PlaceLeftTo(Buttons.Export);
                var btnBrowseUsers = eventForm.Buttons.Add(Buttons.SelectUsers, "..", 20, 14);

                // radio buttons users
                B1OptionBtn optIncludeUsers = eventForm.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, tableName, "U_BOY_USRS", String.Empty);
                B1OptionBtn optExcludeUsers = eventForm.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, tableName, "U_BOY_USRS", RadioButton.UserInclude);
                optIncludeUsers.Width = optExcludeUsers.Width = 90;
                optIncludeUsers.ValOn = "0";
                optIncludeUsers.ValOff = "1";

                optExcludeUsers.ValOn = "1";
                optExcludeUsers.ValOff = "0";

                var txtCategory = eventForm.ComboBoxes.Add(Combobox.Category, true, tableName, "U_BOY_CATE", 150);
                // add textboxes
                code.Move(5, 5);
                // Code is moved to 5,5 first, and the label and field pairs are laid out starting
                // from it. Most other items are then placed relative to these.
                eventForm.PlaceItems(Panelevels.Custom, true,
                    code, txtCode,
                    name, txtName,
                    groupName, txtGroupName,
                    category, txtCategory,
                    users, txtUsers);

                txtSearchType.Move(-15, -15);

                remarks.PlaceRightTo(txtCode);
                txtRemarks.PlaceRightTo(remarks);

                resultstring.PlaceBelow(users, 5);
                txtResultString.PlaceRightTo(resultstring);
                sql.PlaceBelow(resultstring);
                txtSql.PlaceRightTo(sql);

                btnBrowseUsers.PlaceRightTo(txtUsers, 1);
                optIncludeUsers.PlaceRightTo(btnBrowseUsers, 2);
                optExcludeUsers.PlaceRightTo(optIncludeUsers);

                resultstring.LinkTo(txtResultString);
                sql.LinkTo(txtSql);

                // The bottom block is placed upward from button "1": Active sits above it, and the
                // universal-function row and its explanation sit above that.
                ckbActive.PlaceAboveEx("1");
                uf.PlaceAboveEx(ckbActive);
                txtUf.PlaceRightTo(uf);
                txtUf.LinkToLinkButton(linkUf);
                uffield.PlaceRightTo(txtUf);
                txtUfField.PlaceRightTo(uffield);

                ufExpl.PlaceRightTo(txtUfField, 5);
                ufExpl2.PlaceBelow(ufExpl, 4);

                // Tab order runs through the main fields only. Remarks, category and the option
                // buttons are left out.
                eventForm.SetTabOrder(txtCode, txtName, txtGroupName, txtUsers, txtResultString, txtSql, txtUf, txtUfField);

                eventForm.Buttons.AddHelpButton("BOY_5");
                eventForm.Buttons.AddHelpButton("BOY_10");
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Custom, "BOY_18");
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Custom, "BOY_15");
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Custom, "BOY_19");
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Custom, "BOY_24");

                // Record browsing uses the Code field, the same field OpenForm fills before its
                // find.
                eventForm.BrowseBy = EditText.Code;
                eventForm.AddSupportForHebrewLanguage();
                // Saving the layout lets GetFromXml return it on later opens, skipping this design
                // block.
                eventForm.SaveToXML();
            }

            return eventForm;
        }
        #endregion

        /// <summary>
        /// Instance state shared between the choose-from-list Before event on this form and the
        /// later events on form type 9999. Both must reach the same instance for the New button to
        /// appear and open with a target.
        /// </summary>
        private bool _chooseFromListWindowAboutToBeShown;
        private string _addTargetFormUid;
        private string _addTargetItemUid;
        private string _addTargetColUid;
        private int _addTargetRow;
    }
}
