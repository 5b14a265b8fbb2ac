using SAPbouiCOM;

namespace SBO.UI.Events
{
    // Not built: enum EventState is built from B1ItemEvent_EventCreator.cs (callers use its Both).
#if false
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
#endif

    public enum ExternalEventType
    {
        AddonFormLoaded = 1
    }
}
