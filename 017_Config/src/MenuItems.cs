/*
 * Groups fixed string identifiers in one struct so callers reach them as MenuItems.Name. The
 * struct holds no instance data. Because each value is const, it is copied into calling code at
 * compile time, so callers in other assemblies see a changed value only once they are rebuilt.
 */
namespace Config
{
    public struct MenuItems
    {
        /// <summary>
        /// Same text as Tables.Config.Uid.
        /// </summary>
        public const string Config = "BOY_B1UP_CONFIG";
        public const string B1ProductivityPackageConfig = "BOY_B1UP_PCONFIG";
        public const string ConfigSub = "BOY_B1UP_CONFIG_SUB";
        public const string HelpCenter = "BOY_B1UP_HELP_AND_TROUB";
        public const string ConfigHelp = "BOY_B1UP_HELP";
        public const string ConfigurationWizard = "BOY_B1UP_CONFIG_WIZARD";

        //Lite
        public const string LiteHeader = "BOY_B1UP_LITE_HEADER";
        public const string LiteBuyMoreUsers = "BOY_B1UP_LITE_USERS";
        public const string LiteBuySupportHours = "BOY_B1UP_LITE_HOURS";
        public const string LiteGoToSupportForum = "BOY_B1UP_LITE_FORUM";
        public const string LiteSuggestAfeature = "BOY_B1UP_LITE_SUGGEST";

        //V5
        public const string MassImport = "BOY_B1UP_MIMPORT";
    }
}
