/*
 * Copies planning settings onto an SAP Business One Items object, one field per setter, writing a
 * field only when the settings mark it for change. Order multiple, minimum order quantity and lead
 * time rely on boolean Change flags, while order interval and the two method enums rely on
 * sentinel values instead. The settings object is held for the setter's lifetime and is never
 * written here, and the Items object is only modified, not saved.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter {
    public class ItemOptionSetterPlanning {
        private readonly ItemManagerSettingsPlanning _planning;

        public ItemOptionSetterPlanning(ItemManagerSettingsPlanning planning) {
            _planning = planning;
        }

        internal void SetOrderMultiple(Items item) {
            if (_planning.OrderMultipleChange) {
                item.OrderMultiple = _planning.OrderMultiple;
            }
        }

        internal void SetMinimumOrderQty(Items item) {
            if (_planning.MinimumOrderQtyChange) {
                item.MinOrderQuantity = _planning.MinimumOrderQty;
            }
        }

        internal void SetLeadTime(Items item) {
            if (_planning.LeadTimeChange) {
                item.LeadTime = _planning.LeadTime;
            }
        }

        internal void SetOrderInterval(Items item) {
            // The string "X" means "leave the interval unchanged"; any other value, empty
            // included, is written.
            if (_planning.OrderInterval != "X") {
                item.OrderIntervals = _planning.OrderInterval;
            }
        }

        internal void SetPlanningMethod(Items item) {
            // -999 means "no change"; any other integer is cast directly, so it must match a
            // BoPlanningSystem value.
            if (_planning.PlanningMethod != -999) {
                item.PlanningSystem = (BoPlanningSystem) _planning.PlanningMethod;
            }
        }

        internal void SetProcurementMethod(Items item) {
            // Same -999 convention as the planning method, cast to BoProcurementMethod.
            if (_planning.ProcurementMethod != -999) {
                item.ProcurementMethod = (BoProcurementMethod) _planning.ProcurementMethod;
            }
        }
    }
}
