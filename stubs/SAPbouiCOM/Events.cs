// Stand-in for the ERP client's UI API (SAPbouiCOM): the event handler delegates and the event
// information objects the client hands to an add-on's handlers.
using System.Collections.Generic;

namespace SAPbouiCOM
{
    public delegate void _IApplicationEvents_ItemEventEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_MenuEventEventHandler(ref MenuEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_AppEventEventHandler(BoAppEventTypes EventType);
    public delegate void _IApplicationEvents_FormDataEventEventHandler(ref BusinessObjectInfo BusinessObjectInfo, out bool BubbleEvent);
    public delegate void _IApplicationEvents_PrintEventEventHandler(ref PrintEventInfo eventInfo, out bool BubbleEvent);
    public delegate void _IApplicationEvents_ReportDataEventEventHandler(ref ReportDataInfo eventInfo, out bool BubbleEvent);
    public delegate void _IApplicationEvents_RightClickEventEventHandler(ref ContextMenuInfo eventInfo, out bool BubbleEvent);
    public delegate void _IApplicationEvents_ProgressBarEventEventHandler(ref ProgressBarEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_StatusBarEventEventHandler(string Text, BoStatusBarMessageType messageType);

    /// <summary>What a choose-from-list event adds to an item event.</summary>
    public interface IChooseFromListEvent
    {
        string FormUID { get; }
        string ItemUID { get; }
        string ColUID { get; }
        int Row { get; }
        bool BeforeAction { get; }
        bool ActionSuccess { get; }
        BoEventTypes EventType { get; }
        string ChooseFromListUID { get; }
        DataTable SelectedObjects { get; }
    }

    public interface ChooseFromListEvent : IChooseFromListEvent
    {
    }

    /// <summary>
    /// Every property here has a setter, while the client's ItemEvent only lets an add-on read
    /// them.
    /// </summary>
    public class ItemEvent : ChooseFromListEvent
    {
        public string FormUID { get; set; } = "";
        public int FormType { get; set; }
        public string FormTypeEx { get; set; } = "";
        public int FormTypeCount { get; set; }
        public int FormMode { get; set; }
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public bool InnerEvent { get; set; }
        public bool ItemChanged { get; set; }
        public int CharPressed { get; set; }
        public BoModifiersEnum Modifiers { get; set; }
        public int PopUpIndicator { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public DataTable SelectedObjects { get; set; }

        public override string ToString()
        {
            return EventType + (BeforeAction ? " before " : " after ") + FormUID + "/" + ItemUID +
                   (string.IsNullOrEmpty(ColUID) ? "" : "/" + ColUID + "/" + Row);
        }
    }

    public class MenuEvent
    {
        public string MenuUID { get; set; } = "";
        public bool BeforeAction { get; set; }
        public bool InnerEvent { get; set; }
    }

    public interface IBusinessObjectInfo
    {
        string FormUID { get; }
        string FormTypeEx { get; }
        BoEventTypes EventType { get; }
        bool BeforeAction { get; }
        bool ActionSuccess { get; }
        string ObjectKey { get; }
        string Type { get; }
    }

    /// <summary>
    /// The properties here have setters, while the client's BusinessObjectInfo only lets an add-on
    /// read them.
    /// </summary>
    public class BusinessObjectInfo : IBusinessObjectInfo
    {
        public string FormUID { get; set; } = "";
        public string FormTypeEx { get; set; } = "";
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public string ObjectKey { get; set; } = "";
        public string Type { get; set; } = "";
    }

    public class PrintEventInfo
    {
        public string FormUID { get; set; } = "";
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public BoEventTypes EventType { get; set; }
        public BoPrintEventTypes PrintEventType { get; set; } = BoPrintEventTypes.pet_Print;
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public bool WithPrinterPreferences { get; set; }
        public bool DraftDoc { get; set; }
        public int NumberOfCopies { get; set; } = 1;
        public bool Printed { get; private set; }
        public string ReportCode { get; set; } = "";
        public string ReportTemplate { get; set; } = "";

        public void MarkAsPrinted()
        {
            Printed = true;
        }
    }

    public class ReportDataInfo
    {
        public string FormUID { get; set; } = "";
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public string ReportCode { get; set; } = "";
        public string ReportTemplate { get; set; } = "";
        public bool DraftDoc { get; set; }
    }

    public class ContextMenuInfo
    {
        public string FormUID { get; set; } = "";
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public BoEventTypes EventType { get; set; } = BoEventTypes.et_RIGHT_CLICK;
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        internal List<string> RemovedMenus { get; } = new List<string>();

        /// <summary>Leaves the menu entry out of the context menu shown for this right click.</summary>
        public void RemoveFromContent(string menuUid)
        {
            RemovedMenus.Add(menuUid);
        }
    }

    public class ProgressBarEvent
    {
        public BoProgressBarEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; } = true;
    }
}
