/*
 * Exception signalling that a table row could not be updated. It carries only a message, and the
 * protected constructor rebuilds it during deserialization.
 */
namespace AddAndEditMenus.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CouldNotUpdateTableRowException : ApplicationException
    {
        public CouldNotUpdateTableRowException(string message)
            : base(message)
        {
        }

        protected CouldNotUpdateTableRowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
