/*
 * Maps one row of the BOY_DT1 table onto a report variable entry holding a variable name,
 * description, source, caption and SQL text. ToString renders the entry as
 * Variable[Source|Caption];. The properties have private setters, so they are filled only through
 * the constructors or the framework.
 */
using SBO;

namespace UniversalFunctions.Functions.SqlReport.Model
{
    [B1Data("BOY_DT1")]
    public class SqlVariableEntry : IB1Object
    {
        #region Constructors and Destructors

        public SqlVariableEntry(string caption, string source, string sql, string variable, string variableDescription)
        {
            this.Caption = caption;
            this.Source = source;
            this.Sql = sql;
            this.Variable = variable;
            this.VariableDescription = variableDescription;
        }

        /// <summary>
        /// Default constructor, used by the framework.
        /// </summary>
        public SqlVariableEntry()
        {
        }

        #endregion

        #region Public Properties

        [B1DataColumn("BOY_DT1e")]
        public string Variable { get; private set; }

        [B1DataColumn("BOY_DT1a")]
        public string VariableDescription { get; private set; }

        [B1DataColumn("BOY_DT1b")]
        public string Source { get; private set; }

        [B1DataColumn("BOY_DT1d")]
        public string Caption { get; private set; }

        [B1DataColumn("BOY_DT1c")]
        public string Sql { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null or empty Source gives an empty string. A Source of SQL, in any case, uses the Sql
        /// text instead, prefixed with SQL: unless it already starts with that prefix in any case.
        /// For example, Variable A, Sql SELECT 1 and Caption Total give A[SQL:SELECT 1|Total];,
        /// while other sources are written as they are.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Source))
            {
                return string.Empty;
            }

            if (this.Source.ToUpperInvariant() == "SQL")
            {
                string source = this.Sql;

                // Format sql
                if (!source.ToUpperInvariant().StartsWith("SQL:"))
                {
                    source = "SQL:" + source;
                }


                return string.Format("{0}[{1}|{2}];", this.Variable, source, this.Caption);

            }

            return string.Format("{0}[{1}|{2}];", this.Variable, this.Source, this.Caption);
        }

        #endregion
    }
}
