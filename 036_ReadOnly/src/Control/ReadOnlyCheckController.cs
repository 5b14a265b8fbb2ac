/*
 * Locks configured form items for the current user by disabling them and giving them a grey-blue
 * background. CheckReadOnlyFields routes item, load and visibility events into branches. Each rule
 * comes from ConfigurationController by form type and user, and it applies only in the form modes
 * it flags (add, OK/update, find). A hidden off-screen edit text is added to forms so that focus
 * can be moved onto it before the focused item is locked. DisableItems reapplies every rule for
 * the form's current mode, and Module also calls it after data loads, two menu actions and add-on
 * form loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ReadOnly;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace ReadOnly.Control
{
    public static class ReadOnlyCheckController
    {
        /// <summary>
        /// This flag is static, so every UDO form shares it: each UDO visibility event flips it,
        /// and the first call of each pair is dropped while the second is processed.
        /// </summary>
        private static bool _firstEvent = true; // My event is called twice

        /// <summary>
        /// Routes one event. Before-action press, combo select and click lock that single item, and
        /// so does any got-focus event. For forms whose type does not start with "UDO", load events
        /// add the dummy item or disable items. UDO forms are handled on their visible event. All
        /// other events do nothing.
        /// </summary>
        public static void CheckReadOnlyFields(B1ItemEvent pVal, B1Form eventForm)
        {
            // Because of operator precedence, got-focus matches whether or not BeforeAction is
            // set; the other three event types need BeforeAction.
            if (pVal.BeforeAction && (pVal.EventType == BoEventTypes.et_ITEM_PRESSED || pVal.EventType == BoEventTypes.et_COMBO_SELECT || pVal.EventType == BoEventTypes.et_CLICK) || pVal.EventType == BoEventTypes.et_GOT_FOCUS)
            {
                // This overload returns the single rule for this form type, item and user, or null
                // when none exists, in which case nothing happens.
                Model.Config config = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, pVal.ItemUID, UserInformation.CurrentUser.Username);

                // The rule must flag the form's current mode; for example, a rule with only
                // AddMode set does nothing while the form is in OK mode.
                if (config != null && (config.AddMode && pVal.IsFormModeAdd || (config.OkMode && (pVal.IsFormModeOK || pVal.IsFormModeUpdate)) || (config.FindMode && pVal.IsFormModeFind)))
                {
                    try
                    {
                        // Freeze holds off redraws during the focus moves and recolouring; the
                        // finally block unfreezes even when locking fails.
                        eventForm.Freeze();
                        B1Item item = eventForm.Items[pVal.ItemUID];

                        //If its a choose from list the tab key is not working so we just need to lock the item
                        bool isTabKeyUsable = true;
                        // Only got-focus events probe focus; for press, click and combo select,
                        // isTabKeyUsable stays true, so focus is not moved before disabling.
                        if (pVal.EventType == BoEventTypes.et_GOT_FOCUS)
                        {
                            if (item.Type == BoFormItemTypes.it_EDIT)
                            {
                                // Edit texts linked to a choose-from-list skip the TAB probe and
                                // always have focus moved to the dummy item.
                                string chooseFromListUid = new B1EditText(item.InnerItem, eventForm).ChooseFromListUid;
                                if (!string.IsNullOrEmpty(chooseFromListUid))
                                {
                                    isTabKeyUsable = false;
                                }
                            }

                            if (isTabKeyUsable)
                            {
                                //Try to detect combobox type item:
                                //Just use TAB and see if the ActiveItem change, lacky way of solving this "problem"
                                string currentActiveItem = eventForm.ActiveItem;
                                // If TAB moves focus, the item no longer holds it and can be
                                // disabled in place; if ActiveItem is unchanged, the item is
                                // treated like a combo box and focus goes to the dummy instead.
                                Connection.SboApplication.SendKeys("{TAB}");
                                string aiAfterTab = eventForm.ActiveItem;

                                if (currentActiveItem == aiAfterTab)
                                {
                                    //Combobox of some sort
                                    isTabKeyUsable = false;
                                }
                            }
                        }

                        //Move focus to desired item.
                        if (!isTabKeyUsable)
                        {
                            try
                            {
                                // The dummy is normally added at form load; it is enabled first so
                                // that Focus can land on it.
                                B1Item dummyItem = eventForm.Items[Module.DummyToFocus];
                                dummyItem.Enabled = true;
                                dummyItem.Focus();
                            }
                            catch (Exception)
                            {
                                // When the lookup throws, the dummy is created here and looked up
                                // again; if that also fails, the outer catch logs the error and
                                // the item stays enabled.
                                AddDummyItem(eventForm);
                                B1Item dummyItem = eventForm.Items[Module.DummyToFocus];
                                dummyItem.Enabled = true;
                                dummyItem.Focus();
                            }
                        }

                        //Disable item, most items are disabled here
                        item.Enabled = false;

                        //Color grey as disabled
                        if (ShouldColorItem(item))
                            item.BackColorEx = Color.FromArgb(217, 229, 242);

                        //There are some items which are disabled after the formDataEvent, therefore we need to do this, we do not know if the setting will stay from the subsystem
                        DisableItems(eventForm);
                    }
                    catch (Exception ex)
                    {
                        // The full exception goes to the log, while the status bar shows only its
                        // message.
                        Log.WriteDefaultLogEntry(string.Format(LRF.Translation.AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid, pVal.ItemUID, ex));
                        SBO.UI.Notification.StatusbarError(string.Format(LRF.Translation.AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid, pVal.ItemUID, ex.Message));
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
            }
            //These can will be to late to lock the system windows
            else if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.Before))
            {
                // Before a non-UDO form loads, any rule for its form type is enough to add the
                // dummy item, except when the form is in view mode.
                List<Model.Config> configurations = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);
                if (configurations.Count != 0 && !pVal.IsFormModeView)
                {
                    AddDummyItem(eventForm);
                }
            }
            else if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.After))
            {
                List<Model.Config> configurations = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);

                // After load, items are locked at this point only on system forms.
                if (configurations.Count != 0 && eventForm.IsSystem)
                {
                    DisableItems(eventForm);
                }
            }
            //UDO's
            else if (pVal.FormTypeEx.StartsWith("UDO"))
            {
                // UDO forms are handled on their visible event, both after success and after; the
                // static flag drops the first of each two calls.
                if (pVal.IsUdoFormVisible(EventState.AfterSuccess) || pVal.IsUdoFormVisible(EventState.After))
                {
                    if (_firstEvent)
                    {
                        _firstEvent = false;
                        return; // Just make sure the first event is ignored, form is not loaded
                    }
                    else
                    {
                        _firstEvent = true; // Prep for next
                    }

                    //Multiple UDOS may have the same formTypeEx, so type of number to only one form
                    List<Model.Config> configurations = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);

                    // Unlike non-UDO forms, a UDO form gets the dummy and all its rules applied in
                    // the same step.
                    if (configurations.Count != 0)
                    {
                        if (!pVal.IsFormModeView)
                        {
                            AddDummyItem(eventForm);
                        }

                        DisableItems(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the focus edit text at -200,-200, outside the visible area. AffectsFormMode is off
        /// so that focusing it does not change the form mode. Any exception is swallowed, so
        /// callers that need the item look it up again afterwards.
        /// </summary>
        private static void AddDummyItem(B1Form eventForm)
        {
            try
            {
                B1EditText dummyItem = eventForm.EditTexts.Add(Module.DummyToFocus, "Hidden");
                dummyItem.Top = -200;
                dummyItem.Left = -200;
                dummyItem.AffectsFormMode = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Buttons, folders, combo boxes, check boxes and option buttons keep their own colour;
        /// every other item type gets the tint.
        /// </summary>
        private static bool ShouldColorItem(B1Item itemToDisable)
        {
            switch (itemToDisable.Type)
            {
                case BoFormItemTypes.it_BUTTON:
                case BoFormItemTypes.it_FOLDER:
                case BoFormItemTypes.it_COMBO_BOX:
                case BoFormItemTypes.it_CHECK_BOX:
                case BoFormItemTypes.it_OPTION_BUTTON:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Module calls this after data loads and after two menu actions; it reapplies all rules
        /// through DisableItems.
        /// </summary>
        public static void CheckReadOnlyOnModeChange(B1Form eventForm)
        {

            DisableItems(eventForm);
        }

        /// <summary>
        /// For each rule of the form type and current user, this disables and tints the item when
        /// the rule flags the form's current mode. Otherwise it only resets the background to white
        /// and does not re-enable the item. Modes other than find, add, OK and update never
        /// disable. For example, a rule with only FindMode set disables the item in find mode and
        /// turns it white in add mode.
        /// </summary>
        internal static void DisableItems(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                List<Model.Config> configurations = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, UserInformation.CurrentUser.Username);

                foreach (Model.Config config in configurations)
                {
                    bool disable = false;

                    switch (eventForm.Mode)
                    {
                        case BoFormMode.fm_FIND_MODE:
                            if (config.FindMode)
                                disable = true;
                            break;
                        case BoFormMode.fm_ADD_MODE:
                            if (config.AddMode)
                                disable = true;
                            break;
                        case BoFormMode.fm_OK_MODE:
                        case BoFormMode.fm_UPDATE_MODE:
                            if (config.OkMode)
                                disable = true;
                            break;
                    }

                    B1Item itemToDisable = null;
                    try
                    {
                        // An item uid that is not on the form is logged as a warning and skipped,
                        // so the remaining rules still apply.
                        itemToDisable = eventForm.Items[config.ItemUid];
                    }
                    catch (Exception ex)
                    {
                        SBO.Logging.Log.WriteDefaultLogEntry(ex.ToString(), SBO.Logging.LogEntryType.Warning);
                    }

                    if (itemToDisable != null)
                    {
                        if (disable)
                        {
                            itemToDisable.Enabled = false;

                            if (ShouldColorItem(itemToDisable))
                                itemToDisable.BackColorEx = Color.FromArgb(217, 229, 242);
                        }
                        else
                        {
                            itemToDisable.BackColorEx = Color.White;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format(LRF.Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex));
                SBO.UI.Notification.StatusbarError(string.Format(LRF.Translation.AnErrorOccuredDuringReadOnlyCouldNotLockItems, ex.Message));
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
    }
}
