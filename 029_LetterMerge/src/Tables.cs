/*
 * Nested constant structs that name the user tables and their fields. Each Uid is passed to
 * B1UserTable and used in SQL as [@Uid]. Each field name is used with a "U_" prefix, as the
 * controllers do when reading and writing columns. AddDefaultTemplate also spells the
 * BusinessPartnerSelection columns out as literals, so renaming a constant here means changing
 * those strings too.
 */
namespace LetterMerge
{
    public struct Tables
    {
        public struct ActivityDefault
        {
            /// <summary>
            /// This table holds a single row keyed "Setup".
            /// </summary>
            public const string Uid = "BOY_20_BFCFGD";

            public struct Fields
            {
                public const string Activity = "BOY_A";
                public const string AttachMergeFile = "BOY_AMF";
                public const string AttachMergeFileType = "BOY_AMFT";
                public const string Closed = "BOY_CLO";
                public const string Inactive = "BOY_IN";
                public const string Personal = "BOY_PER";
                public const string Reminder = "BOY_REM";
                /// <summary>
                /// Stored as a double; a newly created settings row gets 15.
                /// </summary>
                public const string ReminderPeriod = "BOY_REMP";
                public const string ReminderType = "BOY_REMT";
                public const string SaveAsActivity = "BOY_SAA";
            }
        }

        public struct BusinessPartnerSelection
        {
            public const string Uid = "BOY_20_SKA";

            public struct Fields
            {
                /// <summary>
                /// The select list, the row mapping and the add/update code in
                /// BusinessPartnerSelectionController all reference each of these fields.
                /// </summary>
                public const string AndOr = "BOY_20_OGEL";
                public const string BusinessPartnerGroup = "BOY_20_GRUP";
                public const string BusinessPartnerType = "BOY_20_FPTY";
                public const string Country = "BOY_20_LAND";
                public const string IgnoreProperties = "BOY_20_IGPR";
                public const string Project = "BOY_20_PROJ";
                public const string Properties = "BOY_20_EGEN";
                public const string SalesEmployee = "BOY_20_SAMB";
                public const string SimpleAdvanced = "BOY_20_OPBT";
                public const string SqlBox = "BOY_20_SQLB";
                public const string TemplateSql = "BOY_20_SKSQ";
            }
        }

        public struct ConfigurationFile
        {
            public const string Uid = "BOY_20_BFCFG";

            public struct Fields
            {
                public const string Default = "BOY_DEFA";
                public const string Description = "BOY_DESC";
                public const string Path = "BOY_PATH";
            }
        }

        public struct MergeTable
        {
            public const string Uid = "BOY_20_BFMT";

            public struct Fields
            {
                public const string ReplacementMethod = "BOY_TMET";
                public const string BpValue = "BOY_BPVA";
                public const string DocumentValue = "BOY_DOCV";
                public const string PostBpValue = "BOY_POSV";
                public const string PreBpValue = "BOY_PREV";
            }
        }
    }
}
