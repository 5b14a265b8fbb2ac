/*
 * Expands embedded SQL placeholders in a text template. Each SQL(...) placeholder is replaced by
 * the value its inner query returns. Each SQLHTMLTABLE(...) placeholder is replaced by an HTML
 * table built from its query's result set. Every plain SQL placeholder is expanded before any
 * table placeholder. GetTextToReplace finds the first placeholder for a keyword and walks the
 * parentheses to its matching closer, giving both replacement methods the exact text to cut the
 * query from and to substitute.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace B1Print.Control
{
    internal static class DocumentSqlTransformer
    {
        private const string SqlTableStartKeyword = "SQLHTMLTABLE(";
        private const string SqlStartKeyword = "SQL(";

        /// <summary>
        /// Each pass handles the first placeholder and rescans, so a placeholder that appears in a
        /// query result is expanded too. Keyword matching ignores case, so "sql(" matches as well
        /// as "SQL(".
        /// </summary>
        public static string TransfromSql(string input)
        {
            while (input.ToUpperInvariant().Contains(SqlStartKeyword))
            {
                input = DoSqlReplacement(input);
            }
            while (input.ToUpperInvariant().Contains(SqlTableStartKeyword))
            {
                input = DoSqlHtmlTableReplacement(input);
            }
            return input;
        }

        private static string DoSqlHtmlTableReplacement(string input)
        {
            string textToReplace = GetTextToReplace(input, SqlTableStartKeyword);
            StringBuilder stringBuilder = new StringBuilder();
            // Drops the keyword prefix and the final closing parenthesis to leave the bare query;
            // "SQLHTMLTABLE(SELECT a FROM t)" gives "SELECT a FROM t".
            string statementInner = textToReplace.Remove(textToReplace.Length - 1, 1).Substring(SqlTableStartKeyword.Length);
            B1Recordset rs = new B1Recordset(statementInner);

            // With no rows the builder stays empty, so the placeholder is replaced by an empty
            // string.
            if (rs.RecordCount > 0)
            {
                stringBuilder.AppendLine(
                    "<table style=\"font-family: 'Lucida Sans Unicode', 'Lucida Grande', Sans-Serif; font-size: 12px; margin: 45px; text-align: left; border-collapse: collapse;\">");
                stringBuilder.AppendLine("<tr>");

                // Get all field types and names
                var fields = rs.InnerRecordset.Fields;
                // Maps each column name to its field type so every row can pick a formatter per
                // column; Dictionary.Add throws if the query returns two columns with the same
                // name.
                Dictionary<string, BoFieldTypes> headers = new Dictionary<string, BoFieldTypes>();
                for (int i = 0; i < fields.Count; i++)
                {
                    var field = fields.Item(i);
                    // The first header cell gets a left border and the last a right border; with a
                    // single column only the first branch applies.
                    if (i == 0)
                    {
                        stringBuilder.AppendLine(string.Format("<th align=\"left\" style=\"border-top: 1px solid #808080; border-left: 1px solid #808080; font-size: 14px; font-weight: bold; padding: 12px 15px;\">{0}</th>", field.Name));
                    }
                    else if (i == fields.Count - 1)
                    {
                        stringBuilder.AppendLine(string.Format("<th align=\"left\" style=\"border-top: 1px solid #808080; border-right: 1px solid #808080; font-size: 14px; font-weight: bold; padding: 12px 15px;\">{0}</th>", field.Name));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("<th align=\"left\" style=\"border-top: 1px solid #808080; font-size: 14px; font-weight: bold; padding: 12px 15px;\">{0}</th>", field.Name));

                    }
                    headers.Add(field.Name, field.Type);
                }

                stringBuilder.AppendLine("</tr>");

                int rowIndex = 0;
                foreach (B1RecordsetRow b1RecordsetRow in rs.Rows)
                {
                    bool isNumeric = false;
                    stringBuilder.AppendLine("<tr>");
                    int headerIndex = 0;
                    foreach (var keyVal in headers)
                    {
                        string value = string.Empty;
                        switch (keyVal.Value)
                        {
                            // Numeric columns are read as integers and formatted with "N", so 1234
                            // becomes "1,234.00" under an en-US culture; dates use the current
                            // culture's short date form.
                            case BoFieldTypes.db_Numeric:
                                value = b1RecordsetRow.GetValueAsInteger(keyVal.Key).ToString("N");
                                break;
                            case BoFieldTypes.db_Date:
                                value = b1RecordsetRow.GetValueAsDateTimeEx(keyVal.Key).ToShortDateString();
                                break;
                            case BoFieldTypes.db_Float:
                                value = b1RecordsetRow.GetValueAsDouble(keyVal.Key).ToString("N");
                                isNumeric = true;
                                break;
                            default:
                                value = b1RecordsetRow.GetValueAsString(keyVal.Key);
                                break;
                        }

                        var cellStyleInline = "padding: 10px 15px; border-top: 1px solid #808080;";
                        if (headerIndex == 0)
                        {
                            cellStyleInline += "border-left: 1px solid #808080;";
                        }
                        else if (headerIndex == headers.Count - 1)
                        {
                            cellStyleInline += "border-right: 1px solid #808080;";
                        }
                        // rowIndex counts rendered rows, so only the cells of the last row, at
                        // index RecordCount - 1, get a bottom border.
                        if (rowIndex == rs.RecordCount - 1)
                        {
                            cellStyleInline += "border-bottom: 1px solid #808080;";
                        }

                        if (isNumeric)
                        {
                            stringBuilder.AppendLine(string.Format("<td align=\"right\" style=\"{1}\">{0}</td>", value, cellStyleInline));
                        }
                        else
                        {
                            stringBuilder.AppendLine(string.Format("<td style=\"{1}\">{0}</td>", value, cellStyleInline));
                        }
                        headerIndex++;
                    }
                    rowIndex++;
                    stringBuilder.AppendLine("</tr>");
                }

                stringBuilder.AppendLine("</table>");
            }
            string outputRep = stringBuilder.ToString();
            // string.Replace substitutes every identical copy of the placeholder, so repeated
            // copies of one placeholder share this single query run.
            input = input.Replace(textToReplace, outputRep);
            return input;
        }

        private static string DoSqlReplacement(string input)
        {
            string textToReplace = GetTextToReplace(input, SqlStartKeyword);
            // The placeholder becomes whatever DataLayer.GetValueAsString returns for the inner
            // query; if it returns 5, "Total: SQL(SELECT 5)" becomes "Total: 5".
            string outputRep = DataLayer.GetValueAsString(textToReplace.Remove(textToReplace.Length - 1, 1).Substring(SqlStartKeyword.Length));
            input = input.Replace(textToReplace, outputRep);
            return input;
        }

        /// <summary>
        /// Returns the keyword plus everything up to and including its matching closing
        /// parenthesis, found by counting nesting depth.
        /// </summary>
        private static string GetTextToReplace(string input, string keyword)
        {
            // The stack only tracks depth; the first push stands for the keyword's own opening
            // parenthesis.
            var stack = new Stack();
            stack.Push(null);
            // The search runs on an upper-cased copy, but the text is cut from the original input,
            // so the result keeps its casing and the case-sensitive Replace calls can find it.
            int startIndex = input.ToUpperInvariant().IndexOf(keyword, System.StringComparison.Ordinal);
            StringBuilder textToReplace = new StringBuilder();
            textToReplace.Append(input.Substring(startIndex, keyword.Length));
            var innerObjectKey = input.Substring(startIndex).Substring(keyword.Length);

            // For "SQL(SELECT MAX(x))" the depth goes from 1 to 2 at "(", back to 1 at the first
            // ")" and to 0 at the second, which ends the loop with the whole placeholder. Without
            // a matching closer the loop runs to the end of the input.
            foreach (char c in innerObjectKey)
            {
                if (c.Equals('('))
                {
                    stack.Push(null);
                }
                else if (c.Equals(')'))
                {
                    stack.Pop();
                }

                textToReplace.Append(c);

                if (stack.Count == 0)
                {
                    break;
                }
            }
            return textToReplace.ToString();
        }
    }
}
