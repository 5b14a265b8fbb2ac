/*
 * Blocks a form event when configured fields hold an empty or unallowed value. ActivateFunction
 * loads the configuration for the activation code and hands a cloned set of lines to CheckValues.
 * CheckValues reads each line's target from the form, a single item or every visible row of a
 * matrix column, and tests it with IsValueValid. IsValueValid parses the text by the line's value
 * type before comparing. Failures are added to one text by SetInvalidItems and reported on the
 * status bar; the event is then cancelled by setting BubbleEvent to false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.Businesslogic;
using SBO.ID;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;

namespace UniversalFunctions.Functions.MustHaveValue
{
    public class Function: IFunction
    {
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // A missing configuration, or one without must-have lines, only shows a "not found"
            // message box; the event is not blocked.
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.MustHaveSpecificValue != null)
            {
                ConfigurationMustHaveSpecificValue configMustHaveSpecificValue = configuration.MustHaveSpecificValue.Clone();
                // Both are needed: CheckValues reads the form type from the event and cancels
                // through its BubbleEvent flag.
                if (activationsArguments.CommonEvent != null && activationsArguments.CurrentForm != null)
                {
                    CheckValues(activationsArguments.CurrentForm, activationsArguments, configMustHaveSpecificValue);
                }
                else
                {
                    throw new Exception(Translation.InOrderToActivateAMustHave);
                }
            }
            else
                Notification.MessageBox(Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + Translation.WasNotFound);
        }

        /// <summary>
        /// Builds one status bar message covering every failing line, then cancels the event if any
        /// line failed. An exception stops the remaining lines and reports only the item being
        /// checked when it was thrown, and the event is then cancelled too.
        /// </summary>
        private static void CheckValues(B1Form eventForm, IFunctionActivationArguments activationArguments, ConfigurationMustHaveSpecificValue config)
        {
            string invalidItems = string.Empty;
            string itemUid = string.Empty;
            string description = string.Empty;
            bool moveFocusToTheInvalidItem = true;
            try
            {
                foreach (ConfigurationMustHaveSpecificValueLine mustHaveSpecificValue in
                    config.Lines)
                {
                    mustHaveSpecificValue.ValidValues.Replace("_", " ");
                    itemUid = mustHaveSpecificValue.ItemUid;
                    // Lines with no item uid are skipped without comment.
                    if (itemUid != String.Empty)
                    {
                        string columnUid = mustHaveSpecificValue.ColumnUid;

                        description = mustHaveSpecificValue.Description;
                        bool ignoreLastRow = mustHaveSpecificValue.IgnoreLastRow;
                        string emptyValue = mustHaveSpecificValue.EmptyValue;
                        string validValues = mustHaveSpecificValue.ValidValues;
                        DynamicItemDataFormatType valueType = mustHaveSpecificValue.ValueType;
                        // A column uid means the item is a matrix. Its rows are checked one by one
                        // from row 1 until the first invalid row, so each line adds at most one
                        // entry to the message.
                        if (columnUid != String.Empty)
                        {
                            // For sales and purchase documents, column "257" is read on every
                            // matrix except "39". Only rows where that column is empty are
                            // validated; rows with a value there are skipped.
                            if (FormType.IsSalesOrPurchaseDocument(activationArguments.CommonEvent.FormTypeEx))
                            {
                                var currentMatrix = eventForm.Matrixes[itemUid];
                                var valueColumn = currentMatrix.Columns[columnUid];
                                B1Column lineNumberColumn = null;
                                if (itemUid != "39")
                                {
                                    lineNumberColumn = currentMatrix.Columns["257"];
                                }

                                int rowIterator = 1;
                                var itemFound = false;
                                int rowCount = currentMatrix.VisualRowCount;
                                // With ignoreLastRow set, a matrix showing 5 rows is checked on
                                // rows 1 to 4 only.
                                if (ignoreLastRow)
                                    rowCount --;
                                while (!itemFound && rowIterator <= rowCount)
                                {
                                    if (lineNumberColumn == null || lineNumberColumn.GetValueAsString(rowIterator) == String.Empty)
                                    {
                                        string valueToInspect = valueColumn.GetValueAsString(rowIterator);
                                        if (!IsValueValid(valueToInspect, emptyValue, validValues, valueType))
                                        {
                                            invalidItems = SetInvalidItems(invalidItems, description, validValues);
                                            itemFound = true;
                                        }
                                        else
                                        {
                                            rowIterator++;
                                        }
                                    }
                                    else
                                    {
                                        rowIterator++;
                                    }
                                }
                            }
                            else
                            {
                                var currentMatrix = eventForm.Matrixes[itemUid];
                                var currentColumn = currentMatrix.Columns[columnUid];
                                int rowIterator = 1;
                                var itemFound = false;
                                int rowCount = currentMatrix.VisualRowCount;
                                if (ignoreLastRow)
                                    rowCount --;
                                while (!itemFound && rowIterator <= rowCount)
                                {
                                    string valueToInspect = currentColumn.GetValueAsString(rowIterator);
                                    if (!IsValueValid(valueToInspect, emptyValue, validValues, valueType))
                                    {
                                        invalidItems = SetInvalidItems(invalidItems, description, validValues);
                                        itemFound = true;
                                    }
                                    else
                                    {
                                        rowIterator++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A checkbox is judged by its stored on or off value string, ValOn or
                            // ValOff depending on its state, not by a boolean.
                            if (eventForm.Items[itemUid].Type == BoFormItemTypes.it_CHECK_BOX)
                            {
                                var checkbox = eventForm.CheckBoxes[itemUid];
                                if (checkbox.Checked)
                                {
                                    if (!IsValueValid(checkbox.ValOn, emptyValue, validValues, valueType))
                                    {
                                        invalidItems = SetInvalidItems(invalidItems, description, validValues);
                                        if (moveFocusToTheInvalidItem && eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                        {
                                            eventForm.Items[itemUid].Focus();
                                            moveFocusToTheInvalidItem = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!IsValueValid(checkbox.ValOff, emptyValue, validValues, valueType))
                                    {
                                        invalidItems = SetInvalidItems(invalidItems, description, validValues);
                                        if (moveFocusToTheInvalidItem && eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                        {
                                            eventForm.Items[itemUid].Focus();
                                            moveFocusToTheInvalidItem = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any other item is judged by ItemValue. moveFocusToTheInvalidItem
                                // makes only the first failing edit field take focus, even when
                                // several fail.
                                if (!IsValueValid(eventForm.Items[itemUid].ItemValue, emptyValue, validValues, valueType))
                                {
                                    invalidItems = SetInvalidItems(invalidItems, description, validValues);
                                    if (moveFocusToTheInvalidItem && eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                    {
                                        eventForm.Items[itemUid].Focus();
                                        moveFocusToTheInvalidItem = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // Every entry ends with " |", so the last character is cut off. " Qty (Valid: 1,
                // 2) | Price <any-value label> |" becomes the same text without the final pipe.
                if (invalidItems != String.Empty)
                    invalidItems = invalidItems.Substring(0, invalidItems.Length - 1);
                if (invalidItems != String.Empty)
                {
                    Notification.StatusbarError(Translation.TheFollowingFieldsMustHaveValues + ": " + invalidItems);
                    // Setting BubbleEvent to false cancels the event that triggered the check, for
                    // example so the form is not saved.
                    activationArguments.CommonEvent.BubbleEvent = false;
                }
            }
            catch (Exception ex)
            {
                // Parse errors from IsValueValid, such as non-numeric text in a Number field or a
                // reversed range, land here. The message names only the line being checked, and
                // the event is cancelled.
                Notification.StatusbarError(Translation.ErrorDuringCheckOf + " " + description + " (" + itemUid + ") " + ex.Message);
                activationArguments.CommonEvent.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Works in two modes. If validValues is non-empty, the parsed value must match one of the
        /// ';'-separated entries, or fall in a "from-to" range for Number and Currency. Otherwise
        /// the value only has to differ from the configured empty value. Empty input is replaced by
        /// the empty value before comparing, so in the second mode an empty field always fails.
        /// </summary>
        private static bool IsValueValid(string value, string emptyValue, string validValues, DynamicItemDataFormatType valueType)
        {
            string value1 = value;
            string emptyValue1 = emptyValue;

            switch (valueType)
            {
                case DynamicItemDataFormatType.String:
                    string valueString = value1;
                    string emptyValueString = emptyValue1;
                    List<string> validValuesListString = new List<string>();
                    string[] validValuesPartsString = validValues.Split(';');
                    // Builds a list of distinct allowed strings. Matching is exact and
                    // case-sensitive, so "A;B" rejects "a".
                    foreach (string s in validValuesPartsString.Where(validValuesSplitString => !validValuesListString.Contains(validValuesSplitString)))
                    {
                        validValuesListString.Add(s);
                    }
                    if (validValues != String.Empty)
                        return validValuesListString.Contains(valueString);
                    // With no valid values, "0" as empty value rejects "0" but accepts "" for
                    // strings, because string values are not mapped to the empty value first.
                    return emptyValueString != valueString;
                case DynamicItemDataFormatType.Number:
                    int emptyValueInteger = 0;
                    // An unset empty value counts as 0, so a blank or zero field fails when no
                    // valid values are given.
                    if (emptyValue1 != String.Empty)
                        emptyValueInteger = Convert.ToInt32(emptyValue1, CultureInfo.InvariantCulture);
                    int valueInteger = value1 == String.Empty ? emptyValueInteger : Convert.ToInt32(value1, CultureInfo.InvariantCulture);
                    List<int> validValuesListInteger = new List<int>();
                    if (validValues != String.Empty)
                    {
                        // A '-' that is not the first character marks a range. "5-10" accepts 7
                        // and rejects 11, and "10-5" throws. A list starting with '-', such as
                        // "-1;3", is read as a ';' list; a range with a negative start cannot be
                        // written.
                        if (validValues.Contains("-") && !validValues.StartsWith("-"))
                        {
                            int validValuesRangeFrom = Convert.ToInt32(validValues.Substring(0, validValues.IndexOf("-")));
                            int validValuesRangeTo = Convert.ToInt32(validValues.Substring(validValues.IndexOf("-") + 1));
                            if (validValuesRangeFrom > validValuesRangeTo)
                                throw new Exception(Translation.SpecifiedRange + ": " + validValues + " " + Translation.CanNotBeResolved);
                            return validValuesRangeFrom <= valueInteger && validValuesRangeTo >= valueInteger;
                        }
                        string[] validValuesPartsInteger = validValues.Split(';');
                        // Each list entry is parsed as an integer and duplicates are dropped. An
                        // entry that is not a whole number throws and ends the whole check.
                        foreach (int intToAdd in validValuesPartsInteger.Select(validValuesSplitInteger => Convert.ToInt32(validValuesSplitInteger, CultureInfo.InvariantCulture)).Where(intToAdd => !validValuesListInteger.Contains(intToAdd)))
                        {
                            validValuesListInteger.Add(intToAdd);
                        }
                        return validValuesListInteger.Contains(valueInteger);
                    }
                    return emptyValueInteger != valueInteger;
                case DynamicItemDataFormatType.Date:
                    // The form gives dates as yyyyMMdd, while the configured empty and valid dates
                    // use yyyy-MM-dd.
                    // With no empty value configured, DateTime.MinValue stands for empty, so any
                    // real date passes.
                    DateTime emptyValueDateTime = DateTime.MinValue;
                    if (emptyValue1 != String.Empty)
                        emptyValueDateTime = DateTime.ParseExact(emptyValue1, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // A blank field takes the empty date, which the comparison below then treats
                    // as equal to empty.
                    DateTime valueDateTime = value1 == String.Empty ? emptyValueDateTime : DateTime.ParseExact(value1, "yyyyMMdd", CultureInfo.InvariantCulture);
                    List<DateTime> validValuesListDateTime = new List<DateTime>();
                    if (validValues != String.Empty)
                    {
                        // Valid dates are exact ';'-separated yyyy-MM-dd values. There is no range
                        // form for dates, unlike numbers.
                        string[] validValuesPartsDateTime = validValues.Split(';');
                        foreach (DateTime dateToAdd in validValuesPartsDateTime.Select(validValuesSplitDateTime => DateTime.ParseExact(validValuesSplitDateTime, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Where(dateToAdd => !validValuesListDateTime.Contains(dateToAdd)))
                        {
                            validValuesListDateTime.Add(dateToAdd);
                        }
                    }
                    if (validValues != string.Empty)
                        return validValuesListDateTime.Contains(valueDateTime);
                    return emptyValueDateTime != valueDateTime;
                case DynamicItemDataFormatType.Currency:
                    double emptyValueDouble = 0;
                    if (emptyValue1 != String.Empty)
                        emptyValueDouble = Convert.ToDouble(emptyValue1, CultureInfo.InvariantCulture);
                    // Form text first has currency codes, decimal marks and separators normalised
                    // before parsing. Like Number, a blank field becomes the empty value, which
                    // defaults to 0.
                    double valueDouble = value1 == String.Empty ? emptyValueDouble : Convert.ToDouble(DynamicItemData.RemoveCurrencyCodesAndFixDecimalAndSeperators(value1), CultureInfo.InvariantCulture);
                    List<double> validValuesListDouble = new List<double>();
                    if (validValues != String.Empty)
                    {
                        // Same range rule as Number, on doubles parsed with the invariant culture:
                        // "0.5-100" accepts 20.25.
                        if (validValues.Contains("-") && !validValues.StartsWith("-"))
                        {
                            double validValuesRangeFrom = Convert.ToDouble(validValues.Substring(0, validValues.IndexOf("-")), CultureInfo.InvariantCulture);
                            double validValuesRangeTo = Convert.ToDouble(validValues.Substring(validValues.IndexOf("-") + 1), CultureInfo.InvariantCulture);

                            if (validValuesRangeFrom > validValuesRangeTo)
                                throw new Exception(Translation.SpecifiedRange + ": " + validValues + " " + Translation.CanNotBeResolved);
                            return validValuesRangeFrom <= valueDouble && validValuesRangeTo >= valueDouble;
                        }
                        string[] validValuesPartsDouble = validValues.Split(';');
                        foreach (double doubleToAdd in validValuesPartsDouble.Select(validValuesSplitDouble => Convert.ToDouble(validValuesSplitDouble, CultureInfo.InvariantCulture)).Where(doubleToAdd => !validValuesListDouble.Contains(doubleToAdd)))
                        {
                            validValuesListDouble.Add(doubleToAdd);
                        }
                        // List entries are matched by exact double equality against the parsed
                        // form value.
                        return validValuesListDouble.Contains(valueDouble);
                    }
                    return emptyValueDouble != valueDouble;
                default:
                    // Any value type outside the four handled ones stops the check with an error.
                    throw new Exception(Translation.ErrorValidatingValidValues);
            }
        }

        /// <summary>
        /// Adds one entry ending in " |" to the running text. A name "Qty" with valid values "1;2"
        /// adds " Qty (&lt;Valid label&gt;: 1, 2) |". With no valid values, the entry is the name
        /// followed by the translated "any value" text.
        /// </summary>
        private static string SetInvalidItems(string invalidItems, string name, string validValues)
        {
            validValues = validValues.Replace(";", ", ");
            if (validValues != string.Empty)
                invalidItems += " " + name + " (" + Translation.Valid + ": " + validValues + ") |";
            else
                invalidItems += " " + name + " " + Translation.AnyValue + " |";
            return invalidItems;
        }
    }
}
