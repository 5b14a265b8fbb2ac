// Stands in for the Crystal Reports viewer control: lists the report's text line by line; clicking a "Link:" line
// raises ClickPage with that hyperlink.
using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private const string LinkPrefix = "Link: ";
        private readonly ListBox _page = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private object _reportSource;

        public CrystalReportViewer()
        {
            Controls.Add(_page);
            _page.MouseClick += PageMouseClick;
        }

        public event PageMouseEventHandler ClickPage;

        public int ActiveViewIndex { get; set; }
        public bool ReuseParameterValuesOnRefresh { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        public object ReportSource
        {
            get { return _reportSource; }
            set
            {
                _reportSource = value;
                _page.Items.Clear();
                var report = value as ReportDocument;
                if (report != null)
                    _page.Items.AddRange(report.GetText(false).TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            }
        }

        private void PageMouseClick(object sender, MouseEventArgs e)
        {
            int index = _page.IndexFromPoint(e.Location);
            string line = index >= 0 ? (string)_page.Items[index] : string.Empty;
            // Only a click on a "Link: " line raises ClickPage here, with only Hyperlink set; the
            // Crystal viewer raises it for any click on the page.
            if (line.StartsWith(LinkPrefix) && ClickPage != null)
                ClickPage(this, new PageMouseEventArgs(new ObjectInfo { Hyperlink = line.Substring(LinkPrefix.Length) }));
        }
    }
}
