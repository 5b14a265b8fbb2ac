// Part of the SQL Server stand-in: one client connection (pre-login, login, SQL batches, sp_executesql
// calls, attention) and the T-SQL it runs on the database files. The statements run through the DI API
// stand-in's T-SQL runner (stubs/SAPbobsCOM/Sql.cs); what SQL Server has beyond it (USE, CREATE DATABASE,
// COL_LENGTH, INFORMATION_SCHEMA.TABLES, sys.databases, column types in brackets, IDENTITY, ON [PRIMARY],
// ADD CONSTRAINT … UNIQUE, RPC parameters) is taken here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using SAPbobsCOM;

namespace SqlServer
{
    /// <summary>PARAM('@name'): the value of a parameter of the running sp_executesql call.</summary>
    [SqliteFunction(Name = "PARAM", Arguments = 1, FuncType = FunctionType.Scalar)]
    class Param : SqliteFunction
    {
        /// <summary>
        /// Batch sets this before any statement of a request runs, and PARAM reads it when SQLite
        /// calls the function; ThreadStatic gives each thread its own parameters, so sessions on
        /// other threads cannot see them.
        /// </summary>
        [ThreadStatic] public static Dictionary<string, object> Values;

        public override object Invoke(object[] args)
        {
            object value = null;
            // A name that is not a parameter, or no parameters at all, gives null, which SQLite
            // takes as NULL.
            Values?.TryGetValue((string)args[0], out value);
            return value;
        }
    }

    /// <summary>An error of the server's own, with its number.</summary>
    class SqlError : Exception
    {
        public readonly int Number;

        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    class Session
    {
        static readonly RegexOptions I = RegexOptions.IgnoreCase;

        /// <summary>SQLite's messages and the SQL Server error each stands for.</summary>
        static readonly string[][] Errors =
        {
            new[] { @"no such table: (?:\w+\.)?(\S+)", "208", "Invalid object name '{0}'." },
            new[] { @"no such column: (\S+)", "207", "Invalid column name '{0}'." },
            new[] { @"(?:table|index) \[?(\w+)\]? already exists", "2714", "There is already an object named '{0}' in the database." },
            new[] { @"UNIQUE constraint failed: (\w+)\.(\w+)", "2627", "Violation of UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.{0}'." },
            new[] { @"NOT NULL constraint failed: (\w+)\.(\w+)", "515", "Cannot insert the value NULL into column '{1}', table '{0}'; column does not allow nulls. INSERT fails." },
            new[] { @"duplicate column name: (\w+)", "2705", "Column names in each table must be unique. Column name '{0}' is specified more than once." },
            new[] { "near \"([^\"]*)\": syntax error", "102", "Incorrect syntax near '{0}'." },
        };

        readonly TcpClient _client;
        readonly Stream _stream;
        /// <summary>
        /// One connection per database name, case-insensitive, so USE foo and USE FOO share one;
        /// all are disposed by Reset.
        /// </summary>
        readonly Dictionary<string, SqliteConnection> _open = new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Used until a login replaces it with the size the client asks for.
        /// </summary>
        int _packetSize = 4096;
        /// <summary>
        /// _login is the database chosen at login, which Reset returns to; _database is the one
        /// statements run on, changed by USE.
        /// </summary>
        string _login, _database;
        /// <summary>
        /// A fresh token buffer for each message, so every message gets exactly one reply.
        /// </summary>
        Tokens _out;
        /// <summary>
        /// The DONE kind that ends statements inside Batch and Execute: DoneInProc within an RPC
        /// call, so that the final DoneProc closes the call, and Done within a plain batch.
        /// </summary>
        byte _done;

        public Session(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>The file of a database, whatever the case of its name; null when there is none.</summary>
        public static string File(string database)
        {
            // For example "sales" finds "Sales.db" in Program.Data and gives its full path.
            return Directory.GetFiles(Program.Data, "*.db").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), database, StringComparison.OrdinalIgnoreCase));
        }

