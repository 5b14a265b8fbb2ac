/*
 * Holds the item default settings, mapped by the B1Table and B1Field attributes to the
 * "@BOY_DEFAULT_CONFIG" table, with each property tied to one field. Setters are internal, so
 * values come from the full constructor or from code in this assembly filling an object made by
 * the empty constructor. ItemController reads these values and skips most of them when they hold
 * -1, 0 or an empty string. GetEmptyObject builds a baseline that uses exactly those skip values
 * wherever ItemController allows one.
 */
using DefaultData.Control;
using SBO;

namespace DefaultData.Model
{
    [B1Table("@BOY_DEFAULT_CONFIG")]
    public class ConfigItem : IB1Object
    {
        /// <summary>
        /// Leaves strings null and numbers 0, so ItemGroup is 0 here, not -1, and ItemController
        /// would select group 0.
        /// </summary>
        public ConfigItem()
        {
            
        }

        public ConfigItem(bool fixedAssetItem, bool inventoryItem, bool salesItem, bool purchaseItem, string type, bool phantomItem,
            string issueMethod, int manufacturer, int shipmentType, string defaultVendor, string purchaseUnit,
            string packagePurchaseUnit, double packagePurchaseQuantity, int customsGroup, string purchaseTax, string salesUnit, 
            string packageSalesUnit, double packageSalesQuantity, string salesTax, string warehouseUnit, bool manageByWarehouse, 
            double requiredStock, double minimumStock, double maximumStock, int itemGroup, bool itemGroupAutoPressPopup)
        {
            ItemGroup = itemGroup;
            ItemGroupAutoPressPopup = itemGroupAutoPressPopup;

            FixedAssetItem = fixedAssetItem;
            InventoryItem = inventoryItem;
            SalesItem = salesItem;
            PurchaseItem = purchaseItem;
            Type = type;
            PhantomItem = phantomItem;
            IssueMethod = issueMethod;
            Manufacturer = manufacturer;
            ShipmentType = shipmentType;
            DefaultVendor = defaultVendor;
            PurchaseUnit = purchaseUnit;
            PackagePurchaseUnit = packagePurchaseUnit;
            PackagePurchaseQuantity = packagePurchaseQuantity;
            CustomsGroup = customsGroup;
            PurchaseTax = purchaseTax;
            SalesUnit = salesUnit;
            PackageSalesUnit = packageSalesUnit;
            PackageSalesQuantity = packageSalesQuantity;
            SalesTax = salesTax;
            WarehouseUnit = warehouseUnit;
            ManageByWarehouse = manageByWarehouse;
            RequiredStock = requiredStock;
            MinimumStock = minimumStock;
            MaximumStock = maximumStock;
        }

        [B1Field("U_BOY_FIX")]
        public bool FixedAssetItem { get; internal set; }

        [B1Field("U_BOY_INV")]
        public bool InventoryItem { get; internal set; }

        [B1Field("U_BOY_SAL")]
        public bool SalesItem { get; internal set; }

        [B1Field("U_BOY_PUR")]
        public bool PurchaseItem { get; internal set; }

        /// <summary>
        /// Only "I" makes ItemController write the four item kind check boxes.
        /// </summary>
        [B1Field("U_BOY_ART")]
        public string Type { get; internal set; }

        [B1Field("U_BOY_PHA")]
        public bool PhantomItem { get; internal set; }

        /// <summary>
        /// Written with the null sentinel, so an empty string is still selected in the combo.
        /// </summary>
        [B1Field("U_BOY_ISM")]
        public string IssueMethod { get; internal set; }

        /// <summary>
        /// -1 means none and is not written, and the same holds for CustomsGroup and ItemGroup.
        /// </summary>
        [B1Field("U_BOY_MAN")]
        public int Manufacturer { get; internal set; }

        /// <summary>
        /// 0 means none and is not written.
        /// </summary>
        [B1Field("U_BOY_SHP")]
        public int ShipmentType { get; internal set; }

        [B1Field("U_BOY_VEN")]
        public string DefaultVendor { get; internal set; }

        [B1Field("U_BOY_PU")]
        public string PurchaseUnit { get; internal set; }

        [B1Field("U_BOY_PPU")]
        public string PackagePurchaseUnit { get; internal set; }

        /// <summary>
        /// Written only when above 1, so the baseline value 0 is never written.
        /// </summary>
        [B1Field("U_BOY_PPQ")]
        public double PackagePurchaseQuantity { get; internal set; }

        [B1Field("U_BOY_CUST")]
        public int CustomsGroup { get; internal set; }

        /// <summary>
        /// Blank means no purchase tax and is skipped.
        /// </summary>
        [B1Field("U_BOY_PTAX")]
        public string PurchaseTax { get; internal set; }

        [B1Field("U_BOY_SU")]
        public string SalesUnit { get; internal set; }

        [B1Field("U_BOY_PSU")]
        public string PackageSalesUnit { get; internal set; }

        /// <summary>
        /// Written only when above 0.
        /// </summary>
        [B1Field("U_BOY_PSQ")]
        public double PackageSalesQuantity { get; internal set; }

        /// <summary>
        /// Blank means no sales tax and is skipped.
        /// </summary>
        [B1Field("U_BOY_STAX")]
        public string SalesTax { get; internal set; }

        [B1Field("U_BOY_WHU")]
        public string WarehouseUnit { get; internal set; }

        /// <summary>
        /// Sets the form check box only on raw versions below 881305, but on every version a true
        /// value stops the stock levels from being written.
        /// </summary>
        [B1Field("U_BOY_MBWH")]
        public bool ManageByWarehouse { get; internal set; }

        /// <summary>
        /// Written only when above 0 and ManageByWarehouse is false, and the same holds for
        /// MinimumStock and MaximumStock.
        /// </summary>
        [B1Field("U_BOY_REQ")]
        public double RequiredStock { get; internal set; }

        [B1Field("U_BOY_MIN")]
        public double MinimumStock { get; internal set; }

        [B1Field("U_BOY_MAX")]
        public double MaximumStock { get; internal set; }

        [B1Field("U_BOY_GROUP")]
        public int ItemGroup { get; internal set; }

        /// <summary>
        /// When true and a group is set, a popup confirmation is queued before the group is
        /// selected.
        /// </summary>
        [B1Field("U_BOY_IGAP")]
        public bool ItemGroupAutoPressPopup { get; internal set; }

        
        /// <summary>
        /// Numbers and strings get the values ItemController skips, while Type "I", IssueMethod "B"
        /// and the booleans are still written. With these defaults the form is set to an inventory,
        /// sales and purchase item, not phantom or fixed asset.
        /// </summary>
        public static ConfigItem GetEmptyObject()
        {
            return new ConfigItem(
                fixedAssetItem: false,
                inventoryItem: true,
                salesItem: true,
                purchaseItem: true,
                type: "I",
                phantomItem: false,
                issueMethod: "B",
                manufacturer: -1,
                shipmentType: 0,
                defaultVendor: string.Empty,
                purchaseUnit: string.Empty,
                packagePurchaseUnit: string.Empty,
                packagePurchaseQuantity: 0,
                customsGroup: -1,
                purchaseTax: string.Empty,
                salesUnit: string.Empty,
                packageSalesUnit: string.Empty,
                packageSalesQuantity: 0,
                salesTax: string.Empty,
                warehouseUnit: string.Empty,
                manageByWarehouse: false,
                requiredStock: 0,
                minimumStock: 0,
                maximumStock: 0,
                itemGroup: -1,
                itemGroupAutoPressPopup: true
                );
        }
    }
}
