/*
 * Holds the string keys the add-on uses for its menu entries, for one header table and two line
 * tables with their column names, and for one UDO. Each value is a plain constant, so changing a
 * value changes the key used everywhere it is referenced. The model classes build table names by
 * putting "@" before a table Uid and column names by putting "U_" before a field constant. Udo.Ipt
 * and IptHeader.Uid hold the same string, so the UDO and its header table share one name.
 */
namespace ItemPlacementTool
{
    /// <summary>
    /// The menu items.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Menu keys are compared exactly as written, so each one has to stay distinct from every
        /// other menu key in the add-on.
        /// </summary>
        public const string Configuration = "BOY_IPT_CONFIG";
        public const string OnTheFlyAddUdfToMainWindow = "BOY_IPT_ATMW";
        public const string OnTheFlyHide = "BOY_IPT_HIDE";
        public const string OnTheFlyMove = "BOY_IPT_MOVE";
        public const string OnTheFlyEdit = "BOY_IPT_EDIT";
        public const string ExportAll = "BOY_IPT_EXALL";
        public const string PickColor = "BOY_IPT_CPICK";
    }

    /// <summary>
    /// Nested structs group the constants so that a table's Uid and its Fields are reached through
    /// one path, for example Tables.IptUdfLinier.Fields.Width.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// IptConfiguration is bound to "@" + this Uid, so its rows live in the table that this key
        /// names.
        /// </summary>
        public struct IptHeader
        {
            public const string Uid = "BOY_IPT";

            /// <summary>
            /// Every constant here is used as "U_" + value in the B1Field attributes of
            /// IptConfiguration, so a value must match the column's name without that prefix.
            /// </summary>
            public struct Fields
            {
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                /// <summary>
                /// The header's Active key differs from the Active key of both line tables, so
                /// renaming one does not affect the others.
                /// </summary>
                public const string Active = "BOY_ISAC";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string DevelopmentMode = "BOY_BUG";
                public const string UseDescriptionAsFormTitle = "BOY_UDFT";
                /// <summary>
                /// Width and Height use the same strings in the header and in both line tables, so
                /// each table has its own column with the same name.
                /// </summary>
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string UniversalFunction = "BOY_UF";
                public const string RenderMode = "BOY_RENMODE";
            }
        }

        /// <summary>
        /// IptConfiguration.SystemLines is mapped to "@" + this Uid as a sub table that is linked
        /// to the header through its "Code" column.
        /// </summary>
        public struct IptSystemLinier
        {
            public const string Uid = "BOY_IPT_SYS";

            public struct Fields
            {
                /// <summary>
                /// Most keys below repeat keys of IptUdfLinier.Fields, so the two line tables share
                /// column names for item uid, position, size, panes and styling.
                /// </summary>
                public const string ItemUid = "BOY_UID";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string Left = "BOY_X";
                public const string Top = "BOY_Y";
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                /// <summary>
                /// FromPane and ToPane are a pair of columns. UdfLine fills both with -1 in its
                /// empty line.
                /// </summary>
                public const string FromPane = "BOY_PANE";
                public const string ToPane = "BOY_PAN2";
                public const string OverrideDescription = "BOY_UON";
                public const string Active = "BOY_ACT";
                public const string Hide = "BOY_HID";
                public const string LinkTo = "BOY_LNKT";
                public const string RightJustified = "BOY_RJ";
                public const string SuppressZeroes = "BOY_SZ";
                public const string TextStyle = "BOY_TS";
                public const string ForeColor = "BOY_FC";
                public const string BackColor = "BOY_BC";
                public const string FontSize = "BOY_FS";
            }
        }

        /// <summary>
        /// UdfLine is bound to "@" + this Uid, and IptConfiguration.UdfLines maps the same table as
        /// a sub table that is linked on "Code".
        /// </summary>
        public struct IptUdfLinier
        {
            public const string Uid = "BOY_IPT_UDF";

            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                public const string Field = "BOY_FLD";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string Label = "BOY_LBL";
                public const string LabelWidth = "BOY_LBLW";
                public const string LinkTo = "BOY_LNKT";
                public const string Left = "BOY_X";
                public const string Top = "BOY_Y";
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string FromPane = "BOY_PANE";
                public const string ToPane = "BOY_PAN2";
                public const string Type = "BOY_TYPE";
                public const string Table = "BOY_TBL";
                public const string Active = "BOY_ACT";
                public const string EditAdd = "BOY_EADD";
                public const string EditOk = "BOY_EOK";
                public const string EditFind = "BOY_EFIN";
                public const string Password = "BOY_ISPASS";
                public const string LinkedButton = "BOY_LB";
                public const string ValidValues = "BOY_VV";
                public const string AffectsFormMode = "BOY_AFM";
                public const string RightJustified = "BOY_RJ";
                public const string SuppressZeroes = "BOY_SZ";
                public const string TextStyle = "BOY_TS";
                public const string ForeColor = "BOY_FC";
                public const string BackColor = "BOY_BC";
                public const string FontSize = "BOY_FS";
                /// <summary>
                /// ValOff and ValOn hold a check box's off value and on value, as the UdfLine
                /// properties that map them state.
                /// </summary>
                public const string ValOff = "BOY_VOFF";
                public const string ValOn = "BOY_VON";
            }
        }
    }

    /// <summary>
    /// The B1Udo attribute on IptConfiguration uses this key, while its B1Table attribute uses "@"
    /// + IptHeader.Uid.
    /// </summary>
    public struct Udo
    {
        public const string Ipt = "BOY_IPT";
    }
}
