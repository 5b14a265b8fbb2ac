namespace Config.Controller
{
    using System;
    using SBO.DataAccess;
    using SBO.Logging;

    public static class MigrationController
    {
        /// <summary>
        /// Copies the database user and password from the config table into the Setup record for
        /// configurations older than 3.8.0.0.
        /// </summary>
        public static void MigrateDatabaseInformationToSboFunctions()
        {
            try
            {
                var configVersion = ConfigurationController.GetConfiguration().GetVersionObject();
                Version migrateAfterThisVersion = new Version(3, 8, 0, 0);
                if (configVersion < migrateAfterThisVersion)
                {
                    // Only fills an empty or null password, so running it again does not overwrite
                    // values already set.
                    DataLayer.ExecuteCommand(@"UPDATE [@BOY_SBO_DBINFO] SET U_BOY_DB_USER = (SELECT TOP 1 T0.U_BOY_DBUSER FROM [@BOY_B1UP_CONFIG] T0), U_BOY_DB_PASS = (SELECT TOP 1 T0.U_BOY_DBPASS FROM [@BOY_B1UP_CONFIG] T0) WHERE (U_BOY_DB_PASS = '' OR U_BOY_DB_PASS IS NULL) AND Code = 'Setup'");
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and swallowed so start-up goes on.
                Log.WriteDefaultLogEntry("Error during migration of DB Username and Password (" + ex + ")");
            }
        }
    }
}
