/*
 * Builds and drives the add-on's configuration form. The form is designed once and saved as XML,
 * the configuration record is loaded into it, and button, folder and menu events are routed to
 * handlers. A menu event calls OpenForm, which reads the configuration, gets the form from
 * DesignForm and queries the bound data source. OpenForm then hides items that do not apply by
 * moving them to Top -1000 and sets each licensed component's row through SetStatusForComponent.
 * The demo activation path in EventItem later changes the same rows, and the nested structs hold
 * the item UIDs and pane numbers that every method shares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;
using Config.Controller;
using Config.LRF;

namespace Config.View
{
    /// <summary>
    /// The two overrides are the event entry points; each calls its base first and then handles
    /// only what belongs to this form. The helpers are static, except ActivateDemo and
    /// OpenVersionHistory, which read the instance's AddonData.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// This value is used three ways: as the form type checked in EventItem, as a menu UID in
        /// EventMenu that opens the form on the usability pane, and as the key DesignForm uses to
        /// load the saved form XML. Changing it changes all three at once.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFIG";

        /// <summary>
        /// The AddonData passed to the base is later read by ActivateDemo, OpenVersionHistory, the
        /// update check and the help lookup.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs for every form before the type check below, so its behaviour
            // also applies to events from other forms.
            base.EventItem(pVal, eventForm);
            // Events from other forms stop here. The branches inside form one else-if chain, so a
            // single event triggers at most one handler; a new branch placed above an existing one
            // that tests the same UID would shadow it.
            if (pVal.FormTypeEx == FormType)
            {
                // Matches only the before phase of a press of item "1" while the form is in update
                // mode, so UpdateConfig receives the form before the standard handling of that
                // press goes on. In other modes, or in the after phase, this test fails and the
                // chain moves on to the next ones.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Module.UpdateConfig(eventForm, UpdateSource.MainConfiguration);
                }
                else if (pVal.IsItemPressed(Button.Help))
                {
                    HelpAndTroubleshootingForm.OpenForm(2);
                }
                else if (pVal.IsItemPressed(Button.EventLog))
                {
                    EventLogForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.VersionHistory))
                {
                    // Opens the version history text file from the documentation folder, or
                    // reports the path where it was expected.
                    OpenVersionHistory();
                }
                else if (pVal.IsItemPressed(Button.Website))
                {
                    UrlLaunchController.LaunchProductWebsite();
                }
                else if (pVal.IsItemPressed(Button.SetDatabaseInformation))
                {
                    DatabaseInformationInternalForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.FeedbackSystem))
                {
                    FeedbackForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    // Select All and Select None share one helper; the flag is the checked state
                    // that each visible checkbox on the current pane receives.
                    SelectModulesOnPanelevel(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    SelectModulesOnPanelevel(eventForm, false);
                }
                else if (pVal.IsItemPressed(Button.CheckForUpdate))
                {
                    CheckForUpdateController.CheckForUpdates(AddonData);
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Plugins, EventState.Before))
                {
                    // A folder UID is the prefix, an underscore and the pane number, so BOY_14
                    // with pane 3 gives BOY_14_3; OpenForm looks folders up with the same pattern.
                    // The pane is switched in the before phase of the folder press.
                    eventForm.PaneLevel = Panelevel.Plugins;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Options, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.Options;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.B1UsabilityPackage, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.B1UsabilityPackage;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.B1ProductivityPackage, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.B1ProductivityPackage;
                }
                else if (pVal.IsItemPressed(Button.B1PrintActivateDemo))
                {
                    // Each component has its own checkbox, demo button and status text. The
                    // component identifier here must match the one passed to LicenseForm below and
                    // to SetStatusForComponent in OpenForm, or activation and status display would
                    // refer to different components.
                    ActivateDemo(eventForm, "BOY_PRINT", Checkbox.UseB1Print, Button.B1PrintActivateDemo, StaticText.B1PrintStatus);
                }
                else if (pVal.IsItemPressed(Button.B1DocumentManagerActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_95_B1DM", Checkbox.UseB1DocumentManager, Button.B1DocumentManagerActivateDemo, StaticText.B1DocumentManagerStatus);
                }
                else if (pVal.IsItemPressed(Button.B1BudgetActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_BUDGET", Checkbox.UseB1Budget, Button.B1BudgetActivateDemo, StaticText.B1BudgetStatus);
                }
                else if (pVal.IsItemPressed(Button.B1MailChimpActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_MAILCHIMP", Checkbox.UseB1MailChimp, Button.B1MailChimpActivateDemo, StaticText.B1MailChimpStatus);
                }
                else if (pVal.IsItemPressed(Button.B1TimeTaskActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_38_B1TT", Checkbox.UseB1TimeTask, Button.B1TimeTaskActivateDemo, StaticText.B1TimeTaskStatus);
                }
                else if (pVal.IsItemPressed(Button.B1PrintAssignLicense))
                {
                    // The assign-license buttons only open the license form for their component.
                    // Whether a button is on screen at all is decided in SetStatusForComponent.
                    LicenseForm.OpenForm("BOY_PRINT");
                }
                else if (pVal.IsItemPressed(Button.B1DocumentManagerAssignLicense))
                {
                    LicenseForm.OpenForm("BOY_95_B1DM");
                }
                else if (pVal.IsItemPressed(Button.B1BudgetAssignLicense))
                {
                    LicenseForm.OpenForm("BOY_BUDGET");
                }
                else if (pVal.IsItemPressed(Button.B1MailChimpAssignLicense))
                {
                    LicenseForm.OpenForm("BOY_MAILCHIMP");
                }
                else if (pVal.IsItemPressed(Button.B1TimeTaskAssignLicense))
                {
                    LicenseForm.OpenForm("BOY_38_B1TT");
                }
                else if(pVal.IsClick(Checkbox.UseAdvancedDevelopment, EventState.Before))
                {
                    // This runs before the click changes the checkbox, so an unchecked box here
                    // means the user is about to check it. Unchecking is not prompted and goes
                    // through unchanged.
                    if(eventForm.CheckBoxes[Checkbox.UseAdvancedDevelopment].Checked == false)
                    {
                        // checked state is being switched to checked
                        if(Notification.Prompt(Translation.WarningBeforeAdvancedDevelopment) == false)
                        {
                            // Declining the warning cancels the click, so the box stays unchecked,
                            // and the return skips the rest of the handler.
                            pVal.BubbleEvent = false;
                            return;
                        }
                        // After the user accepts, the value is written straight into the bound
                        // data source and the form is switched to update mode, so the update press
                        // handled above can store it.
                        eventForm.CheckBoxes[Checkbox.UseAdvancedDevelopment].SetDatasourceValue("Y");
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    // Opens the user picker for the Users edit field on the options pane; the
                    // remaining arguments are passed as they stand.
                    Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
                }
                else if (pVal.IsItemPressed(Button.PartnerInformation))
                {
                    PartnerInformationForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.ManagePlugins))
                {
                    PluginForm.OpenForm();
                }
            }
        }


        /// <summary>
        /// Asks for confirmation, then requests a demo for one component from the license checker,
        /// using the product identifier, the installation id of the current company and the
        /// component identifier. Each result gets its own message, and only Success changes the
        /// form.
        /// </summary>
        private void ActivateDemo(B1Form eventForm, string componentIdentifier, string checkboxUid, string activateDemoButtonUid, string statusStaticTextUid)
        {
            if(Notification.Prompt(Translation.AreYouSureYouWishToActivateYour20DayDemo) == true)
            {
                try
                {
                    // Any exception thrown here or inside the switch ends in the catch below and
                    // is shown with the component identifier and the exception's message. This
                    // includes the ArgumentOutOfRangeException from the default branch for a
                    // result not listed.
                    DemoActivationResult result = LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier, Connection.SboApplication.Company.InstallationId, componentIdentifier);
                    switch(result)
                    {
                        case DemoActivationResult.Unknown:
                            // Unknown and UnknownComponent both add a pointer to the event log to
                            // the message; the two refusal results further down do not.
                            Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownReason, Translation.SeeEventLogForDetailedError));
                            break;
                        case DemoActivationResult.UnknownComponent:
                            Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownComponent, Translation.SeeEventLogForDetailedError));
                            break;
                        case DemoActivationResult.Success:
                            // On success the row is put into the state SetStatusForComponent gives
                            // a valid license: checkbox enabled, demo button moved off screen to
                            // Top -1000, and status text empty. The checkbox is also checked and
                            // the form switched to update mode, so the user still has to press
                            // update to store it, which the message below asks for.
                            eventForm.CheckBoxes[checkboxUid].Enabled = true;
                            eventForm.CheckBoxes[checkboxUid].Checked = true;
                            eventForm.Buttons[activateDemoButtonUid].Top = -1000;
                            eventForm.StaticTexts[statusStaticTextUid].Caption = string.Empty;
                            eventForm.SwitchToUpdate();
                            // The license form opens for the same component so users can be
                            // assigned right after activation.
                            LicenseForm.OpenForm(componentIdentifier);
                            Notification.MessageBox(Translation.DemoActivatedPleaseUpdateAndAssignUsers);
                            break;
                        case DemoActivationResult.ComponentAllreadyHaveALicense:
                            Notification.MessageBox(string.Format("{0} ({1})", Translation.CouldNotActivateLicense, Translation.ComponentAllreadyHaveALicense));
                            break;
                        case DemoActivationResult.NoParentLicense:
                            Notification.MessageBox(string.Format("{0} ({1})", Translation.CouldNotActivateLicense, Translation.NoParentLicenseFound));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception errorMessage)
                {
                    // The message combines fixed English text, the component identifier and the
                    // exception's message.
                    Notification.MessageBox("Error activating demo for component (Please check your internet connection) " + componentIdentifier + ". (" + errorMessage.Message + ")");
                }
            }
        }

        /// <summary>
        /// Handles the two menus that open this form and one menu that starts context-sensitive
        /// help. Each acts only in the before phase; any other menu UID only reaches the base
        /// handler.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                // The menu UID equal to FormType opens the form on the usability pane, and the
                // second UID opens it on the productivity pane.
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm(Panelevel.B1UsabilityPackage);
                    }
                    break;
                case "BOY_B1UP_PCONFIG":
                    if (pVal.BeforeAction)
                    {
                        OpenForm(Panelevel.B1ProductivityPackage);
                    }
                    break;
                // This menu UID runs the context-sensitive help lookup for the form the event came
                // from. Only HelpNotFoundException is caught and shown as a message; any other
                // exception from the lookup leaves this method.
                case "275":
                    if (pVal.BeforeAction)
                    {
                        try
                        {
                            HelpController.ActivateContextSensitiveHelp(AddonData, pVal, eventForm);
                        }
                        catch (HelpNotFoundException errorMessage)
                        {
                            Notification.MessageBox(errorMessage.Message);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets each checkbox on the pane being shown to the given state. The form is frozen during
        /// the loop and a status bar message is shown; the finally block clears the message and
        /// unfreezes the form even if setting a checkbox throws.
        /// </summary>
        private static void SelectModulesOnPanelevel(B1Form eventForm, bool select)
        {
            try
            {
                eventForm.Freeze();
                // The pane is read once, so every item is compared against the same value.
                int paneLevel = eventForm.PaneLevel;
                Notification.StatusbarWarning(Translation.UpdatingSelectionPleaseWait, (BoMessageTime)50);
                // The item count is taken once before the loop, which only reads items and adds
                // none.
                int itemCount = eventForm.Items.Count;
                for (int index = 0; index < itemCount; index++)
                {
                    B1Item item = eventForm.Items[index];
                    // An item is changed only if it is a checkbox, belongs to the current pane and
                    // has a positive Top. Checkboxes moved to Top -1000, such as the three
                    // localization checkboxes that OpenForm hides outside DK, are skipped, so
                    // Select All never checks a module that is not on screen.
                    if (item.Type == BoFormItemTypes.it_CHECK_BOX && item.FromPane == paneLevel && item.Top > 0)
                    {
                        // The raw item and form are wrapped in a checkbox object so that Checked
                        // can be set on it.
                        B1CheckBox checkbox = new B1CheckBox(item.InnerItem, item.InnerForm);
                        checkbox.Checked = select;
                    }
                }
                // Switching to update mode lets the update press handled in EventItem store the
                // new selection; without it the changes would only be shown on the form.
                eventForm.SwitchToUpdate();
            }
            finally
            {
                Notification.StatusbarClear();
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The path is the add-on documentation folder, a backslash and "Version History.txt"; a
        /// folder X gives X\Version History.txt.
        /// </summary>
        private void OpenVersionHistory()
        {
            string versionHistoryFilename = string.Format(@"{0}\Version History.txt", AddonData.GetAddonDocumentationFolder());
            if (File.Exists(versionHistoryFilename))
            {
                ExternalLauncher.Run(versionHistoryFilename);
            }
            else
            {
                // The missing path is put into the translated message, so the user sees where the
                // file was expected.
                Notification.MessageBox(string.Format(Translation.SorryVersionHistoryFileWasNotFound, versionHistoryFilename));
            }
        }

        /// <summary>
        /// Opens the configuration form and adjusts it for the current company and license. The
        /// order matters: the configuration is read, the form is loaded or designed, the config
        /// table is queried so bound items show stored values, and only then are items hidden and
        /// status rows set. Any start pane other than the usability pane opens the productivity
        /// pane; passing Options (4), for example, shows the productivity pane.
        /// </summary>
        private static void OpenForm(int startPaneLevel)
        {
            ConfigurationController.GetConfiguration();
            B1Form form = DesignForm();
            // Query loads the configuration table into the data source that every bound checkbox,
            // edit field and option button reads from.
            form.DBDatasources["@BOY_B1UP_CONFIG"].Query();
            try
            {
                // Freezing keeps the many position and caption changes below from redrawing one by
                // one; the finally block unfreezes the form even if one of them throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // Both branches first select the usability pane, where the localization items are.
                // For DK the two notices are moved off screen. Otherwise the three localization
                // checkboxes are moved off screen, and the notices, which are hidden in DesignForm
                // and placed where the first of those checkboxes sits, are made visible.
                if (IsDkLocalization)
                {
                    form.PaneLevel = Panelevel.B1UsabilityPackage;
                    form.StaticTexts[StaticText.NoLocalModules1].Top = -1000;
                    form.StaticTexts[StaticText.NoLocalModules2].Top = -1000;
                }
                else
                {
                    form.PaneLevel = Panelevel.B1UsabilityPackage;
                    form.CheckBoxes[Checkbox.UseBankIn].Top = -1000;
                    form.CheckBoxes[Checkbox.UseKrakIntegration].Top = -1000;
                    form.CheckBoxes[Checkbox.UseBankOut].Top = -1000;
                    form.StaticTexts[StaticText.NoLocalModules1].Visible = true;
                    form.StaticTexts[StaticText.NoLocalModules2].Visible = true;
                }
                // There is one call per component, with the same identifiers and UIDs as in
                // EventItem. After each call at most one of the component's demo and assign
                // buttons remains on screen.
                SetStatusForComponent(form, "BOY_PRINT", Checkbox.UseB1Print, StaticText.B1PrintStatus, Button.B1PrintActivateDemo, Button.B1PrintAssignLicense);
                SetStatusForComponent(form, "BOY_95_B1DM", Checkbox.UseB1DocumentManager, StaticText.B1DocumentManagerStatus, Button.B1DocumentManagerActivateDemo, Button.B1DocumentManagerAssignLicense);
                SetStatusForComponent(form, "BOY_BUDGET", Checkbox.UseB1Budget, StaticText.B1BudgetStatus, Button.B1BudgetActivateDemo, Button.B1BudgetAssignLicense);
                SetStatusForComponent(form, "BOY_MAILCHIMP", Checkbox.UseB1MailChimp, StaticText.B1MailChimpStatus, Button.B1MailChimpActivateDemo, Button.B1MailChimpAssignLicense);
                SetStatusForComponent(form, "BOY_38_B1TT", Checkbox.UseB1TimeTask, StaticText.B1TimeTaskStatus, Button.B1TimeTaskActivateDemo, Button.B1TimeTaskAssignLicense);
                // The folder for the start pane is focused and the pane is set to match, so the
                // selected tab and the visible items agree.
                if (startPaneLevel == Panelevel.B1UsabilityPackage)
                {
                    form.Folders[Folder.Prefix + "_" + Panelevel.B1UsabilityPackage].Focus();
                    form.PaneLevel = Panelevel.B1UsabilityPackage;
                }
                else
                {
                    form.Folders[Folder.Prefix + "_" + Panelevel.B1ProductivityPackage].Focus();
                    form.PaneLevel = Panelevel.B1ProductivityPackage;
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets one component's row on the productivity pane from the add-on license. The defaults
        /// cover a component missing from the license: checkbox disabled, demo button kept, assign
        /// button hidden and a not-active status text. Each status named in the switch enables the
        /// checkbox and hides the demo button, and only UserNotAssignedLicense keeps the assign
        /// button. A component with status Expired, for example, ends with an enabled checkbox,
        /// both buttons off screen and the expired-demo text.
        /// </summary>
        private static void SetStatusForComponent(B1Form f, string componentIdentifier, string checkboxUid, string statusStaticTextUid, string demoButtonUid, string assignButtonUid)
        {
            bool checkboxEnabled = false;
            bool demoButtonVisible = true;
            bool assignButtonVisible = false;
            string statusText = Translation.ThisModuleIsNotActiveForYourCurrentLicense;
            if (Addon.License.Components.ContainsKey(componentIdentifier))
            {
                // The status is read only after ContainsKey succeeds, so a component missing from
                // the license keeps the defaults set above. A status not named in the switch also
                // keeps them.
                SboLicenseStatus status = Addon.License.Components[componentIdentifier].Status;
                switch (status)
                {
                    case SboLicenseStatus.Valid:
                        checkboxEnabled = true;
                        demoButtonVisible = false;
                        statusText = string.Empty;
                        break;
                    case SboLicenseStatus.UserNotAssignedLicense:
                        checkboxEnabled = true;
                        demoButtonVisible = false;
                        statusText = Translation.CurrentUserIsNotAssignedALicense;
                        assignButtonVisible = true;
                        break;
                    case SboLicenseStatus.None:
                    case SboLicenseStatus.ComponentInvalid:
                    case SboLicenseStatus.ProductInvalid:
                    case SboLicenseStatus.InstallNumberInvalid:
                    case SboLicenseStatus.InstallationKeyInvalid:
                    case SboLicenseStatus.BranchNameMissmatch:
                    case SboLicenseStatus.InvalidCredentials:
                    case SboLicenseStatus.NoMoreUsersAvaliable:
                    case SboLicenseStatus.Expired:
                        checkboxEnabled = true;
                        demoButtonVisible = false;
                        statusText = Translation.DemoExpiredPleaseContactYourPartnerForPurchase;
                        break;
                }
            }
            f.CheckBoxes[checkboxUid].Enabled = checkboxEnabled;
            f.StaticTexts[statusStaticTextUid].Caption = statusText;
            // This method only moves buttons off screen and never moves one back. Because
            // DesignForm places each assign button on its demo button's spot, at most one of the
            // two is visible.
            if (!demoButtonVisible)
            {
                f.Buttons[demoButtonUid].Top = -1000;
            }
            if (!assignButtonVisible)
            {
                f.Buttons[assignButtonUid].Top = -1000;
            }
        }

        /// <summary>
        /// Returns the form from its saved XML when GetFromXml finds one; otherwise the form is
        /// built item by item, laid out and saved as XML. All of the layout below therefore runs
        /// only when GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(Translation.B1UsabilityConfig, FormType, (BoFormBorderStyle)4, 780, 300, true);
                // Registers the configuration table as a data source; every bound item below reads
                // and writes its fields, and OpenForm queries it.
                f.DBDatasources.Add("@BOY_B1UP_CONFIG");
                // The keys are the pane numbers, so each folder matches the pane number that
                // EventItem and OpenForm set for it.
                Dictionary<int, string> folderTitles = new Dictionary<int, string>
                                                    {
                                                        {Panelevel.B1UsabilityPackage, Translation.B1UsabilityPackage}, 
                                                        {Panelevel.B1ProductivityPackage, Translation.B1ProductivityPackage},
                                                        {Panelevel.Plugins, Translation.Plugins},
                                                        {Panelevel.Options, Translation.Options}
                                                    };
                // The folders are created from the prefix and the titles above; elsewhere they are
                // looked up as prefix, underscore and pane number.
                f.Folders.AddRangeEx(Folder.Prefix, folderTitles, 600, 210, 5, 5);
                //PANEL 1
                B1StaticText staticText1 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.QuickAndEasyCustomization, Translation.QuickAndEasyCustomization, 180);
                staticText1.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText staticText2 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.EnhancementModules, Translation.EnhancementModules, 180);
                staticText2.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText staticText3 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.OnSiteDevelopment, Translation.OnSiteDevelopment, 180);
                staticText3.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText staticText4 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.LocalizationModules, Translation.LocalizationModules, 180);
                staticText4.TextStyle = BoTextStyle.ts_BOLD;
                // These two gray tip lines belong to the third group and are later placed below
                // its last checkbox.
                B1StaticText staticText5 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.UniversalFunctionTip1, Translation.UniversalFunctionTip1, 170);
                B1StaticText staticText6 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.UniversalFunctionTip2, Translation.UniversalFunctionTip2, 170);
                staticText5.ForeColorEx = Color.Gray;
                staticText6.ForeColorEx = Color.Gray;
                // The two no-local-modules notices start invisible; OpenForm makes them visible
                // outside DK.
                B1StaticText staticText7 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.NoLocalModules1, Translation.NoSpecialLocalModules, 170);
                B1StaticText staticText8 = f.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.NoLocalModules2, Translation.ForThisLocalization, 170);
                staticText7.ForeColorEx = Color.Gray;
                staticText8.ForeColorEx = Color.Gray;
                staticText7.Visible = false;
                staticText8.Visible = false;
                // These rectangles frame the four groups of the usability pane; each is placed
                // under its bold heading in the layout section.
                B1Rectangle rectangle1 = f.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.QuickAndEasyCustomization, 180, 170);
                B1Rectangle rectangle2 = f.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.EnhancementModules, 180, 170);
                B1Rectangle rectangle3 = f.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.OnSiteDevelopment, 180, 70);
                B1Rectangle rectangle4 = f.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.LocalizationModules, 180, 82);
                // Each module checkbox is bound to one field of the configuration table, so
                // OpenForm's query shows the stored value and an update writes it back.
                B1CheckBox checkbox1 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseFunctionButtons, Translation.UseFunctionbuttons, "@BOY_B1UP_CONFIG", "U_BOY_FB", 170);
                B1CheckBox checkbox2 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseItemPlacementTool, Translation.UseItemPlacementTool, "@BOY_B1UP_CONFIG", "U_BOY_IPT", 170);
                B1CheckBox checkbox3 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMandatoryFields, Translation.UseMandatoryFields, "@BOY_B1UP_CONFIG", "U_BOY_MAN", 170);
                B1CheckBox checkbox4 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseDefaultData, Translation.UseDefaultData, "@BOY_B1UP_CONFIG", "U_BOY_DEF", 170);
                B1CheckBox checkbox5 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseToolbox, Translation.UseToolbox, "@BOY_B1UP_CONFIG", "U_BOY_TOOL", 170);
                B1CheckBox checkbox6 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseExchangeRates, Translation.UseExchangeRates, "@BOY_B1UP_CONFIG", "U_BOY_VEK", 170);
                B1CheckBox checkbox7 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAccountBalance, Translation.UseAccountBalance, "@BOY_B1UP_CONFIG", "U_BOY_ACCT", 170);
                B1CheckBox checkbox8 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRecurringInvoices, Translation.UseRecurringInvoices, "@BOY_B1UP_CONFIG", "U_BOY_ABON", 170);
                B1CheckBox checkbox9 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseLetterMerge, Translation.UseLetterMerge, "@BOY_B1UP_CONFIG", "U_BOY_LETT", 170);
                B1CheckBox checkbox10 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTemplateSystem, Translation.UseTemplateSystem, "@BOY_B1UP_CONFIG", "U_BOY_TEMP", 170);
                B1CheckBox checkbox11 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UsePldExtensions, Translation.UsePldExtensions, "@BOY_B1UP_CONFIG", "U_BOY_PLIE", 170);
                B1CheckBox checkbox12 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseQuickCreate, Translation.UseQuickCreate, "@BOY_B1UP_CONFIG", "U_BOY_QC", 170);
                B1CheckBox checkbox13 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1ValidationSystem, Translation.UseB1ValidationSystem, "@BOY_B1UP_CONFIG", "U_BOY_BVAL", 170);
                B1CheckBox checkbox14 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMasterDataManager, Translation.UseMasterDataManager, "@BOY_B1UP_CONFIG", "U_BOY_MDM", 170);
                B1CheckBox checkbox15 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTabControl, Translation.UseTabControl, "@BOY_B1UP_CONFIG", "U_BOY_TABCTRL", 170);
                B1CheckBox checkbox16 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAddAndEditMenus, Translation.UseAddAndEditMenus, "@BOY_B1UP_CONFIG", "U_BOY_AAEM", 170);
                B1CheckBox checkbox17 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Search, Translation.UseB1Search, "@BOY_B1UP_CONFIG", "U_BOY_B1SE", 170);
                B1CheckBox checkbox18 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMakeItemsReadOnly, Translation.UseMakeItemsReadOnly, "@BOY_B1UP_CONFIG", "U_BOY_READONLY", 170);
                // These three localization checkboxes are created for every company, but OpenForm
                // moves them off screen unless the localization is DK.
                B1CheckBox checkbox19 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseKrakIntegration, Translation.UseKrakIntegration, "@BOY_B1UP_CONFIG", "U_BOY_KRAK", 170);
                B1CheckBox checkbox20 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseBankIn, Translation.UseIncomingBankIntegration, "@BOY_B1UP_CONFIG", "U_BOY_BANK", 170);
                B1CheckBox checkbox21 = f.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseBankOut, Translation.UseOutgoingBankIntegration, "@BOY_B1UP_CONFIG", "U_BOY_UBA", 170);
                //PANEL 2
                B1StaticText staticText9 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.ProductivityModules, Translation.ProductivityModules, 180);
                staticText9.TextStyle = BoTextStyle.ts_BOLD;
                B1Rectangle rectangle5 = f.Rectangles.AddToPane(Panelevel.B1ProductivityPackage, Rectangle.ProductivityModules, +570, 170);
                // The productivity pane has one row per licensed component: a bound checkbox, a
                // red status text that starts empty and is filled by SetStatusForComponent, an
                // activate-demo button and an assign-license button.
                B1CheckBox checkbox22 = f.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Print, Translation.UseB1PrintAndDelivery, "@BOY_B1UP_CONFIG", "U_BOY_B1PRINT", 170);
                B1StaticText staticText10 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1PrintStatus, string.Empty, 290);
                staticText10.ForeColorEx = Color.Red;
                staticText10.ForeColorEx = Color.Red;
                B1Button button1 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1PrintActivateDemo, Translation.ActivateDemo, 80, 14);
                B1Button button13 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1PrintAssignLicense, Translation.AssignLicense, 80, 14);
                B1CheckBox checkbox23 = f.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1DocumentManager, Translation.UseB1DocumentManager, "@BOY_B1UP_CONFIG", "U_BOY_B1DM", 170);
                B1StaticText staticText11 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1DocumentManagerStatus, string.Empty, 290);
                staticText11.ForeColorEx = Color.Red;
                B1Button button2 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1DocumentManagerActivateDemo, Translation.ActivateDemo, 80, 14);
                B1Button button14 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1DocumentManagerAssignLicense, Translation.AssignLicense, 80, 14);
                B1CheckBox checkbox24 = f.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Budget, Translation.UseB1Budget, "@BOY_B1UP_CONFIG", "U_BOY_B1BUDGET", 170);
                B1StaticText staticText12 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1BudgetStatus, string.Empty, 290);
                staticText12.ForeColorEx = Color.Red;
                B1Button button3 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1BudgetActivateDemo, Translation.ActivateDemo, 80, 14);
                B1Button button15 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1BudgetAssignLicense, Translation.AssignLicense, 80, 14);
                B1CheckBox checkbox25 = f.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1MailChimp, Translation.UseB1MailChimp, "@BOY_B1UP_CONFIG", "U_BOY_B1CHIMP", 170);
                B1StaticText staticText13 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1MailChimpStatus, string.Empty, 290);
                staticText13.ForeColorEx = Color.Red;
                B1Button button4 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1MailChimpActivateDemo, Translation.ActivateDemo, 80, 14);
                B1Button button16 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1MailChimpAssignLicense, Translation.AssignLicense, 80, 14);
                B1CheckBox checkbox26 = f.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1TimeTask, Translation.UseB1TimeTask, "@BOY_B1UP_CONFIG", "U_BOY_B1TT", 170);
                B1StaticText staticText14 = f.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1TimeTaskStatus, string.Empty, 290);
                staticText14.ForeColorEx = Color.Red;
                B1Button button5 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1TimeTaskActivateDemo, Translation.ActivateDemo, 80, 14);
                B1Button button17 = f.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1TimeTaskAssignLicense, Translation.AssignLicense, 80, 14);
                //PANEL 3
                B1StaticText staticText19 = f.StaticTexts.AddToPane(Panelevel.Options, StaticText.RefreshInterval, Translation.MemoryRefreshInterval, 120);
                // The refresh interval value is bound to a field of the configuration table in the
                // same way as the checkboxes.
                B1EditText editText1 = f.EditTexts.AddToPane(Panelevel.Options, EditText.RefreshInterval, Translation.MemoryRefreshInterval, "@BOY_B1UP_CONFIG", "U_BOY_REF");
                // EventItem intercepts clicks on this checkbox and asks for confirmation before it
                // can be checked.
                B1CheckBox checkbox27 = f.CheckBoxes.AddToPane(Panelevel.Options, Checkbox.UseAdvancedDevelopment, Translation.EnableAdvancedDevelopemntOptions, "@BOY_B1UP_CONFIG", "U_BOY_ADVDEV", 220);
                B1StaticText staticText22 = f.StaticTexts.AddToPane(Panelevel.Options, StaticText.EnabledAupdateNotifcation, Translation.EnableUpdateAvaliableNotificationFor, 300);
                B1StaticText staticText23 = f.StaticTexts.AddToPane(Panelevel.Options, StaticText.Users, Translation.UsersEmptyNone, 120);
                // The user picker opened from the ".." button below targets this edit field.
                B1EditText editText4 = f.EditTexts.AddToPane(Panelevel.Options, EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_B1UP_CONFIG", "U_BOY_AUU", 420);
                // Both option buttons are bound to the same field, and the second names the first
                // as its group, so only one of them can be on.
                B1OptionBtn optionButton1 = f.OptionBtns.AddToPane(Panelevel.Options, RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_B1UP_CONFIG", "U_BOY_AUUS", string.Empty);
                B1OptionBtn optionButton2 = f.OptionBtns.AddToPane(Panelevel.Options, RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_B1UP_CONFIG", "U_BOY_AUUS", RadioButton.UserInclude);
                B1Button button18 = f.Buttons.AddToPane(Panelevel.Options, Button.SelectUsers, "..", 20, 14);
                B1Button button19 = f.Buttons.AddToPane(Panelevel.Options, Button.PartnerInformation, SboTranslation.PartnerInformation, 215);
                B1Button button20 = f.Buttons.AddToPane(Panelevel.Options, Button.FeedbackSystem, SboTranslation.UsabilityImprovementProgram, 215);
                optionButton1.Width = 90;
                optionButton2.Width = 90;
                // Include stores 0 and Exclude stores 1 in the shared field, and each button's off
                // value is the other's on value, so the field's value tells which mode is
                // selected.
                optionButton1.ValOn = 0.ToString();
                optionButton1.ValOff = 1.ToString();
                optionButton2.ValOn = 1.ToString();
                optionButton2.ValOff = 0.ToString();


                //Buttons
                B1Button help = f.Buttons.Add(Button.Help, "&" + SboTranslation.Help, 130);
                // Help, Website, Event log, Version history and Check for updates are added
                // without a pane, unlike the items added with AddToPane.
                B1Button website = f.Buttons.Add(Button.Website, "&" + SboTranslation.WebSite, 130);
                B1Button eventLogButton = f.Buttons.Add(Button.EventLog, "&" + Translation.EventLog, 130);
                B1Button versionHistory = f.Buttons.Add(Button.VersionHistory, "&" + Translation.VersionHistory, 130);
                B1Button checkForUpdate = f.Buttons.Add(Button.CheckForUpdate, "&" + Translation.CheckForUpdates, 130);
                B1Button setDatabaseInformationButton = f.Buttons.AddToPane(Panelevel.Options, Button.SetDatabaseInformation, Translation.SetDatabaseInformationWithShortcut, 215);
                // Select All and Select None are added to the usability pane only, so that is the
                // pane SelectModulesOnPanelevel acts on when they are pressed.
                B1Button selectAllButton = f.Buttons.AddToPane(Panelevel.B1UsabilityPackage, Button.SelectAll, Translation.SelectAllWithShortcut, 130);
                B1Button selectNoneButton = f.Buttons.AddToPane(Panelevel.B1UsabilityPackage, Button.SelectNone, Translation.SelectNoneWithShortcut, 130);
                B1StaticText pluginInfomation = f.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation, Translation.PluginsOfferAdditionalFunctionalityWrittenByElderixITASPartners, +325);
                B1StaticText pluginInfomation1 = f.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation1, string.Format(Translation.B1UPHostThePluginStartupProcessSoThatMultipleAddOnsAre), +325);
                B1StaticText pluginInfomation2 = f.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation2, Translation.NoLongerRequiredThisGivesBetterPerformanceAndFasterStartup, +325);
                B1StaticText pluginInfomation3 = f.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation3, Translation.ToLearnMoreAboutPluginsUseTheButtonOnTheRightOrContactYourSAPPartner, +400);
                B1StaticText pluginInfomation4 = f.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation4, Translation.PleaseNoteThatElderixITASDoesNotProvideSupportForPluginFunctionality, +405);
                B1Button pluginButton = f.Buttons.AddToPane(Panelevel.Plugins, Button.ManagePlugins, Translation.ManagePlugins, 150);
                //Placing
                staticText1.Move(+15, 30);
                // Each group is anchored by its bold heading, the frame below it and its first
                // checkbox, which is moved 5 to the right and 20 down from the heading; PlaceItems
                // then receives the group's checkboxes in the order given.
                rectangle1.PlaceBelow(staticText1, spacing: 2);
                checkbox1.Move(staticText1.Left + 5, staticText1.Top + 20);
                f.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2,
                                checkbox1, checkbox2, checkbox3, checkbox4, checkbox16, checkbox12, checkbox10,
                                checkbox15, checkbox5, checkbox18);
                // The second and third groups are placed to the right of the group before them,
                // and the localization group sits under the third group's frame.
                staticText2.PlaceRightTo(staticText1);
                rectangle2.PlaceBelow(staticText2, spacing: 2);
                checkbox9.Move(staticText2.Left + 5, staticText2.Top + 20);
                f.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, checkbox9, checkbox17, checkbox6, checkbox11, checkbox7, checkbox8);
                staticText3.PlaceRightTo(staticText2);
                rectangle3.PlaceBelow(staticText3, spacing: 2);
                checkbox13.Move(staticText3.Left + 5, staticText3.Top + 20);
                f.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, checkbox13, checkbox14);
                staticText5.PlaceBelow(checkbox14, spacing: 5);
                staticText6.PlaceBelow(staticText5);
                staticText4.PlaceBelow(rectangle3);
                rectangle4.PlaceBelow(staticText4, spacing: 2);
                checkbox20.Move(staticText4.Left + 5, staticText4.Top + 20);
                // The no-local-modules notice is moved to the spot of the first localization
                // checkbox, so after OpenForm only one of the two is on screen.
                staticText7.Move(staticText4.Left + 5, staticText4.Top + 20);
                f.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, checkbox20, checkbox21, checkbox19);
                staticText8.PlaceBelow(staticText7);
                // PANEL 2
                staticText9.Move(+15, 30);
                rectangle5.PlaceBelow(staticText9, spacing: 2);
                checkbox22.Move(staticText9.Left + 5, staticText9.Top + 20);
                // The row items are listed as checkbox, demo button and status text for each
                // component in turn; the assign buttons are not in this list.
                f.PlaceItems(3, false, 5, 2, checkbox22, button1, staticText10, checkbox23, button2, staticText11, checkbox24, button3, staticText12, checkbox25, button4, staticText13, checkbox26, button5, staticText14);
                // Each assign-license button takes its demo button's position, so the two overlap;
                // SetStatusForComponent moves off screen whichever one does not apply.
                button13.Move(button1.Left, button1.Top);
                button14.Move(button2.Left, button2.Top);
                button15.Move(button3.Left, button3.Top);
                button16.Move(button4.Left, button4.Top);
                button17.Move(button5.Left, button5.Top);

                //Plugins
                pluginInfomation.Move(+15, 30);
                // The plugin texts are stacked under the first one, with extra spacing where the
                // code passes it.
                pluginInfomation1.PlaceBelow(pluginInfomation, spacing: 5);
                pluginInfomation2.PlaceBelow(pluginInfomation1);
                pluginInfomation3.PlaceBelow(pluginInfomation2, spacing: 5);
                pluginInfomation4.PlaceBelow(pluginInfomation3, spacing: 5);
                pluginButton.Move(430, 30);

                // PANEL 3
                staticText19.Move(+15, 30);
                // On the options pane, the refresh interval field and the advanced development
                // checkbox share the first row, the notification label and the users row follow,
                // and the database, feedback and partner buttons come below.
                editText1.PlaceRightTo(staticText19);
                checkbox27.PlaceRightTo(editText1);
                staticText22.PlaceBelow(staticText19);
                staticText23.PlaceBelow(staticText22);
                f.PlaceItems(2, true, staticText23, editText4);
                button18.PlaceRightTo(editText4, spacing: 1);
                optionButton1.PlaceBelow(editText4);
                optionButton2.PlaceRightTo(optionButton1);
                setDatabaseInformationButton.PlaceBelow(staticText23, spacing: 20);
                button20.PlaceBelow(setDatabaseInformationButton);
                button19.PlaceRightTo(button20);
                // The general buttons form one column at a fixed position, 5 apart. Select All and
                // Select None continue that column but appear only on the usability pane.
                help.Move(620, 25);
                website.PlaceBelow(help, spacing: 5);
                eventLogButton.PlaceBelow(website, spacing: 5);
                versionHistory.PlaceBelow(eventLogButton, spacing: 5);
                checkForUpdate.PlaceBelow(versionHistory, spacing: 5);
                selectAllButton.PlaceBelow(checkForUpdate, spacing: 5);
                selectNoneButton.PlaceBelow(selectAllButton, spacing: 5);
                staticText19.LinkTo(editText1);

                //Help buttons
                f.Buttons.AddHelpButtonToPane(Panelevel.Options, EditText.RefreshInterval, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseFunctionButtons, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseItemPlacementTool, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMandatoryFields, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseDefaultData, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAddAndEditMenus, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseQuickCreate, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTemplateSystem, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTabControl, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseToolbox, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMakeItemsReadOnly, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseLetterMerge, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Search, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseExchangeRates, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UsePldExtensions, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAccountBalance, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRecurringInvoices, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1ValidationSystem, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMasterDataManager, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Print, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1DocumentManager, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Budget, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1MailChimp, true);
                f.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1TimeTask, true);
                f.AddSupportForHebrewLanguage();
                // Saving comes last, so the saved form contains every item, position and help
                // button added above.
                f.SaveToXML();
            }
            return f;
        }

        /// <summary>
        /// Compares the company localization with "DK" by exact string equality, so any other
        /// value, including a different case, takes the non-DK branch in OpenForm.
        /// </summary>
        private static bool IsDkLocalization
        {
            get
            {
                return Connection.SboApplication.Company.Localization == "DK";
            }
        }

        /// <summary>
        /// These are the button item UIDs. The form looks items up by these strings, so each value
        /// must differ from every other UID in the nested structs; the demo and assign UIDs also
        /// appear in the calls to ActivateDemo and SetStatusForComponent.
        /// </summary>
        private struct Button
        {
            public const string B1MailChimpActivateDemo = "BOY_119";
            public const string B1MailChimpAssignLicense = "BOY_118";

            public const string Help = "BOY_99";
            public const string Website = "BOY_98";
            public const string EventLog = "BOY_97";
            public const string VersionHistory = "BOY_96";
            public const string SetDatabaseInformation = "BOY_95";
            public const string SelectAll = "BOY_94";
            public const string SelectNone = "BOY_93";
            public const string CheckForUpdate = "BOY_92";
            public const string B1PrintActivateDemo = "BOY_33";
            public const string B1PrintAssignLicense = "BOY_48";
            public const string B1DocumentManagerActivateDemo = "BOY_46";
            public const string B1DocumentManagerAssignLicense = "BOY_47";
            public const string B1BudgetActivateDemo = "BOY_50";
            public const string B1BudgetAssignLicense = "BOY_52";
            public const string SelectUsers = "BOY_103";
            public const string PartnerInformation = "BOY_107";
            public const string FeedbackSystem = "BOY_108";
            public const string ManagePlugins = "BOY_109";
            public const string B1TimeTaskActivateDemo = "BOY_122";
            public const string B1TimeTaskAssignLicense = "BOY_123";
        }

        /// <summary>
        /// These are the checkbox item UIDs. Each is bound in DesignForm to a separately named
        /// table field, so changing a UID does not change which field is stored.
        /// </summary>
        internal struct Checkbox
        {
            public const string UseFunctionButtons = "BOY_1";
            public const string UseMandatoryFields = "BOY_2";
            public const string UseItemPlacementTool = "BOY_3";
            public const string UseExchangeRates = "BOY_4";
            public const string UseDefaultData = "BOY_5";
            public const string UseToolbox = "BOY_6";
            public const string UseAccountBalance = "BOY_7";
            public const string UseRecurringInvoices = "BOY_9";
            public const string UseBankIn = "BOY_10";
            public const string UseLetterMerge = "BOY_11";
            public const string UseTemplateSystem = "BOY_12";
            public const string UsePldExtensions = "BOY_15";
            public const string UseQuickCreate = "BOY_16";
            public const string UseKrakIntegration = "BOY_17";
            public const string UseBankOut = "BOY_20";
            public const string UseB1ValidationSystem = "BOY_21";
            public const string UseTabControl = "BOY_23";
            public const string UseAddAndEditMenus = "BOY_24";
            public const string UseB1Search = "BOY_25";
            public const string UseB1Print = "BOY_32";
            public const string UseB1DocumentManager = "BOY_45";
            public const string UseMasterDataManager = "BOY_43";
            public const string UseB1Budget = "BOY_49";
            public const string UseAdvancedDevelopment = "BOY_53";
            public const string UseMakeItemsReadOnly = "BOY_54";
            public const string UseB1MailChimp = "BOY_115";
            public const string UseB1TimeTask = "BOY_120";

        }

        /// <summary>
        /// Users is also the field that the user picker fills.
        /// </summary>
        internal struct EditText
        {
            public const string RefreshInterval = "BOY_19";
            public const string Users = "BOY_104";
        }

        /// <summary>
        /// Prefix of the folder UIDs, completed with an underscore and a pane number.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_14";
        }

        /// <summary>
        /// Pane numbers 1 to 4 serve as keys of the folder titles, as PaneLevel values and as
        /// suffixes of the folder UIDs.
        /// </summary>
        internal struct Panelevel
        {
            public const int B1UsabilityPackage = 1;
            public const int B1ProductivityPackage = 2;
            public const int Plugins = 3;
            public const int Options = 4;
        }

        /// <summary>
        /// UserInclude is also the group name given to UserExclude in DesignForm.
        /// </summary>
        private struct RadioButton
        {
            public const string UserInclude = "BOY_100";
            public const string UserExclude = "BOY_101";
        }

        private struct Rectangle
        {
            public const string QuickAndEasyCustomization = "BOY_34";
            public const string EnhancementModules = "BOY_35";
            public const string OnSiteDevelopment = "BOY_36";
            public const string LocalizationModules = "BOY_37";
            public const string ProductivityModules = "BOY_38";
        }

        /// <summary>
        /// The component status texts among these are filled by SetStatusForComponent and cleared
        /// by ActivateDemo on success.
        /// </summary>
        private struct StaticText
        {
            public const string B1MailChimpStatus = "BOY_116";

            public const string RefreshInterval = "BOY_18";
            public const string NoLocalModules2 = "BOY_41";
            public const string NoLocalModules1 = "BOY_22";
            public const string QuickAndEasyCustomization = "BOY_26";
            public const string EnhancementModules = "BOY_27";
            public const string OnSiteDevelopment = "BOY_28";
            public const string LocalizationModules = "BOY_29";
            public const string UniversalFunctionTip1 = "BOY_30";
            public const string UniversalFunctionTip2 = "BOY_40";
            public const string ProductivityModules = "BOY_31";
            public const string B1PrintStatus = "BOY_42";
            public const string B1DocumentManagerStatus = "BOY_44";
            public const string B1BudgetStatus = "BOY_51";
            public const string Users = "BOY_102";
            public const string EnabledAupdateNotifcation = "BOY_106";
            public const string PluginInformation = "BOY_110";
            public const string PluginInformation1 = "BOY_111";
            public const string PluginInformation2 = "BOY_112";
            public const string PluginInformation3 = "BOY_113";
            public const string PluginInformation4 = "BOY_114";
            public const string B1TimeTaskStatus = "BOY_121";
        }
    }
}
