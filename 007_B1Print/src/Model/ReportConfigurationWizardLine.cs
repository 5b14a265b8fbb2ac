/*
 * Holds one wizard row that pairs a Crystal Report definition with an action string for each
 * output channel: print, preview, email, add, PDF, Word, Excel and document printing.
 */
namespace B1Print.Model
{
    public class ReportConfigurationWizardLine
    {
        #region Constructors

        /// <summary>
        /// All nine values are plain strings copied as given, with no checks for null or empty, and
        /// none can change after construction.
        /// </summary>
        public ReportConfigurationWizardLine(string crystalReportDefinition, string printAction, string previewAction, string emailAction, string addAction, string pdfAction, string wordAction, string excelAction, string documentPrintingAction)
        {
            CrystalReportDefinition = crystalReportDefinition;
            PrintAction = printAction;
            PreviewAction = previewAction;
            EmailAction = emailAction;
            AddAction = addAction;
            PdfAction = pdfAction;
            WordAction = wordAction;
            ExcelAction = excelAction;
            DocumentPrintingAction = documentPrintingAction;
        }

        #endregion

        #region Public functions

        public string CrystalReportDefinition { get; private set; }
        public string PrintAction { get; private set; }
        public string PreviewAction { get; private set; }
        public string EmailAction { get; private set; }
        public string AddAction { get; private set; }
        public string PdfAction { get; private set; }
        public string WordAction { get; private set; }
        public string ExcelAction { get; private set; }
        public string DocumentPrintingAction { get; private set; }

        #endregion
    }
}
