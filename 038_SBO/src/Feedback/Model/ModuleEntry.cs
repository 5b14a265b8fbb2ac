/*
 * Holds one keyed value for feedback data. The value is boxed as object, and a ValueType tag
 * records which constructor stored it, so readers can cast Value back without inspecting it.
 * Operation says how the value is to be applied. Only the integer and double constructors let
 * callers choose it; string, bool and DateTime entries are always Overwrite.
 */
namespace SBO.Feedback.Model {
    public class ModuleEntry {
        public string Key { get; set; }
        /// <summary>
        /// Its runtime type always matches ValueType, because every constructor sets both together.
        /// </summary>
        public object Value { get; set; }
        public ValueType ValueType { get; set; }

        public Operation Operation { get; set; }


        public ModuleEntry(string key, string value) {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.String;
        }

        /// <summary>
        /// Numeric entries take an Operation that defaults to Overwrite when omitted.
        /// </summary>
        public ModuleEntry(string key, int value, Operation operation = Operation.Overwrite) {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = ValueType.Integer;
        }

        public ModuleEntry(string key, double value, Operation operation = Operation.Overwrite) {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = ValueType.Double;
        }

        public ModuleEntry(string key, bool value) {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.Boolean;
        }

        public ModuleEntry(string key, System.DateTime value) {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.DateTime;
        }

        /// <summary>
        /// Shared key texts, so different callers report the same figure under exactly the same
        /// key.
        /// </summary>
        public struct OftenUsedKeys {
            public const string NonSystemFormCount = "Number of configurations on add-on windows";
            public const string Count = "Number of configurations";
            public const string RightClicks = "RightClicks";
        }
    }
}
