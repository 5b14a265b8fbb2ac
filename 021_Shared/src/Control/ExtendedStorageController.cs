/*
 * Keeps every key/value row of the ExtendedStorage table in the VELREVIK database in a static list
 * that is filled on first use. Reads go through GetExtendedStorageAsList, which loads the whole
 * table once. Insert, update and delete each run a command with parameters and then clear the
 * list, so the next read reloads everything. Connection details are rebuilt from
 * DatabaseInformationController for every operation, and IsReadyForConnection sends the user to
 * the settings form when those details are unusable.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VELREVIK.Control;
using VELREVIK.Model;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI;
using Shared.LRF;
using Shared.Model;
using DatabaseInformation = VELREVIK.Model.DatabaseInformation;

namespace Shared.Control
{
    /// <summary>
    /// Used as storage for storing more than hundred values
    /// This is helpfull in scenarios where a developer
    /// needs a lot of extra storage not provided by the default
    /// storage 
    /// </summary>
    public static class ExtendedStorageController
    {
        #region Properties

        /// <summary>
        /// A list of all extended storages
        /// </summary>
        static List<ExtendedStorage> _extendedStorages;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets a extended storage by key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static ExtendedStorage GetExtendedStorageByKey(string key)
        {
            // The match runs in memory on the cached list and is case-sensitive. It returns null
            // when no row has the key and the first row when several do.
            return GetExtendedStorageAsList().FirstOrDefault(x => x.Key == key);
        }

        /// <summary>
        /// Gets all extended storages
        /// </summary>
        /// <returns></returns>
        public static List<ExtendedStorage> GetExtendedStorageAsList()
        {
            // Null means not loaded yet. An empty list from an unreachable server is cached as
            // well, so the table is not read again until ClearCache runs.
            return _extendedStorages ?? (_extendedStorages = GetExtendedStorageFromDatabase());
        }

        /// <summary>
        /// Clears the local cache
        /// </summary>
        public static void ClearCache()
        {
            _extendedStorages = null;
        }

        /// <summary>
        /// Save the value to the storage and get an generated Guid back
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SaveExtendedStorageValue(string value)
        {
            // The key is made here, so the caller gets it without reading the row back.
            var generatedKey = System.Guid.NewGuid().ToString();

            var sb = new StringBuilder();
            sb.AppendFormat(@"USE [{0}]", "VELREVIK");
            sb.AppendFormat(@"INSERT INTO [dbo].[{0}](", "ExtendedStorage");
            sb.AppendFormat(@"[{0}], ", "Key");
            sb.AppendFormat(@"[{0}])", "Value");
            sb.AppendFormat(@"VALUES(");
            sb.AppendFormat(@"@KeyGuid,");
            sb.AppendFormat(@"@Value)");

            var cmd = new SqlCommand(sb.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));

            // Both values are sent as NVarChar parameters rather than placed in the SQL text.
            cmd.Parameters.Add("@KeyGuid", SqlDbType.NVarChar).Value = generatedKey;
            cmd.Parameters.Add("@Value", SqlDbType.NVarChar).Value = value;

            DatabaseController.ExecuteSqlCommand(cmd);

            // Dropping the cache makes the new row appear on the next read.
            ClearCache();
            return generatedKey;
        }

        /// <summary>
        /// Update a stored value
        /// </summary>
        /// <param name="extendedStorage"></param>
        public static void UpdateExtendedStorageValue(ExtendedStorage extendedStorage)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(@"USE [{0}]", "VELREVIK");
            sb.AppendFormat(@"UPDATE [dbo].[{0}] SET", "ExtendedStorage");
            sb.AppendFormat(@" [{0}] = @Value ", "Value");
            // Rows are matched on Key; an unknown key makes the statement affect no rows.
            sb.AppendFormat(@" WHERE [{0}] = @Id", "Key");

            var cmd = new SqlCommand(sb.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            cmd.Parameters.Add("@Id", SqlDbType.NVarChar).Value = extendedStorage.Key;
            cmd.Parameters.Add("@Value", SqlDbType.NVarChar).Value = extendedStorage.Value;

            DatabaseController.ExecuteSqlCommand(cmd);

            ClearCache();
        }

        /// <summary>
        /// Deletes a stored value
        /// </summary>
        /// <param name="key"></param>
        public static void DeleteExtendedStorageValue(string key)
        {
            var cmd = new SqlCommand(string.Format(@"USE [{0}]DELETE FROM [dbo].[{1}] WHERE [{2}] = @Key", "VELREVIK", "ExtendedStorage", "Key"), DatabaseController.ConnectToDatabase(GetConnection(), true));
            // A parameter whose Value is null counts as not supplied, so a null key is sent as an
            // empty string and only removes rows whose key is empty.
            cmd.Parameters.Add("@Key", SqlDbType.NVarChar).Value = (object)key ?? string.Empty;
            DatabaseController.ExecuteSqlCommand(cmd);

            ClearCache();

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets all extended storages from the database
        /// </summary>
        /// <returns></returns>
        private static List<ExtendedStorage> GetExtendedStorageFromDatabase()
        {
            // An unreachable server gives an empty list instead of an exception.
            if (!DatabaseController.CanConnectToDatabase(GetConnection(), true))
            {
                return new List<ExtendedStorage>();
            }
            SqlConnection conn = null;
            try
            {
                var sb = new StringBuilder();
                sb.AppendFormat(@"USE [{0}]", "VELREVIK");
                sb.AppendFormat(@"SELECT [{0}], ", "Key");
                sb.AppendFormat(@"{0} ", "Value");
                sb.AppendFormat(@"FROM [dbo].[{0}]", "ExtendedStorage");

                conn = DatabaseController.ConnectToDatabase(GetConnection(), true);

                var returnStorages = new List<ExtendedStorage>();

                conn.Open();
                var cmd = new SqlCommand(sb.ToString(), conn);

                // A NULL in either column becomes an empty string through DBNull.ToString.
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var key = reader["Key"].ToString();
                    var value = reader["Value"].ToString();

                    returnStorages.Add(new ExtendedStorage(key, value));
                }

                return returnStorages;
            }
            finally
            {
                // Closing in finally releases the connection even when reading throws; the State
                // check skips a connection that never opened.
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Used to check if we it is possible to connect to the database.
        /// </summary>
        /// <returns></returns>
        public static bool IsReadyForConnection()
        {
            // Unusable credentials show a message, open the settings form and return false.
            if (!CanConnect())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation);
                DatabaseInformationInternalForm.OpenForm();
                return false;
            }
            // Exceptions from creating the connection are not caught here.
            var conn = DatabaseController.ConnectToDatabase(GetConnection(), true);
            conn.Close();
            return true;
        }

        /// <summary>
        /// Gets the connection to the server
        /// </summary>
        /// <returns></returns>
        private static DatabaseInformation GetConnection()
        {
            // A new object is built on each call, so changed settings apply to the next operation
            // without clearing anything.
            var connectionInformation = DatabaseInformationController.GetDatabaseInformation();
            var connection = new DatabaseInformation(connectionInformation.DatabaseUsername,
                connectionInformation.DatabasePassword, connectionInformation.Server,
                connectionInformation.UseIntegratedSecurity, 30);
            return connection;
        }

        private static bool CanConnect()
        {
            // Any exception while reading the settings or testing them counts as unable to
            // connect.
            try
            {
                var dbInfo = DatabaseInformationController.GetDatabaseInformation();
                if (!DatabaseInformationController.CanConnect(dbInfo).CanConnect)
                {
                    return false;
                }


                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
