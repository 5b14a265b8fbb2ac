/*
 * Holds one message setting: its text, a type code and whether the triggering event is blocked.
 * The empty instance has no text, type "MSG" and blocks the event. Clone copies all three values
 * into a new object.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationMessage
    {
        public ConfigurationMessage(string message, string messageType, bool blockEvent)
        {
            Message = message;
            MessageType = messageType;
            BlockEvent = blockEvent;
        }

        public string Message { get; set; }

        public string MessageType { get; set; }

        public bool BlockEvent { get; set; }

        public static ConfigurationMessage CreateEmptyInstance()
        {
            string message = string.Empty;

            return new ConfigurationMessage(message, "MSG", true);
        }

        public ConfigurationMessage Clone()
        {
            return new ConfigurationMessage(Message, MessageType, BlockEvent);
        }
    }
}
