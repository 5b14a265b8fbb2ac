namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    /// <summary>
    /// The selling price that ItemPriceController works out: the price after Discount (a
    /// percentage) and its currency, the price before the discount, and the item's original price
    /// in the price list used with its currency.
    /// </summary>
    public class ItemPriceObject
    {
        public ItemPriceObject(double price, string currency, double discount, double priceBeforeDiscount, double originalPrice, string originalCurrency)
        {
            Price = price;
            Currency = currency;
            Discount = discount;
            PriceBeforeDicount = priceBeforeDiscount;
            OriginalPrice = originalPrice;
            OriginalCurrency = originalCurrency;
        }

        /// <summary>
        /// Settable, so the controller can round it to the company's price decimals.
        /// </summary>
        public double Price { get; set; }

        public string Currency { get; private set; }

        public double Discount { get; private set; }

        public double PriceBeforeDicount { get; private set; }

        public double OriginalPrice { get; set; }

        public string OriginalCurrency { get; private set; }
    }
}
