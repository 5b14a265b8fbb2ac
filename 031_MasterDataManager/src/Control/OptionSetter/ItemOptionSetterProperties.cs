/*
 * Applies configured item property flags to an SAP Business One item, writing each entry of the
 * settings' Properties map into the item's own Properties collection under the same key.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterProperties
    {
        /// <summary>
        /// Sentinel value in the settings map that leaves the item's property untouched; any other
        /// value is cast to BoYesNoEnum as it is.
        /// </summary>
        private const int SettingNoChange = -999;

        private readonly ManagerSettingsProperties _properties;

        public ItemOptionSetterProperties(ManagerSettingsProperties properties)
        {
            _properties = properties;
        }

        #region Public Methods

        public void SetProperties(Items item)
        {
            foreach (var property in _properties.Properties)
            {
                if (property.Value != SettingNoChange)
                {
                    item.Properties[property.Key] = (BoYesNoEnum) property.Value;
                }
            }
        }

        #endregion
    }
}
