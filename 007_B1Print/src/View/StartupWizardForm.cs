/*
 * Runs a startup wizard form in which the user picks the document categories to configure report
 * handling for, a shared folder and default actions, then saves those choices. OpenForm gets the
 * form from DesignForm, which loads a saved XML layout or builds and saves one. OpenForm then
 * fills in defaults from the base configuration, and ticks and locks the boxes of categories that
 * already have a report configuration. EventItem routes button presses. Ok runs
 * GetStartupWizardData, ValidateData and then the controllers that write data. The form's user
 * datasources are the shared state between setup, events and the final read-back, so a UID
 * constant, its datasource and its category code must stay paired.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;

namespace B1Print.View
{
    /// <summary>
    /// Event adapter for the wizard form. Both overrides call the base handler first, then act only
    /// on events for this form's type or this form's menu entry.
    /// </summary>
    public class StartupWizardForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Form type string used for three things: filtering item events, looking up the saved XML
        /// layout in DesignForm, and creating the form when no saved layout exists.
        /// </summary>
        public const string FormType = "BOY_85_SWIZARD";

        /// <summary>
        /// Item UIDs of the buttons. EventItem compares the pressed item against these, and
        /// DesignForm creates the buttons under the same UIDs.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_50";
            public const string Help = "BOY_51";
            public const string DoNotUseWizard = "BOY_52";
            public const string SetDatabaseInformation = "BOY_89";

            public struct Options
            {
                public const string SharedFolderBrowser = "BOY_53";
            }
        }

        /// <summary>
        /// UIDs of the category check boxes. Each one is bound in DesignForm to the datasource of
        /// the same name in Userdatasources.Options. DisableExistingConfigurations and
        /// GetStartupWizardData pair each one with a category code string.
        /// </summary>
        private struct CheckBox
        {
            public struct Options
            {
                public const string WorkWithSalesQuotation = "BOY_31";
                public const string WorkWithSalesOrder = "BOY_32";
                public const string WorkWithSalesDelivery = "BOY_33";
                public const string WorkWithSalesReturn = "BOY_34";
                public const string WorkWithSalesInvoice = "BOY_35";
                public const string WorkWithSalesInvoiceAndPayments = "BOY_36";
                public const string WorkWithSalesCreditMemo = "BOY_37";
                public const string WorkWithSalesDownPaymentRequest = "BOY_38";
                public const string WorkWithSalesDownPaymentInvoice = "BOY_39";
                public const string WorkWithSalesReserveInvoice = "BOY_40";
                public const string WorkWithPurchaseOrder = "BOY_41";
                public const string WorkWithPurchaseGoodsReceiptPo = "BOY_42";
                public const string WorkWithPurchaseGoodsReturn = "BOY_43";
                public const string WorkWithPurchaseDownPaymentRequest = "BOY_44";
                public const string WorkWithPurchaseDownPaymentInvoice = "BOY_45";
                public const string WorkWithPurchaseInvoice = "BOY_46";
                public const string WorkWithPurchaseCreditMemo = "BOY_47";
                public const string WorkWithPurchaseReserveInvoice = "BOY_48";
                public const string WorkWithOtherAccountBalance = "BOY_49";
                public const string WorkWithPurchaseQuotation = "BOY_90";
                public const string WorkWithOtherDunningWizard = "BOY_114";
                public const string WorkWithBankingIn = "BOY_C1";
                public const string WorkWithBankingOut = "BOY_C2";
                public const string WorkWithActivity = "BOY_C3";
                public const string WorkWithPicklist = "BOY_C4";
                public const string WorkWithInventoryTransfer = "BOY_C13";
                public const string WorkWithInventoryGoodsIssue = "BOY_C14";
                public const string WorkWithInventoryGoodsReceipt = "BOY_C15";
                public const string WorkWithBom = "BOY_C5";
                public const string WorkWithProductionOrder = "BOY_C6";
                public const string WorkWithSalesOpportunity = "BOY_C7";
                public const string WorkWithServiceCall = "BOY_C8";
                public const string WorkWithCustomerEquipmentCard = "BOY_C9";
                public const string WorkWithServiceContract = "BOY_C10";
                public const string WorkWithSolutionsKnowledgeBase = "BOY_C11";
            }
        }

        /// <summary>
        /// UIDs of the four default-action combo boxes. Each is bound to a long-number user
        /// datasource of the same name, so the selected key is read back as an integer.
        /// </summary>
        private struct ComboBox
        {
            public struct Options
            {
                public const string DefaultAddAction = "BOY_25";
                public const string DefaultAccountBalanceAction = "BOY_26";
                public const string DefaultMassDeliveryAction = "BOY_93";
                public const string DefaultDunningAction = "BOY_94";
            }
        }

        /// <summary>
        /// UID of the shared folder edit text, bound to
        /// Userdatasources.Options.SharedFolderLocation.
        /// </summary>
        private struct EditText
        {
            public struct Options
            {
                public const string SharedFolderLocation = "BOY_16";
            }
        }

        /// <summary>
        /// UID of the header picture. DesignForm loads it from the add-on resource folder at 820 by
        /// 70.
        /// </summary>
        private struct Picturebox
        {
            public const string Header = "BOY_PB1";
        }

        /// <summary>
        /// UIDs of the static texts: welcome lines, the large header and the category headings.
        /// </summary>
        private struct StaticText
        {
            public const string Welcome1 = "BOY_1";
            public const string Welcome2 = "BOY_2";
            /// <summary>
            /// The large bold header. OpenForm gives it a white background on every opening,
            /// because that colour is not part of the built layout.
            /// </summary>
            public const string Welcome = "BOY_S10";

            public struct Options
            {
                public const string SharedFolderLocation = "BOY_4";
                public const string DefaultAddAction = "BOY_6";
                public const string DefaultAccountBalanceAction = "BOY_7";
                public const string DefaultMassDeliveryAction = "BOY_91";
                public const string DefaultDunningWizardAction = "BOY_92";
                public const string Banking = "BOY_S1";
                public const string BusinessPartners = "BOY_S2";
                public const string Inventory = "BOY_S3";
                public const string Other = "BOY_S4";
                public const string Production = "BOY_S5";
                public const string Purchase = "BOY_S6";
                public const string Sales = "BOY_S7";
                public const string SalesOpp = "BOY_S8";
                public const string Service = "BOY_S9";
            }
        }

        /// <summary>
        /// Datasource UIDs. Check box sources are one-character text holding "Y" when ticked, the
        /// folder source holds up to 254 characters, and the action sources are long numbers
        /// holding enum values.
        /// </summary>
        private struct Userdatasources
        {
            /// <summary>
            /// Flag that ValidateData requires to be "Y". It is reset to "N" on each opening. It is
            /// set by the database information button or by a working connection check in OpenForm.
            /// </summary>
            public const string SetDatabaseInformation = "BOY_90";

            public struct Options
            {
                /// <summary>
                /// Path typed in the edit text or chosen with the browse button. It is validated as
                /// a rooted path before it is applied.
                /// </summary>
                public const string SharedFolderLocation = "BOY_55";

                public const string WorkWithSalesQuotation = "BOY_70";
                public const string WorkWithSalesOrder = "BOY_71";
                public const string WorkWithSalesDelivery = "BOY_72";
                public const string WorkWithSalesReturn = "BOY_73";
                public const string WorkWithSalesInvoice = "BOY_74";
                public const string WorkWithSalesInvoiceAndPayments = "BOY_75";
                public const string WorkWithSalesCreditMemo = "BOY_76";
                public const string WorkWithSalesDownPaymentRequest = "BOY_77";
                public const string WorkWithSalesDownPaymentInvoice = "BOY_78";
                public const string WorkWithSalesReserveInvoice = "BOY_79";
                public const string WorkWithPurchaseOrder = "BOY_80";
                public const string WorkWithPurchaseGoodsReceiptPo = "BOY_81";
                public const string WorkWithPurchaseGoodsReturn = "BOY_82";
                public const string WorkWithPurchaseDownPaymentRequest = "BOY_83";
                public const string WorkWithPurchaseDownPaymentInvoice = "BOY_84";
                public const string WorkWithPurchaseInvoice = "BOY_85";
                public const string WorkWithPurchaseCreditMemo = "BOY_86";
                public const string WorkWithPurchaseReserveInvoice = "BOY_87";
                public const string WorkWithOtherAccountBalance = "BOY_88";
                public const string WorkWithPurchaseQuotation = "BOY_89";

                /// <summary>
                /// Long-number sources behind the combo boxes. Their values are the integer keys
                /// set in OpenForm and are cast back to ReportActionType or ReportEvent.
                /// </summary>
                public const string DefaultAddAction = "BOY_64";
                public const string DefaultAccountBalanceAction = "BOY_65";
                public const string DefaultMassDeliveryAction = "BOY_95";
                public const string DefaultDunningAction = "BOY_96";
                public const string WorkWithOtherDunningWizard = "BOY_113";

                public const string WorkWithBankingIn = "BOY_U1";
                public const string WorkWithBankingOut = "BOY_U2";
                public const string WorkWithActivity = "BOY_U3";
                public const string WorkWithPicklist = "BOY_U4";
                public const string WorkWithInventoryTransfer = "BOY_U12";
                public const string WorkWithInventoryGoodsIssue = "BOY_U14";
                public const string WorkWithInventoryGoodsReceipt = "BOY_U15";
                public const string WorkWithBom = "BOY_U5";
                public const string WorkWithProductionOrder = "BOY_U6";
                public const string WorkWithSalesOpportunity = "BOY_U7";
                public const string WorkWithServiceCall = "BOY_U8";
                public const string WorkWithCustomerEquipmentCard = "BOY_U9";
                public const string WorkWithServiceContract = "BOY_U10";
                public const string WorkWithSolutionsKnowledgeBase = "BOY_U11";
            }
        }

        #endregion Constants

        #region Constructor

        /// <summary>
        /// Passes the add-on data to the adapter base class; the form itself is created only by the
        /// static OpenForm.
        /// </summary>
        public StartupWizardForm(AddonData addonData) : base(addonData)
        {
        }

        #endregion Constructor

        #region Overrides

        /// <summary>
        /// Handles button presses on this form type only. Each branch returns after acting, so at
        /// most one button is handled per event. The browse branch is last and simply falls through
        /// to the end.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Help activates application menu item "275" and does nothing else on this form.
                if (pVal.IsItemPressed(StartupWizardForm.Button.Help))
                {
                    B1MenuItem.ActivateMenuItem("275");
                    return;
                }

                // Asks for confirmation first. Declining leaves everything as is. Accepting clears
                // ShowStartupWizard in the base configuration and closes the form without adding
                // any default data.
                if (pVal.IsItemPressed(StartupWizardForm.Button.DoNotUseWizard))
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWishToCancelTheWizard))
                        this.CancelUseOfStartupWizard(eventForm);

                    return;
                }

                // Opens the database information form and marks the flag "Y" straight away.
                // ValidateData then treats the database check as done, whatever the user does in
                // the opened form.
                if (pVal.IsItemPressed(StartupWizardForm.Button.SetDatabaseInformation))
                {
                    DatabaseInformationInternalForm.OpenForm();

                    eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString = "Y";

                    return;
                }

                // Ok validates and applies. When validation fails or the confirmation is declined,
                // the form stays open with the user's entries intact.
                if (pVal.IsItemPressed(StartupWizardForm.Button.Ok))
                {
                    this.ValidateAndApplyWizardData(eventForm);
                    return;
                }

                // The browse button replaces the folder only when a folder was chosen; a null or
                // empty result, as from a cancelled dialog, leaves the current path.
                if (pVal.IsItemPressed(StartupWizardForm.Button.Options.SharedFolderBrowser))
                {
                    string folder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder();

                    if (!string.IsNullOrEmpty(folder))
                        eventForm.UserDatasources[Userdatasources.Options.SharedFolderLocation].ValueAsString = folder;
                }
            }
        }

        /// <summary>
        /// Opens the wizard from the menu entry "BOY_85_Wizard" in the before-action phase, after
        /// the base menu handling has run.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.BeforeAction && pVal.MenuUID == "BOY_85_Wizard")
                StartupWizardForm.OpenForm();
        }

        #endregion Overrides

        #region Methods

        /// <summary>
        /// Reads the form into a StartupWizard, validates it, asks for confirmation and then
        /// applies it. Apply means adding default data for the selected categories, updating the
        /// base configuration, closing the form and reloading cached configurations. Steps finished
        /// before an exception are not undone here; the catch only reports and logs the error.
        /// </summary>
        private void ValidateAndApplyWizardData(B1Form eventForm)
        {
            StartupWizard startupWizardData = GetStartupWizardData(eventForm);
            bool formIsValid = ValidateData(startupWizardData);

            if (formIsValid)
            {
                if (Notification.Prompt(Translation.AreYouSureYouWishToApplyTheWizardsData))
                {
                    try
                    {
                        // Incremented before any work, so the counter also counts runs that fail
                        // in a later step.
                        B1Print.Module.Feedback.WizardRuns++;

                        // Passes the ticked, enabled category codes, the shared folder and the
                        // default add action. The other three actions go to the base configuration
                        // below instead.
                        StartupWizardController.AddDefaultData(startupWizardData.TypeUidsToUse, startupWizardData.SharedFolder, startupWizardData.DefaultAddAction);

                        // Reads the whole base configuration, changes five fields and writes it
                        // back, so the remaining fields keep the values just read.
                        B1Print.Model.BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();

                        baseConfiguration.DefaultAccountBalanceAction = startupWizardData.DefaultAccountbalanceAction;
                        baseConfiguration.SharedFolder = startupWizardData.SharedFolder;
                        baseConfiguration.ShowStartupWizard = false;
                        baseConfiguration.DefaultMassDeliveryAction = startupWizardData.DefaultMassDeliveryAction;
                        baseConfiguration.DefaultDunningWizardyAction = startupWizardData.DefaultDunningWizardyAction;

                        BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);

                        // The form is closed before the completion message box is shown.
                        eventForm.Close();

                        Notification.MessageBox(Translation.WizardCompletedPleaseVerifyConfigurations);

                        // Runs after AddDefaultData, so the cached configurations are reloaded
                        // from the store that now holds the added defaults.
                        B1Print.Control.ReportConfigurationController.RefreshCachedConfigurations();
                    }
                    catch (Exception exception)
                    {
                        // The user sees only exception.Message. The log line concatenates the
                        // exception itself, which uses its ToString text including the stack
                        // trace.
                        Notification.MessageBox(string.Format(Translation.ErrorRunningWizard, exception.Message));
                        SBO.Logging.Log.WriteDefaultLogEntry("Error in B1 Print and Delivery Wizard run: " + exception, SBO.Logging.LogEntryType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Runs every check and appends each failure as "[message] ", then shows one status bar
        /// error and returns false. An empty folder fails two checks, because IsPathRooted is false
        /// for it. A relative path such as "reports\\pdf" fails only the rooted check.
        /// "C:\\Reports" and a UNC path "\\\\server\\share" pass.
        /// </summary>
        private static bool ValidateData(StartupWizard startupWizardData)
        {
            string validationErrorMessage = string.Empty;

            if (!startupWizardData.HaveDatabaseInformationBeenChecked)
                validationErrorMessage += string.Format("[{0}] ", Translation.PleaseCheckDatabaseInformationBeforeProceeding);

            if (string.IsNullOrEmpty(startupWizardData.SharedFolder))
                validationErrorMessage += string.Format("[{0}] ", Translation.NoSharedFolderDefined);

            if (!System.IO.Path.IsPathRooted(startupWizardData.SharedFolder))
                validationErrorMessage += string.Format("[{0}] ", Translation.SharedFolderIsNotValid);

            // A non-empty message means at least one check failed. The database, empty-folder and
            // rooted-path checks are independent, so all their messages can appear together.
            if (!string.IsNullOrEmpty(validationErrorMessage))
            {
                Notification.StatusbarError(Translation.TheFollowingDataIsMissing + ": " + validationErrorMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ticks and disables the box of every category that already has a report configuration,
        /// using the same box-to-code pairs as GetStartupWizardData. The purchase quotation pair is
        /// checked here without the version test that GetStartupWizardData applies.
        /// </summary>
        private static void DisableExistingConfigurations(B1Form eventForm)
        {
            // The configurations are fetched once and passed to every check instead of being
            // loaded for each category.
            B1Print.Model.ReportConfigurationCollection reportConfigurationCollection = B1Print.Control.ReportConfigurationController.GetConfigurations();

            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesQuotation, CheckBox.Options.WorkWithSalesQuotation, "00000000");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesOrder, CheckBox.Options.WorkWithSalesOrder, "00000001");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDelivery, CheckBox.Options.WorkWithSalesDelivery, "00000002");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesReturn, CheckBox.Options.WorkWithSalesReturn, "00000003");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesInvoice, CheckBox.Options.WorkWithSalesInvoice, "00000006");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesInvoiceAndPayments, CheckBox.Options.WorkWithSalesInvoiceAndPayments, "00000007");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesCreditMemo, CheckBox.Options.WorkWithSalesCreditMemo, "00000009");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDownPaymentRequest, CheckBox.Options.WorkWithSalesDownPaymentRequest, "00000005");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDownPaymentInvoice, CheckBox.Options.WorkWithSalesDownPaymentInvoice, "00000004");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesReserveInvoice, CheckBox.Options.WorkWithSalesReserveInvoice, "00000008");

            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseOrder, CheckBox.Options.WorkWithPurchaseOrder, "00000010");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo, CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, "00000011");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseGoodsReturn, CheckBox.Options.WorkWithPurchaseGoodsReturn, "00000012");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseDownPaymentRequest, CheckBox.Options.WorkWithPurchaseDownPaymentRequest, "00000013");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice, CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, "00000013");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseInvoice, CheckBox.Options.WorkWithPurchaseInvoice, "00000015");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseCreditMemo, CheckBox.Options.WorkWithPurchaseCreditMemo, "00000017");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseReserveInvoice, CheckBox.Options.WorkWithPurchaseReserveInvoice, "00000016");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseQuotation, CheckBox.Options.WorkWithPurchaseQuotation, "00000027");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithOtherAccountBalance, CheckBox.Options.WorkWithOtherAccountBalance, "00000018");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithOtherDunningWizard, CheckBox.Options.WorkWithOtherDunningWizard, "00000028");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithBankingIn, CheckBox.Options.WorkWithBankingIn, "00000025");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithBankingOut, CheckBox.Options.WorkWithBankingOut, "00000026");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithActivity, CheckBox.Options.WorkWithActivity, "00000023");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithPicklist, CheckBox.Options.WorkWithPicklist, "00000029");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryTransfer, CheckBox.Options.WorkWithInventoryTransfer, "00000032");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryGoodsIssue, CheckBox.Options.WorkWithInventoryGoodsIssue, "00000034");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryGoodsReceipt, CheckBox.Options.WorkWithInventoryGoodsReceipt, "00000033");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithBom, CheckBox.Options.WorkWithBom, "00000030");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithProductionOrder, CheckBox.Options.WorkWithProductionOrder, "00000031");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSalesOpportunity, CheckBox.Options.WorkWithSalesOpportunity, "00000024");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithServiceCall, CheckBox.Options.WorkWithServiceCall, "00000019");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithCustomerEquipmentCard, CheckBox.Options.WorkWithCustomerEquipmentCard, "00000020");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithServiceContract, CheckBox.Options.WorkWithServiceContract, "00000021");
            CheckAndDisableCheckBox(reportConfigurationCollection, eventForm, Userdatasources.Options.WorkWithSolutionsKnowledgeBase, CheckBox.Options.WorkWithSolutionsKnowledgeBase, "00000020");
        }

        /// <summary>
        /// Builds the wizard data from the form. Category codes are appended in call order, and
        /// only for boxes that are both enabled and ticked. For example, a ticked, enabled sales
        /// order box appends "00000001", while a box disabled by DisableExistingConfigurations adds
        /// nothing even though its datasource holds "Y".
        /// </summary>
        private static StartupWizard GetStartupWizardData(B1Form eventForm)
        {
            List<string> formTypesToUse = new List<string>();
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesQuotation, "00000000");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesOrder, "00000001");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDelivery, "00000002");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesReturn, "00000003");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesInvoice, "00000006");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesInvoiceAndPayments, "00000007");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesCreditMemo, "00000009");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDownPaymentRequest, "00000005");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDownPaymentInvoice, "00000004");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesReserveInvoice, "00000008");

            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseOrder, "00000010");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, "00000011");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseGoodsReturn, "00000012");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseDownPaymentRequest, "00000013");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, "00000013");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseInvoice, "00000015");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseCreditMemo, "00000017");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseReserveInvoice, "00000016");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithOtherAccountBalance, "00000018");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithOtherDunningWizard, "00000028");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBankingIn, "00000025");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBankingOut, "00000026");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithActivity, "00000023");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPicklist, "00000029");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryTransfer, "00000032");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryGoodsIssue, "00000034");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryGoodsReceipt, "00000033");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBom, "00000030");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithProductionOrder, "00000031");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesOpportunity, "00000024");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithServiceCall, "00000019");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithCustomerEquipmentCard, "00000020");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithServiceContract, "00000021");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSolutionsKnowledgeBase, "00000020");

            //SAP Business One version specific forms
            if (SBO.Enviroment.SboVersion.IsPurchaseQuotationSupported())
                CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseQuotation, "00000027");

            // The database flag becomes true only for the exact string "Y". The combo values are
            // read as integers and cast to enums, so the dunning "do nothing" choice arrives as
            // ReportEvent value -1 even with no named member for it.
            StartupWizard startupWizardData = new StartupWizard(
                eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString == "Y",
                eventForm.UserDatasources[Userdatasources.Options.SharedFolderLocation].ValueAsString,
                (ReportActionType)eventForm.UserDatasources[Userdatasources.Options.DefaultAddAction].ValueAsInteger,
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultAccountBalanceAction].ValueAsInteger,
                formTypesToUse,
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultMassDeliveryAction].ValueAsInteger,
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultDunningAction].ValueAsInteger);
            
            // The list passed into the StartupWizard holds codes only; duplicates are not filtered
            // here.
            return startupWizardData;
        }

        /// <summary>
        /// Scans every configuration without stopping at the first hit. When any configuration's
        /// type code equals formType, the datasource is set to "Y" and the item is disabled. With
        /// no match the box is left as built, so the user can still tick it.
        /// </summary>
        private static void CheckAndDisableCheckBox(ReportConfigurationCollection reportConfigurationCollection, B1Form eventForm, string userdataSource, string checkBoxUid, string formType)
        {
            foreach (KeyValuePair<int, ReportConfiguration> reportConfiguration in reportConfigurationCollection)
            {
                if (reportConfiguration.Value.Type.Code == formType)
                {
                    // Setting the datasource rather than the control shows the box ticked.
                    // Disabling it stops the user from unticking an already configured category.
                    eventForm.UserDatasources[userdataSource].ValueAsString = "Y";
                    eventForm.Items[checkBoxUid].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Appends formType when the check box is enabled and its datasource value is "Y". The
        /// enabled test keeps categories locked by DisableExistingConfigurations out of the list
        /// sent to AddDefaultData.
        /// </summary>
        private static void CheckIfFormTypeIsIncluded(B1Form eventForm, List<string> formTypesToUse, string checkBoxUid, string formType)
        {
            B1CheckBox workWithSalesQuotationCheckBox = eventForm.CheckBoxes[checkBoxUid];

            if (workWithSalesQuotationCheckBox.Enabled && workWithSalesQuotationCheckBox.GetDataSourceValueAsString() == "Y")
                formTypesToUse.Add(formType);
        }

        /// <summary>
        /// Persists ShowStartupWizard as false through the same read-modify-write used on apply,
        /// then closes the form; no other setting is touched.
        /// </summary>
        private void CancelUseOfStartupWizard(B1Form eventForm)
        {
            B1Print.Model.BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
            baseConfiguration.ShowStartupWizard = false;
            BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);

            eventForm.Close();
        }

        /// <summary>
        /// Reports whether the active form is modal. If reading it throws, it logs a warning and
        /// answers true, so OpenForm then does not open the wizard.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception exception)
            {
                SBO.Logging.Log.WriteDefaultLogEntry("Error checking for modal form in B1P&D Startup wizard (" + exception.Message + ")", SBO.Logging.LogEntryType.Warning);
                return true;
            }
        }

        /// <summary>
        /// Opens the wizard unless a modal form is active. Every opening re-applies the runtime
        /// state that the saved layout does not hold: header colour, database flag, folder, combo
        /// values, version-dependent visibility and locked categories. The try has no catch, so an
        /// exception in setup still unfreezes the form and then reaches the caller.
        /// </summary>
        public static void OpenForm()
        {
            if (ModalFormIsActive())
                return;

            B1Form form = StartupWizardForm.DesignForm();

            try
            {
                // Freezing hides the many control updates until UnFreeze in the finally block.
                form.Freeze();

                //Give the header text a white background
                form.StaticTexts[StartupWizardForm.StaticText.Welcome].BackColorEx = System.Drawing.Color.White;

                //Make sure we do set the data base information, when we click ok (after initially click "cancel")
                form.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString = "N";

                //Set default controls
                string defaultSharedFolderPath;

                // Read once and used both for the folder default and for preselecting three of the
                // combo boxes.
                Model.BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();

                // A saved folder wins. Otherwise the company attachments path plus "Crystal
                // Reports" is suggested, for example "C:\\Att" or "C:\\Att\\" both become
                // "C:\\Att\\Crystal Reports".
                if (!string.IsNullOrEmpty(baseConfiguration.SharedFolder))
                {
                    defaultSharedFolderPath = baseConfiguration.SharedFolder;
                }
                else
                {
                    //Get an sugguestion
                    string attachmentsFolder = SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Attachments;
                    // Adds a backslash only when it is missing, so the joined path never ends up
                    // with a double separator.
                    if (!attachmentsFolder.EndsWith("\\"))
                        attachmentsFolder += "\\";

                    defaultSharedFolderPath = attachmentsFolder + "Crystal Reports";
                }
                // Written through the edit text to its bound datasource, which
                // GetStartupWizardData reads and ValidateData checks.
                form.EditTexts[StartupWizardForm.EditText.Options.SharedFolderLocation].SetDatasourceValue(defaultSharedFolderPath);
                
                //Option boxes
                B1ComboBox addActionComboBox;
                B1ComboBox accountBalanceActionComboBox;
                B1ComboBox massDeliveryActionComboBox;
                B1ComboBox dunningActionComboBox;

                // Combo boxes are fetched by UID from the form, which works the same whether it
                // was just built or loaded from XML.
                addActionComboBox = form.ComboBoxes[StartupWizardForm.ComboBox.Options.DefaultAddAction];
                addActionComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                // Keys are the enum values converted to integer strings, so the bound long-number
                // datasource stores the number that GetStartupWizardData casts back to
                // ReportActionType.
                Dictionary<string, string> defaultAddActionOptions = new Dictionary<string, string>()
                {
                    {Convert.ToInt32(ReportActionType.NotDefined).ToString(), Translation.DoNotReactToAddingDocuments},
                    {Convert.ToInt32(ReportActionType.ShowReport).ToString(), Translation.ShowReport},
                    {Convert.ToInt32(ReportActionType.PrintReport).ToString(), Translation.PrintReport},
                    {Convert.ToInt32(ReportActionType.EmailReport).ToString(), Translation.EmailReport},
                    {Convert.ToInt32(ReportActionType.SaveReport).ToString(), Translation.SaveReport}
                };

                // Valid values are set on every opening, so the labels come from the current
                // Translation strings.
                addActionComboBox.SetValidValues(defaultAddActionOptions);

                accountBalanceActionComboBox = form.ComboBoxes[StartupWizardForm.ComboBox.Options.DefaultAccountBalanceAction];
                accountBalanceActionComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                massDeliveryActionComboBox = form.ComboBoxes[StartupWizardForm.ComboBox.Options.DefaultMassDeliveryAction];
                massDeliveryActionComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                dunningActionComboBox = form.ComboBoxes[StartupWizardForm.ComboBox.Options.DefaultDunningAction];
                dunningActionComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                // Four ReportEvent choices keyed by their integer values. The same dictionary
                // serves the account balance and mass delivery combos.
                Dictionary<string, string> accountBalanceActionOptions = new Dictionary<string, string>()
                {
                    {Convert.ToInt32(ReportEvent.EmailButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Email},
                    {Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview},
                    {Convert.ToInt32(ReportEvent.PrintButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Print},
                    {Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile}
                };

                accountBalanceActionComboBox.SetValidValues(accountBalanceActionOptions);
                // The mass delivery combo reuses the account balance options unchanged.
                massDeliveryActionComboBox.SetValidValues(accountBalanceActionOptions);

                // Same choices as the account balance list plus a "-1" entry for doing nothing,
                // which reaches the configuration as ReportEvent value -1.
                Dictionary<string, string> dunningActionOptions = new Dictionary<string, string>()
                {
                    {"-1", Translation.DoNothing},
                    {Convert.ToInt32(ReportEvent.EmailButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Email},
                    {Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview},
                    {Convert.ToInt32(ReportEvent.PrintButton).ToString(), SBO.QuariFen.LRF.SboTranslation.Print},
                    {Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile}
                };

                // The dunning combo is the only one with the extra "-1" entry.
                dunningActionComboBox.SetValidValues(dunningActionOptions);

                //Defaults
                addActionComboBox.SetDatasourceValue(Convert.ToInt32(ReportActionType.NotDefined));
                // The add action always starts at NotDefined; the other three combos start from
                // the values saved in the base configuration.
                accountBalanceActionComboBox.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultAccountBalanceAction));
                massDeliveryActionComboBox.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultMassDeliveryAction));
                dunningActionComboBox.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultDunningWizardyAction));

                // Hides the purchase quotation box when unsupported; GetStartupWizardData applies
                // the same test and skips that box entirely.
                if (!SBO.Enviroment.SboVersion.IsPurchaseQuotationSupported())
                    form.CheckBoxes[CheckBox.Options.WorkWithPurchaseQuotation].Visible = false;

                //Quickly determine if database information exists and correct
                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                // When the stored database information connects, the flag is set through
                // ValueAsBoolean, so the user need not press the database button.
                // GetStartupWizardData later reads the flag by comparing it with "Y".
                if (DatabaseInformationController.CanConnect(databaseInformation).CanConnect)
                    form.UserDatasources[StartupWizardForm.Userdatasources.SetDatabaseInformation].ValueAsBoolean = true;

                // Runs last inside the freeze, after all other values are set, so locked
                // categories end up ticked and disabled in the shown form.
                DisableExistingConfigurations(form);
            }
            finally
            {
                // Always runs, even when setup throws, so the form is never left frozen.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form loaded from its saved XML layout. Only when GetFromXml returns null is
        /// it built from scratch and saved, so layout changes in this branch take effect only when
        /// no saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form;
            form = B1Form.GetFromXml(B1Print.View.StartupWizardForm.FormType);

            if (form == null)
            {
                // Fixed-border form of 820 by 550 with the translated title, created under
                // FormType so later openings find the saved layout.
                form = new B1Form(Translation.B1PrintStartupWizard, B1Print.View.StartupWizardForm.FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 820, 550);

                // The header image spans the full 820 width at 70 high; the welcome texts start at
                // y 75, just below it.
                form.PictureBoxes.Add(B1Print.View.StartupWizardForm.Picturebox.Header, Addon.AddonData.GetAddonResourceFolder() + "\\wizard_header.bmp", 820, 70);

                // User datasources for option buttons
                form.UserDatasources.Add(Userdatasources.Options.DefaultAddAction, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
                // Long-number sources of length 11 hold the integer combo keys, including the
                // dunning "-1".
                form.UserDatasources.Add(Userdatasources.Options.DefaultAccountBalanceAction, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasources.Options.DefaultMassDeliveryAction, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasources.Options.DefaultDunningAction, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);

                //Text boxes
                form.UserDatasources.Add(Userdatasources.Options.SharedFolderLocation, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                //Check boxes
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesQuotation, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                // One-character text sources for the check boxes, each named like its check box
                // constant in Userdatasources.Options.
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesOrder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDelivery, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesReturn, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesInvoiceAndPayments, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesCreditMemo, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDownPaymentRequest, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDownPaymentInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesReserveInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseOrder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseGoodsReturn, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseDownPaymentRequest, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseCreditMemo, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseReserveInvoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithOtherAccountBalance, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithOtherDunningWizard, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                // The purchase quotation source is always added, even on versions where OpenForm
                // hides its check box.
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseQuotation, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithBankingIn, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithBankingOut, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithActivity, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithPicklist, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryTransfer, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryGoodsIssue, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryGoodsReceipt, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithBom, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithProductionOrder, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSalesOpportunity, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithServiceCall, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithCustomerEquipmentCard, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithServiceContract, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.Options.WorkWithSolutionsKnowledgeBase, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                //Check if we have an database information setup
                form.UserDatasources.Add(Userdatasources.SetDatabaseInformation, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                // Elements

                //Welcome texts
                B1StaticText welcomeTo000Text = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Welcome1, Translation.StartupWizardWelcome1, form.Width - 20);
                // Both welcome lines are form width minus 20, which is 800 for the 820-wide form.
                B1StaticText pressSetupToEnter000Text = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Welcome2, Translation.StartupWizardWelcome2, form.Width - 20);

                //Buttons
                form.Buttons.AddOk(B1Print.View.StartupWizardForm.Button.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);
                // Adds the standard cancel button next to the Ok button added just above.
                form.Buttons.AddCancel();
                // The bottom-right button is the anchor for the other two added here: the database
                // button goes left of it, and help goes left of the database button.
                form.Buttons.AddBottomRight(B1Print.View.StartupWizardForm.Button.DoNotUseWizard, Translation.DoNotUseWizard, 200);
                B1Button databaseInformationButton = form.Buttons.Add(B1Print.View.StartupWizardForm.Button.SetDatabaseInformation, Translation.SetDatabaseInformation, 150);
                B1Button helpButton = form.Buttons.Add(B1Print.View.StartupWizardForm.Button.Help, SboTranslation.Help);

                // The order matters because help is placed relative to the database button, which
                // must already be positioned.
                databaseInformationButton.PlaceLeftTo(StartupWizardForm.Button.DoNotUseWizard);
                helpButton.PlaceLeftTo(databaseInformationButton);

                //Screen header
                B1StaticText configurationWizardHeader = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Welcome, Translation.WelcomeToTheB1PrintAndDeliveryWizard, 500);
                // The header gets size 14, height 20 and bold type, and is later moved to (140,
                // 25) over the header picture.
                configurationWizardHeader.FontSize = 14;
                configurationWizardHeader.Height = 20;
                configurationWizardHeader.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                //Options
                B1StaticText sharedFolderTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.SharedFolderLocation, Translation.SharedFolderLocation, 120);
                // Option labels are 230 wide, and each is paired with its combo box in the final
                // PlaceItems call.
                B1StaticText defaultAddActionLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.DefaultAddAction, Translation.DefaultAddAction, 230);
                B1StaticText accountBalanceActionTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.DefaultAccountBalanceAction, Translation.DefaultAccountBalanceAction, 230);
                B1StaticText defaultMassDeliveryActionTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.DefaultMassDeliveryAction, Translation.DefaultMassDeliveryAction, 230);
                B1StaticText defaultDunningWizardActionTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.DefaultDunningWizardAction, Translation.DefaultDunningWizardAction, 230);
                // The category headings are 200 wide and bold. Each is placed above its group of
                // check boxes, then nudged left at the end.
                B1StaticText bankingTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Banking, Translation.Banking, 200);
                bankingTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText businessPartnersTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.BusinessPartners, Translation.BusinessPartners, 200);
                businessPartnersTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText inventoryTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Inventory, Translation.Inventory, 200);
                inventoryTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText otherTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Other, Translation.CategoryOther, 200);
                otherTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText productionTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Production, Translation.Production, 200);
                productionTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText purchaseTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Purchase, Translation.PurchasingAP, 200);
                purchaseTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText salesTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Sales, Translation.SalesAR, 200);
                salesTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText salesOppTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.SalesOpp, Translation.SalesOpportunities, 200);
                salesOppTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                B1StaticText serviceTitleLabel = form.StaticTexts.Add(B1Print.View.StartupWizardForm.StaticText.Options.Service, Translation.Service, 200);
                serviceTitleLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                //UX
                B1EditText sharedFolderEditText = form.EditTexts.Add(B1Print.View.StartupWizardForm.EditText.Options.SharedFolderLocation, Translation.SharedFolderLocation, B1Print.View.StartupWizardForm.Userdatasources.Options.SharedFolderLocation, 600);
                // The browse button is 25 by 14 and sits 2 units right of the folder edit text.
                B1Button sharedFolderBrowseButton = form.Buttons.Add(B1Print.View.StartupWizardForm.Button.Options.SharedFolderBrowser, "...", 25, 14);

                // Each combo box is bound to its long-number user datasource, which holds the
                // selected integer key.
                B1ComboBox defaultAddActionComboBox = form.ComboBoxes.Add(B1Print.View.StartupWizardForm.ComboBox.Options.DefaultAddAction, true, StartupWizardForm.Userdatasources.Options.DefaultAddAction, 200);
                B1ComboBox accountBalanceActionComboBox = form.ComboBoxes.Add(B1Print.View.StartupWizardForm.ComboBox.Options.DefaultAccountBalanceAction, true, StartupWizardForm.Userdatasources.Options.DefaultAccountBalanceAction, 200);
                B1ComboBox massDeliveryActionComboBox = form.ComboBoxes.Add(B1Print.View.StartupWizardForm.ComboBox.Options.DefaultMassDeliveryAction, true, StartupWizardForm.Userdatasources.Options.DefaultMassDeliveryAction, 200);
                B1ComboBox dunningActionComboBox = form.ComboBoxes.Add(B1Print.View.StartupWizardForm.ComboBox.Options.DefaultDunningAction, true, StartupWizardForm.Userdatasources.Options.DefaultDunningAction, 200);

                // Captions join a category label, " > " and the title returned by
                // GetFormTypeDescription for the given form type string.
                B1CheckBox workWithSalesQuotationCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesQuotation, Translation.CategorySales + " > " + GetFormTypeDescription("149"), StartupWizardForm.Userdatasources.Options.WorkWithSalesQuotation, 200);
                B1CheckBox workWithSalesOrderCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesOrder, Translation.CategorySales + " > " + GetFormTypeDescription("139"), StartupWizardForm.Userdatasources.Options.WorkWithSalesOrder, 200);
                B1CheckBox workWithSalesDeliveryCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesDelivery, Translation.CategorySales + " > " + GetFormTypeDescription("140"), StartupWizardForm.Userdatasources.Options.WorkWithSalesDelivery, 200);
                B1CheckBox workWithSalesReturnCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesReturn, Translation.CategorySales + " > " + GetFormTypeDescription("180"), StartupWizardForm.Userdatasources.Options.WorkWithSalesReturn, 200);
                B1CheckBox workWithSalesInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("133"), StartupWizardForm.Userdatasources.Options.WorkWithSalesInvoice, 200);
                // This caption appends " + " and the payments label to the looked-up form title.
                B1CheckBox InvoicePaymentsCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesInvoiceAndPayments, Translation.CategorySales + " > " + GetFormTypeDescription("60090") + " + " + Translation.Payments, StartupWizardForm.Userdatasources.Options.WorkWithSalesInvoiceAndPayments, 200);
                B1CheckBox workWithSalesCreditMemoCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesCreditMemo, Translation.CategorySales + " > " + GetFormTypeDescription("179"), StartupWizardForm.Userdatasources.Options.WorkWithSalesCreditMemo, 200);
                B1CheckBox workWithSalesDownPaymentRequestCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesDownPaymentRequest, Translation.CategorySales + " > " + GetFormTypeDescription("65308"), StartupWizardForm.Userdatasources.Options.WorkWithSalesDownPaymentRequest, 200);
                B1CheckBox workWithSalesDownPaymentInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesDownPaymentInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("65300"), StartupWizardForm.Userdatasources.Options.WorkWithSalesDownPaymentInvoice, 200);
                B1CheckBox workWithSalesReserveInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesReserveInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("60091"), StartupWizardForm.Userdatasources.Options.WorkWithSalesReserveInvoice, 200);

                B1CheckBox workWithPurchaseOrderCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseOrder, Translation.CategoryPurchase + " > " + GetFormTypeDescription("142"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseOrder, 200);
                B1CheckBox workWithPurchaseGoodsReceiptPoCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, Translation.CategoryPurchase + " > " + GetFormTypeDescription("143"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo, 200);
                B1CheckBox workWithPurchaseGoodsReturnCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseGoodsReturn, Translation.CategoryPurchase + " > " + GetFormTypeDescription("182"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseGoodsReturn, 200);
                B1CheckBox workWithPurchaseDownPaymentRequestCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseDownPaymentRequest, Translation.CategoryPurchase + " > " + GetFormTypeDescription("65309"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseDownPaymentRequest, 200);
                B1CheckBox workWithPurchaseDownPaymentInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("65301"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice, 200);
                B1CheckBox workWithPurchaseInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("141"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseInvoice, 200);
                B1CheckBox workWithPurchaseCreditMemoCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseCreditMemo, Translation.CategoryPurchase + " > " + GetFormTypeDescription("181"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseCreditMemo, 200);
                B1CheckBox workWithPurchaseReserveInvoiceCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseReserveInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("60092"), StartupWizardForm.Userdatasources.Options.WorkWithPurchaseReserveInvoice, 200);

                // Categories below use translated labels instead of looked-up form titles.
                B1CheckBox workWithOtherAccountBalance = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithOtherAccountBalance, Translation.CategoryOther + " > " + Translation.AccountBalance, StartupWizardForm.Userdatasources.Options.WorkWithOtherAccountBalance, 200);
                B1CheckBox workWithOtherDunningWizard = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithOtherDunningWizard, Translation.CategoryOther + " > " + Translation.DunningWizard, StartupWizardForm.Userdatasources.Options.WorkWithOtherDunningWizard, 200);
                B1CheckBox workWithBankingInCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithBankingIn, Translation.Banking + " > " + Translation.IncommingPayments, StartupWizardForm.Userdatasources.Options.WorkWithBankingIn, 200);
                B1CheckBox workWithBankingOutCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithBankingOut, Translation.Banking + " > " + Translation.OutgoingPayments, StartupWizardForm.Userdatasources.Options.WorkWithBankingOut, 200);
                B1CheckBox workWithActivityCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithActivity, Translation.BusinessPartners + " > " + Translation.Activity, StartupWizardForm.Userdatasources.Options.WorkWithActivity, 200);
                B1CheckBox workWithPicklistCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPicklist, Translation.Inventory + " > " + Translation.Picklist, StartupWizardForm.Userdatasources.Options.WorkWithPicklist, 200);
                B1CheckBox workWithInventoryTransferCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithInventoryTransfer, Translation.Inventory + " > " + SBO.QuariFen.LRF.SboTranslation.InventoryTransfer, StartupWizardForm.Userdatasources.Options.WorkWithInventoryTransfer, 200);
                B1CheckBox workWithInventoryGoodsIssueCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithInventoryGoodsIssue, Translation.Inventory + " > " + SBO.QuariFen.LRF.SboTranslation.GoodsIssue, StartupWizardForm.Userdatasources.Options.WorkWithInventoryGoodsIssue, 200);
                B1CheckBox workWithInventoryGoodsReceiptCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithInventoryGoodsReceipt, Translation.Inventory + " > " + SBO.QuariFen.LRF.SboTranslation.GoodsReceipt, StartupWizardForm.Userdatasources.Options.WorkWithInventoryGoodsReceipt, 200);
                B1CheckBox workWithBomCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithBom, Translation.Production + " > " + Translation.BillOfMaterials, StartupWizardForm.Userdatasources.Options.WorkWithBom, 200);
                B1CheckBox workWithProductionOrderCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithProductionOrder, Translation.Production + " > " + Translation.ProductionOrder, StartupWizardForm.Userdatasources.Options.WorkWithProductionOrder, 200);
                B1CheckBox workWithSalesOpportunityCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSalesOpportunity, Translation.SalesOpportunities + " > " + Translation.SalesOpportunity, StartupWizardForm.Userdatasources.Options.WorkWithSalesOpportunity, 200);
                B1CheckBox workWithServiceCallCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithServiceCall, Translation.Service + " > " + Translation.ServiceCall, StartupWizardForm.Userdatasources.Options.WorkWithServiceCall, 200);
                B1CheckBox workWithCustomerEquipmentCardCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithCustomerEquipmentCard, Translation.Service + " > " + Translation.CustomerEquipmentCard, StartupWizardForm.Userdatasources.Options.WorkWithCustomerEquipmentCard, 200);
                B1CheckBox workWithServiceContractCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithServiceContract, Translation.Service + " > " + Translation.ServiceContract, StartupWizardForm.Userdatasources.Options.WorkWithServiceContract, 200);
                B1CheckBox workWithSolutionsKnowledgeBaseCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithSolutionsKnowledgeBase, Translation.Service + " > " + Translation.SolutionsKnowledgeBase, StartupWizardForm.Userdatasources.Options.WorkWithSolutionsKnowledgeBase, 200);
                // Fallback caption, replaced by the looked-up form title when the version supports
                // purchase quotations.
                string purchaseQuotationSupportedText = "[Quotation Not Supported]";

                //SAP Business One version specific forms
                if (SBO.Enviroment.SboVersion.IsPurchaseQuotationSupported())
                    purchaseQuotationSupportedText = GetFormTypeDescription("540000988");

                // Created after the other check boxes but laid out first in the purchase group at
                // the purchase PlaceItems call.
                B1CheckBox workWithPurchaseQuotationCheckBox = form.CheckBoxes.Add(StartupWizardForm.CheckBox.Options.WorkWithPurchaseQuotation, Translation.CategoryPurchase + " > " + purchaseQuotationSupportedText, StartupWizardForm.Userdatasources.Options.WorkWithPurchaseQuotation, 200);
                
                //Place all controls within their place

                //Header
                configurationWizardHeader.Move(140, 25);
                // The welcome line sits at (5, 75) under the header picture, and the second line
                // goes directly below it.
                welcomeTo000Text.Move(5, 75);
                pressSetupToEnter000Text.PlaceBelow(welcomeTo000Text);

                //Shared folder plus header
                sharedFolderTitleLabel.Move(5, 115);
                // The folder row sits at y 115: label, then the edit text to its right, then the
                // browse button 2 units further right.
                sharedFolderEditText.PlaceRightTo(sharedFolderTitleLabel);
                sharedFolderBrowseButton.PlaceRightTo(sharedFolderEditText, 2);  

                //6 Columns - First

                salesTitleLabel.PlaceBelow(sharedFolderTitleLabel, 10);

                //Hack to move labels
                salesTitleLabel.Move(10, 0);

                // The first sales box is placed under the heading, and PlaceItems then arranges
                // the remaining sales boxes after it.
                workWithSalesQuotationCheckBox.PlaceBelow(salesTitleLabel);

                // Arranges the sales check boxes as one group following the first box, which is
                // already placed.
                form.PlaceItems(1, false,
                                workWithSalesQuotationCheckBox,
                                workWithSalesOrderCheckBox,
                                workWithSalesDeliveryCheckBox,
                                workWithSalesReturnCheckBox,
                                workWithSalesInvoiceCheckBox,
                                InvoicePaymentsCheckBox,
                                workWithSalesCreditMemoCheckBox,
                                workWithSalesDownPaymentRequestCheckBox,
                                workWithSalesDownPaymentInvoiceCheckBox,
                                workWithSalesReserveInvoiceCheckBox);

                // The purchase heading goes 5 below the last sales box and starts the next
                // PlaceItems group, with the quotation box first.
                purchaseTitleLabel.PlaceBelow(workWithSalesReserveInvoiceCheckBox, 5);

                form.PlaceItems(1, false,
                                purchaseTitleLabel,
                                workWithPurchaseQuotationCheckBox,
                                workWithPurchaseOrderCheckBox,
                                workWithPurchaseGoodsReceiptPoCheckBox,
                                workWithPurchaseGoodsReturnCheckBox,
                                workWithPurchaseDownPaymentRequestCheckBox,
                                workWithPurchaseDownPaymentInvoiceCheckBox,
                                workWithPurchaseInvoiceCheckBox,
                                workWithPurchaseCreditMemoCheckBox,
                                workWithPurchaseReserveInvoiceCheckBox);
                
                //6 Columns - Second

                salesOppTitleLabel.PlaceRightTo(salesTitleLabel, 50);

                // Second column, starting 50 right of the sales heading. Each heading sits 5 below
                // the previous group, and each box directly below the item before it.
                workWithSalesOpportunityCheckBox.PlaceBelow(salesOppTitleLabel);

                // Business partners follow sales opportunities, then banking, inventory and
                // production, in a chain of PlaceBelow calls.
                businessPartnersTitleLabel.PlaceBelow(workWithSalesOpportunityCheckBox, 5);

                workWithActivityCheckBox.PlaceBelow(businessPartnersTitleLabel);

                bankingTitleLabel.PlaceBelow(workWithActivityCheckBox, 5);

                workWithBankingInCheckBox.PlaceBelow(bankingTitleLabel);
                workWithBankingOutCheckBox.PlaceBelow(workWithBankingInCheckBox);

                inventoryTitleLabel.PlaceBelow(workWithBankingOutCheckBox, 5);

                workWithPicklistCheckBox.PlaceBelow(inventoryTitleLabel);
                // Inventory boxes go in the order picklist, goods receipt, goods issue, transfer,
                // which differs from the order of their constants.
                workWithInventoryGoodsReceiptCheckBox.PlaceBelow(workWithPicklistCheckBox);
                workWithInventoryGoodsIssueCheckBox.PlaceBelow(workWithInventoryGoodsReceiptCheckBox);
                workWithInventoryTransferCheckBox.PlaceBelow(workWithInventoryGoodsIssueCheckBox);

                // Production closes the second column. The option labels and combos are later
                // anchored below its last box.
                productionTitleLabel.PlaceBelow(workWithInventoryTransferCheckBox, 5);

                workWithBomCheckBox.PlaceBelow(productionTitleLabel);
                workWithProductionOrderCheckBox.PlaceBelow(workWithBomCheckBox);

                //6 Columns - Third

                serviceTitleLabel.PlaceRightTo(salesOppTitleLabel, 50);

                // Third column, 50 right of the sales opportunities heading: the service boxes
                // first, then the other group with account balance and dunning.
                workWithServiceCallCheckBox.PlaceBelow(serviceTitleLabel);
                workWithCustomerEquipmentCardCheckBox.PlaceBelow(workWithServiceCallCheckBox);
                workWithServiceContractCheckBox.PlaceBelow(workWithCustomerEquipmentCardCheckBox);
                workWithSolutionsKnowledgeBaseCheckBox.PlaceBelow(workWithServiceContractCheckBox);

                // The other heading sits 5 below the last service box; its two boxes follow
                // directly.
                otherTitleLabel.PlaceBelow(workWithSolutionsKnowledgeBaseCheckBox, 5);

                workWithOtherAccountBalance.PlaceBelow(otherTitleLabel);
                workWithOtherDunningWizard.PlaceBelow(workWithOtherAccountBalance);

                //Options
                defaultAddActionLabel.PlaceBelow(workWithProductionOrderCheckBox, 15);

                // Lays out the four label and combo pairs, starting 15 below the production order
                // box, which is the last item of the second column.
                form.PlaceItems(2, true,
                                defaultAddActionLabel,
                                defaultAddActionComboBox,
                                accountBalanceActionTitleLabel,
                                accountBalanceActionComboBox,
                                defaultMassDeliveryActionTitleLabel,
                                massDeliveryActionComboBox,
                                defaultDunningWizardActionTitleLabel,
                                dunningActionComboBox);

                //Hack some of the labels
                bankingTitleLabel.Move(-5, 0);
                // Each heading is shifted 5 left after layout. The sales heading was moved 10
                // right earlier, so it ends 5 right of where PlaceBelow put it.
                businessPartnersTitleLabel.Move(-5, 0);
                inventoryTitleLabel.Move(-5, 0);
                otherTitleLabel.Move(-5, 0);
                productionTitleLabel.Move(-5, 0);
                purchaseTitleLabel.Move(-5, 0);
                salesOppTitleLabel.Move(-5, 0);
                salesTitleLabel.Move(-5, 0);
                serviceTitleLabel.Move(-5, 0);

                //Support hebrew language
                form.AddSupportForHebrewLanguage();

                // Saves the built layout under FormType, so the next DesignForm call loads it and
                // skips this whole branch.
                form.SaveToXML();
            }

            // Returns the loaded or newly built form; OpenForm applies all runtime values
            // afterwards.
            return form;
        }

        /// <summary>
        /// Returns the title that the application's resource data holds for the given form type
        /// string. It is used only to build check box captions while the form is being built.
        /// </summary>
        private static string GetFormTypeDescription(string formtype)
        {
            // Reads the Title of the form info for that form type; no fallback is applied here.
            return SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formtype).Title;
        }

        #endregion Methods
    }
}
