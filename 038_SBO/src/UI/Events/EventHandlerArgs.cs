using SAPbouiCOM;

namespace SBO.UI.Events
{
    /// <summary>
    /// Explicit values 1 to 4 pair the before and after stages with their negations: BeforeAction
    /// with NotBeforeAction, and ActionSuccess with NotActionSuccess.
    /// </summary>
    public enum EventState
    {
        /// <summary>
        /// Event in SAP Business One client
        /// </summary>
        BeforeAction = 1,
        /// <summary>
        /// Event in SAP Business One client
        /// </summary>
        NotBeforeAction = 2,
        /// <summary>
        /// Event in SAP Business One client
        /// </summary>
        ActionSuccess = 3,
        /// <summary>
        /// Event in SAP Business One client
        /// </summary>
        NotActionSuccess = 4
    }

    public enum ExternalEventType
    {
        AddonFormLoaded = 1
    }
}
