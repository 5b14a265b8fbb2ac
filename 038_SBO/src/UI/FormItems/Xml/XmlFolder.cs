/*
 * Renders a folder item as XML by putting a caption element into the base item XML.
 */
using System.Text;

namespace SBO.UI.FormItems.Xml
{
  public class XmlFolder : XmlItem
  {
    public XmlFolder(string uniqueId, string caption, string groupWithUid)
      : base(SAPbouiCOM.BoFormItemTypes.it_FOLDER, uniqueId)
    {
      Caption = caption;
      GroupWithUid = groupWithUid;
    }

    public string Caption { get; set; }
    public string GroupWithUid { get; set; }

    /// <summary>
    /// The caption goes through TransformIllegalXmlChars before it is written, so quotes or angle
    /// brackets in it do not break the attribute.
    /// </summary>
    public override string GetAsXml()
    {
      var specific = new StringBuilder();
      specific.Append(@"<specific ");
      specific.AppendFormat(@"caption=""{0}"" ", TransformIllegalXmlChars(Caption));
      specific.Append(@"/>");

      // Get basic xml
      var baseXml = GetBaseXml();

      // Replace specific
      baseXml = baseXml.Replace("$SPECIFIC$", specific.ToString());
      return baseXml;
    }
  }
}
