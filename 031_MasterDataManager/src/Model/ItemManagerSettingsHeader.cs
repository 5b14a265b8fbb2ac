/*
 * Holds six integer item header settings, set once by the constructor and read-only from outside
 * through private setters.
 */
namespace MasterDataManager.Model
{
    public class ItemManagerSettingsHeader
    {
        /// <summary>
        /// Each argument goes straight into the property of the same name; no value is checked or
        /// range-limited, so any integer the caller passes is kept.
        /// </summary>
        public ItemManagerSettingsHeader(int inventoryItem, int salesItem, int purchaseItem, int fixedAsset, int itemType, int itemGroup)
        {
            InventoryItem = inventoryItem;
            SalesItem = salesItem;
            PurchaseItem = purchaseItem;
            FixedAsset = fixedAsset;
            ItemType = itemType;
            ItemGroup = itemGroup;
        }

        #region Properties

        public int InventoryItem { get; private set; }
        public int SalesItem { get; private set; }
        public int PurchaseItem { get; private set; }
        public int FixedAsset { get; private set; }
        public int ItemType { get; private set; }
        public int ItemGroup { get; private set; }

        #endregion
    }
}
