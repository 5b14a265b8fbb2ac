// Stand-in for the DI API's user tables (Company.UserTables, UserTable): the rows of a user-defined
// table "@NAME" (Code, Name and its U_ fields) in the company database.
using System;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public interface IUserTables
    {
        int Count { get; }
        UserTable Item(object Index);
    }

    public interface UserTables : IUserTables { }

    public interface IUserTable
    {
        string TableName { get; }
        string TableDescription { get; }
        string Code { get; set; }
        string Name { get; set; }
        UserFields UserFields { get; }
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string Code);
        string GetAsXML();
        void SaveXML(ref string FileName);
        void SaveToFile(string FileName);
    }

    public interface UserTable : IUserTable { }

    /// <summary>The user tables registered in OUTB, by name (without "@") or position.</summary>
    internal class UserTablesCollection : UserTables
    {
        readonly CompanyClass _company;

        public UserTablesCollection(CompanyClass company) { _company = company; }

        public int Count { get { return Convert.ToInt32(_company.Scalar("SELECT COUNT(*) FROM OUTB")); } }

        public UserTable Item(object Index)
        {
            object name = Index is string s
                ? _company.Scalar("SELECT TableName FROM OUTB WHERE TableName = @p0 COLLATE NOCASE", s.TrimStart('@'))
                : _company.Scalar("SELECT TableName FROM OUTB ORDER BY TblNum LIMIT 1 OFFSET @p0", Convert.ToInt32(Index));
            if (name == null) throw new COMException("Invalid user table '" + Index + "'", -1);
            return new UserTableObject(_company, (string)name);
        }
    }

    internal class UserTableObject : BusinessObject, UserTable
    {
        readonly string _name;

        public UserTableObject(CompanyClass company, string name) : base(company, "@" + name, "Code") { _name = name; }

        public string TableName { get { return _name; } }
        public string TableDescription { get { return Convert.ToString(Company.Scalar("SELECT Descr FROM OUTB WHERE TableName = @p0", _name)); } }
        public string Code { get { return S("Code"); } set { Set("Code", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }

        public bool GetByKey(string Code) { return Load(Code); }

        public void SaveToFile(string FileName) { System.IO.File.WriteAllText(FileName, GetAsXML()); }
    }
}
