using System;
using SBO.DI;

namespace BankOut.Control
{
    /// <summary>
    /// Tells whether the company has the exchange rate a payment dated on a given day needs. Used
    /// by the bank-out validation and by the bank-in booking (010_BankIn).
    /// </summary>
    public static class ExchangeRateCheck
    {
        /// <summary>
        /// True when the system currency has a rate on the date (or is the local currency).
        /// </summary>
        public static bool SystemCurrencyRateCheck(DateTime date)
        {
            return CurrencyRateCheck(date, new B1BOB().GetSystemCurrency());
        }

        /// <summary>
        /// True when the currency has a rate on the date; the local currency needs none.
        /// </summary>
        public static bool CurrencyRateCheck(DateTime date, string currency)
        {
            var bob = new B1BOB();
            if (currency == bob.GetLocalCurrency())
            {
                return true;
            }
            try
            {
                return bob.GetCurrencyRate(currency, date) != 0;
            }
            catch (Exception)
            {
                // The DI API raises an error when the rate for that day is missing.
                return false;
            }
        }
    }
}
