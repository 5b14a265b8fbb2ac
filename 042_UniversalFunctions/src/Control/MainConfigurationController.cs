using System;
using SBO.DataAccess;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Reads the add-on's main configuration (@BOY_B1UP_CONFIG, kept by the Config module).
    /// </summary>
    public class MainConfigurationController
    {
        /// <summary>
        /// Any failure reading the config table, such as the table not existing, is logged and
        /// treated as not activated.
        /// </summary>
        public static bool IsAdvancedDevelopmentActivated()
        {
            try
            {
                // Only an exact "Y" counts as activated; null, empty or any other value gives
                // false.
                return DataLayer.GetValueAsString("SELECT U_BOY_ADVDEV FROM [@BOY_B1UP_CONFIG]") == "Y";
            }
            catch (Exception)
            {
                SBO.Logging.Log.WriteDefaultLogEntry("Could not find B1UP Main configuration");
                return false;
            }
        }
    }
}
