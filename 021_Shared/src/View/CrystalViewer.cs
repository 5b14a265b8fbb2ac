/*
 * Shows a Crystal Reports document in a form and passes two user actions on to subscribers. A page
 * click raises ClickPage with the viewer's page event data, and the Email button raises Email with
 * the UID of the opening form. Dispose closes and disposes the report before the base form is
 * disposed.
 */
using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using SBO.Logging;

namespace Shared.View
{
    public partial class CrystalViewer : SBO.QuariFen.View.DotNetForm
    {
        #region Events

        private readonly string _parentFormUid;

        public delegate void EmailDelegate(EmailEventArgs e);

        public event EmailDelegate Email;

        public void InvokeEmail()
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave null to invoke.
            var email = Email;
            if (email != null) email(new EmailEventArgs(_parentFormUid));
        }

        public delegate void ClickPageDelegate(CrystalDecisions.Windows.Forms.PageMouseEventArgs e);

        public event ClickPageDelegate ClickPage;

        #endregion


        #region Properties

        private ReportDocument Report { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// This only stores the arguments; the controls do not exist until InitComponents runs
        /// InitializeComponent.
        /// </summary>
        public CrystalViewer(ReportDocument rep, string parentFormUid = null)
        {
            _parentFormUid = parentFormUid;
            Report = rep;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// InitComponents
        /// </summary>
        protected override void InitComponents()
        {
            InitializeComponent();

            // With no parent UID there is nothing for Email to carry, so the button is hidden.
            if (_parentFormUid == null)
            {
                buttonEmailDoc.Visible = false;
            }

            crystalReportViewerComponent.ReportSource = Report;
            crystalReportViewerComponent.ClickPage += HandleClickPage;
        }

        private void HandleClickPage(object sender, CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            OnClickPage(e);
        }

        private void OnClickPage(CrystalDecisions.Windows.Forms.PageMouseEventArgs pageMouseEventArgs)
        {
            var handler = ClickPage;
            if (handler != null) handler(pageMouseEventArgs);
        }

        /// <summary>
        /// Overrides the Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Closing errors, including those from a null Report, are logged and swallowed, so
                // the base disposal below still runs.
                Report.Close();
                Report.Dispose();
            }
            catch (Exception exc)
            {
                Log.WriteDefaultLogEntry(string.Format("Error in CrystalViewer (Internal) when closing: {0}", exc));
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void buttonEmailDoc_Click(object sender, EventArgs e)
        {
            InvokeEmail();
        }
    }

    /// <summary>
    /// Carries only the parent UID and does not derive from EventArgs.
    /// </summary>
    public class EmailEventArgs
    {
        public string ParentFormUid { get; private set; }

        public EmailEventArgs(string parentFormUid)
        {
            ParentFormUid = parentFormUid;
        }
    }
}
