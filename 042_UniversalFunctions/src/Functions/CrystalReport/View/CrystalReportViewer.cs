using System;
using System.Windows.Forms;

using CrystalDecisions.Shared;

namespace UniversalFunctions.Functions.CrystalReport.View
{
    public class CrystalReportViewer : Form
    {
        private System.ComponentModel.IContainer components;
        public CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerComponent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalReportViewer));
            this.crystalReportViewerComponent = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            this.crystalReportViewerComponent.ActiveViewIndex = -1;
            this.crystalReportViewerComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewerComponent.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.crystalReportViewerComponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewerComponent.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            this.crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            this.crystalReportViewerComponent.Size = new System.Drawing.Size(554, 615);
            this.crystalReportViewerComponent.TabIndex = 0;
            this.crystalReportViewerComponent.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // CrystalReportViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 615);
            this.Controls.Add(this.crystalReportViewerComponent);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CrystalReportViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "B1UP: Crystal Report Viewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CrystalReportViewerFormClosed);
            this.Load += new System.EventHandler(this.CrystalReportViewerLoad);
            this.ResumeLayout(false);
        }

        public CrystalReportViewer()
        {
            InitializeComponent();
            // The private wrapper drops the sender, so the public static handler needs only the
            // event args.
            crystalReportViewerComponent.ClickPage += new CrystalDecisions.Windows.Forms.PageMouseEventHandler(HandleHyperLinkClickPrivate);
        }

        private static void HandleHyperLinkClickPrivate(Object sender, CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            HandleHyperLinkClick(e);
        }

        public static void HandleHyperLinkClick(CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            String hyperlink = e.ObjectInfo.Hyperlink;
            if (hyperlink != null)
            {
                // The pattern is not anchored and its groups are greedy, so "table=T1&key=42"
                // gives table T1 and key 42.
                var regex = new System.Text.RegularExpressions.Regex(@"http://\$b1\$/link\?table=(?<table>.*)\&key=(?<key>.*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match match = regex.Match(hyperlink);
                if (match.Success)
                {
                    Module.GoldenArrowDrillDown += 1;
                    // Handled is set before the table lookup, so an unsupported table still counts
                    // as handled and only shows a status-bar error.
                    e.Handled = true;
                    String tableName = match.Groups["table"].Value;
                    String uiObjectType = SBO.ID.ObjectType.GetFromTable(tableName);

                    // B1 Object Type
                    if (!String.IsNullOrEmpty(uiObjectType))
                    {
                        // The looked-up type must be a numeric string, or Convert.ToInt32 throws.
                        var objectType = (SAPbouiCOM.BoFormObjectEnum)System.Convert.ToInt32(uiObjectType);
                        String key = match.Groups["key"].Value;
                        SBO.UI.Connection.SboApplication.OpenForm(objectType, null, key);
                    }
                    else
                    {
                        // B1Up Object Type
                        UniversalFunctions.Model.Configuration configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(tableName);
                        if (configuration != null)
                        {
                            // The key goes on Module before activation, since
                            // ActivateUniversalFunction receives only the table name.
                            Module.CrystalGoldenArrowKey = match.Groups["key"].Value;
                            Module.ActivateUniversalFunction(SBO.QuariFen.Addon.AddonData, SBO.UI.B1Form.ActiveForm, tableName);
                        }
                        else
                        {
                            SBO.UI.Notification.StatusbarError("Not supported crystal table link \'{0}\'. Please contact partner in order to get it supported", tableName);
                        }
                    }
                }
            }
        }

        private void CrystalReportViewerLoad(Object sender, EventArgs e)
        {
            // Clearing TopMost and then activating brings the viewer to the front once, without
            // pinning it above other windows.
            TopMost = false;
            Activate();
        }

        private void CrystalReportViewerFormClosed(Object sender, FormClosedEventArgs e)
        {
            try
            {
                // The cast assumes ReportSource is a ReportDocument. A null or different source
                // throws here, and the catch only logs it.
                var rpt = (CrystalDecisions.CrystalReports.Engine.ReportDocument)crystalReportViewerComponent.ReportSource;
                rpt.Close();
                rpt.Dispose();
            }
            catch (Exception err)
            {
                SBO.Logging.Log.WriteDefaultLogEntry("Could not close Crystal Report Connection (" + err.Message + ")", SBO.Logging.LogEntryType.Warning);
            }
        }
    }
}
