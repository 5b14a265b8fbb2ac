/*
 * Declares a serializable ApplicationException subtype that wraps a message and an inner
 * exception, and can be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    [Serializable]
    internal class CouldNotCreatePdfFileException : ApplicationException
    {
        public CouldNotCreatePdfFileException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor; the base class restores the message and inner exception from
        /// the stored data.
        /// </summary>
        protected CouldNotCreatePdfFileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
