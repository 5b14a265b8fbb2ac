/*
 * Reads sales order lines from RDR1 and writes a task id back to them. Each public query builds
 * only a WHERE clause and hands it to GetFromDatabase, which assembles one SELECT over RDR1 joined
 * to ORDR on DocEntry and maps every returned row to a SalesOrderLine.
 * UpdateTaskIdOnSalesOrderLine writes the same U_BOY_38_TASK_ID field that the queries filter on
 * and read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.Businesslogic;
using SBO.DataAccess;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
	public static class SalesOrderController
	{
		/// <summary>
		/// Targets exactly one line through DocEntry plus LineNum; if no line matches, the UPDATE
		/// changes nothing.
		/// </summary>
		public static void UpdateTaskIdOnSalesOrderLine(int docEntry, int lineNum, int taskId)
		{
			string sql;
			sql = string.Format("UPDATE RDR1 SET U_{0} = {1} WHERE DocEntry = {2} AND LineNum = {3}", "BOY_38_TASK_ID", taskId, docEntry, lineNum);
			DataLayer.ExecuteCommand(sql);
		}

		public static SalesOrderLine GetLine(int docEntry, int lineNum)
		{
			string condition = "";

			condition += string.Format(" WHERE T0.DocEntry = {0} AND T0.LineNum = {1} ", docEntry, lineNum);

			IEnumerable<SalesOrderLine> lines = GetFromDatabase(condition);

			// FirstOrDefault yields null when no row matches both keys, so callers must handle
			// null.
			return lines.FirstOrDefault();
		}

		/// <summary>
		/// Restricts to one sales order and to lines whose task id field equals taskDocEntry; the
		/// result is empty when none match.
		/// </summary>
		public static IEnumerable<SalesOrderLine> GetTaskLines(int salesOrderEntry, int taskDocEntry)
		{
			string condition = "";

			condition += string.Format(" WHERE T0.DocEntry = {0} AND T0.U_{1}={2} ", salesOrderEntry, "BOY_38_TASK_ID", taskDocEntry);

			return GetFromDatabase(condition);
		}

		public static List<SalesOrderLine> GetSalesOrderLinesForTaskIds(IEnumerable<int> taskDocEntries)
		{
			// Returns early without querying, because an empty sequence would produce "IN ()" in
			// the statement.
			if (!taskDocEntries.Any())
			{
				return new List<SalesOrderLine>();
			}

			// For ids 3 and 7 this gives "3,7", so the condition becomes "U_BOY_38_TASK_ID IN
			// (3,7)".
			string taskIds = string.Join(",", taskDocEntries.Select(x => x.ToString()).ToArray());
			// Besides the task ids, only lines with a ShipDate on or before today are returned.
			string whereCondition = string.Format(
				" WHERE T0.ShipDate <= '{0}' " +
				" AND T0.U_{1} IN ({2})",
				DateTimeHelper.PrepareAsSqlValue(DateTime.Today),
				"BOY_38_TASK_ID",
				taskIds);

			return GetFromDatabase(whereCondition);
		}

		/// <summary>
		/// The condition is appended after the join, so it must carry its own WHERE; an empty or
		/// null condition selects every line.
		/// </summary>
		static List<SalesOrderLine> GetFromDatabase(string whereCondition)
		{
			List<SalesOrderLine> result = new List<SalesOrderLine>();

			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.AppendFormat(" SELECT T0.DocEntry, ");
			str.AppendFormat(" T0.LineNum, ");
			str.AppendFormat(" T0.LineStatus, ");
			str.AppendFormat(" T0.ItemCode, ");
			str.AppendFormat(" T0.Dscription, ");
			str.AppendFormat(" T0.Price, ");
			str.AppendFormat(" T0.Currency, ");
			str.AppendFormat(" T0.Project, ");
			str.AppendFormat(" T0.OcrCode AS Profit1, ");
			// Every Profit2 to Profit5 alias is always selected, filled with '' when
			// multi-dimension cost accounting is off or a dimension is inactive, so the row
			// mapping below can read all five unconditionally.
			if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
			{
				str.AppendFormat(CostAccountingHelper.Dimension2().Active ? " T0.OcrCode2 AS Profit2, " : " '' AS Profit2, ");
				str.AppendFormat(CostAccountingHelper.Dimension3().Active ? " T0.OcrCode3 AS Profit3, " : " '' AS Profit3, ");
				str.AppendFormat(CostAccountingHelper.Dimension4().Active ? " T0.OcrCode4 AS Profit4, " : " '' AS Profit4, ");
				str.AppendFormat(CostAccountingHelper.Dimension5().Active ? " T0.OcrCode5 AS Profit5, " : " '' AS Profit5, ");
			}
			else
			{
				str.AppendFormat(" '' AS Profit2, ");
				str.AppendFormat(" '' AS Profit3, ");
				str.AppendFormat(" '' AS Profit4, ");
				str.AppendFormat(" '' AS Profit5, ");
			}
			str.AppendFormat(" T0.ShipDate, ");
			str.AppendFormat(" T0.U_{0}, ", "BOY_38_EXT_REM");
			str.AppendFormat(" T0.U_{0}, ", "BOY_38_TASK_ID");
			str.AppendFormat(" T0.Quantity, ");
			str.AppendFormat(" T0.OpenQty, ");
			// LineTotal prefers the foreign-currency total; for example TotalFrgn 0 falls back to
			// the local LineTotal.
			str.AppendFormat(" CASE ");
			str.AppendFormat(" WHEN T0.TotalFrgn > 0 THEN T0.TotalFrgn ");
			str.AppendFormat(" ELSE T0.LineTotal ");
			str.AppendFormat(" END AS LineTotal, ");
			str.AppendFormat(" T1.DocCur ");
			str.AppendFormat(" FROM RDR1 T0");
			str.AppendFormat(" JOIN ORDR T1 ON T0.DocEntry = T1.DocEntry");

			if (!string.IsNullOrEmpty(whereCondition))
			{
				str.AppendFormat(" {0} ", whereCondition);
			}

			IDataLayerReader reader = DataLayer.GetRecords(str.ToString());
			// The finally block closes the reader even when reading a row or building a line
			// throws.
			try
			{
				foreach (IDataLayerReaderRow row in reader.Rows)
				{
					double itemPrice = row.GetValueAsDouble("Price");
					string itemPriceCurrencyCode = row.GetValueAsString("Currency");
					B1Price price = new B1Price(new B1Currency(itemPriceCurrencyCode), itemPrice);
					double openQuantity = row.GetValueAsDouble("OpenQty");
					string itemCode = row.GetValueAsString("ItemCode");
					string itemDescription = row.GetValueAsString("Dscription");
					string project = row.GetValueAsString("Project");
					string profit1 = row.GetValueAsString("Profit1");
					string profit2 = row.GetValueAsString("Profit2");
					string profit3 = row.GetValueAsString("Profit3");
					string profit4 = row.GetValueAsString("Profit4");
					string profit5 = row.GetValueAsString("Profit5");
					string externalRemark = row.GetValueAsString("U_BOY_38_EXT_REM");
					int docEntry = row.GetValueAsInteger("DocEntry");
					int lineNum = row.GetValueAsInteger("LineNum");
					// Any status other than "C", including an empty one, counts as open.
					bool lineIsOpen = row.GetValueAsString("LineStatus") != "C";
					double lineTotal = row.GetValueAsDouble("LineTotal");
					double quantity = row.GetValueAsDouble("Quantity");
					string documentCurrencyCode = row.GetValueAsString("DocCur");
					// The column name must match the alias produced from "U_" plus the field name
					// in the SELECT.
					int taskId = row.GetValueAsInteger("U_BOY_38_TASK_ID");

					result.Add(new SalesOrderLine(docEntry, price, lineNum, quantity, openQuantity, itemCode, itemDescription, project, profit1, profit2, profit3, profit4, profit5, externalRemark, lineIsOpen, lineTotal, taskId, documentCurrencyCode));
				}
			}
			finally
			{
				reader.Close();
			}
			return result;
		}
	}
}
