/*
 * Names the user-defined table that holds read-only rules and its fields; Config's mappings and
 * Module's setup both use these constants.
 */
namespace ReadOnly
{
    public struct Tables
    {
        public struct ReadOnly
        {
            public const string Uid = "BOY_A2_READONLY";

            /// <summary>
            /// Bare field names, which Config prefixes with "U_" when mapping.
            /// </summary>
            public struct Fields
            {
                public const string ItemUid = "BOY_ITEMUID";
                public const string FormType = "BOY_FORMTYPE";
                public const string Add = "BOY_ADD";
                public const string Ok = "BOY_OK";
                public const string Find = "BOY_FIND";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string Category = "BOY_CATE";
            }
        }
    }
}
