/*
 * Creates one incoming payment through the DI API and reports the keys of what was added. Any
 * document number other than -1 pays a single invoice or down payment. A docNum of -1 pays every
 * invoice and journal entry listed for the customer in [@BOY_ACCOUNT_BANK], less the amount of a
 * duplicate row. On success the payment key and a journal reference come back through the out
 * parameters. On failure both are -1 and the method returns false.
 */
using System;
using System.Globalization;
using Elderix.Utilities;
using SAPbobsCOM;
using SBO.DI;
using Documents = SBO.DI.B1BusinessObjects.Documents;
using Payments = SBO.DI.B1BusinessObjects.Payments;

namespace BankIn.Control
{
    public static class PaymentController
    {
        /// <summary>
        ///     Create a payment
        /// </summary>
        public static bool CreatePayment(string cardCode,
            string cardName,
            string transferAccount,
            DateTime transferDate,
            double transferSum,
            int docNum,
            BoRcptInvTypes type,
            out int bankRef,
            out int journalRef)
        {
            // The template object is filled in step by step and added once at the end.
            var payment = Payments.IncomingPayments.TemplateObject;

            payment.CardCode = cardCode;
            payment.CardName = cardName;
            payment.DocDate = transferDate;

            // Hvis indbetaling drejer sig om en faktura eller en forudbetaling
            if (docNum != -1)
            {
                payment.Invoices.InvoiceType = type;

                // Any other type leaves DocEntry unset; only invoice and down payment numbers are
                // turned into entries.
                if (type == BoRcptInvTypes.it_Invoice)
                {
                    payment.Invoices.DocEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInvoices, docNum.ToString(CultureInfo.InvariantCulture));
                }
                else if (type == BoRcptInvTypes.it_DownPayment)
                {
                    payment.Invoices.DocEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oDownPayments, docNum.ToString(CultureInfo.InvariantCulture));
                }

                payment.TransferAccount = transferAccount;
                payment.TransferDate = transferDate;
                payment.TransferSum = transferSum;
                payment.Remarks = "FIK Indbetaling - Bankmodul";
            }
            else  // Hvis indbetaling drejer sig om flere bilag
            {
                double dublikatBeløb = 0;
                
                const string selectSql = "SELECT * FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'{0}'";

                string selectQuery = string.Format(selectSql, StringHelper.PrepareAsSqlValue(cardCode));

                var rs = new B1Recordset(selectQuery);

                // c counts attached lines. The first row uses the line the payment already has,
                // and each later row needs Add first.
                int c = 0;
                while (!rs.EoF)
                {
                    var transNo = rs.GetValueAsString("U_BOY_BITY");

                    // Hvis det er en faktura linje
                    if (transNo == "13" || transNo == "30")
                    {
                        // Add row, if a document is on the payment already
                        if (c > 0)
                        {
                            payment.Invoices.Add();
                        }

                        // This holds the U_BOY_BINR number that identifies the invoice or journal
                        // entry.
                        var docAmount = rs.GetValueAsString("U_BOY_BINR");

                        switch (transNo)
                        {
                            case "13":
                                payment.Invoices.InvoiceType = BoRcptInvTypes.it_Invoice;
                                break;
                            case "30":
                                payment.Invoices.InvoiceType = BoRcptInvTypes.it_JournalEntry;
                                break;
                        }

                        // A journal entry line is linked by the entry's TransId, found from its number.
                        var journalEntry = new SBO.DataAccess.DataLayerCommand("SELECT TransId FROM OJDT WHERE Number = @Number");
                        // The number is parsed and bound before the row type is checked, so it
                        // must be an integer for type 13 rows as well.
                        journalEntry.AddParameter("@Number", Convert.ToInt32(docAmount, CultureInfo.InvariantCulture));
                        // Type 30 resolves the number through OJDT.Number to its TransId; type 13
                        // resolves the invoice number to its DocEntry.
                        int docEntry = transNo == "30" ? SBO.DataAccess.DataLayer.GetValueAsInteger(journalEntry) : Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInvoices, docAmount.ToString(CultureInfo.InvariantCulture));
                        payment.Invoices.DocEntry = docEntry;
                        c++;
                    }
                    // Hvis det er en dubletbeløb linje
                    if (transNo == "-999")
                    {
                        var deb = rs.GetValueAsDouble("U_BOY_DEB");
                        var cre = rs.GetValueAsDouble("U_BOY_CRE");

                        // Debit is used when it is positive, otherwise credit. A later -999 row
                        // replaces an earlier one instead of adding to it.
                        dublikatBeløb = deb > 0 ? deb : cre;
                    }

                    rs.MoveNext();
                }

                payment.TransferAccount = transferAccount;
                payment.TransferDate = transferDate;
                // Example: a transfer of 1000.00 with a -999 row of debit 50.00 posts 950.00.
                payment.TransferSum = transferSum - dublikatBeløb;
                payment.Remarks = "FIK Indbetaling - Bankmodul - Flere bilag";
            }

            // Add returns 0 on success; any other code is treated as failure.
            if (payment.Add() != 0)
            {
                bankRef = -1;
                journalRef = -1;

                return false;
            }
            else
            {
                // The new key is read straight after Add, so it belongs to this payment.
                bankRef = GetNewObjectKey.KeyAsInteger;
                journalRef = IncomingPaymentController.GetTransIdFromDocEntry();
            }
            return true;
        }
    }
}
