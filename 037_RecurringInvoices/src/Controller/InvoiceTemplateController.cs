/*
 * Refreshes recurring invoice template lines flagged with U_BOY_UPDA = 'Y' with the current item
 * price, currency, description, VAT group and sales employee. It then keeps each template header's
 * U_BOY_TOT equal to the discounted sum of its line totals. Both refresh methods refuse to run
 * while a BOY_ABON_MAIN form is open. They do all their writes in one transaction, which is rolled
 * back and the error rethrown on any failure. UpdateInvoiceTemplateLineSqlString uses the stored
 * configuration to choose which line columns a refresh overwrites. The remaining update methods
 * fill empty or missing header columns on templates from the customer's business partner record.
 */
using System;
using System.Globalization;
using System.Text;
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;
using RecurringInvoices.Model;
using RecurringInvoices.LRF;

namespace RecurringInvoices.Controller
{
	public static class InvoiceTemplateController
	{
		///<summary>
		/// Update the invoice template lines with the latest information in SAP Business One, but only if the users has selected this in the settings
		/// </summary>
        internal static void UpdateTableLinesWithLatestInformation()
		{
            // Read once, this is the currency given to any line whose price lookup returns an
            // empty currency.
            var localCurrency = ((Company)SBO.DI.Connection.SboCompany).GetCompanyService().GetAdminInfo().LocalCurrency;
            // The check runs before the transaction starts, so an open template form leaves all
            // data unchanged.
            if (RecurringInvoiceTemplateFormsAreOpen())
            {
                throw new OpenRecurringInvoiceTemplateFormsException();
            }

            Transactions.Start();

			try
			{
				// The inner joins skip lines whose template, customer or item row is missing, so
				// those lines keep their old values.
				B1Recordset invoices = new B1Recordset(
					"SELECT T0.DocEntry, T0.LineId, T0.U_BOY_ART, T0.U_BOY_DIS, T0.U_BOY_AMO, T1.U_BOY_FP, T2.ECVatGroup, T2.SlpCode, T3.ItemName " +
					"FROM [@BOY_ABON_LINES] T0 " +
					"JOIN [@BOY_ABON] T1 ON T1.DocEntry = T0.DocEntry " +
					"JOIN OCRD T2 ON T2.CardCode = T1.U_BOY_FP " +
					"JOIN OITM T3 ON T3.ItemCode = T0.U_BOY_ART " +
					"WHERE T0.U_BOY_UPDA = 'Y'");

				while (!invoices.EoF)
				{
                    var bob = new B1BOB();
					string docEntry = invoices.GetValueAsString("DocEntry");
					string lineId = invoices.GetValueAsString("LineId");
					string artikel = invoices.GetValueAsString("U_BOY_ART");
					string beskrivelse = invoices.GetValueAsString("ItemName");
					double mængde = invoices.GetValueAsDouble("U_BOY_AMO");
					double rabat = invoices.GetValueAsDouble("U_BOY_DIS");
					string debitor = invoices.GetValueAsString("U_BOY_FP");

					// Prices are looked up for the current date and the line's quantity, for the
					// template's customer.
					B1BOB.ItemPriceObject priceObject = bob.GetItemPrice(debitor, artikel, mængde, DateTime.Now);
					double pris = priceObject.Price;
					string valuta = localCurrency;
					if (priceObject.Currency != string.Empty)
					{
						valuta = priceObject.Currency;	
					}
					double lineTotal = GetLineTotal(mængde, pris, rabat);
					string momsgruppe = invoices.GetValueAsString("ECVatGroup");
					// An empty customer VAT group, or the literal text "NULL", falls back to the
					// company default in OADM. That default is queried again for every such line.
					string momsgruppeSomBrugesIFakturaen = string.IsNullOrEmpty(momsgruppe) || momsgruppe == "NULL" ? B1Recordset.GetStringValueFromSQL("SELECT DfSVATItem FROM OADM") : momsgruppe;
					int salgsmedarbejder = invoices.GetValueAsInteger("SlpCode");

					B1Recordset.DoQuery(UpdateInvoiceTemplateLineSqlString(docEntry, lineId, beskrivelse, pris, momsgruppeSomBrugesIFakturaen, salgsmedarbejder, valuta, lineTotal));
					
					GC.Collect();

					// The header total is recomputed after every refreshed line, so a template
					// with three flagged lines is summed three times, and the last sum is the one
					// that stays.
					UpdateTotalsOnHeaderTable(docEntry);
					invoices.MoveNext();
				}

				Transactions.EndAndCommit();
				Notification.StatusbarClear();
				Notification.StatusbarSuccess(Translation.UpdateSuccesfull);
			}
			catch
			{
				Transactions.EndAndRollback();
				throw;
			}
		}