        public void Run()
        {
            try
            {
                // Runs until Message.Read gives null; an IOException also ends the loop quietly.
                for (Message m; (m = Message.Read(_stream)) != null;)
                {
                    _out = new Tokens();
                    bool open = true;
                    // a pooled connection taken again: back to the login's database
                    if ((m.Status & 0x18) != 0) Reset();
                    // 0x12 is pre-login, 0x10 LOGIN7, 0x06 attention (answered with DONE status
                    // 0x20, DONE_ATTN), and anything else goes to Request, which handles SQL
                    // batches (1) and RPC (3).
                    if (m.Type == 0x12) PreLogin();
                    else if (m.Type == 0x10) open = Login(m.Data);
                    else if (m.Type == 0x06) _out.EndOfStatement(Tokens.Done, 0x20, 0, 0);
                    else Request(m);
                    // Sent after Login has run, so a login reply already goes out with the packet
                    // size the client asked for.
                    _out.Send(_stream, _packetSize);
                    // A refused login closes the connection, but only after its error has been
                    // sent.
                    if (!open) break;
                }
            }
            catch (IOException) { }
            finally
            {
                // Runs on every exit; disposing the connections also drops their temp view and
                // table, which Database makes again on the next open.
                Reset();
                _client.Close();
            }
        }

        void Reset()
        {
            foreach (var db in _open.Values) db.Dispose();
            _open.Clear();
            _database = _login;
        }

        /// <summary>Answers with version 14.0, encryption not supported (no TLS at all), the instance asked for, no MARS.</summary>
        void PreLogin()
        {
            var values = new[] { new byte[] { 14, 0, 0x0C, 0x1C, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] options = { 0, 1, 2, 4 };
            // The option table takes 5 bytes per option plus the 0xFF terminator, so the values
            // start at 4 * 5 + 1 = 21: VERSION at 21 (6 bytes), ENCRYPTION at 27, INSTOPT at 28,
            // MARS at 29.
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                // Each entry is the option token, the value's offset as two big-endian bytes and
                // its length as two big-endian bytes, whose high byte is always 0 here.
                _out.W.Write(new[] { options[i], (byte)(offset >> 8), (byte)offset, (byte)0, (byte)values[i].Length });
                offset += values[i].Length;
            }
            _out.W.Write((byte)0xFF);
            foreach (var v in values) _out.W.Write(v);
        }

