/*
 * Looks up the TransId of the incoming payment in ORCT whose DocEntry is the key GetNewObjectKey
 * holds at call time.
 */
using SBO.DataAccess;
using SBO.DI;

namespace BankIn.Control
{
    public static class IncomingPaymentController
    {
        public static int GetTransIdFromDocEntry() {
            return DataLayer.GetValueAsInteger(string.Format("SELECT TransId FROM ORCT WHERE DocEntry='{0}'", GetNewObjectKey.KeyAsString));
        }
    }
}
