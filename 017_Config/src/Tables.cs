/*
 * Nests structs that hold only string constants, so an identifier is reached by its path, as in
 * Tables.Config.Fields.UseToolbox. Each inner struct pairs a Uid with a Fields struct that lists
 * the field names under it. The structs carry no instance data and serve only as naming scopes.
 * Because the values are const, callers compile them in, so other assemblies pick up a changed
 * value only after they are rebuilt.
 */
namespace Config
{
    public struct Tables
    {
        public struct Config
        {
            /// <summary>
            /// Holds the same text as MenuItems.Config, but the two are separate constants, so
            /// changing one leaves the other as it was.
            /// </summary>
            public const string Uid = "BOY_B1UP_CONFIG";

            public struct Fields
            {
                public const string UseFunctionButtons = "BOY_FB";
                public const string UseMandatoryFields = "BOY_MAN";
                public const string UseItemPlacementTool = "BOY_IPT";
                public const string UseExchangeRates = "BOY_VEK";
                public const string UseDefaultData = "BOY_DEF";
                public const string UseToolbox = "BOY_TOOL";
                public const string UseAccountBalance = "BOY_ACCT";
                public const string UseRecurringInvoice = "BOY_ABON";
                public const string UseBankIn = "BOY_BANK";
                public const string UseLetterMerge = "BOY_LETT";
                public const string UseTemplateSystem = "BOY_TEMP";
                public const string UsePldExtensions = "BOY_PLIE";
                public const string UseQuickCreate = "BOY_QC";
                public const string UseKrakIntegration = "BOY_KRAK";
                public const string RefreshInterval = "BOY_REF";
                public const string UseBankOut = "BOY_UBA";
                public const string UseValidationSystem = "BOY_BVAL";
                public const string UseTabControl = "BOY_TABCTRL";
                public const string UseAddAndEditMenus = "BOY_AAEM";
                public const string UseB1Search = "BOY_B1SE";
                /// <summary>
                /// Config.Fields.Version and AutomaticUpdateExclude.Fields.Version hold different
                /// strings, so code must name the full path to get the intended Version.
                /// </summary>
                public const string Version = "BOY_B1UPVER";
                public const string WizardHaveBeenRun = "BOY_WHBR";
                public const string UseB1Print = "BOY_B1PRINT";
                public const string UseMasterDataManager = "BOY_MDM";
                public const string UseB1DocumentManager = "BOY_B1DM";
                public const string UseB1Budget = "BOY_B1BUDGET";
                public const string UseMakeItemsReadOnly = "BOY_READONLY";
                public const string UseAdvancedDevelopment = "BOY_ADVDEV";
                /// <summary>
                /// AutomaticUpdateUsers and AutomaticUpdateUserSettings differ only by a trailing S
                /// in their values, so a one-letter slip silently points at the other field.
                /// </summary>
                public const string AutomaticUpdateUsers = "BOY_AUU";
                public const string AutomaticUpdateUserSettings = "BOY_AUUS";
                public const string UseB1MailChimp = "BOY_B1CHIMP";
                public const string UseB1TimeTask = "BOY_B1TT";
            }
        }

        public struct AutomaticUpdateExclude
        {
            public const string Uid = "BOY_B1UP_AUE";

            public struct Fields
            {
                public const string Username = "BOY_USERNAME";
                public const string Version = "BOY_VERSION";
            }
        }

        public struct Plugins
        {
            public const string Uid = "BOY_PLUGINS";

            public struct Fields
            {
                /// <summary>
                /// Plugins uses the same layout as Config, so each field here is reached as
                /// Tables.Plugins.Fields.Name.
                /// </summary>
                public const string PluginIdentifier = "BOY_PID";
                public const string Users = "BOY_USER";
                public const string UserSettings = "BOY_USERSET";
            }
        }
    }
}
