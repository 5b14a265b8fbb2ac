/*
 * Builds the fixed list of invoice format choices for a combo box, mapping key "1" to the
 * translated specification label and "2" to the summarized label.
 */
using System.Collections.Generic;

namespace B1TimeTask.Control
{
    public static class InvoiceFormatTypeController
    {
        public static Dictionary<string, string> GetInvoiceFormatTypesAsValidValues()
        {
            return new Dictionary<string, string>
                       {
                           {(1).ToString(), LRF.Translation.Specification},
                           {(2).ToString(), LRF.Translation.Summarized}
                       };
        }
    }
}
