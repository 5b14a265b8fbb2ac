/*
 * Resolves which database field sits behind a form item, using dynamic syntax entries that are
 * read from the database once and then kept in a static cache. Lookups match on table and form
 * type exactly and on item UID case-insensitively, and return null when nothing matches.
 * AddEntries replaces every stored entry for one form type in the database and leaves the cached
 * list as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace B1Print.Control
{
    internal class UiInformationFromFieldController
    {
        /// <summary>
        /// Null until the first GetDynamicSyntaxEntries call loads it.
        /// </summary>
        private static List<DynamicSyntaxEntry> _cachedDynamicSyntaxEntries;

        public static DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid, string table)
        {
            var dynamicSyntaxEntries = GetDynamicSyntaxEntries();

            if (dynamicSyntaxEntries.Any(x => x.Table == table))
            {
                var dynamicSyntaxEntriesForType = dynamicSyntaxEntries.Where(x => x.Table == table && x.FormType == formType).ToList();
                // Item UIDs compare case-insensitively, and the first matching entry wins.
                var dynamicSyntaxEntry = dynamicSyntaxEntriesForType.FirstOrDefault(x => x.ItemUid.ToUpperInvariant() == itemUid.ToUpperInvariant());
                if (dynamicSyntaxEntry != null)
                {
                    return new DatabaseFieldInformation(table, dynamicSyntaxEntry.Field);
                }
            }

            return null;
        }

        public static List<DynamicSyntaxEntry> GetDynamicSyntaxEntries()
        {
            if (_cachedDynamicSyntaxEntries == null)
            {
                _cachedDynamicSyntaxEntries = GetDynamicSyntaxEntriesFromDatabase();
            }

            return _cachedDynamicSyntaxEntries;
        }

        public static void AddEntries(List<DynamicSyntaxEntry> dynamicSyntaxEntries)
        {
            if (dynamicSyntaxEntries.Count > 0)
            {
                // The delete uses the first entry's form type, so all entries in one call are
                // expected to share it.
                var formType = dynamicSyntaxEntries[0].FormType;
                // Doubling quotes keeps the SQL literal intact, so O'X becomes O''X.
                var escapedFormType = formType == null ? null : formType.Replace("'", "''");
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1} = '{2}'", "BOY_85_DYN_SYN", "BOY_FORMTYPE", escapedFormType));
                foreach (var dynamicSyntaxEntry in dynamicSyntaxEntries)
                {
                    B1UserTable.AddRecord(dynamicSyntaxEntry, true, true);
                }
            }
        }

        private static List<DynamicSyntaxEntry> GetDynamicSyntaxEntriesFromDatabase()
        {
            return DataLayer.ObjectGenerator<DynamicSyntaxEntry>.GetRecords();
        }
    }
}
