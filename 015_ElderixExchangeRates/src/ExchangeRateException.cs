/*
 * Exception type the rate checker throws for unknown providers, unsupported currencies and failed
 * downloads or parsing. The underlying failure is kept as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Elderix.ExchangeRates
{
    [Serializable()]
    public class ExchangeRateException : Exception
    {
        public ExchangeRateException() : base() { }
        public ExchangeRateException(string message) : base(message) { }
        public ExchangeRateException(string message, Exception inner) : base(message, inner) { }
        protected ExchangeRateException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
