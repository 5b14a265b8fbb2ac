/*
 * Builds the choices for a budget-type picker: each key is the BudgetType number as a string, for
 * example "2" for BusinessPartner, and each value is its translated label. Only four of the five
 * BudgetType members are offered; GlAccount is left out.
 */
using System;
using System.Collections.Generic;
using B1Budget.Model;
using SBO.QuariFen.LRF;

namespace B1Budget.Control{
    public static class BudgetEntryTypeController {
        public static Dictionary<string, string> GetAllBudgetEntryTypes() {
            var dict = new Dictionary<string, string>{
               {Convert.ToInt32(BudgetType.BusinessPartner).ToString(), SboTranslation.BusinessPartner},
               {Convert.ToInt32(BudgetType.BusinessPartnerGroup).ToString(), SboTranslation.BusinessPartnerGroup},
               {Convert.ToInt32(BudgetType.Item).ToString(), SboTranslation.Item},
                {Convert.ToInt32(BudgetType.ItemGroup).ToString(), SboTranslation.ItemGroup}
            };

            return dict;
        }
    }
}
