/*
 * Writes sales-side values from ItemManagerSettingsSales onto an Items object, one field per
 * method. Each method changes its field only when the matching Change flag is set. The tax group
 * is the exception: there, the value "X" means leave the field alone. The methods only set
 * properties; saving the item is left to the caller.
 */
using SAPbobsCOM;
using MasterDataManager.Model;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterSales
    {
        private readonly ItemManagerSettingsSales _sales;

        public ItemOptionSetterSales(ItemManagerSettingsSales sales)
        {
            _sales = sales;
        }

        internal void SetUoM(Items item)
        {
            if (_sales.UoMChange)
            {
                item.SalesUnit = _sales.UoM;
            }
        }

        internal void SetPackingUoM(Items item)
        {
            if (_sales.PackingUoMChange)
            {
                item.SalesPackagingUnit = _sales.PackingUoM;
            }
        }

        internal void SetTaxGroup(Items item)
        {
            // Any other value, including an empty string, is written to SalesVATGroup.
            if (_sales.TaxGroup != "X")
            {
                item.SalesVATGroup = _sales.TaxGroup;
            }
        }

        internal void SetFactor1(Items item)
        {
            if (_sales.Factor1Change)
            {
                item.SalesFactor1 = _sales.Factor1;
            }
        }

        internal void SetFactor2(Items item)
        {
            if (_sales.Factor2Change)
            {
                item.SalesFactor2 = _sales.Factor2;
            }
        }

        internal void SetFactor3(Items item)
        {
            if (_sales.Factor3Change)
            {
                item.SalesFactor3 = _sales.Factor3;
            }
        }

        internal void SetFactor4(Items item)
        {
            if (_sales.Factor4Change)
            {
                item.SalesFactor4 = _sales.Factor4;
            }
        }
    }
}
