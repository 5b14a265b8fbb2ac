using System.Collections.Generic;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using SBO.QuariFen;
using SBO.UI;

namespace Toolbox.Control
{
    /// <summary>
    /// The open sales orders of a business partner, and their payment terms.
    /// </summary>
    internal static class DocumentController
    {
        public static List<int> GetDocEntriesForBusinessPartner(string cardCode)
        {
            var docEntries = new List<int>();
            var command = new DataLayerCommand("SELECT DocEntry FROM ORDR WHERE CardCode = @CardCode AND DocStatus = 'O' ORDER BY DocEntry");
            command.AddParameter("@CardCode", cardCode);

            IDataLayerReader dr = DataLayer.GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    docEntries.Add(row.GetValueAsInteger("DocEntry"));
                }
            }
            finally
            {
                dr.Close();
            }
            return docEntries;
        }

        /// <summary>
        /// A sales order that cannot be read or updated is logged and shown in the status bar; the
        /// other orders are still updated.
        /// </summary>
        public static void UpdateSalesOrderWithNewPaymentTerm(int docEntry, int paymentTermsId)
        {
            var order = B1BusinessObjects.Documents.Sales.Orders.GetByKey(docEntry);
            if (order != null)
            {
                order.PaymentGroupCode = paymentTermsId;
                if (order.Update() == 0)
                {
                    return;
                }
            }

            var msg = string.Format("Could not update the payment terms of sales order {0} ({1})", docEntry, GetLastError.ErrorNumberAndDescription);
            Log.WriteDefaultLogEntry(msg);
            Notification.StatusbarError(msg);
        }
    }
}
