/*
 * Builds A/R invoices or invoice drafts through the DI API from a recurring invoice template,
 * copying the header fields and every template line, and filling date placeholders in the texts.
 * CreateInvoice fills the header first, then walks the template lines in order, then calls Add
 * once and returns its code. ReplaceDateVariables runs each text through the DateController
 * replacements in a fixed order. AllowFuturePostingDate reads the company setting from OADM, so a
 * caller can check it before passing a posting date that lies after today.
 */
using System;
using RecurringInvoices.Model;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Creates the A/R invoices (or drafts of them) of due invoice templates through the DI API
    /// </summary>
    public static class InvoiceController
    {
        /// <summary>
        /// Whether the company allows documents with a posting date after today
        /// </summary>
        public static bool AllowFuturePostingDate()
        {
            // Only the exact value "Y" gives true; any other value counts as not allowed.
            return DataLayer.GetValueAsString("SELECT AllowFuPos FROM OADM") == "Y";
        }

        /// <summary>
        /// Adds one A/R invoice, or a draft of one, from the template. The invoice is posted on
        /// invoiceDate; the date variables in its texts ([Month], [Year], DATE[...] etc.) are filled
        /// from invoiceDay, the template day invoiced. Localizations with sales tax (US, CA, IN) take
        /// the lines' tax group as tax code. Returns the DI result: 0 when added.
        /// </summary>
        public static int CreateInvoice(InvoiceTemplate invoiceTemplate, DateTime invoiceDate, DateTime invoiceDay, bool saveAsDraft, string localization)
        {
            // A draft is created as an oDrafts object, and DocObjectCode set below tells it which
            // document type it drafts, here an invoice.
            var invoice = (Documents)Connection.SboCompany.GetBusinessObject(saveAsDraft ? BoObjectTypes.oDrafts : BoObjectTypes.oInvoices);
            if (saveAsDraft)
            {
                invoice.DocObjectCode = BoObjectTypes.oInvoices;
            }

            invoice.CardCode = invoiceTemplate.CardCode;
            // Document date and tax date both take invoiceDate, while the texts are filled from
            // invoiceDay, so the two dates may differ.
            invoice.DocDate = invoiceDate;
            invoice.TaxDate = invoiceDate;
            invoice.Comments = ReplaceDateVariables(invoiceTemplate.Comment, invoiceDay);
            invoice.NumAtCard = ReplaceDateVariables(invoiceTemplate.CustomerRefNumber, invoiceDay);
            invoice.DiscountPercent = invoiceTemplate.DiscountPercentage;
            // Optional header fields are set only when the template holds a value, and each uses
            // its own sentinel: series and shipping type must be above 0, payment terms must not
            // be -1, contact and sales employee must not be 0, and strings must not be empty.
            if (invoiceTemplate.DocumentSeriesCode > 0)
            {
                invoice.Series = invoiceTemplate.DocumentSeriesCode;
            }
            if (!string.IsNullOrEmpty(invoiceTemplate.Currency))
            {
                invoice.DocCurrency = invoiceTemplate.Currency;
            }
            // Because the sentinel here is -1, a payment terms code of 0 is still passed on.
            if (invoiceTemplate.PaymentTermsCode != -1)
            {
                invoice.PaymentGroupCode = invoiceTemplate.PaymentTermsCode;
            }
            if (invoiceTemplate.ContactPersonCode != 0)
            {
                invoice.ContactPersonCode = invoiceTemplate.ContactPersonCode;
            }
            if (invoiceTemplate.SalesEmployeeCode != 0)
            {
                invoice.SalesPersonCode = invoiceTemplate.SalesEmployeeCode;
            }
            if (!string.IsNullOrEmpty(invoiceTemplate.Project))
            {
                invoice.Project = invoiceTemplate.Project;
            }
            if (invoiceTemplate.ShippingTypeCode > 0)
            {
                invoice.TransportationCode = invoiceTemplate.ShippingTypeCode;
            }
            if (!string.IsNullOrEmpty(invoiceTemplate.Indicator))
            {
                invoice.Indicator = invoiceTemplate.Indicator;
            }

            // Computed once before the loop; it decides whether each line's VatGroup value goes
            // into the line's TaxCode or into its VatGroup.
            bool salesTax = localization == "US" || localization == "CA" || localization == "IN";
            for (int index = 0; index < invoiceTemplate.Lines.Count; index++)
            {
                var templateLine = invoiceTemplate.Lines[index];
                // The DI Lines collection already holds one line, so Add is called only from the
                // second template line on, and each set below writes to the current line.
                if (index > 0)
                {
                    invoice.Lines.Add();
                }

                invoice.Lines.ItemCode = templateLine.ItemCode;
                invoice.Lines.ItemDescription = ReplaceDateVariables(templateLine.Description, invoiceDay);
                invoice.Lines.Quantity = templateLine.Quantity;
                if (!string.IsNullOrEmpty(templateLine.Currency))
                {
                    invoice.Lines.Currency = templateLine.Currency;
                }
                invoice.Lines.UnitPrice = templateLine.UnitPrice;
                invoice.Lines.DiscountPercent = templateLine.DiscountPercentage;
                if (!string.IsNullOrEmpty(templateLine.VatGroup))
                {
                    if (salesTax)
                    {
                        invoice.Lines.TaxCode = templateLine.VatGroup;
                    }
                    else
                    {
                        invoice.Lines.VatGroup = templateLine.VatGroup;
                    }
                }
                if (!string.IsNullOrEmpty(templateLine.Warehouse))
                {
                    invoice.Lines.WarehouseCode = templateLine.Warehouse;
                }
                if (!string.IsNullOrEmpty(templateLine.Project))
                {
                    invoice.Lines.ProjectCode = templateLine.Project;
                }
                if (templateLine.SalesEmployeeCode != 0)
                {
                    invoice.Lines.SalesPersonCode = templateLine.SalesEmployeeCode;
                }
                if (!string.IsNullOrEmpty(templateLine.CostingCode))
                {
                    invoice.Lines.CostingCode = templateLine.CostingCode;
                }
                if (!string.IsNullOrEmpty(templateLine.CostingCode2))
                {
                    invoice.Lines.CostingCode2 = templateLine.CostingCode2;
                }
                if (!string.IsNullOrEmpty(templateLine.CostingCode3))
                {
                    invoice.Lines.CostingCode3 = templateLine.CostingCode3;
                }
                if (!string.IsNullOrEmpty(templateLine.CostingCode4))
                {
                    invoice.Lines.CostingCode4 = templateLine.CostingCode4;
                }
                if (!string.IsNullOrEmpty(templateLine.CostingCode5))
                {
                    invoice.Lines.CostingCode5 = templateLine.CostingCode5;
                }
            }

            // Add is called once for the whole document; 0 means it was added, and any other value
            // is a DI error code handed back to the caller unchanged.
            int result = invoice.Add();
            // A full garbage collection runs on every call, after Add and before returning, so its
            // cost is paid once per invoice.
            GC.Collect();
            return result;
        }

        /// <summary>
        /// Fills the date variables of a text from the template day invoiced, e.g. "[Month] [Year]"
        /// on 2024-03-01 gives "March 2024".
        /// </summary>
        private static string ReplaceDateVariables(string text, DateTime invoiceDay)
        {
            // Null and empty texts are returned unchanged, so template fields may be left blank.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // The replacements run in this fixed order, each on the text the previous one
            // returned; DaysInMonthReplace, MonthReplace and YearReplace receive only a number
            // taken from invoiceDay, while AdvancedReplace and DayReplace receive the whole date.
            text = DateController.AdvancedReplace(text, invoiceDay);
            text = DateController.DaysInMonthReplace(text, invoiceDay.Month);
            text = DateController.MonthReplace(text, invoiceDay.Month);
            text = DateController.DayReplace(text, invoiceDay);
            return DateController.YearReplace(text, invoiceDay.Year);
        }
    }
}
