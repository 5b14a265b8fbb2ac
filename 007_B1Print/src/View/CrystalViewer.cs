using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using UniversalFunctions.Model;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using SBO.Logging;
using SBO.UI;
using B1Print.LRF;
using B1Print.Model;
using UniversalFunctions.Control;
using IApplication = SAPbouiCOM.IApplication;

namespace B1Print.View
{
    public class CrystalViewer : Form
    {
        private readonly string _parentFormUid;
        private System.ComponentModel.IContainer components;
        private Button buttonEmail;
        internal CrystalReportViewer crystalReportViewerComponent;

        public CrystalViewer(string parentFormUid)
        {
            InitializeComponent();
            _parentFormUid = parentFormUid;
            if (parentFormUid == null)
                buttonEmail.Visible = false;
            crystalReportViewerComponent.ClickPage += HandleHyperLinkClick;
        }

        private static void HandleHyperLinkClick(object sender, PageMouseEventArgs e)
        {
            HandleHyperLinkClick(e);
        }

        public static void HandleHyperLinkClick(PageMouseEventArgs e)
        {
            string link = e.ObjectInfo.Hyperlink;
            if (link != null)
            {
                const string pattern = @"http://\$b1\$/link\?table=(?<table>.*)\&key=(?<key>.*)";
                var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                Match regexMatch = regex.Match(link);

                if (regexMatch.Success)
                {
                    Module.Feedback.GoldenArrowDrillDown++;
                    e.Handled = true;
                    string table = regexMatch.Groups["table"].Value;
                    string formType = SBO.ID.ObjectType.GetFromTable(table);
                    if (!string.IsNullOrEmpty(formType))
                    {
                        var boFormObjectEnum = (SAPbouiCOM.BoFormObjectEnum) Convert.ToInt32(formType);
                        string key = regexMatch.Groups["key"].Value;
                        ((IApplication) Connection.SboApplication).OpenForm(boFormObjectEnum, null, key);
                    }
                    else
                    {
                        Configuration config = ConfigurationController.GetConfiguration(table);
                        if (config != null)
                        {
                            // The key is handed over through a module-level static before the
                            // function is activated.
                            UniversalFunctions.Module.CrystalGoldenArrowKey = regexMatch.Groups["key"].Value;
                            UniversalFunctions.Module.ActivateUniversalFunction(SBO.QuariFen.Addon.AddonData, B1Form.ActiveForm, table);
                        }
                        else
                            Notification.StatusbarError("Not supported crystal table link '{0}'. Please contact partner in order to get it supported", table);
                    }
                }
            }
        }

        /// <summary>
        /// The report is released when the window closes. Errors, including a missing report
        /// source, are logged rather than thrown.
        /// </summary>
        private void CrystalViewerFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var report = (ReportDocument) crystalReportViewerComponent.ReportSource;
                report.Close();
                report.Dispose();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not close Crystal Report Connection ({0})", ex.Message), LogEntryType.Error);
            }
        }

        /// <summary>
        /// The window can be created TopMost so that it opens in front. Clearing TopMost on load
        /// while activating it keeps the focus without pinning the window above others.
        /// </summary>
        private void CrystalViewerLoad(object sender, EventArgs e)
        {
            TopMost = false;
            Activate();
        }

        private void ButtonEmailClick(object sender, EventArgs e)
        {
            B1Form parentForm;
            // The originating form may have closed since the viewer opened. In that case nothing
            // runs and an error is shown instead.
            if (B1Form.IsFormOpen(_parentFormUid, false, out parentForm) )
            {
                ExecutionResult executionResult = new B1Print.Control.UI.UiReportExecutionController().ReactToEvent(parentForm, ReportEvent.EmailButton, true, ExecutionSource.Window);
                // Block notifications are checked only when FinalizeExecution reports the result
                // as handled. The status message depends only on Executed.
                bool handled = Module.FinalizeExecution(parentForm, executionResult);
                if (handled)
                    Module.CheckForBlockNotifications(executionResult);

                if (!executionResult.Executed)
                {
                    Notification.StatusbarError(Translation.ErrorDuringEmailPleaseCheckErrorWindow);
                }
                else
                {
                    Notification.StatusbarSuccess(Translation.EmailCompleted);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.OriginalWindowWasClosedSoUnableToEmail);
            }
        }

        /// <summary>
        /// Releases the report under the same guard as the closed handler, then disposes the
        /// designer components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                var report = (ReportDocument) crystalReportViewerComponent.ReportSource;
                report.Close();
                report.Dispose();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not close Crystal Report Connection ({0})", ex.Message), LogEntryType.Error);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The email button is added before the fill-docked viewer, which puts it in front of the
        /// viewer in z-order at its fixed position.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalViewer));
            crystalReportViewerComponent = new CrystalReportViewer();
            buttonEmail = new Button();
            SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            crystalReportViewerComponent.ActiveViewIndex = -1;
            crystalReportViewerComponent.BorderStyle = BorderStyle.FixedSingle;
            crystalReportViewerComponent.Cursor = Cursors.Default;
            crystalReportViewerComponent.Dock = DockStyle.Fill;
            crystalReportViewerComponent.Location = new System.Drawing.Point(0, 0);
            crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            crystalReportViewerComponent.Size = new System.Drawing.Size(911, 478);
            crystalReportViewerComponent.TabIndex = 0;
            crystalReportViewerComponent.ToolPanelView = ToolPanelViewType.None;
            // 
            // buttonEmail
            // 
            buttonEmail.FlatStyle = FlatStyle.Flat;
            buttonEmail.Image = B1Print.Properties.Resources.email;
            buttonEmail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonEmail.Location = new System.Drawing.Point(498, 4);
            buttonEmail.Name = "buttonEmail";
            buttonEmail.Size = new System.Drawing.Size(62, 23);
            buttonEmail.TabIndex = 1;
            buttonEmail.Text = "Email";
            buttonEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonEmail.UseVisualStyleBackColor = true;
            buttonEmail.Click += ButtonEmailClick;
            // 
            // CrystalViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(911, 478);
            Controls.Add(buttonEmail);
            Controls.Add(crystalReportViewerComponent);
            Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            Name = "CrystalViewer";
            Text = "B1Print and Delivery";
            FormClosed += CrystalViewerFormClosed;
            Load += CrystalViewerLoad;
            ResumeLayout(false);
        }
    }
}
