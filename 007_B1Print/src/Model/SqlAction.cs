/*
 * Immutable pairing of an SQL text with the report action it belongs to and a run identifier
 * string.
 */
namespace B1Print.Model
{
    public class SqlAction
    {
        public string Sql { get; private set; }
        public ReportAction ReportAction { get; private set; }
        public string RunGuid { get; private set; }

        public SqlAction(string sql, ReportAction reportAction, string runGuid)
        {
            Sql = sql;
            ReportAction = reportAction;
            RunGuid = runGuid;
        }
    }
}
