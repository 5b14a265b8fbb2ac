/*
 * Keeps a static, lazily loaded list of Exchange server settings read from the user table
 * BOY_85_EXCH_CONF, and writes changes back through B1UserTable. Lookups go through
 * GetExchangeConfigurations, which queries the table only on first use. After each add, update or
 * remove, Refresh reloads the whole list so later lookups see the change. Each row becomes an
 * ExchangeConfiguration, with its stored version integer cast to the Exchange Web Services
 * ExchangeVersion enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;
using B1Print.LRF;

namespace B1Print.Control
{
    public static class ExchangeConfigurationController
    {
        /// <summary>
        /// Null until the first read. It is shared by all callers for the life of the process and
        /// is replaced as a whole by Refresh.
        /// </summary>
        private static List<ExchangeConfiguration> _cachedExchangeConfigurations;

        private static IEnumerable<ExchangeConfiguration> GetExchangeConfigurations()
        {
            if (_cachedExchangeConfigurations == null)
            {
                _cachedExchangeConfigurations = GetFromDatabase();
            }

            return _cachedExchangeConfigurations;
        }

        public static void Refresh()
        {
            _cachedExchangeConfigurations = GetFromDatabase();
        }

        private static List<ExchangeConfiguration> GetFromDatabase()
        {
            var exchangeConfigurations = new List<ExchangeConfiguration>();
            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("[Code], ");
            sql.AppendFormat("[Name], ");
            sql.AppendFormat("[U_{0}], ", "BOY_EXCH_SERVER");
            sql.AppendFormat("[U_{0}], ", "BOY_EXCH_VER");
            sql.AppendFormat("[U_{0}], ", "BOY_EXCH_USER");
            sql.AppendFormat("[U_{0}] ", "BOY_EXCH_PASS");
            sql.AppendFormat("FROM [@{0}]", "BOY_85_EXCH_CONF");

            var r = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (var row in r.Rows)
                {
                    // The version column holds the integer that AddUpdateExchangeConfiguration
                    // writes from the enum, and it is cast straight back here.
                    exchangeConfigurations.Add(new ExchangeConfiguration(row.GetValueAsString("Code"),
                                                                      row.GetValueAsString("Name"),
                                                                      row.GetValueAsString("U_BOY_EXCH_SERVER"),
                                                                      (Microsoft.Exchange.WebServices.Data.ExchangeVersion)
                                                                      row.GetValueAsInteger("U_BOY_EXCH_VER"),
                                                                      row.GetValueAsString("U_BOY_EXCH_USER"),
                                                                      row.GetValueAsString("U_BOY_EXCH_PASS")));
                }
            }
            finally
            {
                r.Close();
            }
            return exchangeConfigurations;
        }

        /// <summary>
        /// Matches Code ignoring case and returns null when nothing matches; a null code throws.
        /// </summary>
        public static ExchangeConfiguration GetExchangeConfigurationFromCode(string code)
        {
            return GetExchangeConfigurations().FirstOrDefault(configuration => configuration.Code.ToUpperInvariant() == code.ToUpperInvariant());
        }

        /// <summary>
        /// Maps Code to Name for use as a value list. ToDictionary throws if two cached rows have
        /// exactly the same Code.
        /// </summary>
        public static Dictionary<string, string> GetExchangeConfigurationsAsValidValues()
        {
            return GetExchangeConfigurations().ToDictionary(configuration => configuration.Code, configuration => configuration.Name);
        }

        /// <summary>
        /// Deletes the row with that code if it exists; an unknown code is not an error. A failed
        /// remove throws with the last error text; otherwise the cache is reloaded.
        /// </summary>
        public static void RemoveConfiguration(string exchangeCodeToDelete)
        {
            var b1Table = new B1UserTable("BOY_85_EXCH_CONF");
            if (b1Table.GetByKey(exchangeCodeToDelete))
            {
                if (!b1Table.Remove())
                {
                    throw new ApplicationException("Could not remove Exchange Server config: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            Refresh();
            GC.Collect();
        }

        /// <summary>
        /// Updates the row whose Code matches. When Code is empty or not found, it adds a new row
        /// with a generated code instead. All five fields are set before either path runs. The
        /// generated code is not copied back into exchangeConfiguration; it shows up in the cache
        /// after Refresh.
        /// </summary>
        public static void AddUpdateExchangeConfiguration(ExchangeConfiguration exchangeConfiguration)
        {
            var b1Table = new B1UserTable("BOY_85_EXCH_CONF");

            var editMode = false;
            if (!string.IsNullOrEmpty(exchangeConfiguration.Code))
            {
                editMode = b1Table.GetByKey(exchangeConfiguration.Code);
            }
            b1Table.Name = exchangeConfiguration.Name;
            b1Table["U_BOY_EXCH_PASS"].ValueAsString = exchangeConfiguration.Password;
            b1Table["U_BOY_EXCH_SERVER"].ValueAsString = exchangeConfiguration.Url;
            b1Table["U_BOY_EXCH_VER"].ValueAsInteger = (int)exchangeConfiguration.ExchangeVersion;
            b1Table["U_BOY_EXCH_USER"].ValueAsString = exchangeConfiguration.Username;

            if (editMode)
            {
                if (!b1Table.Update())
                {
                    throw new ApplicationException("Could not update exchange: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            else
            {
                string newAutoCode;
                if (!b1Table.AddWithAutoCode(false, out newAutoCode))
                {
                    throw new ApplicationException("Could not update exchange: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            Refresh();
            GC.Collect();
        }
    }
}
