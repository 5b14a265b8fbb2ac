namespace QuickCreate.Control
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using Model;
    using SBO.DI;
    using SBO.QuariFen;

    /// <summary>
    /// Keeps the cached XML of the quick create business partner form in step with the fields
    /// customized in the company: the company database holds the hash of the XML built for the
    /// current customization, per language and database. A cached file whose hash differs (or has
    /// no stored hash) is built again.
    /// </summary>
    internal static class CacheController
    {
        /// <summary>
        /// The file in the user's cached data folder that holds the form type's XML
        /// </summary>
        public static string GetPath(string formType)
        {
            return Path.Combine(Addon.AddonData.GetUserCachedDataFolder(), formType + ".xml");
        }

        /// <summary>
        /// Determines whether the cached XML file exists and is the one the database's hash names
        /// </summary>
        public static bool CheckXmlFile(string formType)
        {
            var path = GetPath(formType);
            if (!File.Exists(path))
            {
                return false;
            }

            var databaseHash = GetDatabaseHash();
            return databaseHash != null && databaseHash.XmlHash == GetFileHash(path);
        }

        /// <summary>
        /// Stores the hash of the cached XML file for the current language and database
        /// </summary>
        public static void UpdateDatabaseXmlHash(string formType)
        {
            var databaseHash = new DatabaseHash(LanguageIdentifier, DatabaseName, GetFileHash(GetPath(formType)));
            var command = new B1RecordsetCommand("DELETE FROM [@BOY_23_QCXH] WHERE U_BOY_XMLLI = @Language AND U_BOY_DBNAME = @Database");
            command.AddParameter("@Language", databaseHash.LanguageIdentifier, 3);
            command.AddParameter("@Database", databaseHash.DatabaseName);
            command.Execute();

            var ut = new B1UserTable("BOY_23_QCXH");
            ut["U_BOY_XMLLI"].ValueAsString = databaseHash.LanguageIdentifier;
            ut["U_BOY_DBNAME"].ValueAsString = databaseHash.DatabaseName;
            ut["U_BOY_XMLHASH"].ValueAsString = databaseHash.XmlHash;
            ut.AddWithAutoCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Drops the stored hashes (all languages), so every cached XML of the form is built again
        /// </summary>
        public static void ResetDatabaseXmlHash()
        {
            B1Recordset.DoQuery("DELETE FROM [@BOY_23_QCXH]");
        }

        private static string LanguageIdentifier => ((int)Addon.CurrentRunningLanguage).ToString();

        private static string DatabaseName => Connection.SboCompany.CompanyDB;

        private static DatabaseHash GetDatabaseHash()
        {
            var command = new B1RecordsetCommand("SELECT U_BOY_XMLHASH FROM [@BOY_23_QCXH] WHERE U_BOY_XMLLI = @Language AND U_BOY_DBNAME = @Database");
            command.AddParameter("@Language", LanguageIdentifier, 3);
            command.AddParameter("@Database", DatabaseName);
            var rs = command.Execute();
            return rs.EoF ? null : new DatabaseHash(LanguageIdentifier, DatabaseName, rs.GetValueAsString("U_BOY_XMLHASH"));
        }

        private static string GetFileHash(string path)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(path))).Replace("-", string.Empty);
            }
        }
    }
}
