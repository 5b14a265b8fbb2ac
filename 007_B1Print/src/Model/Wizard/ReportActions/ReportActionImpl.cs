/*
 * Base for the wizard's per-object default actions: subclasses must supply the e-mail and save
 * actions, while print (RA-D001) and show (RA-D002) are identical for every subclass. Both shared
 * getters build a new ReportAction on each read, so callers never share an instance.
 */
using B1Print.LRF;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
  public abstract class ReportActionImpl : IReportActions
  {
    public abstract ReportAction ReportActionEmail { get; }
    public abstract ReportAction ReportActionSave { get; }

    /// <summary>
    /// The print settings go in the seventh constructor slot, with every other action slot null.
    /// </summary>
    public ReportAction ReportActionPrint
    {
      get
      {
        return new ReportAction("RA-D001"
                                , "Print report to default printer"
                                , ReportActionType.PrintReport
                                , "Default Report Action to print to the default printer"
                                , null
                                , null
                                , new ReportActionPrint(string.Empty, 1, false)
                                , null
                                , null
                                , null
                                , true);
      }
    }

    /// <summary>
    /// Uses the internal viewer; the ReportActionShow goes in the tenth constructor slot.
    /// </summary>
    public ReportAction ReportActionShow
    {
      get
      {
        return new ReportAction("RA-D002"
                                , "Show Report"
                                , ReportActionType.ShowReport
                                , "Default Report Action to show a report in the built-in viewer"
                                , null
                                , null
                                , null
                                , null
                                , null
                                , new ReportActionShow(ReportViewerType.InternalViewer)
                                , false);
      }
    }
  }
}
