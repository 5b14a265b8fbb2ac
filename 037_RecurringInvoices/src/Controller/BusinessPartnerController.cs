using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Reads business partner master data
    /// </summary>
    public static class BusinessPartnerController
    {
        /// <summary>
        /// Gets the currency of the business partner; "##" means all currencies
        /// </summary>
        public static string GetCurrency(string cardCode)
        {
            var command = new DataLayerCommand("SELECT Currency FROM OCRD WHERE CardCode = @CardCode");
            command.AddParameter("@CardCode", cardCode);
            return DataLayer.GetValueAsString(command);
        }
    }
}
