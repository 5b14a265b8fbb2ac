/*
 * Builds a combo box's item XML. It assembles a specific element holding the tab order, any valid
 * values and an optional data binding, then substitutes that text into the XML produced by the
 * base item. Properties must be set before GetAsXml is called, because the XML is built fresh from
 * them on each call.
 */
using System.Collections.Generic;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Combo box item; its valid values and data binding fill the base item XML's $SPECIFIC$
    /// placeholder.
    /// </summary>
    public class XmlComboBox : XmlItem
    {
        public XmlComboBox(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, uniqueId)
        {
            // Starts as an empty dictionary so GetAsXml can read Count straight away; assigning
            // null through the setter would make GetAsXml throw.
            ValidValues = new Dictionary<string, string>();
        }

        public Dictionary<string, string> ValidValues { get; set; }

        public string DatabindAlias { get; set; }

        public string DataBindTable { get; set; }

        public int TabOrder { get; set; }

        public override string GetAsXml()
        {
            var specific = new StringBuilder();
            specific.AppendFormat("<specific TabOrder=\"{0}\">", TabOrder);
            // With no entries the whole ValidValues block is left out, so an empty dictionary adds
            // nothing to the XML.
            if (ValidValues.Count > 0)
            {
                specific.Append("<ValidValues><action type=\"add\">");
                foreach (var validValue in ValidValues)
                {
                    // Keys and descriptions both pass through TransformIllegalXmlChars; for
                    // example, the pair ("A", "Yes") becomes <ValidValue value="A"
                    // description="Yes"/>.
                    specific.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", TransformIllegalXmlChars(validValue.Key), TransformIllegalXmlChars(validValue.Value));
                }
                specific.Append("</action></ValidValues>");
            }
            // The binding is written only when an alias is set; a null DataBindTable is then
            // formatted as table="".
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specific.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            specific.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", specific.ToString());
        }
    }
}
