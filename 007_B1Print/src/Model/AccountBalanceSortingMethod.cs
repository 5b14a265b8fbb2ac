/*
 * Sort orders by balance, card code or card name, ascending or descending.
 */
namespace B1Print.Model
{
    public enum AccountBalanceSortingMethod
    {
        ByBalanceAsc = 0,
        ByBalanceDesc = 1,
        ByCardCodeAsc = 2,
        ByCardCodeDesc = 3,
        ByCardNameAsc = 4,
        ByCardNameDesc = 5,
    }
}
