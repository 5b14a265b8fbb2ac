/*
 * One row of the bank configuration table as read by ConfigurationController.GetConfiguration.
 * Positions are one-based. A CardCodeStart of -1 makes the readers take the customer from the
 * invoice, and InvoiceLenght also caps the card code search in BaseFormat.GetCardCode.
 */
namespace BankIn.Model
{
    public class Configuration
    {
        public string File { get; private set; }
        public string Type { get; private set; }
        public int CardCodeStart { get; private set; }
        public int CardCodeMinLenght { get; private set; }
        public int InvoiceStart { get; private set; }
        public int InvoiceLenght { get; private set; }

        public Configuration(string file, string type, int cardCodeStart, int cardCodeMinLenght,
                             int invoiceStart, int invoiceLenght)
        {
            File = file;
            Type = type;
            CardCodeStart = cardCodeStart;
            CardCodeMinLenght = cardCodeMinLenght;
            InvoiceStart = invoiceStart;
            InvoiceLenght = invoiceLenght;
        }
    }
}