		internal static void UpdateInvoiceTemplatesWithShippingTypeIfUpgradeFromBefore2920()
		{
			// Only templates without a shipping type are touched. When the customer has no OCRD
			// row or no ship type, the subquery yields NULL and -1 is stored.
			B1Recordset.DoQuery("UPDATE [@BOY_ABON] SET U_BOY_STY = ISNULL((SELECT TS0.ShipType FROM OCRD TS0  WHERE TS0.CardCode = U_BOY_FP),-1) WHERE U_BOY_STY IS NULL");
			GC.Collect();
		}

        internal static void UpdateInvoiceTemplatesWithIndicator()
        {
            // Fills empty or NULL indicators from the customer's OCRD row. When none is found, the
            // value is set to an empty string.
            B1Recordset.DoQuery("UPDATE [@BOY_ABON] SET U_BOY_INDI = ISNULL((SELECT TS0.Indicator FROM OCRD TS0 WHERE TS0.CardCode = U_BOY_FP),'') WHERE (U_BOY_INDI = '' OR U_BOY_INDI IS NULL)");
            GC.Collect();
        }

		private static bool RecurringInvoiceTemplateFormsAreOpen()
		{
			return B1Form.GetFormsOfType("BOY_ABON_MAIN").Length > 0;
		}

		/// <summary>
		/// The discount is a percentage. For example, quantity 4, unit price 25 and discount 10
		/// gives 100 × 0.9 = 90. A discount of 0 keeps the full amount and 100 gives 0.
		/// </summary>
		internal static double GetLineTotal(double quantity, double unitPrice, double discountPercentage)
		{
			return GetLineTotalBeforeDiscount(quantity, unitPrice)*(1 - discountPercentage/100);
		}

		private static double GetLineTotalBeforeDiscount(double quantity, double unitPrice)
		{
			return quantity*unitPrice;
		}

		internal static void UpdateInvoiceTemplatesWithDiscountPercentageIfUpgradeFromBefore2920()
		{
			// Does nothing once any template has a nonzero discount. Otherwise it copies each
			// customer's OCRD discount to that customer's templates. The join yields one row per
			// template, so a customer with several templates is updated once per template.
			double count = B1Recordset.GetDoubleValueFromSQL("SELECT COUNT(*) FROM [@BOY_ABON] WHERE U_BOY_DIS != '0'");
			if (count == 0)
			{
				var discounts = new B1Recordset("SELECT OCRD.CardCode, OCRD.Discount, [@BOY_ABON].DocEntry AS DocEntry FROM OCRD INNER JOIN [@BOY_ABON] ON OCRD.CardCode = U_BOY_FP WHERE OCRD.Discount != '0'");
				while(!discounts.EoF)
				{
					// InvariantCulture keeps '.' as the decimal separator whatever the user's
					// locale, so 12.5 is never written as 12,5.
					string sql = "UPDATE [@BOY_ABON] SET U_BOY_DIS = '" + discounts.GetValueAsDouble("Discount").ToString(CultureInfo.InvariantCulture) + "' WHERE U_BOY_FP = '" + EscapeSqlValue(discounts.GetValueAsString("CardCode")) + "'";
					B1Recordset.DoQuery(sql);
					GC.Collect();

					UpdateTotalsOnHeaderTable(discounts.GetValueAsString("DocEntry"));
					discounts.MoveNext();
				}
				GC.Collect();
			}
		}

