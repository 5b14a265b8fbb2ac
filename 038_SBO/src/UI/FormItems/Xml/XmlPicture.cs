/*
 * Describes a picture item for XML-built forms. The base class supplies the common item XML with a
 * $SPECIFIC$ placeholder. GetAsXml fills that placeholder with the picture attribute and an
 * optional data binding.
 */
using System;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml {
    public class XmlPicture : XmlItem {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlPicture"/> class.
        /// </summary>
        /// <param name="uniqueId">The unique id.</param>
        public XmlPicture(string uniqueId) : base(BoFormItemTypes.it_PICTURE, uniqueId) { }

        /// <summary>
        /// Gets or sets the databind alias.
        /// </summary>
        /// <value>The databind alias.</value>
        public string DatabindAlias { get; set; }

        /// <summary>
        /// Gets or sets the databind table.
        /// </summary>
        /// <value>The databind table.</value>
        public string DataBindTable { get; set; }

        /// <summary>
        /// Gets or sets the picture.
        /// </summary>
        /// <value>The picture.</value>
        public string Picture { get; set; }

        /// <summary>
        /// Gets the XML presentation of the item.
        /// </summary>
        public override string GetAsXml() {

            // For Picture logo.bmp, the result is a specific element carrying Picture set to
            // logo.bmp. Once DatabindAlias is set, a databind child follows with databound 1 and
            // the given table and alias.
            var specific = new StringBuilder();
            specific.Append("<specific ");
            specific.AppendFormat("Picture=\"{0}\" ", Picture);
            specific.Append(">");
            //Is the picture bound to a databind alias
            if (!String.IsNullOrEmpty(DatabindAlias)) {
                specific.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            specific.Append("</specific>");

            var xml = GetBaseXml();
            // Replaces every $SPECIFIC$ occurrence in the base XML with the built element.
            xml = xml.Replace("$SPECIFIC$", specific.ToString());
            return xml;
        }

    }
}
