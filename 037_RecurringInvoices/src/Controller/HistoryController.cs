/*
 * Records each generated recurring invoice or draft in the BOY_ABON_HIST user table and builds the
 * SQL that reports that history. AddEntry writes one row per created document. GetHistorySql joins
 * those rows to the OINV invoice table and the template table, with optional filters for template,
 * date and customer.
 */
using System;
using Elderix.Utilities;
using RecurringInvoices.Model;
using SBO.DI;

namespace RecurringInvoices.Controller
{
	public static class HistoryController
	{
		public static void AddEntry(DateTime selectedDate, InvoiceTemplate invoiceTemplate, string newDocEntry, bool saveAsDraft)
		{
			var userTable = new B1UserTable("BOY_ABON_HIST");

			userTable["U_BOY_DATE"].ValueAsDateTimeEx = selectedDate;
			userTable["U_BOY_BE"].ValueAsInteger = int.Parse(invoiceTemplate.DocEntry);
			// Exactly one of U_BOY_TE and U_BOY_DRTT receives the new document's entry: drafts
			// store it in U_BOY_DRTT and put 0 in U_BOY_TE. newDocEntry must be numeric, or
			// Convert.ToInt32 throws.
			userTable["U_BOY_TE"].ValueAsInteger = saveAsDraft ? 0 : Convert.ToInt32(newDocEntry);
			userTable["U_BOY_TT"].ValueAsString = "13";
			userTable["U_BOY_DRF"].ValueAsString = saveAsDraft ? "Y" : "N";
			userTable["U_BOY_DRTT"].ValueAsInteger = saveAsDraft ? Convert.ToInt32(newDocEntry) : 0;
			userTable.AddWithAutoCode(true);
			GC.Collect();
		}

		public static string GetHistorySql(int template, DateTime from, DateTime to, string cardcode)
		{
			string aftaleFilter = "WHERE 1=1 ";
			// A template of 0 means all templates. The always-true 1=1 lets the date and customer
			// clauses that follow always start with AND.
			if (template != 0)
			{
				aftaleFilter = "WHERE T0.U_BOY_BE = '" + template + "' ";
			}
			string datoFilter = string.Empty;
			// DateTime.MinValue marks an unset bound. Both bounds set gives an inclusive BETWEEN,
			// a single bound gives an open-ended range, and no bounds add no date condition.
			if (from != DateTime.MinValue && to != DateTime.MinValue)
			{
				datoFilter = "AND T0.U_BOY_DATE BETWEEN '" + from.ToString("yyyyMMdd") + "' AND '" + to.ToString("yyyyMMdd") + "'";
			}
			else if (from != DateTime.MinValue && to == DateTime.MinValue)
			{
				datoFilter = "AND T0.U_BOY_DATE >= '" + from.ToString("yyyyMMdd") + "' ";
			}
			else if (from == DateTime.MinValue && to != DateTime.MinValue)
			{
				datoFilter = "AND T0.U_BOY_DATE <= '" + to.ToString("yyyyMMdd") + "' ";
			}
			string kundeFilter = string.Empty;
			// A draft row has 0 in U_BOY_TE and so finds no invoice through the left join. For
			// rows flagged as drafts, the customer is matched on the template's U_BOY_FP instead.
			if (cardcode != string.Empty)
			{
				string kundeValue = StringHelper.PrepareAsSqlValue(cardcode);
				kundeFilter = "AND (T1.CardCode = N'" + kundeValue + "' OR (T0.U_BOY_DRF = 'Y' AND T2.U_BOY_FP = N'" + kundeValue + "')) ";
			}

			return "SELECT T0.U_BOY_DATE AS DATE, T0.U_BOY_BE AS TEMPLATE, T1.DocNum AS INVOICE, T1.DocEntry AS INVOICEENTRY, T2.U_BOY_FP AS CUSTOMER, T2.U_BOY_FPN AS CUSTOMERNAME, T1.DocTotal AS INVOICETOTAL, T0.U_BOY_DRF AS DRAFT " +
					"FROM [@BOY_ABON_HIST] T0 " +
					"LEFT JOIN OINV T1 " +
					"ON T0.U_BOY_TE = T1.DocEntry " +
					"LEFT JOIN [@BOY_ABON] T2 " +
					"ON T0.U_BOY_BE = T2.DocEntry " +
					aftaleFilter +
					datoFilter +
					kundeFilter +
					" ORDER BY T0.U_BOY_DATE";
		}
	}
}
