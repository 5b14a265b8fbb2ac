/*
 * Holds a settable list of sub-actions, stored exactly as it was passed in.
 */
using System.Collections.Generic;
namespace B1Print.Model
{
    public class ReportActionMultiple
    {
        public ReportActionMultiple(List<ReportAction> subActions)
        {
            SubActions = subActions;
        }
        public List<ReportAction> SubActions { get; set; }
    }
}
