// Stands in for the Crystal Reports viewer's page click: the report object clicked (its hyperlink) and whether it was handled.
using System;

namespace CrystalDecisions.Windows.Forms
{
    public delegate void PageMouseEventHandler(object sender, PageMouseEventArgs e);

    public class ObjectInfo
    {
        public string Hyperlink { get; set; }
    }

    public class PageMouseEventArgs : EventArgs
    {
        public PageMouseEventArgs(ObjectInfo objectInfo)
        {
            ObjectInfo = objectInfo;
        }

        public ObjectInfo ObjectInfo { get; private set; }
        public bool Handled { get; set; }
    }
}
