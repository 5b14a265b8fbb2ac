using System.Linq;
using SAPbouiCOM;
using System.Windows.Forms;

namespace SBO.UI.Events
{
    public partial class B1ItemEvent
    {
        /// <summary>
        /// The check is made by B1Form using this event's form type.
        /// </summary>
        public bool IsSystemForm(B1Form eventForm)
        {
            return B1Form.IsSystemForm(FormTypeEx, eventForm);
        }

        /// <summary>
        /// Column linked button was pressed
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="columnUid"></param>
        /// <returns></returns>
        public bool IsColumnLinkedButtonPressed(string itemUid, string columnUid)
        {
            // This matches only the before-action pass, and both the item id and the column id
            // must be equal.
            return BeforeAction && EventType == BoEventTypes.et_MATRIX_LINK_PRESSED
                && ItemUID == itemUid && ColUID == columnUid;
        }

        /// <summary>
        /// Fired when the form is beeing loaded
        /// </summary>
        public bool IsFormLoading()
        {
            // Unlike the overload that takes a state, this one needs BeforeAction to be true.
            return EventType == BoEventTypes.et_FORM_LOAD && BeforeAction;
        }
        /// <summary>
        /// Fired when the form is beeing loaded an the state is the one the is passed
        /// </summary>
        public bool IsFormLoading(EventState? state)
        {
            // A null state here means the after-action pass only, as the matcher does by default.
            return EventValidatorCreator(BoEventTypes.et_FORM_LOAD, null, null, null, state, null);
        }
        /// <summary>
        /// User Form, did a SBO_Item_Event with the pEvent.EventType == et_UDO_FORM_SHOW User Teh Define Form is shown and the state of the 
        /// SBO.UI.Events.B1ItemEvent is the one passed 
        /// please read the condition
        /// </summary>
        public bool IsUdoFormVisible(EventState? state)
        {
            // When the running version does not support the event, this gives false, and the event
            // is never examined.
            if (SBO.Enviroment.SboVersion.IsEventFormVisibleSupported())
            {
               return EventValidatorCreator(BoEventTypes.et_UDO_FORM_SHOW, null, null, null, state, null);
            }
            return false;
        }

        /// <summary>
        /// Fired when the form is about to close
        /// </summary>
        public bool IsFormClosing()
        {
            return EventType == BoEventTypes.et_FORM_CLOSE && BeforeAction;
        }

        /// <summary>
        /// Fired when the form has been closed
        /// </summary>
        public bool IsFormClosed()
        {
            // No phase check is made, so this matches both the before and after passes of the
            // unload.
            return EventType == BoEventTypes.et_FORM_UNLOAD;
        }

        /// <summary>
        /// Fired when the form is resized
        /// </summary>
        /// <param name="eventForm">The B1Form for which this ItemEvent is raised</param>
        public bool IsFormResized(B1Form eventForm)
        {
            // This matches only after a successful resize. It also needs the form to be visible
            // and not minimized, so a resize while the form is hidden is ignored.
            return EventValidatorCreator(BoEventTypes.et_FORM_RESIZE, null, null, null, EventState.ActionSuccess, null)
                && (eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized);
        }


        /// <summary>
        /// Fired when the matrix is beeing loaded
        /// </summary>
        /// <param name="itemUid"></param>
        public bool IsMatrixLoad(string itemUid)
        {
            // This matches only the before-action pass.
            return BeforeAction && EventType == BoEventTypes.et_MATRIX_LOAD && ItemUID == itemUid;
        }

        /// <summary>
        /// This is true when item equals any entry. An empty array gives false, and so does a null
        /// item unless an entry is null too.
        /// </summary>
        private static bool IsCorrectUid(string item, params string[] columnUids)
        {
            return columnUids.Any(columnUid => columnUid == item);
        }

