/*
 * Copies general item settings onto an item object, one property per method, so a caller can apply
 * just the ones it needs before saving the item. Each numeric setting is copied only when it
 * differs from -999, which the code treats as leave unchanged. The active state is applied only
 * for Active or Inactive; any other value leaves the item untouched.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterGeneral
    {
        private readonly ItemManagerSettingsGeneral _general;

        public ItemOptionSetterGeneral(ItemManagerSettingsGeneral general)
        {
            _general = general;
        }

        internal void SetPhantomItem(Items item)
        {
            if (_general.PhantomItem != -999)
            {
                // The int is cast straight to the yes/no enum, so the setting must hold that
                // enum's numeric value.
                item.IsPhantom = (BoYesNoEnum) _general.PhantomItem;
            }
        }

        internal void SetIssueMethod(Items item)
        {
            if (_general.IssueMethod != -999)
            {
                item.IssueMethod = (BoIssueMethod) _general.IssueMethod;
            }
        }

        internal void SetManufacturer(Items item)
        {
            if (_general.Manufacturer != -999)
            {
                item.Manufacturer = _general.Manufacturer;
            }
        }

        internal void SetShippingType(Items item)
        {
            if (_general.ShippingType != -999)
            {
                item.ShipType = _general.ShippingType;
            }
        }

        /// <summary>
        /// Valid and Frozen are always set as an opposite pair, so this method never leaves an item
        /// both valid and frozen.
        /// </summary>
        internal void SetActiveInactive(Items item)
        {
            switch (_general.ActiveInactive)
            {
                case ActiveInactive.Active:
                    item.Valid = BoYesNoEnum.tYES;
                    item.Frozen = BoYesNoEnum.tNO;
                    break;
                case ActiveInactive.Inactive:
                    item.Frozen = BoYesNoEnum.tYES;
                    item.Valid = BoYesNoEnum.tNO;
                    break;
            }
        }
    }
}
