/*
 * Shows and edits the add-on's base configuration stored in @BOY_85_BASECONFIG. A menu event whose
 * UID equals the form type opens the form in three steps. OpenForm builds or loads the layout,
 * fills the combo boxes' valid values, then queries the data source. While the form is open,
 * pressing item 1 in update mode saves the current record through BaseConfigurationController. The
 * browse button writes a chosen folder into the data source and switches the form to update mode
 * so it can be saved. The item ID constants in the nested structs tie the layout built in
 * DesignForm to the code that reads it.
 */
using System;
using System.Collections.Generic;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{

    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// One string serves three roles: the form type filtered in EventItem, the menu UID matched
        /// in EventMenu, and the key DesignForm uses to load a saved layout.
        /// </summary>
        public const string FormType = "BOY_85_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// base.EventItem runs for every event before the form type is checked.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Handled in the before phase of the press, so the record is saved ahead of the
                // form's default processing. Returning early skips the folder check for this
                // event.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Update(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.SharedFolder))
                {
                    Browse(eventForm);
                }
            }
        }

        private void Browse(B1Form eventForm)
        {
            // A null or empty result from the dialog leaves the data source and form mode
            // untouched.
            var dialog = FolderBrowserDialog.ChooseFolder();

            if (!string.IsNullOrEmpty(dialog))
            {
                eventForm.DBDatasources["@BOY_85_BASECONFIG"].SetValue("U_BOY_SHAREDIR", dialog);
                // Only in OK mode is the form switched to update mode, so a later press of item 1
                // reaches Update. In other modes the mode stays as it was.
                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        private static void Update(B1Form eventForm)
        {
            // Reads the record currently held in the form's data source into a BaseConfiguration
            // object, then hands it to the controller.
            var baseConfiguration = B1DBDatasource.ObjectGenerator<BaseConfiguration>.GetCurrentRecord(eventForm);

            BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case FormType:
                    // Acting only in the before phase opens the form once per menu click instead
                    // of once for each phase.
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }

                    break;
            }
        }

        public void OpenForm()
        {
            BaseConfigurationController.GetBaseConfiguration();

            var form = DesignForm();

            try
            {
                // Freezing batches the UI changes below. The finally block makes sure UnFreeze
                // runs even if filling values throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                var defaultAccountBalanceAction = form.ComboBoxes[ComboBox.DefaultAccountBalanceAction];
                // Value-description expansion displays the description while the bound column
                // stores the key.
                defaultAccountBalanceAction.ExpandType = BoExpandType.et_ValueDescription;

                var defaultMassDeliveryAction = form.ComboBoxes[ComboBox.DefaultMassDeliveryAction];
                defaultMassDeliveryAction.ExpandType = BoExpandType.et_ValueDescription;

                var defaultDunningAction = form.ComboBoxes[ComboBox.DefaultDunningAction];
                defaultDunningAction.ExpandType = BoExpandType.et_ValueDescription;

                var defaultAccountBalanceSortingMethod = form.ComboBoxes[ComboBox.DefaultAccountBalanceSortingMethod];
                defaultAccountBalanceSortingMethod.ExpandType = BoExpandType.et_ValueDescription;

                // Keys are ReportEvent values converted to integer strings, so the stored column
                // holds the numeric event code. This one dictionary serves both the account
                // balance and the mass delivery combo.
                var validReportActionTypeValues = new Dictionary<string, string>
                {
                    { Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    { Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), LRF.Translation.PrintPreview },
                    { Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    { Convert.ToInt32(ReportEvent.PdfButton).ToString(), LRF.Translation.SaveAsFile }
                };

                defaultAccountBalanceAction.SetValidValues(validReportActionTypeValues);

                defaultMassDeliveryAction.SetValidValues(validReportActionTypeValues);

                // The dunning combo also offers "-1" as a do-nothing choice, which the account
                // balance and mass delivery combos do not have.
                var validValuesForDefaultDocumentAction = new Dictionary<string, string>
                {
                    { "-1", LRF.Translation.DoNothing },
                    { Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    { Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), LRF.Translation.PrintPreview },
                    { Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    { Convert.ToInt32(ReportEvent.PdfButton).ToString(), LRF.Translation.SaveAsFile }
                };


                defaultDunningAction.SetValidValues(validValuesForDefaultDocumentAction);

                // Keys are AccountBalanceSortingMethod values converted to integer strings, with
                // ascending and descending variants by balance, card code and card name.
                var defaultAccountBalanceSortingMethodValues = new Dictionary<string, string>
                {
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceAsc).ToString(), LRF.Translation.ByBalanceAsc },
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceDesc).ToString(), LRF.Translation.ByBalanceDesc },
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByCardCodeAsc).ToString(), LRF.Translation.ByCardCodeAsc },
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByCardCodeDesc).ToString(), LRF.Translation.ByCardCodeDesc },
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByCardNameAsc).ToString(), LRF.Translation.ByCardNameAsc },
                    { Convert.ToInt32(AccountBalanceSortingMethod.ByCardNameDesc).ToString(), LRF.Translation.ByCardNameDesc }
                };

                defaultAccountBalanceSortingMethod.SetValidValues(defaultAccountBalanceSortingMethodValues);


                // Runs after the valid values are set and loads the stored configuration into the
                // bound controls.
                form.DBDatasources["@BOY_85_BASECONFIG"].Query();
            }
            finally
            {
                form.UnFreeze();
            }

        }

        /// <summary>
        /// Reuses a layout saved as XML when GetFromXml finds one. Otherwise it builds the layout
        /// in code and saves it, so later opens take the XML path. Layout changes made here only
        /// appear when no saved XML is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Creates a fixed form without a title, 550 wide and 165 high.
                form = new B1Form(SboTranslation.Configuration, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 550, 165, true);

                form.DBDatasources.Add("@BOY_85_BASECONFIG");

                var defaultAccountBalanceActionStaticText = form.StaticTexts.Add(StaticText.DefaultAccountBalanceAction, LRF.Translation.DefaultAccountBalanceAction, 160);
                var defaultMassDeliveryActionStaticText = form.StaticTexts.Add(StaticText.DefaultMassDeliveryAction, LRF.Translation.DefaultMassDeliveryAction, 160);
                var defaultDunningActionStaticText = form.StaticTexts.Add(StaticText.DefaultDunningAction, LRF.Translation.DefaultDunningWizardAction, 160);
                var sharedFolderStaticText = form.StaticTexts.Add(StaticText.SharedFolder, LRF.Translation.SharedFolder, 160);
                var defaultAccountBalanceSortingMethodStaticText = form.StaticTexts.Add(StaticText.DefaultAccountBalanceSortingMethod, LRF.Translation.AccountBalanceSortingMethod, 160);


                // Each input is bound to a column of @BOY_85_BASECONFIG. The Query in OpenForm and
                // the GetCurrentRecord in Update work through these bindings.
                var useDeliveryLog = form.CheckBoxes.Add(CheckBox.UseDeliveryLog, LRF.Translation.UseDeliveryLog, "@BOY_85_BASECONFIG", "U_BOY_USE_DEL_LOG", 300);

                var defaultAccountBalanceAction = form.ComboBoxes.Add(ComboBox.DefaultAccountBalanceAction, true, "@BOY_85_BASECONFIG", "U_BOY_DEFABA", 150);
                var defaultMassDeliveryAction = form.ComboBoxes.Add(ComboBox.DefaultMassDeliveryAction, true, "@BOY_85_BASECONFIG", "U_BOY_DEFMD", 150);
                var defaultDunningAction = form.ComboBoxes.Add(ComboBox.DefaultDunningAction, true, "@BOY_85_BASECONFIG", "U_BOY_DUNNING", 150);
                var defaultAccountBalanceSortingMethod = form.ComboBoxes.Add(ComboBox.DefaultAccountBalanceSortingMethod, true, "@BOY_85_BASECONFIG", "U_BOY_DABSM", 150);

                var sharedFolderEditText = form.EditTexts.Add(EditText.SharedFolder, LRF.Translation.SharedFolder, "@BOY_85_BASECONFIG", "U_BOY_SHAREDIR", 300);

                var sharedFolderButton = form.Buttons.Add(Button.SharedFolder, "...", 20, 15);

                // Positions are relative: the checkbox sits at (5,5) and the labels stack below it
                // in the given chain. Reordering rows means rewiring the PlaceBelow calls.
                useDeliveryLog.Move(5, 5);
                defaultAccountBalanceActionStaticText.PlaceBelow(useDeliveryLog);
                defaultAccountBalanceSortingMethodStaticText.PlaceBelow(defaultAccountBalanceActionStaticText);
                defaultMassDeliveryActionStaticText.PlaceBelow(defaultAccountBalanceSortingMethodStaticText);
                defaultDunningActionStaticText.PlaceBelow(defaultMassDeliveryActionStaticText);
                sharedFolderStaticText.PlaceBelow(defaultDunningActionStaticText);

                // Each input is placed to the right of its own label, so it follows that label's
                // row.
                defaultAccountBalanceAction.PlaceRightTo(defaultAccountBalanceActionStaticText);
                defaultMassDeliveryAction.PlaceRightTo(defaultMassDeliveryActionStaticText);
                defaultDunningAction.PlaceRightTo(defaultDunningActionStaticText);
                defaultAccountBalanceSortingMethod.PlaceRightTo(defaultAccountBalanceSortingMethodStaticText);
                sharedFolderEditText.PlaceRightTo(sharedFolderStaticText);
                // The browse button sits directly right of the shared folder edit text, at offset
                // 1.
                sharedFolderButton.PlaceRightTo(sharedFolderEditText, 1);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item IDs. The IDs read in OpenForm and EventItem must match those created in DesignForm,
        /// and no two items on the form may share one.
        /// </summary>
        private struct Button
        {
            public const string SharedFolder = "BOY_8";
        }

        private struct CheckBox
        {
            public const string UseDeliveryLog = "BOY_1";
        }

        private struct ComboBox
        {
            public const string DefaultAccountBalanceAction = "BOY_2";
            public const string DefaultMassDeliveryAction = "BOY_3";
            public const string DefaultDunningAction = "BOY_9";
            public const string DefaultAccountBalanceSortingMethod = "BOY_11";
        }

        private struct EditText
        {
            public const string SharedFolder = "BOY_7";
        }

        private struct StaticText
        {
            public const string DefaultAccountBalanceAction = "BOY_4";
            public const string DefaultMassDeliveryAction = "BOY_5";
            public const string DefaultDunningAction = "BOY_10";
            public const string SharedFolder = "BOY_6";
            public const string DefaultAccountBalanceSortingMethod = "BOY_12";
        }
    }
}
