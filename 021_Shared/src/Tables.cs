/*
 * Names of the user tables and their fields, grouped per table so that code writes
 * Tables.Table.Fields.Name. The field constants carry no U_ prefix:
 * DotNetCodeImportExportController adds it when it addresses columns on the form's data source or
 * on the user object.
 */
namespace Shared
{
    public struct Tables
    {
        /// <summary>
        /// User part
        /// </summary>
        public struct Users
        {
            public struct Fields
            {
                public const string RightClickStyle = "BOY_B1UP_RCS";
            }
        }

        /// <summary>
        /// DotNetCode
        /// </summary>
        public struct DotNetCode
        {
            /// <summary>
            /// Same string as Udo.DotNetCode, so the table and the user-defined object share one
            /// name, and "@" plus it gives the form's data source name.
            /// </summary>
            public const string Uid = "BOY_B1UP_DOTNETCODE";
            public struct Fields
            {
                /// <summary>
                /// Holds the code to run, not the record key; the key lives in the standard Code
                /// column.
                /// </summary>
                public const string Code = "BOY_DOTDYCO";
                public const string Language = "BOY_DOTDYCOL";
                public const string References = "BOY_DOTDYCOR";
                public const string Usings = "BOY_DOTDYCOU";
            }
        }

        /// <summary>
        /// Configuration categories
        /// </summary>
        public struct ConfigurationCategories
        {
            public const string Uid = "BOY_B1UP_CATE";

            public struct Fields
            {
                public const string Description = "BOY_DESCRIPTION";
            }
        }
        /// <summary>
        /// Ten line-table Uids that follow one pattern with suffixes L01 to L10 under the
        /// configuration categories table name.
        /// </summary>
        public struct ConfigurationCategoriesLines01
        {
            public const string Uid = "BOY_B1UP_CATE_L01";
        }
        public struct ConfigurationCategoriesLines02
        {
            public const string Uid = "BOY_B1UP_CATE_L02";
        }
        public struct ConfigurationCategoriesLines03
        {
            public const string Uid = "BOY_B1UP_CATE_L03";
        }
        public struct ConfigurationCategoriesLines04
        {
            public const string Uid = "BOY_B1UP_CATE_L04";
        }
        public struct ConfigurationCategoriesLines05
        {
            public const string Uid = "BOY_B1UP_CATE_L05";
        }
        public struct ConfigurationCategoriesLines06
        {
            public const string Uid = "BOY_B1UP_CATE_L06";
        }
        public struct ConfigurationCategoriesLines07
        {
            public const string Uid = "BOY_B1UP_CATE_L07";
        }
        public struct ConfigurationCategoriesLines08
        {
            public const string Uid = "BOY_B1UP_CATE_L08";
        }
        public struct ConfigurationCategoriesLines09
        {
            public const string Uid = "BOY_B1UP_CATE_L09";
        }
        public struct ConfigurationCategoriesLines10
        {
            public const string Uid = "BOY_B1UP_CATE_L10";
        }

        /// <summary>
        /// User groups
        /// </summary>
        public struct UserGroup
        {
            /// <summary>
            /// Same string as Udo.UserGroup; UserGroupLine holds the user codes that belong to a
            /// group.
            /// </summary>
            public const string Uid = "BOY_B1UP_USERGROUP";
        }
        public struct UserGroupLine
        {
            public const string Uid = "BOY_B1UP_USERGROUPL";
            public struct Fields
            {
                public const string UserCode = "BOY_USER";
            }
        }

    }
}
