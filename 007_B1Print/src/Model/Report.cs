/*
 * Pairs a Crystal Reports ReportDocument with a settable CanBeDisposed flag. The document
 * reference itself is fixed at construction.
 */
using CrystalDecisions.CrystalReports.Engine;

namespace B1Print.Model
{
    internal class Report
    {
        private readonly ReportDocument _reportDocument;

        public Report(ReportDocument reportDocument, bool canBeDisposed)
        {
            _reportDocument = reportDocument;
            CanBeDisposed = canBeDisposed;
        }

        public ReportDocument ReportDocument
        {
            get { return _reportDocument; }
        }

        public bool CanBeDisposed { get; set; }
    }
}
