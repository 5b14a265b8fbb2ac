/*
 * Declares the exception type for the logging namespace; all four constructors just hand their
 * arguments to Exception, the serialization one included.
 */
using System;
using System.Runtime.Serialization;

namespace SBO.Logging
{
    public class LogException : Exception
    {
        public LogException()
        {
        }

        public LogException(string message)
            : base(message)
        {
        }

        public LogException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected LogException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
