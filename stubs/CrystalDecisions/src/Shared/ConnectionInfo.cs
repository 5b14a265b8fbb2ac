// Stands in for the Crystal Reports connection of a report or of one of its tables.
namespace CrystalDecisions.Shared
{
    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public bool IntegratedSecurity { get; set; }

        public override string ToString()
        {
            return string.Format("Server={0}; Database={1}; User={2}; IntegratedSecurity={3}",
                ServerName, DatabaseName, IntegratedSecurity ? string.Empty : UserID, IntegratedSecurity);
        }
    }
}
