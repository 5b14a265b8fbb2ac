/*
 * Holds the string constants shared across the module: menu ids, user table uids with their field
 * names, and UDO codes. The nested structs carry no data and only group constants, so a reference
 * reads like TableNames.Configuration.Fields.FormType. Field constants omit the "U_" prefix that
 * the database columns carry, which is why Module's UDO search fields spell out "U_BOY_FTEX" and
 * "U_BOY_DCR" by hand.
 */
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SBO.QuariFen.Control;

namespace FunctionButtons
{
    /// <summary>
    /// MenuItems.Configuration is the id that Module.SetupMenuItems registers.
    /// </summary>
    public struct MenuItems
    {
        public const string Configuration = "BOY_BUTTONS_CONFIG";
        public const string AddButtons = "BOY_BUTTONS_ADD";
        public const string ExportAll = "BOY_BUTTONS_EXALL";
    }
    public struct TableNames
    {
        /// <summary>
        /// This is the header table of the configuration UDO. Its Category constant has the same
        /// value as ConfigurationLine's, which works because the two belong to different tables.
        /// </summary>
        public struct Configuration
        {
            public const string Uid = "BOY_BUTTONS_EX";
            public struct Fields
            {
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string Active = "BOY_ISAC";
                public const string FormWidth = "BOY_WDT";
                public const string FormHeight = "BOY_HGT";
                public const string ButtonWidth = "BOY_BWDT";
                public const string Description = "BOY_DCR";
                public const string Category = "BOY_CATEGORY";
            }
        }
        public struct ConfigurationLine
        {
            public const string Uid = "BOY_BUTTONSL";
            public struct Fields
            {
                public const string Caption = "BOY_K";
                public const string Find = "BOY_KS";
                public const string Add = "BOY_KT";
                public const string Ok = "BOY_KO";
                public const string Function = "BOY_KF";
                public const string FormattedSearchTarget = "BOY_KG";
                public const string FormattedSearchTargetColumn = "BOY_KC";
                public const string FormattedSearchTargetIdentifier = "BOY_KI";
                public const string Arguments = "BOY_KM";
                public const string UniversalFunction = "BOY_KU";
                /// <summary>
                /// Unlike the other line fields, this name has no BOY_ prefix.
                /// </summary>
                public const string ButtonUid = "KUID";
                public const string MultiButton = "BOY_MB";
                public const string Category = "BOY_CATEGORY";
            }
        }

        /// <summary>
        /// Field values are unique only within their own table. DataLauncher's Data shares
        /// "BOY_DATA" with DataLauncherAllocatedFunctions, and DataLauncher's FormType shares
        /// "BOY_TYPE" with MultiButtonConfigurationLine's Function.
        /// </summary>
        public struct DataLauncher
        {
            public const string Uid = "BOY_BUTTONS_DL";
            public struct Fields
            {
                public const string FormType = "BOY_TYPE";
                public const string Key = "BOY_KEY";
                public const string Description = "BOY_DESC";
                public const string Data = "BOY_DATA";
                public const string Sort = "BOY_SORT";
            }
        }

        public struct DataLauncherAllocatedFunctions
        {
            public const string Uid = "BOY_BUTTONS_DLAF";
            public struct Fields
            {
                public const string Function = "BOY_FUNK";
                public const string Data = "BOY_DATA";
            }
        }

        public struct DataLauncherFunctions
        {

            public const string Uid = "BOY_BUTTONS_DLF";
            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string File = "BOY_FILE";
                public const string Args = "BOY_ARG";
            }
        }
        /// <summary>
        /// Its uid equals Udo.MultiButtonConfiguration, and Module uses the same string as the
        /// multi-button form type in the event filter. No header fields are defined here.
        /// </summary>
        public struct MultiButtonConfiguration
        {

            public const string Uid = "BOY_99_MBC";
        }
        public struct MultiButtonConfigurationLine
        {

            public const string Uid = "BOY_99_MBCL";
            public struct Fields
            {
                public const string Caption = "BOY_CAP";
                public const string Function = "BOY_TYPE";
                public const string UniversalFunction = "BOY_UF";
            }
        }

        /// <summary>
        /// Describes table "BOY_BUTTONS", which is separate from Configuration's "BOY_BUTTONS_EX".
        /// Its field names match Configuration's except that Category is missing and Prefix is
        /// present, and the obsolete marks make the compiler warn on new references.
        /// </summary>
        [System.Obsolete("Use Configuration instead")]
        public struct OldConfiguration
        {
            public const string Uid = "BOY_BUTTONS";
            public struct Fields
            {
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string Active = "BOY_ISAC";
                public const string FormWidth = "BOY_WDT";
                public const string FormHeight = "BOY_HGT";
                public const string ButtonWidth = "BOY_BWDT";
                public const string Description = "BOY_DCR";

                [System.Obsolete ("Do not use anymore")]
                public const string Prefix = "BOY_K";
            }
        }
    }
    /// <summary>
    /// ConfigurationEx is the code that SetupUDO registers; the obsolete Configuration code is not
    /// registered there.
    /// </summary>
    public struct Udo
    {
        [System.Obsolete("Use ex version")]
        public const string Configuration = "BOY_BUTTON_UDO";
        public const string ConfigurationEx = "BOY_BUTTON_UDO_EX";
        public const string MultiButtonConfiguration = "BOY_99_MBC";
    }
}
