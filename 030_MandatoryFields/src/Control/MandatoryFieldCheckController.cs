/*
 * Decides whether a SAP Business One form may be added or updated by checking configured mandatory
 * fields against the form's current values. Both entry points look up the configuration for the
 * form type and current user. They then check whether that configuration covers add or update mode
 * and call CheckForMissingData. Its result becomes the event's BubbleEvent, so false cancels the
 * add or update. CheckForMissingData gathers missing field descriptions through
 * FindMissingMandatoryFields, which reads plain items, check boxes and matrix columns, and then
 * either blocks with a status bar error or, for warning-only configurations, asks the user. Two
 * static flags carry state between calls: one lets a caller suppress the next data-event check,
 * the other remembers that the warning prompt was already accepted.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;
using MandatoryFields.Model;
using ID=SBO.ID;


namespace MandatoryFields.Control
{
    public static class MandatoryFieldCheckController
    {
        /// <summary>
        /// When true, the next DoCheckOnDataAddAndUpdate call skips its check. That call always
        /// resets it to false, so one setting suppresses at most one data event.
        /// </summary>
        public static bool TriggerWarningHaveTakenCareOfBusiness;
        /// <summary>
        /// Set once the user accepts the warning-only prompt. CheckMandatoryFields clears it before
        /// each button check, and a later CheckForMissingData call that finds it set skips the
        /// prompt and clears it.
        /// </summary>
        private static bool _allreadyAskedForWarning;

        /// <summary>
        /// Handles form data add and update events. pVal.BubbleEvent is written only when a
        /// configuration exists for the form type and user and covers this event type; otherwise
        /// the event is left as it came.
        /// </summary>
        public static void DoCheckOnDataAddAndUpdate(B1FormDataEvent pVal, B1Form eventForm)
        {
            if (!TriggerWarningHaveTakenCareOfBusiness)
            {
                MandatoryFieldConfiguration mandatoryFieldConfiguration =
                    ConfigurationController.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx,
                    UserInformation.CurrentUser.Username);

                if (mandatoryFieldConfiguration != null)
                {
                    if ((mandatoryFieldConfiguration.CheckInAddMode &&
                         pVal.EventType == BoEventTypes.et_FORM_DATA_ADD)
                        || (mandatoryFieldConfiguration.CheckInUpdateMode &&
                        pVal.EventType == BoEventTypes.et_FORM_DATA_UPDATE))
                    {
                        pVal.BubbleEvent = CheckForMissingData(pVal.FormTypeEx, eventForm, mandatoryFieldConfiguration);
                    }
                }
            }
            // Reset even when the check was skipped or no configuration matched, so the
            // suppression flag never outlives the event that consumed it.
            TriggerWarningHaveTakenCareOfBusiness = false;
        }

        /// <summary>
        /// Acts only on item presses before the platform handles them, only for the item named by
        /// AddUpdateItemUid, and only while the form is in a mode the configuration checks.
        /// </summary>
        public static void CheckMandatoryFields(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_ITEM_PRESSED)
            {
                MandatoryFieldConfiguration mandatoryFieldConfiguration =
                    ConfigurationController.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx,
                    UserInformation.CurrentUser.Username);

                if (mandatoryFieldConfiguration != null)
                {
                    if ((mandatoryFieldConfiguration.CheckInAddMode && pVal.IsFormModeAdd)
                        || (mandatoryFieldConfiguration.CheckInUpdateMode && pVal.IsFormModeUpdate))
                    {
                        if (pVal.ItemUID == mandatoryFieldConfiguration.AddUpdateItemUid)
                        {
                            // Each new button press starts a fresh round, so the warning prompt is
                            // shown again even if it was accepted on an earlier press.
                            _allreadyAskedForWarning = false;
                            pVal.BubbleEvent = CheckForMissingData(pVal.FormTypeEx, eventForm,
                                mandatoryFieldConfiguration);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true to let the add or update go ahead and false to cancel it. With missing
        /// fields and WarningOnly off, it shows an error and returns false. With WarningOnly on,
        /// the user's answer to the prompt decides, unless the prompt was already accepted in this
        /// round.
        /// </summary>
        public static bool CheckForMissingData(string formType, B1Form eventForm,
            MandatoryFieldConfiguration mandatoryFieldConfiguration)
        {
            try
            {
                string missingFields = FindMissingMandatoryFields(formType, eventForm,
                    mandatoryFieldConfiguration.MandatoryFields);

                if (missingFields != string.Empty)
                {
                    if (mandatoryFieldConfiguration.WarningOnly)
                    {
                        if (!_allreadyAskedForWarning)
                        {
                            bool result = Notification.Prompt(LRF.Translation.TheFollowingWasNotSet + ": " +
                                missingFields + Environment.NewLine + SboTranslation.ContinueAnyway);
                            if (result == false)
                            {
                                return false;
                            }
                            _allreadyAskedForWarning = true;
                        }
                        else
                        {
                            // A second call in the same round passes without prompting and re-arms
                            // the prompt for the next round.
                            _allreadyAskedForWarning = false;
                        }
                    }
                    else
                    {
                        // Worked example: with Customer and Date missing, missingFields is "
                        // Customer | Date ", and the message is the translated text followed by "
                        // | Customer | Date ".
                        Notification.StatusbarError(LRF.Translation.TheFollowingFieldsAreMandatory + " |" + missingFields);
                        return false;
                    }
                }
                return true;
            }
            catch (MandatoryFieldException mandatoryFieldException)
            {
                // A failure while reading any field ends the whole scan. The error is shown, and
                // the user's answer to the prompt becomes the result, so the user can still let
                // the save proceed.
                Notification.StatusbarError(mandatoryFieldException.Message);
                return Notification.Prompt(LRF.Translation.ErrorDuringCheckOfMandatoryFields);
            }
        }

        /// <summary>
        /// Hard-coded exclusion: on form type "134", item "345" is not checked while combo box "40"
        /// holds "S". Every other form type and item returns false.
        /// </summary>
        private static bool IsItemASpecialException(string formType, B1Form eventForm, string itemUid)
        {
            switch (formType)
            {
                case "134":
                    switch (itemUid)
                    {
                        case "345":
                            if (eventForm.ComboBoxes["40"].SelectedValue == "S")
                            {
                                return true;
                            }
                            break;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Builds the list of missing field descriptions, each appended as " description |". A
        /// field counts as missing when the value read from the form is contained in that field's
        /// EmptyValues list, so what counts as empty depends entirely on the configuration. Any
        /// exception for a field is rethrown as MandatoryFieldException naming the field, item and
        /// column, which stops the remaining fields from being checked.
        /// </summary>
        private static string FindMissingMandatoryFields(string formtype, B1Form eventForm,
                                                        IEnumerable<MandatoryFieldConfigurationField> mandatoryFields)
        {
            string missingFields = string.Empty;
            // Only the first missing edit item found gets focus; later ones leave the focus where
            // it is.
            bool setFocusOnFirstMissingTextField = true;

            foreach (MandatoryFieldConfigurationField mandatoryField in mandatoryFields)
            {
                string itemUid = mandatoryField.ItemUid;
                string colUid = mandatoryField.ColumnUid;
                string description = mandatoryField.Description;

                // Entries without an item UID are ignored rather than reported.
                if (itemUid == string.Empty)
                {
                    continue;
                }
                
                try
                {
                    if (IsItemASpecialException(formtype, eventForm, itemUid))
                    {
                        continue;
                    }

                    bool ignoreLastLine = mandatoryField.IgnoreLastLine;
                    List<string> emptyValues = mandatoryField.EmptyValues;

                    // A column UID means the field is a matrix column; without one, the field is a
                    // single form item.
                    if (colUid != string.Empty)
                    {
                        //Matrix
                        if (ID.FormType.IsSalesOrPurchaseDocument(formtype))
                        {
                            // On document forms, rows whose status in column "257" is anything
                            // other than empty or "A" are skipped. Item "39" has no status column,
                            // so all of its rows are checked.
                            B1Matrix eventMatrix = eventForm.Matrixes[itemUid];
                            B1Column column = eventMatrix.Columns[colUid];
                            B1Column lineStatusColumn = null;
                            if (itemUid != "39")
                            {
                                //item - exept row total on service docs
                                lineStatusColumn = eventMatrix.Columns["257"];
                            }
                            int row = 1;
                            bool completeMandatoryTestStop = false;
                            // Rows are 1-based. With ignoreLastLine and 5 rows, rows 1 to 4 are
                            // checked; with 0 rows, maxRows becomes -1 and the loop does not run.
                            int maxRows = GetMatrixRowCount(eventMatrix, eventForm);
                            if (ignoreLastLine)
                            {
                                maxRows--;
                            }

                            // Stops at the first empty row, so each column is reported at most
                            // once, however many rows are empty.
                            while (!completeMandatoryTestStop && row <= maxRows)
                            {
                                if (lineStatusColumn == null || lineStatusColumn.GetValueAsString(row) == string.Empty ||
                                    lineStatusColumn.GetValueAsString(row) == "A") //if not empty or open
                                {
                                    string value = column.GetValueAsString(row);
                                    if (emptyValues.Contains(value))
                                    {
                                        missingFields += " " + description + " |";
                                        completeMandatoryTestStop = true;
                                    }
                                    else
                                    {
                                        row++;
                                    }
                                }
                                else
                                {
                                    row++;
                                }
                            }
                            GC.Collect();
                        }
                        else
                        {
                            // Other matrices check every row up to the count without looking at
                            // any line status.
                            B1Matrix eventMatrix = eventForm.Matrixes[itemUid];
                            B1Column column = eventMatrix.Columns[colUid];
                            int row = 1;
                            bool completeMandatoryTestStop = false;
                            int maxRows = GetMatrixRowCount(eventMatrix, eventForm);
                            if (ignoreLastLine)
                            {
                                maxRows--;
                            }

                            while (!completeMandatoryTestStop && row <= maxRows)
                            {
                                if (emptyValues.Contains(column.GetValueAsString(row)))
                                {
                                    missingFields += " " + description + " |";
                                    completeMandatoryTestStop = true;
                                }
                                else
                                {
                                    row++;
                                }
                            }
                            GC.Collect();
                        }
                    }
                    else
                    {
                        // A check box is judged by the value it currently represents: ValOn when
                        // checked and ValOff otherwise, each looked up in EmptyValues.
                        if (eventForm.Items[itemUid].Type == BoFormItemTypes.it_CHECK_BOX)
                        {
                            B1CheckBox checkBox = eventForm.CheckBoxes[itemUid];
                            if (checkBox.Checked)
                            {
                                if (emptyValues.Contains(checkBox.ValOn))
                                {
                                    missingFields += " " + description + " |";
                                    if (setFocusOnFirstMissingTextField &&
                                        eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                    {
                                        eventForm.Items[itemUid].Focus();
                                        setFocusOnFirstMissingTextField = false;
                                    }
                                }
                            }
                            else
                            {
                                if (emptyValues.Contains(checkBox.ValOff))
                                {
                                    missingFields += " " + description + " |";
                                    if (setFocusOnFirstMissingTextField &&
                                        eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                    {
                                        eventForm.Items[itemUid].Focus();
                                        setFocusOnFirstMissingTextField = false;
                                    }
                                }
                            }
                            GC.Collect();
                        }
                        else
                        {
                            //form items
                            if (emptyValues.Contains(eventForm.Items[itemUid].ItemValue))
                            {
                                // Other items are compared through ItemValue; a missing edit item
                                // receives focus if it is the first one found.
                                missingFields += " " + description + " |";
                                if (setFocusOnFirstMissingTextField &&
                                    eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                {
                                    eventForm.Items[itemUid].Focus();
                                    setFocusOnFirstMissingTextField = false;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new MandatoryFieldException(LRF.Translation.ErrorDuringCheckOf + " " + description +
                                                      " (Item: " + itemUid + " - Col: " + colUid + ") " +
                                                      exception.Message);
                }
            }

            if (missingFields != string.Empty)
            {
                // Drops the final character, the trailing "|" of the last entry, so " Customer |
                // Date |" becomes " Customer | Date ". An empty result means nothing is missing.
                missingFields = missingFields.Substring(0, missingFields.Length - 1);
            }

            return missingFields;
        }

        /// <summary>
        /// Uses VisualRowCount instead of RowCount for specific matrices: "4" and "5" on form type
        /// "42", "5" and "55" on "25", and "3" on "672". Every other matrix uses RowCount.
        /// </summary>
        private static int GetMatrixRowCount(B1Matrix matrix, B1Form formToUse)
        {
            int matrixRowCount = matrix.RowCount;
            string matrixUid = matrix.UniqueID;
            switch (formToUse.TypeEx)
            {
                case "42":
                    if (matrixUid == "4" || matrixUid == "5")
                    {
                        matrixRowCount = matrix.VisualRowCount;
                        break;
                    }
                    break;
                case "25":
                    if (matrixUid == "5" || matrixUid == "55")
                    {
                        matrixRowCount = matrix.VisualRowCount;
                        break;
                    }
                    break;
                case "672":
                    if (matrixUid == "3")
                    {
                        matrixRowCount = matrix.VisualRowCount;
                        break;
                    }
                    break;
            }
            
            return matrixRowCount;
        }
    }
}
