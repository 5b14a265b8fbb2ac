using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    #region Using Directives
    #endregion

    /// <summary>
    /// XmlItem class that represents a checkbox item.
    /// </summary>
    public class XmlCheckBox : XmlItem
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the XmlCheckBox.
        /// </summary>
        /// <param name="uniqueId">The unique id of the item.</param>
        /// <param name="caption">The caption of the item.</param>
        public XmlCheckBox(string uniqueId, string caption)
            : base(BoFormItemTypes.it_CHECK_BOX, uniqueId)
        {
            this.Caption = caption;
            this.ValOn = "Y";
            this.ValOff = "N";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the caption of the checkbox item.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Gets or sets the selected value of the checkbox item.
        /// </summary>
        public string ValOn { get; set; }
        /// <summary>
        /// Gets or sets the un-selected value of the checkbox item.
        /// </summary>
        public string ValOff { get; set; }
        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }

        #endregion

        public override string GetAsXml()
        {
            // Forces the description off for checkboxes and changes the object's state, so
            // DisplayDesc set by a caller is ignored here.
            this.DisplayDesc = false;

            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            xml.AppendFormat("caption=\"{0}\" ", this.TransformIllegalXmlChars(this.Caption));
            xml.AppendFormat("AffectsFormMode=\"{0}\" ", this.AffectsFormMode ? 1 : 0);
            // The on and off values are not escaped, so they must be plain text; they default to
            // "Y" and "N".
            xml.AppendFormat("val_on=\"{0}\" ", this.ValOn);
            xml.AppendFormat("val_off=\"{0}\" ", this.ValOff);
            xml.Append(">");

            // Binding is written only when an alias is set, and DataBindTable is then used as
            // given, even if null.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                xml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", this.DataBindTable, this.DatabindAlias);
            }

            xml.Append("</specific>");

            // The base XML is built after DisplayDesc is forced off, so disp_desc comes out as 0.
            string returnXml = this.GetBaseXml();
            returnXml = returnXml.Replace("$SPECIFIC$", xml.ToString());

            return returnXml;
        }
    }
}
