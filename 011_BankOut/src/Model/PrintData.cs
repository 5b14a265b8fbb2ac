/*
 * Carries header values and a list of PrintDateLine rows for one printout; the constructor sets
 * all header values, and afterwards only Lines can be replaced.
 */
using System.Collections.Generic;

namespace BankOut.Model
{
    public class PrintData
    {
		public PrintData(string number, string configCode, string date, string bankAccount, string comments, double invoiceTotal, double paymentTotal, List<PrintDateLine> lines)
		{
			this.Number = number;
			this.ConfigCode = configCode;
			this.Date = date;
			this.BankAccount = bankAccount;
			this.Comments = comments;
			this.InvoiceTotal = invoiceTotal;
			this.PaymentTotal = paymentTotal;
			// The list is stored by reference, so later changes to the caller's list show here.
			this.Lines = lines;
		}
		public string Number { get; private set; }

		public string ConfigCode { get; private set; }

		public string Date { get; private set; }

		public string BankAccount { get; private set; }

		public string Comments { get; private set; }

		public double InvoiceTotal { get; private set; }

		public double PaymentTotal { get; private set; }

		public List<PrintDateLine> Lines { get; set; }
	}
}
