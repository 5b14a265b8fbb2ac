/*
 * An immutable description of a user-defined table: its name, description, DI API table type, the
 * object it is used in and its log table, all set once in the constructor.
 */
using System;
using SAPbobsCOM;

namespace MasterDataManager.Model
{
    public class UdfTable
    {
        public string TableName { get;private set; }

        public string Description { get; private set; }

        public BoUTBTableType Type { get; private set; }

        public string UsedInObj { get; private set; }

        public string LogTable { get; private set; }

        public UdfTable(string tableName, string description, BoUTBTableType type, string usedInObj, string logTable)
        {
            TableName = tableName;
            Description = description;
            Type = type;
            UsedInObj = usedInObj;
            LogTable = logTable;
        }
    }
}
