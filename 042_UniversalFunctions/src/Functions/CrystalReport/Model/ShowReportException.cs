/*
 * A serializable exception that always carries a message and the inner exception that caused it.
 */
namespace UniversalFunctions.Functions.CrystalReport.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ShowReportException : Exception
    {
        public ShowReportException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the message and inner exception from serialized data, so a serialized instance
        /// can be rebuilt.
        /// </summary>
        protected ShowReportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
