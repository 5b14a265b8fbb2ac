/*
 * Describes how one form item is placed and styled, mapped column by column to a row of the
 * @BOY_IPT_SYS user table through B1Table and B1Field attributes. It holds position, size, pane
 * range, visibility, link target, justification, text style, colours, font size and category, and
 * it can be built empty, with a full argument list, or through a factory giving fixed starting
 * values.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using UniversalFunctions;
using SBO;
using Shared;

namespace ItemPlacementTool.Model
{
    [B1Table("@BOY_IPT_SYS")]
    public class SystemLine : IB1Object
    {
        /// <summary>
        /// Leaves every property at its type default: strings null, numbers 0, flags false.
        /// </summary>
        public SystemLine()
        { }

        #region Properties
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }

        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }
        /// <summary>
        /// User Text - Item UID
        /// </summary>
        [B1Field("U_BOY_UID")]
        public string ItemUid { get; set; }
        /// <summary>
        /// User Text - Item Caption
        /// </summary>
        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }
        /// <summary>
        /// Override the current description with the new description
        /// </summary>
        [B1Field("U_BOY_UON")]
        public bool OverrideDescription { get; set; }
        /// <summary>
        /// Left and Top are stored as strings, unlike Width and Height, which are ints.
        /// </summary>
        [B1Field("U_BOY_X")]
        public string Left { get; set; }
        [B1Field("U_BOY_Y")]
        public string Top { get; set; }
        [B1Field("U_BOY_WDT", DoNotSetIfThisValue = 0)]
        public int Width { get; set; }
        [B1Field("U_BOY_HGT", DoNotSetIfThisValue = 0)]
        public int Height { get; set; }
        /// <summary>
        /// FromPane and ToPane bound a pane range; the empty factory sets both to -1.
        /// </summary>
        [B1Field("U_BOY_PANE")]
        public int FromPane { get; set; }
        [B1Field("U_BOY_PAN2")]
        public int ToPane { get; set; }
        [B1Field("U_BOY_HID")]
        public bool Hide { get; set; }
        [B1Field("U_BOY_LNKT")]
        public string LinkTo { get; set; }
        [B1Field("U_BOY_RJ")]
        public bool RightJustified { get; set; }
        [B1Field("U_BOY_SZ")]
        public bool SuppressZeroes { get; set; }
        [B1Field("U_BOY_TS")]
        public BoTextStyle TextStyle { get; set; }
        /// <summary>
        /// Text color of the control
        /// </summary>
        [B1Field("U_BOY_FC", DoNotSetIfThisValue = 0)]
        public int ForeColor { get; set; }
        /// <summary>
        /// Back color of the control
        /// </summary>
        [B1Field("U_BOY_BC", DoNotSetIfThisValue = 0)]
        public int BackColor { get; set; }
        [B1Field("U_BOY_FS", DoNotSetIfThisValue = 0)]
        public int FontSize { get; set; }

        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }
        #endregion

        /// <summary>
        /// Gives an active line with empty strings, Left and Top "0", size 0, panes -1 and Hide
        /// false; Code stays null.
        /// </summary>
        public static SystemLine CreateEmptySystemLine()
        {
            return new SystemLine(true, "", "", false, "0", "0", 0, 0, -1, -1, false, "", "");
        }

        /// <summary>
        /// Only thirteen properties are parameters, so Code, RightJustified, SuppressZeroes,
        /// TextStyle, ForeColor, BackColor and FontSize keep their defaults unless set afterwards.
        /// </summary>
        public SystemLine(bool active, string itemUid, string description, bool overrideDescription, string left, string top, int width, int height, int fromPane, int toPane, bool hide, string linkTo, string category)
        {
            this.Active = active;
            this.ItemUid = itemUid;
            this.Description = description;
            this.OverrideDescription = overrideDescription;
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
            this.FromPane = fromPane;
            this.ToPane = toPane;
            this.Hide = hide;
            this.LinkTo = linkTo;
            this.Category = category;
        }
    }
}
