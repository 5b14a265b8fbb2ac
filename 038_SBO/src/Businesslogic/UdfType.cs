/*
 * User-defined field kinds numbered 1 to 15, with Unknown set apart at 99. No member is zero, so a
 * default value matches none of them.
 */
namespace SBO.Businesslogic
{
    public enum UdfType
    {
        AlphaRegular = 1,
        AlphaAddress = 2,
        AlphaPhone = 3,
        AlphaText = 4,
        Numeric = 5,
        Date = 6,
        Hour = 7,
        Rate = 8,
        Sum = 9,
        Price = 10,
        Quantity = 11,
        Percentage = 12,
        Measure = 13,
        Link = 14,
        Image = 15,
        Unknown = 99
    }
}
