/*
 * Item identifiers for the user selection form: its form type, the Users grid, the Users data
 * table with its four column names, five user data sources and two buttons. They are grouped by
 * item kind, so each one is written as FrmSelectUsers.Kind.Name.
 */
using System;
using System.Windows.Forms;
using SBO.UI.FormItems;

namespace Shared
{
    public struct FrmSelectUsers
    {
        public const string FormType = "BOY_SBO_SELECTUSERS";
        /// <summary>
        /// The Users data table Uid and the column names that the table's rows are read and written
        /// by.
        /// </summary>
        public struct DataTable
        {
            public struct Users
            {
                public const string Uid = "BOY_3";
                public struct Columns
                {
                    public const string UserName = "USERNAME";
                    public const string Name = "NAME";
                    public const string Checked = "CHECKED";
                    public const string Type = "TYPE";
                }
            }
        }

        public struct Grids
        {
            public const string Users = "BOY_2";
        }

        /// <summary>
        /// Uids of the form's user data sources, which hold the Parent values under these strings.
        /// </summary>
        public struct UserDatasources
        {
            public const string Parent = "BOY_4";
            public const string ParentTargetItem = "BOY_5";
            public const string ParentTargetColumn = "BOY_7";
            public const string ParentTargetRow = "BOY_8";
            public const string ParentTargetType = "BOY_6";
        }
        public struct Buttons
        {
            public const string Ok = "BOY_1";
            public const string UserGroups = "BOY_9";
        }
    }
}
