/*
 * Reads the DocTotal of the document with a given DocNum from the A/R invoice table (OINV) or the
 * A/R down payment table (ODPI), using one shared query builder.
 */
using SBO.DataAccess;

namespace BankIn.Control
{
    public static class DocumentController
    {
        public static double GetDocTotalFromInvoice(string docNum)
        {
            return GetDocTotalFromDocument("OINV", docNum);
        }

        public static double GetDocTotalFromDownPayment(string docNum)
        {
            return GetDocTotalFromDocument("ODPI", docNum);
        }

        private static double GetDocTotalFromDocument(string table, string docNum)
        {
            // docNum is passed through PrepareAsSqlValue before it is placed inside the N''
            // literal.
            return DataLayer.GetValueAsDouble(string.Format("SELECT DocTotal FROM {0} WHERE DocNum = N'{1}'", table, Elderix.Utilities.StringHelper.PrepareAsSqlValue(docNum)));
        }
    }
}
