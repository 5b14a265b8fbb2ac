/*
 * Holds a discount and a special price as read-only doubles fixed at construction and exposed
 * through getter-only properties; neither value is validated or range-checked.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPriceVolumenDiscount
    {
        private readonly double _discount;
        private readonly double _specialPrice;

        public SpecialPriceVolumenDiscount(double discount, double specialPrice)
        {
            _discount = discount;
            _specialPrice = specialPrice;
        }

        public double Discount
        {
            get
            {
                return _discount;
            }
        }

        public double SpecialPrice
        {
            get
            {
                return _specialPrice;
            }
        }

    }
}
