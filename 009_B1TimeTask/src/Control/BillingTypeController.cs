/*
 * Maps each billing type's integer value, as text, to its translated label for a dropdown's valid
 * values.
 */
using System.Collections.Generic;

namespace B1TimeTask.Control
{
    public static class BillingTypeController
    {
        public static Dictionary<string, string> GetBilligTypesAsValidValues()
        {
            // Keys are the numeric enum values, matching the billing type codes compared in
            // registration queries.
            return new Dictionary<string, string>
                       {
                           {((int) Model.BillingType.HourlyRate).ToString(), LRF.Translation.HourlyRate},
                           {((int) Model.BillingType.FixedPrice).ToString(), LRF.Translation.FixedPrice},
                           {((int) Model.BillingType.NotBillable).ToString(), LRF.Translation.NotBillable}
                       };
        }
    }
}
