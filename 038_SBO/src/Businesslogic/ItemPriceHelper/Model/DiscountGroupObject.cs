/*
 * Discount group object kinds with explicit codes; NoObject uses -1 as its sentinel.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public enum DiscountGroupObject
    {
        NoObject = -1,
        Properties = 8,
        Manufacturer = 43,
        ItemGroup = 52,
    }
}
