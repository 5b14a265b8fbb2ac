/*
 * Sets business partner property flags from the settings and skips any entry whose value is -999.
 * Other values are cast to BoYesNoEnum and written at the entry's key.
 */
using System.Linq;
using MasterDataManager.Model;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetterProperties
    {
        private readonly ManagerSettingsProperties _properties;

        public BpOptionSetterProperties(ManagerSettingsProperties properties)
        {
            _properties = properties;
        }

        public void SetProperties(SAPbobsCOM.BusinessPartners bp)
        {
            foreach (var property in _properties.Properties.Where(property => property.Value != -999))
            {
                bp.Properties[property.Key] = (SAPbobsCOM.BoYesNoEnum) property.Value;
            }
        }
    }
}
