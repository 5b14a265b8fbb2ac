using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// This exception is thrown when a future posting is not allow
    /// </summary>
    [Serializable]
    internal class FuturePostingNotAllowedException : ApplicationException
    {
        /// <summary>
        /// Signals that the invoice date would be a future posting the company does not allow.
        /// </summary>
        public FuturePostingNotAllowedException()
        {
        }

        /// <summary>
        /// Serialization constructor required for a [Serializable] exception to round-trip.
        /// </summary>
        protected FuturePostingNotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
