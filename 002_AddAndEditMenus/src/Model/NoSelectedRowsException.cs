/*
 * Serializable application exception with no message of its own; the protected constructor
 * restores it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AddAndEditMenus.Model
{
    [Serializable]
    public class NoSelectedRowsException : ApplicationException
    {
        public NoSelectedRowsException()
        {
        }

        protected NoSelectedRowsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
