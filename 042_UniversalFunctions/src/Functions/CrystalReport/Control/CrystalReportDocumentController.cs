/*
 * Builds a Crystal Reports ReportDocument for a report file. The server and database names come
 * from the current SBO company connection, and the username, password and integrated-security flag
 * come from DatabaseInformationController. It passes all of these, with the parameters, to
 * CrystalReportController.GetReportDocument. Any exception is handed to CrystalErrorForm together
 * with the report file, and the method then returns null.
 */
using System;
using System.Collections.Generic;
using Elderix.Crystal.Control;
using CrystalDecisions.CrystalReports.Engine;
using SBO;
using SBO.QuariFen.Control;
using UniversalFunctions.Functions.CrystalReport.Model;
using SBO.QuariFen.View;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class CrystalReportDocumentController
    {
        public static ReportDocument GetReport(CrystalReportDatabaseSource dataSource, string reportFile, Dictionary<string, object> parameters)
        {
            ReportDocument cryRpt = null;

            try
            {
                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                var serverName = SBO.UI.Connection.SboApplication.Company.ServerName;
                var databaseName = SBO.UI.Connection.SboApplication.Company.DatabaseName;
                var username = databaseInformation.DatabaseUsername;
                var password = databaseInformation.DatabasePassword;
                var ido = databaseInformation.UseIntegratedSecurity;
                // ThisDatabaseCompatibleConnection sets both flags. ThisDatabase sets only
                // doActualDatasource. Any other source value leaves both false.
                var compatibleConnection = dataSource == CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection;
                var doActualDatasource = dataSource == CrystalReportDatabaseSource.ThisDatabase || dataSource == CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection;

                cryRpt = CrystalReportController.GetReportDocument(reportFile, serverName, databaseName, username, password, ido, compatibleConnection, doActualDatasource, parameters);
            }
            catch (Exception exception)
            {
                if (cryRpt != null)
                {
                    try
                    {
                        cryRpt.Close();
                        cryRpt.Dispose();
                        GC.Collect();
                    }
                    catch
                    {
                    }
                }

                // Every failure ends in a null return, so callers must check the result before
                // they use the report.
                cryRpt = null;

                CrystalErrorForm.OpenForm(exception, reportFile);
            }

            return cryRpt;
        }
    }
}
