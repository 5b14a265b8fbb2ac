/*
 * Defines a serializable exception type that is created with a message only.
 */
using System;
using System.Runtime.Serialization;

namespace B1TimeTask.Control
{
    [Serializable()]
    public class HelpNotFoundException : System.Exception
    {

        public HelpNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Used during deserialization to restore the exception's state from info.
        /// </summary>
        protected HelpNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