		/// <summary>
		/// Same refresh as the parameterless overload, but it is limited to the templates returned
		/// by dueRecurringInvoicesSql, which must yield a DocEntry column. Prices are looked up for
		/// invoiceDate instead of the current date.
		/// </summary>
		internal static void UpdateTableLinesWithLatestInformation(DateTime invoiceDate, string dueRecurringInvoicesSql)
		{
			if (RecurringInvoiceTemplateFormsAreOpen())
			{
				throw new OpenRecurringInvoiceTemplateFormsException();
			}

			B1Recordset dueInvoices = new B1Recordset(dueRecurringInvoicesSql);

			Transactions.Start();
			try
			{
				while(!dueInvoices.EoF)
				{
					string docEntry = dueInvoices.GetValueAsString("DocEntry");
					B1Recordset invoices = new B1Recordset("SELECT T0.DocEntry, T0.LineId, T0.U_BOY_ART, T0.U_BOY_AMO, T0.U_BOY_DIS, T1.U_BOY_FP, T2.ECVatGroup, T2.SlpCode, T3.ItemName " +
					"FROM [@BOY_ABON_LINES] T0 " +
					"JOIN [@BOY_ABON] T1 ON T1.DocEntry = T0.DocEntry " +
					"JOIN OCRD T2 ON T2.CardCode = T1.U_BOY_FP " +
					"JOIN OITM T3 ON T3.ItemCode = T0.U_BOY_ART " +
					"WHERE T0.DocEntry = '" + docEntry + "' AND T0.U_BOY_UPDA = 'Y'");

					while (!invoices.EoF)
					{
                        var bob1 = new B1BOB();
						string kunde = invoices.GetValueAsString("U_BOY_FP");
						string lineId = invoices.GetValueAsString("LineId");
						string artikel = invoices.GetValueAsString("U_BOY_ART");
						string artikelBeskrivelse = invoices.GetValueAsString("ItemName");
						double antal = invoices.GetValueAsDouble("U_BOY_AMO");
						double rabat = invoices.GetValueAsDouble("U_BOY_DIS");
						B1BOB.ItemPriceObject itemPriceObject = bob1.GetItemPrice(kunde, artikel, antal, invoiceDate);
						double pris = itemPriceObject.Price;
						string moms = invoices.GetValueAsString("ECVatGroup");
						string momsSomAnvendes;
						if (string.IsNullOrEmpty(moms) || moms == "NULL")
						{
							momsSomAnvendes = B1Recordset.GetStringValueFromSQL("SELECT DfSVATItem FROM OADM");
						}
						else
						{
							momsSomAnvendes = moms;
						}
						int salgsmedarbejder = invoices.GetValueAsInteger("SlpCode");
						// Unlike the other overload, the local currency is fetched again for every
						// line.
						string valuta = ((Company) SBO.DI.Connection.SboCompany).GetCompanyService().GetAdminInfo().LocalCurrency;
						if (itemPriceObject.Currency != string.Empty)
						{
							valuta = itemPriceObject.Currency;	
						}
						double lineTotal = GetLineTotal(antal, pris, rabat);
						B1Recordset.DoQuery(UpdateInvoiceTemplateLineSqlString(docEntry, lineId, artikelBeskrivelse, pris, momsSomAnvendes, salgsmedarbejder, valuta, lineTotal));
						
						GC.Collect();

						UpdateTotalsOnHeaderTable(docEntry);
						invoices.MoveNext();
					}

					dueInvoices.MoveNext();
				}

				GC.Collect();
				Transactions.EndAndCommit();
				Notification.StatusbarClear();
				Notification.StatusbarSuccess(Translation.UpdateSuccesfull);
			}
			catch
			{
				Transactions.EndAndRollback();
				throw;
			}
		}

