// The combo box and rectangle items of the framework's XML form items (SBO.UI.FormItems.Xml), which
// 038_SBO lacks; 025 and 035 use XmlComboBox too. Kept here until 038 has them, then this copy goes.
using System.Collections.Generic;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Combo box item; its valid values and data binding fill the base item XML's $SPECIFIC$
    /// placeholder.
    /// </summary>
    internal class XmlComboBox : XmlItem
    {
        public XmlComboBox(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, uniqueId)
        {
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
            if (ValidValues.Count > 0)
            {
                specific.Append("<ValidValues><action type=\"add\">");
                foreach (var validValue in ValidValues)
                {
                    specific.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", TransformIllegalXmlChars(validValue.Key), TransformIllegalXmlChars(validValue.Value));
                }
                specific.Append("</action></ValidValues>");
            }
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specific.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            specific.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", specific.ToString());
        }
    }

    /// <summary>
    /// Rectangle item; it has no specific settings.
    /// </summary>
    internal class XmlRectangle : XmlItem
    {
        public XmlRectangle(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_RECTANGLE, uniqueId)
        {
        }

        public override string GetAsXml()
        {
            return GetBaseXml().Replace("$SPECIFIC$", "<specific/>");
        }
    }
}
