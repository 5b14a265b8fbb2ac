/*
 * Defines a serializable exception type that carries only a message and adds no state of its own.
 */
namespace MandatoryFields.Model
{
    using System;

    [Serializable]
    public class MandatoryFieldException : Exception
    {
        public MandatoryFieldException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor, which the runtime calls to rebuild the exception from
        /// serialized data.
        /// </summary>
        protected MandatoryFieldException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

    }
}
