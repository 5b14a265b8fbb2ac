/*
 * Wraps a UI API context-menu event. Each property reads its value from the COM event info only on
 * first access and then keeps it in a nullable backing field. BubbleEvent is a plain flag taken
 * from the constructor that callers can change. RemoveFromContent forwards straight to the raw
 * event info.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
	public class B1RightClickEvent
	{
	    private bool? _actionSuccess;
	    private bool? _beforeAction;
	    private string _colUid;
	    private BoEventTypes? _eventType;
	    private string _formUid;
	    private string _itemUid;
	    private int? _row;

        public B1RightClickEvent(ContextMenuInfo eventInfo, bool bubbleEvent)
        {
            RawEventInfo = eventInfo;

            // Null marks every cached field as not yet read from RawEventInfo.
            _actionSuccess = null;
            _beforeAction = null;
            _colUid = null;
            _eventType = null;
            _formUid = null;
            _itemUid = null;
            _row = null;

            BubbleEvent = bubbleEvent;
	    }

        public ContextMenuInfo RawEventInfo { get; private set; }

        public bool ActionSuccess
	    {
	        get
	        {
	            if (!_actionSuccess.HasValue)
	            {
	                // Read once from the COM object; later calls return the cached value.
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

	    public string ColUid
	    {
	        get
	        {
	            // Strings are cached with ??, so if the event info returns null the value is read
	            // again on each access.
	            return _colUid ?? (_colUid = RawEventInfo.ColUID);
	        }
	    }

	    public BoEventTypes EventType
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

	    public string FormUid
	    {
	    	get
	    	{
	            return _formUid ?? (_formUid = RawEventInfo.FormUID);
	    	}
	    }

	    public string ItemUid
	    {
	        get
	        {
	            return _itemUid ?? (_itemUid = RawEventInfo.ItemUID);
	        }
	    }

        /// <summary>
        /// Not cached; each call goes straight to the underlying event info.
        /// </summary>
        public void RemoveFromContent(string menuUid)
        {
            RawEventInfo.RemoveFromContent(menuUid);
        }

        public int Row
	    {
	    	get
	    	{
	            if (!_row.HasValue)
	            {
	                _row = RawEventInfo.Row;
	            }

	    		return _row.Value;
	    	}
	    }

	    /// <summary>
	    /// Not taken from the event info: it holds the constructor argument until a handler sets
	    /// it.
	    /// </summary>
	    public bool BubbleEvent
	    { 
	    	get; 
	    	set;
	    }
	}
}
