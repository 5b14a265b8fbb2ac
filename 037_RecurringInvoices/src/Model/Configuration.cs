/*
 * Immutable holder of seven yes/no settings for recurring invoice processing.
 * ConfigurationController builds it from the Y/N fields of the setup record and caches it, so a
 * changed setting needs a new instance.
 */
namespace RecurringInvoices.Model
{
    /// <summary>
    /// Holds configuration values for the recurring items processing
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Argument order must match the caller; all seven are bools, so swapped arguments compile
        /// but assign the wrong settings.
        /// </summary>
        public Configuration(bool alternativeInvoiceDate, bool openDocumentPrint, bool saveAsDraft, bool updateLineDescription, bool updatePriceAndCurrency, bool updateSalesEmployee, bool updateVatGroup)
        {
            AlternativeInvoiceDate = alternativeInvoiceDate;
            OpenDocumentPrint = openDocumentPrint;
            SaveAsDraft = saveAsDraft;
            UpdateLineDescription = updateLineDescription;
            UpdatePriceAndCurrency = updatePriceAndCurrency;
            UpdateSalesEmployee = updateSalesEmployee;
            UpdateVatGroup = updateVatGroup;
        }

        public bool AlternativeInvoiceDate { get; private set; }
        public bool OpenDocumentPrint { get; private set; }
        public bool SaveAsDraft { get; private set; }
        public bool UpdateLineDescription { get; private set; }
        public bool UpdatePriceAndCurrency { get; private set; }
        public bool UpdateSalesEmployee { get; private set; }
        public bool UpdateVatGroup { get; private set; }
    }
}
