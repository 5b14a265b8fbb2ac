/*
 * Wraps an SAP Business One PrintEventInfo so handlers see its fields through plain properties,
 * plus a bubble flag they can change. Every read-only property reads straight through to
 * RawEventInfo on each access. MarkAsPrinted is the one member that acts on the wrapped event.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
    public class B1PrintEvent
    {
        /// <summary>
        /// Only stores the raw event and the starting bubble flag; nothing is read from eventInfo
        /// here.
        /// </summary>
        public B1PrintEvent(PrintEventInfo eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;
            BubbleEvent = bubbleEvent;
        }

        public PrintEventInfo RawEventInfo { get; private set; }

        public bool ActionSuccess
        {
            get { return RawEventInfo.ActionSuccess; }
        }

        public bool BeforeAction
        {
            get { return RawEventInfo.BeforeAction; }
        }

        public string ColUid
        {
            get { return RawEventInfo.ColUID; }
        }

        public bool DraftDoc
        {
            get { return RawEventInfo.DraftDoc; }
        }

        public BoEventTypes EventType
        {
            get { return RawEventInfo.EventType; }
        }

        public string FormUid
        {
            get { return RawEventInfo.FormUID; }
        }

        public string ItemUid
        {
            get { return RawEventInfo.ItemUID; }
        }

        /// <summary>
        /// Passes the call straight to the wrapped event object.
        /// </summary>
        public void MarkAsPrinted()
        {
            RawEventInfo.MarkAsPrinted();
        }

        public int NumberOfCopies
        {
            get { return RawEventInfo.NumberOfCopies; }
        }

        public BoPrintEventTypes PrintEventType
        {
            get { return RawEventInfo.PrintEventType; }
        }

        public bool Printed
        {
            get { return RawEventInfo.Printed; }
        }

        public string ReportCode
        {
            get { return RawEventInfo.ReportCode; }
        }

        public string ReportTemplate
        {
            get { return RawEventInfo.ReportTemplate; }
        }

        public int Row
        {
            get { return RawEventInfo.Row; }
        }

        public bool WithPrinterPreferences
        {
            get { return RawEventInfo.WithPrinterPreferences; }
        }

        /// <summary>
        /// The only settable member here; it lives in this wrapper and is not written back to
        /// RawEventInfo, so a handler's change can be seen only through this property.
        /// </summary>
        public bool BubbleEvent { get; set; }
    }
}
