/*
 * Keeps the single default configuration record, keyed SETUP, in a static cache that is filled on
 * first read. GetDefaultConfig loads it from the user table and passes a fallback that adds a
 * record with built-in values. UpdateDefaultConfig writes a record and then reloads the cache.
 */
using B1DocumentManager.Model;
using SBO.DI;

namespace B1DocumentManager.Control
{
    public static class DefaultConfigurationController
    {
        private const string DefaultCode = "SETUP";
        private static DefaultConfig _cachedDefaultConfig;

        public static bool IsCached
        {
            get { return _cachedDefaultConfig != null; }
        }

        public static DefaultConfig GetDefaultConfig()
        {
            return _cachedDefaultConfig ?? (_cachedDefaultConfig = GetFromDatabase());
        }

        private static void RefreshCache()
        {
            _cachedDefaultConfig = GetFromDatabase();
        }

        private static DefaultConfig GetFromDatabase()
        {
            return B1UserTable
                .ObjectGenerator<DefaultConfig>
                .GetRecord(DefaultCode, ut =>
                                            B1UserTable.AddRecordIfItDoesNotExist(
                                                new DefaultConfig(DefaultCode, DefaultCode, true, true, true, "-999B",
                                                    "-999I", false, false)));
        }

        public static void UpdateDefaultConfig(DefaultConfig defaultConfig)
        {
            B1UserTable.UpdateRecord(defaultConfig);
            // Reloads after writing so the cache holds the row as stored rather than the object
            // passed in.
            RefreshCache();
        }
    }
}
