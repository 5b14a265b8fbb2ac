/*
 * Exception signalling that a mandatory table field is missing. It carries only a message, and the
 * protected constructor rebuilds it during deserialization.
 */
namespace AddAndEditMenus.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class MissingMandatoryTableFieldException : ApplicationException
    {
        public MissingMandatoryTableFieldException(string message)
            : base(message)
        {
        }

        protected MissingMandatoryTableFieldException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