		/// <summary>
		/// The no-op assignments DocEntry = DocEntry and LineId = LineId bracket the optional
		/// columns. Every optional clause can therefore end with a comma, and the statement stays
		/// valid even when all four update options are off.
		/// </summary>
		private static string UpdateInvoiceTemplateLineSqlString(string docEntry, string lineId, string beskrivelse, double pris,
												 string momsgruppe, int salgsmedarbejder, string valuta, double lineTotal)
		{
		    Configuration configuration = ConfigurationController.GetConfiguration();
            StringBuilder sb = new StringBuilder();
			sb.AppendFormat("UPDATE [@{0}] ", "BOY_ABON_LINES");
			sb.AppendFormat("SET ");
			sb.AppendFormat("DocEntry = DocEntry, ");
		    if (configuration.UpdateLineDescription)
		    {
                sb.AppendFormat("U_{0} = '{1}', ", "BOY_DESC", EscapeSqlValue(beskrivelse));
		    }
		    if(configuration.UpdatePriceAndCurrency)
		    {
                // The price is written as a bare number and the line total as a quoted value, both
                // with InvariantCulture.
                sb.AppendFormat("U_{0} =  {1} , ", "BOY_PRI", pris.ToString(CultureInfo.InvariantCulture));
                sb.AppendFormat("U_{0} = '{1}', ", "BOY_CUR", EscapeSqlValue(valuta));
                sb.AppendFormat("U_{0} = '{1}', ", "BOY_TOT", lineTotal.ToString(CultureInfo.InvariantCulture));
		    }
            if (configuration.UpdateSalesEmployee)
		    {				
                sb.AppendFormat("U_{0} = '{1}', ", "BOY_SAL", salgsmedarbejder);
		    }
            if (configuration.UpdateVatGroup)
		    {
                sb.AppendFormat("U_{0} = '{1}', ", "BOY_VATG", EscapeSqlValue(momsgruppe));
		    }
			sb.AppendFormat("LineId = LineId ");
			sb.AppendFormat("WHERE DocEntry = '{0}' ", docEntry);
			sb.AppendFormat("AND LineId = '{0}' ", lineId);

			return sb.ToString();
		}

		private static string EscapeSqlValue(string value)
		{
			// Doubles each single quote, so it's becomes it''s inside a SQL literal. Null is
			// returned unchanged.
			return value == null ? null : value.Replace("'", "''");
		}

		private static void UpdateTotalsOnHeaderTable(string docEntry)
		{
			// The header discount is applied on top of line totals that already include their line
			// discounts. For example, lines of 60 and 40 with a header discount of 10 give 100 ×
			// 0.9 = 90.
			double sumBeforeDiscount = B1Recordset.GetDoubleValueFromSQL("SELECT Sum(U_BOY_TOT) FROM [@BOY_ABON_LINES] WHERE DocEntry = '" + docEntry + "'");
			double discountPercentage = B1Recordset.GetDoubleValueFromSQL("SELECT U_BOY_DIS FROM [@BOY_ABON] WHERE DocEntry = '" + docEntry + "'");
			double discount = sumBeforeDiscount*(1 - discountPercentage/100);
			B1Recordset.DoQuery("UPDATE [@BOY_ABON] SET U_BOY_TOT='" + discount.ToString(CultureInfo.InvariantCulture) + "' WHERE DocEntry='" + docEntry + "'");
			GC.Collect();
		}

		/// <summary>
		/// Returns true as soon as any line of any due template has U_BOY_UPDA = 'Y'. Both loops
		/// stop at the first match, and false means no due template has such a line.
		/// </summary>
		public static bool HasUpdateableRecurringInvoiceLines(DateTime date, WizardParameters wizardParameters)
		{
			bool hasUpdateableInvoiceLines = false;

			var dueRecurringInvoices = new B1Recordset(DueInvoiceController.DueInvoiceTemplatesSql(date, wizardParameters, false));
			while (!dueRecurringInvoices.EoF && !hasUpdateableInvoiceLines)
			{
				int entry = dueRecurringInvoices.GetValueAsInteger("DocEntry");
				var invoices = new B1Recordset("SELECT * FROM [@BOY_ABON_LINES] WHERE DocEntry='" + entry + "'");
				while (!invoices.EoF && !hasUpdateableInvoiceLines)
				{
					string opdater = invoices.GetValueAsString("U_BOY_UPDA");
					if (opdater == "Y")
					{
						hasUpdateableInvoiceLines = true;
					}

					invoices.MoveNext();
				}
				dueRecurringInvoices.MoveNext();
			}

			return hasUpdateableInvoiceLines;
		}
	}
}
