/*
 * Immutable entry holding a selection's Order, its SelectionType and a UdfUid. All three are set
 * only by the constructor.
 */
namespace B1Print.Model
{
    public class ReportSelectionOrderElement
    {
        public ReportSelectionOrderElement(int order, SelectionType selectionType, string udfUid)
        {
            Order = order;
            SelectionType = selectionType;
            UdfUid = udfUid;
        }

        public int Order { get; private set; }
        public SelectionType SelectionType { get; private set; }
        public string UdfUid { get; private set; }
    }
}
