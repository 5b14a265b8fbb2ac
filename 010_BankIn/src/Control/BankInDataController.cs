/*
 * Posts incoming payments for the rows of a bank-import datasource inside one transaction, and
 * commits only when every row succeeds. AddData walks the rows. Rows flagged U_BOY_AUTO get a
 * payment against a single invoice or down payment through AddAuto, and rows flagged U_BOY_KONT
 * get an account-balance payment through AddAccountBalance. Both helpers write the new payment and
 * journal numbers back into the row. On failure they append an Error and set the shared
 * errorsFound flag, which AddData checks after the loop to decide between commit and rollback.
 */
using System;
using System.Collections.Generic;
using BankIn.Model;
using BankIn.View;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;

namespace BankIn.Control
{
    public static class BankInDataController
    {
        public static bool AddData(int antalAutomatiske, string transferAccount, B1DBDatasource dbds)
        {
            // The bar's maximum is antalAutomatiske, but it advances once for every datasource
            // row, whichever flags the row has.
            var progressbar = new B1Progressbar("Opretter automatiske betalinger", antalAutomatiske, false);
            progressbar.Value = 0;
            // The transaction begun here spans every payment created in the loop, so a single
            // failed row rolls back the payments of all rows.
            Transactions.Start();
            
            try
            {
                bool errorsFound = false;
                var errorResult = new List<Error>();
                int i2 = 0;
                for (int i = 0; i < dbds.Size; i++)
                {
                    bool auto = dbds.GetValueAsBoolean("U_BOY_AUTO", i);
                    bool checkBalance = dbds.GetValueAsBoolean("U_BOY_KONT", i);
                    string cardcode = dbds.GetValueAsString("U_BOY_CUSC", i);
                    string cardname = dbds.GetValueAsString("U_BOY_CUSN", i);
                    int docNum = dbds.GetValueAsInteger("U_BOY_INV", i);
                    DateTime transferDate = dbds.GetValueAsDateTime("U_BOY_DATO", i);
                    double transferSum = dbds.GetValueAsDouble("U_BOY_BAMO", i);
                
                                        
                    // A row with both flags set gets two payments. The account-balance one runs
                    // second, so its numbers overwrite those AddAuto wrote into U_BOY_REFB and
                    // U_BOY_REFJ.
                    if (auto)
                    {
                        AddAuto(i, dbds, transferAccount, errorResult, ref errorsFound, cardcode, cardname, docNum, transferDate, transferSum);
                    }

                    if (checkBalance)
                    {
                        AddAccountBalance(i, dbds, transferAccount, errorResult, ref errorsFound, cardcode, cardname, transferDate, transferSum);
                    }
                
                
                    i2++;
                    progressbar.Text = string.Format("Opretter automatiske betalinger ({0}/{1})",i2,antalAutomatiske);
                    progressbar.Value += 1;
                }
                progressbar.Stop();
                // Set to null so the catch block below does not stop the bar a second time if a
                // later step, such as opening the error form, throws.
                progressbar = null;
                System.GC.Collect();
                if (errorsFound)
                {
                    Transactions.EndAndRollback();
                    Notification.StatusbarError("En eller flere fejl opstod. Viser resultat");
                    ErrorForm.OpenForm(errorResult);

                    // The rollback undoes the payments, so the document and journal numbers
                    // written into the rows no longer refer to anything and are blanked.
                    for (int i = 0; i < dbds.Size; i++)
                    {
                        dbds.SetValue("U_BOY_REFB", i, string.Empty);
                        dbds.SetValue("U_BOY_REFJ", i, string.Empty);
                    }
                    return false;
                }
                
                Transactions.EndAndCommit();
                return true;
            }
            catch (Exception ex)
            {
                if (progressbar != null)
                {
                    progressbar.Stop();
                }
                System.GC.Collect();
                Transactions.EndAndRollback();
                Notification.StatusbarError("En eller flere fejl opstod");
                // Only the message of the original exception is carried into the rethrown one.
                throw new Exception(ex.Message);
            }
            
        }
        
        private static void AddAccountBalance(int i, B1DBDatasource dbds, string transferAccount, List<Error> errorResult, ref bool errorsFound, string cardcode,
            string cardname, DateTime transferDate, double transferSum)
        {
            int docNum;
            int journalEntryDocNum;
            bool createDocument = PaymentController.CreatePayment(cardcode, cardname, transferAccount, transferDate,transferSum, -1, BoRcptInvTypes.it_AllTransactions, out docNum, out journalEntryDocNum);
            if (!createDocument)
            {
                errorResult.Add(new Error(cardcode, GetLastError.ErrorDescription));
                errorsFound = true;
                // Transactions.Start is called again before returning, and AddData then carries on
                // with the next row.
                Transactions.Start();
                return;
            }
            InvoiceTableController.DeleteInvoiceEntries(cardcode);
            dbds.SetValue("U_BOY_REFB", i, docNum);
            dbds.SetValue("U_BOY_REFJ", i, journalEntryDocNum);
        }
        
        /// <summary>
        /// Creates a payment against the document in docNum. The row's U_BOY_BLT value picks the
        /// type: Invoice maps to it_Invoice and every other value maps to it_DownPayment.
        /// </summary>
        private static void AddAuto(int i, B1DBDatasource dbds, string transferAccount, List<Error> errorResult, ref bool errorsFound, string cardcode, string cardname,
            int docNum, DateTime transferDate, double transferSum)
        {
            var bankLineType = (BankLineType) dbds.GetValueAsInteger("U_BOY_BLT", i);
            int incomingPaymentDocNum;
            int journalEntryDocNum;
            bool createDocument = PaymentController.CreatePayment(cardcode, cardname, transferAccount, transferDate
                , transferSum, docNum, bankLineType == BankLineType.Invoice ? BoRcptInvTypes.it_Invoice : BoRcptInvTypes.it_DownPayment,
                out incomingPaymentDocNum, out journalEntryDocNum);
            
            if (!createDocument)
            {
                errorResult.Add(new Error(cardcode, GetLastError.ErrorDescription));
                errorsFound = true;
                Transactions.Start();
                return;
            }
            dbds.SetValue("U_BOY_REFB", i, incomingPaymentDocNum);
            dbds.SetValue("U_BOY_REFJ", i, journalEntryDocNum);
        }
    }
}
