/*
 * Drives the SAP Business One form that edits batch configurations of universal functions, stored
 * as rows of the @BOY_41_UFBATCHES table. DesignForm builds the layout once and saves it as XML;
 * OpenForm shows it, optionally on a given code. The item and data handlers act only when the
 * event's form type equals FormType, and the menu handler checks it for the standard menus.
 * Together they fill in new codes from UniversalFunctionBatchController and require a code and
 * name before saving. They also show the SQL field only for one kind of function, block removal
 * while a schedule uses the configuration, and call UniversalFunctionBatchController.Refresh after
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    internal class BatchConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the form type the handlers filter on and as the key under which
        /// DesignForm loads and saves the layout XML.
        /// </summary>
        public const string FormType = "BOY_41_BATCHCFFORM";

        public BatchConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Calls the base handler first and then dispatches on the pressed item or chosen list; the
        /// branches are exclusive, so one event triggers at most one of them.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // In add mode a missing code is filled in first, so the check that follows mainly
                // catches an empty name; in update mode both fields are checked as they stand.
                // Clearing BubbleEvent stops the save.
                if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    if (pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm);
                    }

                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString()) || string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()))
                    {
                        Notification.StatusbarError(Translation.CodeNameAndUF);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed("1", EventState.After))
                {
                    // After item 1 acts, add mode asks for a new code again, which SetNewCode
                    // writes only if the code field is empty at that moment; the batch list is
                    // refreshed in every mode.
                    if (pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm);
                    }

                    UniversalFunctionBatchController.Refresh();
                }
                else if (pVal.IsItemPressed(Buttons.SelectUsers))
                {
                    Shared.SelectUsers.OpenForm(eventForm, SAPbouiCOM.BoFormItemTypes.it_EDIT, EditText.Users);
                }
                else if (pVal.IsItemPressed(Buttons.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    // Takes the Code column of the first selected row. The configuration for that
                    // code decides which extra fields are shown before the value is stored in
                    // U_BOY_UNI through the edit text's data source.
                    string value = pVal.SelectedObjects.GetValueAsString("Code", 0);

                    Configuration configForSelectedUniversalFunction = UniversalFunctionController.GetConfiguration(value);
                    ChangeVisibleItemsBasedOnFunction(eventForm, configForSelectedUniversalFunction);

                    eventForm.EditTexts[EditText.UniversalFunction].SetDatasourceValue(value);
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED && pVal.BeforeAction == false && pVal.ItemUID.StartsWith(LinkedButton.UniversalFunction))
                {
                    // Link buttons are matched by ID prefix; the button's LinkTo names the edit
                    // text whose value is the configuration code opened in ConfigurationForm.
                    string linkTo = ((B1Item)eventForm.LinkedButtons[pVal.ItemUID]).InnerItem.LinkTo;
                    string code = eventForm.EditTexts[linkTo].GetDataSourceValueAsString();

                    ConfigurationForm.OpenForm(code);
                }
            }
        }

        /// <summary>
        /// After a successful update the batch list is refreshed. After a successful load, menu
        /// 1287 is enabled and the SQL field's visibility follows the function stored in U_BOY_UNI
        /// of the loaded row.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                {
                    UniversalFunctionBatchController.Refresh();
                }
                else if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    eventForm.EnableMenu("1287", true);
                    B1DBDatasource batch = eventForm.DBDatasources["@BOY_41_UFBATCHES"];
                    Configuration configForSelectedUniversalFunction = UniversalFunctionController.GetConfiguration(batch.GetValueAsString("U_BOY_UNI"));
                    ChangeVisibleItemsBasedOnFunction(eventForm, configForSelectedUniversalFunction);
                }
            }
        }

        /// <summary>
        /// Shows the SQL label and box, and hides the no-options text, only when a configuration is
        /// given and its Function equals Module.GetPaneLevelAsString(10). A null configuration, as
        /// the menu handlers pass, always gives the other layout. Focus moves to the name field
        /// first.
        /// </summary>
        private static void ChangeVisibleItemsBasedOnFunction(B1Form eventForm, Configuration universalFunction)
        {
            eventForm.EditTexts[EditText.Name].Focus();

            if (universalFunction != null && universalFunction.Function == Module.GetPaneLevelAsString(10))
            {
                eventForm.StaticTexts[StaticText.Sql].Visible = true;
                eventForm.EditTexts[EditText.Sql].Visible = true;
                eventForm.StaticTexts[StaticText.NoAdditionalOptions].Visible = false;
            }
            else
            {
                eventForm.StaticTexts[StaticText.Sql].Visible = false;
                eventForm.EditTexts[EditText.Sql].Visible = false;
                eventForm.StaticTexts[StaticText.NoAdditionalOptions].Visible = true;
            }
        }

        /// <summary>
        /// The prompt offers one, multiple or cancel, with the first button as default; only the
        /// first answer imports anything, and every other answer does nothing here.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var answer = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
            switch (answer)
            {
                case MessageBoxButton.First:
                    string fileName = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();
                    // An empty file name skips the import entirely, including the mode switch.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // The form is switched to add mode before the file is checked, so a
                        // rejected file still leaves the form in add mode.
                        if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282"); // Add Mode
                        }

                        if (UniversalFunctionBatchImportExportController.IsUFBatchXmlFile(fileName))
                        {
                            UniversalFunctionBatchImportExportController.Import(fileName, eventForm);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.UFBatchConfiguration));
                        }
                    }

                    break;

                case MessageBoxButton.Second:
                    break;
            }
        }

        /// <summary>
        /// The choice between this record and multiple records is offered only in OK or update
        /// mode; in every other mode export goes straight to ExportMultiple.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if ((eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE || eventForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
            {
                var answer = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);

                switch (answer)
                {
                    case MessageBoxButton.First:
                        string fileName = SBO.UI.Dialogs.SaveFileDialog.ChooseFile();
                        // When no file name comes back, nothing is exported and no success message
                        // is shown.
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            UniversalFunctionBatchImportExportController.Export(eventForm, fileName);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }

                        break;

                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        private static void ExportMultiple()
        {
            UniversalFunctionBatchController.Refresh();
            Addon.SetupEventFilter();
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The add-on's own menu entry opens an empty form before the menu action runs and does
            // not depend on the current form type.
            if (pVal.MenuUID == "BOY_41_UFBATCH")
            {
                if (pVal.BeforeAction)
                {
                    BatchConfigurationForm.OpenForm(string.Empty);
                }
            }
            else if (pVal.MenuUID == "1282")
            {
                // Entering add mode assigns the next code, returns to the layout with SQL hidden,
                // focuses the code, disables duplicate and refreshes the batch list.
                if (eventForm.TypeEx == FormType)
                {
                    SetNewCode(eventForm);
                    ChangeVisibleItemsBasedOnFunction(eventForm, null);
                    eventForm.EditTexts[EditText.Code].Focus();
                    eventForm.EnableMenu("1287", false); //duplicate
                    UniversalFunctionBatchController.Refresh();
                }
            }
            else if (pVal.MenuUID == "1281")
            {
                // Menu 1281 resets the layout and disables duplicate as add mode does, but leaves
                // the code untouched and does not refresh.
                if (eventForm.TypeEx == FormType)
                {
                    ChangeVisibleItemsBasedOnFunction(eventForm, null);
                    eventForm.EditTexts[EditText.Code].Focus();
                    eventForm.EnableMenu("1287", false); //duplicate
                }
            }
            else if (pVal.MenuUID == "1283")
            {
                // Before removal, a schedule whose BatchConfiguration equals this code blocks it
                // with an error naming the first such schedule; otherwise the user must confirm.
                // Each step checks BubbleEvent first, so a block set earlier skips the later
                // steps.
                if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                {
                    var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();
                    var schedule = UniversalFunctionScheduleController.GetSchedules().FirstOrDefault(x => x.BatchConfiguration == code);

                    if (pVal.BubbleEvent && schedule != null)
                    {
                        Notification.StatusbarError(string.Format(Translation.ThisConfigurationIsUsedByAScheduleWithTheNameTheConfigurationCannotBeDeletedUntilItIsNoLongerInUse, schedule.Name));
                        pVal.BubbleEvent = false;
                    }

                    if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                    {
                        pVal.BubbleEvent = false;
                    }
                    else if (pVal.BubbleEvent)
                    {
                        ChangeVisibleItemsBasedOnFunction(eventForm, null);
                        UniversalFunctionBatchController.Refresh();
                    }
                }

                // After the action runs, the batch list is refreshed again.
                if (pVal.BeforeAction == false && eventForm.TypeEx == FormType)
                {
                    UniversalFunctionBatchController.Refresh();
                }
            }

            // Duplicate
            else if (pVal.MenuUID == "1287")
            {
                // After a duplicate the form always gets the next code, overwriting the field,
                // since SetNewCode would keep a non-empty code. Duplicate then stays disabled
                // until the next successful load enables it.
                if (eventForm.TypeEx == FormType && pVal.BeforeAction == false)
                {
                    eventForm.EnableMenu("1287", false);
                    SetNewAutoCode(eventForm);
                }
            }
        }

        /// <summary>
        /// Writes the next code only when the field is exactly string.Empty; any existing value,
        /// even whitespace, is kept.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            var code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

            if (code == string.Empty)
            {
                string nextCode = UniversalFunctionBatchController.GetNextCode();
                eventForm.EditTexts[EditText.Code].SetDatasourceValue(nextCode);
            }
        }

        private static void SetNewAutoCode(B1Form eventForm)
        {
            string nextCode = UniversalFunctionBatchController.GetNextCode();
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(nextCode);
        }

        #region Form Logic

        /// <summary>
        /// Freezes the form during setup and unfreezes it in finally, so an exception still lets it
        /// redraw. A non-empty code is written into the code field and item 1 is clicked so the
        /// form acts on that code. An empty or null code just shows the form.
        /// </summary>
        public static void OpenForm(string codeToOpen)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // The code field cannot be edited while the form is in OK mode.
                form.EditTexts[EditText.Code].SetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Ok, false);

                if (!string.IsNullOrEmpty(codeToOpen))
                {
                    form.EditTexts[EditText.Code].ValueAsString = codeToOpen;
                    form.Buttons["1"].Click();
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// GetFromXml returns the saved layout for FormType when one exists. Only when it returns
        /// null are the items created, placed and saved with SaveToXML, so layout changes here take
        /// effect only where no saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                int localFormWidth = 810;
                int localFormHeigth = 400;
                const string batchTable = "@BOY_41_UFBATCHES";

                form = new B1Form(Translation.UnversalFunctionBatchConfiguration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, localFormWidth, localFormHeigth, "BOY_41_UFBATCH", true);

                // ChooseFromList
                const string huntPropertyName = "U_BOY_FUNC";
                int firstValue = 10;
                int secondValue = 11;
                // Restricts the list to records whose U_BOY_FUNC is 10 or 11 padded to eight
                // digits, that is "00000010" and "00000011".
                var conditions = new B1Conditions(huntPropertyName, new List<string> { firstValue.ToString().PadLeft(8, '0'), secondValue.ToString().PadLeft(8, '0') });
                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS", false, conditions);

                // Static
                var code = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
                var name = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
                var remark = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
                var sqt = form.StaticTexts.Add(StaticText.Sql, Translation.SQL, 100);
                var users = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 100);
                var didYouKnow = form.StaticTexts.Add(StaticText.DidYouKnow, Translation.DidYouKnowThatYouCanRunTheseOnASchedule, 245);
                var selectUniversalFunction = form.StaticTexts.Add(StaticText.SelectUniversalFunction, Translation.SelectUF, 100);
                didYouKnow.ForeColorEx = System.Drawing.Color.Maroon;
                var additionalFunctionIsNotRequired = form.StaticTexts.Add(StaticText.NoAdditionalOptions, Translation.NoAdditionalOptions, 200);

                // Edit
                var code2 = form.EditTexts.Add(EditText.Code, SboTranslation.Code, batchTable, "Code", 150);
                var name2 = form.EditTexts.Add(EditText.Name, SboTranslation.Name, batchTable, "Name", 150);
                var remark2 = form.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, batchTable, "U_BOY_REMARK", 425, 44, false);

                // Checkboxs
                var active = form.CheckBoxes.Add(Checkboxs.Active, SboTranslation.Active, batchTable, "U_BOY_ACTIVE", 95);
                var showInForm = form.CheckBoxes.Add(Checkboxs.ShowInForm, Translation.ShowAsOptionInTheBatchRunnerForm, batchTable, "U_BOY_SHOWIF", 225);
                var logging = form.CheckBoxes.Add(Checkboxs.Logging, Translation.LoggingEnabled, batchTable, "U_BOY_LOGGING", 110);

                var sql = form.EditTexts.AddTextArea(EditText.Sql, SboTranslation.Sql, batchTable, "U_BOY_SQL", 665, 235, true);
                var usersText = form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, batchTable, "U_BOY_USERS", 420);
                var uni = form.EditTexts.Add(EditText.UniversalFunction, Translation.UniversalFunction, batchTable, "U_BOY_UNI", 150);

                // Buttons
                var export = form.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);
                var import = form.Buttons.Add(Buttons.Import, SboTranslation.Import);
                import.PlaceLeftTo(Buttons.Export);
                var selectUsers = form.Buttons.Add(Buttons.SelectUsers, "..", 20, 14);

                // RadioButtons
                var includeUsers = form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, batchTable, "U_BOY_USETTINGS", string.Empty);
                // Both option buttons write to U_BOY_USETTINGS: include stores "0" and exclude
                // stores "1". Each button's ValOff is the other's ValOn.
                var excludeUsers = form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, batchTable, "U_BOY_USETTINGS", RadioButton.UserInclude);
                includeUsers.Width = 90;
                excludeUsers.Width = 90;
                includeUsers.ValOn = "0";
                includeUsers.ValOff = "1";
                excludeUsers.ValOn = "1";
                excludeUsers.ValOff = "0";

                //Place Items Visual
                code.Move(5, 5);
                form.PlaceItems(2, true, code, code2, name, name2, selectUniversalFunction, uni);
                // Items are placed relative to ones placed before them, so this order has to be
                // kept when items are added or moved.
                users.PlaceBelow(selectUniversalFunction, 5);
                form.PlaceItems(2, true, users, usersText, sqt, sql);
                additionalFunctionIsNotRequired.PlaceBelow(usersText);
                remark.PlaceRightTo(code2);
                remark2.PlaceRightTo(remark);
                selectUsers.PlaceRightTo(usersText, 1);
                includeUsers.PlaceRightTo(selectUsers, 2);
                excludeUsers.PlaceRightTo(includeUsers);
                // The checkboxes are anchored above item 1 and the hint text to the right of item
                // 2, so they follow those items rather than the fields.
                active.PlaceAboveEx("1", 10);
                logging.PlaceRightTo(active);
                showInForm.PlaceRightTo(logging);
                didYouKnow.PlaceRightTo("2", 1);

                // Set some property to items
                uni.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");
                var linkedButtonElement = form.LinkedButtons.Add(LinkedButton.UniversalFunction, EditText.UniversalFunction, SAPbouiCOM.BoLinkedObject.lf_UserDefinedObject);
                uni.LinkToLinkButton(linkedButtonElement);
                // The SQL pair starts hidden until ChangeVisibleItemsBasedOnFunction shows it for
                // the matching function; the import and export buttons are also hidden in the
                // saved layout.
                sql.Visible = false;
                sqt.Visible = false;

                import.Visible = false;
                export.Visible = false;

                // Tab Order
                form.SetTabOrder(code2, name2, uni, remark2, usersText, sql);

                // Browse
                form.BrowseBy = EditText.Code;

                // Ensure Hebrew support
                form.AddSupportForHebrewLanguage();

                // Save the layout
                form.SaveToXML();
            }

            return form;
        }

        #endregion Form Logic

        #region Form itme logic

        /// <summary>
        /// Item IDs of the form's controls. Every handler looks items up by these constants, so
        /// they must stay unique within the form and match the saved layout XML.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Name = "BOY_S2";
            public const string Remarks = "BOY_S3";
            public const string Sql = "BOY_S4";
            public const string Users = "BOY_S5";
            public const string DidYouKnow = "BOY_S6";
            public const string SelectUniversalFunction = "BOY_S7";
            public const string NoAdditionalOptions = "BOY_S8";
        }

        /// <summary>
        /// Public, unlike the other ID groups, so code outside this class can address these edit
        /// texts.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Name = "BOY_E2";
            public const string Remarks = "BOY_E3";
            public const string Sql = "BOY_E4";
            public const string Users = "BOY_E5";
            public const string UniversalFunction = "BOY_E6";
        }

        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_CF1";
        }

        private struct Buttons
        {
            public const string Import = "BOY_B4";
            public const string Export = "BOY_B3";
            public const string SelectUsers = "BOY_B2";
        }

        private struct RadioButton
        {
            public const string UserInclude = "BOY_R1";
            public const string UserExclude = "BOY_R2";
        }

        private struct Checkboxs
        {
            public const string Active = "BOY_CB1";
            public const string ShowInForm = "BOY_CB2";
            public const string Logging = "BOY_CB3";
        }

        private struct LinkedButton
        {
            public const string UniversalFunction = "BOY_L1";
        }

        #endregion Form itme logic
    }
}
