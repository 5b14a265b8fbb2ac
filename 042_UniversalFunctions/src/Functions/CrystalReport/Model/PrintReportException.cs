/*
 * Exception type that carries a message and an inner exception; the protected constructor lets
 * serialization rebuild it from SerializationInfo and StreamingContext.
 */
using System;
using System.Runtime.Serialization;

namespace UniversalFunctions.Functions.CrystalReport.Model
{
    [Serializable]
    public class PrintReportException : Exception
    {
        public PrintReportException(string message, Exception inner)
            : base(message, inner) { }
        protected PrintReportException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
