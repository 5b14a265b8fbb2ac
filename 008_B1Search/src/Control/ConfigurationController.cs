/*
 * Loads the add-on's configuration from the single record keyed "Setup" in the BOY_63_CONFIG user
 * table. When that record is missing it is created with a search result limit of 100. The result
 * is cached in a static field, so later GetConfiguration calls skip the database.
 * UpdateConfiguration writes the limit back. Only when the update succeeds does it replace the
 * cache and re-run Addon.SetupEventFilter; on failure a status-bar error is shown and the cache is
 * left as it was.
 */
using System;

using B1Search.Model;
using B1Search.LRF;
using SBO.UI;
using SBO.DI;
using SBO.QuariFen;

namespace B1Search.Control
{
    internal static class ConfigurationController
    {
        const String DefaultCode = "Setup";
        static Config _cachedConfig;

        public static Config GetConfiguration()
        {
            // After the first load, only UpdateConfiguration replaces the cached value.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        static void CreateDefaultConfiguration(B1UserTable ut)
        {
            ut.Code = DefaultCode;
            ut.Name = "B1 Search Config";
            ut["U_BOY_63_SRL"].ValueAsInteger = 100;
            ut.Add();
            GC.Collect();
        }

        private static Config GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_63_CONFIG");
            try
            {
                // A missing record is created and then read again; if it still cannot be read, an
                // exception is thrown instead of returning a config.
                if (!ut.GetByKey(DefaultCode))
                {
                    CreateDefaultConfiguration(ut);
                    //Reload default config
                    if (!ut.GetByKey(DefaultCode))
                        throw new Exception("Error reading B1 Search config. Make sure a record with Code='Setup' is present");
                }
                return new Config(
                    ut["U_BOY_63_SRL"].ValueAsInteger);
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void UpdateConfiguration(Config config)
        {
            var ut = new B1UserTable("BOY_63_CONFIG");
            if (ut.GetByKey(DefaultCode))
            {
                ut["U_BOY_63_SRL"].ValueAsInteger = config.SearchResultLimit;
            }
            if (ut.Update())
            {
                _cachedConfig = config;
                Addon.SetupEventFilter();
            }
            else
                Notification.StatusbarError(String.Format(Translation.ErrorDuringUpdateOfConfiguration, "BOY_63_CONFIG"));
        }
    }
}
