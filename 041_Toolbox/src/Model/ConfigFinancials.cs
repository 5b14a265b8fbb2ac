/*
 * Holds the financial settings as values fixed by the constructor; the private setters keep them
 * unchanged afterwards. UseChartOfAccountPrint gates the chart of account PDF menu handling.
 */
namespace Toolbox.Model
{
    public class ConfigFinancials
    {
        public ConfigFinancials(bool useEnterGotoLastLine, bool useDefaultJournalEntrySeries, string journalSeries, bool useChartOfAccountPrint)
        {
            UseEnterGotoLastLine = useEnterGotoLastLine;
            UseDefaultJournalEntrySeries = useDefaultJournalEntrySeries;
            JournalSeries = journalSeries;
            UseChartOfAccountPrint = useChartOfAccountPrint;
        }

        public bool UseEnterGotoLastLine
        {
            get;
            private set;
        }

        public bool UseDefaultJournalEntrySeries
        {
            get;
            private set;
        }

        /// <summary>
        /// Stored exactly as passed in, without any check.
        /// </summary>
        public string JournalSeries
        {
            get;
            private set;
        }

        public bool UseChartOfAccountPrint
        {
            get; 
            private set;
        }
    }
}
