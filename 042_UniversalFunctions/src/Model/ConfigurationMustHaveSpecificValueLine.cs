using SBO.Businesslogic;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// One item (or matrix column) that must hold a value, with its valid values, the value that
    /// counts as empty and the type the value is read as.
    /// </summary>
    public class ConfigurationMustHaveSpecificValueLine
    {
        public ConfigurationMustHaveSpecificValueLine(string itemUid, string columnUid, string description, bool ignoreLastRow, string validValues, string emptyValue, DynamicItemDataFormatType valueType)
        {
            ItemUid = itemUid;
            ColumnUid = columnUid;
            Description = description;
            IgnoreLastRow = ignoreLastRow;
            ValidValues = validValues;
            EmptyValue = emptyValue;
            ValueType = valueType;
        }

        public string ItemUid { get; set; }
        public string ColumnUid { get; set; }
        public string Description { get; set; }
        public bool IgnoreLastRow { get; set; }
        public string ValidValues { get; set; }
        public string EmptyValue { get; set; }
        public DynamicItemDataFormatType ValueType { get; set; }

        /// <summary>
        /// Empty strings, last row ignored and the value read as a string, as the field defaults.
        /// </summary>
        public static ConfigurationMustHaveSpecificValueLine CreateEmptyInstance()
        {
            return new ConfigurationMustHaveSpecificValueLine(string.Empty, string.Empty, string.Empty, true, string.Empty, string.Empty, DynamicItemDataFormatType.String);
        }

        public ConfigurationMustHaveSpecificValueLine Clone()
        {
            return new ConfigurationMustHaveSpecificValueLine(ItemUid, ColumnUid, Description, IgnoreLastRow, ValidValues, EmptyValue, ValueType);
        }
    }
}
