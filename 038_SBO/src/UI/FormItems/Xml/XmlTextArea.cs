/*
 * Renders an extended edit item as XML: GetAsXml builds a specific element with the scroll-bar
 * setting and an optional databind child, then puts it into the base item XML in place of the
 * $SPECIFIC$ marker.
 */
using SBO.UI.FormItems.Xml;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
  public class XmlTextArea : XmlItem
  {
    public XmlTextArea(string uniqueId)
      : base(BoFormItemTypes.it_EXTEDIT, uniqueId)
    {
    }

    public BoScrollBars ScrollBars
    {
      get;
      set;
    }

    public string DatabindAlias
    {
      get;
      set;
    }

    /// <summary>
    /// Just for simpler databind. Set DatabindAlias property to bind with a given alias.
    /// </summary>
    public string DataBindTable
    {
      get;
      set;
    }

    public override string GetAsXml()
    {
      System.Text.StringBuilder xml = new System.Text.StringBuilder();
      xml.Append("<specific ");
      // The enum is written as its integer value.
      xml.AppendFormat("ScrollBars=\"{0}\" ", System.Convert.ToInt32(this.ScrollBars));
      xml.Append(">");
      // Binding is emitted only when an alias is set, and a null DataBindTable then gives an empty
      // table attribute.
      if (!string.IsNullOrEmpty(DatabindAlias))
      {
        xml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", this.DataBindTable, this.DatabindAlias);
      }
      xml.Append("</specific>");
      string xmlStr = GetBaseXml();
      // Replace substitutes every occurrence of the marker.
      xmlStr = xmlStr.Replace("$SPECIFIC$", xml.ToString());
      return xmlStr;
    }

  }
}
