/*
 * Splits a semicolon-separated list of variable definitions into SqlVariableEntry objects.
 */
using SAPbobsCOM;
using UniversalFunctions.Functions.SqlReport.Model;

namespace UniversalFunctions.Functions.SqlReport.Control
{
	using System.Collections.Generic;

	public static class SqlVariableParser
	{
		public static List<SqlVariableEntry> GetEntriesFromSqlVariable(string rawVariable)
		{
			var result = new List<SqlVariableEntry>();
			var entries = rawVariable.Split(new [] {';'}, System.StringSplitOptions.RemoveEmptyEntries);

			foreach (var entry in entries)
			{
				// The name follows one leading character and the value and type follow in
				// brackets. "%Cust[SQL:SELECT 1|A]" gives name "Cust", type "A", sql "SELECT 1"
				// and value "SQL". An entry without "|" throws.
				var varName = entry.Substring(1, entry.IndexOf("[")-1);
				var varValue = entry.Substring(entry.IndexOf("[") + 1, entry.Length - varName.Length - 3);
				var valueAndType = varValue.Split(new []{'|'});
				var varOrSql = valueAndType[0];
				var type = valueAndType[1];
				var sql = string.Empty;

				if (varOrSql.ToUpperInvariant().StartsWith("SQL:"))
				{
					sql = varOrSql.Substring(4);
					varOrSql = "SQL";
				}

				result.Add(new SqlVariableEntry(type,varOrSql,sql,varName, string.Format("[%{0}]",varName)));
			}

			return result;
		}
	}
}
