/*
 * Reads and writes rows of the plugin table, each call building a fresh connection from the
 * company's stored database information through GetConnection. GetAllPlugins loads every plugin's
 * metadata but not the package bytes, which GetBinaryFromPluginIdentifier fetches alone by
 * identifier. SavePlugin calls RemovePlugin first and then inserts, so an identifier keeps a
 * single row. Each of these commands runs on its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Config.Model;
using SBO.QuariFen.Control;
using VELREVIK.Control;
using Fields = VELREVIK.Control.DatabaseController.Tables.PluginTable.Fields;

namespace Config.Controller.Plugin
{
    /// <summary>
    /// Reads and writes the plugin registry (binaries and metadata) in the table Plugins of the
    /// separate SQL database VELREVIK, reached with the credentials stored for the company. The flag
    /// columns are nvarchar(1) holding 'Y' or 'N' (013 gives Is64BitPlugin the default 'N').
    /// </summary>
    public static class VelreVikDatabaseController
    {
        /// <summary>
        /// The company's stored SQL server and credentials as a connection description for VELREVIK.
        /// </summary>
        public static VELREVIK.Model.DatabaseInformation GetConnection()
        {
            var connection = DatabaseInformationController.GetDatabaseInformation();
            return new VELREVIK.Model.DatabaseInformation(connection.DatabaseUsername, connection.DatabasePassword, connection.Server, connection.UseIntegratedSecurity, 30);
        }

        public static List<DatabasePlugin> GetAllPlugins()
        {
            var plugins = new List<DatabasePlugin>();
            // The reader below reads columns by position, so this SELECT list must stay in the
            // order of the DatabasePlugin constructor arguments: index 0 is the identifier, 5 and
            // 6 the two versions, 9 to 11 the three flags. The binary column is left out here.
            var command = new SqlCommand(string.Format("SELECT [{0}], [{1}], [{2}], [{3}], [{4}], [{5}], [{6}], [{7}], [{8}], [{9}], [{10}], [{11}] FROM [{12}]",
                Fields.Identifier, Fields.Name, Fields.Description, Fields.MoreInformation, Fields.Dlls, Fields.Version,
                Fields.ParentMinVersion, Fields.PartnerName, Fields.PartnerEmail, Fields.IsElderixPlugin, Fields.RequireLicense,
                Fields.Is64BitPlugin, DatabaseController.Tables.PluginTable.Uid), DatabaseController.ConnectToDatabase(GetConnection()));
            try
            {
                // The finally block closes the connection even when a row fails to parse, and the
                // using block disposes the reader before that close.
                command.Connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL column reads as an empty string through Convert.ToString, so a
                        // NULL flag becomes false. An empty or malformed version in column 5 or 6
                        // makes new Version throw, and that ends the whole load. A flag is true
                        // only for exactly "Y", so "y" or "N" both give false.
                        plugins.Add(new DatabasePlugin(Convert.ToString(reader[0]), Convert.ToString(reader[1]), Convert.ToString(reader[2]),
                            Convert.ToString(reader[3]), Convert.ToString(reader[4]), new Version(Convert.ToString(reader[5])),
                            new Version(Convert.ToString(reader[6])), Convert.ToString(reader[7]), Convert.ToString(reader[8]),
                            Convert.ToString(reader[9]) == "Y", Convert.ToString(reader[10]) == "Y", Convert.ToString(reader[11]) == "Y"));
                    }
                }
            }
            finally
            {
                command.Connection.Close();
            }

            return plugins;
        }

        public static byte[] GetBinaryFromPluginIdentifier(string identifier)
        {
            var command = new SqlCommand(string.Format("SELECT [{0}] FROM [{1}] WHERE [{2}] = @identifier", Fields.Binary,
                DatabaseController.Tables.PluginTable.Uid, Fields.Identifier), DatabaseController.ConnectToDatabase(GetConnection()));
            command.Parameters.AddWithValue("@identifier", identifier);
            // The single scalar of the query is cast straight to byte[].
            return (byte[])DatabaseController.ExecuteSqlScalar(command);
        }

        public static void RemovePlugin(string identifier)
        {
            var command = new SqlCommand(string.Format("DELETE FROM [{0}] WHERE [{1}] = @identifier",
                DatabaseController.Tables.PluginTable.Uid, Fields.Identifier), DatabaseController.ConnectToDatabase(GetConnection()));
            command.Parameters.AddWithValue("@identifier", identifier);
            DatabaseController.ExecuteSqlCommand(command);
        }

        /// <summary>
        /// Stores a plugin package; a plugin already registered under the same identifier is
        /// replaced.
        /// </summary>
        public static void SavePlugin(PluginRegistrationXml registration, byte[] binary)
        {
            // Deleting first keeps the identifier unique without a check for an existing row.
            // Deleting an identifier that is not stored affects no rows.
            RemovePlugin(registration.PluginIdentifier);

            // The column list and the VALUES list pair by position. A column added to one needs
            // its parameter at the same place in the other.
            var command = new SqlCommand(string.Format("INSERT INTO [{0}] ([{1}], [{2}], [{3}], [{4}], [{5}], [{6}], [{7}], [{8}], [{9}], [{10}], [{11}], [{12}], [{13}]) " +
                "VALUES (@identifier, @name, @binary, @version, @dlls, @description, @moreInformation, @requireLicense, @partnerName, @partnerEmail, @parentMinVersion, @isElderixPlugin, @is64BitPlugin)",
                DatabaseController.Tables.PluginTable.Uid, Fields.Identifier, Fields.Name, Fields.Binary, Fields.Version, Fields.Dlls,
                Fields.Description, Fields.MoreInformation, Fields.RequireLicense, Fields.PartnerName, Fields.PartnerEmail,
                Fields.ParentMinVersion, Fields.IsElderixPlugin, Fields.Is64BitPlugin), DatabaseController.ConnectToDatabase(GetConnection()));
            command.Parameters.AddWithValue("@identifier", registration.PluginIdentifier);
            command.Parameters.AddWithValue("@name", registration.PluginName);
            command.Parameters.AddWithValue("@binary", binary);
            command.Parameters.AddWithValue("@version", registration.PluginVersion);
            command.Parameters.AddWithValue("@dlls", registration.PluginDlls);
            // Optional texts are stored as empty strings instead of NULL. Name, version, dlls and
            // parent minimum version are passed as given.
            command.Parameters.AddWithValue("@description", registration.PluginDescription ?? string.Empty);
            command.Parameters.AddWithValue("@moreInformation", registration.PluginMoreInformation ?? string.Empty);
            // Booleans are written as "Y" or "N", the exact values GetAllPlugins compares against
            // when it reads them back.
            command.Parameters.AddWithValue("@requireLicense", registration.PluginRequireLicense ? "Y" : "N");
            command.Parameters.AddWithValue("@partnerName", registration.PartnerName ?? string.Empty);
            command.Parameters.AddWithValue("@partnerEmail", registration.PartnerEmail ?? string.Empty);
            command.Parameters.AddWithValue("@parentMinVersion", registration.ParentMinVersion);
            command.Parameters.AddWithValue("@isElderixPlugin", registration.IsElderixPlugin ? "Y" : "N");
            command.Parameters.AddWithValue("@is64BitPlugin", registration.Is64BitPlugin ? "Y" : "N");
            DatabaseController.ExecuteSqlCommand(command);
        }
    }
}
