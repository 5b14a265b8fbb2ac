using System.Collections.Generic;
using RecurringInvoices.Model;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Orders invoice templates by card code, then by template DocEntry, so the invoices of one
    /// customer are created one after the other
    /// </summary>
    internal class CompareInvoiceTemplatesByCardCode : IComparer<InvoiceTemplate>
    {
        public int Compare(InvoiceTemplate x, InvoiceTemplate y)
        {
            int result = string.CompareOrdinal(x.CardCode, y.CardCode);
            return result != 0 ? result : string.CompareOrdinal(x.DocEntry, y.DocEntry);
        }
    }
}
