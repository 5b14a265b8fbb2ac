/*
 * Holds the position, size, pane range, item type, link target, visibility and data binding of one
 * form item. Each value is a plain settable property with no logic, so a serializer can fill it or
 * read it directly.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using System;

namespace Shared.Model
{
    #region Models to use for mapping in Serializer
    /// <summary>
    /// Class to describe the <Items>
    /// </summary>
    public class XmlItemInfo
    {
        public string Caption { get; set; }
        /// <summary>
        /// FromPane and ToPane give the range of form panes on which the item is shown.
        /// </summary>
        public Int32 FromPane { get; set; }
        public Int32 ToPane { get; set; }
        public String Description { get; set; }
        public Boolean Enabled { get; set; }
        public Int32 Left { get; set; }
        public String LinkTo { get; set; }
        public Int32 Top { get; set; }
        /// <summary>
        /// Type uses the SAP Business One UI API's form item type enumeration.
        /// </summary>
        public BoFormItemTypes Type { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public String UniqueId { get; set; }
        public Boolean Visible { get; set; }
        /// <summary>
        /// DataBound, DataTable and DataAlias together describe which table column the item is
        /// bound to, if any.
        /// </summary>
        public Boolean DataBound { get; set; }
        public String DataAlias { get; set; }
        public String DataTable { get; set; }
    }
    #endregion
}
