/*
 * Holds one error row: a business partner code and name, a document entry and a description. All
 * four are set once by the constructor and are read-only outside the class.
 */
namespace RecurringInvoices.Model
{
    public class Error
    {
        public string CardCode { get; private set; }
        public string Description { get; private set; }
        public string DocEntry { get; private set; }
        public string CardName { get; private set; }

        public Error(string cardCode, string description, string docEntry, string cardName)
        {
            CardCode = cardCode;
            Description = description;
            DocEntry = docEntry;
            CardName = cardName;
        }
    }
}
