/*
 * Holds a price amount together with its currency, both fixed at construction and exposed
 * read-only, and renders them as text by formatting the amount with the current UI culture's
 * number format.
 */
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    public class B1Price
    {
        #region Fields
        private readonly B1Currency _currency;
        private readonly double _price;
        #endregion

        #region Constructors
        public B1Price(B1Currency currency, double price)
        {
            _currency = currency;
            _price = price;
        }
        #endregion


        #region Properties
        public B1Currency Currency
        {
            get { return _currency; }
        }

        public double Price
        {
            get { return _price; }
        }
        #endregion

        #region Other
        public override string ToString()
        {
            SapCultureInfo sapCulture = SapCultureInfo.GetCurrentUiCulture();
            // The "N" format adds group separators and the culture's default decimal digits, then
            // the currency's own string form follows after a space.
            return string.Format("{0} {1}", Price.ToString("N", sapCulture.NumberFormat), Currency);
        }
        #endregion
    }
}
