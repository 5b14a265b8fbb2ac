using SAPbobsCOM;

namespace SBO.Businesslogic.Model
{
    /// <summary>
    /// Holds the settings of a user-defined object as plain properties; the constructor copies each
    /// argument to the property of the same name without any checks.
    /// </summary>
    public class Udo
    {
        /// <summary>
        /// Length limits and formats in the constructor documentation are not enforced here.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public string LogTable { get; set; }
        public BoUTBTableType Type { get; set; }
        public bool MngSeries { get; set; }
        public bool CanDelete { get; set; }
        public bool CanClose { get; set; }
        public bool CanCancel { get; set; }
        public string ExtName { get; set; }
        public bool CanFind { get; set; }
        public bool CanYrTrnsf { get; set; }
        public bool CanDefForm { get; set; }
        public bool CanLog { get; set; }
        public bool OvrWrtDll { get; set; }
        public bool UidFormat { get; set; }
        public bool CanArchive { get; set; }

        /// <summary>
        /// Basemodel for user defined objects
        /// </summary>
        /// <param name="code">[string] Object code. Max length is 20 chars.</param>
        /// <param name="name">[string] Object name. Max length is 80 chars.</param>
        /// <param name="tableName">[string] Object's main table.Must start with '@'. 
        /// For mapping UDOs without table this has to be Master UDT</param>
        /// <param name="logTable">[string] Log table overrides the default table name(@AT_“objectname”) for UDOs with log where this must be empty</param>
        /// <param name="type">[BoUTBTableType] Objects type.The type must correspond to the table’s ones. 
        /// NoObject(0): no table, tAYesNo(1): table,without objects, tAYesNo(2): table track standard</param>
        /// <param name="mngSeries">[boolean] Object series managed. No series(False value) or Series(True value). 
        /// UDO without series has automatic internal keys – must be an integer value that increments automatically.Even the UDO without table has to have UDOKEY field 
        /// as internal key and the field value is going to be fill in automatic.Also UDOKEY field has not to have AI property set on the table(internal keys don’t have that property).</param>
        /// <param name="canDelete">[boolean] Can delete options. Forbidden(False) or Allowed(True)</param>
        /// <param name="canClose">[boolean] Can close option. Forbidden(False) or Allowed(True)</param>
        /// <param name="canCancel">[boolean] Can cancel options. Forbidden(False) or Allowed(True)</param>
        /// <param name="extName">[string] Used if overriding is enabled. Represents the name of the class to be exported.Max length is 30 chars.</param>
        /// <param name="canFind">[boolean] Specifies whether the default find Form is visible(true) or not(false) </param>
        /// <param name="canYrTrnsf">[boolean] Must be set to True if the object will not be "masked", so it can be transferred to other companies.</param>
        /// <param name="canDefForm">[boolean] Default form enabled. The default form is enabled if setting the property to Yes(true), otherwise is not(false)</param>
        /// <param name="canLog">[boolean] Log data. No data(false) is logged or Log data(true)</param>
        /// <param name="ovrWrtDll">[boolean] Overriding. Program Classes(false) or the UDO’s user interface is generated in a .dll component(true)</param>
        /// <param name="uidFormat">[boolean] UID format:0 - ("object_name1_sonname1_sonname2_sonname3")(false), 1 - ("object_name1_sonname1_sonname2_sonname3-Parent_object_key")(true)</param>
        /// <param name="canArchive">[boolean] Can archive events - can't delete the object, but make it invisible through the SAP User interface. 
        /// Along with deleting can archive (both or either): Forbidden(True value) or Allowed(False value)</param>
        /// <remarks>In Germany this is refered to as Ausblendregister</remarks>
        public Udo(string code, string name, string tableName, string logTable, BoUTBTableType type, bool mngSeries, bool canDelete,
            bool canClose, bool canCancel, string extName, bool canFind, bool canYrTrnsf, bool canDefForm, bool canLog,
            bool ovrWrtDll, bool uidFormat, bool canArchive)
        {
            // No validation, so a table name without a leading '@' or a code longer than 20
            // characters is accepted here.
            Code = code;
            Name = name;
            TableName = tableName;
            LogTable = logTable;
            Type = type;
            MngSeries = mngSeries;
            CanDelete = canDelete;
            CanClose = canClose;
            CanCancel = canCancel;
            ExtName = extName;
            CanFind = canFind;
            CanYrTrnsf = canYrTrnsf;
            CanDefForm = canDefForm;
            CanLog = canLog;
            OvrWrtDll = ovrWrtDll;
            UidFormat = uidFormat;
            CanArchive = canArchive;
        }

    }
}
