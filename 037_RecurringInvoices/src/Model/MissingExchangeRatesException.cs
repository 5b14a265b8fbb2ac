using System;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// This exception is thrown when a Currency cannot be found
    /// </summary>
    [Serializable]
    internal class MissingExchangeRatesException : ApplicationException
    {
        private readonly string _currency;

        internal string Currency
        {
            get { return _currency; }
        }

        /// <summary>
        /// Carries the code of the currency that has no rate on the invoice date so callers can
        /// report it.
        /// </summary>
        public MissingExchangeRatesException(string currency)
        {
            _currency = currency;
        }
    }
}