        /// <summary>
        /// With no state given, these match only after the action, and only when objects were
        /// selected.
        /// </summary>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, null, null, chooseFromListUid);
        }
        /// <summary>
        /// A mode is compared with the form mode of this event. An empty colUid skips the column
        /// check.
        /// </summary>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, mode, null, chooseFromListUid);
        }
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, null, state, chooseFromListUid);
        }
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, mode, state, chooseFromListUid);
        }
        /// <summary>
        /// This overload is told apart from the two-string one only by its argument count, so the
        /// argument order must be kept exactly as shown.
        /// </summary>
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, null, null, chooseFromListUid);
        }
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, mode, null, chooseFromListUid);
        }
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, null, state, chooseFromListUid);
        }
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, mode, state, chooseFromListUid);
        }

        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsKeyDown(string itemUid)
        {
            // With no state given, the key-down helpers match only the after-action pass.
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, null, state, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool IsKeyDown(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, mode, state, null);
        }
        /// <summary>
        /// Fired when one or more keys from the "A" to "Z" group are pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsKeyDown(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsClick(string itemUid)
        {
            // With no state given, the click helpers match only the after-action pass. Pass
            // BeforeAction to be able to stop the click.
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsClick(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsClick(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsClick(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, null, state, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool IsClick(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsClick(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsClick(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, mode, state, null);
        }
        /// <summary>
        /// Fired mouse click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsClick(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsDoubleClick(string itemUid)
        {
            // With no state given, the double-click helpers match only the after-action pass.
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, null, state, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, mode, state, null);
        }
        /// <summary>
        /// Fired mouse double-click is performed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsDoubleClick(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Fired when the focus is set on a form item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool GotFocus(string itemUid)
        {
            // With no state given, the focus helpers match only the after-action pass.
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired when the focus is set on a form item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool GotFocus(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired when the focus is set on a form item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool GotFocus(string itemUid, string colUid, BoFormMode mode)
        {
            // The mode here is not nullable, so the form mode is always checked.
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired when the focus is set on a form item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool GotFocus(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired after the focus is removed from a form item 
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool LostFocus(string itemUid)
        {
            // This matches only the after-action pass of the lost-focus event.
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired after the focus is removed from a form item 
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool LostFocus(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired after the focus is removed from a form item 
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool LostFocus(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired after the focus is removed from a form item 
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool LostFocus(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Fired after the focus is removed from an edit control or a matrix which has been changed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsValidate(string itemUid)
        {
            // The validate helpers always ask for BeforeAction, so the add-on can stop the value
            // before it is accepted.
            return EventValidatorCreator(BoEventTypes.et_VALIDATE, itemUid, null, null, EventState.BeforeAction, null);
        }
        /// <summary>
        /// Fired after the focus is removed from an edit control or a matrix which has been changed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsValidate(string itemUid, string colUid, BoFormMode mode)
        {
            // The mode is not nullable and is always checked. An empty colUid skips the column
            // check.
            return EventValidatorCreator(BoEventTypes.et_VALIDATE, itemUid, colUid, mode, EventState.BeforeAction, null);
        }
        /// <summary>
        /// Fired after the focus is removed from an edit control or a matrix which has been changed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="columnUids">Uid of the columns for which this event will be raised</param>
        public bool IsValidate(string itemUid, params string[] columnUids)
        {
            // The column must be one of columnUids. If none are passed, this is always false,
            // unlike the matcher, where no column means any column.
            return BeforeAction && EventType == BoEventTypes.et_VALIDATE && ItemUID == itemUid && IsCorrectUid(ColUID, columnUids);
        }

        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed. 
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsComboSelect(string itemUid)
        {
            // With no state given, this matches only after the selection.
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, BoFormMode mode, EventState state)
        {
            // Because the state is required, passing Both behaves like BeforeAction.
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, null, state, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool IsComboSelect(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, string colUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, mode, state, null);
        }
        /// <summary>
        /// Fired when the selected option in a combo box control is changed or ENTER is pressed
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsComboSelect(string itemUid, string colUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        public bool IsItemPressed(string itemUid)
        {
            // With no state given, this matches only the after-action pass of the press.
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, null, null, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, null, state, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, mode, null, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, BoFormMode mode, EventState state)
        {
            // SetNextAutoNumberOnActionSucess uses this overload with ActionSuccess.
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        public bool IsItemPressed(string itemUid, string colUid)
        {
            // An empty colUid here skips the column check, the same as the overload without a
            // column.
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, null, null, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, string colUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, null, state, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, mode, null, null);
        }
        /// <summary>
        /// Fired when the user presses a button or a toolbar item
        /// </summary>
        /// <param name="itemUid">Uid of the item for which this event will be raised</param>
        /// <param name="colUid">Uid of the column for which this event will be raised</param>
        /// <param name="mode">FormMode in which this event will be raised</param>
        /// <param name="state">EventState in which this event will be raised</param>
        public bool IsItemPressed(string itemUid, string colUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, mode, state, null);
        }
    }
}
