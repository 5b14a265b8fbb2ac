using KrakIntegration.Model;
using SBO.DI;

namespace KrakIntegration.Control
{
    /// <summary>
    /// Reads and writes the row "Setup" of @BOY_KRAK_CONFIG; the configuration is cached until it
    /// is updated.
    /// </summary>
    public static class ConfigurationController
    {
        public const string SetupCode = "Setup";

        private static Configuration _cachedConfiguration;

        /// <summary>The configuration, or null when the row "Setup" does not exist.</summary>
        public static Configuration GetConfiguration()
        {
            if (_cachedConfiguration == null && new B1UserTable("BOY_KRAK_CONFIG").GetByKey(SetupCode))
            {
                _cachedConfiguration = B1UserTable.ObjectGenerator<Configuration>.GetRecord(SetupCode);
            }

            return _cachedConfiguration;
        }

        public static void UpdateConfiguration(Configuration configuration)
        {
            B1UserTable.UpdateRecord(configuration);
            _cachedConfiguration = configuration;
        }

        public static void CreateDefaultConfig()
        {
            B1UserTable.AddRecordIfItDoesNotExist(new Configuration { Code = SetupCode, Name = SetupCode });
        }
    }
}
