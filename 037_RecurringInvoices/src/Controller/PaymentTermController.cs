using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Implements business logic surrounding Payment Terms in SAP
    /// </summary>
    public static class PaymentTermController
    {
        /// <summary>
        /// Gets the SAP internal discount percentage from payment terms
        /// </summary>
        /// <param name="paymentTermCode"></param>
        /// <returns></returns>
        public static double GetDiscountPercentage(int paymentTermCode)
        {
            // Payment term code is an int, so concatenating it into the quoted literal cannot
            // break the SQL string.
            string sql = "SELECT VolumDscnt FROM OCTG WHERE GroupNum = '" + paymentTermCode + "'";
            // The value of VolumDscnt for the given payment term is returned as a double.
            return (DataLayer.GetValueAsDouble(sql));
        }
    }
}
