using System.Collections.Generic;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace Elderix.Crystal.Control
{
    /// <summary>
    /// Loads Crystal reports, points them at a database and fills their parameters.
    /// </summary>
    public static class CrystalReportController
    {
        /// <summary>
        /// Loads the report file. With setDatasource the report's connection is pointed at server and
        /// database (integrated security, or username and password); with applyLogOnToTables every table
        /// also gets that logon, for reports whose tables keep a connection of their own. Without
        /// setDatasource the connection stored in the report is kept. The parameters the report asks for
        /// are filled from parameters.
        /// </summary>
        public static ReportDocument GetReportDocument(string reportFile, string server, string database, string username, string password,
            bool integratedSecurity, bool applyLogOnToTables, bool setDatasource, Dictionary<string, object> parameters)
        {
            var report = new ReportDocument();
            report.Load(reportFile);
            if (setDatasource)
            {
                foreach (ConnectionInfo connection in report.DataSourceConnections)
                {
                    SetLogOn(connection, server, database, username, password, integratedSecurity);
                }
                if (applyLogOnToTables)
                {
                    foreach (Table table in report.Database.Tables)
                    {
                        var logOnInfo = new ConnectionInfo();
                        SetLogOn(logOnInfo, server, database, username, password, integratedSecurity);
                        table.ApplyLogOnInfo(logOnInfo);
                    }
                }
            }
            SetParameters(report, parameters);
            return report;
        }

        /// <summary>
        /// Sets every parameter the report asks for that parameters holds (names compared without case);
        /// entries the report does not ask for are skipped.
        /// </summary>
        public static void SetParameters(ReportDocument report, Dictionary<string, object> parameters)
        {
            if (parameters == null)
                return;
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                if (report.ParameterFields[parameter.Key] != null)
                    report.SetParameterValue(parameter.Key, parameter.Value);
            }
        }

        private static void SetLogOn(ConnectionInfo connection, string server, string database, string username, string password, bool integratedSecurity)
        {
            connection.ServerName = server;
            connection.DatabaseName = database;
            connection.IntegratedSecurity = integratedSecurity;
            connection.UserID = integratedSecurity ? null : username;
            connection.Password = integratedSecurity ? null : password;
        }
    }
}
