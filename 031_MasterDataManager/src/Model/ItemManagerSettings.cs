namespace MasterDataManager.Model
{
    /// <summary>
    /// Item manager settings
    /// </summary>
    public class ItemManagerSettings
    {
        /// <summary>
        /// Item manager settings
        /// </summary>
        /// <param name="header">Header of the item</param>
        /// <param name="general">General settings</param>
        /// <param name="purchase">Purchase data</param>
        /// <param name="sales">Sales data</param>
        /// <param name="inventory">Inventory settings</param>
        /// <param name="planning">Settings for planning</param>
        /// <param name="properties">Item properties</param>
        /// <param name="udfs">Udfs of the item</param>
        /// <param name="useTransActions"> use transaction </param>
        public ItemManagerSettings(ItemManagerSettingsHeader header, ItemManagerSettingsGeneral general, ItemManagerSettingsPurchase purchase, ItemManagerSettingsSales sales, ItemManagerSettingsInventory inventory, ItemManagerSettingsPlanning planning, ManagerSettingsProperties properties, ManagerSettingsUdf udfs, bool useTransActions)
        {
            // UseTransActions chooses between running the changes in transactions and the fallback
            // path.
            UseTransActions = useTransActions;
            Udfs = udfs;
            Purchase = purchase;
            General = general;
            Header = header;
            Sales = sales;
            Inventory = inventory;
            Planning = planning;
            Properties = properties;
        }

        /// <summary>
        /// Purchase data of the item
        /// </summary>
        public ItemManagerSettingsPurchase Purchase { get; private set; }
        /// <summary>
        /// Sales data of the item
        /// </summary>
        public ItemManagerSettingsSales Sales { get; private set; }
        /// <summary>
        /// General data of the item
        /// </summary>
        public ItemManagerSettingsGeneral General { get; private set; }
        /// <summary>
        /// Header data of the item
        /// </summary>
        public ItemManagerSettingsHeader Header { get; private set; }
        /// <summary>
        /// Inventory data of the item
        /// </summary>
        public ItemManagerSettingsInventory Inventory { get; private set; }
        /// <summary>
        /// Planning data of the item
        /// </summary>
        public ItemManagerSettingsPlanning Planning { get; private set; }
        /// <summary>
        /// Udfs of the item
        /// </summary>
        public ManagerSettingsUdf Udfs { get; private set; }
        /// <summary>
        /// Item properties of the item
        /// </summary>
        public ManagerSettingsProperties Properties { get; private set; }
        /// <summary>
        /// Use Transactions (true) or fallback (false)
        /// </summary>
        public bool UseTransActions { get; private set; }
    }
}
