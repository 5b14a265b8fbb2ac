// Stand-in for the DI API's company object (SAPbobsCOM.Company / CompanyClass): the connection to the
// company database. Here the company database is a SQLite file: the path comes from the environment
// variable COMPANY_DB (default: company.db in the working directory); it is created on first connect and
// its client tables come from schema.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface ICompany
    {
        string Server { get; set; }
        string CompanyDB { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string DbUserName { get; set; }
        string DbPassword { get; set; }
        string LicenseServer { get; set; }
        bool UseTrusted { get; set; }
        BoSuppLangs language { get; set; }
        BoDataServerTypes DbServerType { get; set; }
        bool Connected { get; }
        string CompanyName { get; }
        bool InTransaction { get; }
        UserTables UserTables { get; }
        int Connect();
        void Disconnect();
        string GetContextCookie();
        int SetSboLoginContext(string strContext);
        void GetLastError(out int errCode, out string errMsg);
        int GetLastErrorCode();
        string GetLastErrorDescription();
        void StartTransaction();
        void EndTransaction(BoWfTransOpt endType);
        string GetNewObjectKey();
        object GetBusinessObject(BoObjectTypes Object);
        CompanyService GetCompanyService();
        Recordset GetCompanyList();
    }

    [ComImport, Guid("3BBF3A27-1B73-4B74-A3AB-5E8D5B21D56D"), CoClass(typeof(CompanyClass))]
    public interface Company : ICompany { }

    public class CompanyClass : ICompany, Company
    {
        SqliteConnection _db;
        string _context;
        int _errCode;
        string _errMsg = "";
        internal string NewObjectKey = "";

        public string Server { get; set; }
        public string CompanyDB { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DbUserName { get; set; }
        public string DbPassword { get; set; }
        public string LicenseServer { get; set; }
        public bool UseTrusted { get; set; }
        public BoSuppLangs language { get; set; }
        public BoDataServerTypes DbServerType { get; set; }
        public bool Connected { get { return _db != null; } }
        public bool InTransaction { get; private set; }

        /// <summary>The company database file: COMPANY_DB, or company.db in the working directory.</summary>
        public static string DatabasePath
        {
            get { return Environment.GetEnvironmentVariable("COMPANY_DB") is string p && p != "" ? p : Path.GetFullPath("company.db"); }
        }

        public string CompanyName
        {
            get { return Connected ? Convert.ToString(Scalar("SELECT CompnyName FROM OADM")) : ""; }
        }

        public UserTables UserTables { get { return new UserTablesCollection(this); } }

        /// <summary>
        /// Any new GUID is accepted as a cookie, and SetSboLoginContext stores whatever string it
        /// gets. Nothing is exchanged with a running client, unlike the DI API, where the context
        /// comes from the UI API for this cookie.
        /// </summary>
        public string GetContextCookie() { return Guid.NewGuid().ToString("N"); }

        public int SetSboLoginContext(string strContext) { _context = strContext; return 0; }

        /// <summary>Connects with a login context (single sign-on) or with a user and company database set.</summary>
        public int Connect()
        {
            // Password, DbUserName, DbPassword, LicenseServer, DbServerType, UseTrusted and
            // language are never checked or used here. The DI API logs on to the database server
            // and the license server with them and fails on a wrong password.
            if (_context == null && (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(CompanyDB)))
                return SetError(-111, "Connection context or user name and company database are required");
            // a login context may name the company database and the user: "…;database=PATH;user=CODE"
            string path = Setting(_context, "database"), user = Setting(_context, "user");
            if (!string.IsNullOrEmpty(user)) UserName = user;
            try
            {
                _db = Open(string.IsNullOrEmpty(path) ? DatabasePath : path);
            }
            catch (Exception e)
            {
                return SetError(-119, e.Message);
            }
            if (string.IsNullOrEmpty(UserName))
                UserName = Convert.ToString(Scalar("SELECT USER_CODE FROM OUSR ORDER BY INTERNAL_K LIMIT 1"));
            // CompanyDB is always replaced by the database file's name without its extension,
            // whatever the caller set. The DI API keeps the name it was given.
            CompanyDB = Path.GetFileNameWithoutExtension(_db.DataSource ?? DatabasePath);
            // the database server the company lives on (the SQL Server stand-in): setting COMPANY_SERVER
            if (string.IsNullOrEmpty(Server)) Server = Environment.GetEnvironmentVariable("COMPANY_SERVER");
            return SetError(0, "");
        }

        static string Setting(string context, string name)
        {
            var m = Regex.Match(context ?? "", @"(?:^|;)\s*" + name + @"=([^;]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The tables the schema makes "like" a table (the marketing documents like OINV, …): they share its fields.</summary>
        internal static readonly Dictionary<string, string[]> Alike = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Opens the company database file, creating it and the client's tables on first use.</summary>
        internal static SqliteConnection Open(string path)
        {
            SqlFunctions.Register();
            var db = new SqliteConnection("Data Source=" + path + ";DefaultTimeout=30");
            db.Open();
            string schema;
            using (var stream = typeof(CompanyClass).Assembly.GetManifestResourceStream("SAPbobsCOM.schema.sql"))
            using (var reader = new StreamReader(stream))
                schema = reader.ReadToEnd();
            // the tables first; the rows a new database starts with (the INSERTs at the end) after the columns
            int rows = schema.IndexOf("\nINSERT ", StringComparison.Ordinal);
            Run(db, schema.Substring(0, rows));
            // "-- like TABLE: A B C": A, B and C get TABLE's columns
            var tables = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(schema, @"^CREATE TABLE IF NOT EXISTS (\w+) \((.*?)\n\);", RegexOptions.Multiline | RegexOptions.Singleline))
                tables[m.Groups[1].Value] = m.Groups[2].Value;
            foreach (Match m in Regex.Matches(schema, @"^-- like (\w+): (.*)$", RegexOptions.Multiline))
            {
                Alike[m.Groups[1].Value] = m.Groups[2].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var table in Alike[m.Groups[1].Value])
                {
                    tables[table] = tables[m.Groups[1].Value];
                    Run(db, "CREATE TABLE IF NOT EXISTS " + table + " (" + tables[table] + ")");
                }
            }
            // a database made from an older schema gets the columns added since
            foreach (var table in tables)
            {
                var have = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = new SqliteCommand("SELECT name FROM pragma_table_info('" + table.Key + "')", db))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) have.Add(r.GetString(0));
                foreach (Match c in Regex.Matches(table.Value, @"(?:^|,)\s*(\[?(\w+)\]?\s+[A-Z]+(?:\s*\(\d+\))?)"))
                    if (c.Groups[2].Value != "PRIMARY" && !have.Contains(c.Groups[2].Value))
                        Run(db, "ALTER TABLE " + table.Key + " ADD COLUMN " + c.Groups[1].Value);
            }
            Run(db, schema.Substring(rows));
            return db;
        }

        static void Run(SqliteConnection db, string sql)
        {
            using (var cmd = new SqliteCommand(sql, db)) cmd.ExecuteNonQuery();
        }

        public void Disconnect()
        {
            if (_db != null) _db.Dispose();
            _db = null;
            InTransaction = false;
        }

        public void GetLastError(out int errCode, out string errMsg)
        {
            errCode = _errCode;
            errMsg = _errMsg;
        }

        public int GetLastErrorCode() { return _errCode; }

        public string GetLastErrorDescription() { return _errMsg; }

        internal int SetError(int code, string message)
        {
            _errCode = code;
            _errMsg = message;
            return code;
        }

        public void StartTransaction()
        {
            if (InTransaction) throw new COMException("Transaction already started", -1);
            Execute("BEGIN");
            InTransaction = true;
        }

        public void EndTransaction(BoWfTransOpt endType)
        {
            if (!InTransaction) throw new COMException("No active transaction", -1);
            Execute(endType == BoWfTransOpt.wf_Commit ? "COMMIT" : "ROLLBACK");
            InTransaction = false;
        }

        public string GetNewObjectKey() { return NewObjectKey; }

        public object GetBusinessObject(BoObjectTypes Object)
        {
            return BusinessObjects.Create(this, Object);
        }

        public CompanyService GetCompanyService() { return new CompanyServiceObject(this); }

        /// <summary>The company databases on the server: here the one file.</summary>
        public Recordset GetCompanyList()
        {
            var rs = new RecordsetClass(this, Open(DatabasePath));
            rs.DoQuery("SELECT '" + Path.GetFileNameWithoutExtension(DatabasePath).Replace("'", "''") +
                       "' AS dbName, CompnyName AS cmpName, '' AS versStr, '' AS dbUser FROM OADM");
            return rs;
        }

        internal SqliteConnection Db
        {
            get
            {
                if (_db == null) throw new COMException("You are not connected to a company", -1);
                return _db;
            }
        }

        internal SqliteCommand Command(string sql, params object[] args)
        {
            var cmd = new SqliteCommand(sql, Db);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, Sql.ToDb(args[i]));
            return cmd;
        }

        internal int Execute(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        internal object Scalar(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args))
            {
                var v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }
    }
}
