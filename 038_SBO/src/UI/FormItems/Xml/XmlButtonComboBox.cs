/*
 * Describes a button-combo form item and renders it as form XML by filling the base item template
 * with its own specific element.
 */
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlButtonComboBox : XmlItem
    {
        public XmlButtonComboBox(string uniqueId, string caption)
            : base(SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO, uniqueId)
        {
            Caption = caption;
        }

        public string Caption { get; set; }

        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }

        /// <summary>
        /// The caption passes through TransformIllegalXmlChars, but the table and alias are
        /// inserted as given. The databind element is written only when DatabindAlias is non-empty,
        /// whatever DataBindTable holds. The result replaces the $SPECIFIC$ placeholder in
        /// GetBaseXml's output.
        /// </summary>
        public override string GetAsXml()
        {
            var specific = new StringBuilder();

            specific.Append("<specific ");
            specific.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            specific.Append(">");
            if (!string.IsNullOrEmpty(DatabindAlias))
                specific.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);

            specific.Append("</specific>");

            var xml = GetBaseXml();
            xml = xml.Replace("$SPECIFIC$", specific.ToString());

            return xml;
        }
    }
}
