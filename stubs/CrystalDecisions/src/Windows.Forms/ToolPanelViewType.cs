// Stands in for the Crystal Reports viewer's side panel choice; the stand-in viewer has no side panel.
namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType
    {
        None
    }
}
