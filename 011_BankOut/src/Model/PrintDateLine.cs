/*
 * Holds one row of the bank export print. PrintController writes its properties into the 13 table
 * columns in the same order as the constructor parameters, from Hash to JournalRef. The balance
 * and both amounts are formatted as Danish numbers, and the three dates go through a date
 * formatter. All values are fixed at construction.
 */
using System;

namespace BankOut.Model
{
    public class PrintDateLine
    {
        public PrintDateLine(string hash, int invoice, string cardCode, string cardName, double balance, DateTime docDate, DateTime docDueDate, DateTime taxDate, string paymentReference,
                             double invoiceAmount, double paymentAmount, int bankRef, int journalRef)
        {
            Hash = hash;
            Invoice = invoice;
            CardCode = cardCode;
            CardName = cardName;
            Balance = balance;
            DocDate = docDate;
            DocDueDate = docDueDate;
            TaxDate = taxDate;
            PaymentReference = paymentReference;
            InvoiceAmount = invoiceAmount;
            PaymentAmount = paymentAmount;
            BankRef = bankRef;
            JournalRef = journalRef;
        }

        public string Hash { get; private set; }
        public int Invoice { get; private set; }
        public string CardCode { get; private set; }
        public string CardName { get; private set; }
        public double Balance { get; private set; }
        public DateTime DocDate { get; private set; }
        public DateTime DocDueDate { get; private set; }
        public DateTime TaxDate { get; private set; }
        public string PaymentReference { get; private set; }
        public double InvoiceAmount { get; private set; }
        public double PaymentAmount { get; private set; }
        /// <summary>
        /// A BankRef or JournalRef of 0 prints as an empty cell.
        /// </summary>
        public int BankRef { get; private set; }
        public int JournalRef { get; private set; }
    }
}
