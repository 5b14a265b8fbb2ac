/*
 * Holds a table name, a key name, a unique key and a list of column aliases, all set once by the
 * constructor. The list is stored as given, not copied.
 */
namespace MasterDataManager.Model
{
    using System.Collections.Generic;

    public class UdfKeys
    {
        public string TableName { get; private set; }

        public string KeyName { get; private set; }

        public string UniqueKey { get; private set; }

        public List<string> ColAlias { get; private set; }

        public UdfKeys(string tableName, string keyName, string uniqueKey, List<string> colAlias)
        {
            this.TableName = tableName;
            this.KeyName = keyName;
            this.UniqueKey = uniqueKey;
            this.ColAlias = colAlias;
        }
    }
}
