/*
 * Holds log filter settings: include flags for each event type and for no-value user, database and
 * source entries, plus date, user, database, source, event id and category values.
 */
namespace SBO.Logging
{
    #region Using Directives
    using System;

    #endregion Using Directives

    public class LogFilter
    {
        #region Constructors and Destructors

        /// <summary>
        /// A new filter has every include flag set to true, EventId and Category at -1, Date at
        /// DateTime.MinValue, and the three text fields empty rather than null.
        /// </summary>
        public LogFilter()
        {
            IncludeEventTypeError = true;
            IncludeEventTypeInformation = true;
            IncludeEventTypeUnknown = true;
            IncludeEventTypeWarning = true;
            IncludeNoValueDatabaseEntries = true;
            IncludeNoValueSourceEntries = true;
            IncludeNoValueUserEntries = true;

            Source = string.Empty;
            User = string.Empty;
            EventId = -1;
            Date = DateTime.MinValue;
            Database = string.Empty;
            Category = -1;
        }

        #endregion Constructors and Destructors

        #region Properties

        public bool IncludeEventTypeError { get; set; }

        public bool IncludeEventTypeWarning { get; set; }

        public bool IncludeEventTypeInformation { get; set; }

        public bool IncludeEventTypeUnknown { get; set; }

        public DateTime Date { get; set; }

        public string User { get; set; }

        public string Database { get; set; }

        public string Source { get; set; }

        public int EventId { get; set; }

        public int Category { get; set; }

        public bool IncludeNoValueUserEntries { get; set; }

        public bool IncludeNoValueDatabaseEntries { get; set; }

        public bool IncludeNoValueSourceEntries { get; set; }

        #endregion Properties
    }
}
