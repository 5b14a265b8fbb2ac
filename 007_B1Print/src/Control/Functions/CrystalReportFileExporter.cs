/*
 * Exports a Crystal Reports document to a file on disk. Export maps the requested ReportExportType
 * to an ExportFormatType and appends a default extension only when the path has none. It then
 * calls ExportToDisk and returns the final path, so the caller knows which file was written.
 */
using System;
using System.IO;

using B1Print.Model;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace B1Print.Control.Functions
{
    public static class CrystalReportFileExporter
    {
        #region Public Methods

        /// <summary>
        /// Example: path C:\Out\Invoice with Pdf becomes C:\Out\Invoice.pdf. C:\Out\Invoice.txt
        /// with Pdf keeps its .txt ending, because Path.HasExtension already sees an extension.
        /// </summary>
        public static string Export(ReportDocument reportDocument, ReportExportType exportType, string path)
        {
            ExportFormatType type;

            switch (exportType)
            {
                case ReportExportType.Pdf:
                    // Path.HasExtension treats any trailing dot segment as an extension, so a name
                    // such as Report.v2 gets no .pdf appended.
                    if (!Path.HasExtension(path))
                    {
                        path += ".pdf";
                    }
                    type = ExportFormatType.PortableDocFormat;
                    break;
                case ReportExportType.Excel:
                    if (!Path.HasExtension(path))
                    {
                        path += ".xls";
                    }
                    type = ExportFormatType.Excel;
                    break;
                // Word and WordForWindows both export with ExportFormatType.WordForWindows; only
                // their default extensions differ, .doc here and .rtf below.
                case ReportExportType.Word:
                    if (!Path.HasExtension(path))
                    {
                        path += ".doc";
                    }
                    type = ExportFormatType.WordForWindows;
                    break;
                case ReportExportType.Rtf:
                    if (!Path.HasExtension(path))
                    {
                        path += ".rtf";
                    }
                    type = ExportFormatType.RichText;
                    break;
                case ReportExportType.Csv:
                    if (!Path.HasExtension(path))
                    {
                        path += ".csv";
                    }
                    type = ExportFormatType.CharacterSeparatedValues;
                    break;
                case ReportExportType.EditableRtf:
                    if (!Path.HasExtension(path))
                    {
                        path += ".rtf";
                    }
                    type = ExportFormatType.EditableRTF;
                    break;
                case ReportExportType.ExcelRecord:
                    if (!Path.HasExtension(path))
                    {
                        path += ".xls";
                    }
                    type = ExportFormatType.ExcelRecord;
                    break;
                case ReportExportType.Html:
                    if (!Path.HasExtension(path))
                    {
                        path += ".htm";
                    }
                    type = ExportFormatType.HTML40;
                    break;
                case ReportExportType.TabSeperatedText:
                    if (!Path.HasExtension(path))
                    {
                        path += ".TTX";
                    }
                    type = ExportFormatType.TabSeperatedText;
                    break;
                case ReportExportType.Text:
                    if (!Path.HasExtension(path))
                    {
                        path += ".txt";
                    }
                    type = ExportFormatType.Text;
                    break;
                case ReportExportType.WordForWindows:
                    if (!Path.HasExtension(path))
                    {
                        path += ".rtf";
                    }
                    type = ExportFormatType.WordForWindows;
                    break;
                case ReportExportType.Xml:
                    if (!Path.HasExtension(path))
                    {
                        path += ".xml";
                    }
                    type = ExportFormatType.Xml;
                    break;
                // Enum values without a case here throw ArgumentOutOfRangeException before any
                // file is written.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Export failures are rethrown as a plain Exception whose message points at the report
            // definition and keeps the engine's message; the original exception stays as
            // InnerException.
            try
            {
                reportDocument.ExportToDisk(type, path);
            }
            catch (Exception ex)
            {
                throw new Exception("Error create file from Crystal Report. Please check the Crystal Report and its report definition (possible missing paramteres): " + ex.Message, ex);
            }

            // The returned path includes any extension appended above, so it may differ from the
            // argument.
            return path;
        }
        #endregion
    }
}
