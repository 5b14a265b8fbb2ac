using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;

namespace B1Print.View
{
    public partial class BpPropertiesForm : ModuleFormAdapter
    {
        private struct UserDatasources
        {
            public const string IgnoreProperties = "BOY_11";
            public const string And = "BOY_12";
            public const string ParentForm = "BOY_13";
        }

        private struct Grid
        {
            public const string Properties = "BOY_7";
        }

        private struct Buttons
        {
            public const string ClearSelection = "BOY_1";
            public const string SelectAll = "BOY_2";
            public const string Ok = "BOY_10";
        }

        private struct CheckBoxes
        {
            public const string IgnoreProperties = "BOY_3";
        }

        private struct OptionButtons
        {
            public const string Or = "BOY_4";
            public const string And = "BOY_5";
        }

        private struct StaticTexts
        {
            public const string Link = "BOY_6";
        }


        private struct DataTable
        {
            public struct Properties
            {
                public const String Uid = "BOY_8";

                public struct Columns
                {
                    public const string Property = "PROPERTY";
                    public const string CheckBox = "CHECKBOX";
                }
            }
        }
    }
}
