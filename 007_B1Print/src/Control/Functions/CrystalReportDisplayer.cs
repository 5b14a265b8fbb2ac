/*
 * Shows a loaded Crystal report either in the add-in's internal viewer or in a separate Windows
 * Forms window. For the external window, the report is handed to a ThreadClass and opened on a new
 * single-threaded-apartment thread, which Windows Forms dialogs require. Show returns at once
 * without waiting for that window. From then on, the thread closes and disposes the report after
 * the window is closed.
 */
using System;
using System.Windows.Forms;
using B1Print.Model;
using B1Print.View;
using CrystalDecisions.CrystalReports.Engine;
using SBO.Logging;

namespace B1Print.Control.Functions
{
    public static class CrystalReportDisplayer
    {
        public static void Show(ReportAction action, ReportDocument reportDocument, string parentFormUid)
        {
            switch (action.ReportActionShow.ReportViewerType)
            {
                case ReportViewerType.InternalViewer:
                    CrystalViewerInternal.OpenForm(reportDocument, parentFormUid);
                    break;
                case ReportViewerType.ExternalViewer:
                    var cThread = new ThreadClass {ReportDocument = reportDocument, ParentForm = parentFormUid};
                    var startThread = new System.Threading.Thread(cThread.OpenWindow);
                    startThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    startThread.Start();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Carries the report and the parent form UID onto the viewer thread. The report can only
        /// be set from outside.
        /// </summary>
        private class ThreadClass
        {
            private ReportDocument _reportDocument;

            public ReportDocument ReportDocument
            {
                set { _reportDocument = value; }
            }

            public string ParentForm
            {
                get; set;
            }

            /// <summary>
            /// ShowDialog blocks this thread until the user closes the viewer. The form and the
            /// report are disposed afterwards. Any exception is written to the log instead of
            /// escaping the thread.
            /// </summary>
            public void OpenWindow()
            {
                try
                {
                    var form = new CrystalViewer(ParentForm)
                    {
                        WindowState = FormWindowState.Maximized, 
                        Visible = false, 
                        ShowInTaskbar = true, 
                        TopMost = true,
                        crystalReportViewerComponent = { ReportSource = _reportDocument }
                    };
                    form.ShowDialog();
                    form.Close();
                    form.Dispose();

                    _reportDocument.Close();
                    _reportDocument.Dispose();
                    GC.Collect();
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(string.Format("Exception when showing viewer: {0}", ex));
                }
            }
        }
    }
}
