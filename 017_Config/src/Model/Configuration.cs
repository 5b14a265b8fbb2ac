/*
 * Holds the add-on's main settings as an unchanging value: the constructor fills every property
 * once, and each property has only a private setter. GetVersionObject turns the stored version
 * text into a comparable Version, and HasActiveModules tells whether any module flag is on.
 */
using System;
using Shared.Model;

namespace Config.Model
{
    /// <summary>
    /// The main configuration: the Setup record of @BOY_B1UP_CONFIG, one flag per module plus the
    /// general settings.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// All 32 values are positional and 28 of them are bool. Two swapped bool arguments at a
        /// call site compile without error and switch on the wrong modules, so callers must follow
        /// this exact order.
        /// </summary>
        public Configuration(int refreshInterval, bool useAccountBalance, bool useAddAndEditMenus, bool useB1Search,
            bool useB1ValidationSystem, bool useBankIn, bool useBankOut, bool useDefaultData, bool useExchangeRates,
            bool useFunctionButtons, bool useItemPlacementTool, bool useKrakIntegration, bool useLettermerge,
            bool useMandatoryFields, bool usePldExtensions, bool useQuickCreate, bool useRecurringInvoice,
            bool useTabControl, bool useTemplateSystem, bool useToolbox, bool useB1PrintAndDelivery,
            bool useB1DocumentManager, bool useMasterDataManager, bool useB1Budget, string version,
            bool wizardHaveBeenRun, bool useAdvancedDevelopment, bool useMakeItemsReadOnly,
            string automaticUpdateUsers, UserSetting automaticUpdateUserSettings, bool useB1MailChimp, bool useB1TimeTask)
        {
            RefreshInterval = refreshInterval;
            UseAccountBalance = useAccountBalance;
            UseAddAndEditMenus = useAddAndEditMenus;
            UseB1Search = useB1Search;
            UseB1ValidationSystem = useB1ValidationSystem;
            UseBankIn = useBankIn;
            UseBankOut = useBankOut;
            UseDefaultData = useDefaultData;
            UseExchangeRates = useExchangeRates;
            UseFunctionButtons = useFunctionButtons;
            UseItemPlacementTool = useItemPlacementTool;
            UseKrakIntegration = useKrakIntegration;
            UseLettermerge = useLettermerge;
            UseMandatoryFields = useMandatoryFields;
            UsePldExtensions = usePldExtensions;
            UseQuickCreate = useQuickCreate;
            UseRecurringInvoice = useRecurringInvoice;
            UseTabControl = useTabControl;
            UseTemplateSystem = useTemplateSystem;
            UseToolbox = useToolbox;
            UseB1PrintAndDelivery = useB1PrintAndDelivery;
            UseB1DocumentManager = useB1DocumentManager;
            UseMasterDataManager = useMasterDataManager;
            UseB1Budget = useB1Budget;
            // The version is kept as raw text and parsed only when GetVersionObject is called, so
            // a bad value fails there and not here.
            Version = version;
            WizardHaveBeenRun = wizardHaveBeenRun;
            UseAdvancedDevelopment = useAdvancedDevelopment;
            UseMakeItemsReadOnly = useMakeItemsReadOnly;
            // Both automatic update values are taken as given, null included, with no parsing or
            // check.
            AutomaticUpdateUsers = automaticUpdateUsers;
            AutomaticUpdateUserSettings = automaticUpdateUserSettings;
            UseB1MailChimp = useB1MailChimp;
            // The last two module flags come after the automatic update values, not with the other
            // modules, and callers must place them there.
            UseB1TimeTask = useB1TimeTask;
        }

        public int RefreshInterval { get; private set; }
        public bool UseAccountBalance { get; private set; }
        public bool UseAddAndEditMenus { get; private set; }
        public bool UseB1Search { get; private set; }
        public bool UseB1ValidationSystem { get; private set; }
        public bool UseBankIn { get; private set; }
        public bool UseBankOut { get; private set; }
        public bool UseDefaultData { get; private set; }
        public bool UseExchangeRates { get; private set; }
        public bool UseFunctionButtons { get; private set; }
        public bool UseItemPlacementTool { get; private set; }
        public bool UseKrakIntegration { get; private set; }
        public bool UseLettermerge { get; private set; }
        public bool UseMandatoryFields { get; private set; }
        public bool UsePldExtensions { get; private set; }
        public bool UseQuickCreate { get; private set; }
        public bool UseRecurringInvoice { get; private set; }
        public bool UseTabControl { get; private set; }
        public bool UseTemplateSystem { get; private set; }
        public bool UseToolbox { get; private set; }
        public bool UseB1PrintAndDelivery { get; private set; }
        public bool UseB1DocumentManager { get; private set; }
        public bool UseMasterDataManager { get; private set; }
        public bool UseB1Budget { get; private set; }
        public string Version { get; private set; }
        public bool WizardHaveBeenRun { get; private set; }
        public bool UseAdvancedDevelopment { get; private set; }
        public bool UseMakeItemsReadOnly { get; private set; }
        public string AutomaticUpdateUsers { get; private set; }
        public UserSetting AutomaticUpdateUserSettings { get; private set; }
        public bool UseB1MailChimp { get; private set; }
        public bool UseB1TimeTask { get; private set; }

        /// <summary>
        /// The stored add-on version (U_BOY_B1UPVER) as a Version.
        /// </summary>
        public Version GetVersionObject()
        {
            // Throws when Version is null, empty or not a dotted number of two to four parts. For
            // example "1.4.2" gives major 1, minor 4 and build 2, while "1" throws.
            return new Version(Version);
        }

        /// <summary>
        /// True when at least one module is switched on.
        /// </summary>
        public bool HasActiveModules()
        {
            // Covers the 26 Use flags other than UseAdvancedDevelopment. RefreshInterval, Version,
            // WizardHaveBeenRun and the automatic update settings don't count either, so a
            // configuration with only UseAdvancedDevelopment on returns false. A module flag added
            // to the class counts only once it is added here too.
            return UseAccountBalance || UseAddAndEditMenus || UseB1Search || UseB1ValidationSystem || UseBankIn ||
                   UseBankOut || UseDefaultData || UseExchangeRates || UseFunctionButtons || UseItemPlacementTool ||
                   UseKrakIntegration || UseLettermerge || UseMandatoryFields || UsePldExtensions || UseQuickCreate ||
                   UseRecurringInvoice || UseTabControl || UseTemplateSystem || UseToolbox || UseB1PrintAndDelivery ||
                   UseB1DocumentManager || UseMasterDataManager || UseB1Budget || UseMakeItemsReadOnly ||
                   UseB1MailChimp || UseB1TimeTask;
        }
    }
}
