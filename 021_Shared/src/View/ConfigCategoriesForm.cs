/*
 * Shows and handles the SAP Business One form for configuration categories, whose fields are bound
 * to the @BOY_B1UP_CATE table. OpenForm gets the form from DesignForm and adds environment
 * information to its title; the event overrides then act only on events of this form type. Button
 * presses lead to XML import or export of one record or of several, or raise the static
 * OverviewFormOpenEvent with the current category code. A successful add, update or delete calls
 * ConfigurationCategoriesController.Refresh, and the remove menu asks for confirmation first.
 */
using System;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.LRF;
using Shared.Model;
using Shared.Control;

namespace Shared.View
{
    /// <summary>
    /// Each event override calls the base implementation first and only then checks whether the
    /// event belongs to FormType.
    /// </summary>
    public class ConfigCategoriesForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both as the type id that events are matched against and as the name passed to
        /// GetFromXml in DesignForm.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFIGCATE";

        public delegate void OverviewFormEvent(OverviewFormEventArgs e);
        /// <summary>
        /// Because the event is static, a single subscription receives overview requests from every
        /// instance of this adapter; the form itself does nothing else on an Overview press.
        /// </summary>
        public static event OverviewFormEvent OverviewFormOpenEvent;

        private void InvokeOverviewFormClick(string overviewCategoryCode)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null handler to invoke.
            OverviewFormEvent handler = OverviewFormOpenEvent;
            if (handler != null) handler(new OverviewFormEventArgs(overviewCategoryCode));
        }

        public ConfigCategoriesForm(AddonData addonData)
            : base(addonData)
        { }

        #region Events
        /// <summary>
        /// The title change is wrapped in Freeze and UnFreeze, and the finally block ensures that
        /// UnFreeze runs even if the title update throws.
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

            #region Form ConfigurationCategories
            if (pVal.FormTypeEx == FormType)
            {
                // The Overview press sends the Code read from the bound data source, while Export
                // names its file from the field's ValueAsString.
                if (pVal.IsItemPressed(Buttons.Export))
                    Export(eventForm);
                else if (pVal.IsItemPressed(Buttons.Import))
                    Import(eventForm);
                else if (pVal.IsItemPressed(Buttons.Overview))
                    InvokeOverviewFormClick(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString());
            }
            #endregion
        }

        /// <summary>
        /// When the user picks one file, a form that is not in add mode is first switched to add
        /// mode through menu 1282, so the imported XML fills a new record instead of the one on
        /// screen. Cancel and any other choice do nothing.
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
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            B1MenuItem.ActivateMenuItem("1282");

                        // The file is checked as a configuration-category XML before import;
                        // otherwise a message names the expected kind of file.
                        if (ConfigurationCategoriesExportController.IsConfigurationCategory(importFile))
                            ConfigurationCategoriesExportController.ImportFromXml(importFile, eventForm);
                        else
                            Notification.MessageBox(String.Format(SBO.QuariFen.LRF.SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                                                  "Configuration Category"));
                    }
                    break;

                // Multiple opens the separate import/export form on its import panel.
                case MessageBoxButton.Second:
                    ConfigurationCategoriesImportExportForm.OpenForm(ConfigurationCategoriesImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Exporting a single record is offered only when a record is loaded (OK or update mode);
        /// in any other mode the multi-export form opens directly.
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
                        // The record's Code is used as the suggested file name, with each invalid
                        // file-name character replaced by an underscore; for example, the Code
                        // "A/B" becomes "A_B" on Windows.
                        string exportFile = string.Format("{0}", eventForm.EditTexts[EditText.Code].ValueAsString);
                        foreach (char c in Path.GetInvalidFileNameChars())
                            exportFile = exportFile.Replace(c, '_');
                        // With RestoreDirectory set, the process's current directory is put back
                        // after the dialog closes.
                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog { RestoreDirectory = true, Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml), FileName = exportFile };
                        var saveAs = SaveFileDialog.ChooseFile(saveFileDialog);
                        // A null or empty path skips both the export and the success message.
                        if (!string.IsNullOrEmpty(saveAs))
                        {
                            ConfigurationCategoriesExportController.Export(eventForm, saveAs);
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
            ConfigurationCategoriesImportExportForm.OpenForm(ConfigurationCategoriesImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// The refresh runs only after an add, update or delete has succeeded; failed actions and
        /// other data events leave it untouched.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            #region Form ConfigurationCategories
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                        ConfigurationCategoriesController.Refresh();
                }
            }
            #endregion

        }

        /// <summary>
        /// For remove (1283), the prompt appears before the action, and declining it sets
        /// BubbleEvent to false so the remove is cancelled. After add (1282) or find (1281) has
        /// run, focus moves to the Code field.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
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
        /// Ids are unique only within one form: BOY_B1 is Import here but Test in DotNetCodeForm.
        /// Buttons is public, while the other id groups are private.
        /// </summary>
        public struct Buttons
        {
            public const string Import = "BOY_B1";
            public const string Export = "BOY_B2";
            public const string Overview = "BOY_B3";
        }

        private struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string Name = "BOY_E3";
        }

        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Name = "BOY_S3";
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

                form = new B1Form(Translation.ConfigurationCategories, FormType, BoFormBorderStyle.fbs_Sizable, 400, 260, FormType);

                var scCode = form.StaticTexts.Add(StaticText.Code, SBO.QuariFen.LRF.SboTranslation.Code, 100);
                var scName = form.StaticTexts.Add(StaticText.Name, SBO.QuariFen.LRF.SboTranslation.Name, 100);
                var scDescription = form.StaticTexts.Add(StaticText.Description, SBO.QuariFen.LRF.SboTranslation.Description, 100);
                var etCode = form.EditTexts.Add(EditText.Code, SBO.QuariFen.LRF.SboTranslation.Code, "@BOY_B1UP_CATE", "Code", 260);
                var etName = form.EditTexts.Add(EditText.Name, SBO.QuariFen.LRF.SboTranslation.Name, "@BOY_B1UP_CATE", "Name", 260);
                var etDescription = form.EditTexts.AddTextArea(EditText.Description, SBO.QuariFen.LRF.SboTranslation.Description, "@BOY_B1UP_CATE", "U_BOY_DESCRIPTION", 260, 150, true);

                // Enables Code in all modes, then disables it in OK mode. The two calls must stay
                // in this order, because reversing them would leave Code enabled in OK mode.
                etCode.SetEnabledStatus(BoAutoFormMode.afm_All, true);
                etCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                // Only the first label is positioned explicitly, at (5, 5); the label and field
                // pairs are then handed to PlaceItems with a padding of 2.
                scCode.Move(left, 5);

                form.PlaceItems(padding, true, scCode, etCode, scName, etName, scDescription, etDescription);

                // Export is anchored at the bottom right, Import is placed to its left and
                // Overview to the left of Import.
                form.Buttons.AddBottomRight(Buttons.Export, SBO.QuariFen.LRF.SboTranslation.Export);

                var btnImport = form.Buttons.Add(Buttons.Import, SBO.QuariFen.LRF.SboTranslation.Import);
                btnImport.PlaceLeftTo(Buttons.Export);

                var btnOverview = form.Buttons.Add(Buttons.Overview, Translation.Overview);
                btnOverview.PlaceLeftTo(btnImport);

                // This uses the same all-modes-then-one-mode order as Code, leaving Overview
                // clickable only in add mode.
                btnOverview.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                btnOverview.SetEnabledStatus(BoAutoFormMode.afm_Add, true);

                // Record browsing on this form is keyed by the Code field.
                form.BrowseBy = etCode.UniqueID;
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #endregion
    }

    /// <summary>
    /// Carries the category code to subscribers of OverviewFormOpenEvent; only the constructor sets
    /// it.
    /// </summary>
    public class OverviewFormEventArgs
    {
        public string OverviewCategoryCode { get; private set; }

        public OverviewFormEventArgs(string overviewCategoryCode)
        {
            OverviewCategoryCode = overviewCategoryCode;
        }

    }
}
