/*
 * Serializable application exception that carries only a message; the protected constructor
 * restores it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AddAndEditMenus.Model
{
    [Serializable]
    public class IllegalMenuUidException : ApplicationException
    {
        public IllegalMenuUidException(string message)
            : base(message)
        {
        }

        protected IllegalMenuUidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    
}
