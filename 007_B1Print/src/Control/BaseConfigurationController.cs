/*
 * Loads and caches the one base configuration record stored under the code SETUP in a user table.
 * GetBaseConfiguration loads it on first use and then returns the cached instance.
 * UpdateBaseConfiguration writes a changed record and reloads the cache through Refresh.
 * FixIssueWithMissingDefaultValues patches the stored default account balance action with SQL when
 * it reads as zero, and corrects the cached object as well.
 */
using System;
using System.Text;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.DataAccess;

namespace B1Print.Control
{
    public static class BaseConfigurationController
    {
        /// <summary>
        /// Key of the single configuration record: the lookup, the default record built on load and
        /// the WHERE clause of the SQL patch all use it.
        /// </summary>
        private const string DefaultCode = "SETUP";
        /// <summary>
        /// Stays null until the first load. A null result from GetFromDatabase is not cached, so
        /// the next call queries the database again.
        /// </summary>
        private static BaseConfiguration _cachedConfiguration;
        public static BaseConfiguration GetBaseConfiguration()
        {
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        private static BaseConfiguration GetFromDatabase()
        {
                return B1UserTable
                    .ObjectGenerator<BaseConfiguration>
                    .GetRecord(DefaultCode, ut =>
                                                {
                                                    const string emptyValue = "";
                                                    // Callback passed to GetRecord. It builds a default
                                                    // configuration under the SETUP code with an empty
                                                    // value, the e-mail button for all three report
                                                    // events and descending balance sorting. It then
                                                    // hands that configuration to
                                                    // AddRecordIfItDoesNotExist.
                                                    var setup = new BaseConfiguration(
                                                        DefaultCode,
                                                        DefaultCode,
                                                        emptyValue,
                                                        ReportEvent.EmailButton,
                                                        ReportEvent.EmailButton,
                                                        ReportEvent.EmailButton,
                                                        true,
                                                        false,
                                                        true,
                                                        false,
                                                        AccountBalanceSortingMethod.ByBalanceDesc);

                                                    B1UserTable.AddRecordIfItDoesNotExist(setup);
                                                });
        }

        public static void UpdateBaseConfiguration(BaseConfiguration configuration)
        {
            // Refresh has to follow the write; without it GetBaseConfiguration would keep
            // returning the cached instance loaded before the update.
            B1UserTable.UpdateRecord(configuration);
            Refresh();
        }

        public static void FixIssueWithMissingDefaultValues()
        {
            var baseConfiguration = GetBaseConfiguration();

            // A zero enum value counts as a missing default. The UPDATE then writes the integer
            // value of ReportEvent.EmailButton into U_BOY_DEFABA of the SETUP row.
            if (Convert.ToInt32(baseConfiguration.DefaultAccountBalanceAction) == 0)
            {
                var sb = new StringBuilder();

                sb.AppendFormat(" UPDATE ");
                sb.AppendFormat(" [@{0}] ", "BOY_85_BASECONFIG");
                sb.AppendFormat(" SET U_{0} = {1} ", "BOY_DEFABA", Convert.ToInt32(ReportEvent.EmailButton));
                sb.AppendFormat(" WHERE Code = '{0}' ", DefaultCode);

                DataLayer.ExecuteCommand(sb.ToString());

                // baseConfiguration is the cached instance itself, so setting the property here
                // brings the cache in line with the database without a reload.
                baseConfiguration.DefaultAccountBalanceAction = ReportEvent.EmailButton;
            }

        }
    }
}
