
/*
 * Central string constants for the validation add-on: menu item UIDs, the UDO code, and the table
 * and field names of the configuration header and its lines. The nested structs carry no instance
 * data and act only as namespaces, so callers write paths such as
 * Tables.Configuration.Fields.Name. MenuItems.Configuration, Udo.Configuration and
 * Tables.Configuration.Uid all hold the same string, so the menu entry, the object and its table
 * share one identifier. Changing one of them alone would break that match.
 */
namespace ValidationSystem
{
    /// <summary>
    /// Each value is a menu UID, and apart from Configuration, which matches the UDO code, every
    /// entry has its own string. Several entries come in pairs, such as WhenThisItemIsPressed and
    /// WhenThisItemIsPressedBeforeSap, whose UIDs differ only by a suffix.
    /// </summary>
    public struct MenuItems
    {
        public const string Configuration = "BOY_40_CONFIG";
        public const string ExportAll = "BOY_40_EXALL";
        public const string CreateNewTab = "BOY_40_ADD_NEW_TAB";
        public const string RemoveTab = "BOY_40_REMOVE_TAB";
        public const string EditTab = "BOY_40_EDIT_TAB";
        public const string AddNewB1Validation = "BOY_40_ADD_NEW_VAL";
        public const string EditB1Validations = "BOY_40_EDIT_VAL";
        public const string WhenThisItemSelectsANewValue = "BOY_40_WTISANV";
        public const string WhenThisItemSelectsANewValueBeforeSap = "BOY_40_WTISANVB";
        public const string WhenThisItemIsPressed = "BOY_40_WTIIP";
        public const string WhenThisItemIsPressedBeforeSap = "BOY_40_WTIIPBS";
        public const string WhenThisItemIsValidated = "BOY_40_WTIIV";
        public const string WhenThisWindowOpens = "BOY_40_WTWO";
        public const string WhenThisWindowIsAboutToClose = "BOY_40_WTWC";
        public const string WhenThisWindowIsClosed = "BOY_40_WTWC2";
        public const string WhenThisWindowAddsData = "BOY_40_WTWAD";
        public const string WhenThisWindowUpdateData = "BOY_40_WTWUD";
        public const string WhenThisWindowDeleteData = "BOY_40_WTWDD";
        public const string WhenDataIsLoadedIntoThisWindow = "BOY_40_WDILITW";
        public const string WhenAMenuItemIsPressedFromThisWindow = "BOY_40_WAMIIPFTW";
        public const string WhenThisItemsLinkedButtonIsPressed = "BOY_40_WTILBIP";
        public const string WhenThisItemsPickerIsPressed = "BOY_40_WTIPIS";
        public const string OtherEvent = "BOY_40_OE";
        public const string OpenDotNetCodeForm = "BOY_40_DOTNETCODE";
    }

    public struct Udo
    {
        public const string Configuration = "BOY_40_CONFIG";
    }

    public struct Tables
    {
        public struct Configuration
        {
            public const string Uid = "BOY_40_CONFIG";
            /// <summary>
            /// Field names of the header table, split by blank lines into three groups: trigger
            /// filters (form, event, item, mode and key), condition parts (type, simple comparison
            /// pieces and SQL), and descriptive and user-scoping fields.
            /// </summary>
            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string Active = "BOY_AKT";

                /// <summary>
                /// Together with MenuUid and BubbleEvent below, these names line up with the
                /// properties of ValidationConfigTrigger.
                /// </summary>
                public const string FormType = "BOY_FORM";
                public const string EventType = "BOY_EVT";
                public const string BeforeAction = "BOY_BEA";
                public const string ActionSuccess = "BOY_ACS";
                public const string ItemChanged = "BOY_ITC";
                public const string InnerEvent = "BOY_INE";
                public const string ItemUid = "BOY_ITM";
                public const string ColumnUid = "BOY_COL";
                public const string RowIndex = "BOY_ROW";
                public const string FormMode = "BOY_MODE";
                public const string CharPressed = "BOY_CHP";
                public const string CharPressedModifier = "BOY_MODI";

                public const string ConditionType = "BOY_TYPE";
                public const string ConditionNonUniversalFunction = "BOY_NUP";
                public const string ConditionSimpleItemUid = "BOY_SITM";
                public const string ConditionSimpleColumnUid = "BOY_SCOL";
                public const string ConditionSimpleComparer = "BOY_SCOM";
                public const string ConditionSimpleValue = "BOY_SVAL";
                public const string ConditionSimpleValueType = "BOY_STYP";
                public const string ConditionSimpleUniversalFunction = "BOY_SUF";
                public const string ConditionAdvancedSql = "BOY_ASQL";

                public const string Comments = "BOY_COMM";
                public const string Category = "BOY_CATE";
                public const string Sort = "BOY_SORT";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string MenuUid = "BOY_MENU";
                public const string BubbleEvent = "BOY_BBE";
            }
        }
        /// <summary>
        /// Second table with its own UID and two fields that pair a condition result with a
        /// universal function.
        /// </summary>
        public struct ConfigurationLines
        {
            public const string Uid = "BOY_40_CONFIGLINES";
            public struct Fields
            {
                public const string ConditionResult = "BOY_RES";
                public const string UniversalFunction = "BOY_UF";
            }
        }
    }
}
