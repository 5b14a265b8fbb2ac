using System.Collections.Generic;

namespace MasterDataManager.Model
{
    /// <summary>
    /// Master data manager settings for the properties (property number to BoYesNoEnum value, or
    /// -999 for "leave unchanged")
    /// </summary>
    public class ManagerSettingsProperties
    {
        public ManagerSettingsProperties(Dictionary<int, int> properties)
        {
            Properties = properties;
        }

        public Dictionary<int, int> Properties { get; private set; }
    }
}
