namespace ItemPlacementTool.Model
{
    using SAPbouiCOM;
    using SBO;

    /// <summary>
    /// The udf line.
    /// </summary>
    [B1Table("@" + Tables.IptUdfLinier.Uid)]
    public class UdfLine : IB1Object
    {
        /// <summary>
        /// A parameterless constructor lets the B1 mapping and the XML import create empty
        /// instances.
        /// </summary>
        public UdfLine()
        {
        }

        /// <summary>
        /// The order of these parameters must match every positional call, such as
        /// CreateEmptyUdfLine; swapping two booleans would compile without error.
        /// </summary>
        public UdfLine(
            bool active,
            string itemUid,
            string description,
            string table,
            string field,
            string type,
            int left,
            int top,
            int width,
            int height,
            int fromPane,
            int toPane,
            bool label,
            int labelWidth,
            string linkTo,
            bool editAdd,
            bool editOk,
            bool editFind,
            bool password,
            string linkedButton,
            string category,
            string validValues,
            bool affectsFormMode,
            bool rightJustified,
            bool supporessZeros,
            BoTextStyle textStyle,
            int foreColor,
            int backColor,
            int fontSize,
            string valOff,
            string valOn)
        {
            // Each parameter is copied to the property of the same name; editOk is set last but
            // has the same effect.
            this.Active = active;
            this.ItemUid = itemUid;
            this.Description = description;
            this.Table = table;
            this.Field = field;
            this.Type = type;
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
            this.FromPane = fromPane;
            this.ToPane = toPane;
            this.Label = label;
            this.LabelWidth = labelWidth;
            this.LinkTo = linkTo;
            this.EditAdd = editAdd;
            this.EditFind = editFind;
            this.Password = password;
            this.LinkedButton = linkedButton;
            this.Category = category;
            this.ValidValues = validValues;
            this.AffectsFormMode = affectsFormMode;
            this.RightJustified = rightJustified;
            this.SuppressZeroes = supporessZeros;
            this.TextStyle = textStyle;
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.FontSize = fontSize;
            this.ValOff = valOff;
            this.ValOn = valOn;
            this.EditOk = editOk;
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Active)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the item uid.
        /// </summary>
        /// <value>The item uid.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ItemUid)]
        public string ItemUid { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Description)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the table.
        /// </summary>
        /// <value>The table.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Table)]
        public string Table { get; set; }

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        /// <value>The field.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Field)]
        public string Field { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Type)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>The left.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Left, DoNotSetIfThisValue = 0)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>The top.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Top, DoNotSetIfThisValue = 0)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Width, DoNotSetIfThisValue = 0)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Height, DoNotSetIfThisValue = 0)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets from pane.
        /// </summary>
        /// <value>From pane.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.FromPane)]
        public int FromPane { get; set; }

        /// <summary>
        /// Gets or sets to pane.
        /// </summary>
        /// <value>To pane.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ToPane)]
        public int ToPane { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Label.
        /// </summary>
        /// <value><c>true</c> if label; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Label)]
        public bool Label { get; set; }

        /// <summary>
        /// Gets or sets the label width.
        /// </summary>
        /// <value>The label width.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.LabelWidth, DoNotSetIfThisValue = 0)]
        public int LabelWidth { get; set; }

        /// <summary>
        /// Gets or sets the link to.
        /// </summary>
        /// <value>The link to.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.LinkTo)]
        public string LinkTo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [edit add].
        /// </summary>
        /// <value><c>true</c> if [edit add]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.EditAdd)]
        public bool EditAdd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [edit ok].
        /// </summary>
        /// <value><c>true</c> if [edit ok]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.EditOk)]
        public bool EditOk { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [edit find].
        /// </summary>
        /// <value><c>true</c> if [edit find]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.EditFind)]
        public bool EditFind { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is password].
        /// </summary>
        /// <value><c>true</c> if [is password]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Password)]
        public bool Password { get; set; }

        /// <summary>
        /// Gets or sets the linked button.
        /// </summary>
        /// <value>The linked button.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.LinkedButton)]
        public string LinkedButton { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.Category)]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the valid values.
        /// </summary>
        /// <value>The valid values.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ValidValues)]
        public string ValidValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [affects form mode].
        /// </summary>
        /// <value><c>true</c> if [affects form mode]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.AffectsFormMode)]
        public bool AffectsFormMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [right justified].
        /// </summary>
        /// <value><c>true</c> if [right justified]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.RightJustified)]
        public bool RightJustified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [suppress zeroes].
        /// </summary>
        /// <value><c>true</c> if [suppress zeroes]; otherwise, <c>false</c>.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.SuppressZeroes)]
        public bool SuppressZeroes { get; set; }

        /// <summary>
        /// Gets or sets the style of the text.
        /// </summary>
        /// <value>The style of the text.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.TextStyle)]
        public BoTextStyle TextStyle { get; set; }

        /// <summary>
        /// Gets or sets the set fore color.
        /// </summary>
        /// <value>The set fore color.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ForeColor, DoNotSetIfThisValue = 0)]
        public int ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the set back color.
        /// </summary>
        /// <value>The set back color.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.BackColor, DoNotSetIfThisValue = 0)]
        public int BackColor { get; set; }

        /// <summary>
        /// Gets or sets the set font size.
        /// </summary>
        /// <value>The set font size.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.FontSize, DoNotSetIfThisValue = 0)]
        public int FontSize { get; set; }

        /// <summary>
        /// Gets or sets the off value of a check box.
        /// </summary>
        /// <value>The valor off.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ValOff)]
        public string ValOff { get; set; }

        /// <summary>
        /// Gets or sets the on value of a check box.
        /// </summary>
        /// <value>The valor on.</value>
        [B1Field("U_" + Tables.IptUdfLinier.Fields.ValOn)]
        public string ValOn { get; set; }

        /// <summary>
        /// Creates the empty UDF line.
        /// </summary>
        public static UdfLine CreateEmptyUdfLine()
        {
            string table = string.Empty;
            // Every string starts as empty text and not null, so the line can be saved and
            // exported without null checks.
            string description = string.Empty;
            string itemuid = string.Empty;
            string field = string.Empty;
            string linkTo = string.Empty;
            string linkedButton = string.Empty;
            string category = string.Empty;
            string validValues = string.Empty;
            string valOff = string.Empty;
            string valOn = string.Empty;

            // Defaults: active, edit text type "ET", no position or size, panes -1 to -1, no
            // label, editable in add, OK and find modes, affects form mode, plain font, and no
            // colours or font size.
            return new UdfLine(
                true,
                itemuid,
                description,
                table,
                field,
                "ET",
                0,
                0,
                0,
                0,
                -1,
                -1,
                false,
                0,
                linkTo,
                true,
                true,
                true,
                false,
                linkedButton,
                category,
                validValues,
                true,
                false,
                false,
                BoTextStyle.ts_PLAIN_FONT,
                0,
                0,
                0,
                valOff,
                valOn);
        }
    }
}
