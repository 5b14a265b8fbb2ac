/*
 * Defines a message-only exception type that can be serialized and restored.
 */
namespace B1MailChimp.Control
{
    [System.Serializable()]
    public class HelpNotFoundException : System.Exception
    {

        // Constructors
        public HelpNotFoundException(string message) : base(message)
        {
        }
        /// <summary>
        /// Called by the runtime during deserialization to rebuild the exception from stored data,
        /// alongside the Serializable attribute.
        /// </summary>
        protected HelpNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
