/*
 * Loads database credentials from the BOY_SBO_DBINFO user table row keyed Setup, decrypts the
 * stored password and joins them with the server, company database and server type of the current
 * company connection, caching the result in a static field. SetDatabaseInformation encrypts and
 * writes new credentials, then reloads the cache. CanConnect checks any DatabaseInformation by
 * opening a SQL connection. The nested Encryption class turns passwords into Base64 ciphertext and
 * back, with a key and IV derived from GetSeed and a fixed salt.
 */
namespace SBO.QuariFen.Control
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    using LRF;
    using Model;
    using DI;

    public static class DatabaseInformationController
    {
        private const string DefaultCode = "Setup";
        private const string DefaultName = "Setup";

        /// <summary>
        /// Null until the first GetDatabaseInformation call, reset by ClearCache, and replaced by
        /// Refresh and by a successful SetDatabaseInformation.
        /// </summary>
        private static DatabaseInformation _cacheddatabaseInformation;

        public static DatabaseInformation GetDatabaseInformation()
        {
            // Later calls return the same instance without querying again, even if the table has
            // changed since.
            return _cacheddatabaseInformation ?? (_cacheddatabaseInformation = GetFromDatabase());
        }

        private static string GetSeed()
        {
            return "SEED_PLACEHOLDER";
        }

        private static DatabaseInformation GetFromDatabase()
        {
            B1UserTable userTable = new B1UserTable("BOY_SBO_DBINFO");
            // A missing Setup row is created with default values and read again; a second miss
            // throws.
            if (!userTable.GetByKey(DefaultCode))
            {
                CreateDefaultConfig(userTable);

                if (!userTable.GetByKey(DefaultCode))
                {
                    throw new Exception("Unable to find configuration. Please restart add-on");
                }
            }

            string password = userTable["U_BOY_DB_PASS"].ValueAsString;

            string passwordDecrypted = string.Empty;
            // Decryption runs only when a value is stored; otherwise the password stays empty.
            if (password != string.Empty)
            {
                passwordDecrypted = DatabasePasswordDecrypt(password);
            }

            // Server, database and server type come from the live company connection, so only the
            // credentials are persisted in the table.
            string server = Connection.SboCompany.Server;
            string databaseCompany = Connection.SboCompany.CompanyDB;
            SAPbobsCOM.BoDataServerTypes databaseType = Connection.SboCompany.DbServerType;

            string username = userTable["U_BOY_DB_USER"].ValueAsString;

            bool useIntegratedSecurity = userTable["U_BOY_UIS"].ValueAsBool;

            return new DatabaseInformation(username, passwordDecrypted, useIntegratedSecurity, server, databaseCompany, databaseType);
        }        

        /// <summary>
        /// Refresh cached values
        /// </summary>
        public static void Refresh()
        {
            _cacheddatabaseInformation = GetFromDatabase();
        }

        public static DatabaseInformationConnectionResult CanConnect(DatabaseInformation databaseInformation)
        {
            DatabaseInformationConnectionResult connectionResult;

            // The using block disposes the connection on every path, and a failure while opening
            // or running the query becomes a false result carrying the exception message instead
            // of being thrown.
            using (SqlConnection connection = new SqlConnection(databaseInformation.GetConnectionString()))
            {
                SqlCommand cmd = new SqlCommand("SELECT 'TEST'", connection);

                try
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();

                    connectionResult = new DatabaseInformationConnectionResult(true, string.Empty);
                }
                catch (Exception ex)
                {
                    connectionResult = new DatabaseInformationConnectionResult(false, ex.Message);
                }
            }

            return connectionResult;
        }

        internal static void SetDatabaseInformation(string username, string password, bool useIntegratedSecurity)
        {
            B1UserTable userTable = new B1UserTable("BOY_SBO_DBINFO");
            // Unlike GetFromDatabase, this does not create the default row; it expects the row to
            // exist already.
            if (!userTable.GetByKey(DefaultCode))
            {
                throw new Exception("Unable to find configuration. Please restart add-on");
            }

            string passwordEncrypted = DatabasePasswordEncrypt(password);
            B1UserTableField userTablePasswordField = userTable["U_BOY_DB_PASS"];

            // Checked before any field is assigned, so on this path nothing is written and the
            // cache is untouched. Example: an 8 character password is 16 UTF-16 bytes, padding
            // adds a full block to make 32 bytes, and Base64 turns that into 44 characters.
            if (passwordEncrypted.Length > userTablePasswordField.Size)
            {
                MessageBox.Show("The field in the database ([@BOY_SBO_DBINFO].U_BOY_DB_PASS) is too small to store the encrypted version of your password. Please manually increase the size of the field via Tools > Customization tools > User defined Fields - Management and restart the add-on or create a small lenght password.");
                return;
            }

            userTablePasswordField.ValueAsString = passwordEncrypted;
            userTable["U_BOY_DB_USER"].ValueAsString = username;

            userTable["U_BOY_UIS"].ValueAsBool = useIntegratedSecurity;

            if (!userTable.Update())
            {
                throw new Exception("Could not update configuration: " + GetLastError.ErrorNumberAndDescription);
            }

            // Reloading makes the cache hold the new credentials, decrypted back from what was
            // just stored.
            DatabaseInformationController.Refresh();
        }

        private static void CreateDefaultConfig(B1UserTable userTable)
        {
            userTable.Code = DefaultCode;
            userTable.Name = DefaultName;
            // Only the user name is set, so the password and integrated security fields keep
            // whatever the table gives a new row.
            userTable["U_BOY_DB_USER"].ValueAsString = "sa";

            if (!userTable.Add())
            {
                throw new Exception("Could not create default config: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        private static string DatabasePasswordDecrypt(string passwordEntrypted)
        {
            return Encryption.Decrypt(passwordEntrypted, GetSeed());
        }

        private static string DatabasePasswordEncrypt(string clearText)
        {
            return Encryption.Encrypt(clearText, GetSeed());
        }

        public static void ClearCache()
        {
            _cacheddatabaseInformation = null;
        }

        //http://msdn.microsoft.com/en-us/library/system.security.cryptography.passwordderivebytes.aspx
        private static class Encryption
        {
            /// <summary>
            /// Used by both Encrypt and Decrypt; the salt and the GetSeed value must match those
            /// used when a password was stored, or it can no longer be decrypted.
            /// </summary>
            private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            private static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
            {
                MemoryStream memoryStream = new MemoryStream();

                // Rijndael.Create uses a 128-bit block with CBC mode and PKCS7 padding by default,
                // and the 32-byte key gives a 256-bit key.
                Rijndael alg = Rijndael.Create();
                alg.Key = key;
                alg.IV = iv;
                CryptoStream cs = new CryptoStream(memoryStream, alg.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(clearData, 0, clearData.Length);
                // Closing flushes the final padded block into the memory stream; reading the
                // stream before this would miss it.
                cs.Close();

                byte[] encryptedData = memoryStream.ToArray();

                return encryptedData;
            }

            public static string Encrypt(string clearText, string password)
            {
                // UTF-16 takes two bytes per character, and Decrypt decodes with the same
                // encoding.
                byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);

                // The key and then the IV are drawn from one PasswordDeriveBytes, 32 bytes then
                // 16; Decrypt draws in the same order to get the same pair.
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, Salt);

                // Encryption algorithm we are going to use is Rijndael.
                byte[] encryptedData = Encrypt(clearBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));

                return Convert.ToBase64String(encryptedData);
            }

            private static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
            {
                MemoryStream memoryStream = new MemoryStream();

                Rijndael alg = Rijndael.Create();
                alg.Key = key;
                alg.IV = iv;
                CryptoStream cs = new CryptoStream(memoryStream, alg.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(cipherData, 0, cipherData.Length);
                cs.Close();

                byte[] decryptedData = memoryStream.ToArray();

                return decryptedData;
            }

            public static string Decrypt(string cipherText, string password)
            {
                // A non-Base64 value throws FormatException here, and nothing in this class
                // catches it, so it reaches the caller of GetDatabaseInformation.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, Salt);

                byte[] decryptedData = Decrypt(cipherBytes,
                    pdb.GetBytes(32), pdb.GetBytes(16));

                return Encoding.Unicode.GetString(decryptedData);
            }
        }
    }
}
