namespace Elderix.Plugin
{
    /// <summary>
    /// The contract an add-on exposes to its host. It covers the company and application objects,
    /// the event filter, handlers for each event kind, and setup hooks for data, tables, fields,
    /// keys, objects, menus, language and permissions. Each handler with a bubbleEvent out
    /// parameter must assign it. True lets the event continue, and false stops it.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        ///     Used for storing an instance of the Company.
        /// </summary>
        SAPbobsCOM.Company SboCompany { get; set; }

        /// <summary>
        ///     Used for storing an instance of the Application.
        /// </summary>
        SAPbouiCOM.Application SboApplication { get; set; }

        /// <summary>
        ///     Used for getting and setting the AddonEventFilter.
        /// </summary>
        AddonEventFilter EventFilter { get; }

        /// <summary>
        ///     Used for indicating if a licensecheck has been performed.
        /// </summary>
        bool LicenseCheck { get; set; }

        /// <summary>
        ///     Used for storing the product identifier for the product.
        /// </summary>
        string ProductIdentifier { get; set; }

        /// <summary>
        ///     Used for storing the plugin path.
        /// </summary>
        string PluginPath { get; set; }

        /// <summary>
        ///     Method that is invoked after the licensecheck has been performed.
        /// </summary>
        /// <param name="valid">Indicates if the license check was successful or not.</param>
        void PostLicenseCheck(bool valid);

        /// <summary>
        ///     Method that processes right click events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes report data events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void ReportDataEvent(ref SAPbouiCOM.ReportDataInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes print events.
        /// </summary>
        /// <param name="eventInfo">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void PrintEvent(ref SAPbouiCOM.PrintEventInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes form data events.
        /// </summary>
        /// <param name="businessObjectInfo">Information about the business object.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void FormDataEvent(ref SAPbouiCOM.BusinessObjectInfo businessObjectInfo, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes menu events.
        /// </summary>
        /// <param name="pVal">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes the events filtered by the AddonEventFilter.
        /// </summary>
        /// <param name="formUid">The UID of the form. Should be equal to SboApplication.Forms.ActiveForm.UniqueID.</param>
        /// <param name="pVal">The event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void ItemEvent(string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes progressbar events.
        /// </summary>
        /// <param name="pVal">Event data.</param>
        /// <param name="bubbleEvent">Set to true or false depending on if the event should continue or not.</param>
        void ProgressBarEvent(ref SAPbouiCOM.ProgressBarEvent pVal, out bool bubbleEvent);

        /// <summary>
        ///     Method that processes status bar events.
        /// </summary>
        /// <param name="text">The text that is shown.</param>
        /// <param name="messageType">The type of message. This determines the icon to show next to the text.</param>
        void StatusBarEvent(string text, SAPbouiCOM.BoStatusBarMessageType messageType);

        /// <summary>
        ///     Method that is used to setup the data, such as group, user- and companypreferences.
        /// </summary>
        void SetupData();

        /// <summary>
        ///     Method that is used to setup fields.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        void SetupFields(ref bool metadataChanges);

        /// <summary>
        ///     Method that is used to setup User Defined Objects.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        void SetupUDO(ref bool metadataChanges);

        /// <summary>
        ///     Method that is used to setup language.
        /// </summary>
        void SetupLanguage();

        /// <summary>
        ///     Method that is used to setup menu items.
        /// </summary>
        void SetupMenuItems();

        /// <summary>
        ///     Method that is used to setup tables.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        void SetupTables(ref bool metadataChanges);

        /// <summary>
        ///     Method that is used to setup keys.
        /// </summary>
        /// <param name="metadataChanges">
        ///     Used for indicating if there are any changes made to the metadata. The parameter is passed
        ///     by reference.
        /// </param>
        void SetupKeys(ref bool metadataChanges);

        /// <summary>
        ///     Method that is used to remove menu items.
        /// </summary>
        void RemoveMenuItems();

        /// <summary>
        ///     Method for setting up the event filter for the AddonEventFilter.
        /// </summary>
        AddonEventFilter SetupEventFilter();

        /// <summary>
        ///     Method that is used to setup the user permission tree.
        /// </summary>
        void SetupUserPermissionTree();

        /// <summary>
        ///     Method that is invoked when the add-on shuts down.
        /// </summary>
        /// <param name="fullShutdown">Indicates if the client itself is shutting down.</param>
        void EventShutdown(bool fullShutdown);
    }
}
