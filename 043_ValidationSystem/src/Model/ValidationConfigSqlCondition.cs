/*
 * Pairs a condition's SQL text with result lines that map outcomes to universal functions. An
 * empty instance has empty SQL and no lines, which AddUdoObject saves as one blank child line.
 */
using System.Collections.Generic;

namespace ValidationSystem.Model
{
    public class ValidationConfigSqlCondition
    {
        #region Constructors

        public ValidationConfigSqlCondition(string sql, List<ValidationConfigLine> conditionResults)
        {
            Sql = sql;
            ConditionResults = conditionResults;
        }

        #endregion

        #region Properties
        public string Sql { get; set; }

        public List<ValidationConfigLine> ConditionResults { get; set; }

        #endregion

        #region Static Methods
        public static ValidationConfigSqlCondition CreateEmptyInstance()
        {
            return new ValidationConfigSqlCondition(string.Empty, new List<ValidationConfigLine>());
        }
        #endregion
    }
}
