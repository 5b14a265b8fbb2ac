/*
 * Carries an external event's type; only this assembly can create one.
 */
namespace SBO.UI.Events
{
    public class ExternalEvent
    {
        public ExternalEventType EventType { get; private set; }

        internal ExternalEvent(ExternalEventType eventType)
        {
            EventType = eventType;
        }
    }
}
