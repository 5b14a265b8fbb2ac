/*
 * Decides whether the wrapped item event matches a required event type plus optional filters on
 * state, column, form mode, item and choose-from-list UID. The EventState values callers pass
 * choose which before/after or success flag is tested.
 */
using SAPbouiCOM;
using SBOLicense;
using SBO.Enviroment;

namespace SBO.UI.Events
{
    /// <summary>
    /// Both, Before, After, AfterAction and AfterSuccess share the values of the first four
    /// members, so the validator's switch treats Both exactly like BeforeAction.
    /// </summary>
    public enum EventState { BeforeAction, NotBeforeAction, ActionSuccess, NotActionSuccess, Both = BeforeAction,
        // The names most callers use for the same states.
        Before = BeforeAction, After = NotBeforeAction, AfterAction = NotBeforeAction, AfterSuccess = ActionSuccess};
    public partial class B1ItemEvent
    {
        internal bool EventValidatorCreator(BoEventTypes eventType, string itemUid, string colUid, BoFormMode? mode, EventState? state, string chooseFromListUid)
        {
            var evnt = EventType == eventType;
            // An explicit state picks the flag to test. With no state, the event matches only
            // after the action, so a before-action click checked with state null returns false.
            if (evnt && state != null)
            {
                switch ((EventState)state)
                {
                    case EventState.BeforeAction:
                        evnt = BeforeAction;
                        break;
                    case EventState.NotBeforeAction:
                        evnt = !BeforeAction;
                        break;
                    case EventState.ActionSuccess:
                        evnt = ActionSuccess;
                        break;
                    case EventState.NotActionSuccess:
                        evnt = !ActionSuccess;
                        break;
                }
            }
            else if (evnt)
            {
                evnt = !BeforeAction;
            }
            // Each filter runs only while the result is still true and its argument is given, so
            // unused filters never query the SDK.
            if (evnt && !string.IsNullOrEmpty(colUid))
            {
                evnt = ColUID == colUid;
            }
            if (evnt && mode != null)
            {
                evnt = FormMode == (int)mode;
            }
            if (evnt && !string.IsNullOrEmpty(itemUid))
            {
                evnt = ItemUID == itemUid;
            }
            if (evnt && !string.IsNullOrEmpty(chooseFromListUid))
            {
                evnt = ChooseFromListUID == chooseFromListUid;
                // An after-action choose-from-list match also needs a non-null SelectedObjects; a
                // null selection turns the match into false.
                if (evnt && !BeforeAction)
                {
                    evnt = SelectedObjects != null;
                }
            }
            return evnt;
        }
    }
}
