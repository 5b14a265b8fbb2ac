/*
 * Describes one edit-text item and renders it as form XML. The base class's GetBaseXml supplies
 * the shared item markup. This class fills its $SPECIFIC$ placeholder with the tab order, the
 * password flag, an optional choose-from-list link and optional data binding, and it rewrites the
 * suppress-zeros attribute.
 */
using System;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlEditText : XmlItem
    {
        public XmlEditText(string uniqueId)
            : base(BoFormItemTypes.it_EDIT, uniqueId)
        {
        }

        public bool SuppressZeros
        {
            get;
            set;
        }

        public string ChooseFromListUid
        {
            get;
            set;
        }

        public string ChooseFromListAlias
        {
            get;
            set;
        }

        public int TabOrder
        {
            get;
            set;
        }

        public string DatabindAlias
        {
            get;
            set;
        }

        public string DataBindTable
        {
            get;
            set;
        }

        public bool IsPassword
        {
            get;
            set;
        }

        public override string GetAsXml()
        {
            var sbSpecific = new StringBuilder();
            sbSpecific.Append("<specific ");
            // TabOrder and IsPassword are always written, and IsPassword is rendered as "1" or
            // "0".
            sbSpecific.AppendFormat("TabOrder=\"{0}\" ", this.TabOrder);
            sbSpecific.AppendFormat("IsPassword=\"{0}\" ", this.IsPassword ? "1" : "0");
            // The alias is written together with the UID whenever the UID is set, even when the
            // alias is null, which String.Format renders as an empty value.
            if (!string.IsNullOrEmpty(this.ChooseFromListUid))
            {
                sbSpecific.AppendFormat("ChooseFromListUID=\"{0}\" ", this.ChooseFromListUid);
                sbSpecific.AppendFormat("ChooseFromListAlias=\"{0}\" ", this.ChooseFromListAlias);
            }
            sbSpecific.Append(">");
            // Databound
            if (!string.IsNullOrEmpty(this.DatabindAlias))
            {
                // Emitted only when DatabindAlias is set. DataBindTable is written as it stands,
                // and is empty if unset.
                sbSpecific.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", this.DataBindTable, this.DatabindAlias);
            }
            sbSpecific.Append("</specific>");

            string xmlString = GetBaseXml();
            // Only an exact supp_zeros="0" in the base XML is changed, for example to
            // supp_zeros="1" when SuppressZeros is true.
            xmlString = xmlString.Replace("supp_zeros=\"0\"", "supp_zeros=\"" + (this.SuppressZeros ? 1 : 0) + "\"");
            xmlString = xmlString.Replace("$SPECIFIC$", sbSpecific.ToString());

            return xmlString;
        }
    }
}
