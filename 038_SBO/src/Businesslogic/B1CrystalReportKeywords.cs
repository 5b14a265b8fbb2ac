using System.Globalization;
using System.Xml;
using SBO.ID;
using SBO.UI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Values of the keywords a Crystal report parameter can hold: OBJECTID@, the object type of
    /// the form's business object, and DOCKEY@, the key of the record the form shows.
    /// </summary>
    public static class B1CrystalReportKeywords
    {
        /// <summary>
        /// The object type of the form type (e.g. "13" for the invoice form "133"); null for a form
        /// type that has none.
        /// </summary>
        public static object GetCrystalReportObjectId(string formType)
        {
            return ObjectType.GetFromFormType(formType);
        }

        /// <summary>
        /// The key of the record the form shows, read from the key XML of its business object.
        /// </summary>
        public static object GetCrystalReportDocKey(B1Form form)
        {
            return GetKeyValue(form.InnerForm.BusinessObject.Key);
        }

        /// <summary>
        /// The key in the object key XML of a form data event, e.g.
        /// "&lt;DocumentParams&gt;&lt;DocEntry&gt;12&lt;/DocEntry&gt;&lt;/DocumentParams&gt;" gives 12. The
        /// XML names its own key field, so every form type reads the same way. Null when the XML
        /// holds no key.
        /// </summary>
        public static object GetCrystalReportDocKey(string formType, string formDataObjectKey)
        {
            return GetKeyValue(formDataObjectKey);
        }

        /// <summary>
        /// The text of the first element inside the root; a whole number is returned as an int
        /// (DocEntry), anything else as the text (CardCode).
        /// </summary>
        private static object GetKeyValue(string keyXml)
        {
            if (string.IsNullOrEmpty(keyXml))
            {
                return null;
            }

            var document = new XmlDocument();
            document.LoadXml(keyXml);
            var keyElement = document.DocumentElement == null ? null : document.DocumentElement.FirstChild as XmlElement;
            if (keyElement == null)
            {
                return null;
            }

            int number;
            return int.TryParse(keyElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object)number : keyElement.InnerText;
        }
    }
}
