/*
 * Turns search result lines into one XML string shaped as a DataTable with Rows, where every line
 * becomes a Row of four Cells in a fixed order: type, result, object type and key. Each Cell pairs
 * the caller-supplied column uid with the line's value, so the column uids must match columns in
 * the target table. Only the four cell values are passed through
 * XmlHelper.TransformIllegalXmlChars; the table uid and column uids are inserted unchanged.
 */
using System.Collections.Generic;
using System.Text;
using B1Search.Model;
using Elderix.Utilities;

namespace B1Search.Control
{
    public static class XmlResultGenerator
    {
        /// <summary>
        /// An empty sequence still yields a complete document with an empty Rows element; a null
        /// sequence throws when the foreach starts enumerating it.
        /// </summary>
        public static string ConvertResultToXml(IEnumerable<SearchResultLine> result, string dataTableUid, string colTypeUid, string colResultUid, string colObjectTypeUid, string colKeyUid)
        {
            StringBuilder xmlStringBuilder = new StringBuilder();
            // The utf-16 declaration fits the result being returned as a .NET string, whose
            // characters are UTF-16.
            xmlStringBuilder.AppendFormat(@"<?xml version=""1.0"" encoding=""utf-16"" ?>");
            xmlStringBuilder.AppendFormat(@"<DataTable Uid=""{0}"">", dataTableUid);
            xmlStringBuilder.AppendFormat(@"<Rows>");

            foreach (SearchResultLine resultLine in result)
            {
                xmlStringBuilder.AppendFormat(@"<Row>");

                xmlStringBuilder.AppendFormat(@"<Cells>");

                xmlStringBuilder.AppendFormat(@"<Cell>");
                xmlStringBuilder.AppendFormat(@"<ColumnUid>{0}</ColumnUid>", colTypeUid);
                // Values are inserted as format arguments, so braces inside them are not parsed as
                // format items, while markup characters still rely on the transform call.
                xmlStringBuilder.AppendFormat(@"<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(resultLine.TypeString));
                xmlStringBuilder.AppendFormat(@"</Cell>");

                xmlStringBuilder.AppendFormat(@"<Cell>");
                xmlStringBuilder.AppendFormat(@"<ColumnUid>{0}</ColumnUid>", colResultUid);
                xmlStringBuilder.AppendFormat(@"<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(resultLine.ResultString));
                xmlStringBuilder.AppendFormat(@"</Cell>");

                xmlStringBuilder.AppendFormat(@"<Cell>");
                xmlStringBuilder.AppendFormat(@"<ColumnUid>{0}</ColumnUid>", colObjectTypeUid);
                xmlStringBuilder.AppendFormat(@"<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(resultLine.ObjectType));
                xmlStringBuilder.AppendFormat(@"</Cell>");

                xmlStringBuilder.AppendFormat(@"<Cell>");
                xmlStringBuilder.AppendFormat(@"<ColumnUid>{0}</ColumnUid>", colKeyUid);
                xmlStringBuilder.AppendFormat(@"<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(resultLine.ObjectKey));
                xmlStringBuilder.AppendFormat(@"</Cell>");

                xmlStringBuilder.AppendFormat(@"</Cells>");
                xmlStringBuilder.AppendFormat(@"</Row>");
            }

            xmlStringBuilder.AppendFormat(@"</Rows>");
            xmlStringBuilder.AppendFormat(@"</DataTable>");

            return xmlStringBuilder.ToString();
        }
    }
}
