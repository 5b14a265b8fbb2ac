/*
 * Carries the values of one special-price discount line for a business partner;
 * PriceBeforeDiscount is the only value that can change after construction.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPricePeriodDiscount
    {
        /// <summary>
        /// Auto and Expand are stored and returned exactly as given, and this class attaches no
        /// behaviour to them.
        /// </summary>
        private readonly bool _auto;
        private readonly bool _expand;
        private readonly double _discount;
        private readonly double _price;
        private readonly string _bpCardCode;
        private readonly int _priceList;
        private readonly string _currency;
        private readonly int _lineNum;

        /// <summary>
        /// Parameter order differs from field order, and discount, price and priceBeforeDiscount
        /// are adjacent doubles, so swapping them still compiles; callers must keep this exact
        /// sequence.
        /// </summary>
        public SpecialPricePeriodDiscount(string bpCardCode, int priceList, double discount, double price,
            double priceBeforeDiscount, string currency, bool auto, bool expand, int lineNum)
        {
            PriceBeforeDiscount = priceBeforeDiscount;
            _bpCardCode = bpCardCode;
            _lineNum = lineNum;
            _priceList = priceList;
            _discount = discount;
            _price = price;
            _currency = currency;
            _auto = auto;
            _expand = expand;
        }

        public int LineNum
        {
            get { return _lineNum; }
        }

        public string BpCardCode
        {
            get { return _bpCardCode; }
        }

        public bool Expand
        {
            get { return _expand; }
        }

        public int PriceList
        {
            get { return _priceList; }
        }

        public double Discount
        {
            get { return _discount; }
        }

        public double Price
        {
            get { return _price; }
        }

        public bool Auto
        {
            get { return _auto; }
        }

        public string Currency
        {
            get { return _currency; }
        }

        /// <summary>
        /// Its public setter lets a caller overwrite the constructor value later, unlike every
        /// other member.
        /// </summary>
        public double PriceBeforeDiscount { get; set; }
    }
}
