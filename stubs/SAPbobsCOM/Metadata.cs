// Stand-in for the DI API's metadata objects (UserTablesMD, UserFieldsMD, UserKeysMD, UserObjectsMD):
// they create real tables and columns in the company database and register them in the client's
// catalogue tables the add-on reads back: OUTB (tables), CUFD and UFD1 (fields and valid values),
// OUKD and UKD1 (keys), OUDO, UDO1 and UDO2 (user-defined objects).
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface IUserTablesMD
    {
        string TableName { get; set; }
        string TableDescription { get; set; }
        BoUTBTableType TableType { get; set; }
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string TableName);
    }

    public interface UserTablesMD : IUserTablesMD { }

    public interface IUserFieldsMD
    {
        string TableName { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        BoFieldTypes Type { get; set; }
        BoFldSubTypes SubType { get; set; }
        int Size { get; set; }
        int EditSize { get; set; }
        string DefaultValue { get; set; }
        BoYesNoEnum Mandatory { get; set; }
        string LinkedTable { get; set; }
        int FieldID { get; }
        ValidValuesMD ValidValues { get; }
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string TableName, int FieldID);
    }

    public interface UserFieldsMD : IUserFieldsMD { }

    public interface IValidValuesMD
    {
        string Value { get; set; }
        string Description { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface ValidValuesMD : IValidValuesMD { }

    public interface IUserKeysMD
    {
        string TableName { get; set; }
        string KeyName { get; set; }
        int KeyIndex { get; }
        BoYesNoEnum Unique { get; set; }
        UserKeysMD_Elements Elements { get; }
        int Add();
        int Remove();
        bool GetByKey(string TableName, int KeyIndex);
    }

    public interface UserKeysMD : IUserKeysMD { }

    public interface UserKeysMD_Elements
    {
        string ColumnAlias { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface IUserObjectsMD
    {
        string Code { get; set; }
        string Name { get; set; }
        string TableName { get; set; }
        string LogTableName { get; set; }
        BoUDOObjType ObjectType { get; set; }
        BoYesNoEnum CanCancel { get; set; }
        BoYesNoEnum CanClose { get; set; }
        BoYesNoEnum CanDelete { get; set; }
        BoYesNoEnum CanFind { get; set; }
        BoYesNoEnum CanLog { get; set; }
        BoYesNoEnum CanYearTransfer { get; set; }
        BoYesNoEnum ManageSeries { get; set; }
        BoYesNoEnum CanCreateDefaultForm { get; set; }
        UserObjectMD_ChildTables ChildTables { get; }
        UserObjectMD_FindColumns FindColumns { get; }
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string Code);
    }

    public interface UserObjectsMD : IUserObjectsMD { }

    public interface UserObjectMD_ChildTables
    {
        string TableName { get; set; }
        string LogTableName { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface UserObjectMD_FindColumns
    {
        string ColumnAlias { get; set; }
        string ColumnDescription { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    /// <summary>A user table: "@NAME" with Code and Name, or the system columns of a UDO table type.</summary>
    internal class UserTableMDObject : BusinessObject, UserTablesMD
    {
        public UserTableMDObject(CompanyClass company) : base(company, "OUTB", "TableName") { }

        public string TableName { get { return S("TableName"); } set { Set("TableName", value); } }
        public string TableDescription { get { return S("Descr"); } set { Set("Descr", value); } }
        public BoUTBTableType TableType { get { return E<BoUTBTableType>("ObjectType"); } set { Set("ObjectType", value); } }

        public bool GetByKey(string TableName) { return Load(TableName); }

        static string Columns(BoUTBTableType type)
        {
            switch (type)
            {
                case BoUTBTableType.bott_Document:
                    return "DocEntry INT PRIMARY KEY, DocNum INT, Period INT, Series INT, Canceled NVARCHAR(1) DEFAULT 'N', Status NVARCHAR(1) DEFAULT 'O', " +
                           "Object NVARCHAR(20), UserSign INT, CreateDate DATETIME, UpdateDate DATETIME, Creator NVARCHAR(8), Remark TEXT";
                case BoUTBTableType.bott_DocumentLines:
                    return "DocEntry INT, LineId INT, VisOrder INT, Object NVARCHAR(20), PRIMARY KEY (DocEntry, LineId)";
                case BoUTBTableType.bott_MasterData:
                    return "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE, DocEntry INT, Canceled NVARCHAR(1) DEFAULT 'N', " +
                           "Object NVARCHAR(20), UserSign INT, CreateDate DATETIME, UpdateDate DATETIME";
                case BoUTBTableType.bott_MasterDataLines:
                    return "Code NVARCHAR(50) COLLATE NOCASE, LineId INT, Object NVARCHAR(20), PRIMARY KEY (Code, LineId)";
                default:
                    return "Code NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, Name NVARCHAR(100) COLLATE NOCASE";
            }
        }

        protected override void BeforeAdd()
        {
            Set("TblNum", Schema.NextNumber(Company, "OUTB", "TblNum"));
        }

        public override int Add()
        {
            string name = TableName;
            if (Schema.Exists(Company, "@" + name))
                return Company.SetError(-2035, "This entry already exists in the following tables (@" + name + ")");
            int result = base.Add();
            // The table is created here with a direct SQLite CREATE TABLE, using the fixed column
            // set that Columns picks for the table type. The DI API instead has the Business One
            // server create the table in the company's SQL Server or HANA database.
            if (result == 0) Company.Execute("CREATE TABLE [@" + name + "] (" + Columns(TableType) + ")");
            return result;
        }

        public override int Remove()
        {
            string name = TableName;
            int result = base.Remove();
            if (result != 0) return result;
            Company.Execute("DROP TABLE IF EXISTS [@" + name + "]");
            Company.Execute("DELETE FROM CUFD WHERE TableID = @p0", "@" + name);
            Company.Execute("DELETE FROM UFD1 WHERE TableID = @p0", "@" + name);
            return 0;
        }
    }

    /// <summary>A user field: column U_NAME in its table and its row in CUFD (valid values in UFD1).</summary>
    internal class UserFieldMDObject : BusinessObject, UserFieldsMD
    {
        readonly ValidValueLines _validValues;

        public UserFieldMDObject(CompanyClass company) : base(company, "CUFD", "TableID", "FieldID")
        {
            _validValues = new ValidValueLines(this);
            LineSets.Add(_validValues);
        }

        // A user table may be named without its '@', as the client accepts it; it is stored as '@NAME'.
        public string TableName { get { return S("TableID"); } set { Set("TableID", Schema.TableOf(Company, value)); } }
        public string Name { get { return S("AliasID"); } set { Set("AliasID", value); } }
        public string Description { get { return S("Descr"); } set { Set("Descr", value); } }
        public BoFieldTypes Type { get { return (BoFieldTypes)Math.Max(0, "AMNDB".IndexOf(S("TypeID") == "" ? "A" : S("TypeID"), StringComparison.Ordinal)); } set { Set("TypeID", "AMNDB"[(int)value].ToString()); } }
        public BoFldSubTypes SubType { get { return C<BoFldSubTypes>("EditType"); } set { Set("EditType", value == BoFldSubTypes.st_None ? "" : ((char)value).ToString()); } }
        public int Size { get { return I("SizeID"); } set { Set("SizeID", value); } }
        public int EditSize { get { return I("EditSize"); } set { Set("EditSize", value); } }
        public string DefaultValue { get { return S("Dflt"); } set { Set("Dflt", value); } }
        public BoYesNoEnum Mandatory { get { return YN("NotNull"); } set { Set("NotNull", value); } }
        public string LinkedTable { get { return S("RTable"); } set { Set("RTable", value); } }
        public int FieldID { get { return I("FieldID"); } }
        public ValidValuesMD ValidValues { get { return _validValues; } }

        public bool GetByKey(string TableName, int FieldID) { return Load(TableName, FieldID); }

        /// <summary>The column's type; a time (date field of subtype time) is a number HHmm, as the client keeps it.</summary>
        static string SqlType(BoFieldTypes type, BoFldSubTypes subType, int size)
        {
            switch (type)
            {
                case BoFieldTypes.db_Memo: return "TEXT";
                case BoFieldTypes.db_Numeric: return "INT";
                case BoFieldTypes.db_Date: return subType == BoFldSubTypes.st_Time ? "SMALLINT" : "DATETIME";
                case BoFieldTypes.db_Float: return "REAL";
                default: return "NVARCHAR(" + Math.Max(1, size) + ") COLLATE NOCASE";
            }
        }

        public override int Add()
        {
            string table = TableName, column = "U_" + Name;
            if (!Schema.Exists(Company, table))
                return Company.SetError(-1, "Table '" + table + "' not found");
            if (Schema.Columns(Company, table).ContainsKey(column))
                return Company.SetError(-2035, "This entry already exists in the following tables (CUFD)");
            if (S("TypeID") == "") Type = BoFieldTypes.db_Alpha;
            if (EditSize == 0) EditSize = Size;
            if (Size == 0) Size = EditSize;
            Set("FieldID", Convert.ToInt32(Company.Scalar("SELECT IFNULL(MAX(FieldID) + 1, 0) FROM CUFD WHERE TableID = @p0", table)));
            int i = 0;
            foreach (var row in _validValues.Rows.Where(r => r.Count > 0)) row["IndexID"] = i++;
            int result = base.Add();
            if (result == 0)
            {
                string dflt = DefaultValue == "" ? "" : " DEFAULT '" + DefaultValue.Replace("'", "''") + "'";
                foreach (var each in Sharing(table).Where(t => !Schema.Columns(Company, t).ContainsKey(column)))
                    Company.Execute("ALTER TABLE [" + each + "] ADD COLUMN [" + column + "] " + SqlType(Type, SubType, EditSize) + dflt);
            }
            return result;
        }

        public override int Remove()
        {
            string table = TableName, column = "U_" + Name;
            int result = base.Remove();
            if (result == 0)
                foreach (var each in Sharing(table).Where(t => Schema.Columns(Company, t).ContainsKey(column)))
                    Company.Execute("ALTER TABLE [" + each + "] DROP COLUMN [" + column + "]");
            return result;
        }

        /// <summary>The table and those like it (a field on OINV is one on every marketing document).</summary>
        IEnumerable<string> Sharing(string table)
        {
            string[] alike;
            return new[] { table }.Concat(CompanyClass.Alike.TryGetValue(table, out alike) ? alike.Where(t => Schema.Exists(Company, t)) : new string[0]);
        }

        class ValidValueLines : LineSet, ValidValuesMD
        {
            public ValidValueLines(BusinessObject owner) : base(owner, "UFD1", "IndexID") { }

            public string Value { get { return S("FldValue"); } set { Set("FldValue", value); } }
            public string Description { get { return S("Descr"); } set { Set("Descr", value); } }
        }
    }

    /// <summary>A user key: a unique or plain index on the table, registered in OUKD with its columns in UKD1.</summary>
    internal class UserKeyMDObject : BusinessObject, UserKeysMD
    {
        readonly KeyElements _elements;

        public UserKeyMDObject(CompanyClass company) : base(company, "OUKD", "TableName", "KeyId")
        {
            _elements = new KeyElements(this);
            LineSets.Add(_elements);
        }

        // A user table may be named without its '@', as the client accepts it; it is stored as '@NAME'.
        public string TableName { get { return S("TableName"); } set { Set("TableName", Schema.TableOf(Company, value)); Set("TableID", Schema.TableOf(Company, value)); } }
        public string KeyName { get { return S("KeyName"); } set { Set("KeyName", value); } }
        public int KeyIndex { get { return I("KeyId"); } }
        public BoYesNoEnum Unique { get { return YN("UniqueKey"); } set { Set("UniqueKey", value); } }
        public UserKeysMD_Elements Elements { get { return _elements; } }

        public bool GetByKey(string TableName, int KeyIndex) { return Load(Schema.TableOf(Company, TableName), KeyIndex); }

        public override int Add()
        {
            string table = "@" + TableName.TrimStart('@');
            if (!Schema.Exists(Company, table))
                return Company.SetError(-1, "Table '" + table + "' not found");
            if (Company.Scalar("SELECT KeyName FROM OUKD WHERE TableName = @p0 AND KeyName = @p1", TableName, KeyName) != null)
                return Company.SetError(-2035, "This entry already exists in the following tables (OUKD)");
            Set("KeyId", Convert.ToInt32(Company.Scalar("SELECT IFNULL(MAX(KeyId) + 1, 1) FROM OUKD WHERE TableName = @p0", TableName)));
            var columns = _elements.Rows.Where(r => r.Count > 0).Select(r => "[U_" + Convert.ToString(r["ColAlias"]) + "]").ToList();
            int result = base.Add();
            if (result != 0) return result;
            try
            {
                Company.Execute("CREATE " + (Unique == BoYesNoEnum.tYES ? "UNIQUE " : "") + "INDEX [" + table + "_" + KeyName + "] ON [" + table + "] (" + string.Join(", ", columns) + ")");
            }
            catch (SqliteException e)
            {
                base.Remove();
                return Fail(e);
            }
            return 0;
        }

        public override int Remove()
        {
            string index = "@" + TableName.TrimStart('@') + "_" + KeyName;
            int result = base.Remove();
            if (result == 0) Company.Execute("DROP INDEX IF EXISTS [" + index + "]");
            return result;
        }

        class KeyElements : LineSet, UserKeysMD_Elements
        {
            public KeyElements(BusinessObject owner) : base(owner, "UKD1", "ColAlias") { }

            public string ColumnAlias { get { return S("ColAlias"); } set { Set("ColAlias", value); } }
        }
    }

    /// <summary>A user-defined object: its row in OUDO with child tables in UDO1 and find columns in UDO2.</summary>
    internal class UserObjectMDObject : BusinessObject, UserObjectsMD
    {
        readonly ChildTableLines _children;
        readonly FindColumnLines _find;

        public UserObjectMDObject(CompanyClass company) : base(company, "OUDO", "Code")
        {
            _children = new ChildTableLines(this);
            _find = new FindColumnLines(this);
            LineSets.Add(_children);
            LineSets.Add(_find);
        }

        public string Code { get { return S("Code"); } set { Set("Code", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }
        public string TableName { get { return S("TableName"); } set { Set("TableName", value); } }
        public string LogTableName { get { return S("LogTable"); } set { Set("LogTable", value); } }
        public BoUDOObjType ObjectType { get { return E<BoUDOObjType>("TYPE"); } set { Set("TYPE", value); } }
        public BoYesNoEnum CanCancel { get { return YN("CanCancel"); } set { Set("CanCancel", value); } }
        public BoYesNoEnum CanClose { get { return YN("CanClose"); } set { Set("CanClose", value); } }
        public BoYesNoEnum CanDelete { get { return YN("CanDelete"); } set { Set("CanDelete", value); } }
        public BoYesNoEnum CanFind { get { return YN("CanFind"); } set { Set("CanFind", value); } }
        public BoYesNoEnum CanLog { get { return YN("CanLog"); } set { Set("CanLog", value); } }
        public BoYesNoEnum CanYearTransfer { get { return YN("CanYrTrnsf"); } set { Set("CanYrTrnsf", value); } }
        public BoYesNoEnum ManageSeries { get { return YN("MngSeries"); } set { Set("MngSeries", value); } }
        public BoYesNoEnum CanCreateDefaultForm { get { return YN("CanDefForm"); } set { Set("CanDefForm", value); } }
        public UserObjectMD_ChildTables ChildTables { get { return _children; } }
        public UserObjectMD_FindColumns FindColumns { get { return _find; } }

        public bool GetByKey(string Code) { return Load(Code); }

        public override int Add()
        {
            if (!Schema.Exists(Company, "@" + TableName.TrimStart('@')))
                return Company.SetError(-1, "Table '@" + TableName + "' not found");
            foreach (var yn in new[] { "CanCancel", "CanClose", "CanDelete", "CanFind", "CanLog", "CanYrTrnsf", "MngSeries", "CanDefForm" })
                if (S(yn) == "") Set(yn, "N");
            return base.Add();
        }

        class ChildTableLines : LineSet, UserObjectMD_ChildTables
        {
            public ChildTableLines(BusinessObject owner) : base(owner, "UDO1", "SonNum") { }

            public string TableName { get { return S("TableName"); } set { Set("TableName", value); Current["SonNum"] = Owner.LineSets[0].Rows.IndexOf(Current); } }
            public string LogTableName { get { return S("LogName"); } set { Set("LogName", value); } }
        }

        class FindColumnLines : LineSet, UserObjectMD_FindColumns
        {
            public FindColumnLines(BusinessObject owner) : base(owner, "UDO2", "ColumnNumber") { }

            public string ColumnAlias { get { return S("ColAlias"); } set { Set("ColAlias", value); Current["ColumnNumber"] = Owner.LineSets[1].Rows.IndexOf(Current) + 1; } }
            public string ColumnDescription { get { return S("ColumnDesc"); } set { Set("ColumnDesc", value); } }
        }
    }
}
