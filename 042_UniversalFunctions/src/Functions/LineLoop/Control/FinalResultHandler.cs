/*
 * Builds one result across the rows of a line loop, then starts follow-up universal functions
 * depending on it. CollectLineResult runs once per row: it resolves the configured value and folds
 * it into the shared Module.LineLoopResultAsString and Module.LineLoopResultAsDouble according to
 * the action type. ExecuteFinalResult runs after the loop, tests each entry's condition against
 * those totals and executes the named function when it holds. Its finally block clears both totals
 * and the min/max flags, so a loop must end with it before the next one collects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.Businesslogic;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using System.Text.RegularExpressions;

namespace UniversalFunctions.Functions.LineLoop.Control {
    public static class FinalResultHandler {

        /// <summary>
        /// Marker in configured values standing for a line break; it is turned into a carriage
        /// return.
        /// </summary>
        const string NewLineKeyword =  "<NEWLINE>";

        /// <summary>
        /// Set once the first Min value of a loop is parsed, so SetMinValue resets the total only
        /// for that first row; cleared by ExecuteFinalResult.
        /// </summary>
        private static bool minValueCollected;

        /// <summary>
        /// Same as minValueCollected, for Max and a reset to double.MinValue.
        /// </summary>
        private static bool maxValueCollected;

        public static void CollectLineResult(ConfigurationLineLoopActionFinalResult actionFinalResult, int row, B1Form eventForm, IFunctionActivationArguments activationArguments) {

            // A row whose configured value is null or empty leaves the totals untouched, even for
            // Count.
            if (!string.IsNullOrEmpty(actionFinalResult.Value)) {

                // The value is resolved in three passes: SQL values first, then dynamic item
                // keywords in raw style, then $[LINNUM] replaced by the row number.
                string value = UniversalFunctionController.GetSqlValuesToSet(eventForm, row, actionFinalResult.Value, activationArguments);
                value = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, value, DynamicItemDataOutputStyle.RawStyle, activationArguments.CommonEvent.FormDataObjectKey);
                value = ReplaceSpecialLineNumKeyword(value, row);

                switch (actionFinalResult.Type) {
                    case ConfigurationLineLoopActionFinalResultType.Append:
                        // Append wraps each row's value in brackets with a trailing space, so rows
                        // "A" and "B" give "[A] [B] ". Each newline marker becomes "] \r", so
                        // "A<NEWLINE>B" adds "[A] \rB".
                        if (value.Contains(NewLineKeyword)) {
                            Module.LineLoopResultAsString = Module.LineLoopResultAsString + "[" + value.Replace(NewLineKeyword, "] \r");
                        }
                        else {
                            Module.LineLoopResultAsString = Module.LineLoopResultAsString + "[" + value + "] ";
                        }
                        break;
                    // Keeps the first value collected: the number is stored only while the double
                    // total is still 0, and the text only while the string total is empty. A first
                    // row that parses to 0 therefore lets a later numeric value replace it, while
                    // the text stays.
                    case ConfigurationLineLoopActionFinalResultType.IgnoreIfPreviousValue:
                        string temp = value.Replace(NewLineKeyword, "\r");
                        double tempAsNumeric;
                        if(double.TryParse(temp, NumberStyles.Any, CultureInfo.InvariantCulture, out tempAsNumeric)) {
                            if(Module.LineLoopResultAsDouble == 0)
                                Module.LineLoopResultAsDouble = tempAsNumeric;
                        }
                        if (Module.LineLoopResultAsString == string.Empty)
                            Module.LineLoopResultAsString = temp;
                        break;
                    // The double total changes only when the text parses as a number; otherwise it
                    // keeps its earlier value while the text is still replaced.
                    case ConfigurationLineLoopActionFinalResultType.Overwrite:
                        string result = value.Replace(NewLineKeyword, "\r");
                        double resultAsNumeric;
                        if (double.TryParse(result, NumberStyles.Any, CultureInfo.InvariantCulture, out resultAsNumeric))
                            Module.LineLoopResultAsDouble = resultAsNumeric;
                        Module.LineLoopResultAsString = result;
                        break;
                    // Count adds one per row with a non-empty configured value, whatever that
                    // value is.
                    case ConfigurationLineLoopActionFinalResultType.Count:
                        Module.LineLoopResultAsDouble = Module.LineLoopResultAsDouble + 1;
                        break;
                    // Sum, Min and Max need a value that parses in invariant culture and throw a
                    // translated error out of CollectLineResult otherwise.
                    case ConfigurationLineLoopActionFinalResultType.Sum:
                        SetSumValue(value);
                        break;
                    case ConfigurationLineLoopActionFinalResultType.Min:
                        SetMinValue(value);
                        break;
                    case ConfigurationLineLoopActionFinalResultType.Max:
                        SetMaxValue(value);
                        break;
                    default:
                        // An action type not handled above throws instead of being ignored.
                        throw new ArgumentException("Unknown " + typeof(ConfigurationLineLoopActionFinalResult).Name);
                }
            }
        }

        /// <summary>
        /// Rows 2.5 and 4 give 6.5. NumberStyles.Any with invariant culture accepts a thousands
        /// comma, so "1,000.5" adds 1000.5.
        /// </summary>
        private static void SetSumValue(string value) {
            double valueAsNumeric;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out valueAsNumeric))
                throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingFinalResultAsSum);
            Module.LineLoopResultAsDouble = Module.LineLoopResultAsDouble + valueAsNumeric;
        }

        private static void SetMinValue(string value) {
            // Before the first value of a loop the total starts at MaxValue, so a real minimum of 0
            // is kept.
            if (!minValueCollected)
                Module.LineLoopResultAsDouble = double.MaxValue;
            double valueAsNumeric;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out valueAsNumeric))
                throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingFinalResultAsMin);
            // Rows 7, 3 and 5 leave 3: 7 beats double.MaxValue, 3 replaces it, and 5 does not.
            if (valueAsNumeric < Module.LineLoopResultAsDouble)
                Module.LineLoopResultAsDouble = valueAsNumeric;
            // The flag is set only after a successful parse, so a row that throws does not count
            // as the loop's first value.
            minValueCollected = true;
        }

        private static void SetMaxValue(string value) {
            // Before the first value of a loop the total starts at MinValue, so a real maximum of 0
            // is kept.
            if (!maxValueCollected)
                Module.LineLoopResultAsDouble = double.MinValue;
            double valueAsNumeric;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out valueAsNumeric))
                throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingFinalResultAsMax);
            // Rows -4 and -9 leave -4, because the first value always exceeds double.MinValue.
            if (valueAsNumeric > Module.LineLoopResultAsDouble)
                Module.LineLoopResultAsDouble = valueAsNumeric;
            maxValueCollected = true;
        }

        /// <summary>
        /// $[LINNUM] matches in any letter case, so "$[linnum]" in row 3 becomes "3".
        /// </summary>
        private static string ReplaceSpecialLineNumKeyword(string value, int row) {
            if (Regex.IsMatch(value, @"\$\[LINNUM\]", RegexOptions.IgnoreCase)) {
                value = Regex.Replace(value, @"\$\[LINNUM\]", row.ToString(), RegexOptions.IgnoreCase);
            }
            return value;
        }

        /// <summary>
        /// Entries are evaluated in the given order against the same totals.
        /// </summary>
        public static void ExecuteFinalResult(IEnumerable<ConfigurationLineLoopFinalResult> finalResultEntries, IFunctionActivationArguments activationArguments) {
            try {
                bool shouldExecute;
                string controlValueToSet;
                foreach (ConfigurationLineLoopFinalResult finalResult in finalResultEntries) {
                    // Reset for each entry, so a condition that matches no case leaves the entry
                    // unexecuted.
                    shouldExecute = false;
                    switch (finalResult.Condition) {
                        case ConfigurationLineLoopFinalResultCondition.AlwaysExecute:
                            shouldExecute = true;
                            break;
                        case ConfigurationLineLoopFinalResultCondition.ExecuteIfNotEmpty:
                            // Only the string total is checked, so a loop whose actions set just
                            // the numeric total never meets this condition.
                            shouldExecute = Module.LineLoopResultAsString != string.Empty;
                            break;
                        case ConfigurationLineLoopFinalResultCondition.ExecuteIfConditionMet:
                            // The compare value is resolved like a row value, with row 0 passed as
                            // the row.
                            controlValueToSet = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, 0, finalResult.ConditionCompareValue, activationArguments);
                            controlValueToSet = DynamicItemData.ReplaceDynamicKeywordsWithData(0, activationArguments.CurrentForm, controlValueToSet, DynamicItemDataOutputStyle.RawStyle, activationArguments.CommonEvent.FormDataObjectKey);
                            // Ordering tests and Between accept only numeric values, the text
                            // tests only string values, and Equal/NotEqual accept both. Mismatched
                            // combinations throw a translated error, and the reset in finally
                            // still runs.
                            switch (finalResult.ConditionCompareType) {
                                case ConfigurationLineLoopFinalResultCompareType.LessThan:
                                case ConfigurationLineLoopFinalResultCompareType.GreaterThan:
                                case ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual:
                                case ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual:
                                case ConfigurationLineLoopFinalResultCompareType.Between:
                                    switch (finalResult.ConditionCompareValueType) {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            throw new Exception(UniversalFunctions.LRF.Translation.AStringValueCannotBeCompared);
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            shouldExecute = CompareNumericValue(controlValueToSet, finalResult.ConditionCompareType);
                                            break;
                                    }
                                    break;
                                case ConfigurationLineLoopFinalResultCompareType.Equal:
                                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                                    switch (finalResult.ConditionCompareValueType) {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            shouldExecute = CompareStringValue(finalResult, finalResult.ConditionCompareType);
                                            break;
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            shouldExecute = CompareNumericValue(controlValueToSet, finalResult.ConditionCompareType);
                                            break;
                                    }
                                    break;
                                case ConfigurationLineLoopFinalResultCompareType.Contains:
                                case ConfigurationLineLoopFinalResultCompareType.NotContains:
                                case ConfigurationLineLoopFinalResultCompareType.StartsWith:
                                case ConfigurationLineLoopFinalResultCompareType.EndsWith:
                                case ConfigurationLineLoopFinalResultCompareType.NotStartWith:
                                case ConfigurationLineLoopFinalResultCompareType.NotEndsWith:
                                    switch (finalResult.ConditionCompareValueType) {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            shouldExecute = CompareStringValue(finalResult, finalResult.ConditionCompareType);
                                            break;
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            throw new Exception(UniversalFunctions.LRF.Translation.ANumericValueCannotBeCompared);
                                    }
                                    break;
                            }
                            break;
                    }
                    if (shouldExecute && finalResult.UniversalFunctionToExecute != string.Empty)
                        Module.ExecuteUniversalFunction(finalResult.UniversalFunctionToExecute, activationArguments.Clone(finalResult.UniversalFunctionToExecute));
                }
            }
            finally {
                // Runs even when a comparison throws, so the next loop starts from an empty
                // string, a zero double and both flags cleared.
                Module.LineLoopResultAsString = string.Empty;
                Module.LineLoopResultAsDouble = 0;
                minValueCollected = false;
                maxValueCollected = false;
            }
        }

        /// <summary>
        /// Both sides are upper-cased with invariant rules, so "abc" equals "ABC". The right side
        /// is the entry's ConditionCompareValue as configured, not the resolved value passed to
        /// numeric tests.
        /// </summary>
        private static bool CompareStringValue(ConfigurationLineLoopFinalResult finalResult, ConfigurationLineLoopFinalResultCompareType finalResultCompareType) {
            bool result = false;
            // StartsWith and EndsWith below compare with the current culture's rules, while
            // Contains compares ordinally.
            string leftToCompare = Module.LineLoopResultAsString.ToString(CultureInfo.InvariantCulture).ToUpperInvariant();
            string rightToCompare = finalResult.ConditionCompareValue.ToUpperInvariant();
            switch (finalResultCompareType) {
                case ConfigurationLineLoopFinalResultCompareType.Equal:
                    result = leftToCompare == rightToCompare;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                    result = leftToCompare != rightToCompare;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.Contains:
                    result = leftToCompare.Contains(rightToCompare);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotContains:
                    result = !leftToCompare.Contains(rightToCompare);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.StartsWith:
                    result = leftToCompare.StartsWith(rightToCompare);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.EndsWith:
                    result = leftToCompare.EndsWith(rightToCompare);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotStartWith:
                    result = !leftToCompare.StartsWith(rightToCompare);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEndsWith:
                    result = !leftToCompare.EndsWith(rightToCompare);
                    break;
            }
            return result;
        }

        private static bool CompareNumericValue(string value, ConfigurationLineLoopFinalResultCompareType compareType) {
            bool result = false;
            double controlValue = 0;
            // Between skips this single-number parse because its value holds two bounds.
            if (compareType != ConfigurationLineLoopFinalResultCompareType.Between && !double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out controlValue))
                throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingCompareValueAsNumeric);
            // Only the total is rounded to 6 decimals, so a sum of 0.1 + 0.2 (0.30000000000000004)
            // equals a compare value of 0.3.
            double finalResultValue = Math.Round(Module.LineLoopResultAsDouble, 6);
            switch (compareType) {
                case ConfigurationLineLoopFinalResultCompareType.Equal:
                    result = finalResultValue == controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                    result = finalResultValue != controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.LessThan:
                    result = finalResultValue < controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.GreaterThan:
                    result = finalResultValue > controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual:
                    result = finalResultValue <= controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual:
                    result = finalResultValue >= controlValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.Between:
                    // Between expects "lower|higher", inclusive at both ends: with "10|20", totals
                    // 10, 15 and 20 match and 20.5 does not. Parts after the second are ignored,
                    // and fewer than two parts give false.
                    string[] betweenValues = value.Split(new char[] { '|' });
                    if (betweenValues.Length >= 2) {
                        double lower;
                        double higher;
                        if (!double.TryParse(betweenValues[0], NumberStyles.Any, CultureInfo.InvariantCulture, out lower))
                            throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingCompareValueAsNumeric);
                        if (!double.TryParse(betweenValues[1], NumberStyles.Any, CultureInfo.InvariantCulture, out higher))
                            throw new Exception(UniversalFunctions.LRF.Translation.ErrorParsingCompareValueAsNumeric);
                        result = finalResultValue >= lower && finalResultValue <= higher;
                    }
                    break;
            }
            return result;
        }
    }
}
