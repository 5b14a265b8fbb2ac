/*
 * Deletes every row of the user table @BOY_ACCOUNT_BANK whose U_BOY_CUS equals the card code;
 * AddAccountBalance calls it once an account payment has been created.
 */
using SBO.DataAccess;
using SBO.DI;

namespace BankIn.Control
{
    public static class InvoiceTableController
    {
        
        public static void DeleteInvoiceEntries(string cardcode)
        {
            string deleteInvoices = string.Format("DELETE FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'{0}'", Elderix.Utilities.StringHelper.PrepareAsSqlValue(cardcode));
            B1Recordset.DoQuery(deleteInvoices);
        }
        
    }
}
