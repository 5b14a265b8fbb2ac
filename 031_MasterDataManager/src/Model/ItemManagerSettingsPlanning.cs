/*
 * Immutable holder for item planning settings; every property is set once in the constructor and
 * has a private setter.
 */
namespace MasterDataManager.Model
{
    public class ItemManagerSettingsPlanning
    {
        /// <summary>
        /// Order multiple, minimum order quantity and lead time each arrive with a Change flag
        /// beside the value, the same value-plus-flag shape that ItemOptionSetterPurchase checks
        /// before copying a value; planning method, procurement method and order interval have no
        /// flag.
        /// </summary>
        public ItemManagerSettingsPlanning(int planningMethod,
                                           int procurementMethod,
                                           string orderInterval,
                                           double orderMultiple, bool orderMultipleChange,
                                           double minimumOrderQty, bool minimumOrderQtyChange,
                                           int leadTime, bool leadTimeChange)
        {
            PlanningMethod = planningMethod;
            OrderMultipleChange = orderMultipleChange;
            MinimumOrderQtyChange = minimumOrderQtyChange;
            LeadTimeChange = leadTimeChange;
            ProcurementMethod = procurementMethod;
            OrderInterval = orderInterval;
            OrderMultiple = orderMultiple;
            MinimumOrderQty = minimumOrderQty;
            LeadTime = leadTime;
        }

        public bool OrderMultipleChange { get; private set; }
        public bool MinimumOrderQtyChange { get; private set; }
        public bool LeadTimeChange { get; private set; }
        public int PlanningMethod { get; private set; }
        public int ProcurementMethod { get; private set; }
        public string OrderInterval { get; private set; }
        public double OrderMultiple { get; private set; }
        public double MinimumOrderQty { get; private set; }
        public int LeadTime { get; private set; }
    }
}
