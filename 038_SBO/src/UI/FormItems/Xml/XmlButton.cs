/*
 * Describes a button form item and renders it as XML for the UI API. GetAsXml builds a "specific"
 * element from the button type, the caption or image, and an optional choose-from-list id. It then
 * puts that element in place of the $SPECIFIC$ marker in the XML produced by the base item.
 */
using System;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{    
    public class XmlButton : XmlItem
    {
        public XmlButton(string uniqueId, string caption)
            : base(BoFormItemTypes.it_BUTTON, uniqueId)
        {
            Caption = caption;
        }

        /// <summary>
        /// Value: Caption
        /// </summary>
        public string Caption
        {
            get;
            set;
        }

        public BoButtonTypes ButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// Value only used when the button type is Image (bt_Image)
        /// </summary>
        public string Image
        {
            get;
            set;
        }

        public string ChooseFromListUid
        {
            get;
            set;
        }

        /// <summary>
        /// Caption buttons write the caption after passing it through TransformIllegalXmlChars, and
        /// image buttons write Image as it stands. Any other ButtonType throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override string GetAsXml()
        {
            var specific = new StringBuilder();
            specific.Append("<specific ");
            
            switch(ButtonType)
            {
                case BoButtonTypes.bt_Caption:
                    specific.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
                    break;
                case BoButtonTypes.bt_Image:
                    specific.AppendFormat("image=\"{0}\" ", Image);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The ChooseFromListUID attribute is left out when the id is null or empty.
            if(!string.IsNullOrEmpty(ChooseFromListUid))
            {
                specific.AppendFormat("ChooseFromListUID=\"{0}\" ", ChooseFromListUid);
            }
            // A caption button "OK" with no list id gives <specific caption="OK" />.
            specific.Append("/>");

            var xml = GetBaseXml();
            xml = xml.Replace("$SPECIFIC$", specific.ToString());
            return xml;
        }
    }
}
