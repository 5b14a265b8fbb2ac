namespace UniversalFunctions.Model
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The (Line) loop sql condition.
    /// </summary>
    public class ConfigurationLineLoopSqlCondition
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationLineLoopSqlCondition"/> class.
        /// </summary>
        /// <param name="sql">
        /// The Sql to execute.
        /// </param>
        /// <param name="lineActions">
        /// The line Actions.
        /// </param>
        public ConfigurationLineLoopSqlCondition(string sql, List<ConfigurationLineLoopAction> lineActions)
        {
            this.Sql = sql;
            this.LineActions = lineActions;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the SQL query.
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// Gets the conditions to match.
        /// </summary>
        public List<ConfigurationLineLoopAction> LineActions { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets an action from the sql result.
        /// This method will return NULL when there is no match.
        /// </summary>
        /// <param name="sqlResult">
        /// The sql result.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationLineLoopAction"/>.
        /// </returns>
        public ConfigurationLineLoopAction GetActionFromResult(string sqlResult)
        {
            // The first action whose result matches wins, compared case-insensitively; later
            // duplicates are never returned.
            for (var i = 0; i < this.LineActions.Count; i++)
            {
                // A null sqlResult or a null action result throws here, since both are upper-cased
                // before the compare.
                if (this.LineActions[i].Result.ToUpperInvariant() == sqlResult.ToUpperInvariant())
                {
                    return this.LineActions[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Creates an empty configuration
        /// </summary>
        /// <returns>
        /// The <see cref="ConfigurationLineLoopSqlCondition"/>.
        /// </returns>
        public static ConfigurationLineLoopSqlCondition CreateEmptyInstance()
        {
            var start = string.Empty;
            var lineActions = new List<ConfigurationLineLoopAction>();

            var result = new ConfigurationLineLoopSqlCondition(start, lineActions);
            return result;
        }

        /// <summary>
        /// Clones the current instance of the object.
        /// </summary>
        /// <returns>
        /// The cloned <see cref="ConfigurationLineLoopSqlCondition"/>.
        /// </returns>
        public ConfigurationLineLoopSqlCondition Clone()
        {
            // The actions are cloned one by one, so the copy's list and its entries are
            // independent of this instance.
            var toReturn = new ConfigurationLineLoopSqlCondition(
                this.Sql, this.LineActions.Select(line => line.Clone()).ToList());

            return toReturn;
        }

        #endregion
    }
}
