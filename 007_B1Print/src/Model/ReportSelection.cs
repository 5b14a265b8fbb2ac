/*
 * Pairs a selection type with a report configuration code. Both are fixed by the constructor and
 * read-only afterwards.
 */
namespace B1Print.Model
{
    public class ReportSelection
    {
        public ReportSelection(SelectionType selectionType, int reportConfigurationCode)
        {
            SelectionType = selectionType;
            ReportConfigurationCode = reportConfigurationCode;
        }

        public SelectionType SelectionType { get; private set; }
        public int ReportConfigurationCode { get; private set; }
    }
}
