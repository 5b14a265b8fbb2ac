/*
 * Collects what a report execution produces besides the report itself: created emails, SQL actions
 * and the event parameters used when sending those emails. The dunning batch merges per-line
 * results into one of these.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class PostExecutionResult
    {
        public List<CreatedEmail> CreatedEmails { get; private set; }
        public List<SqlAction> SqlActions { get; private set; }
        public EventParameters EventParameters { get; set; }

        /// <summary>
        /// The lists start empty rather than null, so callers can add to them straight away.
        /// EventParameters stays null until it is set.
        /// </summary>
        public PostExecutionResult()
        {
            EventParameters = null;
            CreatedEmails = new List<CreatedEmail>();
            SqlActions = new List<SqlAction>();
        }
    }

    public class EventParameters
    {
        public ReportConfiguration ReportConfiguration { get; private set; }
        public string FormDataObjectKey { get; private set; }

        public EventParameters(ReportConfiguration reportConfiguration, string formDataObjectKey)
        {
            ReportConfiguration = reportConfiguration;
            FormDataObjectKey = formDataObjectKey;
        }
    }
}
