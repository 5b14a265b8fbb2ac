/*
 * Holds the settings for a single Crystal Report action: which file to use, whether to open, print
 * or save it, where and in what format to save, and which parameters to pass. CreateEmptyInstance
 * gives a default configuration with an empty parameter list. Clone produces a copy whose
 * parameter list holds cloned entries, so editing the copy's parameters leaves the original's
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.CrystalReport.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationCrystalReport
    {
        public ConfigurationCrystalReport(
            string file,
            bool actionOpenReport,
            bool actionPrintReport,
            bool activeSaveReport,
            CrystalReportSaveFormat saveFormat,
            string printer,
            string saveFilePath,
            bool blockEvent,
            CrystalReportDatabaseSource dataSource,
            int numberOfCopies,
            bool openAfterGeneration,
            List<ConfigurationCrystalReportParameter> parameters,
            ReportViewerType reportViewType
        )
        {
            this.File = file;
            this.ActionOpenReport = actionOpenReport;
            this.ActionPrintReport = actionPrintReport;
            this.ActionSaveReport = activeSaveReport;
            this.SaveFormat = saveFormat;
            this.Printer = printer;
            this.SaveFilePath = saveFilePath;
            this.BlockEvent = blockEvent;
            this.DataSource = dataSource;
            this.NumberOfCopies = numberOfCopies;
            // The list reference is stored as given, not copied. Changes the caller later makes to
            // that list are therefore visible through Parameters.
            this.Parameters = parameters;
            this.OpenAfterGeneration = openAfterGeneration;
            this.ReportViewerType = reportViewType;
        }

        public string File { get; set; }
        public bool ActionOpenReport { get; set; }
        public bool ActionPrintReport { get; set; }
        public bool ActionSaveReport { get; set; }
        public CrystalReportSaveFormat SaveFormat { get; set; }
        public string Printer { get; set; }
        public string SaveFilePath { get; set; }
        public bool BlockEvent { get; set; }
        public CrystalReportDatabaseSource DataSource { get; set; }
        public int NumberOfCopies { get; set; }
        /// <summary>
        /// The setter is private, but the list itself can be changed. Clone calls Select on it, so
        /// it must not be null.
        /// </summary>
        public List<ConfigurationCrystalReportParameter> Parameters { get; private set; }
        public bool OpenAfterGeneration { get; set; }
        public ReportViewerType ReportViewerType { get; set; }

        /// <summary>
        /// Default settings: open the report, do not print or save, use PDF format, block the
        /// event, use the current database, print one copy, and show results in the external
        /// viewer. The parameter list is empty rather than null, so Clone works on a fresh
        /// instance.
        /// </summary>
        public static ConfigurationCrystalReport CreateEmptyInstance()
        {
            string file = string.Empty;
            bool actionOpenReport = true;
            bool actionPrintReport = false;
            bool activeSaveReport = false;
            CrystalReportSaveFormat saveFormat = CrystalReportSaveFormat.Pdf;
            string printer = string.Empty;
            string saveFilePath = string.Empty;
            bool blockEvent = true;
            CrystalReportDatabaseSource dataBaseSource = CrystalReportDatabaseSource.ThisDatabase;
            int numberOfcopies = 1;
            bool openAfterGeneration = false;
            List<ConfigurationCrystalReportParameter> parameters = new List<ConfigurationCrystalReportParameter>();
            ReportViewerType reportViewType = ReportViewerType.ExternalViewer;
            return new ConfigurationCrystalReport(file, actionOpenReport, actionPrintReport, activeSaveReport, saveFormat, printer, saveFilePath, blockEvent, dataBaseSource, numberOfcopies, openAfterGeneration, parameters, reportViewType);
        }

        public ConfigurationCrystalReport Clone()
        {
            // Every value except the parameter list is copied directly, which is enough for
            // strings, bools, ints and enums. The list is rebuilt from each parameter's own Clone.
            return new ConfigurationCrystalReport(this.File,this.ActionOpenReport, this.ActionPrintReport, this.ActionSaveReport, this.SaveFormat, this.Printer, this.SaveFilePath, this.BlockEvent, this.DataSource, this.NumberOfCopies, this.OpenAfterGeneration, this.Parameters.Select(line => line.Clone()).ToList(), this.ReportViewerType);
        }
    }
}
