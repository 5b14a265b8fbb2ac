/*
 * Builds the form item XML for a static text item. It places the caption in a specific element and
 * fills it into the base item XML.
 */
#region USING_DIRECTIVES

using System.Text;

#endregion

namespace SBO.UI.FormItems.Xml {
    public class XmlStaticText : XmlItem {
        #region CONSTRUCTORS
        public XmlStaticText(string uniqueId, string caption) : base(SAPbouiCOM.BoFormItemTypes.it_STATIC, uniqueId) {
            Caption = caption;
        }
        #endregion

        #region PROPERTIES
        public string Caption { get; set; }

        #endregion

        #region METHODS
        public override string GetAsXml() {
            var xmlSpecific = new StringBuilder();
            xmlSpecific.Append("<specific ");
            // The caption goes through TransformIllegalXmlChars before it is placed inside the
            // quoted attribute.
            xmlSpecific.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            xmlSpecific.Append("/>");

            string xmlItem = GetBaseXml();
            // This fills the $SPECIFIC$ placeholder of the base XML with the caption element.
            xmlItem = xmlItem.Replace("$SPECIFIC$", xmlSpecific.ToString());

            return xmlItem;
        }
        #endregion
    }
}
