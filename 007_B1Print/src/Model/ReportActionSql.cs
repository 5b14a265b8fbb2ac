/*
 * Holds one SQL text, set by the constructor and read-only afterward.
 */
namespace B1Print.Model {
    public class ReportActionSql {

        public string Sql { get; private set; }

        public ReportActionSql (string sql) {
            Sql = sql;
        }
    }
}
