using System;
using System.Runtime.Serialization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Serializable is not inherited from Exception, so it must be declared here for this type to
    /// serialize.
    /// </summary>
    [Serializable()]
    public class ExchangeRateException : System.Exception
    {
        public ExchangeRateException() : base() { }
        public ExchangeRateException(string message) : base(message) { }
        /// <summary>
        /// Keeps the original error as InnerException.
        /// </summary>
        public ExchangeRateException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ExchangeRateException(System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
