/*
 * Names the debit and credit sides with the fixed values 0 and 1.
 */
namespace B1Budget.Model{
    public enum DebitCredit {
        Debit = 0,
        Credit = 1
    }
}
