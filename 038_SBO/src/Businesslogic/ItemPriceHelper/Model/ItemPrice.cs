namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    /// <summary>
    /// An item's price in one price list and the currency it is given in.
    /// </summary>
    public class ItemPrice
    {
        public ItemPrice(double price, string currency)
        {
            Price = price;
            Currency = currency;
        }

        public double Price { get; private set; }

        public string Currency { get; private set; }
    }
}
