/*
 * Loads the single configuration record, found by a fixed code, and keeps it in a static cache.
 * GetConfiguration fills the cache on first use. RefreshCache and UpdateConfiguration reload it
 * from the table, so later readers see saved changes. If the table is empty, a record with default
 * values is added first through a callback.
 */
using System;
using B1TimeTask.Model;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class ConfigurationController
    {
        const string DefaultCode = "SETUP";

        /// <summary>
        /// Null until the first GetConfiguration or RefreshCache call, and shared by all callers
        /// after that.
        /// </summary>
        private static Configuration _cachedConfiguration;

        public static Configuration GetConfiguration()
        {
            // The database is read only while the cache is null; after that the same instance is
            // returned.
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        /// <summary>
        /// Get configuration straight from the database.
        /// </summary>
        static Configuration GetFromDatabase()
        {
            // this action is used if there is no records in the database - we need at least one record in the table
            // set the default values here
            Action<B1UserTable> defaultAction = ut => B1UserTable.AddRecordIfItDoesNotExist(new Configuration(
                DefaultCode,
                DefaultCode,
                "13",
                false,
                false,
                TransportRegistration.No,
                string.Empty,
                TransportTimeRegistration.No,
                string.Empty,
                BillingFormatType.Undefined,
                string.Empty,
                "O",
                "ONRFB",
                "O",
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                false
                ));

            // DefaultCode is both the key looked up and the code of the default record, so a newly
            // added default is what this lookup finds.
            return B1UserTable.ObjectGenerator<Configuration>.GetRecord(DefaultCode, defaultAction);
        }

        public static void UpdateConfiguration(Configuration configuration)
        {
            B1UserTable.UpdateRecord(configuration);
            // Reloads after the write, so the cache holds what the table returns rather than the
            // object passed in.
            RefreshCache();
        }
    }
}
