/*
 * Holds one row of an invoice preview: whether to invoice it, the template's document entry, the
 * customer code and name, and the template total, all fixed at construction. Instances sort by
 * customer code, then by template document entry.
 */
using System;

namespace RecurringInvoices.Model
{
    public class InvoiceWizardPreviewLine : IComparable<InvoiceWizardPreviewLine>
    {
        internal InvoiceWizardPreviewLine(bool invoiceThis, string invoiceTemplateDocEntry, string cardCode,
            string cardName, double invoiceTemplateDocTotal)
        {
            InvoiceThis = invoiceThis;
            InvoiceTemplateDocEntry = invoiceTemplateDocEntry;
            CardCode = cardCode;
            CardName = cardName;
            InvoiceTemplateDocTotal = invoiceTemplateDocTotal;
        }

        internal bool InvoiceThis { get; private set; }
        internal string InvoiceTemplateDocEntry { get; private set; }
        internal string CardCode { get; private set; }
        internal string CardName { get; private set; }
        internal double InvoiceTemplateDocTotal { get; private set; }

        /// <summary>
        /// Both keys are compared as strings with string.CompareTo, which is culture-sensitive and
        /// not numeric, so a DocEntry of "10" sorts before "9". Equal CardCode and DocEntry give 0,
        /// whatever the other fields hold.
        /// </summary>
        public int CompareTo(InvoiceWizardPreviewLine other)
        {
            // A null value means that this object is greater.
            if (other == null)
            {
                return 1;
            }

            if (CardCode.CompareTo(other.CardCode) != 0)
            {
                return CardCode.CompareTo(other.CardCode);
            }

            if (InvoiceTemplateDocEntry.CompareTo(other.InvoiceTemplateDocEntry) == 0)
            {
                return 0;
            }

            return InvoiceTemplateDocEntry.CompareTo(other.InvoiceTemplateDocEntry);
        }
    }
}
