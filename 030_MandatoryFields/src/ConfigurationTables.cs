/*
 * Holds the names of the two user tables behind the mandatory-field rules, a header table and a
 * lines table, with their column names, and the name of the object registered over them. The
 * nested structs only group constants. Queries prefix each column name with "U_" and wrap each
 * table name as [@name].
 */
using MandatoryFields.Model;
using Shared.Model;

namespace MandatoryFields
{
    public struct Tables
    {
        public struct ManHeader
        {
            public const string Uid = "BOY_MANDATORY";

            public struct Fields
            {
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATE";
                public const string CheckAdd = "BOY_ADD";
                public const string CheckUpdate = "BOY_UPD";
                public const string WarningOnly = "BOY_WAR";
                public const string AddUpdateItemUid = "BOY_AUID";
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string Active = "BOY_ISAC";
                public const string MarkWithColor = "BOY_COL";
            }
        }

        public struct ManLines
        {
            public const string Uid = "BOY_MANDATORY_LINES";

            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                /// <summary>
                /// Same string as the header's MarkWithColor; the two are columns of different
                /// tables, so they do not clash.
                /// </summary>
                public const string ColumnUid = "BOY_COL";
                public const string Description = "BOY_DESC";
                public const string EmptyValue = "BOY_EMPT";
                public const string IgnoreLastRow = "BOY_ILR";
                public const string Category = "BOY_CATE";
            }
        }
    }

    public struct Udo
    {
        /// <summary>
        /// Same value as ManHeader.Uid.
        /// </summary>
        public const string MandatoryFields = "BOY_MANDATORY";
    }
}