        /// <summary>LOGIN7: the one user with its password, on an existing database; false when refused.</summary>
        bool Login(byte[] p)
        {
            // LOGIN7 gives each string as a UInt16 offset and a UInt16 length in characters, hence
            // the doubling for UTF-16; 40 is the user name and 68 the database.
            Func<int, string> text = at => Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, at), BitConverter.ToUInt16(p, at + 2) * 2);
            string user = text(40), database = text(68);
            // the password's bytes have their halves swapped and are XORed with A5
            var password = new byte[BitConverter.ToUInt16(p, 46) * 2];
            for (int i = 0; i < password.Length; i++)
            {
                // The password's offset is at 44 and its length at 46; decoding XORs first and
                // then swaps, e.g. 0xB3 ^ 0xA5 = 0x16, swapped to 0x61 ('a'); the byte cast drops
                // the bits that b << 4 pushes out.
                int b = p[BitConverter.ToUInt16(p, 44) + i] ^ 0xA5;
                password[i] = (byte)(b << 4 | b >> 4);
            }
            // Bit 0x80 of OptionFlags2 asks for integrated security, which is always refused.
            bool integrated = (p[25] & 0x80) != 0;
            string file = File(database == "" ? "master" : database);
            // A right user on a missing database gets 4060 without any password check, and then
            // also 18456 below, since file is null.
            if (!integrated && file == null && string.Equals(user, Program.User, StringComparison.OrdinalIgnoreCase))
                _out.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            if (integrated || file == null || !string.Equals(user, Program.User, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(password) != Program.Password)
            {
                _out.Error(18456, 14, "Login failed for user '" + user + "'.");
                _out.EndOfStatement(Tokens.Done, 2, 0, 0);
                return false;
            }
            // Takes the file's own spelling, not the client's.
            _login = _database = Path.GetFileNameWithoutExtension(file);
            // Offset 8 of LOGIN7 is the packet size; the env change reports the new size and then
            // the old one.
            string size = BitConverter.ToInt32(p, 8).ToString(CultureInfo.InvariantCulture);
            _out.EnvChange(1, _database, "master");
            _out.EnvChangeCollation();
            _out.LoginAck();
            _out.EnvChange(4, size, _packetSize.ToString(CultureInfo.InvariantCulture));
            _out.EndOfStatement(Tokens.Done, 0, 0, 0);
            _packetSize = int.Parse(size);
            return true;
        }

        /// <summary>A SQL batch, or an RPC call of sp_executesql (by name or as procedure 10) with its parameters.</summary>
        void Request(Message m)
        {
            // Type 3 is an RPC call and type 1 a SQL batch; any other type is refused with error
            // 0.
            bool rpc = m.Type == 3;
            _done = rpc ? Tokens.DoneInProc : Tokens.Done;
            var r = new BinaryReader(new MemoryStream(m.Data));
            Func<int, string> chars = n => Encoding.Unicode.GetString(r.ReadBytes(n * 2));
            try
            {
                if (m.Type != 1 && !rpc) throw new SqlError(0, "The request type " + m.Type + " is not supported.");
                // Skips ALL_HEADERS, whose Int32 total length counts its own 4 bytes.
                r.ReadBytes(r.ReadInt32() - 4);
                var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                string sql;
                // The rest of a batch message is UTF-16 text, 2 bytes per character.
                if (!rpc) sql = chars((int)(m.Data.Length - r.BaseStream.Position) / 2);
                else
                {
                    int length = r.ReadUInt16();
                    // 0xFFFF means a procedure number follows instead of a name; 10 is
                    // sp_executesql, and any other number gives "" and error 2812.
                    string proc = length == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : chars(length);
                    if (!string.Equals(proc, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                        throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
                    r.ReadUInt16();
                    var values = new List<object>();
                    var names = new List<string>();
                    while (r.BaseStream.Position < r.BaseStream.Length)
                    {
                        // Each parameter is a name length in characters, the name, one status
                        // byte, and a typed value read by Tokens.ReadValue.
                        names.Add(chars(r.ReadByte()));
                        r.ReadByte();
                        values.Add(Tokens.ReadValue(r));
                    }
                    sql = (string)values[0];
                    // Value 0 is the statement and value 1 its parameter declarations, which are
                    // not used; for values "SELECT @a", "@a int", 5 this gives parameters {@a: 5},
                    // looked up regardless of case.
                    for (int i = 2; i < values.Count; i++) parameters[names[i]] = values[i] == null ? null : Sql.ToDb(values[i]);
                }
                Batch(sql, parameters);
                if (rpc)
                {
                    // RETURNSTATUS token 0x79 with an Int32 status of 0, before DoneProc ends the
                    // call.
                    _out.W.Write((byte)0x79);
                    _out.W.Write(0);
                }
                _out.EndOfStatement(rpc ? Tokens.DoneProc : Tokens.Done, 0, 0, 0);
            }
            catch (Exception e)
            {
                var own = e as SqlError;
                // Own errors keep their number; otherwise the first Errors pattern that matches
                // gives number and text, e.g. "no such table: main.Items" gives 208 "Invalid
                // object name 'Items'."; anything else is logged and sent as 50000 with its own
                // message.
                var known = Errors.Select(x => new { x, m = Regex.Match(e.Message, x[0]) }).FirstOrDefault(x => x.m.Success);
                if (own == null && known == null) Console.Error.WriteLine("[sqlserver] " + e);
                _out.Error(own?.Number ?? (known != null ? int.Parse(known.x[1]) : 50000), 16,
                           known != null ? string.Format(known.x[2], known.m.Groups[1].Value, known.m.Groups[2].Value) : e.Message);
                // Status 2 is DONE_ERROR; the error has severity 16.
                _out.EndOfStatement(rpc ? Tokens.DoneProc : Tokens.Done, 2, 0, 0);
            }
        }

        /// <summary>Runs a batch: the statements between its USEs each on their database.</summary>
        void Batch(string sql, Dictionary<string, object> parameters)
        {
            Param.Values = parameters;
            int pos = 0;
            // String literals are matched too, and they have no group 1, so a USE inside quotes is
            // skipped.
            foreach (Match m in Regex.Matches(sql, @"'(?:[^']|'')*'|\bUSE\s+(\[[^\]]+\]|\w+)", I))
            {
                if (!m.Groups[1].Success) continue;
                // For "SELECT 1; USE [B]; SELECT 2" this runs "SELECT 1; " on the current
                // database, switches to B, and then runs "; SELECT 2" there.
                Run(sql.Substring(pos, m.Index - pos), parameters);
                string name = m.Groups[1].Value.Trim('[', ']'), file = File(name), old = _database;
                if (file == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
                _database = Path.GetFileNameWithoutExtension(file);
                _out.EnvChange(1, _database, old);
                // Status 1 is DONE_MORE, since more tokens follow up to the batch's own final
                // DONE.
                _out.EndOfStatement(_done, 1, 0, 0);
                pos = m.Index + m.Length;
            }
            Run(sql.Substring(pos), parameters);
        }

        void Run(string sql, Dictionary<string, object> parameters)
        {
            // Blank pieces, such as the text between two USEs, open no connection.
            if (sql.Trim().Length == 0) return;
            var db = Database();
            // Replaced before the split on literals, because its arguments are literals; e.g. a
            // column declared nvarchar(50) turns the call into 200.
            sql = Regex.Replace(sql, @"COL_LENGTH\s*\(\s*'((?:[^']|'')*)'\s*,\s*'((?:[^']|'')*)'\s*\)", m => ColumnLength(db, m.Groups[1].Value, m.Groups[2].Value), I);
            // the parts outside string literals
            var parts = Regex.Split(sql, "('(?:[^']|'')*')");
            // Regex.Split keeps the captured literals at odd indexes, so "a 'b' c" gives "a ",
            // "'b'", " c", and only code is rewritten, never text in quotes.
            for (int i = 0; i < parts.Length; i += 2) parts[i] = ToSqlite(parts[i], parameters);
            sql = string.Concat(parts);
            // The sys.databases table stays empty until a statement names it, and is filled again
            // each time one does.
            if (Regex.IsMatch(sql, @"\bsys\.databases\b", I)) ListDatabases(db);
            // Sql.Run calls Execute once for each statement it hands over.
            Sql.Run(sql, db, Execute);
        }

        static string ToSqlite(string code, Dictionary<string, object> parameters)
        {
            code = Regex.Replace(code, @"\bON\s+\[PRIMARY\]", "", I);
            // Brackets go only from a type name that follows a name or ], so "[Name]
            // [nvarchar](50)" becomes "[Name] nvarchar(50)".
            code = Regex.Replace(code, @"(?<=[\]\w]\s+)\[(int|n?varchar|n?char|varbinary|datetime)\]", "$1", I);
            // Dropping (max) leaves nvarchar(max) as nvarchar, which ColumnLength then reports as
            // -1 for want of a size.
            code = Regex.Replace(code, @"\(\s*max\s*\)", "", I);
            // Matches only when PRIMARY KEY follows the IDENTITY; the seed and increment are not
            // carried over.
            code = Regex.Replace(code, @"\b(?:big)?int\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(?:\s+NOT\s+NULL)?\s+PRIMARY\s+KEY\b", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            code = Regex.Replace(code, @"\bALTER\s+TABLE\s+(\S+)\s+ADD\s+CONSTRAINT\s+(\S+)\s+UNIQUE\s*\(", "CREATE UNIQUE INDEX $2 ON $1(", I);
            // Brackets turn the name into the temp view that Database creates.
            code = Regex.Replace(code, @"\bINFORMATION_SCHEMA\.(\w+)", "[INFORMATION_SCHEMA.$1]", I);
            // Only names that are parameters become PARAM calls; the lookbehind leaves @@ names
            // such as @@ROWCOUNT alone.
            return Regex.Replace(code, @"(?<!@)@\w+", m => parameters.ContainsKey(m.Value) ? "PARAM('" + m.Value + "')" : m.Value);
        }

        /// <summary>The current database's connection, with its INFORMATION_SCHEMA.TABLES and sys.databases.</summary>
        SqliteConnection Database()
        {
            SqliteConnection db;
            // Connections are kept until Reset, so the temp objects below are made once per open.
            if (_open.TryGetValue(_database, out db)) return db;
            db = new SqliteConnection("Data Source=" + File(_database) + ";DefaultTimeout=30");
            db.Open();
            // TEMP objects live only in their own connection, so each new connection makes them;
            // the view lists main's tables and views, always in schema dbo, without SQLite's own
            // sqlite_ tables.
            using (var cmd = new SqliteCommand("CREATE TEMP VIEW [INFORMATION_SCHEMA.TABLES] AS SELECT '" + _database.Replace("'", "''") + "' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, " +
                                               "name AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM main.sqlite_master " +
                                               "WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%'; CREATE TEMP TABLE [sys.databases] (name nvarchar(128), database_id int)", db))
                cmd.ExecuteNonQuery();
            return _open[_database] = db;
        }

        /// <summary>sys.databases: the database files, master first.</summary>
        static void ListDatabases(SqliteConnection db)
        {
            // Ids follow this order, so files master, b and A give master 1, A 2, b 3; an id
            // changes when files are added.
            var names = Directory.GetFiles(Program.Data, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n != "master").ThenBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
            // Rows are cleared and written again on every query that names sys.databases.
            using (var cmd = new SqliteCommand("DELETE FROM temp.[sys.databases]", db)) cmd.ExecuteNonQuery();
            for (int i = 0; i < names.Count; i++)
                using (var cmd = new SqliteCommand("INSERT INTO temp.[sys.databases] VALUES (@name, @id)", db))
                {
                    cmd.Parameters.AddWithValue("@name", names[i]);
                    cmd.Parameters.AddWithValue("@id", i + 1);
                    cmd.ExecuteNonQuery();
                }
        }

        /// <summary>COL_LENGTH: the column's length in bytes as its declared type gives it (-1 for max), NULL when there is no such column.</summary>
        static string ColumnLength(SqliteConnection db, string table, string column)
        {
            string type;
            using (var cmd = new SqliteCommand("SELECT type FROM pragma_table_info(@table) WHERE name = @column COLLATE NOCASE", db))
            {
                // Drops a dbo. prefix and any brackets, so "[dbo].[Items]" becomes "Items".
                cmd.Parameters.AddWithValue("@table", Regex.Replace(table, @"^\[?dbo\]?\.|[\[\]]", "", I));
                cmd.Parameters.AddWithValue("@column", column);
                type = cmd.ExecuteScalar() as string;
            }
            // Returned as SQL text, so the call becomes NULL in the statement.
            if (type == null) return "NULL";
            string t = type.ToLowerInvariant();
            var size = Regex.Match(t, @"\((\d+)\)");
            int n = size.Success ? int.Parse(size.Groups[1].Value) : -1;
            // nvarchar(50) gives 100 and nvarchar with no size -1; varchar(20) gives 20; bigint,
            // date types and float give 8, bit 1, and any other type 4.
            return (t.StartsWith("n") && t.Contains("char") ? (n < 0 ? -1 : 2 * n) : t.Contains("char") || t.Contains("binary") ? n
                  : t.StartsWith("bigint") || t.StartsWith("date") || t.StartsWith("float") ? 8 : t.StartsWith("bit") ? 1 : 4).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one statement (as Sql.Run hands it over) and writes its result set or row count.</summary>
        void Execute(SqliteCommand cmd)
        {
            // Group 1 is the statement's first word and group 2 a database name after CREATE
            // DATABASE.
            var m = Regex.Match(cmd.CommandText, @"^\s*(\w+)(?:\s+DATABASE\s+\[?([^\]\s;]+))?", I);
            string verb = m.Groups[1].Value.ToUpperInvariant();
            if (verb == "CREATE" && m.Groups[2].Success)
            {
                if (File(m.Groups[2].Value) != null) throw new SqlError(1801, "Database '" + m.Groups[2].Value + "' already exists. Choose a different database name.");
                // An empty file, which SQLite opens as an empty database.
                System.IO.File.Create(Path.Combine(Program.Data, m.Groups[2].Value + ".db")).Dispose();
                _out.EndOfStatement(_done, 1, 0, 0);
                return;
            }
            // 0xC3, 0xC4 and 0xC5 are TDS's current-command codes for INSERT, DELETE and UPDATE; 0
            // means another kind of statement.
            ushort command = verb == "INSERT" ? (ushort)0xC3 : verb == "DELETE" ? (ushort)0xC4 : verb == "UPDATE" ? (ushort)0xC5 : (ushort)0;
            using (var r = cmd.ExecuteReader())
            {
                if (r.FieldCount == 0)
                {
                    r.Close();
                    // Status 0x11 is DONE_MORE with DONE_COUNT, so a row count is sent only for
                    // INSERT, DELETE and UPDATE.
                    _out.EndOfStatement(_done, (ushort)(command == 0 ? 1 : 0x11), command, command == 0 ? 0 : r.RecordsAffected);
                    return;
                }
                var names = new List<string>();
                var types = new List<string>();
                for (int i = 0; i < r.FieldCount; i++)
                {
                    names.Add(r.GetName(i));
                    types.Add(r.GetDataTypeName(i));
                }
                // All rows are read before anything is written, because Kind needs the values to
                // type expression columns.
                var rows = new List<object[]>();
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rows.Add(row);
                }
                _out.Rows(names, new string(types.Select((t, i) => Kind(t, rows.Select(row => row[i]))).ToArray()), rows);
                // 0xC1 marks a SELECT, with its row count.
                _out.EndOfStatement(_done, 0x11, 0xC1, rows.Count);
            }
        }

        /// <summary>The column's type: its declared type, or for an expression the type of its values.</summary>
        static char Kind(string declared, IEnumerable<object> values)
        {
            string t = (declared ?? "").ToUpperInvariant();
            var first = values.FirstOrDefault(v => v != null);
            // An expression column takes its type from its first non-null value; with none it is
            // TEXT, so 's'.
            if (t == "" || t == "NULL")
                t = first is bool ? "BIT" : first is long || first is int ? "INT" : first is double ? "FLOAT" : first is byte[] ? "BLOB" : first is DateTime ? "DATETIME" : "TEXT";
            // Order matters: BIT comes before INT, and DATE or TIME before the later checks, so
            // DATETIME gives 'd'.
            if (t.Contains("BIT")) return 'b';
            // An int column becomes 'I' when its type says BIG or any value's magnitude passes
            // int.MaxValue, e.g. 3000000000.
            if (t.Contains("INT")) return t.Contains("BIG") || values.Any(v => v != null && Math.Abs(Convert.ToInt64(v, CultureInfo.InvariantCulture)) > int.MaxValue) ? 'I' : 'i';
            if (t.Contains("DATE") || t.Contains("TIME")) return 'd';
            if (t.Contains("BINARY") || t.Contains("BLOB") || t.Contains("IMAGE")) return 'x';
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB") || t.Contains("DEC") || t.Contains("NUM") || t.Contains("MONEY")) return 'f';
            return 's';
        }
    }
}
