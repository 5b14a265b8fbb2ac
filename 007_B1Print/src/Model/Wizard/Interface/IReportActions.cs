/*
 * Groups four ReportAction values for email, save, print and show, each exposed through a getter
 * only.
 */
namespace B1Print.Model.Wizard.Interface
{
    public interface IReportActions
    {
        ReportAction ReportActionEmail { get; }
        ReportAction ReportActionSave { get; }
        ReportAction ReportActionPrint { get; }
        ReportAction ReportActionShow { get; }
    }
}
