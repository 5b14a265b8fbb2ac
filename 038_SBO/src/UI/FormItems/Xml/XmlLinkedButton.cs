/*
 * Builds the form item XML for a linked button. It takes the base item XML and fills in a specific
 * element that names the linked object type.
 */
#region USING_DIRECTIVES

using System.Text;

#endregion

namespace SBO.UI.FormItems.Xml {
    public class XmlLinkedButton : XmlItem {
        #region PROPERTIES
        public string LinkedObjectType { get; set; }

        #endregion

        #region CONSTRUCTORS
        public XmlLinkedButton(string uniqueId) : base(SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, uniqueId) {}
        #endregion

        #region METHODS
        public override string GetAsXml() {
            var xmlSpecific = new StringBuilder();

            xmlSpecific.Append("<specific ");
            // The same value is written under two attribute names, linkedObject and
            // LinkedObjectType.
            xmlSpecific.AppendFormat("linkedObject=\"{0}\" ", LinkedObjectType);
            xmlSpecific.AppendFormat("LinkedObjectType=\"{0}\" ", LinkedObjectType);
            xmlSpecific.Append("/>");

            var xml = GetBaseXml();
            // The base XML carries a $SPECIFIC$ placeholder, and Replace swaps the specific
            // element in for it.
            xml = xml.Replace("$SPECIFIC$", xmlSpecific.ToString());

            return xml;
        }
        #endregion
    }
}
