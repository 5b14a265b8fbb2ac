/*
 * Matches B1 item, form-data, menu and startup events against the validation configurations stored
 * for the event's form type, or at startup for event type 999. For each matching configuration it
 * runs the universal function that configuration selects. Each handler walks its configurations in
 * turn and records each DocEntry in Module.LastTriedB1ValidationNumber. It then runs a
 * short-circuited chain of filters: user, event type or menu UID, three-state event flags,
 * item/column/row, form mode and key press, depending on the event kind.
 * GetUniversalFunctionToActivate picks the function name from the configuration's condition type.
 * An exception thrown while that function runs is shown in a message box and does not stop the
 * remaining configurations.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using ValidationSystem.Model;
using UniversalFunctions;

namespace ValidationSystem.Control
{
    public class TriggerController
    {
        /// <summary>
        /// Add-on context passed unchanged to every universal function activation.
        /// </summary>
        private readonly AddonData _addonData;

        public TriggerController(AddonData addonData)
        {
            _addonData = addonData;
        }

        /// <summary>
        /// Set while HandleFormDataEvent is processing; a nested call that arrives while the flag
        /// is set returns without doing anything.
        /// </summary>
        private bool _formDataTriggerInProgress = false;
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only configurations registered for this event's form type are considered; an empty
            // result makes the handler a no-op.
            var validations =
                ConfigurationController.GetConfigurations().GetConfigsByFromType(pVal.FormTypeEx);
            if (validations.Count > 0)
            {
                foreach (var validationConfig in validations)
                {
                    // Recorded before the filters run, so it names the last configuration
                    // examined, whether or not that configuration matched.
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;
                    // The && chain stops at the first failing check, so the key-press test only
                    // runs for configurations that already passed the user, event type, flag, item
                    // and form-mode tests.
                    if (ProceedForCurrentUser(validationConfig) &&
                        validationConfig.Trigger.EventType == pVal.EventType &&
                        ProceedItemEventModifiers(pVal, validationConfig) &&
                        ProceedItemEventItemColRow(pVal, validationConfig) &&
                        ProceedForFormMode(validationConfig, eventForm) &&
                        ProceedItemEventCharPressed(pVal, validationConfig))
                    {
                        // The event's row is handed to the condition so simple and advanced
                        // conditions can evaluate against that row; item events have no object
                        // key, so null is passed.
                        string universalfunction = GetUniversalFunctionToActivate(validationConfig, eventForm, pVal.Row, null);
                        // An empty function name skips activation for this configuration.
                        if (universalfunction != string.Empty)
                        {
                            // Only the activation is inside the try, so one failing function does
                            // not stop later configurations. Exceptions from the filters or from
                            // choosing the function still leave the handler.
                            try
                            {
                                UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalfunction);
                            }
                            catch (Exception ex)
                            {
                                SBO.UI.Notification.MessageBox(
                                    string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalfunction, validationConfig.DocEntry) + " (" + ex.Message + ")");
                            }

                        }
                    }
                }
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm)
        {
            // Form-data events are not evaluated at all while the form is in view mode, whatever
            // the configuration's form-mode setting.
            if (eventForm.Mode == BoFormMode.fm_VIEW_MODE)
                return;

            // Re-entrancy guard: when this handler is already running further up the call stack,
            // the nested event is dropped instead of handled.
            if (_formDataTriggerInProgress == false)
            {
                try
                {
                    _formDataTriggerInProgress = true;

                    var validations =
                        ConfigurationController.GetConfigurations().GetConfigsByFromType(pVal.FormTypeEx);
                    if (validations.Count > 0)
                    {
                        foreach (var validationConfig in validations)
                        {
                            Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;
                            // Unlike item and menu events, form-data events are not filtered by
                            // form mode, item, column, row or key.
                            if (ProceedForCurrentUser(validationConfig) &&
                                validationConfig.Trigger.EventType == pVal.EventType &&
                                ProceedFormDataEventModifiers(pVal, validationConfig))
                            {
                                // A form-data event has no row, so -1 is passed; the event's
                                // ObjectKey is given to the condition, and only advanced
                                // conditions receive it.
                                string universalfunction = GetUniversalFunctionToActivate(validationConfig, eventForm, -1, pVal.ObjectKey);
                                if (universalfunction != string.Empty)
                                {
                                    try
                                    {
                                        UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalfunction);
                                    }
                                    catch (Exception ex)
                                    {
                                        SBO.UI.Notification.MessageBox(
                                             string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalfunction, validationConfig.DocEntry) + " (" + ex.Message + ")");
                                    }

                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Cleared in finally so an exception from a filter or condition cannot leave
                    // the guard set and silently block every later form-data event.
                    _formDataTriggerInProgress = false;
                }
            }
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm)
        {
            // The form type is read from the form rather than from the menu event.
            var validations =
                ConfigurationController.GetConfigurations().GetConfigsByFromType(eventForm.TypeEx);
            if (validations.Count > 0)
            {
                foreach (var validationConfig in validations)
                {
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;
                    // Menu configurations are selected by menu UID; the configured event type is
                    // not compared here.
                    if (ProceedForCurrentUser(validationConfig) &&
                        ProceedFormMenuEventMenuUid(validationConfig, pVal)
                        && ProceedMenuEventModifiers(validationConfig, pVal)
                        && ProceedForFormMode(validationConfig, eventForm)
                        )
                    {
                        // Neither a row nor an object key applies to a menu event.
                        string universalfunction = GetUniversalFunctionToActivate(validationConfig, eventForm, -1, null);
                        if (universalfunction != string.Empty)
                        {
                            try
                            {
                                UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalfunction);
                            }
                            catch (Exception ex)
                            {
                                SBO.UI.Notification.MessageBox(
                                     string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalfunction, validationConfig.DocEntry) + " (" + ex.Message + ")");
                            }

                        }
                    }
                }
            }
        }

        public void HandleStartupEvent(B1Form eventForm)
        {
            // Startup runs every configuration whose event type is 999 ("When B1UP is finished
            // loading"), checking only the user, not form, item or menu.
            var validations =
                ConfigurationController.GetConfigurations().GetConfigsByEvent((BoEventTypes)999);
            if (validations.Count > 0)
            {
                foreach (var validationConfig in validations)
                {
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;
                    // The user check is the only filter applied at startup.
                    if (ProceedForCurrentUser(validationConfig))
                    {
                        string universalfunction = GetUniversalFunctionToActivate(validationConfig, eventForm, -1, null);
                        if (universalfunction != string.Empty)
                        {
                            try
                            {
                                // This activation overload takes no event argument, since startup
                                // has no B1 event to pass.
                                UniversalFunctions.Module.ActivateUniversalFunction(_addonData, eventForm, universalfunction);
                            }
                            catch (Exception ex)
                            {
                                SBO.UI.Notification.MessageBox(
                                     string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalfunction, validationConfig.DocEntry) + " (" + ex.Message + ")");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares BeforeAction, InnerEvent and BubbleEvent in that order; each check runs only
        /// while all earlier ones passed.
        /// </summary>
        private static bool ProceedMenuEventModifiers(ValidationConfig validationConfig, B1MenuEvent pVal)
        {
            bool result = true;
            if (result)
                result = ProceedFrom3StateValidation(pVal.BeforeAction
                                                  , validationConfig.Trigger.BeforeAction);
            if (result)
                result = ProceedFrom3StateValidation(pVal.InnerEvent
                                                  , validationConfig.Trigger.InnerEvent);
            if (result)
                result = ProceedFrom3StateValidation(pVal.BubbleEvent
                                                  , validationConfig.Trigger.BubbleEvent);
            return result;
        }

        private static bool ProceedFormMenuEventMenuUid(ValidationConfig validationConfig, B1MenuEvent pVal)
        {
            // MenuUid is a semicolon-separated list. For example, "M1; M2" splits into "M1" and "
            // M2", and each part is trimmed before it is compared with the event's MenuUID.
            string[] grid = validationConfig.Trigger.MenuUid.Split(new[] { ';' },
                                                                   StringSplitOptions.
                                                                       RemoveEmptyEntries);
            // Starts false, so a configuration with an empty or separator-only MenuUid never fires
            // on a menu event.
            bool result = false;

            if (grid.Length > 0)
            {
                foreach (string item in grid)
                {
                    // Stops at the first match; without this break, a later non-matching entry
                    // would overwrite a true result.
                    if (result)
                        break;
                    string x = item.Trim();
                    // Whitespace-only entries survive RemoveEmptyEntries and are skipped once
                    // trimmed.
                    if (x != string.Empty)
                        result = pVal.MenuUID == x;
                }
            }

            return result;
        }

        /// <summary>
        /// Form-data events compare BeforeAction, ActionSuccess and BubbleEvent, each only while
        /// the earlier checks passed.
        /// </summary>
        private static bool ProceedFormDataEventModifiers(B1FormDataEvent pVal,
                                                          ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
                result = ProceedFrom3StateValidation(pVal.BeforeAction
                                                  , validationConfig.Trigger.BeforeAction);
            if (result)
                result = ProceedFrom3StateValidation(pVal.ActionSuccess
                                                  , validationConfig.Trigger.ActionSuccess);
            if (result)
                result = ProceedFrom3StateValidation(pVal.BubbleEvent
                                                  , validationConfig.Trigger.BubbleEvent);
            return result;
        }

        /// <summary>
        /// Only configurations for item- or form-level key-down events are filtered here; every
        /// other event type passes.
        /// </summary>
        private static bool ProceedItemEventCharPressed(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
            {
                if (validationConfig.Trigger.EventType == BoEventTypes.et_KEY_DOWN ||
                    validationConfig.Trigger.EventType == BoEventTypes.et_FORM_KEY_DOWN)
                {
                    // A configured character of 0 means any key is accepted.
                    if (validationConfig.Trigger.CharPressed != 0)
                        result = pVal.CharPressed == validationConfig.Trigger.CharPressed;
                }
            }
            if (result)
            {
                if (validationConfig.Trigger.EventType == BoEventTypes.et_KEY_DOWN ||
                    validationConfig.Trigger.EventType == BoEventTypes.et_FORM_KEY_DOWN)
                {
                    // For key-down configurations the modifiers must equal the configured ones,
                    // even when any key is allowed. A configuration with no modifiers therefore
                    // rejects a key pressed together with a modifier.
                    result = pVal.Modifiers == validationConfig.Trigger.CharPressedModifiers;
                }
            }
            return result;
        }

        /// <summary>
        /// An empty ItemUid or ColumnUid means any item or column, and RowIndex 0 means any row.
        /// Otherwise the event must match one list entry and the exact row.
        /// </summary>
        private static bool ProceedItemEventItemColRow(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;

            if (result && (validationConfig.Trigger.ItemUid != string.Empty))
            {
                // Same list matching as for menu UIDs: "A; B" accepts item A or item B. If the
                // text holds only semicolons, the split is empty and result stays true.
                string[] grid = validationConfig.Trigger.ItemUid.Split(new[] { ';' }, StringSplitOptions.
                                                                                          RemoveEmptyEntries);
                if (grid.Length > 0)
                {
                    bool item = false;
                    foreach (string gridItem in grid)
                    {
                        if (item)
                            break;
                        string x = gridItem.Trim();
                        if (x != string.Empty)
                            item = pVal.ItemUID == x;
                    }
                    result = item;
                }
            }
            if (result && (validationConfig.Trigger.ColumnUid != string.Empty))
            {
                string[] grid = validationConfig.Trigger.ColumnUid.Split(new[] { ';' },
                                                                         StringSplitOptions.
                                                                             RemoveEmptyEntries);
                if (grid.Length > 0)
                {
                    bool item = false;
                    foreach (string gridItem in grid)
                    {
                        if (item)
                            break;
                        string x = gridItem.Trim();
                        if (x != string.Empty)
                            item = pVal.ColUID == x;
                    }
                    result = item;
                }
            }
            // Because 0 stands for any row, a configuration cannot restrict itself to row 0 alone.
            if (result && (validationConfig.Trigger.RowIndex != 0))
                result = pVal.Row == validationConfig.Trigger.RowIndex;
            return result;
        }

        /// <summary>
        /// Item events compare five flags in turn: BeforeAction, ActionSuccess, ItemChanged,
        /// InnerEvent and BubbleEvent.
        /// </summary>
        private static bool ProceedItemEventModifiers(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
                result = ProceedFrom3StateValidation(pVal.BeforeAction
                                                  , validationConfig.Trigger.BeforeAction);
            if (result)
                result = ProceedFrom3StateValidation(pVal.ActionSuccess
                                                  , validationConfig.Trigger.ActionSuccess);
            if (result)
                result = ProceedFrom3StateValidation(pVal.ItemChanged
                                                  , validationConfig.Trigger.ItemChanged);
            if (result)
                result = ProceedFrom3StateValidation(pVal.InnerEvent
                                                  , validationConfig.Trigger.InnerEvent);
            if (result)
                result = ProceedFrom3StateValidation(pVal.BubbleEvent
                                                  , validationConfig.Trigger.BubbleEvent);
            return result;
        }

        /// <summary>
        /// Maps a configured three-state setting onto a boolean event flag. Ignore accepts both
        /// values, True requires the flag set and False requires it clear.
        /// </summary>
        private static bool ProceedFrom3StateValidation(bool eventValue,
                                                        Validation3State validation3State)
        {
            switch (validation3State)
            {
                case Validation3State.Ignore:
                    return true;
                case Validation3State.True:
                    return eventValue;
                case Validation3State.False:
                    return eventValue == false;
                default:
                    // An undefined setting throws; the handlers call the filters outside their try
                    // blocks, so this exception escapes the event handler.
                    throw new ArgumentException("Validation3State");
            }
        }

        /// <summary>
        /// All accepts every form mode. Combined settings accept each of their named modes, e.g.
        /// AddAndOkAndUpdate passes in add, OK and update mode; any other form mode never passes.
        /// </summary>
        private static bool ProceedForFormMode(ValidationConfig validationConfig, B1Form eventForm)
        {
            if (validationConfig.Trigger.FormMode != ValidationFormMode.All)
            {
                switch (eventForm.Mode)
                {
                    case BoFormMode.fm_ADD_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.Add ||
                               validationConfig.Trigger.FormMode == ValidationFormMode.AddAndUpdate ||
                               validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate;
                    // Find mode has no combined setting; only Find itself matches.
                    case BoFormMode.fm_FIND_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.Find;
                    case BoFormMode.fm_OK_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.Ok
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndUpdate
                               || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistory
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndReadOnly;
                    case BoFormMode.fm_UPDATE_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.Update
                               || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndUpdate
                               || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndUpdate;
                    // View mode reaches this check only from item and menu events, since
                    // HandleFormDataEvent returns early in that mode and never checks form mode.
                    case BoFormMode.fm_VIEW_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.History
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistory
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly;
                    case BoFormMode.fm_PRINT_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.ReadOnly
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndReadOnly
                               || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly;
                    default:
                        return false;
                }
            }
            return true;
        }

        private static bool ProceedForCurrentUser(ValidationConfig validationConfig)
        {
            // The user name is lower-cased with the invariant culture before the relevance check
            // against the configuration's user list and user setting.
            string currentUser = UserInformation.CurrentUser.Username.ToLowerInvariant();
            return Shared.Control.UserController.IsRelevantForUser(currentUser, validationConfig.Users, validationConfig.UserSetting);
        }

        /// <summary>
        /// Returns the configured function name directly for NoCondition, or as ConditionController
        /// decides for Simple and Advanced. Callers without a row pass -1, and callers without an
        /// object key pass null.
        /// </summary>
        private static string GetUniversalFunctionToActivate(ValidationConfig validationConfig,
                                                             B1Form eventForm, int row, string formDataObjectKey)
        {
            string result;
            switch (validationConfig.ConditionType)
            {
                case ValidationConditionType.NoCondition:
                    result = validationConfig.NoCondition.UniversalFunction;
                    break;
                case ValidationConditionType.Simple:
                    result = ConditionController.GetUniversalFunctionToUseFromSimpleCondition(
                        validationConfig, eventForm, row);
                    break;
                case ValidationConditionType.Advanced:
                    result = ConditionController.GetUniversalFunctionToUseFromAdvancedCondition(
                        validationConfig, eventForm, row, formDataObjectKey);
                    break;
                default:
                    // An unknown condition type throws, and like the three-state check this
                    // happens outside the handlers' try blocks.
                    throw new ArgumentException("ConditionType");
            }
            return result;
        }

    }
}
