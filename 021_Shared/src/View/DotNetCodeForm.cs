/*
 * Shows and handles the SAP Business One form that stores .NET code snippets in
 * @BOY_B1UP_DOTNETCODE: a code and name, the source text, extra references, extra using/imports
 * and a C# or VB.Net choice. OpenForm gets the form from DesignForm, and each event override acts
 * only for this form type after calling the base implementation. The Test button builds a
 * DotNetCode from the current field values and passes it to
 * DotNetCodeExecutorController.GetResultFromCode, showing a message only when the result is
 * "Success". Import and export go through DotNetCodeImportExportController and
 * DotNetCodeImportExportForm, and a successful add, update or delete calls
 * DotNetCodeController.Refresh.
 */
using System;
using System.Drawing;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace Shared.View
{
    public class DotNetCodeForm : ModuleFormAdapter
    {
        /// <summary>
        /// Matched against incoming events and passed to GetFromXml in DesignForm.
        /// </summary>
        public const string FormType = "BOY_B1UP_DOTNET";

        public DotNetCodeForm(AddonData addonData)
            : base(addonData)
        { }

        #region Events
        /// <summary>
        /// Freeze and UnFreeze bracket the title change, and the finally block ensures that
        /// UnFreeze runs even if adding the environment information throws.
        /// </summary>
        public static void OpenForm()
        {
            var form = DesignForm();

            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            #region Form DotNetSetup
            if (pVal.FormTypeEx == FormType)
            {
                // Test reads the text fields through ValueAsString but reads the language from the
                // combo's data source as an integer, then casts it to DotNetProgrammingLanauge.
                if (pVal.IsItemPressed(Buttons.Test))
                {
                    var code = eventForm.EditTexts[EditText.Code].ValueAsString;
                    var dotNetCode = eventForm.EditTexts[EditText.DotNetCode].ValueAsString;
                    var language = (DotNetProgrammingLanauge)eventForm.ComboBoxes[ComboBox.Language].GetDataSourceValueAsInteger();
                    var reference = eventForm.EditTexts[EditText.Reference].ValueAsString;
                    var usings = eventForm.EditTexts[EditText.Using].ValueAsString;

                    // The event object is built from the fixed arguments 0 and null, not from
                    // pVal.
                    var data = new DotNetEventObject(0, null);
                    // The second argument is the only one not taken from the form; it is passed as
                    // an empty string.
                    var dotNetCodeConfiguration = new DotNetCode(code, string.Empty, dotNetCode, language, reference, usings);

                    // The trailing false is passed on to the executor. Any result other than the
                    // exact string "Success" produces no message from this method.
                    var result = DotNetCodeExecutorController.GetResultFromCode(dotNetCodeConfiguration, eventForm, AddonData, data, false);

                    if (result == "Success")
                        Notification.MessageBox("Code can successfully compile " + Environment.NewLine + "(NB: This is not a guarantee that functionality is correct though)");
                }
                else if (pVal.IsItemPressed(Buttons.Export))
                    Export(eventForm);
                else if (pVal.IsItemPressed(Buttons.Import))
                    Import(eventForm);
            }

            #endregion
        }

        /// <summary>
        /// The flow matches the configuration-category import: one file imports directly into the
        /// form, and Multiple opens the import/export form.
        /// </summary>
        private void Import(B1Form eventForm)
        {
            var choice =
                Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.ImportOneOrMultipleConfigurations,
                                    SBO.QuariFen.LRF.SboTranslation.One, SBO.QuariFen.LRF.SboTranslation.Multiple,
                                    SBO.QuariFen.LRF.SboTranslation.Cancel, MessageBoxButton.First);

            switch (choice)
            {
                case MessageBoxButton.First:

                    var importFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(importFile))
                    {
                        // A form that is not in add mode is switched to add mode through menu 1282
                        // so that the import fills a new record. The braced block that follows is
                        // not governed by this if, so it runs either way.
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            B1MenuItem.ActivateMenuItem("1282");
                        {
                            // The file is checked as .NET code XML before ImportFromXml fills the
                            // form; otherwise a message names the expected kind of file.
                            if (DotNetCodeImportExportController.IsDotNetCode(importFile))
                                DotNetCodeImportExportController.ImportFromXml(importFile, eventForm);
                            else
                                Notification.MessageBox(String.Format(SBO.QuariFen.LRF.SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                                                      ".NET code"));
                        }
                    }
                    break;

                // Multiple opens DotNetCodeImportExportForm on its import panel.
                case MessageBoxButton.Second:
                    DotNetCodeImportExportForm.OpenForm(DotNetCodeImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Exporting a single record is offered only in OK or update mode, where a record is
        /// loaded; every other mode goes straight to the multi-export form.
        /// </summary>
        private void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE ||
                eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var choice =
                    Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.ExportThisOrMultipleConfigurations,
                                        SBO.QuariFen.LRF.SboTranslation.This, SBO.QuariFen.LRF.SboTranslation.Multiple,
                                        SBO.QuariFen.LRF.SboTranslation.Cancel, MessageBoxButton.First);

                switch (choice)
                {
                    case MessageBoxButton.First:
                        // The Code becomes the suggested file name with invalid characters
                        // replaced; for example, "My:Snippet" becomes "My_Snippet" on Windows.
                        string exportFile = string.Format("{0}", eventForm.EditTexts[EditText.Code].ValueAsString);
                        foreach (char c in Path.GetInvalidFileNameChars())
                            exportFile = exportFile.Replace(c, '_');                        
                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog { RestoreDirectory = true, Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml), FileName = exportFile };
                        var saveAs = SaveFileDialog.ChooseFile(saveFileDialog);
                        // A null or empty path skips both the export and the status bar message.
                        if (!string.IsNullOrEmpty(saveAs))
                        {
                            DotNetCodeImportExportController.Export(eventForm, saveAs);
                            Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.ExportComplete);
                        }
                        break;

                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                }
            }
            else
                ExportMultiple();
        }

        private static void ExportMultiple()
        {
            DotNetCodeImportExportForm.OpenForm(DotNetCodeImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// Only a successful add, update or delete triggers the refresh.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            #region Form DotNetSetup
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                        DotNetCodeController.Refresh();
                }
            }
            #endregion

        }

        /// <summary>
        /// Declining the remove prompt clears BubbleEvent before menu 1283 runs, which cancels the
        /// remove. After add (1282) or find (1281), focus moves to the Code field.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                // 1283 is the remove menu, handled only in its before-action phase.
                if (pVal.MenuUID == "1283")
                {
                    if (pVal.BeforeAction)
                    {
                        if (Notification.Prompt(Translation.AreYouSureYouWantToRemoveThis) == false)
                            pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.MenuUID == "1282" || pVal.MenuUID == "1281")
                {
                    if (pVal.BeforeAction == false)
                        eventForm.EditTexts[EditText.Code].Focus();
                }
            }
        }
        #endregion

        #region DesignForm

        /// <summary>
        /// BOY_B1 is Test here but Import in ConfigCategoriesForm; these ids are unique only within
        /// one form.
        /// </summary>
        public struct Buttons
        {
            public const string Test = "BOY_B1";
            public const string Import = "BOY_B2";
            public const string Export = "BOY_B3";
        }

        private struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string DotNetCode = "BOY_E3";
            public const string Reference = "BOY_E4";
            public const string Using = "BOY_E5";
        }

        /// <summary>
        /// VariableDi, VariableUi and VariableForm label the company, application and form
        /// variables listed in DesignForm.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Reference = "BOY_S3";
            public const string Using = "BOY_S4";
            public const string Language = "BOY_S5";
            public const string VariablesToUse = "BOY_S6";
            public const string VariableDi = "BOY_S7";
            public const string VariableUi = "BOY_S8";
            public const string VariableForm = "BOY_S9";
            public const string Warning = "BOY_S10";
        }

        /// <summary>
        /// EventItem reads the combo through ComboBox.Language, while DesignForm passes the literal
        /// "BOY_C1", so the two values must stay equal.
        /// </summary>
        public struct ComboBox
        {
            public const string Language = "BOY_C1";
        }

        /// <summary>
        /// GetFromXml is tried first; only when it returns null is the form built item by item and
        /// then passed to SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = SBO.UI.B1Form.GetFromXml(FormType);

            if (form == null)
            {
                #region Form Items Count
                var left = 5;
                var padding = 2;
                #endregion

                // The last constructor argument is "BOY_B1UP_DOTNETCODE" rather than FormType,
                // unlike in ConfigCategoriesForm.
                form = new B1Form(Translation.DotNetCode, FormType, BoFormBorderStyle.fbs_Sizable, 692, 470, "BOY_B1UP_DOTNETCODE");

                // Start Row items (static info)
                var scCode = form.StaticTexts.Add(StaticText.Code, SBO.QuariFen.LRF.SboTranslation.Code, 100);
                var scDescription = form.StaticTexts.Add(StaticText.Description, SBO.QuariFen.LRF.SboTranslation.Description, 100);
                var etCode = form.EditTexts.Add(EditText.Code, SBO.QuariFen.LRF.SboTranslation.Code, "@BOY_B1UP_DOTNETCODE", "Code", 150);
                var etName = form.EditTexts.Add(EditText.Description, SBO.QuariFen.LRF.SboTranslation.Name, "@BOY_B1UP_DOTNETCODE", "Name", 150);
                // End Row items (static info)                

                scCode.Move(left, 5);
                form.PlaceItems(padding, true, scCode, etCode, scDescription, etName);

                // These labels use literal English text instead of SboTranslation entries.
                var scReference = form.StaticTexts.Add(StaticText.Reference, "References", 80);
                var scUsing = form.StaticTexts.Add(StaticText.Using, "Using/Imports", 70);
                var scLanguage = form.StaticTexts.Add(StaticText.Language, "Language", 60);
                var scReferenceVariables = form.StaticTexts.Add(StaticText.VariablesToUse, "Variables to use", 80);
                // These three labels show the variable names and types that a snippet can use:
                // company, application and form.
                var scVariableCompany = form.StaticTexts.Add(StaticText.VariableDi, "company     [SAPBobsCOM.Company]", 190);
                var scVariableApplication = form.StaticTexts.Add(StaticText.VariableUi, "application   [SAPbouiCOM.Application]", 190);
                var scVariableForm = form.StaticTexts.Add(StaticText.VariableForm, "form            [SAPbouiCOM.Form]", 190);

                var warning = form.StaticTexts.Add(StaticText.Warning,
                                               "WARNING: Only recommended for developers - All support from Elderix IT A/S on .Net Code are considered \"Premium\" (paid) support!",
                                               665);
                // The warning is drawn in red, and its 665 matches the number passed for the code
                // area below.
                warning.ForeColorEx = Color.Red;

                // The source text is bound to U_BOY_DOTDYCO, the reference field to U_BOY_DOTDYCOR
                // and the using field to U_BOY_DOTDYCOU.
                var codeLocation = form.EditTexts.AddTextArea(EditText.DotNetCode, "Code", "@BOY_B1UP_DOTNETCODE", "U_BOY_DOTDYCO", 665, 275, true);
                var etReference = form.EditTexts.Add(EditText.Reference, "Additional references", "@BOY_B1UP_DOTNETCODE", "U_BOY_DOTDYCOR", 175);
                var etUsing = form.EditTexts.Add(EditText.Using, "Additional using/imports", "@BOY_B1UP_DOTNETCODE", "U_BOY_DOTDYCOU", 175);

                ValidValues values;
                var validValues = new ValidValues();
                // Each key is the enum's integer written as text, for example
                // Convert.ToInt32(DotNetProgrammingLanauge.CSharp).ToString(). EventItem reads the
                // stored key as an integer and casts it back to CSharp, so the keys must stay
                // numeric.
                validValues.Add(Convert.ToInt32(DotNetProgrammingLanauge.CSharp).ToString(), "C#");
                validValues.Add(Convert.ToInt32(DotNetProgrammingLanauge.VbNet).ToString(), "VB.Net");
                values = validValues;

                // The language choice is stored in U_BOY_DOTDYCOL; "BOY_C1" must equal
                // ComboBox.Language.
                var comboLanguage = form.ComboBoxes.Add("BOY_C1", values, true, "@BOY_B1UP_DOTNETCODE", "U_BOY_DOTDYCOL", 50);
                var btnTestCode = form.Buttons.Add(Buttons.Test, "Test compile code", 125);

                // Disabling the button in all modes and then enabling it in add mode leaves Test
                // clickable only in add mode.
                btnTestCode.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                btnTestCode.SetEnabledStatus(BoAutoFormMode.afm_Add, true);

                // The warning is placed at (5, 45), with the code area below it. The references,
                // using and language row sits under the code area, and the Test button sits under
                // the Language label.
                warning.Move(left, 45);

                codeLocation.PlaceBelow(warning);

                scReference.PlaceBelow(codeLocation);

                etReference.PlaceRightTo(scReference);
                scUsing.PlaceRightTo(etReference, 5);
                etUsing.PlaceRightTo(scUsing);
                scLanguage.PlaceRightTo(etUsing, 5);
                comboLanguage.PlaceRightTo(scLanguage);

                // The variable labels form a column to the right of "Variables to use", one below
                // the other.
                scReferenceVariables.PlaceBelow(scReference);

                scVariableCompany.PlaceRightTo(scReferenceVariables);

                scVariableApplication.PlaceBelow(scVariableCompany);

                scVariableForm.PlaceBelow(scVariableApplication);

                btnTestCode.PlaceBelow(scLanguage);

                etUsing.LinkTo(scUsing);

                // Export is anchored at the bottom right, with Import placed to its left.
                form.Buttons.AddBottomRight(Buttons.Export, SBO.QuariFen.LRF.SboTranslation.Export);
                var btnImport = form.Buttons.Add(Buttons.Import, SBO.QuariFen.LRF.SboTranslation.Import);
                btnImport.PlaceLeftTo(Buttons.Export);

                form.Buttons.AddHelpButton(EditText.Code, true);

                // Record browsing on this form is keyed by the Code field.
                form.BrowseBy = etCode.UniqueID;
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #endregion
    }
}
