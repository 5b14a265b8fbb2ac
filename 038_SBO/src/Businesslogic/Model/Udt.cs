/*
 * Carries the definition of a user-defined table: name, description, table number, SAP Business
 * One table type, the object it is used in and its log table. All six values are set by the
 * constructor and stay settable afterwards.
 */
using SAPbobsCOM;

namespace SBO.Businesslogic.Model
{
    public class Udt
    {
        public string TableName { get; set; }

        public string Descr { get; set; }

        public int TblNum { get; set; }

        public BoUTBTableType ObjectType { get; set; }

        public string UsedInObj { get; set; }

        public string LogTable { get; set; }

        public Udt(string tableName, string descr, int tblNum, BoUTBTableType objectType, string usedInObj, string logTable)
        {
            TableName = tableName;
            Descr = descr;
            TblNum = tblNum;
            ObjectType = objectType;
            UsedInObj = usedInObj;
            LogTable = logTable;
        }
    }
}
