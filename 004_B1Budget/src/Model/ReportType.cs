/*
 * Report layouts; BudgetReportForm maps values 1 and 2 to .rpt files.
 */
namespace B1Budget.Model{
    public enum ReportType {
        Monthly = 1,
        Quarterly = 2
    }
}
