/*
 * Category filter choices numbered from 1, so the default 0 matches none.
 */
namespace B1Print.Model
{
    public enum CategoryDisplayFilter
    {
        ShowAll = 1,
        ExcludeSales = 2,
        ExcludePurchase = 3
    }
}
