/*
 * Defines an exception raised when requested help cannot be found, with a serialization
 * constructor so instances can be serialized.
 */
using System;
 using System.Runtime.Serialization;

namespace B1Print.Control
{
    [Serializable]
     public class HelpNotFoundException : Exception
    {
        public HelpNotFoundException(String message) : base(message)
        {
        }

        protected HelpNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
