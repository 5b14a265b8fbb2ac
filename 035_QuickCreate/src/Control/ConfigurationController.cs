namespace QuickCreate.Control
{
    using System;
    using Model;
    using SBO.DI;
    using SBO.UI;

    /// <summary>
    /// Single controller for accessing/using the configuration
    /// </summary>
    public static class ConfigurationController
    {
        /// <summary>
        /// Key to the main configuration
        /// </summary>
        private const string SetupCode = "SETUP";

        /// <summary>
        /// The cached configuration
        /// </summary>
        private static Configuration _cachedConfiguration;

        /// <summary>
        /// Determines whether or not the Configuration is cached
        /// </summary>
        public static bool IsCached => !(_cachedConfiguration == null);

        /// <summary>
        /// Called from outside (e.g. Form access). Will retrieve from cache, or database.
        /// </summary>
        /// <returns></returns>
        public static Configuration GetConfiguration() => _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());

        /// <summary>
        /// Loads the configuration from database and writes it into the cache.
        /// </summary>
        private static void RefreshCache()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        /// <summary>
        /// Retrieves the configuration from the database
        /// </summary>
        /// <returns></returns>
        private static Configuration GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_23_QCCFG");
            // If the SETUP row is missing, it is created with default values and read again. The
            // exception is thrown only if it still cannot be read.
            if (!ut.GetByKey(SetupCode))
            {
                CreateDefaultConfiguration(ut);
                if (!ut.GetByKey(SetupCode))
                {
                    throw new Exception("Error reading Quick Create configuration. Make sure a record with Code = SETUP is present'");
                }
            }

            // The stored flags are read as booleans, while UpdateConfiguration writes them as "Y"
            // or "N".
            var configuration = new Configuration(
                new ConfigurationBp(ut["U_BOY_UCCBP"].ValueAsBool, ut["U_BOY_BP_UBTANDST"].ValueAsBool),
                new ConfigurationItem(ut["U_BOY_UCCITM"].ValueAsBool));
            GC.Collect();
            return configuration;
        }

        /// <summary>
        /// Updates the value in the database
        /// </summary>
        /// <param name="configuration">The configuration for pre-/reloading data</param>
        public static void UpdateConfiguration(Configuration configuration)
        {
            var ut = new B1UserTable("BOY_23_QCCFG");
            // Updating needs the SETUP row to exist already. This method never creates it, and if
            // it is missing the user only gets a message.
            if (ut.GetByKey(SetupCode))
            {
                ut["U_BOY_UCCITM"].ValueAsString = configuration.QuickCreateItem.Use ? "Y" : "N";
                ut["U_BOY_UCCBP"].ValueAsString = configuration.QuickCreateBp.Use ? "Y" : "N";
                ut["U_BOY_BP_UBTANDST"].ValueAsString = configuration.QuickCreateBp.CreateBothBillToAndShipToAddress ? "Y" : "N";
                if (ut.Update())
                {
                    // The cache is reloaded only after a successful update, so a failed update
                    // leaves the old configuration cached.
                    RefreshCache();
                }
                else
                {
                    Notification.MessageBox($"Could not update Quick Create configuration ({GetLastError.ErrorNumberAndDescription})");
                }
            }
            else
            {
                Notification.MessageBox("Could not find configuration record of Quick Create. Please restart the add-on");
            }
        }

        /// <summary>
        /// Creates the default configuration
        /// </summary>
        /// <param name="ut"></param>
        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            // Only the key and name are set, so the new row's field values are whatever the table
            // gives an empty record.
            ut.Code = SetupCode;
            ut.Name = SetupCode;
            ut.Add();
            GC.Collect();
        }
    }
}
