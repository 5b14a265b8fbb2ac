/*
 * Holds one report configuration line: a Crystal report definition plus an optional report action
 * for each kind of event. It decides from those actions whether an incoming event should trigger
 * the line.
 */
using System;

namespace B1Print.Model
{
    public class ReportConfigurationLine
    {

        public int DocEntry { get; set; }
        public CrystalReportDefinition CrystalReportDefinition { get; private set; }
        public ReportAction PrintAction { get; private set; }
        public ReportAction PreviewAction { get; private set; }
        public ReportAction EmailAction { get; private set; }
        public ReportAction AddAction { get; private set; }
        public ReportAction PdfAction { get; private set; }
        public ReportAction WordAction { get; private set; }
        public ReportAction ExcelAction { get; private set; }
        public ReportAction DocumentPrintingAction { get; private set; }

        /// <summary>
        /// The preveiwAction parameter fills PreviewAction. Arguments are stored without checks,
        /// and a null action means that event is not handled.
        /// </summary>
        public ReportConfigurationLine(int docEntry, CrystalReportDefinition crystalReportDefinition, ReportAction printAction, ReportAction preveiwAction, ReportAction emailAction, ReportAction addAction, ReportAction pdfAction, ReportAction wordAction, ReportAction excelAction, ReportAction documentPrintingAction)
        {
            DocEntry = docEntry;
            CrystalReportDefinition = crystalReportDefinition;
            PrintAction = printAction;
            PreviewAction = preveiwAction;
            EmailAction = emailAction;
            AddAction = addAction;
            PdfAction = pdfAction;
            WordAction = wordAction;
            ExcelAction = excelAction;
            DocumentPrintingAction = documentPrintingAction;
        }

        /// <summary>
        /// Maps each ReportEvent to its action slot and returns true only when that slot is set.
        /// For example, EmailButton with a null EmailAction returns false.
        /// </summary>
        public bool ShouldReactOnEvent(ReportEvent reportEvent)
        {            
            switch (reportEvent)
            {
                    case ReportEvent.PrintButton:
                    return PrintAction != null;
                    case ReportEvent.PrintPreviewButton:
                    return PreviewAction != null;
                    case ReportEvent.AddDocument:
                    return AddAction != null;
                    case ReportEvent.EmailButton:
                    return EmailAction != null;
                    case ReportEvent.PdfButton:
                    return PdfAction != null;
                    case ReportEvent.WordButton:
                    return WordAction != null;
                    case ReportEvent.ExcelButton:
                    return ExcelAction != null;
                    case ReportEvent.DocumentPrinting:
                    return DocumentPrintingAction != null;
                // Any value not listed, such as an integer cast to ReportEvent that matches no
                // case, throws ArgumentOutOfRangeException instead of returning false.
                default:
                    throw new ArgumentOutOfRangeException("reportEvent");
            }
        }
    }
}
