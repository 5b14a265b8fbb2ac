/*
 * Immutable settings for a print action: printer name, number of copies, and whether the printer
 * dialog is used, all set once by the constructor.
 */
namespace B1Print.Model
{
    public class ReportActionPrint
    {
        public ReportActionPrint(string printerName, int numberOfCopies, bool usePrinterDialog)
        {
            PrinterName = printerName;
            NumberOfCopies = numberOfCopies;
            UsePrinterDialog = usePrinterDialog;
        }

        public string PrinterName { get; private set; }
        public int NumberOfCopies { get; private set; }
        public bool UsePrinterDialog { get; private set; }
    }
}
