/*
 * Applies purchasing settings to an item object, one property per method. Customs group and tax
 * group use sentinel values, -999 and "X", to mean leave unchanged. Every other setting carries
 * its own Change flag, and the value is copied only when that flag is true.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterPurchase
    {
        private readonly ItemManagerSettingsPurchase _purchase;

        public ItemOptionSetterPurchase(ItemManagerSettingsPurchase purchase)
        {
            _purchase = purchase;
        }

        internal void SetCustomsGroup(Items item)
        {
            if (_purchase.CustomsGroup != -999)
            {
                item.CustomsGroupCode = _purchase.CustomsGroup;
            }
        }

        internal void SetTaxGroup(Items item)
        {
            // The string comparison is exact and case-sensitive, so only "X" skips the update; a
            // null or empty tax group is still written to the item.
            if (_purchase.TaxGroup != "X")
            {
                item.PurchaseVATGroup = _purchase.TaxGroup;
            }
        }

        internal void SetPackingUoM(Items item)
        {
            if (_purchase.PackingUoMChange)
            {
                item.PurchasePackagingUnit = _purchase.PackingUoM;
            }
        }

        internal void SetUoM(Items item)
        {
            if (_purchase.UoMChange)
            {
                item.PurchaseUnit = _purchase.UoM;
            }
        }

        internal void SetPreferredVendor(Items item)
        {
            if (_purchase.PreferredVendorChange)
            {
                item.Mainsupplier = _purchase.PreferredVendor;
            }
        }
        /// <summary>
        /// The four factor setters share one pattern, each guarded by its own flag, so a factor of
        /// zero is still written when its flag is set.
        /// </summary>
        internal void SetFactor1(Items item)
        {
            if (_purchase.Factor1Change)
            {
                item.PurchaseFactor1 = _purchase.Factor1;
            }
        }
        internal void SetFactor2(Items item)
        {
            if (_purchase.Factor2Change)
            {
                item.PurchaseFactor2 = _purchase.Factor2;
            }
        }
        internal void SetFactor3(Items item)
        {
            if (_purchase.Factor3Change)
            {
                item.PurchaseFactor3 = _purchase.Factor3;
            }
        }
        internal void SetFactor4(Items item)
        {
            if (_purchase.Factor4Change)
            {
                item.PurchaseFactor4 = _purchase.Factor4;
            }
        }
    }
}
