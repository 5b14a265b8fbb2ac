/*
 * Copies the item header choices held in an ItemManagerSettingsHeader onto a DI API Items object,
 * one field per method. Each setter leaves the item unchanged when the stored value is the -999
 * sentinel. The setters share only the read-only settings passed to the constructor, so they may
 * be called in any order and any subset before the item is saved.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    /// <summary>
    /// Applies the header item settings; -999 means "leave unchanged".
    /// </summary>
    public class ItemOptionSetterHeader
    {
        private readonly ItemManagerSettingsHeader _header;

        public ItemOptionSetterHeader(ItemManagerSettingsHeader header)
        {
            _header = header;
        }

        internal void SetInventoryItem(Items item)
        {
            // The stored int is cast straight to BoYesNoEnum, so any value other than -999 must be
            // a valid member of that enum; the three setters below follow the same rule.
            if (_header.InventoryItem != -999)
            {
                item.InventoryItem = (BoYesNoEnum) _header.InventoryItem;
            }
        }

        internal void SetSalesItem(Items item)
        {
            if (_header.SalesItem != -999)
            {
                item.SalesItem = (BoYesNoEnum) _header.SalesItem;
            }
        }

        internal void SetPurchaseItem(Items item)
        {
            if (_header.PurchaseItem != -999)
            {
                item.PurchaseItem = (BoYesNoEnum) _header.PurchaseItem;
            }
        }

        internal void SetFixedAsset(Items item)
        {
            if (_header.FixedAsset != -999)
            {
                item.AssetItem = (BoYesNoEnum) _header.FixedAsset;
            }
        }

        internal void SetItemType(Items item)
        {
            if (_header.ItemType != -999)
            {
                // Here the value is cast to ItemTypeEnum instead, so it must be one of that enum's
                // members.
                item.ItemType = (ItemTypeEnum) _header.ItemType;
            }
        }

        internal void SetItemGroup(Items item)
        {
            if (_header.ItemGroup != -999)
            {
                // Unlike the other setters, the group code is passed on as a plain number with no
                // enum cast.
                item.ItemsGroupCode = _header.ItemGroup;
            }
        }
    }
}
