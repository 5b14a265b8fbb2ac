/*
 * Holds one validation configuration entry as two mutable strings, a condition result and a
 * universal function.
 */
namespace ValidationSystem.Model {
    using UniversalFunctions;
    using Elderix.Utilities;

    public class ValidationConfigLine {
        public ValidationConfigLine( string conditionResult, string universalFunction ) {
            this.ConditionResult = conditionResult;
            this.UniversalFunction = universalFunction;
        }
        public string ConditionResult { get; set; }
        public string UniversalFunction { get; set; }

        /// <summary>
        /// Builds a line with both values set to string.Empty rather than null.
        /// </summary>
        public static ValidationConfigLine CreateEmptyLine () {
            return new ValidationConfigLine( string.Empty, string.Empty );
        }
    }
}
