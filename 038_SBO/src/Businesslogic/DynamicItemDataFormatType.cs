/*
 * Format kinds for dynamic item data, including amount, price and quantity rendered as strings.
 */
namespace SBO.Businesslogic
{
    public enum DynamicItemDataFormatType
    {
        String,
        Number,
        Date,
        Currency,
        NotDefined,
        AmountAsString,
        PriceAsString,
        QuantityAsString
    }
}
