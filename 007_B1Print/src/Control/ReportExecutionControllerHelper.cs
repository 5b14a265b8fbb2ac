/*
 * Supports report execution with three steps: choosing the configured action an event triggers,
 * getting a loaded Crystal report document for a configuration line, and closing cached documents
 * afterwards. GetReportToUse reads from the caller's cache, which is keyed by report definition
 * code, but never adds to it. EmptyReportCache closes and disposes only the documents whose Report
 * allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Crystal.Control;
using CrystalDecisions.CrystalReports.Engine;
using B1Print.Model;

using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.ID;

namespace B1Print.Control
{
	public static class ReportExecutionControllerHelper
	{
		internal static void EmptyReportCache(Dictionary<string, Report> cachedReports)
		{
			// Entries are not removed, so the dictionary still holds the closed reports after this
			// call.
			foreach (KeyValuePair<string, Report> cachedReport in cachedReports.Where(cachedReport => cachedReport.Value.CanBeDisposed))
			{
				if (cachedReport.Value.ReportDocument != null)
				{
					cachedReport.Value.ReportDocument.Close();
                    cachedReport.Value.ReportDocument.Dispose();
				}
			}
		}
		
		internal static Report GetReportToUse(ExecutionSource executionSource, ReportConfigurationLine configurationLine, Dictionary<string, object> parameters, Dictionary<string, Report> cachedReports)
		{
			// Connection details are read before the cache check, so they are fetched even on a
			// cache hit.
			var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
			// A cached report is returned unchanged, so the parameters passed here only reach a
			// newly loaded document.
			if (cachedReports.ContainsKey(configurationLine.CrystalReportDefinition.Code))
				return cachedReports[configurationLine.CrystalReportDefinition.Code];
			ReportDocument reportDocument = null;
			string pathToCrystalReportFile = configurationLine.CrystalReportDefinition.CrystalReportFilePath;
			try
			{
				string username = databaseInformation.DatabaseUsername;
				string password = databaseInformation.DatabasePassword;
				bool useIntegratedSecurity = false;
				string server = null;
				string database = null;
				bool forceServerDatabaseUsername = false;
				bool modifyTableAsClientServer = false;

				// The database-based sources fill in the server, database and connection flags,
				// then jump to the AsInReport case, which loads the file. AsInReport on its own
				// keeps the report's stored server and database and passes only the username and
				// password.
				switch (configurationLine.CrystalReportDefinition.ReportDataSource)
				{
					case ReportDatasource.ThisDatabase:
						server = databaseInformation.Server;
						database = databaseInformation.Database;
						useIntegratedSecurity = databaseInformation.UseIntegratedSecurity;
                        forceServerDatabaseUsername = true;
						goto case ReportDatasource.AsInReport;
                    case ReportDatasource.ThisDatabaseCompatibleConnection:
					    server = databaseInformation.Server;
					    database = databaseInformation.Database;
					    useIntegratedSecurity = databaseInformation.UseIntegratedSecurity;
                        forceServerDatabaseUsername = true;
						// Only the compatible-connection source also asks for tables to be
						// modified as client-server.
						modifyTableAsClientServer = true;
						goto case ReportDatasource.AsInReport;
					case ReportDatasource.AsInReport:
						reportDocument = CrystalReportController.GetReportDocument(pathToCrystalReportFile, server, database, username, password, useIntegratedSecurity, modifyTableAsClientServer, forceServerDatabaseUsername, parameters);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			catch (Exception exception)
			{
				// From a window, the error is shown in a dialog and execution continues, so the
				// returned Report wraps a null document. Other sources rethrow with the original
				// stack trace.
				if (executionSource == ExecutionSource.Window)
					CrystalErrorForm.OpenForm(exception, pathToCrystalReportFile);
				else
				{
					throw;
				}
			}

			Report reportToUse = new Report(reportDocument, true);
			return reportToUse;
		}
		
		internal static ReportAction GetActionToPerform(ReportEvent reportEvent, ReportConfigurationLine configurationLine)
		{
			ReportAction actionToPerform;
			// Each event maps to the action configured for it on the line; an unmapped event
			// throws ArgumentOutOfRangeException naming reportEvent.
			switch (reportEvent)
			{
				case ReportEvent.PrintButton:
					actionToPerform = configurationLine.PrintAction;
					break;
				case ReportEvent.PrintPreviewButton:
					actionToPerform = configurationLine.PreviewAction;
					break;
				case ReportEvent.AddDocument:
					actionToPerform = configurationLine.AddAction;
					break;
				case ReportEvent.EmailButton:
					actionToPerform = configurationLine.EmailAction;
					break;
				case ReportEvent.PdfButton:
					actionToPerform = configurationLine.PdfAction;
					break;
				case ReportEvent.WordButton:
					actionToPerform = configurationLine.WordAction;
					break;
				case ReportEvent.ExcelButton:
					actionToPerform = configurationLine.ExcelAction;
					break;
				case ReportEvent.DocumentPrinting:
					actionToPerform = configurationLine.DocumentPrintingAction;
					break;
				default:
					throw new ArgumentOutOfRangeException("reportEvent");
			}
			return actionToPerform;
		}
	}
}
