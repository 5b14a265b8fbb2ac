namespace MasterDataManager.Model
{
    /// <summary>
    /// Model for header settings
    /// </summary>
    public class BusinessPartnerManagerSettingsHeader
    {
        /// <summary>
        /// Model for header settings
        /// </summary>
        /// <param name="currency">String for the field: currency (<see cref="Module.IgnoreValueString"/> if ignored)</param>
        /// <param name="customerGroup">Integer for the field: customer group code (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="supplierGroup">Integer for the field: supplier group code (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="type">Integer for the field: type (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        public BusinessPartnerManagerSettingsHeader(string currency, int customerGroup, int supplierGroup, int type)
        {
            Currency = currency;
            CustomerGroup = customerGroup;
            SupplierGroup = supplierGroup;
            Type = type;
        }

        /// <summary>
        /// String for the field: currency (<see cref="Module.IgnoreValueString"/> if ignored)
        /// </summary>
        public string Currency { get; private set; }
        /// <summary>
        /// Integer for the field: customer group code (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int CustomerGroup { get; private set; }
        /// <summary>
        /// Integer for the field: supplier group code (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int SupplierGroup { get; private set; }
        /// <summary>
        /// Integer for the field: type (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int Type { get; private set; }
    }
}
