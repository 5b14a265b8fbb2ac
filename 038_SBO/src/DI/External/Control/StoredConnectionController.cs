/*
 * Persists connection settings as XML files, one StoredConnection per file, using XmlSerializer.
 * GetStoredConnections loads every .xml file in the stored-connection folder, and
 * SaveStoredConnection writes an object to the path it carries. GetLastLoginConnection reads the
 * last-login file, or builds defaults whose path already points at that file, so saving those
 * defaults creates it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SAPbobsCOM;
using SBO.DI.External.Model;

namespace SBO.DI.External.Control
{
    internal static class StoredConnectionController
    {
        /// <summary>
        /// Returns all saved connections in the addon folder.
        /// </summary>
        public static List<StoredConnection> GetStoredConnections()
        {
            string folder = MyAddonsFolderController.GetStoredConnectionFolder();

            var connectionSettings = new List<StoredConnection>();
            // A missing folder yields an empty list rather than an exception.
            if (!Directory.Exists(folder)) return connectionSettings;

            // Each file is deserialized in turn; a single file that is not a valid
            // StoredConnection makes Deserialize throw, and no list is returned.
            connectionSettings.AddRange(
                Directory
                    .GetFiles(folder, "*.xml")
                    .Select(GetStoredConnection));

            return connectionSettings;
        }

        /// <summary>
        /// Returns a specific stored connection
        /// </summary>
        private static StoredConnection GetStoredConnection(string path)
        {
            // Returns null for a missing file; for files found by GetFiles this only happens if
            // the file is removed in between.
            if (!File.Exists(path)) return null;

            var serializer = new XmlSerializer(typeof(StoredConnection));
            using (TextReader reader = new StreamReader(path))
            {
                var result = (StoredConnection)serializer.Deserialize(reader);
                return result;
            }
        }

        /// <summary>
        /// Saves a stored connection
        /// </summary>
        public static void SaveStoredConnection(StoredConnection storedConnection)
        {
            // The object's own Path decides where it is written; StreamWriter creates the file or
            // overwrites an existing one, and throws if the directory does not exist.
            if (string.IsNullOrEmpty(storedConnection.Path))
                throw new ApplicationException("Path not defined");

            var serializer = new XmlSerializer(typeof(StoredConnection));
            using (TextWriter writer = new StreamWriter(storedConnection.Path))
                serializer.Serialize(writer, storedConnection);
        }

        /// <summary>
        /// Returns an empty stored connection with default values.
        /// </summary>
        private static StoredConnection GetEmptyStoredConnection()
        {
            string server = string.Empty;
            string database = string.Empty;
            string serverType = ServerTypeController.GetCodeFromSapValue(BoDataServerTypes.dst_MSSQL2008);
            string sqlUser = string.Empty;
            string sqlPassword = string.Empty;
            string passportServer = string.Empty;
            string language = LanguageController.GetCodeFromSapValue(BoSuppLangs.ln_English);

            // The path is the last-login file, so saving this default writes that file, and later
            // calls to GetLastLoginConnection read it back.
            string path = MyAddonsFolderController.GetLastLoginFile();
            return new StoredConnection(path, server, database, serverType, "manager", sqlUser, sqlPassword, 30000, passportServer, language);
        }

        /// <summary>
        /// Returns the connection that was used last time.
        /// </summary>
        public static StoredConnection GetLastLoginConnection()
        {
            string path = MyAddonsFolderController.GetLastLoginFile();
            if (!File.Exists(path)) return GetEmptyStoredConnection();

            StoredConnection storedConnection = GetStoredConnection(path);
            return storedConnection;
        }
    }
}
