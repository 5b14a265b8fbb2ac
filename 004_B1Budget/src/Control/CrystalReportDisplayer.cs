/*
 * Shows a Crystal report in a maximized, topmost viewer on its own thread, so Show returns at once
 * and the caller is not blocked while the report is open. The thread is set to STA, which Windows
 * Forms needs for its dialogs.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using B1Budget.View;
using CrystalDecisions.CrystalReports.Engine;

namespace B1Budget.Control{
    public static class CrystalReportDisplayer {

        public static void Show(ReportDocument reportDocument) {
            var obj = new ThreadClass {
                ReportDocument = reportDocument
            };
            var thread = new Thread(obj.OpenWindow);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private class ThreadClass {
            private ReportDocument _reportDocument;

            public ReportDocument ReportDocument {
                set { _reportDocument = value; }
            }

            public void OpenWindow() {
                var crystalViewer = new CrystalViewer {
                    WindowState = FormWindowState.Maximized,
                    Visible = false,
                    ShowInTaskbar = true,
                    TopMost = true,
                    crystalReportViewerComponent = {ReportSource = _reportDocument}
                };

                // ShowDialog blocks this worker thread until the viewer closes; only then are the
                // viewer and the report document closed and disposed, so callers must not use the
                // document after passing it to Show.
                crystalViewer.ShowDialog();
                crystalViewer.Close();
                crystalViewer.Dispose();
                _reportDocument.Close();
                _reportDocument.Dispose();

                GC.Collect();
            }
        }
    }
}
