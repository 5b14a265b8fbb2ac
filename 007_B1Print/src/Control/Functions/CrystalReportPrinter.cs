/*
 * Sends a loaded Crystal Reports document straight to a printer. Print uses the caller's
 * PrinterSettings object unchanged when one is given. Otherwise it starts from default printer
 * settings and applies the printer name and copy count. It then takes page settings from the
 * chosen printer and wraps any print failure in a new exception.
 */
using System.Drawing.Printing;
using System;
using CrystalDecisions.CrystalReports.Engine;

namespace B1Print.Control.Functions
{
    public static class CrystalReportPrinter
    {
        public static void Print(ReportDocument reportDocument, string printerName, int numberOfCopies, PrinterSettings onTheFlyPrinterSettings)
        {
            var printerSettings = new PrinterSettings();
            if (onTheFlyPrinterSettings != null)
            {
              printerSettings = onTheFlyPrinterSettings;
            }
            else
            {
              if (!string.IsNullOrEmpty(printerName))
              {
                printerSettings.PrinterName = printerName;
              }
              if (numberOfCopies > 1)
              {
                // Convert.ToInt16 throws OverflowException above 32767, and because this runs
                // outside the try, that exception is not wrapped.
                printerSettings.Copies = Convert.ToInt16(numberOfCopies);
              }
            }

            var pageSettings = new PageSettings(printerSettings);

            try
            {
                reportDocument.PrintToPrinter(printerSettings, pageSettings, false);
            }
            catch (Exception ex)
            {
                throw new Exception("Error printing from Crystal Report. Please check the Crystal Report and its report definition (possible missing paramteres): " + ex.Message, ex);
            }
        }
    }
}
