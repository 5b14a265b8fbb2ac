using SAPbouiCOM;

namespace SBO.UI.Events
{
    /// <summary>
    /// Wraps a report data event. BubbleEvent is the only writable value and holds whatever the
    /// handler decides.
    /// </summary>
    public class B1ReportDataEvent
    {
        public B1ReportDataEvent(ReportDataInfo eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            BubbleEvent = bubbleEvent;
        }

        public ReportDataInfo RawEventInfo { get; private set; }

        public bool BubbleEvent { get; set; }
    }
}
