/*
 * Holds one document's number, type and card code, with debit and credit stored as text.
 */
namespace AccountBalance.Model
{
    public class InvoiceLine
    {
        public int DocNum { get; set; }
        public int DocType { get; set; }
        public string CardCode { get; set; }
        public string Debit { get; set; }
        public string Credit { get; set; }
    }
}
