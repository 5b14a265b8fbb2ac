using System;
using System.Globalization;
using System.Xml;
using SBO.Businesslogic.FormInfo;
using SBO.DI;
using SAPbouiCOM;

namespace SBO.UI.Events
{
    /// <summary>
    /// Wraps a UI API form data event. Each property reads from the raw event once and caches it,
    /// or uses the value given to the second constructor.
    /// </summary>
    public class B1FormDataEvent
    {
        private bool? _actionSuccess;
        private bool? _beforeAction;
        private BoEventTypes? _eventType;
        private string _formTypeEx;
        private string _formUid;
        private string _objectKey;
        private string _type;

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1FormDataEvent" /> class.
        /// </summary>
        /// <param name="pVal">The raw event info</param>
        /// <param name="bubbleEvent">Denotes whether the SAP B1 event should be cancelled or not</param>
        public B1FormDataEvent(BusinessObjectInfo pVal, bool bubbleEvent)
        {
            // The cache fields are all null here, so each property getter goes to the raw event on
            // its first read.
            RawEventInfo = pVal;

            _actionSuccess = null;
            _beforeAction = null;
            _eventType = null;
            _formTypeEx = null;
            _formUid = null;
            _objectKey = null;
            _type = null;

            BubbleEvent = bubbleEvent;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1FormDataEvent" /> class.
        /// </summary>
        /// <param name="actionSuccess">Denotes whether the event indicates success or failure of the action</param>
        /// <param name="beforeAction">Denotes whether the event should be handled before or after the default handler</param>
        /// <param name="eventType">The type of event</param>
        /// <param name="formTypeEx">Type of the SAP B1 form.</param>
        /// <param name="formUid">The UID of the form</param>
        /// <param name="objectKey">Encoded object key of the underlying object</param>
        /// <param name="type">SAP B1 object type of the underlying object</param>
        /// <param name="bubbleEvent">Denotes whether the SAP B1 event should be cancelled or not</param>
        public B1FormDataEvent(bool actionSuccess, bool beforeAction, BoEventTypes eventType, string formTypeEx,
                               string formUid, string objectKey, string type, bool bubbleEvent)
        {
            // Every cache field is filled here, so the getters never touch RawEventInfo, which
            // stays null for events built this way.
            ActionSuccess = actionSuccess;
            BeforeAction = beforeAction;
            EventType = eventType;
            FormTypeEx = formTypeEx;
            FormUid = formUid;
            ObjectKey = objectKey;
            Type = type;
            BubbleEvent = bubbleEvent;
        }

        /// <summary>
        ///     Denotes whether event handled by the default SAP B1 handler was successfull or not.
        /// </summary>
        public bool ActionSuccess
        {
            get
            {
                // A nullable backing field tells "not read yet" apart from false. A setter value
                // always wins over the raw event.
                if (!_actionSuccess.HasValue)
                {
                    _actionSuccess = ((IBusinessObjectInfo)RawEventInfo).ActionSuccess;
                }

                return _actionSuccess.Value;
            }

            set
            {
                _actionSuccess = value;
            }
        }

        /// <summary>
        ///     Denotes whether the event will be handled before or after hte default SAP B1 handler.
        /// </summary>
        public bool BeforeAction
        {
            get
            {
                if (!_beforeAction.HasValue)
                {
                    _beforeAction = ((IBusinessObjectInfo)RawEventInfo).BeforeAction;
                }

                return _beforeAction.Value;
            }

            set
            {
                _beforeAction = value;
            }
        }

        /// <summary>
        ///     Type of the SAP B1 form event that occured.
        /// </summary>
        public BoEventTypes EventType
        {
            get
            {
                if (!_eventType.HasValue)
                {
                    _eventType = ((IBusinessObjectInfo)RawEventInfo).EventType;
                }

                return _eventType.Value;
            }

            set
            {
                _eventType = value;
            }
        }

        /// <summary>
        ///     Type of the SAP B1 form.
        /// </summary>
        public string FormTypeEx
        {
            get
            {
                // The null check means a raw value of null is fetched again on every read. Setting
                // null makes the next read go back to the raw event.
                return _formTypeEx ?? (_formTypeEx = ((IBusinessObjectInfo)RawEventInfo).FormTypeEx);
            }

            set
            {
                _formTypeEx = value;
            }
        }

        /// <summary>
        ///     UID of the SAP B1 form.
        /// </summary>
        public string FormUid
        {
            get
            {
                return _formUid ?? (_formUid = ((IBusinessObjectInfo)RawEventInfo).FormUID);
            }

            set
            {
                _formUid = value;
            }
        }

        /// <summary>
        ///     Object key of the underlying SAP B1 object
        /// </summary>
        public string ObjectKey
        {
            get
            {
                return _objectKey ?? (_objectKey = ((IBusinessObjectInfo)RawEventInfo).ObjectKey);
            }

            set
            {
                _objectKey = value;
            }
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the DocEntry field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying DocEntry value.</returns>
        public int GetObjectKeyAsDocEntry()
        {
            // These helpers all throw ObjectKeyException when the key is empty, is not XML, or
            // lacks the tag. The tag name is case-sensitive, as in "Absoluteentry" below.
            return GetObjectKeyAsInteger("DocEntry");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the JdtNum field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying JdtNum value.</returns>
        public int GetObjectKeyAsJdtNum()
        {
            return GetObjectKeyAsInteger("JdtNum");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the AbsoluteEntry field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying AbsoluteEntry value.</returns>
        public int GetObjectKeyAsAbsoluteEntry()
        {
            return GetObjectKeyAsInteger("AbsoluteEntry");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the Absoluteentry field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying Absoluteentry value.</returns>
        public int GetObjectKeyAsPickListId()
        {
            return GetObjectKeyAsInteger("Absoluteentry");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the ServiceCallID field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying ServiceCallID value.</returns>
        public int GetObjectKeyAsServiceCallId()
        {
            return GetObjectKeyAsInteger("ServiceCallID");
        }

        /// <summary>
        ///     Returns the ObjectKey property as a string value representing the CardCode field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying CardCode value.</returns>
        public string GetObjectKeyAsCardCode()
        {
            return TransformObjectKey("CardCode");
        }

        /// <summary>
        ///     Returns the ObjectKey property as a string value representing the itemcode field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying itemcode value.</returns>
        public string GetObjectKeyAsItemCode()
        {
            return TransformObjectKey("ItemCode");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the EmployeeID field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying EmployeeID value.</returns>
        public int GetObjectKeyAsEmployeeId()
        {
            return GetObjectKeyAsInteger("EmployeeID");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the EquipmentCardNum field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying key as EquipmentCardNum value.</returns>
        public int GetObjectKeyAsCustomerEquipmentCardId()
        {
            return GetObjectKeyAsInteger("EquipmentCardNum");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the ContractID field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying key as ContractID value.</returns>
        public int GetObjectKeyAsServiceContractId()
        {
            return GetObjectKeyAsInteger("ContractID");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the SolutionCode field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying key as SolutionCode value.</returns>
        public int GetObjectKeyAsSolutionKnowledgeBaseId()
        {
            return GetObjectKeyAsInteger("SolutionCode");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the ContactCode field of the underlying SAP B1
        ///     object.
        /// </summary>
        /// <returns>The event's underlying key as ContactCode value.</returns>
        public int GetObjectKeyAsActivityCode()
        {
            return GetObjectKeyAsInteger("ContactCode");
        }

        /// <summary>
        ///     Returns the ObjectKey property as a string value representing the TreeCode field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying key as TreeCode value.</returns>
        public string GetObjectKeyAsBillOfMaterialsProductId()
        {
            return TransformObjectKey("TreeCode");
        }

        /// <summary>
        ///     Returns the ObjectKey property as an integer value representing the OpprId field of the underlying SAP B1 object.
        /// </summary>
        /// <returns>The event's underlying key as OpprId value.</returns>
        public int GetObjectKeyAsSalesOpportunity()
        {
            return GetObjectKeyAsInteger("OpprId");
        }

        /// <summary>
        /// NumberStyles.None allows digits only, with no sign, spaces or separators. "123" parses,
        /// but "-5" and " 12" throw.
        /// </summary>
        private int GetObjectKeyAsInteger(string tagName)
        {
            int returnValue;
            var stringValue = TransformObjectKey(tagName);

            // Values beyond int.MaxValue fail TryParse and are reported as unparsable too.
            if (!int.TryParse(stringValue, NumberStyles.None, CultureInfo.InvariantCulture, out returnValue))
            {
                throw new ObjectKeyException("Could not parse [" + stringValue + "] as integer");
            }

            return returnValue;
        }

        private string TransformObjectKey(string tagName)
        {
            var xmlDocument = new XmlDataDocument();
            // A null resolver keeps the key XML from loading external entities or DTDs.
            xmlDocument.XmlResolver = null;

            if (string.IsNullOrEmpty(ObjectKey))
            {
                throw new ObjectKeyException("ObjectKey is null or empty");
            }

            // Invalid XML throws XmlException from here, not ObjectKeyException.
            xmlDocument.LoadXml(ObjectKey);

            var nodes = xmlDocument.GetElementsByTagName(tagName);

            if (nodes.Count <= 0)
            {
                throw new ObjectKeyException(string.Format("TagName {0} was not found in ObjectKey {1}", tagName, ObjectKey));
            }

            // Only the first matching element counts. InnerText resolves entity escapes, so "&amp;" in
            // a code comes back as "&".
            var objectKey = nodes[0].InnerText;

            if (string.IsNullOrEmpty(objectKey))
            {
                throw new ObjectKeyException(string.Format("ObjectKey value for tagName {0} is empty", tagName));
            }

            return objectKey;
        }

        /// <summary>
        ///     Type of the SAP B1 object that the event relates to.
        /// </summary>
        public string Type
        {
            get
            {
                return _type ?? (_type = ((IBusinessObjectInfo)RawEventInfo).Type);
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        ///     The raw event object as passed from SAP B1 UI API.
        /// </summary>
        public BusinessObjectInfo RawEventInfo { get; private set; }

        /// <summary>
        ///     Denotes wheter the event will be passed on to the default SAP B1 event handlers or not.
        /// </summary>
        public bool BubbleEvent { get; set; }

        /// <summary>
        /// These checks read EventType, so they trigger the lazy read from the raw event.
        /// </summary>
        public bool IsDataLoad()
        {
            return EventType == BoEventTypes.et_FORM_DATA_LOAD;
        }

        public bool IsDataDelete()
        {
            return EventType == BoEventTypes.et_FORM_DATA_DELETE;
        }

        public bool IsDataAdd()
        {
            return EventType == BoEventTypes.et_FORM_DATA_ADD;
        }

        public bool IsDataUpdate()
        {
            return EventType == BoEventTypes.et_FORM_DATA_UPDATE;
        }

        public bool IsFormTypeSalesDocument
        {
            get
            {
                return TypeAndDescription.IsFormTypeSalesDocument(FormTypeEx);
            }
        }

        public bool IsFormTypePurchaseDocument
        {
            get
            {
                return TypeAndDescription.IsFormTypePurchaseDocument(FormTypeEx);
            }
        }
    }
}
