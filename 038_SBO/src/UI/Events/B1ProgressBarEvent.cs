/*
 * Wraps a raw SAP UI progress-bar event behind the ProgressBarEvent type. ActionSuccess,
 * BeforeAction and EventType each fetch from RawEventInfo on first access only, storing the answer
 * in a nullable field, so later reads skip the call into the raw object and keep the first value.
 * BubbleEvent is a plain settable flag, seeded by the constructor, that callers can change.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
    public class B1ProgressBarEvent : ProgressBarEvent
    {
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private BoProgressBarEventTypes? _eventType;

        public B1ProgressBarEvent(ProgressBarEvent eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            // Null marks "not yet read"; the getters below fill each field on first use.
            _actionSuccess = null;
            _beforeAction = null;
            _eventType = null;
            BubbleEvent = bubbleEvent;
        }

        public ProgressBarEvent RawEventInfo
        {
            get;
            private set;
        }

        public bool ActionSuccess
        {
            get
            {
                if (!_actionSuccess.HasValue)
                {
                    _actionSuccess = RawEventInfo.ActionSuccess;
                }
                return _actionSuccess.Value;
            }
        }

        public bool BeforeAction
        {
            get
            {
                if (!_beforeAction.HasValue)
                {
                    _beforeAction = RawEventInfo.BeforeAction;
                }
                return _beforeAction.Value;
            }
        }

        public BoProgressBarEventTypes EventType
        {
            get
            {
                if (!_eventType.HasValue)
                {
                    _eventType = RawEventInfo.EventType;
                }
                return _eventType.Value;
            }
        }

        public bool BubbleEvent
        {
            get;
            set;
        }
    }
}
