using System;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using SBO.Logging;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.CrystalReport.View;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    /// <summary>
    /// Shows a generated report in the viewer the configuration asks for: inside a client form
    /// (internal) or in a separate window on its own thread (external).
    /// </summary>
    public static class CrystalReportDisplayer
    {
        /// <summary>
        /// The report document is owned by the viewer from here on. Any other viewer type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void Show(ConfigurationCrystalReport crystalReport, ReportDocument reportDocument)
        {
            switch (crystalReport.ReportViewerType)
            {
                case ReportViewerType.InternalViewer:
                    CrystalViewerInternal.OpenForm(reportDocument);
                    break;
                case ReportViewerType.ExternalViewer:
                    var window = new ViewerWindow(reportDocument);
                    var thread = new Thread(window.Open);
                    // Windows Forms windows need a single-threaded apartment thread.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private class ViewerWindow
        {
            private readonly ReportDocument _reportDocument;

            public ViewerWindow(ReportDocument reportDocument)
            {
                _reportDocument = reportDocument;
            }

            /// <summary>
            /// ShowDialog blocks this thread until the window closes, then the window and report
            /// are released. Exceptions are only logged, since nothing waits on this thread.
            /// </summary>
            public void Open()
            {
                try
                {
                    var form = new CrystalReportViewer
                    {
                        WindowState = FormWindowState.Maximized,
                        ShowInTaskbar = true,
                        TopMost = true,
                        crystalReportViewerComponent = { ReportSource = _reportDocument }
                    };
                    form.ShowDialog();
                    form.Dispose();

                    _reportDocument.Close();
                    _reportDocument.Dispose();
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(string.Format("Exception when showing viewer: {0}", ex));
                }
            }
        }
    }
}
