/*
 * Two string-keyed dictionaries for user-defined object metadata. One maps search-field aliases to
 * descriptions, and the other maps line table names to log table names. Their members hide
 * Dictionary's but only forward to base, so a duplicate Add throws and reading a missing key
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace SBO.DI.Metadata
{
    public class UserDefinedObjectsSearchFields : Dictionary<string, string>
    {

        public new string this[string alias]
        {
            get { return base[alias]; }
            set { base[alias] = value; }
        }

        public new void Add(string alias, string description)
        {
            base.Add(alias, description);
        }

        public new void Remove(string alias)
        {
            base.Remove(alias);
        }
    }

    public class UserDefinedObjectsLines : Dictionary<string, string>
    {
        public new string this[string tableName]
        {
            get { return base[tableName]; }
            set { base[tableName] = value; }
        }

        /// <summary>
        /// The one-argument overload stores an empty string as the log table.
        /// </summary>
        public void Add(string tableName)
        {
            base.Add(tableName, string.Empty);
        }

        public new void Add(string tableName, string logTable)
        {
            base.Add(tableName, logTable);
        }

        public new void Remove(string tableName)
        {
            base.Remove(tableName);
        }
    }
}
