namespace Elderix.Plugin
{
    /// <summary>
    /// Base class for add-ons. Every handler lets its event continue and every setup hook does
    /// nothing, so a subclass overrides only what it needs. SetupEventFilter is the one member it
    /// must supply.
    /// </summary>
    public abstract class PluginAdapter : IPlugin
    {
        /// <summary>
        /// The constructor gives EventFilter an empty filter, with both Catch flags off. That keeps
        /// EventFilter non-null even before SetupEventFilter runs.
        /// </summary>
        protected PluginAdapter()
        {
            EventFilter = new AddonEventFilter();
        }

        /// <summary>
        ///     Abstract method for setting up the event filter for the AddonEventFilter.
        /// </summary>
        /// <returns>Returns an instance of the AddonEventFilter class.</returns>
        public abstract AddonEventFilter SetupEventFilter();

        /// <summary>
        ///     Used for storing an instance of the Company.
        /// </summary>
        public SAPbobsCOM.Company SboCompany { get; set; }

        /// <summary>
        ///     Used for storing an instance of the Application.
        /// </summary>
        public SAPbouiCOM.Application SboApplication { get; set; }

        /// <summary>
        ///     Used for getting and setting the AddonEventFilter.
        /// </summary>
        public AddonEventFilter EventFilter { get; protected set; }

        /// <summary>
        ///     Used for storing the product identifier for the product.
        /// </summary>
        public string ProductIdentifier { get; set; }

        /// <summary>
        ///     Used for storing the plugin path.
        /// </summary>
        public string PluginPath { get; set; }

        /// <summary>
        ///     Used for indicating if a licensecheck has been performed.
        /// </summary>
        public bool LicenseCheck { get; set; }

        /// <summary>
        ///     Method that is invoked after the licensecheck has been performed.
        /// </summary>
        /// <param name="valid">Indicates if the license check was successful or not.</param>
        public virtual void PostLicenseCheck(bool valid)
        {
        }

        /// <summary>
        ///     Method that processes form data events.
        /// </summary>
        /// <param name="businessObjectInfo">Information about the business object.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void FormDataEvent(ref SAPbouiCOM.BusinessObjectInfo businessObjectInfo, out bool bubbleEvent)
        {
            // An out parameter has to be assigned before returning. True lets the form data event
            // continue. Overrides must assign it on every path, including early returns.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes progressbar events.
        /// </summary>
        /// <param name="pVal">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void ProgressBarEvent(ref SAPbouiCOM.ProgressBarEvent pVal, out bool bubbleEvent)
        {
            // True lets the progress bar event continue. The event is only caught when
            // EventFilter.CatchProgressbarEvent is set, which it is not by default.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes status bar events.
        /// </summary>
        /// <param name="text">The text that is shown.</param>
        /// <param name="messageType">The type of message. This determines the icon to show next to the text.</param>
        public virtual void StatusBarEvent(string text, SAPbouiCOM.BoStatusBarMessageType messageType)
        {
        }

        /// <summary>
        ///     Method that is used to setup the data, such as group, user- and companypreferences.
        /// </summary>
        public virtual void SetupData()
        {
        }

        /// <summary>
        ///     Method that is used to setup fields.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        public virtual void SetupFields(ref bool metadataChanges)
        {
        }

        /// <summary>
        ///     Method that is used to setup User Defined Objects.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        public virtual void SetupUDO(ref bool metadataChanges)
        {
        }

        /// <summary>
        ///     Method that is used to setup language.
        /// </summary>
        public virtual void SetupLanguage()
        {
        }

        /// <summary>
        ///     Method that is used to setup menu items.
        /// </summary>
        public virtual void SetupMenuItems()
        {
        }

        /// <summary>
        ///     Method that is used to setup tables.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        public virtual void SetupTables(ref bool metadataChanges)
        {
        }

        /// <summary>
        ///     Method that is used to setup keys.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        public virtual void SetupKeys(ref bool metadataChanges)
        {
        }

        /// <summary>
        ///     Method that is used to remove menu items.
        /// </summary>
        public virtual void RemoveMenuItems()
        {
        }

        /// <summary>
        ///     Method that is used to setup the user permission tree.
        /// </summary>
        public virtual void SetupUserPermissionTree()
        {
        }

        /// <summary>
        ///     Method that is invoked when the add-on shuts down.
        /// </summary>
        /// <param name="fullShutdown">Indicates if the client itself is shutting down.</param>
        public virtual void EventShutdown(bool fullShutdown)
        {
        }

        /// <summary>
        ///     Method that processes the events filtered by the AddonEventFilter.
        /// </summary>
        /// <param name="formUid">The UID of the form. Should be equal to SboApplication.Forms.ActiveForm.UniqueID.</param>
        /// <param name="pVal">The event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void ItemEvent(string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent)
        {
            // True lets the item event continue. An override that sets it to false stops the event
            // from going any further. Only event types and form types registered in EventFilter
            // are meant to arrive here.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes menu events.
        /// </summary>
        /// <param name="pVal">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent)
        {
            // True lets the menu event continue. An override must assign bubbleEvent itself before
            // it returns.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes print events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void PrintEvent(ref SAPbouiCOM.PrintEventInfo eventInfo, out bool bubbleEvent)
        {
            // True lets the print event continue. An override must assign bubbleEvent itself
            // before it returns.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes report data events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void ReportDataEvent(ref SAPbouiCOM.ReportDataInfo eventInfo, out bool bubbleEvent)
        {
            // True lets the report data event continue. An override must assign bubbleEvent itself
            // before it returns.
            bubbleEvent = true;
        }

        /// <summary>
        ///     Method that processes right click events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        public virtual void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, out bool bubbleEvent)
        {
            // True lets the right-click event continue. An override must assign bubbleEvent itself
            // before it returns.
            bubbleEvent = true;
        }
    }
}
