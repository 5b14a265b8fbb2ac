/*
 * Exception signalling that a table row could not be deleted. It carries only a message, and the
 * protected constructor rebuilds it during deserialization.
 */
namespace AddAndEditMenus.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CouldNotDeleteTableRowException : ApplicationException
    {
        public CouldNotDeleteTableRowException(string message)
            : base(message)
        {
        }

        protected CouldNotDeleteTableRowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
