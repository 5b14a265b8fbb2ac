/*
 * Applies an ItemManagerSettings object to an SAPbobsCOM Items object through eight section
 * setters. The constructor gives each setter its own section of the settings. SetData then calls
 * the setter methods on that same item in a fixed order: header first, then the general, purchase,
 * sales, inventory and planning sections, and properties and user-defined fields last.
 */
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter {
    public class ItemOptionSetter {
        private readonly ItemOptionSetterGeneral _general;
        private readonly ItemOptionSetterHeader _header;
        private readonly ItemOptionSetterPurchase _purchase;
        private readonly ItemOptionSetterSales _sales;
        private readonly ItemOptionSetterInventory _inventory;
        private readonly ItemOptionSetterPlanning _planning;
        private readonly ItemOptionSetterProperties _properties;
        private readonly ItemOptionSetterUdf _udf;

        /// <summary>
        /// Each setter receives its matching section as it is. A null settings object throws
        /// NullReferenceException on the first line, before any setter is created.
        /// </summary>
        public ItemOptionSetter(Model.ItemManagerSettings settings) {
            _general = new ItemOptionSetterGeneral(settings.General);
            _header = new ItemOptionSetterHeader(settings.Header);
            _purchase = new ItemOptionSetterPurchase(settings.Purchase);
            _sales = new ItemOptionSetterSales(settings.Sales);
            _inventory = new ItemOptionSetterInventory(settings.Inventory);
            _planning = new ItemOptionSetterPlanning(settings.Planning);
            _properties = new ItemOptionSetterProperties(settings.Properties);
            _udf = new ItemOptionSetterUdf(settings.Udfs);
        }

        /// <summary>
        /// The item is changed in place and nothing is returned. SetData runs only the methods
        /// listed here, in this order, so a setter method that is not called here is never applied.
        /// </summary>
        public void SetData(Items item) {
            _header.SetFixedAsset(item);
            _header.SetInventoryItem(item);
            _header.SetItemGroup(item);
            _header.SetItemType(item);
            _header.SetPurchaseItem(item);
            _header.SetSalesItem(item);

            _general.SetIssueMethod(item);
            _general.SetManufacturer(item);
            _general.SetPhantomItem(item);
            _general.SetShippingType(item);
            _general.SetActiveInactive(item);

            _purchase.SetCustomsGroup(item);
            _purchase.SetPackingUoM(item);
            _purchase.SetPreferredVendor(item);
            _purchase.SetTaxGroup(item);
            _purchase.SetUoM(item);
            _purchase.SetFactor1(item);
            _purchase.SetFactor2(item);
            _purchase.SetFactor3(item);
            _purchase.SetFactor4(item);

            _sales.SetPackingUoM(item);
            _sales.SetTaxGroup(item);
            _sales.SetUoM(item);
            _sales.SetFactor1(item);
            _sales.SetFactor2(item);
            _sales.SetFactor3(item);
            _sales.SetFactor4(item);

            _inventory.SetDefaultWhChange(item);
            _inventory.SetGlAccountBy(item);
            _inventory.SetManageInventoryByWh(item);
            _inventory.SetMaximum(item);
            _inventory.SetMinimum(item);
            _inventory.SetRequired(item);
            _inventory.SetUoM(item);
            _inventory.SetValuationMethod(item);

            _planning.SetLeadTime(item);
            _planning.SetMinimumOrderQty(item);
            _planning.SetOrderInterval(item);
            _planning.SetOrderMultiple(item);
            _planning.SetPlanningMethod(item);
            _planning.SetProcurementMethod(item);

            // Properties and user-defined fields are applied after all the standard item fields
            // have been set.
            _properties.SetProperties(item);

            _udf.SetUdfs(item);
        }
    }
}
