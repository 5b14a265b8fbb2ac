using System.Collections.Generic;
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using DropDownPair = System.Collections.Generic.KeyValuePair<string, string>;

namespace B1Print.View
{
    partial class MassDeliveryImportExportForm
    {
        private struct UserDatasource
        {
            public const string Folder = "BOY_14";
        }

        private struct Grid
        {
            public const string Configurations = "BOY_5";
        }

        private struct EditText
        {
            public const string Folder = "BOY_4";
        }

        private struct Button
        {
            public const string All = "BOY_15";
            public const string None = "BOY_16";
            public const string Import = "BOY_11";
            public const string Export = "BOY_12";
            public const string Browse = "BOY_13";
        }

        private struct StaticText
        {
            public const string FolderToImportFrom = "BOY_1";
            public const string FolderToExportTo = "BOY_2";
            public const string ConfigurationToWorkWith = "BOY_3";
        }

        private struct DataTable
        {
            public struct Configurations
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Include = "BOY_6a";
                    public const string Code = "BOY_6b";
                    public const string Name = "BOY_6c";
                    public const string File = "BOY_6d";
                    public const string Remarks = "BOY_6e";
                }
            }
        }

        public struct Panelevel
        {
            public const int Import = 1;
            public const int Export = 2;
        }
    }
}
