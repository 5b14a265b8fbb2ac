using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.Enviroment;
using Shared.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Loads and caches the universal function batches (@BOY_41_UFBATCHES) and issues new batch
    /// codes. The cache is filled on first use and replaced only by Refresh.
    /// </summary>
    public static class UniversalFunctionBatchController
    {
        private static List<UniversalFunctionBatch> _cachedConfigurations;

        public static List<UniversalFunctionBatch> GetConfigurations()
        {
            return _cachedConfigurations ?? (_cachedConfigurations = DataLayer.ObjectGenerator<UniversalFunctionBatch>.GetRecords());
        }

        public static void Refresh()
        {
            _cachedConfigurations = DataLayer.ObjectGenerator<UniversalFunctionBatch>.GetRecords();
        }

        /// <summary>
        /// The batch with the given code, or null when there is none.
        /// </summary>
        public static UniversalFunctionBatch GetConfiguration(string code)
        {
            return GetConfigurations().FirstOrDefault(x => x.Code == code);
        }

        /// <summary>
        /// Code and name of the active batches marked to show in the batch runner that the current
        /// user may run.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValuesShouldShowInForm()
        {
            string user = UserInformation.CurrentUser.Username;
            return GetConfigurations()
                .Where(x => x.Active && x.ShowInForm && UserController.IsRelevantForUser(user, x.Users ?? string.Empty, x.UserSettings))
                .ToDictionary(x => x.Code, x => x.Name);
        }

        /// <summary>
        /// Returns the lowest free code of the form "UFB-" plus three digits, e.g. with UFB-001
        /// taken it returns UFB-002.
        /// </summary>
        public static string GetNextCode()
        {
            var sql = new Elderix.Utilities.SqlBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR(4); ");
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = 'UFB-'; ");
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_41_UFBATCHES");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SET @counter = @counter+1; ");
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");
            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            return DataLayer.GetValueAsString(sql.ToString());
        }
    }
}
