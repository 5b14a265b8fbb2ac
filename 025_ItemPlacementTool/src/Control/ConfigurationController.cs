/*
 * Serves the IPT configurations from a lazily filled static cache and builds the next free
 * configuration code with a SQL loop. GetConfigurations loads from the database on first use,
 * Refresh forces a reload, and the same-form count reads through that cache.
 */
using System.Linq;
using System.Text;
using SBO.DataAccess;
using static SBO.DataAccess.DataLayer;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// Stays null until the first GetConfigurations or Refresh call, then is shared by every
        /// caller for the life of the process.
        /// </summary>
        private static ConfigFormTypeCollection _cachedConfigFormTypes;

        public static ConfigFormTypeCollection GetConfigurations()
        {
            return _cachedConfigFormTypes ?? (_cachedConfigFormTypes = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedConfigFormTypes = GetFromDatabase();
        }

        private static ConfigFormTypeCollection GetFromDatabase()
        {
            var list = new ConfigFormTypeCollection();
            list.AddRange(ObjectGenerator<IptConfiguration>.GetRecords());
            return list;
        }

        public static string GetNextCode()
        {
            var sql = new StringBuilder();
            sql.Append("DECLARE @counter AS INTEGER; ");
            sql.Append("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.Append("DECLARE @prefix AS NVARCHAR(4); ");
            sql.Append("SET @counter = 1; ");
            sql.Append("SET @counterPadded = '001'; ");
            sql.Append("SET @prefix = 'IPT-'; ");
            // Probes IPT-001, IPT-002 and so on in [@BOY_IPT]; if IPT-001 and IPT-002 exist, the
            // counter stops at 3, pads to '003' and the query returns IPT-003.
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_IPT");
            sql.Append("BEGIN ");
            sql.Append("SET @counter = @counter+1; ");
            sql.Append("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.Append("END ");
            sql.Append("SELECT @prefix + @counterPadded AS NewCode ");
            return
                DataLayer.GetValueAsString(sql.ToString());
        }

        public static int GetNumberOfTheSameConfigurations(string formType)
        {
            // Only FormType is upper-cased, so formType must already be in upper case to match.
            return GetConfigurations().Count(x => x.FormType.ToUpper() == formType);
        }
    }
}
