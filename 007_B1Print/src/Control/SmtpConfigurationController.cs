/*
 * Keeps SMTP configuration records from the BOY_85_SMTP_CONF user table in a static cache that is
 * filled on first read. Code lookups and the code-to-name map both read that cache. Removing,
 * adding or updating a record goes through a B1UserTable object and then calls Refresh, so the
 * cache matches the table after each write made here. Changes made to the table any other way are
 * not seen until Refresh is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;
namespace B1Print.Control
{
    public static class SmtpConfigurationController
    {
        /// <summary>
        /// Null until the first read. It is shared by every caller of this static class and
        /// replaced as a whole by Refresh, so readers see the list as of the last load.
        /// </summary>
        private static List<SmtpConfiguration> _cachedSmtpConfigurations;
        /// <summary>
        /// Queries the database only when the cache is null. Later calls return the same list
        /// without querying again.
        /// </summary>
        private static IEnumerable<SmtpConfiguration> GetSmtpConfigurations()
        {
            if (_cachedSmtpConfigurations == null)
            {
                _cachedSmtpConfigurations = GetFromDatabase();
            }
            return _cachedSmtpConfigurations;
        }
        public static void Refresh()
        {
            _cachedSmtpConfigurations = GetFromDatabase();
        }
        /// <summary>
        /// Builds one SELECT for Code, Name and eight U_ columns, for example "[U_BOY_PORT], " from
        /// the format "[U_{0}], ". The last column has no trailing comma before FROM. Each returned
        /// row becomes one SmtpConfiguration, and an empty table gives an empty list.
        /// </summary>
        private static List<SmtpConfiguration> GetFromDatabase()
        {
            var configurations = new List<SmtpConfiguration>();
            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("[Code], ");
            sql.AppendFormat("[Name], ");
            sql.AppendFormat("[U_{0}], ", "BOY_FROM");
            sql.AppendFormat("[U_{0}], ", "BOY_UA");
            sql.AppendFormat("[U_{0}], ", "BOY_SSL");
            sql.AppendFormat("[U_{0}], ", "BOY_MAIL_SERVER");
            sql.AppendFormat("[U_{0}], ", "BOY_MAIL_DOMAIN");
            sql.AppendFormat("[U_{0}], ", "BOY_PORT");
            sql.AppendFormat("[U_{0}], ", "BOY_MAIL_USER");
            sql.AppendFormat("[U_{0}] ", "BOY_MAIL_PASS");
            sql.AppendFormat("FROM [@{0}]", "BOY_85_SMTP_CONF");

            IDataLayerReader dataReader = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in dataReader.Rows)
                {
                    // Flags stored as "Y" become true, and any other value, including an empty
                    // one, becomes false. The argument order must match the SmtpConfiguration
                    // constructor.
                    configurations.Add(new SmtpConfiguration(row.GetValueAsString("Code"), row.GetValueAsString("Name"), row.GetValueAsString("U_BOY_FROM"), row.GetValueAsString("U_BOY_UA") == "Y", row.GetValueAsString("U_BOY_SSL") == "Y", row.GetValueAsString("U_BOY_MAIL_SERVER"), row.GetValueAsString("U_BOY_MAIL_DOMAIN"), row.GetValueAsInteger("U_BOY_PORT"), row.GetValueAsString("U_BOY_MAIL_USER"), row.GetValueAsString("U_BOY_MAIL_PASS")));
                }
            }
            finally
            {
                // Closing the reader in finally releases it even when a row fails to convert.
                dataReader.Close();
            }
            return configurations;
        }
        /// <summary>
        /// Get a SMTP configuration based on its code
        /// </summary>
        /// <param name="code">SMTP Code</param>
        /// <returns>SmtpConfiguration</returns>
        public static SmtpConfiguration GetSmtpConfigurationFromCode(string code)
        {
            // Both sides are upper-cased with the invariant culture, so "smtp1" matches "SMTP1".
            // Returns null when no code matches, and a null code argument throws on
            // ToUpperInvariant.
            return GetSmtpConfigurations().FirstOrDefault(configuration => configuration.Code.ToUpperInvariant() == code.ToUpperInvariant());
        }
        public static Dictionary<string, string> GetStmpConfigurationsAsValidValues()
        {
            // Keys are the codes exactly as stored, so this match is case-sensitive. ToDictionary
            // throws if two records share the same code.
            return GetSmtpConfigurations().ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
        }
        /// <summary>
        /// If GetByKey finds no record, nothing is removed and no error is raised. The cache is
        /// reloaded in either case.
        /// </summary>
        public static void RemoveConfiguration(string smtpCodeToDelete)
        {
            var userDefinedObject = new B1UserTable("BOY_85_SMTP_CONF");
            if (userDefinedObject.GetByKey(smtpCodeToDelete))
            {
                if (!userDefinedObject.Remove())
                {
                    throw new System.ApplicationException("Could not remove SMTP: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            Refresh();
            GC.Collect();
        }
        public static void AddUpdateSmtpConfiguration(SmtpConfiguration smtpConfiguration)
        {
            var userDefinedObject = new B1UserTable("BOY_85_SMTP_CONF");
            var update = false;
            if (!string.IsNullOrEmpty(smtpConfiguration.Code))
            {
                update = userDefinedObject.GetByKey(smtpConfiguration.Code);
            }
            // The fields are assigned after GetByKey, so on an update they overwrite the values
            // that were just loaded for that record.
            userDefinedObject.Name = smtpConfiguration.Name;
            userDefinedObject["U_BOY_MAIL_DOMAIN"].ValueAsString = smtpConfiguration.Domain;
            userDefinedObject["U_BOY_FROM"].ValueAsString = smtpConfiguration.FromEmail;
            userDefinedObject["U_BOY_MAIL_PASS"].ValueAsString = smtpConfiguration.Password;
            userDefinedObject["U_BOY_MAIL_SERVER"].ValueAsString = smtpConfiguration.Server;
            userDefinedObject["U_BOY_PORT"].ValueAsInteger = smtpConfiguration.Port;
            // Booleans are stored in the same "Y"/"N" form that GetFromDatabase compares against
            // "Y".
            userDefinedObject["U_BOY_UA"].ValueAsString = smtpConfiguration.UseAuthentication ? "Y" : "N";
            userDefinedObject["U_BOY_SSL"].ValueAsString = smtpConfiguration.UseSsl ? "Y" : "N";
            userDefinedObject["U_BOY_MAIL_USER"].ValueAsString = smtpConfiguration.Username;
            if (update)
            {
                if (!userDefinedObject.Update())
                {
                    throw new System.ApplicationException("Could not update SMTP: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            else
            {
                string newCode;
                if (!userDefinedObject.AddWithAutoCode(false, out newCode))
                {
                    throw new System.ApplicationException("Could not update SMTP: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            // Reloads the cache so that lookups reflect the write just made.
            Refresh();
            GC.Collect();
        }
    }
}
