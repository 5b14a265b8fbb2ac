/*
 * Builds and runs the SAP Business One form that edits one button configuration: a header record
 * in "@BOY_BUTTONS_EX" (form type, size, users, category, active flag) and a matrix of button
 * lines in "@BOY_BUTTONSL". DesignForm creates the layout once or loads it from saved XML, and
 * OpenForm fills the combo values and, when given a code, switches to find mode and presses item
 * "1" to load that record. Pressing "1" before the action builds a Configuration from both data
 * sources and validates it, and in add mode it also assigns a fresh code. A successful add, update
 * or delete refreshes ConfigurationController and calls Addon.SetupEventFilter. Line editing,
 * choose-from-list picks, import and export are routed through the item and menu overrides to the
 * private helpers and to ImportExportController or ImportExportForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using CommonDialogFilterTypes = SBO.UI.Dialogs.CommonDialogFilterTypes;
using UF = UniversalFunctions.View;

namespace FunctionButtons.View
{
    /// <summary>
    /// The event overrides also receive events for other forms. EventItem returns early for any
    /// other form type. EventMenu checks eventForm.TypeEx only for some menus, so
    /// BOY_BUTTONS_CONFIG and BOY_BUTTONS_ADD act from whatever form raised them.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same string is the key for the saved XML layout in DesignForm and the type filter in
        /// every event handler.
        /// </summary>
        public const string FormType = "BOY_BUTTON_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Checks run in a fixed order and each match returns, so one event triggers at most one
        /// action. Before-action handlers can cancel the user's action through pVal.BubbleEvent.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // This call runs before the form-type check below and receives FormType as an argument
            // instead of relying on that check.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);
            if (pVal.FormTypeEx != FormType) return;
            // Only add or update mode reaches validation. In other modes a before-action press of
            // "1" matches neither this block nor the after-action check, and it falls through to
            // the Import test.
            if (pVal.IsItemPressed("1", EventState.BeforeAction))
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    ValidateConfiguration(pVal, eventForm);
                    return;
                }
            // After "1" has been handled, AddUpdateConfiguration acts only when the event still
            // reports add mode.
            if (pVal.IsItemPressed("1", EventState.AfterAction))
            {
                AddUpdateConfiguration(pVal, eventForm);
                return;
            }
            // Import switches the form to a new record when it is not in add mode, so in update
            // mode the press is cancelled with a status bar error. When this before-action test
            // matches in any other mode, nothing else in the chain runs. The else-if branches
            // below are reached only for events this test rejects.
            if (pVal.IsItemPressed(Button.Import, EventState.BeforeAction))
            {
                if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                {
                    Notification.StatusbarError(Translation.YouCantImportWhileBeingInUpdateMode);
                    pVal.BubbleEvent = false;
                    return;
                }
            }
            else if (pVal.IsItemPressed(Button.Export)) Export(eventForm);
            else if (pVal.IsItemPressed(Button.Import)) Import(eventForm);
            else if (pVal.IsItemPressed(Button.SelectUsers)) Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
            else
            {
                // Only a user change to the form type field, validated before the action and not
                // raised by the code itself, fills description, width and height from the form
                // type information. Returning stops the checks below from running for this event.
                if (pVal.BeforeAction)
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                        if (pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_VALIDATE && !pVal.InnerEvent && pVal.ItemChanged)
                        {
                            SetFormTypeInformation(eventForm);
                            return;
                        }
                // These two choose-from-list checks pass no explicit event state and write the
                // selected code back into the line. The later pair with EventState.BeforeAction
                // prepares ChooseFromListForm before the list opens.
                if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                    return;
                }
                if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton, ChooseFromList.MultiButton))
                {
                    ChooseMultiButton(pVal, eventForm);
                    return;
                }
                // The linked-button arrow on a universal function cell opens that function's own
                // configuration form, using the code stored in the clicked row.
                if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction))
                {
                    string code = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
                    UF.ConfigurationForm.OpenForm(code);
                    return;
                }
                // The same arrow on a multi-button cell opens MultiButtonForm for the code in that
                // row.
                if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton))
                {
                    string code = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
                    MultiButtonForm.OpenForm(code);
                    return;
                }
                // Registers this form's UniqueID, the target type and the exact cell (matrix,
                // column, row) with ChooseFromListForm, so the selection can be matched to this
                // cell later.
                if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction, EventState.BeforeAction))
                {
                    ChooseFromListForm.ReadyForOpen(eventForm.UniqueID, AddTargetType.UniversalFunction, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    return;
                }
                if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.MultiButton, ChooseFromList.MultiButton, EventState.BeforeAction))
                {
                    ChooseFromListForm.ReadyForOpen(eventForm.UniqueID, AddTargetType.MultiButton, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    return;
                }
                // Adding and removing lines is done in code rather than by the matrix itself, so a
                // new line can get a suggested button UID.
                if (pVal.IsItemPressed(Button.AddLine))
                {
                    AddLine(pVal, eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(pVal, eventForm);
                    return;
                }
            }
        }
        /// <summary>
        /// Runs before item "1" saves in add or update mode. Any entry from
        /// ConfigurationController.ValidateConfiguration is shown in a message box and the save is
        /// cancelled. In add mode there is one more check for duplicates, and then a fresh code is
        /// assigned.
        /// </summary>
        private static void ValidateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            Configuration configuration = GetConfiguration(eventForm);
            ValidationResult validationResult = ConfigurationController.ValidateConfiguration(configuration);
            bool bubbleEvent = true;
            if (validationResult.HasEntries)
            {
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Messagebox, validationResult);
                bubbleEvent = false;
            }
            // The duplicate check and the new code apply only to new records. An update keeps its
            // existing code.
            if (bubbleEvent && eventForm.Mode == BoFormMode.fm_ADD_MODE)
            {
                // The prompt is the last operand, so it appears only when Users is empty and
                // GetNumberOfTheSameConfigurations reports at least one match. If the user
                // declines, the add is cancelled. If Users is not empty, no prompt is shown.
                if (configuration.Users == string.Empty && ConfigurationController.GetNumberOfTheSameConfigurations(configuration) > 0 &&
                    !Notification.Prompt(Translation.SameConfigurationWarning))
                {
                    bubbleEvent = false;
                }
                // The code is fetched again from ConfigurationController.GetNextCode immediately
                // before the add. It replaces the code set when the form entered add mode.
                if (bubbleEvent) SetNewCode(eventForm);
            }
            // Setting this to false cancels the press of "1", so nothing is written to the
            // database.
            pVal.BubbleEvent = bubbleEvent;
        }
        /// <summary>
        /// Adds a datasource row, finds a button UID that is not yet used, writes it into U_KUID,
        /// and then reloads the matrix. The form stays frozen during these steps, and UnFreeze in
        /// the finally block runs even if a step throws.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONSL"];
                B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                int rowIndex = matrix.Data.Add(pVal, datasource, true);
                // Select is deferred, so the matrix rows are read only when
                // GetNextSuggestedItemUid enumerates them, after the Add call above.
                IEnumerable<string> buttonUidInUse = matrix.Rows.Select(x => x.GetValueAsString(Matrix.Lines.Columns.ButtonUid));
                string newButtonUid = NewButtonUidController.GetNextSuggestedItemUid(buttonUidInUse);
                // The value goes into the datasource at the index returned by Add.
                // LoadFromDataSource then refreshes the matrix from that datasource, so the UID
                // appears in the grid.
                datasource.SetValue("U_KUID", rowIndex, newButtonUid);
                matrix.LoadFromDataSource();
                // RowCount is passed as the row number, which puts the cursor on the caption cell
                // of the last matrix row.
                matrix.Columns[Matrix.Lines.Columns.Caption].Focus(matrix.RowCount);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
        /// <summary>
        /// Asks for confirmation first. RemoveSelected receives the datasource and the message to
        /// show when no line is selected, and the form stays frozen only while the removal runs.
        /// </summary>
        private void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            bool answer = Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);
            if (answer)
            {
                try
                {
                    eventForm.Freeze();
                    B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONSL"];
                    B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                    matrix.Data.RemoveSelected(pVal, datasource, true, SboTranslation.NoLineSelected);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }
        /// <summary>
        /// Writes the chosen code into the clicked cell and sets the Function column to "036",
        /// which AddFunctionTypes lists as the universal function entry. The row is loaded into the
        /// datasource, edited there, and written back, in that order.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            string value = pVal.SelectedObjects.GetValueAsString("Code");
            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            // GetLineData loads the row's current values into the datasource. SetLineData then
            // writes the whole row back, so the other columns of the line keep their values.
            matrix.GetLineData(pVal.Row);
            matrix.Columns[pVal.ColUID].SetDatasourceValue(value);
            matrix.Columns[Matrix.Lines.Columns.Function].SetDatasourceValue("036");
            matrix.SetLineData(pVal.Row);

            // Writing through the datasource does not move the form out of OK mode here. Switching
            // to update mode lets the user save the changed line with "1".
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }
        /// <summary>
        /// Same flow as ChooseUniversalFunction. The Function column gets "042", which
        /// AddFunctionTypes lists as the multi-button entry.
        /// </summary>
        private static void ChooseMultiButton(B1ItemEvent pVal, B1Form eventForm)
        {
            string value = pVal.SelectedObjects.GetValueAsString("Code");
            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);
            matrix.Columns[pVal.ColUID].SetDatasourceValue(value);
            matrix.Columns[Matrix.Lines.Columns.Function].SetDatasourceValue("042");
            matrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }
        /// <summary>
        /// Runs after "1" was processed. Only in add mode does it prepare the blank form for
        /// another record: it assigns the next code, focuses the form type field, and redraws the
        /// frozen form.
        /// </summary>
        private static void AddUpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormModeAdd)
            {
                try
                {
                    eventForm.Freeze();
                    SetNewCode(eventForm);
                    eventForm.Items[EditText.FormType].Focus();
                    eventForm.Update();
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }
        /// <summary>
        /// Builds a Configuration from the header datasource and from every row of the line
        /// datasource. ValidateConfiguration uses it for validation and for the duplicate count.
        /// </summary>
        private static Configuration GetConfiguration(B1Form eventForm)
        {
            B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
            string code = datasource.GetValueAsString("Code");
            string formtype = datasource.GetValueAsString("U_BOY_FTEX");
            int width = datasource.GetValueAsInteger("U_BOY_WDT");
            int height = datasource.GetValueAsInteger("U_BOY_HGT");
            int buttonwidth = datasource.GetValueAsInteger("U_BOY_BWDT");
            string users = datasource.GetValueAsString("U_BOY_USR");
            // The option buttons store the integer value of Shared.Model.UserSetting as their
            // ValOn, so the integer read here can be cast straight back to the enum.
            Shared.Model.UserSetting usersetting = (Shared.Model.UserSetting)datasource.GetValueAsInteger("U_BOY_USRS");
            // Only the exact value "Y" counts as active. Any other value, including an empty one,
            // gives false.
            bool isActive = datasource.GetValueAsString("U_BOY_ISAC") == "Y";
            string description = datasource.GetValueAsString("U_BOY_DCR");
            string category = datasource.GetValueAsString("U_BOY_CATEGORY");

            List<ConfigurationButton> buttons = new List<ConfigurationButton>();
            // The flush pushes edits still pending in the matrix cells into "@BOY_BUTTONSL".
            // Without it, the loop below would read values from before the user's last changes.
            eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();
            B1DBDatasource lineDatasource = eventForm.DBDatasources["@BOY_BUTTONSL"];
            // Iterates the datasource's Size rather than the matrix rows, so every line held by
            // the datasource becomes a ConfigurationButton. An empty datasource gives an empty
            // button list.
            for (int rowIndex = 0; rowIndex < lineDatasource.Size; rowIndex++)
            {
                string uid = lineDatasource.GetValueAsString("U_KUID", rowIndex);
                string buttonUid = lineDatasource.GetValueAsString("U_KUID", rowIndex);
                bool activeInOkMode = lineDatasource.GetValueAsBoolean("U_BOY_KO", rowIndex);
                bool activeInAddMode = lineDatasource.GetValueAsBoolean("U_BOY_KT", rowIndex);
                bool activeInFindMode = lineDatasource.GetValueAsBoolean("U_BOY_KS", rowIndex);
                string functionType = lineDatasource.GetValueAsString("U_BOY_KF", rowIndex);
                string fms = lineDatasource.GetValueAsString("U_BOY_KG", rowIndex);
                string fmsColumn = lineDatasource.GetValueAsString("U_BOY_KC", rowIndex);
                string fmsIdentifier = lineDatasource.GetValueAsString("U_BOY_KI", rowIndex);
                string arguments = lineDatasource.GetValueAsString("U_BOY_KM", rowIndex);
                string universalFunctionId = lineDatasource.GetValueAsString("U_BOY_KU", rowIndex);
                string multiButtonId = lineDatasource.GetValueAsString("U_BOY_MB", rowIndex);
                string category1 = lineDatasource.GetValueAsString("U_BOY_CATEGORY", rowIndex);
                buttons.Add(new ConfigurationButton(uid, buttonUid, activeInOkMode, activeInAddMode, activeInFindMode, functionType, fms, fmsColumn, fmsIdentifier,
                    arguments, universalFunctionId, multiButtonId, category1));
            }
            return new Configuration(code, formtype, width, height, buttonwidth, users, usersetting, buttons, isActive, description, category);
        }
        /// <summary>
        /// Lets the base class and the shared user-selection handler see the menu event first. The
        /// switch then handles the menus this form reacts to.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            Shared.SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_EDIT, EditText.Users, null);

            switch (pVal.MenuUID)
            {
                // Opens an empty configuration form before the action, from any form, with no
                // form-type check.
                case "BOY_BUTTONS_CONFIG":
                    if (pVal.BeforeAction) OpenForm(string.Empty);
                    break;
                // After this menu runs on this form type, a new code is assigned and menu 1287 is
                // disabled. EventFormData enables 1287 again after the next successful data load.
                case "1282":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            eventForm.Freeze();
                            SetNewCode(eventForm);
                            eventForm.Items[EditText.FormType].Focus();
                            eventForm.EnableMenu("1287", false);
                            eventForm.Update();
                        }
                        finally
                        {
                            eventForm.UnFreeze();
                        }
                    }
                    break;
                // After this menu runs on this form type, focus moves to the form type field and
                // 1287 is disabled until the next successful load.
                case "1281":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        eventForm.Items[EditText.FormType].Focus();
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
                // Runs before the action. If the user declines the confirmation, BubbleEvent is
                // set to false and the record is not removed.
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType && !Notification.Prompt(Translation.AreYouSureThatYouWantToRemoveThisButtonConfiguration))
                        pVal.BubbleEvent = false;
                    break;
                // Before the action, ImportExportController.Duplicate copies the form's data into
                // the matrix given by Matrix.Lines.Uid. The copy then gets a new code, and 1287 is
                // disabled. An exception is shown in a message box, and BubbleEvent is left
                // unchanged.
                case "1287":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            ImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);
                            SetNewCode(eventForm);
                            eventForm.EnableMenu("1287", false);
                        }
                        catch (Exception e)
                        {
                            Notification.MessageBox("Error while duplicating data (" + e.Message + ")");
                        }
                    }
                    break;
                // The menu entry is removed first. Then the configuration for the current form's
                // type and the logged-in user is opened, or a new configuration is started.
                case "BOY_BUTTONS_ADD":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_ADD");
                        AddfunctionButtonsOnTheFly(eventForm, UserInformation.CurrentUser.Username);
                    }
                    break;
                // EventRightClick adds this entry only when this form is in OK mode. After the
                // action it is removed and the export form opens.
                case "BOY_BUTTONS_EXALL":
                    if (!pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_EXALL");
                        ExportMultiple();
                    }
                    break;
            }
        }
        /// <summary>
        /// Reacts only to data events of this form type, and only when the action succeeded.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            switch (pVal.FormTypeEx)
            {
                case FormType:
                    // After a successful load, 1287 is enabled again (add and find disable it),
                    // and the matrix row header numbers are updated for the loaded lines.
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        eventForm.EnableMenu("1287", true);
                        eventForm.Matrixes[Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                    }
                    else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                    {
                        if (pVal.ActionSuccess)
                        {
                            // Runs after every successful add, update or delete.
                            // ConfigurationController.Refresh and Addon.SetupEventFilter are
                            // therefore called again after each stored change.
                            ConfigurationController.Refresh();
                            Addon.SetupEventFilter();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// For this form type, a before-action right-click in OK mode adds the export-all entry.
        /// Any other right-click event on this form, including the after-action one, removes it.
        /// The shared user-selection handler then runs for every form.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_BUTTONS_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_BUTTONS_EXALL");
                }
            }
            Shared.SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users, null);
        }
        /// <summary>
        /// GetFromXml returns the layout saved by an earlier call. Only when it returns null is the
        /// form built here and saved, so later calls skip this block. Placement calls position each
        /// item relative to one placed earlier, so their order decides the layout.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.ButtonsConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 857, 420, "BOY_BUTTON_UDO_EX");
                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS", false);
                form.ChooseFromLists.Add(ChooseFromList.MultiButton, "BOY_99_MBC", false);

                B1StaticText stCode = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code);
                B1StaticText stDescription = form.StaticTexts.Add(StaticText.Description, SboTranslation.Description);
                B1StaticText stCategory = form.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 105);
                B1StaticText stFormWidth = form.StaticTexts.Add(StaticText.FormWidth, SboTranslation.FormWidth);
                B1StaticText stButtonWidth = form.StaticTexts.Add(StaticText.ButtonWidth, Translation.ButtonWidth);
                B1StaticText stFormHeight = form.StaticTexts.Add(StaticText.FormHeight, SboTranslation.FormHeight);
                B1StaticText stFormType = form.StaticTexts.Add(StaticText.FormTypeEx, SboTranslation.Formtype);
                B1StaticText stUsers = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);
                B1StaticText stButtons = form.StaticTexts.Add(StaticText.Buttons, Translation.Buttons);

                B1EditText etCode = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_BUTTONS_EX", "Code", 150);
                B1EditText etFormType = form.EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_BUTTONS_EX", "U_BOY_FTEX", 150);
                B1EditText etDescription = form.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_BUTTONS_EX", "U_BOY_DCR", 150);
                B1ComboBox cboCategory = form.ComboBoxes.Add(ComboBox.Category, true, "@BOY_BUTTONS_EX", "U_BOY_CATEGORY", 200);
                B1EditText etFormWidth = form.EditTexts.Add(EditText.FormWidth, SboTranslation.FormWidth, "@BOY_BUTTONS_EX", "U_BOY_WDT", 40);
                B1EditText etFormHeight = form.EditTexts.Add(EditText.FormHeight, SboTranslation.FormHeight, "@BOY_BUTTONS_EX", "U_BOY_HGT", 40);
                B1EditText etButtonWidth = form.EditTexts.Add(EditText.ButtonWidth, Translation.ButtonWidth, "@BOY_BUTTONS_EX", "U_BOY_BWDT", 40);
                B1EditText etUsers = form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_BUTTONS_EX", "U_BOY_USR", 180);
                // Both option buttons are bound to U_BOY_USRS, and the exclude button is grouped
                // with the include button through its last argument. ValOn holds the enum's
                // integer value as a string, which GetConfiguration casts back. ValOff is "X" for
                // both.
                B1OptionBtn obUserInclude = form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_BUTTONS_EX", "U_BOY_USRS", string.Empty);
                B1OptionBtn obUserExclude = form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_BUTTONS_EX", "U_BOY_USRS", RadioButton.UserInclude);
                obUserInclude.Width = 90;
                obUserExclude.Width = 110;
                obUserInclude.ValOn = ((int)Shared.Model.UserSetting.Include).ToString();
                obUserInclude.ValOff = "X";
                obUserExclude.ValOn = ((int)Shared.Model.UserSetting.Exclude).ToString();
                obUserExclude.ValOff = "X";
                B1CheckBox cbIsActive = form.CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_BUTTONS_EX", "U_BOY_ISAC", 50);

                stCode.Move(5, 5);
                stFormType.PlaceBelow(stCode);
                etFormType.PlaceRightTo(stFormType);
                stDescription.PlaceBelow(stFormType);
                etDescription.PlaceRightTo(stDescription);
                etCode.PlaceRightTo(stCode);
                stFormWidth.PlaceRightTo(etCode);
                etFormWidth.PlaceRightTo(stFormWidth);
                stFormHeight.PlaceBelow(stFormWidth);
                etFormHeight.PlaceRightTo(stFormHeight);
                stButtonWidth.PlaceBelow(stFormHeight);
                etButtonWidth.PlaceRightTo(stButtonWidth);

                stUsers.PlaceRightTo(etFormWidth);
                etUsers.PlaceRightTo(stUsers);
                obUserInclude.PlaceBelow(etUsers);
                obUserExclude.PlaceRightTo(obUserInclude);

                stCategory.PlaceBelow(stUsers, 15);
                cboCategory.PlaceRightTo(stCategory);

                // Every column is bound to a field of "@BOY_BUTTONSL". GetConfiguration reads the
                // same field names, so a column bound to a different field changes what is
                // validated.
                var mtMatrix = form.Matrixes.Add(Matrix.Lines.Uid, 652, 290, BoMatrixSelect.ms_Single);
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 25, false, true, "@BOY_BUTTONSL", "LineId");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.Caption, Translation.Caption, 150, true, true, "@BOY_BUTTONSL",
                    "U_BOY_K");

                B1Column dbGridColumnFunction = mtMatrix.Columns.AddComboBox(Matrix.Lines.Columns.Function, Translation.Function, 150, true, true, "@BOY_BUTTONSL",
                    "U_BOY_KF");
                // With et_ValueDescription the combo shows the description set by
                // AddFunctionTypes, while the stored value stays the code, for example "036".
                dbGridColumnFunction.InnerColumn.ExpandType = BoExpandType.et_ValueDescription;

                B1Column dbGridColumnUf = mtMatrix.Columns.AddLinkedButton(Matrix.Lines.Columns.UniversalFunction, Translation.UniversalFunction, 95, true, true, "@BOY_BUTTONSL",
                    "U_BOY_KU");
                // Links the column to the choose-from-list registered above and maps its "Code"
                // field. EventItem recognises these events by the same ChooseFromList ids.
                dbGridColumnUf.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

                B1Column dbGridColumnMb = mtMatrix.Columns.AddLinkedButton(Matrix.Lines.Columns.MultiButton, Translation.MultiButton, 70, true, true, "@BOY_BUTTONSL",
                    "U_BOY_MB");
                dbGridColumnMb.SetChooseFromList(ChooseFromList.MultiButton, "Code");

                mtMatrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInAddMode, SboTranslation.Add, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KT");
                mtMatrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInFindMode, SboTranslation.Find, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KS");
                mtMatrix.Columns.AddCheckBox(Matrix.Lines.Columns.ActiveInOkMode, SboTranslation.Ok, 50, true, true, "@BOY_BUTTONSL", "U_BOY_KO");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.Arguments, SboTranslation.Arguments, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KM");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTarget, Translation.FmsTarget, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KG");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTargetColumn, Translation.FmsTargetColumn, 100, true, true, "@BOY_BUTTONSL", "U_BOY_KC");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.FormattedSearchTargetIdentifier, Translation.FmsTargetIndentifier, 100, true, true, "@BOY_BUTTONSL",
                    "U_BOY_KI");
                mtMatrix.Columns.AddComboBox(Matrix.Lines.Columns.Category, SboTranslation.Category, 60, true, true, "@BOY_BUTTONSL", "U_BOY_CATEGORY");
                mtMatrix.Columns.AddEditText(Matrix.Lines.Columns.ButtonUid, Translation.ItemUid, 60, true, true, "@BOY_BUTTONSL", "U_KUID");

                // The buttons are created here. Import is placed left of Export, and the
                // user-selection button sits one unit right of the users field.
                var btImport = form.Buttons.Add(Button.Import, SboTranslation.Import);
                var btExport = form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                var btSelectUsers = form.Buttons.Add(Button.SelectUsers, "...", 20, 14);
                var btAdd = form.Buttons.Add(Button.AddLine, SboTranslation.Add);
                var btRemove = form.Buttons.Add(Button.RemoveLine, SboTranslation.Remove);

                btImport.PlaceLeftTo(btExport);
                btSelectUsers.PlaceRightTo(etUsers, 1);

                stButtons.PlaceBelow(stDescription, 5);
                mtMatrix.PlaceBelow(etDescription, 5);
                // Places the add and remove buttons next to the matrix, which was just placed
                // below the description field.
                mtMatrix.PlaceRelatedButtons(3, btAdd, btRemove);
                // Puts the active checkbox 5 units above item "1".
                cbIsActive.PlaceAboveEx("1", 5);

                etUsers.LinkTo(stUsers);
                cboCategory.LinkTo(stCategory);
                btSelectUsers.LinkTo(etUsers);
                obUserExclude.LinkTo(etUsers);
                obUserInclude.LinkTo(etUsers);

                // Record browsing uses the Code field. OpenForm writes to the same field in find
                // mode to load a record.
                form.BrowseBy = EditText.Code;

                form.Buttons.AddHelpButton("BOY_21");
                form.Buttons.AddHelpButton("BOY_34");
                form.Buttons.AddHelpButton("BOY_20");

                // Sets the tab order of the header fields, from code through the category combo.
                form.SetTabOrder(etCode, etFormType, etDescription, etFormWidth, etFormHeight, etButtonWidth, etUsers, cboCategory);

                form.AddSupportForHebrewLanguage();
                // Saving the layout means the next DesignForm call gets it from GetFromXml and
                // does not rebuild it.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        ///     Opens designed form
        /// </summary>
        /// <param name="code">when blank code it is a new configuration</param>
        public static B1Form OpenForm(string code)
        {
            // The function types and category values are set on every open, whether the layout
            // came from XML or was just built. The find-mode button states and the code field's
            // enabled state are set on every open as well.
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                B1Matrix matrix = form.Matrixes[Matrix.Lines.Uid];
                AddFunctionTypes(matrix);
                Dictionary<string, string> buttonCategories = Shared.Control.ConfigurationCategoriesController.GetCategoriesAsValidValues();
                matrix.Columns[Matrix.Lines.Columns.Category].SetValidValues(buttonCategories);
                form.ComboBoxes[ComboBox.Category].SetValidValues(buttonCategories);

                form.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                B1Item ed = form.Items[EditText.Code];
                // The code field is disabled in OK and add modes because codes come from
                // ConfigurationController.GetNextCode. Find mode is not changed here, so a code
                // can still be typed to search.
                ed.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                ed.SetEnabledStatus(BoAutoFormMode.afm_Add, false);
                form.EditTexts[EditText.FormType].Focus();
                // With a code, the form switches to find mode, the code is entered, and "1" is
                // clicked to load that record. With an empty or null code, the form stays blank.
                if (!string.IsNullOrEmpty(code))
                {
                    form.SwitchToFind();
                    form.EditTexts[EditText.Code].Value = code;
                    form.Buttons["1"].Click();
                }
            }
            finally
            {
                form.UnFreeze();
            }
            return form;
        }
        /// <summary>
        /// Maps each function code stored in U_BOY_KF to its display text. "036" and "042" are the
        /// same values written by ChooseUniversalFunction and ChooseMultiButton, so those keys are
        /// needed for the chosen lines to show a description.
        /// </summary>
        private static void AddFunctionTypes(B1Matrix matrix)
        {
            var functionTypes = new Dictionary<string, string>
            {
                {"000", Translation.FormattedSearch},
                {"025", Translation.UserDefinedMenu},
                {"038", Translation.UserQuery},
                {"033", SboTranslation.SalesOpportunity},
                {"001", SboTranslation.Quotation},
                {"002", SboTranslation.Order},
                {"003", Translation.DeliveryOrGoodsReceiptPo},
                {"012", SboTranslation.Return},
                {"004", SboTranslation.Invoice},
                {"005", SboTranslation.CreditNote},
                {"041", SboTranslation.Activity},
                {"006", SboTranslation.IncomingPayment},
                {"007", SboTranslation.OutgoingPayment},
                {"039", SboTranslation.ServiceCall},
                {"009", Translation.PostingPeriods},
                {"011", Translation.Reconciliation},
                {"018", SboTranslation.GoodsReceipt},
                {"019", SboTranslation.GoodsIssue},
                {"040", SboTranslation.InventoryTransfer},
                {"024", Translation.LastPricesReport},
                {"026", Translation.SpecialPrices},
                {"027", Translation.DiscountGroups},
                {"028", Translation.Aging},
                {"034", Translation.DataLauncher},
                {"035", Translation.ExternalLauncher},
                {"036", Translation.UniversalFunction},
                {"042", Translation.MultiButton},
                {"037", Translation.DoNothingB1ValidationSystem},
            };
            matrix.Columns[Matrix.Lines.Columns.Function].SetValidValues(functionTypes);
        }
        /// <summary>
        /// Called when the user changes the form type. An empty value changes nothing. Otherwise
        /// the description is always replaced. Width and height are taken from TypeAndDescription,
        /// and a zero size clears the field instead of storing 0. Example: Width 0 and Height 600
        /// give an empty U_BOY_WDT and a U_BOY_HGT of 600.
        /// </summary>
        private static void SetFormTypeInformation(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                string formTypeEx = eventForm.Items[EditText.FormType].ItemValue;
                if (formTypeEx != string.Empty)
                {
                    var typeInfo = new SBO.Businesslogic.FormInfo.TypeAndDescription(formTypeEx);
                    B1DBDatasource datasource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
                    datasource.SetValue("U_BOY_DCR", typeInfo.Description);
                    if (typeInfo.Width != 0)
                        datasource.SetValue("U_BOY_WDT", typeInfo.Width);
                    else
                        datasource.SetValue("U_BOY_WDT", string.Empty);
                    if (typeInfo.Height != 0)
                        datasource.SetValue("U_BOY_HGT", typeInfo.Height);
                    else
                        datasource.SetValue("U_BOY_HGT", string.Empty);

                    eventForm.Update();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
        /// <summary>
        /// Writes the next code from ConfigurationController.GetNextCode into the datasource bound
        /// to the code field. It is called on validation in add mode, after an add, and after the
        /// add and duplicate menus.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(ConfigurationController.GetNextCode());
        }
        /// <summary>
        /// Button1 imports one XML file into this form, Button2 opens ImportExportForm for multiple
        /// configurations, and any other answer does nothing. An empty path means the file dialog
        /// was cancelled.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            MessageBoxButton saveOrnot = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);
            switch (saveOrnot)
            {
                case MessageBoxButton.Button1:
                    string path = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(path))
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            // Activating 1282 moves the form to add mode, and EventMenu's handler
                            // for that menu assigns a new code. This happens before the file
                            // check, so a file that fails the check still leaves the form in add
                            // mode.
                            B1MenuItem.ActivateMenuItem("1282");
                        }
                        if (ImportExportController.IsFunctionButtonConfiguration(path))
                        {
                            ImportExportController.Import(path, eventForm, Matrix.Lines.Uid);
                            return;
                        }
                        Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.FunctionbuttonsConfiguration));
                        return;
                    }
                    break;
                case MessageBoxButton.Button2:
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }
        /// <summary>
        /// Exporting the current record is offered only in OK or update mode, where a record is
        /// loaded. In add or find mode this goes straight to ExportMultiple.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton saveOrnot = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel,
                    MessageBoxButton.Button1);
                switch (saveOrnot)
                {
                    case MessageBoxButton.Button1:

                        // Be bold and free too choose a file name
                        // and not the codename of the matrix
                        string fileName = eventForm.EditTexts[EditText.FormType].ValueAsString + " - " + eventForm.EditTexts[EditText.Description].ValueAsString;

                        // Each character that Path.GetInvalidFileNameChars reports is replaced
                        // with '_'. Example: form type "ABC" with description "Orders/Open"
                        // becomes "ABC - Orders_Open".
                        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(c, '_');
                        }

                        var saveDialog = new System.Windows.Forms.SaveFileDialog
                        {
                            RestoreDirectory = true,
                            Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                            FileName = fileName
                        };

                        // An empty path means the dialog was cancelled, and then nothing is
                        // exported and no success message appears.
                        string path = SaveFileDialog.ChooseFile(saveDialog);
                        if (!string.IsNullOrEmpty(path))
                        {
                            ImportExportController.Export(eventForm, path);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }
        /// <summary>
        /// Calls ConfigurationController.Refresh before the export panel of ImportExportForm opens.
        /// The Export method and the export-all menu both end here.
        /// </summary>
        private static void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }
        /// <summary>
        /// Looks up the configuration for the parent form's type and the given user. It then opens
        /// a blank configuration form and either loads that configuration or pre-fills a new one,
        /// with the new form frozen while it is filled.
        /// </summary>
        private static void AddfunctionButtonsOnTheFly(B1Form parentForm, string user)
        {
            // A null result means no configuration exists for this form type and user, so
            // codeToUse stays empty and a new configuration is started.
            Configuration config = ConfigurationController.GetConfigByFromType(parentForm.TypeEx, user);
            string codeToUse = string.Empty;
            if (config != null)
                codeToUse = config.Code;
            B1Form configForm = OpenForm(string.Empty);
            try
            {
                configForm.Freeze();
                if (codeToUse != string.Empty)
                {
                    AddOnTheFlyToExistingConfiguration(configForm, codeToUse);
                }
                else
                {
                    AddOnTheFlyToNewConfiguration(parentForm, configForm);
                }
            }
            finally
            {
                configForm.UnFreeze();
            }
        }
        /// <summary>
        /// Activating 1282 runs EventMenu's handler, which assigns a new code on this form type.
        /// The form type and a description limited by ShortenString(50) are then copied from the
        /// parent form.
        /// </summary>
        private static void AddOnTheFlyToNewConfiguration(B1Form parentForm, B1Form configForm)
        {
            B1MenuItem.ActivateMenuItem("1282");
            string formTypeEx = parentForm.TypeEx;
            var typeInfo = new SBO.Businesslogic.FormInfo.TypeAndDescription(formTypeEx);
            configForm.EditTexts[EditText.FormType].ValueAsString = formTypeEx;
            configForm.EditTexts[EditText.Description].ValueAsString = typeInfo.Description.ShortenString(50);
            // For form types supported by external events, or parent forms with a sizable border,
            // the parent's current size is used. Otherwise the sizes come from TypeAndDescription,
            // and the parent's size is used only when that value is 0 and the parent is fixed and
            // not maximized. Example: Width 0 with a fixed, normal parent 700 wide gives 700, and
            // Height 450 gives 450.
            if (ExternalEventController.IsFormTypeSupportedForExternalEvents(formTypeEx) || parentForm.BorderStyle == BoFormBorderStyle.fbs_Sizable)
            {
                configForm.EditTexts[EditText.FormWidth].ValueAsInteger = parentForm.Width;
                configForm.EditTexts[EditText.FormHeight].ValueAsInteger = parentForm.Height;
            }
            else
            {
                if (typeInfo.Width != 0)
                    configForm.EditTexts[EditText.FormWidth].ValueAsInteger = typeInfo.Width;
                else if (parentForm.BorderStyle == BoFormBorderStyle.fbs_Fixed && parentForm.State != BoFormStateEnum.fs_Maximized)
                    configForm.EditTexts[EditText.FormWidth].ValueAsInteger = parentForm.Width;
                if (typeInfo.Height != 0)
                    configForm.EditTexts[EditText.FormHeight].ValueAsInteger = typeInfo.Height;
                else if (parentForm.BorderStyle == BoFormBorderStyle.fbs_Fixed & parentForm.State != BoFormStateEnum.fs_Maximized)
                    configForm.EditTexts[EditText.FormHeight].ValueAsInteger = parentForm.Height;
            }
        }
        /// <summary>
        /// The form is switched to find mode and the code is set there. Clicking "1" then
        /// loads that record.
        /// </summary>
        private static void AddOnTheFlyToExistingConfiguration(B1Form configForm, string codeToUse)
        {
            configForm.SwitchToFind();
            configForm.EditTexts[EditText.Code].ValueAsString = codeToUse;
            configForm.Buttons["1"].Click();
        }
        #region Structs

        /// <summary>
        /// Item UIDs used by both DesignForm and the event checks. A value changed here changes
        /// both places together.
        /// </summary>
        private struct Button
        {
            public const string Import = "BOY_35";
            public const string Export = "BOY_36";
            public const string SelectUsers = "BOY_57";
            public const string AddLine = "BOY_B1";
            public const string RemoveLine = "BOY_B2";
        }
        private struct Checkbox
        {
            public const string Active = "BOY_56";
        }
        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_40";
            public const string MultiButton = "BOY_CFL1";
        }
        private struct ComboBox
        {
            public const string Category = "BOY_CB1";
        }
        /// <summary>
        /// The only public id struct, so other classes can refer to these field ids.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_18";
            public const string Description = "BOY_19";
            public const string FormWidth = "BOY_20";
            public const string ButtonWidth = "BOY_21";
            public const string FormHeight = "BOY_34";
            public const string Users = "BOY_54";
            public const string FormType = "BOY_55";
        }
        /// <summary>
        /// UIDs of the lines matrix and its columns. ButtonUid is the column bound to U_KUID, which
        /// AddLine fills with a suggested value.
        /// </summary>
        private struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_M1";

                public struct Columns
                {
                    public const string Hash = "BOY_M1x";
                    public const string Caption = "BOY_M1a";
                    public const string ButtonUid = "BOY_M1b";
                    public const string ActiveInOkMode = "BOY_M1c";
                    public const string ActiveInAddMode = "BOY_M1d";
                    public const string ActiveInFindMode = "BOY_M1e";
                    public const string Function = "BOY_M1f";
                    public const string FormattedSearchTarget = "BOY_M1g";
                    public const string FormattedSearchTargetColumn = "BOY_M1h";
                    public const string FormattedSearchTargetIdentifier = "BOY_M1i";
                    public const string Arguments = "BOY_M1j";
                    public const string UniversalFunction = "BOY_M1k";
                    public const string MultiButton = "BOY_M1mb";
                    public const string Category = "BOY_M1o";
                }
            }
        }
        /// <summary>
        /// The two option buttons share the U_BOY_USRS field. UserExclude is grouped with
        /// UserInclude in DesignForm.
        /// </summary>
        private struct RadioButton
        {
            public const string UserInclude = "BOY_52";
            public const string UserExclude = "BOY_53";
        }
        private struct StaticText
        {
            public const string Buttons = "BOY_S1";
            public const string Code = "BOY_1";
            public const string Description = "BOY_2";
            public const string Category = "BOY_S2";
            public const string FormWidth = "BOY_3";
            public const string ButtonWidth = "BOY_5";
            public const string FormHeight = "BOY_33";
            public const string FormTypeEx = "BOY_50";
            public const string Users = "BOY_51";
        }
        #endregion
    }
}
