/*
 * Copies inventory settings from an ItemManagerSettingsInventory onto an SAPbobsCOM Items object,
 * with one method per item property. Each method changes the item only when its setting asks for a
 * change, and leaves the property as it was otherwise. The three integer settings use -999 to mean
 * "no change", while the others are gated by a paired boolean flag. The methods share no state
 * besides the settings object, can be called in any order, and none of them saves the item.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterInventory
    {
        private readonly ItemManagerSettingsInventory _inventory;

        public ItemOptionSetterInventory(ItemManagerSettingsInventory inventory)
        {
            _inventory = inventory;
        }

        internal void SetGlAccountBy(Items item)
        {
            // Any value other than -999 is cast straight to BoGLMethods. An enum cast does not
            // check the value, so it must be a valid member number; the same holds for the next
            // two methods.
            if (_inventory.SetGlAccountBy != -999)
            {
                item.GLMethod = (BoGLMethods) _inventory.SetGlAccountBy;
            }
        }

        internal void SetValuationMethod(Items item)
        {
            if (_inventory.ValuationMethod != -999)
            {
                item.CostAccountingMethod = (BoInventorySystem)_inventory.ValuationMethod;
            }
        }

        internal void SetManageInventoryByWh(Items item)
        {
            if (_inventory.ManageInventoryByWh != -999)
            {
                item.ManageStockByWarehouse = (BoYesNoEnum) _inventory.ManageInventoryByWh;
            }
        }

        internal void SetDefaultWhChange(Items item)
        {
            // DefaultWh is copied only when DefaultWhChange is true, so a warehouse value is
            // ignored, even an empty one, while the flag is false.
            if (_inventory.DefaultWhChange)
            {
                item.DefaultWarehouse = _inventory.DefaultWh;
            }
        }

        internal void SetUoM(Items item)
        {
            if (_inventory.UoMChange)
            {
                item.InventoryUOM = _inventory.UoM;
            }
        }

        internal void SetRequired(Items item)
        {
            if (_inventory.RequiredChange)
            {
                item.DesiredInventory = _inventory.Required;
            }
        }

        internal void SetMaximum(Items item)
        {
            if (_inventory.MaximumChange)
            {
                item.MaxInventory = _inventory.Maximum;
            }
        }

        internal void SetMinimum(Items item)
        {
            if (_inventory.MinimumChange)
            {
                item.MinInventory = _inventory.Minimum;
            }
        }
    }
}
