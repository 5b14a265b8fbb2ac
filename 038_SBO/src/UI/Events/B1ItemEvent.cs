/*
 * Wraps an SDK ItemEvent and exposes its properties through getters that read each value from the
 * raw event on first use and cache it in a nullable field. Later reads return the cached value, so
 * repeated checks by the matching helpers cost one SDK call per property. EventType and FormTypeEx
 * make up to three attempts, with 10 ms pauses between them. The choose-from-list getters return
 * their data only when the event type is et_CHOOSE_FROM_LIST. Derived flags for form mode and for
 * sales or purchase document types are built on the cached values.
 */
using System;
using SAPbouiCOM;
using SBO.Businesslogic.FormInfo;
using System.Threading;
using SBO.UI.FormItems;
using SBO.Enviroment;

namespace SBO.UI.Events
{
    public partial class B1ItemEvent
    {

        /// <summary>
        /// Each nullable field caches one property of RawEventInfo: null means it has not been read
        /// yet, and the matching getter fills it on first access.
        /// </summary>
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private int? _charPressed;
        private string _chooseFromListUid;
        private string _colUid;
        private BoEventTypes? _eventType;
        private int? _formMode;
        private string _formType;
        private int? _formTypeCount;
        private string _formUid;
        private bool? _innerEvent;
        private bool? _itemChanged;
        private string _itemUid;
        private BoModifiersEnum? _modifiers;
        private int? _popUpIndicator;
        private int? _row;

        /// <summary>
        /// Only stores the SDK event and the caller's bubble flag; every cache starts null, so no
        /// property of pVal is read until a getter asks for it.
        /// </summary>
        public B1ItemEvent(ItemEvent pVal, bool bubbleEvent)
        {
            RawEventInfo = pVal;
            _formType = null;
            _itemUid = null;
            _colUid = null;
            _row = null;
            _eventType = null;
            _chooseFromListUid = null;
            _formTypeCount = null;
            _formUid = null;
            _beforeAction = null;
            _itemChanged = null;
            _actionSuccess = null;
            _charPressed = null;
            _popUpIndicator = null;
            _innerEvent = null;
            _modifiers = null;
            _formMode = null;

            // Seeds BubbleEvent with the passed flag; the column-select helpers clear it to false
            // to stop the event.
            BubbleEvent = bubbleEvent;
        }

        public string ChooseFromListUID
        {
            get
            {
                // Only a choose-from-list event can be cast to ChooseFromListEvent, so every other
                // event type gets an empty string and the cast is never attempted.
                if (EventType == BoEventTypes.et_CHOOSE_FROM_LIST)
                {
                    if (_chooseFromListUid == null)
                    {
                        var eventInfo = (ChooseFromListEvent)RawEventInfo;
                        _chooseFromListUid = eventInfo.ChooseFromListUID;
                    }
                    return _chooseFromListUid;
                }
                return string.Empty;
            }
        }

        public B1DataTable SelectedObjects
        {
            get
            {
                if (EventType == BoEventTypes.et_CHOOSE_FROM_LIST)
                {
                    // Nothing here is cached: every read casts again and wraps the SDK table in a
                    // new B1DataTable, and a null SDK table gives null rather than a wrapper.
                    var eventInfo = (ChooseFromListEvent)RawEventInfo;
                    var dataTable = eventInfo.SelectedObjects;
                    if (dataTable == null)
                    {
                        return null;
                    }
                    return new B1DataTable(dataTable);
                }
                return null;
            }
        }

        public int FormTypeCount
        {
            get
            {
                if (_formTypeCount == null)
                {
					_formTypeCount = RawEventInfo.FormTypeCount;
                }
                // The cast follows the fill above; the other nullable getters use the same
                // read-once-then-unwrap pattern.
                return (int)_formTypeCount;
            }
        }

        public string FormUID
        {
            get
            {
                // The null-coalescing assignment caches the first SDK read, but a null from the
                // SDK leaves the field null, so the next call queries again.
                return _formUid ?? (_formUid = RawEventInfo.FormUID);
            }
        }

        public bool BeforeAction
        {
            get
            {
                if (_beforeAction == null)
                {
					_beforeAction = RawEventInfo.BeforeAction;
                }
                return (bool)_beforeAction;
            }
        }

        public int Row
        {
            get
            {
                if (_row == null)
                {
					_row = RawEventInfo.Row;
                }
                return (int)_row;
            }
        }

        public bool ItemChanged
        {
            get
            {
                if (_itemChanged == null)
                {
					_itemChanged = RawEventInfo.ItemChanged;
                }
                return (bool)_itemChanged;
            }
        }

