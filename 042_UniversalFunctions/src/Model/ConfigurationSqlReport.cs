namespace UniversalFunctions.Model
{
    using UniversalFunctions.Functions.SqlReport.Model;

    /// <summary>
    /// The configuration for the sql report.
    /// </summary>
    public class ConfigurationSqlReport
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationSqlReport"/> class.
        /// </summary>
        /// <param name="sql">
        /// The sql code.
        /// </param>
        /// <param name="formHeight">
        /// The form height.
        /// </param>
        /// <param name="formWidth">
        /// The form width.
        /// </param>
        /// <param name="collapsLevel">
        /// The collapse Level.
        /// </param>
        /// <param name="startCollapsed">
        /// Determine if the form should start collapsed.
        /// </param>
        /// <param name="formTitle">
        /// The form title.
        /// </param>
        /// <param name="formState">
        /// The form state.
        /// </param>
        /// <param name="format">
        /// The visual form format.
        /// </param>
        /// <param name="sqlVars">
        /// The sql variables.
        /// </param>
        /// <param name="refresh">
        /// The refresh option.
        /// </param>
        /// <param name="selectDataTarget">
        /// The target the form should select data in when refreshed.
        /// </param>
        /// <param name="autoRefreshSeconds">
        /// The auto refresh time (in seconds).
        /// </param>
        public ConfigurationSqlReport(
            string sql, 
            int formHeight, 
            int formWidth, 
            int collapsLevel, 
            bool startCollapsed, 
            string formTitle, 
            string formState, 
            string format, 
            string sqlVars, 
            RefreshOption refresh, 
            string selectDataTarget, 
            int autoRefreshSeconds)
        {
            // Every value is stored exactly as given, with no range or null checks. Clone relies
            // on this to copy all fields one for one.
            this.Sql = sql;
            this.FormHeight = formHeight;
            this.FormWidth = formWidth;
            this.CollapseLevel = collapsLevel;
            this.StartCollapsed = startCollapsed;

            this.FormTitle = formTitle;
            this.FormState = formState;
            this.Format = format;

            this.SqlVars = sqlVars;

            this.Refresh = refresh;
            this.SelectDataTarget = selectDataTarget;

            this.AutoRefreshSeconds = autoRefreshSeconds;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Sql code.
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// Gets or sets the Form height.
        /// </summary>
        public int FormHeight { get; set; }

        /// <summary>
        /// Gets or sets the Form width.
        /// </summary>
        public int FormWidth { get; set; }

        /// <summary>
        /// Gets or sets the Collapse level.
        /// </summary>
        public int CollapseLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form should be collapsed at start.
        /// </summary>
        public bool StartCollapsed { get; set; }

        /// <summary>
        /// Gets or sets the form title.
        /// </summary>
        public string FormTitle { get; set; }

        /// <summary>
        /// Gets or sets the form state.
        /// </summary>
        public string FormState { get; set; }

        /// <summary>
        /// Gets or sets the form format.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the sql vars.
        /// </summary>
        public string SqlVars { get; set; }

        /// <summary>
        /// Gets or sets the refresh option.
        /// </summary>
        public RefreshOption Refresh { get; set; }

        /// <summary>
        /// Gets or sets the select data target.
        /// </summary>
        public string SelectDataTarget { get; set; }

        /// <summary>
        /// Gets or sets the auto refresh seconds.
        /// </summary>
        public int AutoRefreshSeconds { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates an empty configuration
        /// </summary>
        /// <returns>
        /// The <see cref="ConfigurationSqlReport"/>.
        /// </returns>
        public static ConfigurationSqlReport CreateEmptyInstance()
        {
            var start = string.Empty;
            var formTitle = string.Empty;
            var format = string.Empty;
            var selectDataTarget = string.Empty;

            // The defaults are an empty SQL string, zero size, zero collapse level, start
            // collapsed, form state "RE", no refresh and no auto-refresh. Five string variables,
            // %0 to %4, are predefined, each written as "%n[STRING|label]" and ended by ";".
            var result = new ConfigurationSqlReport(start, 0, 0, 0, true, formTitle, "RE", format,
                "%0[STRING|Variable 0];%1[STRING|Variable 1];%2[STRING|Variable 2];%3[STRING|Variable 3];%4[STRING|Variable 4];",
                RefreshOption.NoRefresh, selectDataTarget, 0);
            return result;
        }

        /// <summary>
        /// Clones the current instance of the object.
        /// </summary>
        /// <returns>
        /// The cloned <see cref="ConfigurationSqlReport"/>.
        /// </returns>
        public ConfigurationSqlReport Clone()
        {
            // This is a shallow copy, and all fields are strings, ints, bools or an enum, so the
            // copy shares no state with the original that could change through it.
            var toReturn = new ConfigurationSqlReport(
                this.Sql, 
                this.FormHeight, 
                this.FormWidth, 
                this.CollapseLevel, 
                this.StartCollapsed, 
                this.FormTitle, 
                this.FormState, 
                this.Format, 
                this.SqlVars, 
                this.Refresh, 
                this.SelectDataTarget, 
                this.AutoRefreshSeconds);

            return toReturn;
        }

        #endregion
    }
}
