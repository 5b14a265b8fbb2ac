/*
 * Creates, checks and removes user-defined keys through the DI API user-keys metadata object, with
 * a static cache of existing table and key names read from OUKD. GetAllUserDefinedKeys loads that
 * cache on first use. Add consults it through ExistKey, appends to it after a successful create
 * and raises KeyAdded. Remove finds the numeric key id by SQL, deletes the key and drops the whole
 * cache so the next lookup reloads it. Both mutating methods set the caller's metadataChanges flag
 * only when the database actually changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Carries the key name, table name and column aliases of a key that Add has just created.
    /// </summary>
    internal class KeyAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }
        public string Key { get; private set; }
        public string[] Field { get; private set; }

        public KeyAddedEventArgs(string key, string table, string[] fields)
        {
            Table = table;
            Key = key;
            Field = fields;
        }
    }

    public abstract class UserDefinedKeys
    {
        /// <summary>
        /// One table and key name pair, stored upper-cased so lookups compare without regard to
        /// case.
        /// </summary>
        private class KeyEntry
        {
            public KeyEntry(string tableId, string keyAlias)
            {
                TableId = tableId;
                KeyAlias = keyAlias;
            }

            public string TableId { get; private set; }
            public string KeyAlias { get; private set; }
        }

        internal delegate void KeyAddedDelegate(KeyAddedEventArgs e);
        /// <summary>
        /// Raised after every successful Add; being static, handlers stay attached for the life of
        /// the process unless removed.
        /// </summary>
        internal static event KeyAddedDelegate KeyAdded;

        /// <summary>
        /// Null means not loaded yet; ClearCache sets it back to null to force a reload from OUKD.
        /// </summary>
        private static List<KeyEntry> _cachedUserDefinedKeys;

        /// <summary>
        /// Single-column overload that wraps the one alias in a list.
        /// </summary>
        public static void Add(string keyName, string tableName, string field, bool unique, ref bool metadataChanges)
		{
			Add(keyName, tableName, new List<string> { field }, unique, ref metadataChanges);
		}

		public static void Add(string keyName, string tableName, List<string> field, bool unique, ref bool metadataChanges)
        {
            // An existing key returns at once and leaves metadataChanges untouched.
            if (ExistKey(tableName, keyName))
            {
                return;
            }

            var metadataService = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);
            try
            { 
                metadataService.TableName = tableName;
                metadataService.KeyName = keyName;

                // The elements collection already holds one entry, so a new element is appended
                // only before the second and later columns. For ["A", "B"], A is set on the first
                // element, Add is called, and B is set on the new one.
                bool first = true;
                var elements = metadataService.Elements;
                foreach (string s in field)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        elements.Add();
                    }

                    elements.ColumnAlias = s;
                }

                metadataService.Unique = unique ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (metadataService.Add() == 0)
                {
                    // If the cache was still null, loading it here reads OUKD after the insert and
                    // already contains the new key; this check stops it from being added twice.
                    if (!GetAllUserDefinedKeys()
                        .Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) &&
                                                 userDefinedField.KeyAlias == keyName.ToUpperInvariant()))
                    {
                        _cachedUserDefinedKeys.Add(new KeyEntry(tableName.ToUpperInvariant(), keyName.ToUpperInvariant())); 
                    }

                    metadataChanges = true;

                    if (KeyAdded != null)
                    {
                        KeyAdded(new KeyAddedEventArgs(keyName, tableName, field.ToArray()));
                    }
                }
                else
                {
                    // A non-zero result throws with the last DI error, and neither the cache nor
                    // metadataChanges is updated.
                    throw new UdkException("Error adding udk", keyName, tableName, string.Join(", ", field), unique, GetLastError.ErrorNumberAndDescription);
                }
            }
            finally
            {
                // In the finally block, so the reference is dropped and a collection forced even
                // when Add throws.
                metadataService = null;
                GC.Collect();
            }
        }

        public static bool ExistKey(string tableName, string keyName)
        {
            // Both sides are upper-cased, and the table is matched with EndsWith, so a cached
            // table id "@ABC" matches tableName "abc", and so does "XABC".
            return GetAllUserDefinedKeys()
                        .Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) &&
                                                 userDefinedField.KeyAlias == keyName.ToUpperInvariant());
        }

        public static void Remove(string tableName, string keyName, ref bool metadataChanges)
        {
            try
            {
                // With no key id found, nothing is removed and metadataChanges stays as it was.
                int? keyId = GetKeyId(tableName, keyName);
                if (keyId.HasValue)
                {
                    var metadataService = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);
                    if (metadataService.GetByKey(tableName, keyId.Value))
                    {
                        if (metadataService.Remove() != 0)
                        {
                            throw new UdkException("Error removing udk", tableName, keyName,
                                                   GetLastError.ErrorNumberAndDescription);
                        }

                        // The cache is discarded as a whole rather than edited, so the next
                        // ExistKey or Add re-reads OUKD.
                        ClearCache();
                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        private static int? GetKeyId(string tableName, string keyName)
        {
            lock (new object())
            {
                // Both values are escaped, so a quote inside a name cannot end the SQL string
                // literal.
                string strTemp = B1Recordset.GetStringValueFromSQL("SELECT KeyId FROM OUKD WHERE TableID = '" + EscapeSql(tableName) + "' and KeyName = '" + EscapeSql(keyName) + "'");
                GC.Collect();

                // An empty or null result means no such key and yields null; otherwise the text is
                // parsed as the key id.
                if (!string.IsNullOrEmpty(strTemp))
                {
                    return Convert.ToInt32(strTemp);
                }

                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil; null is passed through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static IEnumerable<KeyEntry> GetAllUserDefinedKeys()
        {
            // Lazy load: the first call queries the database and stores the list, and later calls
            // return the stored list until ClearCache.
            return _cachedUserDefinedKeys ?? 
                  (_cachedUserDefinedKeys = GetAllUserDefinedKeysFromDatabase());
        }

        private static List<KeyEntry> GetAllUserDefinedKeysFromDatabase()
        {
            var list = new List<KeyEntry>();

            var rs = new B1Recordset("SELECT TableName, KeyName FROM OUKD");
            while (!rs.EoF)
            {
                // Upper-cased at load to match the upper-cased arguments used in every comparison.
                list.Add(new KeyEntry(rs.GetValueAsString("TableName").ToUpperInvariant(),
                            rs.GetValueAsString("KeyName").ToUpperInvariant()));
                rs.MoveNext();
            }

            rs = null;
            GC.Collect();

            return list;
        }

        public static void ClearCache()
        {
            _cachedUserDefinedKeys = null;
        }
    }
}
