/*
 * Windows Forms window whose client area is filled by a Crystal report viewer with its tool panel
 * hidden and no view active until a report is set.
 */
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;

namespace B1Budget.View
{
    /// <summary>
    /// Window hosting the Crystal Reports viewer for the budget report. The report is closed by
    /// whoever opened the window (CrystalReportDisplayer), not here.
    /// </summary>
    public class CrystalViewer : Form
    {
        internal CrystalReportViewer crystalReportViewerComponent;

        public CrystalViewer()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            crystalReportViewerComponent = new CrystalReportViewer();
            SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            crystalReportViewerComponent.ActiveViewIndex = -1;
            crystalReportViewerComponent.BorderStyle = BorderStyle.FixedSingle;
            crystalReportViewerComponent.Dock = DockStyle.Fill;
            crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            crystalReportViewerComponent.ToolPanelView = ToolPanelViewType.None;
            // 
            // CrystalViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(911, 478);
            Controls.Add(crystalReportViewerComponent);
            Name = "CrystalViewer";
            Text = "B1 Budget";
            ResumeLayout(false);
        }
    }
}
