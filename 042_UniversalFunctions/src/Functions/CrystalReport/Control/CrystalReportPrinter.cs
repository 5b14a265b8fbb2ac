/*
 * Prints a Crystal Reports document, optionally to a named printer and with several copies, and
 * turns any failure into a PrintReportException whose message appends the original error text.
 */
using System;
using UniversalFunctions.Functions.CrystalReport.Model;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public static class CrystalReportPrinter
    {
        public static void Print(CrystalDecisions.CrystalReports.Engine.ReportDocument doc, string printReportPrinter, int numberOfCopies)
        {
            try
            {
                //Print the report.
                System.Drawing.Printing.PrinterSettings printerSetting = new System.Drawing.Printing.PrinterSettings();

                // An empty printer name keeps the settings' default printer.
                if (printReportPrinter != string.Empty)
                {
                    printerSetting.PrinterName = printReportPrinter;
                }

                // One copy or fewer leaves the default count; a count above Int16.MaxValue makes
                // Convert.ToInt16 throw, which surfaces as PrintReportException.
                if (numberOfCopies > 1)
                {
                    printerSetting.Copies = Convert.ToInt16(numberOfCopies);
                }

                System.Drawing.Printing.PageSettings pageSetting = new System.Drawing.Printing.PageSettings(printerSetting);

                doc.PrintToPrinter(printerSetting, pageSetting, false);

            }
            catch (Exception ex)
            {
                throw new PrintReportException(UniversalFunctions.LRF.Translation.ErrorDuringPrintOfReport + " (" + ex.Message + ")", ex);
            }
        }
    }
}
