/*
 * Exception that carries a message and the inner exception that caused it, and is marked
 * serializable so it can be rebuilt from stored data.
 */
using System;

namespace UniversalFunctions.Functions.CrystalReport.Model
{
    [Serializable()]
    public class SaveReportException : Exception
    {
        public SaveReportException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; the base Exception constructor restores the
        /// message and inner exception.
        /// </summary>
        protected SaveReportException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

    }
}
