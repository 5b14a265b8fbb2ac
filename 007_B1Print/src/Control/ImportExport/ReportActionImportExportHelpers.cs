/*
 * Small helpers for importing and exporting report actions: they build the path of the companion
 * language-data file, make names usable as file names, and turn an action type into its translated
 * display name.
 */
using System;
using System.IO;
using System.Linq;
using B1Print.LRF;
using B1Print.Model;

namespace B1Print.Control.ImportExport
{
    internal static class ReportActionImportExportHelpers
    {
        public static string GetLanguageFileName(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var fileName = Path.GetFileNameWithoutExtension(path);
            // For C:\Exports\Invoice.xml this yields C:\Exports\Invoice - language data.xml, and
            // the original extension is dropped.
            return string.Format("{0}\\{1} - language data.xml", directory, fileName);
        }

        public static string MakeNameFileSafe(string filename)
        {
            var invalidChars = Path.GetInvalidFileNameChars();
            // Each character the platform rejects in file names is replaced with an underscore, so
            // on Windows "Inv/2:A" becomes "Inv_2_A".
            return invalidChars.Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        public static string GetTypeNameFromEnum(ReportActionType reportActionType)
        {
            switch (reportActionType)
            {
                case ReportActionType.ShowReport:
                    return Translation.ShowReport;
                case ReportActionType.PrintReport:
                    return Translation.PrintReport;
                case ReportActionType.SaveReport:
                    return Translation.SaveReport;
                case ReportActionType.EmailReport:
                    return Translation.EmailReport;
                case ReportActionType.SqlAction:
                    return Translation.SQLAction;
                case ReportActionType.MultipleActions:
                    return Translation.MultipleActions;
                default:
                    // Any enum value without a case above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
