using System;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using CrystalDecisions.CrystalReports.Engine;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    /// <summary>
    /// Saves a Crystal Report to disk
    /// </summary>
    public static class CrystalReportSaver
    {
        /// <summary>
        /// Saves a Crystal Report to disk
        /// </summary>
        /// <param name="doc">The report to save</param>
        /// <param name="saveReportFileType">How to save the file</param>
        /// <param name="saveReportFile">Destination path</param>
        /// <param name="openAfterGeneration">Whether to open the saved file after saving it</param>
        public static void Save(ReportDocument doc, CrystalReportSaveFormat saveReportFileType, string saveReportFile, bool openAfterGeneration)
        {
            // Any failure in the export or in opening the file is rethrown as SaveReportException,
            // with the inner message appended and the original kept as the inner exception.
            try
            {
                CrystalDecisions.Shared.ExportFormatType exportType;
                switch (saveReportFileType)
                {
                    case CrystalReportSaveFormat.Excel:
                        exportType = CrystalDecisions.Shared.ExportFormatType.Excel;
                        break;
                    case CrystalReportSaveFormat.Word:
                        exportType = CrystalDecisions.Shared.ExportFormatType.WordForWindows;
                        break;
                    case CrystalReportSaveFormat.Rtf:
                        exportType = CrystalDecisions.Shared.ExportFormatType.RichText;
                        break;
                    // Every value other than Excel, Word and Rtf falls through to PDF, so PDF is
                    // the fallback for new or unknown enum values.
                    default:
                        exportType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                        break;
                }

                doc.ExportToDisk(exportType, saveReportFile);
                // The file is opened only after ExportToDisk has returned without throwing, so a
                // failed export never launches anything.
                if (openAfterGeneration == true) { SBO.Businesslogic.ExternalLauncher.Run(saveReportFile); }
            }
            catch (Exception ex)
            {
                throw new SaveReportException(Translation.CouldNotSaveToFile + " (" + ex.Message + ")", ex);
            }
        }
    }
}
