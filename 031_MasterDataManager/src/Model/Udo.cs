using SAPbobsCOM;
using SBO.DI.Metadata;

namespace MasterDataManager.Model
{
    /// <summary>
    /// Model to create <see cref="UserDefinedObject"/>s in B1
    /// </summary>
    public class Udo
    {
        /// <summary>
        /// Code of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string Code { get; private set; }
        /// <summary>
        /// Name of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Table of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string TableName { get; private set; }
        /// <summary>
        /// Logging table of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string LogTable { get; private set; }
        /// <summary>
        /// Type of the <see cref="UserDefinedObject"/>
        /// </summary>
        public BoUTBTableType Type { get; private set; }
        /// <summary>
        /// Manage series of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string MngSeries { get; private set; }
        /// <summary>
        /// Can delete of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string CanDelete { get; private set; }
        /// <summary>
        /// Can close of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string CanClose { get; private set; }
        /// <summary>
        /// Can cancel of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string CanCancel { get; private set; }
        /// <summary>
        /// Can yr. transf. of the <see cref="UserDefinedObject"/>
        /// </summary>
        public string CanYrTrnsf { get; private set; }
        /// <summary>
        /// Search fields of the <see cref="UserDefinedObject"/>
        /// </summary>
        public UserDefinedObjectsSearchFields SearchFields { get; private set; }

        /// <summary>
        /// Model to create <see cref="UserDefinedObject"/>s in B1
        /// </summary>
        /// <param name="code">Code of the <see cref="UserDefinedObject"/></param>
        /// <param name="name">Name of the <see cref="UserDefinedObject"/></param>
        /// <param name="tableName">Table of the <see cref="UserDefinedObject"/></param>
        /// <param name="logTable">Logging table of the <see cref="UserDefinedObject"/></param>
        /// <param name="type">Type of the <see cref="UserDefinedObject"/></param>
        /// <param name="managerSeries">Manage series of the <see cref="UserDefinedObject"/></param>
        /// <param name="canDelete">Can delete of the <see cref="UserDefinedObject"/></param>
        /// <param name="canClose">Can close of the <see cref="UserDefinedObject"/></param>
        /// <param name="canCancel">Can cancel of the <see cref="UserDefinedObject"/></param>
        /// <param name="canYrTrnsf">Can yr. transf. of the <see cref="UserDefinedObject"/></param>
        /// <param name="searchFields">Search fields of the <see cref="UserDefinedObject"/></param>
        public Udo(string code, string name, string tableName, string logTable, BoUTBTableType type, string managerSeries, string canDelete, string canClose, string canCancel, string canYrTrnsf, UserDefinedObjectsSearchFields searchFields)
        {
            Code = code;
            Name = name;
            TableName = tableName;
            LogTable = logTable;
            Type = type;
            MngSeries = managerSeries;
            CanDelete = canDelete;
            CanClose = canClose;
            CanCancel = canCancel;
            CanYrTrnsf = canYrTrnsf;
            SearchFields = searchFields;
        }
    }
}
