/*
 * Holds the viewer type for a show-report action, set once in the constructor and read-only
 * afterwards.
 */
namespace B1Print.Model
{
  public class ReportActionShow
  {
    #region Properties
    public ReportViewerType ReportViewerType { get; private set; }
    #endregion

    #region Constructor
    public ReportActionShow(ReportViewerType reportViewerType)
    {
      ReportViewerType = reportViewerType;
    }
    #endregion
  }
}
