/*
 * Holds one special-price record: partner card code, price list, discount percentage, fixed price,
 * currency and price before discount. It also holds the Auto and Expand flags that
 * ItemPriceController reads to choose between a fixed price, a discounted list price, or a deeper
 * period lookup.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPrice
    {
        private readonly bool _auto;
        private readonly double _discount;
        private readonly bool _expand;
        private readonly double _price;
        private readonly string _bpCardCode;
        private readonly int _priceList;


        public SpecialPrice(string bpCardCode, int priceList, double discount, double price, double priceBeforeDiscount, string currency, bool auto, bool expand)
        {
            _bpCardCode = bpCardCode;
            _priceList = priceList;
            _discount = discount;
            _price = price;
            _auto = auto;
            _expand = expand;
            PriceBeforeDiscount = priceBeforeDiscount;
            Currency = currency;
        }

        public string BpCardCode => _bpCardCode;

        public bool Expand => _expand;

        public int PriceList => _priceList;

        public double Discount => _discount;

        public double Price => _price;

        public bool Auto => _auto;

        /// <summary>
        /// Currency and PriceBeforeDiscount keep public setters, while every other value is fixed
        /// by the constructor through a readonly field.
        /// </summary>
        public string Currency { get; set; }

        public double PriceBeforeDiscount { get; set; }
    }
}
