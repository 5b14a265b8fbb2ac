/*
 * Describes one condition of a validation configuration: which item and column to read, the
 * comparer, the value to compare with and its format type, plus a universal-function name. Unlike
 * the other models here, its properties stay publicly settable after construction.
 */
using SBO.Businesslogic;
using ValidationSystem.Control;

namespace ValidationSystem.Model
{
    public class ValidationConfigSimpleCondition
    {
        public ValidationConfigSimpleCondition(string itemUid, string columnUid, ValidationComparer contitionComparer, string value, DynamicItemDataFormatType valueType, string universalFunction)
        {
            ItemUid = itemUid;
            ColumnUid = columnUid;
            ConditionComparer = contitionComparer;
            Value = value;
            ValueType = valueType;
            UniversalFunction = universalFunction;
        }

        public string ItemUid { get; set; }
        public string ColumnUid { get; set; }
        public ValidationComparer ConditionComparer { get; set; }
        public string Value { get; set; }
        public DynamicItemDataFormatType ValueType { get; set; }
        public string UniversalFunction { get; set; }

        /// <summary>
        /// Gives a blank starting condition: every string is empty, the comparer is Equal and the
        /// value type is the enum's default member, so callers can fill in the fields afterwards.
        /// </summary>
        public static ValidationConfigSimpleCondition GetEmptyInstance()
        {
            var itemUid = string.Empty;
            var columnUid = string.Empty;
            const ValidationComparer conditionComparer = ValidationComparer.Equal;
            var value = string.Empty;
            var valueType = default(DynamicItemDataFormatType);
            var universalFunction = string.Empty;
            return new ValidationConfigSimpleCondition(itemUid, columnUid, conditionComparer, value, valueType, universalFunction);
        }
    }
}
