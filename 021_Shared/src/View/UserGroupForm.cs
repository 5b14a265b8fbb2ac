/*
 * Builds and drives the user group form: a code and name header, plus a matrix of user codes bound
 * to @BOY_B1UP_USERGROUPL. OpenForm loads the layout from saved XML or designs it once, then fills
 * the user combo and sets enabled states per form mode. EventItem routes button presses to line
 * add and remove, to validation before a save, to a cache refresh after a successful save, and to
 * import or export. Item UIDs come from the nested constant structs, so the design code and the
 * event code must use the same values.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace Shared.View
{
    public class UserGroupForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_B1UP_USERGROUP";

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs for every item event before the form type check, and is given this form type,
            // the matrix and its # column.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Uid,
                                             Matrix.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.AddLine))
                {
                    AddLine(eventForm, pVal);
                    // Clearing BubbleEvent stops further processing of the press once the line has
                    // been added.
                    pVal.BubbleEvent = false;
                    return;
                }

                if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(eventForm, pVal);
                    pVal.BubbleEvent = false;
                    return;
                }

                // Button "1", before its action and in add or update mode, runs the checks. Any
                // failed check clears BubbleEvent, which stops the save.
                if (pVal.IsItemPressed("1", EventState.Before))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        Validate(pVal, eventForm);
                        return;
                    }
                }


                // After a successful save, the cached user groups are dropped and
                // Addon.SetupEventFilter is called again.
                if (pVal.IsItemPressed("1", EventState.AfterSuccess))
                {
                    Shared.Control.UserGroupController.Refresh();
                    Addon.SetupEventFilter();
                    return;
                }

                // In update mode, the Import press is stopped before its action with a status bar
                // error. Because of the else-if chain, the Export and Import branches below are
                // tested only when this Before-state test does not match.
                if (pVal.IsItemPressed(Button.Import, EventState.Before))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        Notification.StatusbarError(LRF.Translation.YouCantImportWhileBeingInUpdateMode);
                        pVal.BubbleEvent = false;
                        return;
                    }
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                    return;
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
            }
        }

        private static void Import(B1Form eventForm)
        {

            // Offers one file, multiple files or cancel, with the first button as default.
            MessageBoxButton eventArgs = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);

            switch (eventArgs)
            {
                case MessageBoxButton.First:
                    var file = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(file))
                    {
                        // The form is switched to add mode first, so the imported file fills a new
                        // record.
                        SetModeToAddModeIfNeeded(eventForm);
                        Shared.Control.ImportExportController.Import(file, eventForm, Matrix.Uid);
                    }
                    break;
                case MessageBoxButton.Second:
                    ImportExportForm.OpenForm(ImportExportForm.ImportExportFormMethod.Import);
                    break;
                default:
                    //Cancelled
                    break;
            }
        }

        private static void Export(B1Form eventForm)
        {
            // Only OK and update mode have a loaded record whose data can be written to a single
            // file.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton eventArgs = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);

                switch (eventArgs)
                {
                    case MessageBoxButton.First:
                        var file = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if (!string.IsNullOrEmpty(file))
                        {
                            Shared.Control.ImportExportController.Export(eventForm, file);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                    default:
                        //Cancelled
                        break;
                }
            }
            else
            {
                //No data do export, use multiple export instead.
                ExportMultiple();
            }
        }

        private static void ExportMultiple()
        {
            ImportExportForm.OpenForm(ImportExportForm.ImportExportFormMethod.Export);
        }

        private static void Validate(B1ItemEvent pVal, B1Form eventForm)
        {
            // Keys and values are lowercased so that the code check below ignores case; for
            // example, group code "Admin" collides with user key "admin". Two user keys that
            // differ only by case would make ToDictionary throw.
            var validValues = ValidValuesHelper.Common.Users.ToDictionary(t => t.Key.ToLowerInvariant(), t => t.Value.ToLowerInvariant());

            string code = eventForm.EditTexts[EditText.Code].ValueAsString;
            string name = eventForm.EditTexts[EditText.Name].ValueAsString;

            // The checks do not return early. Each failure shows its own error and clears
            // BubbleEvent, so one save attempt can report several problems.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(name))
            {
                Notification.StatusbarError(LRF.Translation.ACodeAndANameIsRequired);
                pVal.BubbleEvent = false;
            }

            if (code != null && validValues.ContainsKey(code.ToLowerInvariant()))
            {
                Notification.StatusbarError(LRF.Translation.UserGroupCodeIsTheSameAsAnUserCode);
                pVal.BubbleEvent = false;
            }

            List<string> listOfUsers = new List<string>();

            // Flushing copies the matrix edits into the data source, so the rows read below
            // include values typed but not yet stored.
            eventForm.Matrixes[Matrix.Uid].FlushToDataSource();
            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];

            var foundDuplicate = false;

            // Every row is lowercased and empty rows are skipped. For example, rows "Ann", "ann"
            // and "" list one user and set the duplicate flag.
            for (int i = 0; i < dataSource.Size; i++)
            {
                var currentUser = dataSource.GetValueAsString("U_BOY_USER", i).ToLowerInvariant();

                if (!string.IsNullOrEmpty(currentUser))
                {
                    if (listOfUsers.Contains(currentUser))
                    {
                        foundDuplicate = true;
                    }
                    else
                    {
                        listOfUsers.Add(currentUser);
                    }
                }
            }

            if (foundDuplicate)
            {
                Notification.StatusbarError(LRF.Translation.TheSameUserCodeAreSelectedMoreThanOnce);
                pVal.BubbleEvent = false;
            }

            // At least one non-empty user row is required.
            if (listOfUsers.Count == 0)
            {
                Notification.StatusbarError(LRF.Translation.NoUserCodesSelected);
                pVal.BubbleEvent = false;
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                // For menu 1283, before the action, the user must confirm the removal prompt;
                // declining stops the event.
                if (pVal.MenuUID == "1283")
                {
                    if (pVal.BeforeAction)
                    {
                        if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToRemoveThisUsergroup))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                }
                else if (pVal.MenuUID == "1281" || pVal.MenuUID == "1282")
                {
                    // After menu 1281 or 1282 has run, focus moves to the code field.
                    if (!pVal.BeforeAction)
                    {
                        eventForm.EditTexts[EditText.Code].Focus();
                    }
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            switch (pVal.FormTypeEx)
            {
                case FormType:
                    {
                        // After a successful data load, the matrix row header numbers are
                        // refreshed.
                        if (pVal.IsDataLoad() && pVal.ActionSuccess)
                        {
                            eventForm.Matrixes[Matrix.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                        }
                        break;
                    }
            }
        }

        private static void SetModeToAddModeIfNeeded(B1Form eventForm)
        {
            // Activates menu 1282 only when the form is not already in add mode.
            if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
            {
                const string commandAddMode = "1282";
                B1MenuItem.ActivateMenuItem(commandAddMode);
            }
        }

        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Uid];
            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];

            // The selected line is removed only after confirmation. RemoveSelected gets the data
            // source and a message for when no line is selected.
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                matrix.Data.RemoveSelected(pVal, dataSource, true, SboTranslation.NoLineSelected, true);
            }
        }

        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Uid];
            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];

            // Adds a matrix line backed by a row in the lines data source.
            matrix.Data.Add(pVal, dataSource, true, true);
        }

        public UserGroupForm(AddonData addonData) : base(addonData)
        {
        }

        public static void OpenForm()
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();
                // The user combo takes its valid values from the common user list that Validate
                // also checks against.
                form.Matrixes[Matrix.Uid].Columns[Matrix.Columns.UserCode].SetValidValues(ValidValuesHelper.Common.Users);
                // The code field is disabled in OK mode, so the key of a loaded record cannot be
                // edited. Line buttons are disabled in find mode.
                form.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                form.Buttons[Button.AddLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Buttons[Button.RemoveLine].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            }
            finally
            {
                // UnFreeze runs even when a setup step throws, so the form is never left frozen.
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // GetFromXml returns null when no saved layout exists. The form is then built at 410
            // by 320 and saved, so later opens take the saved layout.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(LRF.Translation.Usergroups, FormType, BoFormBorderStyle.fbs_Fixed, 410, 320, FormType, true);

                const int space = 50;
                B1StaticText code = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, space);
                B1StaticText name = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, space);
                B1StaticText usersCaption = form.StaticTexts.Add(StaticText.Users, SboTranslation.Users);

                B1EditText codeEditText = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_B1UP_USERGROUP", "Code");

                const int width = 155;
                B1EditText nameEditText = form.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_B1UP_USERGROUP", "Name", width);

                B1Matrix matrix = form.Matrixes.Add(Matrix.Uid, 300, 200, BoMatrixSelect.ms_Auto);
                // The # column shows the line's LineId and cannot be edited.
                matrix.Columns.AddEditText(Matrix.Columns.Hash, "#", 25, editable: false, visible: true, table: "@BOY_B1UP_USERGROUPL", field: "LineId");
                matrix.Columns.AddComboBox(Matrix.Columns.UserCode, LRF.Translation.UserCode, 257, editable: true, visible: true, table: "@BOY_B1UP_USERGROUPL", field: "U_BOY_USER");

                B1Button addLineButton = form.Buttons.Add(Button.AddLine, SboTranslation.Add);
                B1Button removeLineButton = form.Buttons.Add(Button.RemoveLine, SboTranslation.Remove);

                B1Button exportButton = form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                B1Button importButton = form.Buttons.Add(Button.Import, SboTranslation.Import);

                // Items are placed relative to earlier ones, starting from the code label at 5,5,
                // so each item must be positioned before any item placed against it.
                code.Move(5, 5); //Initial direction
                codeEditText.PlaceRightTo(code);
                name.PlaceRightTo(codeEditText);
                nameEditText.PlaceRightTo(name);
                usersCaption.PlaceBelow(code, 10);
                matrix.PlaceBelow(usersCaption);
                matrix.PlaceRelatedButtons(addLineButton, removeLineButton);
                importButton.PlaceLeftTo(exportButton);
                nameEditText.LinkTo(name);

                // Browsing between records goes by the code field.
                form.BrowseBy = codeEditText.UniqueID;
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item UIDs shared by DesignForm and the event handlers.
        /// </summary>
        struct Button
        {
            public const string AddLine = "BOY_9";
            public const string RemoveLine = "BOY_10";
            public const string Export = "BOY_11";
            public const string Import = "BOY_12";
        }

        struct EditText
        {
            public const string Code = "BOY_4";
            public const string Name = "BOY_5";
        }

        struct Matrix
        {
            public const string Uid = "BOY_6";
            public struct Columns
            {
                public const string Hash = "BOY_7";
                public const string UserCode = "BOY_8";
            }
        }

        struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Users = "BOY_3";
        }
    }
}
