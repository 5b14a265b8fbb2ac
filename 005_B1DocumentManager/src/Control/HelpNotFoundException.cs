/*
 * Declares a serializable exception that carries only a message.
 */
using System;
using System.Runtime.Serialization;

namespace B1DocumentManager.Control
{
    [Serializable]
    public class HelpNotFoundException : Exception
    {
        public HelpNotFoundException(string message) : base(message) { }
        /// <summary>
        /// Lets the runtime rebuild the exception when it is deserialized.
        /// </summary>
        protected HelpNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
