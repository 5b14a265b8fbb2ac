/*
 * Loads the single setup record, whose code is SetupCode, into a process-wide cache on first use
 * and writes changes back while keeping that cache current. GetFromDatabase passes AddDefaultSetup
 * to the record loader as a callback; that callback's body adds a row with this code and a fixed
 * name. IsServerComponentEnabled reports whether the schedule server can be reached and already
 * has a schedule under the stored configuration id.
 */
using System;
using ExchangeRates.Model;
using SBO.DI;
using SBO.UI;
using Shared.Control;

namespace ExchangeRates.Control
{
    public static class ConfigController
    {
        public const string SetupCode = "Setup";

        #region Get/Set setup values

        /// <summary>
        /// Starts null, is filled by the first GetConfiguration call, and is replaced only by
        /// UpdateConfiguration.
        /// </summary>
        private static Config _cachedConfig;

        public static Config GetConfiguration()
        {
            // The database is read only while the cache is null, so every later call returns the
            // same object.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static Config GetFromDatabase()
        {
            Action<B1UserTable> action = AddDefaultSetup;
            return B1UserTable.ObjectGenerator<Config>.GetRecord(SetupCode, action);
        }

        public static void UpdateConfiguration(Config config)
        {
            B1UserTable.UpdateRecord(config);
            // The cache is assigned only after UpdateRecord returns, so if that call throws, the
            // cache keeps the previous config.
            _cachedConfig = config;
        }

        private static void AddDefaultSetup(B1UserTable ut)
        {
            ut.Code = SetupCode;
            ut.Name = "Setup Exchange Rates";
            ut.Add();

            GC.Collect();
        }

        #endregion

        #region public methods

        public static bool IsServerComponentEnabled()
        {
            try
            {
                // All three checks must pass before GetSchedule runs. A failed check or any
                // exception gives false.
                if (ScheduleController.CanConnect() && ScheduleController.DoesVelreVikExist() &&
                    ScheduleController.HasProvidedCredentialsForDatabase())
                    return ScheduleController.GetSchedule(GetConfiguration().ScheduleConfigurationId) != null;
                
            }
            catch
            { }
            return false;
        }
        #endregion
    }
}
