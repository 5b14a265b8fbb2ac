/*
 * Decides which universal function name, if any, a validation configuration selects for a given
 * form and row. The simple path reads one item's value through DynamicItemData and compares it
 * with SimpleCondition.Value, using the configured comparer and value type. It returns
 * SimpleCondition.UniversalFunction only when the comparison holds. The advanced path fills form
 * data and code snippets into the configured SQL, runs it to get one string value, and returns the
 * UniversalFunction of the first configured result equal to that value. Both methods return an
 * empty string when nothing matches and keep no state, so they can be called in any order.
 */
using System;
using System.Globalization;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
    public static class ConditionController
    {
        /// <summary>
        /// The result is either SimpleCondition.UniversalFunction or string.Empty. A comparer that
        /// the value type cannot support throws ArgumentException instead of returning empty, so a
        /// bad configuration surfaces as an exception.
        /// </summary>
        public static string GetUniversalFunctionToUseFromSimpleCondition(ValidationConfig currentlyAffected, B1Form eventForm, int row)
        {
            string result = string.Empty;

            // Every branch of the switch below either assigns this or throws, which is why it
            // needs no initial value before use after the switch.
            bool conditionResult;

            // The same ValueType decides both how the item is read here and which Convert call is
            // applied to the result in the branches below.
            object currentValue = DynamicItemData.GetItemValue(eventForm, currentlyAffected.SimpleCondition.ItemUid, currentlyAffected.SimpleCondition.ColumnUid, row, currentlyAffected.SimpleCondition.ValueType);

            // The outer switch picks the operator and the inner switch picks the value type. An
            // unlisted comparer or value type ends in false, so the method returns an empty string
            // rather than throwing.
            switch (currentlyAffected.SimpleCondition.ConditionComparer)
            {
                case ValidationComparer.LessThan:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '<'");
                        case DynamicItemDataFormatType.Number:
                            // The item value is on the left and the configured value on the right,
                            // so this reads "item < configured": item 5 with Value "10" gives
                            // true. The item value is converted with the invariant culture and the
                            // configured string with the current culture. Convert.ToInt32 throws
                            // FormatException on text such as "2.5" and returns 0 for a null
                            // string.
                            conditionResult = Convert.ToInt32(currentValue, CultureInfo.InvariantCulture) < Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            // Dates compare as full DateTime values, including time of day. The
                            // configured string is parsed with the current culture, so its date
                            // format has to suit the machine's regional settings.
                            conditionResult = Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture) < Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            // Currency values compare as doubles. Ordering works as expected, but
                            // the Equal and NotEqual branches below compare exactly, with no
                            // tolerance.
                            conditionResult = Convert.ToDouble(currentValue, CultureInfo.InvariantCulture) < Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.Equal:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // String equality is ordinal and case-sensitive: Value "abc" does not
                            // match an item showing "ABC", and leading or trailing spaces count.
                            conditionResult = currentlyAffected.SimpleCondition.Value == currentValue.ToString();
                            break;
                        case DynamicItemDataFormatType.Number:
                            // The operands are in the reverse order from the ordering comparers,
                            // which makes no difference for equality.
                            conditionResult = Convert.ToInt32(currentlyAffected.SimpleCondition.Value) == Convert.ToInt32(currentValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentlyAffected.SimpleCondition.Value) == Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            conditionResult = Convert.ToDouble(currentlyAffected.SimpleCondition.Value) == Convert.ToDouble(currentValue, CultureInfo.InvariantCulture);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.NotEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            conditionResult = currentlyAffected.SimpleCondition.Value != currentValue.ToString();
                            break;
                        case DynamicItemDataFormatType.Number:
                            conditionResult = !(Convert.ToInt32(currentlyAffected.SimpleCondition.Value) == Convert.ToInt32(currentValue, CultureInfo.InvariantCulture));
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentlyAffected.SimpleCondition.Value) != Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            conditionResult = !(Convert.ToDouble(currentlyAffected.SimpleCondition.Value) == Convert.ToDouble(currentValue, CultureInfo.InvariantCulture));
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                // GreaterThan, LessThanOrEqual and GreaterThanOrEqual mirror LessThan: the item
                // value is on the left, the configured value on the right, and the String type is
                // rejected.
                case ValidationComparer.GreaterThan:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '>'");
                        case DynamicItemDataFormatType.Number:
                            conditionResult = Convert.ToInt32(currentValue, CultureInfo.InvariantCulture) > Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture) > Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            conditionResult = Convert.ToDouble(currentValue, CultureInfo.InvariantCulture) > Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.LessThanOrEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '<='");
                        case DynamicItemDataFormatType.Number:
                            conditionResult = Convert.ToInt32(currentValue, CultureInfo.InvariantCulture) <= Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture) <= Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            conditionResult = Convert.ToDouble(currentValue, CultureInfo.InvariantCulture) <= Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.GreaterThanOrEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '>='");
                        case DynamicItemDataFormatType.Number:
                            // Item 10 with Value "10" gives true here but false under GreaterThan
                            // above.
                            conditionResult = Convert.ToInt32(currentValue, CultureInfo.InvariantCulture) >= Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentValue, CultureInfo.InvariantCulture) >= Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Currency:
                            conditionResult = Convert.ToDouble(currentValue, CultureInfo.InvariantCulture) >= Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                // The text comparers from here on accept only String and throw ArgumentException
                // for Number, Date and Currency, the reverse of the ordering comparers above.
                case ValidationComparer.Contains:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // string.Contains is ordinal and case-sensitive: item "Order-123"
                            // contains "123" but not "order". An empty Value makes every item
                            // match.
                            conditionResult = currentValue.ToString().Contains(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'Contains'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Contains'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'Contains'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.NotContains:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // Because of the negation, an empty Value means this condition never
                            // matches.
                            conditionResult = !currentValue.ToString().Contains(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'Not Contains'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not Contains'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'Not Contains'");
                    default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.StartsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // StartsWith(string) and EndsWith(string) without a comparison
                            // argument use the current culture, unlike Contains, which is ordinal.
                            // Item "ABC-1" starts with "ABC" but not with "abc".
                            conditionResult = currentValue.ToString().StartsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'Starts with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Starts with'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'Starts with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.NotStartWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            conditionResult = !currentValue.ToString().StartsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'Not Starts with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not Starts with'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'Not Starts with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.EndsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            conditionResult = currentValue.ToString().EndsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'End with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'End with'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'End with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                case ValidationComparer.NotEndsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            conditionResult = !currentValue.ToString().EndsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Number:
                            throw new ArgumentException("Integer type can't use compare type 'Not end with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not end with'");
                        case DynamicItemDataFormatType.Currency:
                            throw new ArgumentException("Float type can't use compare type 'Not end with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                // Comparer values not handled above leave the condition false, which gives an
                // empty result.
                default:
                    conditionResult = false;
                    break;
            }

            // Only a true condition copies the function name; false leaves string.Empty as the
            // answer.
            if (conditionResult)
            {
                // Item validation condition met.
                result = currentlyAffected.SimpleCondition.UniversalFunction;
            }

            return result;
        }

        /// <summary>
        /// Returns the UniversalFunction of the first SqlCondition.ConditionResults entry whose
        /// ConditionResult equals the query result. It returns string.Empty when none match or the
        /// list is empty.
        /// </summary>
        public static string GetUniversalFunctionToUseFromAdvancedCondition(ValidationConfig validationConfig, B1Form eventForm, int row, string formDataObjectKey)
        {
            string sql = validationConfig.SqlCondition.Sql;

            // Keywords are replaced before snippets, so any keyword text inside a snippet has
            // already become row data when the snippet step runs.
            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, sql, formDataObjectKey);

            // The DotNetEventObject gets the same row and formDataObjectKey, so the snippet works
            // on the same record as the keyword step.
            sql = Shared.Control.DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist(sql, eventForm, SBO.QuariFen.Addon.AddonData, new Shared.Model.DotNetEventObject(row, formDataObjectKey));

            string sqlResult = string.Empty;
            try
            {
                // Only the query execution is wrapped. Failures from the two replacement steps
                // above propagate unchanged.
                sqlResult = DataLayer.GetValueAsString(sql);
            }
            catch (Exception ex)
            {
                // The exception carries the final SQL after both replacements, plus the
                // configuration's DocEntry. The reported text is therefore exactly what was sent
                // to the database, with the original error kept as the inner exception.
                throw new SBO.QuariFen.Model.SqlErrorException(string.Format("Error during Execution of B1 Validation SQL for configuration '{0}'", validationConfig.DocEntry), sql, ex);
            }

            //* Find macth

            //* Got match?
            bool sqlMatchFound = false;

            string result = string.Empty;

            int i = 0;
            // This is a linear search in list order. On a match the loop stops without
            // incrementing i, so when several entries share a ConditionResult value, the earliest
            // one wins.
            while (!sqlMatchFound && i < validationConfig.SqlCondition.ConditionResults.Count)
            {
                // String == is ordinal and case-sensitive, so the query must return exactly the
                // configured text: "Y" matches neither "y" nor "Y ".
                if (validationConfig.SqlCondition.ConditionResults[i].ConditionResult == sqlResult)
                {
                    // Item validation condition met.
                    result = validationConfig.SqlCondition.ConditionResults[i].UniversalFunction;
                    sqlMatchFound = true;
                }
                else
                {
                    i++;
                }
            }

            // Return result
            return result;
        }
    }
}
