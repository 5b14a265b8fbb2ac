/*
 * Holds one mandatory field of a configuration: the item, an optional column, a description, a
 * category, whether the last line is ignored, and the semicolon-separated values that count as
 * empty.
 */
namespace MandatoryFields.Model {
    using System.Collections.Generic;

    public class MandatoryFieldConfigurationField {

        public MandatoryFieldConfigurationField(string itemUid, string description, string columnUid, string emptyValues, bool ignoreLastLine, string category) {
            ItemUid = itemUid;
            Description = description;
            ColumnUid = columnUid;
            EmptyValuesRaw = emptyValues;
            IgnoreLastLine = ignoreLastLine;
            Category = category;
        }

        public string ItemUid { get; private set; }

        public string Description { get; private set; }

        public string ColumnUid { get; private set; }
        
        public bool IgnoreLastLine { get; private set; }

        public string Category { get; set; }

        public List<string> EmptyValues {
            get {
                var result = new List<string>();

                // Empty raw text yields a list with one empty string, so only a blank value counts
                // as empty. "0;-;;N/A" yields "0", "-" and "N/A", while text made only of
                // separators, such as ";;", yields an empty list. EmptyValuesRaw must not be null,
                // since its Length is read directly.
                if (EmptyValuesRaw.Length == 0) {
                    result.Add(string.Empty);
                } else {
                    result.AddRange(EmptyValuesRaw.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries));
                }
                return result;
            }
        }

        public string EmptyValuesRaw { get; private set; }
    }
}
