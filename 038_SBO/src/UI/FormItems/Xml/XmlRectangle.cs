namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Rectangle item; it has no specific settings.
    /// </summary>
    public class XmlRectangle : XmlItem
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
