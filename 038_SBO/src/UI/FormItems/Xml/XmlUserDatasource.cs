/*
 * Immutable description of a user data source for form XML: its UID, data type and length.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlUserDatasource
    {
        public string Uid { get; private set; }
        public BoDataType Type { get; private set; }
        public int Length { get; private set; }

        public XmlUserDatasource(string uid, BoDataType type, int length)
        {
            Uid = uid;
            Type = type;
            Length = length;
        }
    }
}
