/*
 * Kinds of bank line; Invoice's value is the line-type field's default.
 */
namespace BankIn.Model
{
    public enum BankLineType
    {
        Invoice = 1,
        DownPayment = 2
    }
}
