using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.Events
{
    public class B1MenuEvent
    {
        private bool? _beforeAction;
        private string _menuUid;
        private bool? _innerEvent;

        /// <summary>
        /// The cached fields start as null, so each value is read from the raw event the first time
        /// it is requested.
        /// </summary>
        public B1MenuEvent(MenuEvent pVal, bool bubbleEvent)
        {
            RawEventInfo = pVal;
            _beforeAction = null;
            _menuUid = null;
            _innerEvent = null;
            // BubbleEvent starts as the value passed in; handlers can only clear it, as in
            // SetupDeleteControl.
            BubbleEvent = bubbleEvent;
        }

        /// <summary>
        /// [Read-only] True indicates that the event was sent before the menu action was handled.
        /// False indicates that the event was sent after
        /// </summary>
        public bool BeforeAction
        {
            get
            {
                // Nullable caching allows a false value to be cached too; a plain bool would not
                // tell "unread" from "false".
                if (!_beforeAction.HasValue)
                {
                    _beforeAction = RawEventInfo.BeforeAction;
                }

                return _beforeAction.Value;
            }
        }

        /// <summary>
        /// [Read-only] The UID from the menu that was called.
        /// Yeah predfined B1 values are simply strings
        /// </summary>
        public string MenuUID
        {
            get
            {
                // A null UID would be fetched again on each access, because null is also the "not
                // read yet" marker.
                if (_menuUid == null)
                {
                    _menuUid = RawEventInfo.MenuUID;
                }
                return _menuUid;
            }
        }

        public bool InnerEvent
        {
            get
            {
                if (!_innerEvent.HasValue)
                {
                    _innerEvent = RawEventInfo.InnerEvent;
                }
                return _innerEvent.Value;
            }
        }

        /// <summary>
        /// Will setup and update a control for auto number on A form.
        /// </summary>
        /// <param name="form">The form on which the control exists</param>
        /// <param name="wantedFormTypeEx">The typeex of the form to apply to</param>
        /// <param name="itemToFocusWhenSwitchToAdd">An optional parameter that specify which control to focus when switch to add new record</param>
        public void SetupAutoNumberControl(B1Form form, string wantedFormTypeEx, string itemToFocusWhenSwitchToAdd)
        {
            // Both cases act only after the action, when the form has already switched mode.
            switch (MenuUID)
            {
                case "1282": //Add record
                    if (B1Form.IsFormType(form, wantedFormTypeEx) && !BeforeAction)
                    {
                        var fieldToBrowseBy = form.DataBrowser.BrowseBy;

                        // A form with no browse-by field gets no autonumbering and no focus
                        // change.
                        if (string.IsNullOrEmpty(fieldToBrowseBy))
                            break;

                        // The browse-by field is looked up as an edit text, and its data binding
                        // decides which data source receives the DocNum.
                        var editControlToBrowseBy = form.EditTexts[fieldToBrowseBy];

                        //Sets the new docnum in memory
                        form.DBDatasources[editControlToBrowseBy.InnerEditText.DataBind.TableName].SetValue("DocNum",
                            form.GetNextSerialNumber("DocNum", form.InnerForm.BusinessObject.Type).ToString());
                        //Updates the UI
                        form.Update();

                        // The number is written and the form is updated even when no item to focus
                        // is given.
                        if (string.IsNullOrEmpty(itemToFocusWhenSwitchToAdd))
                            break;

                        //Focus a item, this could for an example be a Code, which we do not wish to autonumber
                        form.Items[itemToFocusWhenSwitchToAdd].Focus();
                    }
                    break;
                case "1281": //Find mode
                    if (B1Form.IsFormType(form, wantedFormTypeEx) && !BeforeAction)
                    {
                        var fieldToBrowseBy = form.DataBrowser.BrowseBy;

                        // A form with no browse-by field is left with the default focus in find
                        // mode.
                        if (string.IsNullOrEmpty(fieldToBrowseBy))
                            break;

                        var editControlToBrowseBy = form.EditTexts[fieldToBrowseBy];

                        editControlToBrowseBy.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handels the deleteevent when specific events occur.-
        /// </summary>
        /// <param name="form">The form on which the control will be updated</param>
        /// <param name="wantedFormTypeEx">The typeex of the form to apply to</param>
        /// <param name="deleteConfirmationQuestion">Questions asked to the user when deletion should occur</param>
        /// <returns></returns>
        public bool SetupDeleteControl(B1Form form, string wantedFormTypeEx, string deleteConfirmationQuestion)
        {
            //this methods handels delete before user tries to delete.
            if (MenuUID == "1283" && B1Form.IsFormType(form, wantedFormTypeEx) && BeforeAction)
            {
                // Only the before-action phase can cancel the delete; afterwards the record is
                // already gone.
                if (!Notification.Prompt(deleteConfirmationQuestion))
                {
                    // Setting BubbleEvent to false alone does nothing; the caller must hand it
                    // back to the event handler to stop the delete.
                    BubbleEvent = false;                    //if deletion is declined by user we dont want to run the delete event
                    return false;
                }
                // True only means the user confirmed; it is also the only path that returns true.
                return true;
            }
            // False is returned both when the user declines and when the event does not concern
            // this form or delete menu.
            return false;   //delete event will never occur
        }


        /// <summary>
        /// Knowing if the user tries to change form to FIND or ADD mode on UDO's's you need to handle when that happens.
        /// This method works for FIND and ADD event. selects relevant control for focus, in edit or find mode.
        /// </summary>
        /// <param name="eventForm">The form where the control exist, and focus should occur.</param>
        /// <param name="wantedFormTypeEx">The typeex of the form to apply to</param>
        /// <param name="itemUidToFocusOnAdd">The control that should be focused on after users switches to ADD mode.</param>
        /// <param name="itemUidToFocusOnFind">The control that should be focused on after users switched to FIND mode</param>
        public void SetupFocusControl(B1Form eventForm, string wantedFormTypeEx, string itemUidToFocusOnAdd ,string itemUidToFocusOnFind)
        {
            switch (MenuUID)
            {
                case "1282": //Add record
                    // This compares TypeEx directly instead of calling B1Form.IsFormType, which
                    // SetupAutoNumberControl uses.
                    if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                    {
                        // A missing or empty item UID fails here; unlike SetupAutoNumberControl,
                        // no empty check is made.
                        eventForm.Items[itemUidToFocusOnAdd].Focus();
                    }
                    break;

                case "1281": //Find mode
                    if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                    {
                        eventForm.Items[itemUidToFocusOnFind].Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Will setup a control for focus on A form when user change mode.
        /// </summary>
        /// <param name="eventForm">The form on which the control will be updated</param>
        /// <param name="wantedFormTypeEx">The typeex of the form to apply to</param>
        /// <param name="itemUidToFocusOnAddAndFind">The control to focus on add and find</param>
        public void SetupFocusControl(B1Form eventForm, string wantedFormTypeEx, string itemUidToFocusOnAddAndFind)
        {
            switch (MenuUID)
            {
                case "1282": //Add record
                    // The same item gets focus in both modes; use the four-argument overload to
                    // focus different items.
                    if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                    {
                        eventForm.Items[itemUidToFocusOnAddAndFind].Focus();
                    }
                    break;
                case "1281": //Find mode
                    if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                    {
                        eventForm.Items[itemUidToFocusOnAddAndFind].Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// A flag indicating if the Event should be passed forwards to other SBO eventhandlers
        /// </summary>
        public bool BubbleEvent { get; set; }

        /// <summary>
        /// The raw event information as received from SBO.
        /// </summary>
        public MenuEvent RawEventInfo { get; private set; }
    }
}