        /// <summary>
        /// Will try to figure out the Event Type.
        /// It will TRY 3 TIMES if it fails, if it failes after 3 tries there might
        /// be a problem with the SDK, but since the SDK Fails we cannot catch it, now.
        /// </summary>
        public BoEventTypes EventType
        {
            // Makes up to three reads of the SDK event type, pausing 10 ms before the second and
            // third. Once a read succeeds, the value is cached and later calls return it directly.
            // An exception from the third attempt is not caught and reaches the caller.
            get
            {
                try
                {
                    if (_eventType == null)
                    {
                        _eventType = RawEventInfo.EventType;
                    }
                    return (BoEventTypes)_eventType;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        if (_eventType == null)
                        {
                            _eventType = RawEventInfo.EventType;
                        }
                        return (BoEventTypes)_eventType;
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        if (_eventType == null)
                        {
                            _eventType = RawEventInfo.EventType;
                        }
                        return (BoEventTypes)_eventType;
                    }
                }
            }
        }

        public string ColUID
        {
            get
            {
                // A null column UID is never remembered, so events without a column query the SDK
                // again on each access.
                if (_colUid != null)
                {
                    return _colUid;
                }
                _colUid = RawEventInfo.ColUID;
                return _colUid;
            }
        }

        public bool ActionSuccess
        {
            get
            {
                if (_actionSuccess == null)
                {
					_actionSuccess = RawEventInfo.ActionSuccess;
                }
                return (bool)_actionSuccess;
            }
        }

        public int CharPressed
        {
            get
            {
                if (_charPressed == null)
                {
					_charPressed = RawEventInfo.CharPressed;
                }
                return (int)_charPressed;
            }
        }

        public int PopUpIndicator
        {
            get
            {
                if (_popUpIndicator == null)
                {
					_popUpIndicator = RawEventInfo.PopUpIndicator;
                }
                return (int)_popUpIndicator;
            }
        }

        public string FormTypeEx
        {
            get
            {
                //SLOW DOWN CODE TO AVOID CERTAIN DLL PROBLEMS
                try
                {
                    // Same three-attempt pattern as EventType, with a 10 ms pause before each
                    // retry; a successful non-null read is cached for all later form-type checks.
                    return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                    }
                }
            }
        }

        public bool IsFormTypeSalesDocument
        {
            // Both document checks pass FormTypeEx, so they share its retries and can throw if all
            // three reads fail.
            get { return TypeAndDescription.IsFormTypeSalesDocument(FormTypeEx); }
        }

        public bool IsFormTypePurchaseDocument
        {
            get { return TypeAndDescription.IsFormTypePurchaseDocument(FormTypeEx); }
        }

        public bool InnerEvent
        {
            get
            {
                if (_innerEvent == null)
                {
					_innerEvent = RawEventInfo.InnerEvent;
                }
                return (bool)_innerEvent;
            }
        }

        public BoModifiersEnum Modifiers
        {
            get
            {
                if (_modifiers == null)
                {
					_modifiers = RawEventInfo.Modifiers;
                }
                return (BoModifiersEnum)_modifiers;
            }
        }

        public string ItemUID
        {
            get
            {
                return _itemUid ?? (_itemUid = RawEventInfo.ItemUID);
            }
        }

        public int FormMode
        {
            get
            {
                if (_formMode == null)
                {
					_formMode = RawEventInfo.FormMode;
                }
                return (int)_formMode;
            }
        }

        public bool IsFormModeAdd
        {
            // Each mode flag compares the cached integer FormMode with one BoFormMode value cast
            // to int, so the SDK is asked for the mode at most once however many flags are
            // checked.
            get { return FormMode == (int)BoFormMode.fm_ADD_MODE; }
        }

        public bool IsFormModeFind
        {
            get { return FormMode == (int)BoFormMode.fm_FIND_MODE; }
        }

        public bool IsFormModeOK
        {
            get { return FormMode == (int)BoFormMode.fm_OK_MODE; }
        }

        public bool IsFormModeUpdate
        {
            get { return FormMode == (int)BoFormMode.fm_UPDATE_MODE; }
        }

        public bool IsFormModeView
        {
            get { return FormMode == (int)BoFormMode.fm_VIEW_MODE; }
        }

        public bool IsFormModeEdit
        {
            get { return FormMode == (int)BoFormMode.fm_EDIT_MODE; }
        }

        public bool IsFormModePrint
        {
            get { return FormMode == (int)BoFormMode.fm_PRINT_MODE; }
        }


        /// <summary>
        /// Gets the Raw Event Information provided by the SDK
        /// </summary>
        public ItemEvent RawEventInfo
        {
            // Assigned only by the constructor. Every cached getter reads from this object, and
            // the choose-from-list getters cast it to ChooseFromListEvent.
            get;
            private set;
        }

    }
}
