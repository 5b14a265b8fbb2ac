/*
 * Read-only holder for one matrix column's databind values, namely the bound flag, table name and
 * field alias.
 */
using SBO.UI.FormItems.Xml;

namespace SBO.UI.FormItems.Xml
{
  //<column>
  //  <databind databound="1" table="tablename" alias="field"></databind>
  //</column>
  public class XmlMatrixColumnDataBind
  {
    public XmlMatrixColumnDataBind(bool dataBound, string tableName, string field)
    {
      DataBound = dataBound;
      TableName = tableName;
      Field = field;
    }
    public bool DataBound { get; private set; }
    public string TableName { get; private set; }
    public string Field { get; private set; }
  }
}
