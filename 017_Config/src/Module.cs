/*
 * Top-level module of a SAP Business One add-on, which owns a static collection of sub-modules and
 * a list of partner plugins and passes each host hook on to them. The constructor registers every
 * built-in sub-module. SetupTables and SetupFields define the config user table, whose
 * one-character Y/N columns switch sub-modules on. SetupData loads plugin records, readies the
 * sub-modules and starts partner plugins, and PostLicenseCheck then filters the sub-modules
 * against the license. The event overrides hand each UI event first to licensed, activated
 * sub-modules and then to licensed plugins, and they stop as soon as BubbleEvent turns false.
 * UpdateConfig reads the config form back, saves it, rebuilds menus and sub-module state, and
 * recomputes the combined event filter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using VELREVIK;
using VELREVIK.Control;
using Config.Controller;
using Config.Controller.Plugin;
using Config.LRF;
using Config.Model;
using Config.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBOLicense;
using Elderix.Plugin;
using Shared.Model;
using Shared.View;
using AddonEventFilter = SBO.QuariFen.AddonEventFilter;
using AddonFilterEntry = SBO.QuariFen.AddonFilterEntry;

namespace Config
{
    /// <summary>
    /// Acts as a module itself and as a container for others: each override calls the base hook
    /// (where it does), then the sub-modules in registration order, then partner plugins. Static
    /// state (SubModules, plugin flags, counters) is shared by every instance.
    /// </summary>
    public class Module : ModuleAdapter
    {
        #region Fields

        /// <summary>
        /// The value ends in a space, and GetAddonHumanName uses this constant as a case label, so
        /// only a uid with that exact trailing space maps to "Universal Function". This sub-module
        /// is registered through AddSpecial, and it has no column in SetupFields and no flag in
        /// UpdateConfig.
        /// </summary>
        public const string SpecialModuleUniversalFunctions = "X_BOY_UNI ";
        /// <summary>
        /// Usage counters, together with FeedbackUrlCount and FeedbackWizardCount below. In this
        /// class they are only read, by ReportFeedback, which reports each one as an
        /// Operation.Count entry.
        /// </summary>
        internal static int FeedbackHelpCount;
        internal static int FeedbackUrlCount;
        internal static int FeedbackWizardCount;
        /// <summary>
        /// Key is the plugin identifier handed to HandlePluginException when that plugin throws. It
        /// starts empty, so every plugin loop in the event and setup overrides does nothing until
        /// LoadPartnerPlugins replaces the list.
        /// </summary>
        private List<KeyValuePair<string, IPlugin>> _partnerPlugins;
        /// <summary>
        /// Starts empty so EventShutdown has something to iterate even if PostStartup never ran;
        /// PostStartup replaces it when the plugin system is active.
        /// </summary>
        private List<Process> _elderixPluginProcesses;
        /// <summary>
        /// Passed both to EulaVersionController.ShouldShowEula and to EulaVersionForm in
        /// PostLicenseCheck, so raising this version is what makes the EULA form appear again.
        /// </summary>
        internal static Version EulaVersion = new Version(1, 0, 0, 0);
        /// <summary>
        /// Only CheckIfPluginSystemIsActive writes this, and it only ever sets it to true. Once
        /// true it stays true for the life of the process, and it gates both loading steps in
        /// SetupData and process start in PostStartup.
        /// </summary>
        private static bool _isPluginSystemActive;
        /// <summary>
        /// Set at the end of the partner-plugin try block in SetupData. Once true, later SetupData
        /// calls skip both the LoadElderixPlugins and LoadPartnerPlugins steps.
        /// </summary>
        private static bool _isPluginsStarted;
        /// <summary>
        /// Seconds taken by LoadPartnerPlugins, reported by ReportFeedback with Operation.Sum. It
        /// remains 0 when partner loading never ran.
        /// </summary>
        private static double _pluginStartupTime;
        /// <summary>
        /// Reported by ReportFeedback as a Count entry and only read in this class.
        /// </summary>
        internal static int MassImportCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates every built-in sub-module with the same AddonData, then registers them under uid
        /// strings that match the config column names in SetupFields. It finally subscribes to the
        /// license-check and overview-form events.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
            // Both lists must exist before any hook runs, because the dispatch methods iterate
            // them without null checks.
            _partnerPlugins = new List<KeyValuePair<string, IPlugin>>();
            _elderixPluginProcesses = new List<Process>();
            // SubModules is static, so constructing another Module replaces the collection every
            // other caller sees.
            SubModules = new SubModuleCollection();

            var quickCreateModule = new QuickCreate.Module(addonData);
            var b1ValidationModule = new ValidationSystem.Module(addonData);
            var functionButtonsModule = new FunctionButtons.Module(addonData);
            var itemPlacementModule = new ItemPlacementTool.Module(addonData);
            var mandatoryFieldsModule = new MandatoryFields.Module(addonData);
            var bankOutModule = new BankOut.Module(addonData);
            var toolboxModule = new Toolbox.Module(addonData);
            var defaultDataModule = new DefaultData.Module(addonData);
            var recurringInvoiceModule = new RecurringInvoices.Module(addonData);
            var exchangeRatesModule = new ExchangeRates.Module(addonData);
            var bankInModule = new BankIn.Module(addonData);
            var krakIntegrationModule = new KrakIntegration.Module(addonData);
            var accountBalance = new AccountBalance.Module(addonData);
            var letterMerge = new LetterMerge.Module(addonData);
            var templateSystem = new TemplateSystem.Module(addonData);
            var pldExtensions = new PLDExtensions.Module(addonData);
            var tabControlSystem = new TabControl.Module(addonData);
            var addAndEditMenus = new AddAndEditMenus.Module(addonData);
            var b1Search = new B1Search.Module(addonData);
            var universalFunctions = new UniversalFunctions.Module(addonData);
            var masterDataManager = new MasterDataManager.Module(addonData);
            var readOnly = new ReadOnly.Module(addonData);
            // These five sub-modules turn on ModuleLicenseCheck and name their own product
            // identifier, so their licensing is tied to that component rather than only to the
            // add-on license.
            var b1Print = new B1Print.Module(addonData) { ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_PRINT" };
            var b1dm = new B1DocumentManager.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_95_B1DM" };
            var b1budget = new B1Budget.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_BUDGET" };
            var b1mailchimp = new B1MailChimp.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_MAILCHIMP"};
		    var b1timeTask = new B1TimeTask.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier ="BOY_38_B1TT"};

            // Registration order is the order in which events, setup and shutdown reach
            // sub-modules. A sub-module earlier in the list can set BubbleEvent to false and so
            // keep the event from later ones.
            SubModules.Add(new SubModule("BOY_BVAL", b1ValidationModule));
            SubModules.Add(new SubModule("BOY_FB", functionButtonsModule));
            SubModules.Add(new SubModule("BOY_LETT", letterMerge));
            SubModules.Add(new SubModule("BOY_IPT", itemPlacementModule));
            SubModules.Add(new SubModule("BOY_MAN", mandatoryFieldsModule));
            SubModules.Add(new SubModule("BOY_UBA", bankOutModule));
            SubModules.Add(new SubModule("BOY_KRAK", krakIntegrationModule));
            SubModules.Add(new SubModule("BOY_QC", quickCreateModule));
            SubModules.Add(new SubModule("BOY_TOOL", toolboxModule));
            SubModules.Add(new SubModule("BOY_DEF", defaultDataModule));
            SubModules.Add(new SubModule("BOY_ABON", recurringInvoiceModule));
            SubModules.Add(new SubModule("BOY_VEK", exchangeRatesModule));
            SubModules.Add(new SubModule("BOY_BANK", bankInModule));
            SubModules.Add(new SubModule("BOY_ACCT", accountBalance));
            SubModules.Add(new SubModule("BOY_TEMP", templateSystem));
            SubModules.Add(new SubModule("BOY_PLIE", pldExtensions));
            SubModules.Add(new SubModule("BOY_TABCTRL", tabControlSystem));
            SubModules.Add(new SubModule("BOY_AAEM", addAndEditMenus));
            SubModules.Add(new SubModule("BOY_B1SE", b1Search));
            SubModules.Add(new SubModule("BOY_READONLY", readOnly));
            // Uses AddSpecial instead of Add, so this entry goes into the collection through a
            // different path than the others.
            SubModules.AddSpecial(new SubModule(SpecialModuleUniversalFunctions, universalFunctions));
            SubModules.Add(new SubModule("BOY_MDM", masterDataManager));
            SubModules.Add(new SubModule("BOY_B1PRINT", b1Print));
            SubModules.Add(new SubModule("BOY_B1DM", b1dm));
            SubModules.Add(new SubModule("BOY_B1BUDGET", b1budget));
            SubModules.Add(new SubModule("BOY_B1CHIMP", b1mailchimp));
		    SubModules.Add(new SubModule("BOY_B1TT", b1timeTask));

            // These handlers are attached here and are never detached anywhere in this class.
            Addon.LicenseCheckCompleted += LicenseCheckComplete;
            ConfigCategoriesForm.OverviewFormOpenEvent += OpenConfigOverviewForm;
        }
        
        #endregion

        /// <summary>
        /// Opens the config overview form for the category code carried by the event, passing null
        /// as the second argument.
        /// </summary>
        private void OpenConfigOverviewForm(OverviewFormEventArgs e)
        {
            ConfigOverviewForm.OpenForm(e.OverviewCategoryCode, null);
        }

        #region Events
        /// <summary>
        /// Runs after the add-on's license check completes, so the update check happens only once
        /// licensing has been evaluated.
        /// </summary>
        private void LicenseCheckComplete(EventArgs e)
        {
            AutomaticUpdateController.CheckForUpdates(AddonData);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Static and replaced by each constructor call. UpdateConfig and RemoveSubMenuMenuItems
        /// are static and reach the sub-modules only through this property.
        /// </summary>
        public static SubModuleCollection SubModules { get; private set; }

        #endregion

        #region Methods

        #region Feedback

        /// <summary>
        /// Collects feedback in two parts. Each activated, licensed sub-module's own feedback goes
        /// straight to the feedback controller, and the returned module holds this module's summary
        /// entries. A sub-module whose ReportFeedback throws is logged and skipped, so one failure
        /// does not stop collection.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            foreach (var subModule in SubModules.Where(s => s.Activated && s.HasActivatedLicense()))
            {
                try
                {
                    SBO.Feedback.Control.Controller.AddFeedbackModule(subModule.Module.ReportFeedback());
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(string.Format("Error collecting feedback from module in config: {0} : {1}", subModule.Uid, ex));
                }
            }
            var feedbackModule = new FeedbackModule("BOY_B1UP", "Config");
            // Iterates all sub-modules, not only active ones, so every uid appears. The entry
            // value is true only when the sub-module is both licensed and activated.
            foreach (var submodule in SubModules)
            {
                feedbackModule.AddEntry(new ModuleEntry(GetAddonHumanName(submodule.Uid),
                                                        submodule.HasActivatedLicense() && submodule.Activated));
            }

            // Read fresh on each report, so the refresh interval and flags reflect the stored
            // configuration at the time of the call.
            var configuration = ConfigurationController.GetConfiguration();
            feedbackModule.AddEntry(new ModuleEntry("Refresh Interval", configuration.RefreshInterval,
                                                    Operation.Sum));
            feedbackModule.AddEntry(new ModuleEntry("Help Count", FeedbackHelpCount, Operation.Count));
            feedbackModule.AddEntry(new ModuleEntry("Url Count", FeedbackUrlCount, Operation.Count));
            feedbackModule.AddEntry(new ModuleEntry("Wizard Count", FeedbackWizardCount, Operation.Count));
            feedbackModule.AddEntry(new ModuleEntry("Mass Import Count", MassImportCount, Operation.Count));
            feedbackModule.AddEntry(new ModuleEntry("Advanced Dev Mode", configuration.UseAdvancedDevelopment));
            // Reports whether any update-notification users are set: an empty or null user string
            // gives false.
            feedbackModule.AddEntry(new ModuleEntry("Update Notification", !String.IsNullOrEmpty(configuration.AutomaticUpdateUsers)));
            feedbackModule.AddEntry(new ModuleEntry("Parter Info Email", !String.IsNullOrEmpty(PartnerInformationController.GetPartnerInformation().Email)));


            // Plugin records are queried again here rather than taken from _partnerPlugins, so the
            // count includes records that loaded nothing.
            var plugins = CompanyController.GetPlugins();
            feedbackModule.AddEntry(new ModuleEntry("Number of plugins", plugins.Count, Operation.Sum));
            // Names are joined with a pipe: plugins "A" and "B" give "A|B", and no plugins give an
            // empty string.
            feedbackModule.AddEntry(new ModuleEntry("PluginsInstalled", string.Join("|", plugins.Select(x => x.Name).ToArray())));
            feedbackModule.AddEntry(new ModuleEntry("Plugin startup time", _pluginStartupTime, Operation.Sum));

            // Adds one Count entry per mini-help key, named "Mini Help - " plus the key.
            foreach (var feedbackEntry in Addon.MiniHelpCount)
            {
                feedbackModule.AddEntry(new ModuleEntry("Mini Help - " + feedbackEntry.Key, feedbackEntry.Value, Operation.Count));
            }

            return feedbackModule;
        }

        /// <summary>
        /// Maps a sub-module uid to the label used in feedback. For example "BOY_B1TT" returns "B1
        /// Time Task", and an unlisted uid "XYZ" returns "Unknown module: XYZ".
        /// </summary>
        private static string GetAddonHumanName(string uid)
        {
            switch (uid)
            {
                    case SpecialModuleUniversalFunctions:
                    return "Universal Function";
                case "BOY_BVAL":
                    return "B1 Validation System";
                case "BOY_FB":
                    return "Function Buttons";
                case "BOY_LETT":
                    return "Letter Merge";
                case "BOY_IPT":
                    return "Item Placement Tool";
                case "BOY_MAN":
                    return "Mandatory Fields";
                case "BOY_UBA":
                    return "Bank Out";
                case "BOY_KRAK":
                    return "Krak Integration";
                case "BOY_QC":
                    return "Quick Create";
                case "BOY_TOOL":
                    return "Toolbox";
                case "BOY_DEF":
                    return "Default Data";
                case "BOY_ABON":
                    return "Recurring Invoice";
                case "BOY_VEK":
                    return "Exchange Rates";
                case "BOY_BANK":
                    return "Bank In";
                case "BOY_ACCT":
                    return "Account Balance";
                case "BOY_TEMP":
                    return "Template System";
                case "BOY_PLIE":
                    return "PLD Extensions";
                case "BOY_TABCTRL":
                    return "Tab Control";
                case "BOY_AAEM":
                    return "Add And Edit Menus";
                case "BOY_B1SE":
                    return "B1 Search";
                case "BOY_READONLY":
                    return "Make Items Read Only";
                case "BOY_MDM":
                    return "Master Data Manager";
                case "BOY_B1PRINT":
                    return "B1 Print And Delivery";
                case "BOY_B1DM":
                    return "B1 Document Manager";
                case "BOY_B1BUDGET":
                    return "B1 Budget";
				case "BOY_B1CHIMP":
					return "B1 MailChimp";
			    case "BOY_B1TT":
				    return "B1 Time Task";
                // Any uid not listed above still gets a label, prefixed so it stands out in
                // feedback.
                default:
                    return "Unknown module: " + uid;
            }
        }
        #endregion

        #region SBO Events
        /// <summary>
        /// Dispatch order is base, then sub-modules, then partner plugins. The BubbleEvent flag on
        /// pVal is shared across all of them, so any handler that clears it stops the rest of the
        /// chain.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The license filter is applied first. The BubbleEvent check then runs before the
            // Activated check, so an unactivated sub-module never receives the event, though it
            // still costs one pass of the loop.
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventItem(pVal, eventForm);
                }
            }

            // The BubbleEvent condition inside Where is evaluated lazily, once per plugin, so as
            // soon as one plugin sets BubbleEvent to false, every later plugin is filtered out.
            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var formUid = eventForm.UniqueID;
                // The ref argument is this local copy, and nothing assigns it back to pVal
                // afterwards.
                var rawEventInfo = pVal.RawEventInfo;
                bool bubbleEvent;
                try
                {
                    plugin.Value.ItemEvent(formUid, ref rawEventInfo, out bubbleEvent);
                    // The plugin's out value overwrites BubbleEvent even if an earlier handler set
                    // it. If the plugin throws, this line is skipped and BubbleEvent keeps its
                    // previous value.
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    // A throwing plugin is logged and reported but does not stop the loop, so the
                    // remaining plugins still get the event.
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// No base call and no license filter: every activated sub-module is upgraded, and all of
        /// them share the same metadataChanges flag, so any one setting it true leaves it true for
        /// the caller.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);
            }
        }

        /// <summary>
        /// Same dispatch pattern as EventItem, with one extra stage: LiteController handles the
        /// menu event after the sub-modules and before the partner plugins.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventMenu(pVal, eventForm);
                }
            }

            // Called without checking BubbleEvent, so it runs even when a sub-module has already
            // cancelled the event.
            LiteController.EventMenu(pVal, eventForm);

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.MenuEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Follows the EventItem pattern: licensed sub-modules until BubbleEvent turns false, then
        /// plugins, each plugin allowed to overwrite BubbleEvent.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventRightClick(pVal, eventForm);
                }            
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.RightClickEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Follows the EventItem pattern for form data events; a plugin exception leaves
        /// BubbleEvent as it was.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventFormData(pVal, eventForm);
                }              
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.FormDataEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException (plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Follows the EventItem pattern for print events.
        /// </summary>
        public override void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
            base.EventPrint(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventPrint(pVal, eventForm);
                }             
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.PrintEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Unlike the other dispatchers, the sub-module loop here has no license filter and checks
        /// only Activated. Plugins are still filtered by HasActivatedLicense.
        /// </summary>
        public override void EventProgressBar(B1ProgressBarEvent pVal)
        {
            base.EventProgressBar(pVal);

            foreach (var subModule in SubModules)
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventProgressBar(pVal);
                }          
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.ProgressBarEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Follows the EventItem pattern for report data events.
        /// </summary>
        public override void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
            base.EventReportData(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventReportData(pVal, eventForm);
                }             
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                var rawEventInfo = pVal.RawEventInfo;
                try
                {
                    bool bubbleEvent;
                    plugin.Value.ReportDataEvent(ref rawEventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Status-bar events carry no BubbleEvent, so every activated sub-module and licensed
        /// plugin is called. Only the plugin calls are wrapped in try/catch.
        /// </summary>
        public override void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
            base.EventStatusBar(text, messageType);

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventStatusBar(text, messageType);
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    plugin.Value.StatusBarEvent(text, messageType);
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Sub-modules must be both licensed and activated. Partner plugins are not called for
        /// external events.
        /// </summary>
        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);

            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense() && subModule.Activated))
            {
                subModule.Module.EventExternal(pVal, eventForm);
            }
        }

        /// <summary>
        /// The order matters: sub-modules are validated against the license before the wizard or
        /// EULA can open, and plugins are told their license state last.
        /// </summary>
        public override void PostLicenseCheck(Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);

            // Runs whatever the license status is, so sub-module state is brought in line with the
            // license even when the status is not Valid.
            SubModuleController.ValidateSubModulesAgainstLicense(SubModules);

            if (licenseStatus == Status.Valid)
            {
                // When a restart is pending, the wizard and EULA are skipped, but the lite menu
                // item is still created.
                if (!Addon.RequiresRestart)
                {
                    var configuration = ConfigurationController.GetConfiguration();
                    // The wizard opens only when it has never run and no module is active.
                    // Otherwise the EULA is shown if its version requires it, so at most one of
                    // the two forms opens.
                    if (!configuration.WizardHaveBeenRun && !configuration.HasActiveModules())
                    {
                        ConfigurationWizardForm.OpenForm();
                    }
                    else if (EulaVersionController.ShouldShowEula(EulaVersion))
                    {
                        EulaVersionForm.OpenForm(EulaVersion);
                    }
                }
            
                LiteController.CreateLiteMenuItem(AddonData);
            }

            // All loaded plugins are visited, but only those with LicenseCheck set get
            // PostLicenseCheck; others are never called here.
            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    if (plugin.Value.LicenseCheck)
                    {
                        // A product identifier missing from the license components counts as no
                        // license found, so the plugin receives false.
                        var license = Addon.License.Components.ContainsKey(plugin.Value.ProductIdentifier)
                                          ? Addon.License.Components[plugin.Value.ProductIdentifier].Status
                                          : SboLicenseStatus.InvalidLicenseNoLicenseFound;

                        plugin.Value.PostLicenseCheck(license == SboLicenseStatus.ValidLicense);
                    }
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Only activated sub-modules and licensed plugins remove their menu items. A plugin
        /// exception is reported and the loop continues.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.RemoveMenuItems();
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    plugin.Value.RemoveMenuItems();
                }
                catch(Exception ex)
                {
                    HandlePluginException(plugin.Key, ex);
                }
            }
        }

        /// <summary>
        /// Creates the three no-object user tables used by this module: the config row, automatic
        /// update entries and plugin records.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add("BOY_B1UP_CONFIG", "B1UP: Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_B1UP_AUE", "B1UP: Automatic update", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_PLUGINS", "Elderix: Plugins", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Each sub-module flag is a one-character column defaulting to "N". UpdateConfig reads
        /// these columns back with the "U_" prefix and treats only "Y" as on.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_FB", "Use Function Buttons", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_MAN", "Use Mandatory Fields", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_IPT", "Use Item Placement Tool", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_VEK", "Use Exchange Rates", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_DEF", "Use Default Data", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TOOL", "Use Toolbox", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ACCT", "Use Account Balance", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ABON", "Use Recurring Invoice", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_BANK", "Use Bank In", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_LETT", "Use Letter merge", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TEMP", "Use Template System", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_PLIE", "Use PLD Extensions", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_QC", "Use Quick Create", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_KRAK", "Use Krak Integration", 1, "N", true,
                                              ref metadataChanges);
            // Numeric refresh interval, default "10", which is the same value the help text
            // describes as the default.
            UserDefinedFields.AddNumeric("BOY_B1UP_CONFIG", "BOY_REF", "Refresh Interval", 11, "10", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_UBA", "Use Bank Out", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_BVAL", "Use Validation System", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TABCTRL", "Use Tab Control", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_AAEM", "Use Add and Edit Menus", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1SE", "Use B1 Search", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1PRINT", "Use B1 Print", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1DM", "Use B1 Documnet Manager", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1BUDGET", "Use B1 Budget", 1, "N", true,
                                              ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1CHIMP", "Use B1 MailChimp", 1, "N", true,
											  ref metadataChanges);
		    UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1TT", "Use B1 Time Task", 1, "N", true,
											  ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_MDM", "Use Master Data Manager", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_READONLY", "Use Read Only", 1, "N", true,
                                              ref metadataChanges);
            // The version column has no default value, unlike the flag columns above.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1UPVER", "B1UP Version", 100, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_WHBR", "Wizard have been run", 1, "N", true,
                                              ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ADVDEV", "Enable advanced development", 1, "N", true,
                                              ref metadataChanges);

            UserDefinedFields.AddText("BOY_B1UP_CONFIG", "BOY_AUU", "Automatic Update Users", ref metadataChanges);
            // The default is the integer of UserSetting.OnlySuperUsers written as text, and
            // UpdateConfig casts the stored integer back to UserSetting.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_AUUS", "Usersettings", 1, ((int) UserSetting.OnlySuperUsers).ToString(),
                                              true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_B1UP_AUE", "BOY_USERNAME", "Username", 155, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_AUE", "BOY_VERSION", "Version", 25, ref metadataChanges);

            // Columns of the plugin table: identifier, user list and a user-setting code with the
            // same OnlySuperUsers default as the config table.
            UserDefinedFields.AddAlphaRegular("BOY_PLUGINS", "BOY_PID", "Plugin Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_PLUGINS", "BOY_USER", "Users", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_PLUGINS", "BOY_USERSET", "User settings", 1,
                ((int)UserSetting.OnlySuperUsers).ToString(),
                                              true, ref metadataChanges);
        }

        /// <summary>
        /// Loads plugins in two guarded stages around ReadySubModules. A failure in either stage is
        /// logged and shown to the user, but it does not abort the rest of setup.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            MigrationController.MigrateDatabaseInformationToSboFunctions();

            // Starts as an empty list so the partner plugin step further down still has a value
            // when loading Elderix plugins throws.
            List<CompanyPlugin> companyPlugins = new List<CompanyPlugin>();
            try
            {
                // CheckIfPluginSystemIsActive only sets the flag to true, so the loading condition
                // below depends on both this call and earlier runs.
                companyPlugins = CompanyController.GetPlugins();
                CheckIfPluginSystemIsActive(companyPlugins);

                if (_isPluginSystemActive && !_isPluginsStarted)
                {
                    LoadElderixPlugins(companyPlugins);
                }
            }
            catch(Exception e)
            {
                Log.WriteDefaultLogEntry("Error loading Elderix plugins: " + e, LogEntryType.Error);
                Notification.MessageBox("Error starting on or more Elderix plugins: " + e.Message +
                    ". Please contact you SAP Partner");
            }

            // Sub modules added as plugins by the Elderix loader need their forms and language
            // registered here, before ReadySubModules runs.
            foreach (var subModule in SubModules.Where(x => x.IsPlugin))
            {
                subModule.Module.RegisterModuleFormsAutomatically(subModule.Module);
                subModule.Module.SetupLanguageAutomatically(subModule.Module);
            }

            // Runs between the Elderix and partner loading steps, so the Elderix sub modules are
            // readied together with the built-in ones.
            SubModuleController.ReadySubModules(AddonData, SubModules, UpdateSource.Startup);

            // This stage is guarded separately, so a failure while loading the earlier plugins
            // does not stop partner plugins from loading.
            try
            {
                if (_isPluginSystemActive && !_isPluginsStarted)
                {
                    var x = Stopwatch.StartNew();
                    LoadPartnerPlugins(companyPlugins);
                    var time = x.Elapsed.TotalSeconds;
                    // The "N" format with invariant culture gives two decimals and comma grouping,
                    // so 1234.5 seconds is logged as "1,234.50".
                    var timeText = time.ToString("N", CultureInfo.InvariantCulture);
                    _pluginStartupTime = time;
                    Log.WriteDefaultLogEntry(string.Format("Plugins started (Startup time: {0} seconds)", timeText));
                }
                // Set even when the plugin system is inactive. It is reached only when
                // LoadPartnerPlugins does not throw, so after a throw a later SetupData call would
                // try loading again.
                _isPluginsStarted = true;
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry("Error loading 3rd party plugins: " + e, LogEntryType.Error);
                Notification.MessageBox("Error starting on or more 3rd party plugins: " + e.Message +
                    ". Please contact you SAP Partner");
            }
        }

        /// <summary>
        /// Turns the plugin system on only when there is at least one plugin record, the SQL
        /// database can be reached and the plugin database exists. Each failed step tells the user
        /// instead of throwing.
        /// </summary>
        private static void CheckIfPluginSystemIsActive(IEnumerable<CompanyPlugin> companyPlugins)
        {
            if (companyPlugins.Count() != 0)
            {
                DatabaseInformation dbInfo = DatabaseInformationController.GetDatabaseInformation();
                if (DatabaseInformationController.CanConnect(dbInfo).CanConnect)
                {
                    // The existence check runs against the connection from
                    // VelreVikDatabaseController; when it fails, the user is told no plugins will
                    // load.
                    if (VELREVIK.Control.DatabaseController.CheckDatabaseExists(Controller.Plugin.VelreVikDatabaseController.GetConnection()))
                    {
                        _isPluginSystemActive = true;
                    }
                    else
                    {
                        Notification.MessageBox(Translation.VELREVIKDoesNotExistNoPluginsWillBeLoadedToActivateThePluginSystemPleaseOpenThePluginAdministrationWindow);
                    }
                }
                else
                {
                    // When the database cannot be reached, the user may open the credentials form.
                    // The flag stays false for this session either way, so a restart is still
                    // needed.
                    if (Notification.Prompt(string.Format(Translation.ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow)))
                    {
                        DatabaseInformationInternalForm.OpenForm();
                        Notification.StatusbarWarning(Translation.PleaseRestartForThePluginSystemToBeActivated);
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up and prepares loading first, then adds the initialized plugin sub-modules to
        /// the shared SubModules. This is why SetupData must register their forms and language
        /// afterwards.
        /// </summary>
        private void LoadElderixPlugins(List<CompanyPlugin> companyPlugins)
        {
            LoaderHelperController.PreparePluginLoadingAndDoCleanup(companyPlugins);

            var elderixPlugins = ElderixLoaderController.InitializeElderixPlugins(AddonData, companyPlugins);
            SubModules.AddRange(elderixPlugins);
        }

        /// <summary>
        /// Runs each setup phase across all plugins before the next phase starts: language, menus,
        /// tables, fields, keys, UDOs, then data. A plugin that throws in one phase is reported and
        /// still takes part in later phases.
        /// </summary>
        private void LoadPartnerPlugins(List<CompanyPlugin> companyPlugins)
        {
            // Metadata auto-refresh is switched off while plugins create metadata, and switched
            // back on after the data phase.
            Connection.SboApplication.MetadataAutoRefresh = false;

            ////Load plugins from partners
            _partnerPlugins = PartnerLoaderController.InitializePartnerPlugins(companyPlugins);
                
            // Language
            foreach (var plugin in _partnerPlugins)
            {
                // Each call has its own try/catch, so one plugin's failure does not skip the
                // plugins after it.
                try
                {
                    plugin.Value.SetupLanguage();
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            // Menus
            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupMenuItems();
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            // Metadata
            var changes = false;

            // The changes flag is shared by all plugins and all four metadata phases. If any
            // single call sets it to true, a restart is required.
            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupTables(ref changes);
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupFields(ref changes);
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupKeys(ref changes);
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupUDO(ref changes);
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            // Data
            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupData();
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            // Reached only if no exception escaped the loops above. Each plugin call is caught
            // individually, so only a throw from the initialization call would skip this line.
            Connection.SboApplication.MetadataAutoRefresh = true;

            // New metadata marks the add-on as needing a restart, which also stops
            // PostLicenseCheck from opening the wizard or EULA.
            if (changes)
            {
                Addon.RequiresRestart = true;
                Log.WriteDefaultLogEntry(Translation.NewMetadataWasAddedByPlugins, LogEntryType.Information);
                Notification.MessageBox(Translation.APluginHaveCreatedNewMetadataAndNeedsARestartOfSAPBusinessOne);
            }
        }

        /// <summary>
        /// Logs the plugin error and opens the plugin error form. If either step throws, the error
        /// is shown through Addon.ShowError instead, so this handler never throws back into the
        /// caller.
        /// </summary>
        private static void HandlePluginException(string pluginIdenfifier, Exception exception)
        {
            try
            {
                Log.WriteDefaultLogEntry(string.Format("Plugin error: {0} : {1}", pluginIdenfifier, exception), LogEntryType.Error);
                PluginErrorForm.OpenForm(pluginIdenfifier, exception);
            }
            catch(Exception e)
            {
                Addon.ShowError(e);
            }
        }

        /// <summary>
        /// Builds this module's permission tree, then the trees of activated sub-modules, then
        /// every partner plugin. Plugins are not filtered by license here.
        /// </summary>
        public override void SetupUserPermissionTree()
        {
            PermissionTreeController.CreatePermissionTree();

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.SetupUserPermissionTree();
            }

            foreach (var plugin in _partnerPlugins)
            {
                try
                {
                    plugin.Value.SetupUserPermissionTree();
                }
                catch(Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }
        }

        /// <summary>
        /// Adds this module's menu items under the add-on header, then replaces the header with a
        /// new submenu. Menu items added later under AddonMenuItemHeader therefore land in that
        /// submenu.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            if (AddonData.AddonMenuItemHeader != null)
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_PCONFIG", Translation.B1ProductivityConfig, 0);
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIG", Translation.B1UsabilityConfig, 0);
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIG_WIZARD", Translation.ConfigurationWizard, 2);
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_MIMPORT", Translation.MassImport, 3);

                // This submenu is the one RemoveSubMenuMenuItems empties by uid, so the two must
                // keep the same uid.
                AddonData.AddonMenuItemHeader = 
                    AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_B1UP_CONFIG_SUB", Translation.ModuleConfiguration);
            }
            else
            {
                Log.WriteDefaultLogEntry("AddonMenuItemHeader: could not be added because it was null",LogEntryType.Warning);
            }

            try
            {
                // The help menu entry goes under the menu item whose uid is the product
                // identifier. A missing item is logged as a warning, and any exception is logged
                // without stopping startup.
                var menuItem = B1MenuItem.GetMenuItem(AddonData.ProductIdentifier);
                if (menuItem != null)
                {
                    menuItem.AddMenuItem("BOY_B1UP_HELP_AND_TROUB", SboTranslation.Help + " " + Translation.And + " " + Translation.Troubleshooting);
                }
                else
                {
                    Log.WriteDefaultLogEntry("Menuitem with UID: " + AddonData.ProductIdentifier + " could not be added because it was null", LogEntryType.Warning);
                }
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry("Error adding secondary menuitems (" + e.Message + ")", LogEntryType.Error);
            }
        }

        /// <summary>
        /// Every sub-module is covered, activated or not, and there is no base call. Automatic
        /// language setup runs before each sub-module's own SetupLanguage.
        /// </summary>
        public override void SetupLanguage()
        {
            foreach (var subModule in SubModules)
            {
                subModule.Module.SetupLanguageAutomatically(subModule.Module);
                subModule.Module.SetupLanguage();
            }
        }

        /// <summary>
        /// Activated sub-modules shut down first, then licensed plugins, each plugin guarded
        /// separately so a failing plugin does not block the others.
        /// </summary>
        public override void EventShutdown(bool fullShutdown)
        {
            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventShutdown(fullShutdown);
            }

            foreach (var plugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    plugin.Value.EventShutdown(fullShutdown);
                }
                catch (Exception e)
                {
                    HandlePluginException(plugin.Key, e);
                }
            }

            // Elderix plugin processes are killed only when the shutdown is not full. Errors from
            // Kill, such as a process that has already exited, are ignored.
            if (!fullShutdown)
            {
                foreach (var elderixPluginProcess in _elderixPluginProcesses)
                {
                    try
                    {
                        elderixPluginProcess.Kill();
                    }catch{}
                }
            }
        }

        /// <summary>
        /// Starts from this module's whitelist of event types and form types, then merges in the
        /// filters of activated sub-modules and partner plugins into one filter for the whole
        /// add-on.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            #region Whitelist

            // Menu clicks are registered with an empty form-type list.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK, new string[]{});

            EventFilter.Add(BoEventTypes.et_CLICK, new[]
                                            {
                                                "BOY_B1UP_CONFIG",
                                                "BOY_B1UP_PLUGIN",
                                                "BOY_B1UP_CONFIGOVER"
                                            });

            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[]
                                           {
                                                "BOY_B1UP_CONFIG",
                                                "BOY_B1UP_EVENTLOG",
                                                "BOY_B1UP_SWIZARD",
                                                "BOY_B1UP_UPDATE",
                                                "BOY_B1UP_PLUGIN",
                                                "BOY_B1UP_PERROR",
                                                "BOY_B1UP_MIMPORT",
                                                "BOY_B1UP_HELP",
                                                "BOY_B1UP_CONFIGOVER",
                                                "BOY_B1UP_HANDT"
                                           });

            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, new[]
                                         {
                                             "BOY_B1UP_EVENTLOG",
                                             "BOY_B1UP_PLUGIN"
                                         });

            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, new[]
                                          {
                                              "BOY_B1UP_UPDATE"
                                          });

            EventFilter.Add(BoEventTypes.et_FORM_CLOSE, new[]
                                           {
                                               "BOY_B1UP_UPDATE"
                                           });

            EventFilter.Add(BoEventTypes.et_FORM_ACTIVATE, new[]
                                           {
                                               "BOY_B1UP_UPDATE"
                                           });

            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, new[] { "BOY_B1UP_CONFIGOVER" });

            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, new[] { "BOY_B1UP_CONFIGOVER" });

            EventFilter.Add(BoEventTypes.et_VALIDATE, new[] { "BOY_B1UP_CONFIGOVER" });
            
            #endregion

            // The whitelist entries are copied into a fresh AddonEventFilter, which is what gets
            // merged into and returned.
            var addonEventFilter = new AddonEventFilter();

            for (var i = 0; i < EventFilter.Count; i++)
            {
                addonEventFilter.Add(EventFilter[i]);
            }

            List<AddonEventFilter> eventFilters;

            try
            {
                // If building the sub-module filters throws, the data check file is removed, the
                // sub-modules are readied again and the filters are rebuilt once. That retry is
                // not guarded.
                eventFilters = SubModules.Where(x => x.Activated).Select(y => y.Module.SetupEventFilter()).ToList();
            }
            catch
            {
                DataCheckFileController.RemoveDataCheckFile(AddonData);
                SubModuleController.ReadySubModules(AddonData, SubModules, UpdateSource.Startup);
                eventFilters = SubModules.Where(x => x.Activated).Select(y => y.Module.SetupEventFilter()).ToList();
            }

            // Every loaded partner plugin contributes a filter here, regardless of license. Each
            // one is rebuilt below as an AddonFilterEntry per event type with its form types
            // copied to an array.
            var pluginEventFilters = _partnerPlugins.Select(x => x.Value).ToList();

            foreach (var filter in pluginEventFilters)
            {
                var filter2 = filter.SetupEventFilter();
                var filter3 = new AddonEventFilter();
                for (int i = 0; i < filter2.Count; i++)
                {
                    filter3.Add(new AddonFilterEntry(filter2[i].EventType, filter2[i].FormTypes.ToArray()));
                }
                eventFilters.Add(filter3);
            }

            // Merge example: with filters A (2 entries), B (0 entries) and C (3 entries), A's
            // entries are appended, B resets the result and clears first, and C then resets it
            // again, so the result ends reset.
            bool first = true;

            foreach (var eventFilter in eventFilters.Where(addonEventFilter1 => addonEventFilter1 != null))
            {
                // These flags are only ever raised: once any filter asks for progress-bar or
                // status-bar events, the later filters cannot switch that off.
                if (!Addon.CatchProgressbarEvent)
                {
                    Addon.CatchProgressbarEvent = eventFilter.CatchProgressbarEvent;
                }

                if (!Addon.CatchStatusbarEvent)
                {
                    Addon.CatchStatusbarEvent = eventFilter.CatchStatusbarEvent;
                }

                // While every non-null filter so far has had entries, each one is appended. Once
                // one has had zero entries, every later filter only resets the result.
                if (eventFilter.Count > 0)
                {
                    if (first)
                    {
                        for (var i = 0; i < eventFilter.Count; i++)
                        {
                            addonEventFilter.Add(eventFilter[i]);
                        }
                    }
                    else
                    {
                        addonEventFilter.Reset();
                        //if we allreaddy hafe had a module without specific events it will catch all events
                    }
                }
                else
                {
                    addonEventFilter.Reset();
                    //if we have encounteret a module which puts no constrictions on the event filter until now we will reset the event filter
                    first = false;
                }
            }

            // Null filters were skipped above, so a sub-module that returns null neither adds
            // entries nor triggers a reset.
            return addonEventFilter;
        }

        /// <summary>
        /// A plugin counts as licensed when it asks for no license check at all, or when its
        /// product identifier is a valid component of the add-on license.
        /// </summary>
        public bool HasActivatedLicense(KeyValuePair<string, IPlugin> plugin)
        {
            return !plugin.Value.LicenseCheck || SBOLicense.LicenseController.IsComponentValid(plugin.Value.ProductIdentifier, Addon.License);
        }

        /// <summary>
        /// Activated sub-modules run their post-startup step first. Only then, when the plugin
        /// system is active, are the external plugin processes started and kept for EventShutdown.
        /// </summary>
        public override void PostStartup()
        {
            base.PostStartup();

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.PostStartup();
            }

            if (_isPluginSystemActive)
            {
                // Replaces the process list rather than adding to it, so only the processes from
                // the latest call are killed at shutdown.
                _elderixPluginProcesses = ElderixLoaderController.StartUnsupportedElderixPlugins(AddonData, CompanyController.GetPlugins());
            }
        }

        /// <summary>
        /// This module's own entries come first, followed by those of every sub-module whether
        /// activated or not.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var entries = new List<HelpButtonEntry>();

            entries.AddRange(AddHelpButtons());

            foreach (var submodule in SubModules)
            {
                entries.AddRange(submodule.Module.SetupHelpButtons());
            }

            return entries;
        }

        /// <summary>
        /// Builds one help entry for the config form, holding one item per feature. Each item gets
        /// an item id, a title, the help text, a link and an empty last argument.
        /// </summary>
        public List<HelpButtonEntry> AddHelpButtons()
        {
            // Config
            var configOverview = new HelpButtonEntry("BOY_B1UP_CONFIG");

            var refreshInterval = new StringBuilder();
            // The text says the default is 10 seconds and 0 turns the feature off, which matches
            // the "10" default given to BOY_REF in SetupFields.
            refreshInterval.AppendLine("The Memory Refresh interval option on the option Tab-page defines how often (in seconds) the B1 Usability Package should optimize its memory. Normally SAP Add-ons use 100-150 MB of memory, but with Elderix ITs special memory optimization, the memory usage can be reduced to as little as 1 MB!");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("Using the configuration, you are able to set how often the refresh should occur. Setting a lower value will increase the reduction of memory, but might cause longer operations to be a bit slower. A higher value will make your long operations a bit faster, but the memory reduction will be higher.");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("Default is 10 seconds. You can turn the system off completely by setting a value of ‘0’.");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("If you raise the value, beware that the system might use very large amounts of memory. It is not recommended to set the value above 60.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_19", "Options > Refresh Interval", refreshInterval.ToString(), string.Empty, string.Empty));

            var functionButtons = new StringBuilder();
            functionButtons.AppendLine("Function Buttons allows you to place up to 10 buttons on any window in SAP Business One (10 per window). ");
            functionButtons.AppendLine();
            functionButtons.AppendLine("The buttons can each be configured to your need by triggering a formatted search, activating any other window in SAP Business One or use one of the 20+ special functions available.");
            functionButtons.AppendLine();
            functionButtons.AppendLine("Once activate, go to the window you wish buttons on, right click and choose 'Add Function Buttons onto this window'");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_1", Translation.UseFunctionbuttons, functionButtons.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/function-buttons/", string.Empty));

            var itemPlacementTool = new StringBuilder();
            itemPlacementTool.AppendLine("The Item Placement Tool gives you the ability to rearrange all data on any window in SAP Business One. You will be able to");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("- Move important fields to more suited places.");
            itemPlacementTool.AppendLine("- Make fields smaller or larger.");
            itemPlacementTool.AppendLine("- Move fields between tab-pages.");
            itemPlacementTool.AppendLine("- Hide fields never used.");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("Furthermore it gives you the ability to work with user-defined fields tied to the window, and place them on the main window! You will be able to");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("- Choose the position.");
            itemPlacementTool.AppendLine("- Choose on which tab-page it should appear.");
            itemPlacementTool.AppendLine("- Choose the type of the field (Edit Text / Text Area / Combo box / Checkbox).");
            itemPlacementTool.AppendLine("- Choose the height and width.");
            itemPlacementTool.AppendLine("- Choose if a label should be shown along with the field.");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("Once activate, go to the window you wish to do modifications on, right click the desired item and choose you option");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_3", Translation.UseItemPlacementTool, itemPlacementTool.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/item-placement-tool/", string.Empty));
            
            var mandatoryFields = new StringBuilder();
            mandatoryFields.AppendLine("Mandatory fields allow you to define items that are mandatory for any window in SAP Business One.");
            mandatoryFields.AppendLine();
            mandatoryFields.AppendLine("This can be done at header and/or column level.");
            mandatoryFields.AppendLine();
            mandatoryFields.AppendLine("Once activate, go to the window you wish to make items mandatory on, right click the desired item and choose you 'Make this item mandatory'");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_2", Translation.UseMandatoryFields, mandatoryFields.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/mandatory-fields/", string.Empty));

            var defaultData = new StringBuilder();
            defaultData.AppendLine("Default data enables you to set what is default when adding a new Business Partner or Item.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_5", Translation.UseDefaultData, defaultData.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/default-data/", string.Empty));

            var addAndEditMenus = new StringBuilder();
            addAndEditMenus.AppendLine("The Add and Edit Menus functionality makes it possible for a user to change the names of SAP Business One menus and add new menus/menu items.");
            addAndEditMenus.AppendLine();
            addAndEditMenus.AppendLine("It is also possible for a menu item to execute a universal function when clicked. ");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_24", Translation.UseAddAndEditMenus, addAndEditMenus.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/add-and-edit-menus/", string.Empty));

            var quickCreateHelpButton = new StringBuilder();
            quickCreateHelpButton.AppendLine("Quick Create allows you to quickly create a Business Partner from a simplified window instead of the Business Partner Master Data.");
            quickCreateHelpButton.AppendLine();
            quickCreateHelpButton.AppendLine("This is handy in sales situations, where you will be able to create a new business partner directly from the sales window.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_16", Translation.UseQuickCreate, quickCreateHelpButton.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/quick-create/", string.Empty));
            
            var templateSystem = new StringBuilder();

            templateSystem.AppendLine("The Template System makes you able to create a template for selected data in almost every window in Business One.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The saved template can be loaded at any time you require it.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("This can be very helpful in many cases, e.g. if you have a specific kind of Business Partners which you create regularly, you can load the template and get the selected data in the window in two clicks.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The Template System will also come in handy, when you want to run a report with the same parameters several times.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The Template System ensures that the selection window is filled out the same way every time, so you will avoid unintended selections.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_12", Translation.UseTemplateSystem, templateSystem.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/template-system/", string.Empty));

            var tabControl = new StringBuilder();
            tabControl.AppendLine("The Tab control system allows you to define how a specific window reacts on the user clicking the TAB key to move between the fields.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_23", Translation.UseTabControl, tabControl.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/tab-control/", string.Empty));

            var toolbox = new StringBuilder();
            toolbox.AppendLine("The Toolbox is a series of smaller functionalities, which in themselves is too small to be a module.");
            toolbox.AppendLine();
            toolbox.AppendLine("Therefore, they have been collected in the Toolbox-module where each of these features can be turned on and off at will.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_6", Translation.UseToolbox, toolbox.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/toolbox/", string.Empty));

            var makeItemsReadOnly = new StringBuilder();
            makeItemsReadOnly.AppendLine("Make Items Read Only allows you to define items that are read only for any window in SAP Business One. ");
            makeItemsReadOnly.AppendLine();
            makeItemsReadOnly.AppendLine("Once activate, go to the window you wish to make items read only on, right click and choose you 'Make items read only'");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_54", Translation.UseMakeItemsReadOnly, makeItemsReadOnly.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/make-items-read-only/", string.Empty));
            
            var letterMerge = new StringBuilder();
            letterMerge.AppendLine("The Letter Merge functionality makes you able to merge the Business Partner Master Data into a Microsoft Word document.");
            letterMerge.AppendLine();
            letterMerge.AppendLine("This can be done for a single Business Partner, but it can also be done for multiple Business Partners in one go.");
            letterMerge.AppendLine();
            letterMerge.AppendLine("This module requires that Microsoft Word is installed and configured with .Net Programmability.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_11", Translation.UseLetterMerge, letterMerge.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/letter-merge/", string.Empty));

            var b1Search = new StringBuilder();
            b1Search.AppendLine("B1 Search is an addition to the already great search tool in SAP Business One (Normal search and Drag & Relate).");
            b1Search.AppendLine();
            b1Search.AppendLine("B1 Search covers the gap that is cross reference search between data types in a way similar as Google Index search or Windows Index Search.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_25", Translation.UseB1Search, b1Search.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/b1-search/", string.Empty));

            var exchangeRates = new StringBuilder();
            exchangeRates.AppendLine("Online exchange rates give you the option to set foreign exchange rates in SAP Business One.");
            exchangeRates.AppendLine();
            exchangeRates.AppendLine("NB: This is an online service that require an active internet connection. If you use proxy you need to set up the proxy details in the SAP Business One general settings");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_4", Translation.UseExchangeRates, exchangeRates.ToString(), 
                "http://service.vendor.example/education/b1-usability-package/e-learning/exchange-rates/", string.Empty));

            var pldExtensions = new StringBuilder();
            pldExtensions.AppendLine("Print Layout Designer Extensions allows you to import and export PLD Reports to and from XML.");
            pldExtensions.AppendLine();
            pldExtensions.AppendLine("This is very useful when transferring documents from one company to another or when translation reports into different languages.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_15", Translation.UsePldExtensions, pldExtensions.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/pld-extensions/", string.Empty));

            var accountBalance = new StringBuilder();
            accountBalance.AppendLine("Create account balance reports for customers/suppliers in PDF.");
            accountBalance.AppendLine();
            accountBalance.AppendLine("For a more advanced version please check out the B1 Print and Delivery version of the account balance that allows you to leverage Crystal Reports.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_7", Translation.UseAccountBalance, accountBalance.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/account-balance/", string.Empty));
            
            var recurringInvoice = new StringBuilder();
            recurringInvoice.AppendLine("Recurring Invoices allows you to make item based invoice templates for batch invoicing (via invoice wizard), on predefined days and months.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_9", Translation.UseRecurringInvoices, recurringInvoice.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/recurring-invoice/", string.Empty));
            
            var b1ValidationSystem = new StringBuilder();
            b1ValidationSystem.AppendLine("The B1 Validation System allows you to create new functionality for the SAP Business One using the B1 Validation Configuration to determine when the functionality should happen and the Universal Functions to say what kind of functionality should happen.");
            b1ValidationSystem.AppendLine();
            b1ValidationSystem.AppendLine("NB: The B1 Validation System is intended for super-users, consultants and developers and it requires in-dept knowledge in the structure of SAP Business One. ");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_21", Translation.UseB1ValidationSystem, b1ValidationSystem.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/b1-validation-system/", string.Empty));

            var masterDataManager = new StringBuilder();
            masterDataManager.AppendLine("With the master data manager you are able to perform administration and maintenance tasks on common master data in the current database as a batch.");
            masterDataManager.AppendLine();
            masterDataManager.AppendLine("This is done without the need for external tools like Data Transfer Workbench.");
            masterDataManager.AppendLine();
            masterDataManager.AppendLine("By default, only super-users have access to the tools but you can grant access to other users by going to the normal SAP Business One Authorizations.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_43", Translation.UseMasterDataManager, masterDataManager.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/master-data-manager/", string.Empty));

            var b1PrintAndDelivery = new StringBuilder();
            b1PrintAndDelivery.AppendLine("The B1 Print and Delivery Add-on are a replacement of SAP Business One’s print via the PLD and a powerful extension of SAP’s usage of Crystal reports.");
            b1PrintAndDelivery.AppendLine();
            b1PrintAndDelivery.AppendLine("B1 Print and Delivery allow you to create your documents in Crystal Report and let you show, print, save and email all your communication with your customers and vendors.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_32", Translation.UseB1PrintAndDelivery, b1PrintAndDelivery.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/", string.Empty));

            var b1DocumentManager = new StringBuilder();
            b1DocumentManager.AppendLine("B1 Document Manager is at tool for companies that need to keep better track of their attached files (e.g. in relation to ISO certifications) and enrich them with associations to SAP projects, profit centers, documents etc.");
            b1DocumentManager.AppendLine();
            b1DocumentManager.AppendLine("B1DM uses a highly configurable keyword system that allows you to create predefined and custom search-terms for your files that are structurally placed in Business Partner and Item folders.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_45", Translation.UseB1DocumentManager, b1DocumentManager.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-document-manager/e-learning/", string.Empty));
            
            var budget = new StringBuilder();
            budget.AppendLine("In SAP Business One you can make budgets on accounts.");
            budget.AppendLine();
            budget.AppendLine("With B1 Budget you can now also make budgets on Customers and Items and run Budget reports detailing Management and Sales.");
            budget.AppendLine();
            budget.AppendLine("This means that users can easily see which part of the business are on budget and which parts are not.");
            budget.AppendLine();
            budget.AppendLine("Customer budgets and Items budgets can be made on Customer/Item group level and/or directly at Customer/Item level.");
            configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_49", Translation.UseB1Budget, budget.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-budget/e-learning/", string.Empty));

	        var b1MailChimp = new StringBuilder();
	        b1MailChimp.AppendLine("B1 MailChimp seamlessly integrates SAP with MailChimp (A newsletter service) to give cleaner data and an easy way to add contact persons to MailChimp.");
	        b1MailChimp.AppendLine();
	        b1MailChimp.AppendLine("NB: Please note that in order to user this module you will need to have a Mail-chip account.");
	        b1MailChimp.AppendLine();
	        b1MailChimp.AppendLine("You can get more information about Mailchimp and create an account here: http://www.mailchimp.com/");
	        configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_115", Translation.UseB1MailChimp, b1MailChimp.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-mailchimp/e-learning/", string.Empty));

	        var b1TimeTask = new StringBuilder();
	        b1TimeTask.AppendLine("B1 Time is, quite simply, a Time Registering module. Users can create tasks and assign one or more employees to register time against these tasks. Based on the time registered, customers can then be invoiced in one run.");
	        configOverview.HelpButtonItems.Add(new HelpButtonItem("BOY_120", Translation.UseB1TimeTask, b1TimeTask.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-timetask/e-learning/", string.Empty));
			
            // Returns a single-entry list, so the config form is the only form this module itself
            // supplies help for.
            var helpButtons = new List<HelpButtonEntry>
                        {
                            configOverview
                        };


            return helpButtons;
        }


        /// <summary>
        /// The base call uses the calling module, while each sub-module is passed itself, so each
        /// sub-module registers its own forms.
        /// </summary>
        public override void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            base.RegisterModuleFormsAutomatically(callingModule);

            foreach(var submodule in SubModules)
            {
                submodule.Module.RegisterModuleFormsAutomatically(submodule.Module);
            }
        }

        #endregion

        #endregion

        #region Special methods

        /// <summary>
        /// Used by UpdateConfig before the sub-modules are readied again, so that the config
        /// submenu is rebuilt from scratch.
        /// </summary>
        private static void RemoveSubMenuMenuItems()
        {
            var submenu = Connection.SboApplication.Menus.Item("BOY_B1UP_CONFIG_SUB").SubMenus;

            // Always removes item 0 until the count reaches 0, which avoids index shifting while
            // removing.
            while (submenu.Count > 0)
            {
                var currentMenuItem = submenu.Item(0);
                submenu.RemoveEx(currentMenuItem.UID);
            }

            // After clearing the submenu, every sub-module removes its own menu items as well,
            // activated or not.
            foreach (var subModule in SubModules)
            {
                subModule.Module.RemoveMenuItems();
            }
        }

        #endregion

        /// <summary>
        /// Turns the config form's data source into a Configuration, saves it, and when the save
        /// succeeds rebuilds the sub-modules and the event filter. The configuration is returned
        /// even if the save fails.
        /// </summary>
        internal static Configuration UpdateConfig(B1Form eventForm, UpdateSource updateSource)
        {
            // The platform prefixes user table names with "@" and user field names with "U_",
            // which is how these names line up with the table and columns created in SetupTables
            // and SetupFields.
            var dataSource = eventForm.DBDatasources["@BOY_B1UP_CONFIG"];

            // Arguments are positional and must follow the Configuration constructor's order. Each
            // flag is true only for an exact "Y", so "N", an empty string or lowercase "y" all
            // give false.
            var configuration = new Configuration(
                                        dataSource.GetValueAsInteger("U_BOY_REF"),
                                        dataSource.GetValueAsString("U_BOY_ACCT") == "Y",
                                        dataSource.GetValueAsString("U_BOY_AAEM") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1SE") == "Y",
                                        dataSource.GetValueAsString("U_BOY_BVAL") == "Y",
                                        dataSource.GetValueAsString("U_BOY_BANK") == "Y",
                                        dataSource.GetValueAsString("U_BOY_UBA") == "Y",
                                        dataSource.GetValueAsString("U_BOY_DEF") == "Y",
                                        dataSource.GetValueAsString("U_BOY_VEK") == "Y",
                                        dataSource.GetValueAsString("U_BOY_FB") == "Y",
                                        dataSource.GetValueAsString("U_BOY_IPT") == "Y",
                                        dataSource.GetValueAsString("U_BOY_KRAK") == "Y",
                                        dataSource.GetValueAsString("U_BOY_LETT") == "Y",
                                        dataSource.GetValueAsString("U_BOY_MAN") == "Y",
                                        dataSource.GetValueAsString("U_BOY_PLIE") == "Y",
                                        dataSource.GetValueAsString("U_BOY_QC") == "Y",
                                        dataSource.GetValueAsString("U_BOY_ABON") == "Y",
                                        dataSource.GetValueAsString("U_BOY_TABCTRL") == "Y",
                                        dataSource.GetValueAsString("U_BOY_TEMP") == "Y",
                                        dataSource.GetValueAsString("U_BOY_TOOL") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1PRINT") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1DM") == "Y",
                                        dataSource.GetValueAsString("U_BOY_MDM") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1BUDGET") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1UPVER"),
                                        dataSource.GetValueAsString("U_BOY_WHBR") == "Y",
                                        dataSource.GetValueAsString("U_BOY_ADVDEV") == "Y",
                                        dataSource.GetValueAsString("U_BOY_READONLY") == "Y",
                                        dataSource.GetValueAsString("U_BOY_AUU"),
                                        (UserSetting) dataSource.GetValueAsInteger("U_BOY_AUUS"),
                                        dataSource.GetValueAsString("U_BOY_B1CHIMP") == "Y",
                                        dataSource.GetValueAsString("U_BOY_B1TT") == "Y");

            // The warning is shown before saving, so the user sees it while the update and rebuild
            // run.
            Notification.StatusbarWarning(Translation.UpdatingConfigurationPleaseWait, BoMessageTime.bmt_Medium);

            // All of the rebuild below runs only when the configuration was saved. On failure the
            // form's values are still returned, but nothing is reapplied.
            if (ConfigurationController.UpdateConfiguration(configuration))
            {
                Addon.FreezeMainMenu();

                try
                {
                    // The order matters: old submenu items are cleared, the data check file is
                    // removed so that readiness is checked again, the sub-modules are readied with
                    // the caller's source, and then they are validated against the license.
                    RemoveSubMenuMenuItems();

                    DataCheckFileController.RemoveDataCheckFile(Addon.AddonData);
                    SubModuleController.ReadySubModules(Addon.AddonData, SubModules, updateSource);
                    SubModuleController.ValidateSubModulesAgainstLicense(SubModules);
                }
                finally
                {
                    // The main menu is unfrozen in finally, so it is released even when rebuilding
                    // the sub-modules throws.
                    Addon.UnfreezeMainMenuAndUpdate();
                }

                // The filter is recomputed after the sub-modules change, since the merged filter
                // depends on which sub-modules are activated.
                Addon.SetupEventFilter();

                LogChangesMadeToConfiguration(configuration);
            }
            else
            {
                Notification.StatusbarError(string.Format(Translation.ErrorDuringUpdateOfConfiguration,
                                    "BOY_B1UP_CONFIG", "Setup"));
            }

            return configuration;
        }

        /// <summary>
        /// Writes an information log entry naming the current user, with each sub-module flag and
        /// the refresh interval on its own line. The version, wizard, advanced-development and
        /// update-user values are not included.
        /// </summary>
        private static void LogChangesMadeToConfiguration(Configuration configuration)
        {
            Log.DefaultLog.WriteEntry("B1UP Main Configuration was updated by: " + UserInformation.CurrentUser.Username + Environment.NewLine +
                                           "[Default Data: " + configuration.UseDefaultData + "] " + Environment.NewLine +
                                           "[Function Buttons: " + configuration.UseFunctionButtons + "] " + Environment.NewLine +
                                           "[Item Placement Tool: " + configuration.UseItemPlacementTool + "] " + Environment.NewLine +
                                           "[Mandatory Fields: " + configuration.UseMandatoryFields + "] " + Environment.NewLine +
                                           "[Toolbox: " + configuration.UseToolbox + "] " + Environment.NewLine +
                                           "[Exchange Rates: " + configuration.UseExchangeRates + "] " + Environment.NewLine +
                                           "[Account Balance: " + configuration.UseAccountBalance + "] " + Environment.NewLine +
                                           "[Recurring Invoice: " + configuration.UseRecurringInvoice + "] " + Environment.NewLine +
                                           "[Bank In: " + configuration.UseBankIn + "] " + Environment.NewLine +
                                           "[Bank Out: " + configuration.UseBankOut + "] " + Environment.NewLine +
                                           "[Lettermerge: " + configuration.UseLettermerge + "] " + Environment.NewLine +
                                           "[Template System: " + configuration.UseTemplateSystem + "] " + Environment.NewLine +
                                           "[PLD Extensions: " + configuration.UsePldExtensions + "] " + Environment.NewLine +
                                           "[Quick Create: " + configuration.UseQuickCreate + "] " + Environment.NewLine +
                                           "[Krak Integration: " + configuration.UseKrakIntegration + "] " + Environment.NewLine +
                                           "[B1 Validation System: " + configuration.UseB1ValidationSystem + "] " + Environment.NewLine +
                                           "[Tab Control: " + configuration.UseTabControl + "] " + Environment.NewLine +
                                           "[Add and Edit Menus: " + configuration.UseAddAndEditMenus + "] " + Environment.NewLine +
                                           "[B1 Search: " + configuration.UseB1Search + "] " +  Environment.NewLine +
                                           "[B1 ReadOnly: " + configuration.UseMakeItemsReadOnly + "] " + Environment.NewLine +
                                           "[B1 Master Data Manager: " + configuration.UseMasterDataManager + "] " + Environment.NewLine +
                                           "[B1 Print and Delivery: " + configuration.UseB1PrintAndDelivery + "] " + Environment.NewLine +
                                           "[B1 Document Manager: " + configuration.UseB1DocumentManager + "] " + Environment.NewLine +
                                           "[B1 Budget: " + configuration.UseB1Budget + "] " + Environment.NewLine +
										    "[B1 MailChimp: " + configuration.UseB1MailChimp + "] " + Environment.NewLine +
											  "[B1 Time Task: " + configuration.UseB1TimeTask + "] " + Environment.NewLine +
                                           "[RefreshInterval: " + configuration.RefreshInterval + "] ", LogEntryType.Information);
        }

    }
}
