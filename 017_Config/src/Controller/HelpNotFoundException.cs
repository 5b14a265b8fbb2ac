/*
 * Defines a serializable exception that carries only a message, with no inner exception or extra
 * fields.
 */
using System;

namespace Config.Controller
{
    [Serializable]
    public class HelpNotFoundException : Exception
    {
        public HelpNotFoundException(string message) : base(message) { }
        /// <summary>
        /// Runtime serialization calls this to rebuild the exception; the base class restores the
        /// message.
        /// </summary>
        protected HelpNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
