/*
 * Writes ignore entries to one of two user tables, chosen by AutoCodeConfigTypes: BusinessPartner
 * maps to BOY_TOOLBOX_ACBC and Items to BOY_TOOLBOX_ACIC. Any other value throws
 * ArgumentOutOfRangeException before anything is written. Deletes are sent as raw SQL through
 * DataLayer. Updates and inserts go through a B1UserTable whose U_BOY_IGNORE field is filled by
 * SetIgnoreData. Update and add stop at the first failed call by throwing, and rows written before
 * it stay written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SBO.DataAccess;
using SBO.DI;

using Toolbox.Model;

using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using Exception = System.Exception;
using String = System.String;

namespace Toolbox.Control
{
    internal static class IgnoreController
    {
        public static void RemoveIgnore(IEnumerable<string> ignoreCodes, AutoCodeConfigTypes configType)
        {
            string table;
            switch (configType)
            {
                case AutoCodeConfigTypes.BusinessPartner:
                    table = "BOY_TOOLBOX_ACBC";
                    break;

                case AutoCodeConfigTypes.Items:
                    table = "BOY_TOOLBOX_ACIC";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("configType");
            }

            foreach (var code in ignoreCodes)
            {
                var sql = new StringBuilder();

                sql.AppendFormat("DELETE FROM ");
                sql.AppendFormat("[@{0}] ", table);
                // One DELETE is sent per code. Single quotes are doubled so the value stays one
                // SQL string literal, e.g. AB'C becomes 'AB''C'. A null code becomes an empty
                // string, so that DELETE matches only rows whose Code is empty.
                sql.AppendFormat("WHERE Code = '{0}'", (code ?? string.Empty).Replace("'", "''"));

                DataLayer.ExecuteCommand(sql.ToString());
            }
        }

        public static void UpdateIgnore(IEnumerable<Ignore> ignores, AutoCodeConfigTypes configType)
        {
            string table;
            switch (configType)
            {
                case AutoCodeConfigTypes.BusinessPartner:
                    table = "BOY_TOOLBOX_ACBC";
                    break;

                case AutoCodeConfigTypes.Items:
                    table = "BOY_TOOLBOX_ACIC";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("configType");
            }

            var ut = new B1UserTable(table);

            // Where is evaluated lazily, so GetByKey runs for each ignore just before its loop
            // body and leaves ut positioned on that record. Codes with no record are skipped
            // without error, and nothing is added for them.
            foreach (var ignore in ignores.Where(i => ut.GetByKey(i.Code)))
            {
                SetIgnoreData(ut, ignore, configType);

                // A failed update throws with the record code and the last error text; records
                // updated earlier in this loop are not rolled back by this method.
                if (!ut.Update())
                {
                    throw new Exception(string.Format("Could not update Ignore with code: {0} ({1})", ignore.Code, GetLastError.ErrorNumberAndDescription));
                }
            }

            GC.Collect();
        }

        public static void AddIgnores(IEnumerable<Ignore> ignores, AutoCodeConfigTypes configType)
        {
            string table;
            switch (configType)
            {
                case AutoCodeConfigTypes.BusinessPartner:
                    table = "BOY_TOOLBOX_ACBC";
                    break;

                case AutoCodeConfigTypes.Items:
                    table = "BOY_TOOLBOX_ACIC";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("configType");
            }

            var ut = new B1UserTable(table);

            foreach (var ignore in ignores)
            {
                SetIgnoreData(ut, ignore, configType);

                // The same ut is refilled and added for every ignore. Its Code comes from
                // AddWithAutoCode, not from ignore.Code, which SetIgnoreData never writes; on
                // failure the message names IgnoreName instead.
                if (!ut.AddWithAutoCode(true))
                {
                    throw new Exception(string.Format("Could not add Ignore with Ignore Name: {0} ({1})", ignore.IgnoreName, GetLastError.ErrorNumberAndDescription));
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Both config types write IgnoreName into U_BOY_IGNORE, so the two tables must share this
        /// field name; an unknown type throws here too.
        /// </summary>
        private static void SetIgnoreData(B1UserTable ut, Ignore ignore, AutoCodeConfigTypes configType)
        {
            switch (configType)
            {
                case AutoCodeConfigTypes.BusinessPartner:
                    ut["U_BOY_IGNORE"].ValueAsString = ignore.IgnoreName;
                    break;

                case AutoCodeConfigTypes.Items:
                    ut["U_BOY_IGNORE"].ValueAsString = ignore.IgnoreName;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("configType");
            }
        }
    }
}
