// Part of the DI API stand-in: runs the add-on's SQL Server batches (variables, control flow, cursors,
// stored procedures kept in the company database) as SQLite statements, and converts values between the
// client's types and the SQLite file's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal static class Sql
    {
        static readonly RegexOptions I = RegexOptions.IgnoreCase;
        static readonly Regex Keyword = new Regex(@"\G(DECLARE|SET\s+@|SELECT|UPDATE|INSERT|DELETE|IF|ELSE|WHILE|EXEC|EXECUTE|CREATE|DROP|ALTER|BEGIN|END|CASE|UNION|ALL|INTO|VALUES|OPEN|FETCH|CLOSE|DEALLOCATE)\b", RegexOptions.IgnoreCase);

        /// <summary>A running batch: its variables (declared type, value bound as a parameter) and cursors.</summary>
        class Scope
        {
            public readonly SqliteConnection Db;
            public readonly Action<SqliteCommand> Run;
            public readonly Dictionary<string, string> Vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            /// <summary>Declared cursors with their query; an open one also has the rows still to fetch.</summary>
            public readonly Dictionary<string, string> Cursors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly Dictionary<string, Queue<object[]>> Open = new Dictionary<string, Queue<object[]>>(StringComparer.OrdinalIgnoreCase);

            public Scope(SqliteConnection db, Action<SqliteCommand> run)
            {
                Db = db;
                Run = run;
                // Each Scope starts its own @@FETCH_STATUS at -1, so a procedure run by EXEC or
                // dynamic SQL sees a separate one. SQL Server instead keeps @@FETCH_STATUS global
                // to all cursors on the connection.
                Declare("@FETCH_STATUS", "int", -1);
            }

            public void Declare(string name, string type, object value = null)
            {
                Vars[name] = type;
                Set(name, value);
            }

            /// <summary>Sets a variable to a value converted to its declared type.</summary>
            public void Set(string name, object value)
            {
                string type;
                Vars.TryGetValue(name, out type);
                // The value is only converted to the client type of the declared type, so a
                // varchar(10) variable keeps a longer string whole. SQL Server cuts such a value
                // to the declared length.
                Values[name] = ToDb(FromDb(value, type));
            }

            /// <summary>A statement rewritten for SQLite with the variables it names bound.</summary>
            public SqliteCommand Command(string sql)
            {
                var cmd = new SqliteCommand(Rewrite(sql, TextVars(Vars)), Db);
                Bind(cmd, Values);
                return cmd;
            }

            /// <summary>The rows of a query, each value in the client's type for its column.</summary>
            public List<object[]> Rows(string sql)
            {
                var rows = new List<object[]>();
                using (var cmd = Command(sql))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = FromDb(r.IsDBNull(i) ? null : r.GetValue(i), r.GetDataTypeName(i));
                        rows.Add(row);
                    }
                return rows;
            }
        }

        /// <summary>
        /// Runs a T-SQL batch: DECLARE and SET @v = expression keep variables (bound as parameters), IF/ELSE,
        /// WHILE, BEGIN … END, EXEC ('dynamic sql'), stored procedures (CREATE/DROP PROCEDURE, EXEC name args),
        /// SELECT @v = …, SELECT … INTO table, a query in brackets, ALTER TABLE with several columns and cursors are followed here,
        /// every other statement is handed to 'run' rewritten for SQLite with the variables bound.
        /// </summary>
        public static void Run(string batch, SqliteConnection db, Action<SqliteCommand> run)
        {
            Run(batch, new Scope(db, run));
        }

        static void Run(string batch, Scope b)
        {
            // comments and table hints go, @@FETCH_STATUS is a variable of the batch
            batch = Regex.Replace(batch, @"('(?:[^']|'')*')|--[^\r\n]*|@(@FETCH_STATUS)\b|\bWITH\s*\(\s*(?:NOLOCK|ROWLOCK|UPDLOCK|HOLDLOCK|READPAST|TABLOCKX?)(?:\s*,\s*\w+)*\s*\)|\(\s*NOLOCK\s*\)",
                                  m => m.Groups[1].Success ? m.Value : m.Groups[2].Success ? m.Groups[2].Value : "", I);
            int pos = 0;
            while (Statement(batch, ref pos, b, true)) { }
        }

        static int Skip(string s, int pos)
        {
            while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == ';')) pos++;
            return pos;
        }

        static bool At(string s, int pos, string pattern, out Match m)
        {
            m = new Regex(@"\G" + pattern, I).Match(s, pos);
            return m.Success;
        }

        /// <summary>Runs (or, when 'exec' is false, skips) the statement at pos; false at the end of the batch.</summary>
        static bool Statement(string s, ref int pos, Scope b, bool exec)
        {
            pos = Skip(s, pos);
            Match m;
            if (pos >= s.Length || At(s, pos, @"(END|ELSE)\b", out m)) return false;
            if (At(s, pos, @"BEGIN\b(?!\s+TRAN)", out m))
            {
                pos += m.Length;
                while (Statement(s, ref pos, b, exec)) { }
                if (At(s, pos = Skip(s, pos), @"END\b", out m)) pos += m.Length;
            }
            else if (At(s, pos, @"DECLARE\s+(\w+)\s+(?:\w+\s+)*?CURSOR(?:\s+\w+)*?\s+FOR\s+", out m))
            {
                int end = StatementEnd(s, pos + m.Length, true);
                if (exec) b.Cursors[m.Groups[1].Value] = s.Substring(pos + m.Length, end - pos - m.Length);
                pos = end;
            }
            else if (At(s, pos, @"DECLARE\s+", out m))
            {
                pos += m.Length;
                // Only names and types are read, so an initializer such as DECLARE @n int = 5 ends
                // this loop and its '= 5' is handed on as a statement of its own. SQL Server gives
                // the variable that value.
                while (At(s, pos, @"\s*(@\w+)\s+(?:AS\s+)?(\w+(?:\s*\(\s*\w+\s*(?:,\s*\d+\s*)?\))?)\s*(,)?", out m))
                {
                    pos += m.Length;
                    if (exec) b.Declare(m.Groups[1].Value, m.Groups[2].Value);
                    if (!m.Groups[3].Success) break;
                }
            }
            else if (At(s, pos, @"SET\s+(@\w+)\s*=\s*", out m))
            {
                int end = StatementEnd(s, pos + m.Length, false);
                if (exec) b.Set(m.Groups[1].Value, Evaluate(s.Substring(pos + m.Length, end - pos - m.Length), b));
                pos = end;
            }
            else if (At(s, pos, @"SELECT\s+(?=@\w+\s*=)", out m))
            {
                int end = StatementEnd(s, pos, true);
                if (exec) Assign(s.Substring(pos + m.Length, end - pos - m.Length), b);
                pos = end;
            }
            else if (At(s, pos, @"(IF|WHILE)\b", out m))
            {
                // Only IF and WHILE are followed. BREAK and CONTINUE are not statements here and
                // reach SQLite as they stand, while in SQL Server they leave or restart the
                // innermost WHILE.
                bool loop = m.Groups[1].Value.ToUpperInvariant() == "WHILE";
                int condStart = pos + m.Length, condEnd = StatementEnd(s, condStart, false);
                string cond = s.Substring(condStart, condEnd - condStart);
                int body = condEnd;
                while (true)
                {
                    bool hold = exec && Truth(Evaluate("CASE WHEN " + cond + " THEN 1 ELSE 0 END", b));
                    pos = body;
                    Statement(s, ref pos, b, hold);
                    if (!loop)
                    {
                        int after = Skip(s, pos);
                        if (At(s, after, @"ELSE\b", out m))
                        {
                            pos = after + m.Length;
                            Statement(s, ref pos, b, exec && !hold);
                        }
                        break;
                    }
                    if (!hold) break;
                }
            }
            else if (At(s, pos, @"EXEC(?:UTE)?\s*\(", out m))
            {
                int end = StatementEnd(s, pos + m.Length - 1, false);
                if (exec)
                {
                    string inner = s.Substring(pos + m.Length - 1, end - pos - m.Length + 1);
                    Run(Convert.ToString(Evaluate(inner, b), CultureInfo.InvariantCulture), b.Db, b.Run);
                }
                pos = end;
            }
            else if (At(s, pos, @"EXEC(?:UTE)?\s+(\[?[\w.]+\]?)", out m))
            {
                int end = StatementEnd(s, pos + m.Length, false);
                if (exec)
                {
                    var args = new List<KeyValuePair<string, object>>();
                    foreach (var arg in Split(s.Substring(pos + m.Length, end - pos - m.Length)))
                    {
                        var named = Regex.Match(arg, @"^\s*(@\w+)\s*=\s*(.*?)(?:\s+OUT(?:PUT)?)?\s*$", I | RegexOptions.Singleline);
                        // OUTPUT is stripped and only the argument's value is passed, so a
                        // procedure's changes to an output parameter never reach the caller's
                        // variable. SQL Server writes them back.
                        string value = named.Success ? named.Groups[2].Value : Regex.Replace(arg, @"\s+OUT(?:PUT)?\s*$", "", I);
                        if (!Regex.IsMatch(value, @"^\s*DEFAULT\s*$", I))
                            args.Add(new KeyValuePair<string, object>(named.Success ? named.Groups[1].Value : null, Evaluate(value, b)));
                    }
                    Call(Name(m.Groups[1].Value), args, b.Db, b.Run);
                }
                pos = end;
            }
            else if (At(s, pos, @"CREATE\s+PROC(?:EDURE)?\s+(\[?[\w.]+\]?)", out m))
            {
                // the procedure's text runs to the end of the batch
                if (exec) CreateProcedure(Name(m.Groups[1].Value), s.Substring(pos), b.Db);
                pos = s.Length;
            }
            else if (At(s, pos, @"DROP\s+PROC(?:EDURE)?\s+(\[?[\w.]+\]?)", out m))
            {
                pos += m.Length;
                if (exec) DropProcedure(Name(m.Groups[1].Value), b.Db);
            }
            else if (At(s, pos, @"ALTER\s+TABLE\s+(\S+)\s+(ADD(?!\s+CONSTRAINT\b)(?:\s+COLUMN)?|DROP\s+COLUMN)\s+", out m))
            {
                // one statement per column, as SQLite takes them
                int end = StatementEnd(s, pos + m.Length, false);
                if (exec)
                    foreach (var column in Split(s.Substring(pos + m.Length, end - pos - m.Length)))
                        using (var cmd = b.Command("ALTER TABLE " + m.Groups[1].Value + (m.Groups[2].Value.StartsWith("ADD", StringComparison.OrdinalIgnoreCase) ? " ADD COLUMN " : " DROP COLUMN ") + column))
                            cmd.ExecuteNonQuery();
                pos = end;
            }
            else if (At(s, pos, @"(OPEN|CLOSE|DEALLOCATE)\s+(\w+)", out m))
            {
                pos += m.Length;
                if (exec) Cursor(m.Groups[1].Value.ToUpperInvariant(), m.Groups[2].Value, b);
            }
            else if (At(s, pos, @"FETCH\s+(?:NEXT\s+)?FROM\s+(\w+)\s+INTO\s+", out m))
            {
                int end = StatementEnd(s, pos + m.Length, false);
                if (exec) Fetch(m.Groups[1].Value, Split(s.Substring(pos + m.Length, end - pos - m.Length)), b);
                pos = end;
            }
            else if (At(s, pos, @"\((?=\s*SELECT\b)", out m))
            {
                // a query in brackets runs as the query
                int end = StatementEnd(s, pos + 1, true), inner = 0;
                Statement(s.Substring(pos + 1, end - pos - 1), ref inner, b, exec);
                pos = Math.Min(end + 1, s.Length);
            }
            else
            {
                int end = StatementEnd(s, pos, true);
                if (exec && !SelectInto(s.Substring(pos, end - pos), b))
                    using (var cmd = b.Command(s.Substring(pos, end - pos))) b.Run(cmd);
                pos = end;
            }
            return true;
        }

        static ICollection<string> TextVars(Dictionary<string, string> vars)
        {
            var text = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var v in vars) if (TypeOf(v.Value) == typeof(string)) text.Add(v.Key);
            return text;
        }

        static object Evaluate(string expr, Scope b)
        {
            using (var cmd = b.Command("SELECT " + expr)) return cmd.ExecuteScalar();
        }

        static bool Truth(object v) { return v != null && !(v is DBNull) && Convert.ToInt64(v) != 0; }

        static void Bind(SqliteCommand cmd, Dictionary<string, object> values)
        {
            foreach (var kv in values)
                if (Regex.IsMatch(cmd.CommandText, Regex.Escape(kv.Key) + @"\b", I))
                    cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
        }

        /// <summary>SELECT @a = x, @b = y [FROM …]: the variables take the values of the last row (none: they keep theirs).</summary>
        static void Assign(string rest, Scope b)
        {
            var names = new List<string>();
            var exprs = new List<string>();
            int pos = 0, from = rest.Length;
            Match m;
            while (At(rest, pos, @"\s*(@\w+)\s*=\s*", out m))
            {
                pos += m.Length;
                var ends = TopLevel(rest, pos, new Regex(@"\G(,|FROM\b)", I));
                int end = ends.Count > 0 ? ends[0] : rest.Length;
                names.Add(m.Groups[1].Value);
                exprs.Add(rest.Substring(pos, end - pos));
                pos = end;
                if (pos < rest.Length && rest[pos] == ',') pos++;
                else { from = pos; break; }
            }
            var rows = b.Rows("SELECT " + string.Join(", ", exprs) + " " + rest.Substring(from));
            if (rows.Count == 0) return;
            for (int i = 0; i < names.Count; i++) b.Set(names[i], rows[rows.Count - 1][i]);
        }

        /// <summary>
        /// SELECT … INTO table FROM …: the table is made with a column for each selected one, typed as the
        /// select list gives it (a CAST's type, GETDATE()'s datetime, a column's own type, else its values'),
        /// and takes the rows. A #name is a temporary table. False when the statement is no SELECT … INTO.
        /// </summary>
        static bool SelectInto(string stmt, Scope b)
        {
            if (!Regex.IsMatch(stmt, @"^\s*(SELECT|WITH)\b", I)) return false;
            var intoPattern = new Regex(@"\GINTO\s+(#?\w+|\[[^\]]+\])", I);
            var into = TopLevel(stmt, 0, intoPattern);
            if (into.Count == 0 || Regex.IsMatch(stmt.Substring(0, into[0]), @"\b(INSERT|MERGE)\s+$", I)) return false;
            var m = intoPattern.Match(stmt, into[0]);
            string query = stmt.Substring(0, m.Index) + " " + stmt.Substring(m.Index + m.Length);
            // the select list: from the last SELECT before INTO on the outer level
            var selectPattern = new Regex(@"\GSELECT\s+(?:DISTINCT\s+)?(?:TOP\s*\(?\s*\d+\s*\)?\s+)?", I);
            var listStart = selectPattern.Match(stmt, TopLevel(stmt, 0, selectPattern).Last(i => i < m.Index));
            var items = Split(stmt.Substring(listStart.Index + listStart.Length, m.Index - listStart.Index - listStart.Length));
            var names = new List<string>();
            var types = new List<string>();
            var rows = new List<object[]>();
            using (var cmd = b.Command(query))
            using (var r = cmd.ExecuteReader())
            {
                for (int i = 0; i < r.FieldCount; i++)
                {
                    names.Add(r.GetName(i));
                    var cast = items.Count == r.FieldCount ? Regex.Match(items[i], @"^\s*(?:CAST\s*\(.*\s+AS\s+(\w+(?:\s*\([^)]*\))?)\s*\)|(GETDATE)\s*\(\s*\))", I | RegexOptions.Singleline) : Match.Empty;
                    types.Add(cast.Groups[1].Success ? cast.Groups[1].Value : cast.Groups[2].Success ? "DATETIME" : r.GetDataTypeName(i) ?? "");
                }
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rows.Add(row);
                }
            }
            for (int i = 0; i < types.Count; i++)
                if (types[i] == "")
                {
                    var first = rows.Select(row => row[i]).FirstOrDefault(v => v != null);
                    types[i] = first is string ? "NVARCHAR" : first is DateTime ? "DATETIME" : first is long || first is int ? "INT" : first == null ? "" : "REAL";
                }
            string table = m.Groups[1].Value;
            using (var cmd = b.Command("CREATE " + (table.StartsWith("#") ? "TEMP " : "") + "TABLE " + table + " (" +
                                       string.Join(", ", names.Select((n, i) => "[" + n.Replace("]", "]]") + "] " + types[i])) + ")"))
                cmd.ExecuteNonQuery();
            foreach (var row in rows)
                using (var cmd = new SqliteCommand("INSERT INTO " + Rewrite(table) + " VALUES (" + string.Join(", ", row.Select((v, i) => "@v" + i)) + ")", b.Db))
                {
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@v" + i, ToDb(row[i]));
                    cmd.ExecuteNonQuery();
                }
            return true;
        }

        /// <summary>OPEN reads the cursor's rows (its query with the variables' values now), CLOSE and DEALLOCATE drop them.</summary>
        static void Cursor(string action, string name, Scope b)
        {
            if (!b.Cursors.ContainsKey(name)) throw new SqliteException("A cursor with the name '" + name + "' does not exist.");
            if (action == "OPEN")
            {
                if (b.Open.ContainsKey(name)) throw new SqliteException("The cursor is already open.");
                b.Open[name] = new Queue<object[]>(b.Rows(b.Cursors[name]));
            }
            else if (!b.Open.Remove(name) && action == "CLOSE") throw new SqliteException("The cursor is not open.");
            if (action == "DEALLOCATE") b.Cursors.Remove(name);
        }

        /// <summary>FETCH NEXT FROM c INTO @a, …: the next row into the variables, @@FETCH_STATUS 0, or -1 past the last.</summary>
        static void Fetch(string name, List<string> into, Scope b)
        {
            Queue<object[]> rows;
            if (!b.Open.TryGetValue(name, out rows)) throw new SqliteException("The cursor is not open.");
            if (rows.Count == 0)
            {
                b.Set("@FETCH_STATUS", -1);
                return;
            }
            var row = rows.Dequeue();
            for (int i = 0; i < into.Count && i < row.Length; i++) b.Set(into[i].Trim(), row[i]);
            b.Set("@FETCH_STATUS", 0);
        }

        /// <summary>A procedure's name as stored: brackets and the dbo. schema left off.</summary>
        static string Name(string name)
        {
            return Regex.Replace(name, @"^\[?dbo\]?\.|[\[\]]", "", I);
        }

        /// <summary>Stores a procedure (its CREATE PROCEDURE text) in [sys.procedures] of the company database.</summary>
        static void CreateProcedure(string name, string text, SqliteConnection db)
        {
            using (var cmd = new SqliteCommand("INSERT INTO [sys.procedures] (name, definition) SELECT @name, @text WHERE NOT EXISTS (SELECT 1 FROM [sys.objects] WHERE name = @name)", db))
            {
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@text", text);
                if (cmd.ExecuteNonQuery() == 0) throw new SqliteException("There is already an object named '" + name + "' in the database.");
            }
        }

        static void DropProcedure(string name, SqliteConnection db)
        {
            using (var cmd = new SqliteCommand("DELETE FROM [sys.procedures] WHERE name = @name", db))
            {
                cmd.Parameters.AddWithValue("@name", name);
                if (cmd.ExecuteNonQuery() == 0) throw new SqliteException("Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
            }
        }

        /// <summary>
        /// Runs a stored procedure: the arguments (a name with @, or null for the next position) go to its
        /// declared parameters, converted to their types; a parameter given none takes its default.
        /// </summary>
        public static void Call(string name, IList<KeyValuePair<string, object>> args, SqliteConnection db, Action<SqliteCommand> run)
        {
            string text;
            using (var cmd = new SqliteCommand("SELECT definition FROM [sys.procedures] WHERE name = @name", db))
            {
                cmd.Parameters.AddWithValue("@name", Name(name));
                text = cmd.ExecuteScalar() as string;
            }
            if (text == null) throw new SqliteException("Could not find stored procedure '" + name + "'.");
            var b = new Scope(db, run);
            int pos = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+\S+\s*\(?", I).Match(text).Length, n = 0;
            Match m;
            while (At(text, pos, @"\s*(@\w+)\s+(?:AS\s+)?(\w+(?:\s*\(\s*\w+\s*(?:,\s*\d+\s*)?\))?)(?:\s*=\s*('(?:[^']|'')*'|[-+\w.]+))?(?:\s+OUT(?:PUT)?)?\s*,?", out m))
            {
                pos += m.Length;
                string param = m.Groups[1].Value;
                b.Declare(param, m.Groups[2].Value);
                var given = args.Where(a => string.Equals(a.Key, param, StringComparison.OrdinalIgnoreCase)).ToList();
                if (given.Count == 0 && n < args.Count && args[n].Key == null) given.Add(args[n]);
                n++;
                if (given.Count > 0) b.Set(param, given[0].Value);
                else if (m.Groups[3].Success) b.Set(param, Evaluate(m.Groups[3].Value, b));
                else throw new SqliteException("Procedure or function '" + name + "' expects parameter '" + param + "', which was not supplied.");
            }
            if (!At(text, pos, @"\s*\)?\s*AS\b", out m)) throw new SqliteException("Incorrect syntax near '" + name + "'.");
            Run(text.Substring(pos + m.Length), b);
        }

        /// <summary>The parts of a list separated by commas on its outer level.</summary>
        static List<string> Split(string list)
        {
            var parts = new List<string>();
            int start = 0;
            foreach (int comma in TopLevel(list, 0, new Regex(@"\G,")))
            {
                parts.Add(list.Substring(start, comma - start));
                start = comma + 1;
            }
            if (list.Substring(start).Trim().Length > 0 || parts.Count > 0) parts.Add(list.Substring(start));
            return parts;
        }

        /// <summary>Where 'pattern' matches on the outer level of s (outside strings, brackets and parentheses) from 'from' on.</summary>
        static List<int> TopLevel(string s, int from, Regex pattern)
        {
            var found = new List<int>();
            int depth = 0;
            bool quoted = false, bracket = false;
            for (int i = from; i < s.Length; i++)
            {
                char c = s[i];
                if (!bracket && c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '[') bracket = true;
                if (c == ']') bracket = false;
                if (bracket) continue;
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && (i == 0 || c == ',' || !char.IsLetterOrDigit(s[i - 1]) && s[i - 1] != '_' && s[i - 1] != '@' && s[i - 1] != '#') && pattern.Match(s, i).Success) found.Add(i);
            }
            return found;
        }

        /// <summary>
        /// Where the statement (or expression) starting at 'from' ends: at ';' or at the next statement keyword
        /// on the outer level, outside strings, brackets and CASE … END. A whole statement does not end at its
        /// own first keyword, at a SELECT after INSERT/UNION/ALL (but after INSERT … VALUES), or inside CASE.
        /// </summary>
        static int StatementEnd(string s, int from, bool statement)
        {
            int depth = 0, caseDepth = 0;
            bool quoted = false, bracket = false, first = statement;
            string previous = "";
            for (int i = from; i < s.Length; i++)
            {
                char c = s[i];
                if (!bracket && c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '[') bracket = true;
                if (c == ']') bracket = false;
                if (bracket) continue;
                // a query in brackets after a finished value (SET @v = 'x' (SELECT …)) is a statement of its own
                if (c == '(' && depth == 0 && "')0123456789".IndexOf(s.Substring(from, i - from).TrimEnd().LastOrDefault()) >= 0 &&
                    new Regex(@"\G\(\s*SELECT\b", I).IsMatch(s, i)) return i;
                if (c == '(') depth++;
                else if (c == ')' && --depth < 0) return i;
                else if (depth == 0 && c == ';') return i;
                else if (depth == 0 && (i == 0 || !char.IsLetterOrDigit(s[i - 1]) && s[i - 1] != '_' && s[i - 1] != '@'))
                {
                    var m = Keyword.Match(s, i);
                    if (!m.Success) continue;
                    string word = m.Groups[1].Value.ToUpperInvariant();
                    if (word == "CASE") caseDepth++;
                    else if (word == "END" && caseDepth > 0) caseDepth--;
                    else if (word == "UNION" || word == "ALL" || word == "INTO" || word == "VALUES") { }
                    else if (first) { }
                    else if (caseDepth == 0 && !(word == "SELECT" && (previous == "UNION" || previous == "ALL" || previous == "INSERT" || previous == "INTO")))
                        return i;
                    if (word != "CASE" && word != "END") previous = word.StartsWith("SET") ? "SET" : word;
                    if (first && word == "INSERT") previous = "INSERT";
                    first = false;
                    i += m.Length - 1;
                }
            }
            return s.Length;
        }

        /// <summary>
        /// Rewrites SQL Server dialect outside string literals: N'..' to '..', table hints (WITH (NOLOCK), …),
        /// FOR BROWSE and dbo. dropped, #temp tables to temporary tables, ISNULL( to IFNULL(, SUBSTRING( to
        /// SUBSTR(, LEN( to LENGTH(, LEFT(/RIGHT( to LEFTSTR(/RIGHTSTR(, GETDATE() to the local time, NEWID(),
        /// TOP n to LIMIT n, CONVERT(type, x) to CAST(x AS type), CAST(x AS datetime) to the stored date form,
        /// + beside text to ||, DELETE table to DELETE FROM table, sys.name to the catalogue's [sys.name], a
        /// number compared with a column to a number SQLite compares by number (as SQL Server converts the
        /// column), and 'yyyyMMdd' and DateTime.ToString() date literals to 'yyyy-MM-dd[ HH:mm:ss]' (the form
        /// dates are stored in), and a quoted number compared with YEAR(/MONTH(/DAY( to a number.
        /// </summary>
        public static string Rewrite(string sql, ICollection<string> textVars = null)
        {
            var sb = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                int q = sql.IndexOf('\'', i);
                if (q < 0) q = sql.Length;
                string code = sql.Substring(i, q - i);
                if (q < sql.Length && Regex.IsMatch(code, @"(^|[^\w@#])N$", I)) code = code.Substring(0, code.Length - 1);
                sb.Append(RewriteCode(code));
                if (q >= sql.Length) break;
                int end = q + 1;
                while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'' && ++end > 0))) end++;
                string literal = sql.Substring(q, Math.Min(end + 1, sql.Length) - q);
                var m = Regex.Match(literal, @"^'((?:19|20)\d\d)(0[1-9]|1[0-2])(0[1-9]|[12]\d|3[01])'$");
                DateTime shown;
                if (m.Success) literal = "'" + m.Groups[1] + "-" + m.Groups[2] + "-" + m.Groups[3] + "'";
                else if (literal.Length > 2 && DateTime.TryParseExact(literal.Substring(1, literal.Length - 2), CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G'),
                                                                      CultureInfo.CurrentCulture, DateTimeStyles.None, out shown))
                    literal = "'" + ToDb(shown) + "'";
                sb.Append(literal);
                i = end + 1;
            }
            string s = sb.ToString();
            s = Concat(s, textVars);
            s = Top(s);
            s = ConvertCalls(s);
            s = DateCasts(s);
            // YEAR(x) = '2026': SQL Server compares the number with the quoted number by number
            s = Regex.Replace(s, @"(\b(?:YEAR|MONTH|DAY)\s*\((?:[^()]|\([^()]*\))*\)\s*(?:=|<>|!=|<=|>=|<|>)\s*)'(\d+)'", "$1$2", I);
            return s;
        }

        static string RewriteCode(string code)
        {
            code = Regex.Replace(code, @"\bWITH\s*\(\s*(NOLOCK|ROWLOCK|UPDLOCK|HOLDLOCK|READPAST|TABLOCKX?)(\s*,\s*\w+)*\s*\)|\(\s*NOLOCK\s*\)", "", I);
            code = Regex.Replace(code, @"\bCREATE\s+TABLE\s+#", "CREATE TEMP TABLE #", I);
            code = Regex.Replace(code, @"(?<![\w\[@])#(\w+)", "[#$1]");
            code = Regex.Replace(code, @"\bFOR\s+BROWSE\b|(?<![\w\]])\[?dbo\]?\.", "", I);
            code = Regex.Replace(code, @"\bISNULL\s*\(", "IFNULL(", I);
            code = Regex.Replace(code, @"\bSUBSTRING\s*\(", "SUBSTR(", I);
            // SQLite's LENGTH counts trailing spaces and SQL Server's LEN leaves them out, so 'ab
            // ' gives 4 here and 2 there.
            code = Regex.Replace(code, @"\bLEN\s*\(", "LENGTH(", I);
            code = Regex.Replace(code, @"\bRIGHT\s*\(", "RIGHTSTR(", I);
            code = Regex.Replace(code, @"\bLEFT\s*\(", "LEFTSTR(", I);
            // datetime('now','localtime') is text to the second, while SQL Server's GETDATE() also
            // carries milliseconds.
            code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
            // This gives 32 lowercase hex digits without hyphens, while SQL Server's NEWID() gives
            // a uniqueidentifier written in hyphenated groups.
            code = Regex.Replace(code, @"\bNEWID\s*\(\s*\)", "lower(hex(randomblob(16)))", I);
            code = Regex.Replace(code, @"(?<!\bON\s+)\bDELETE\s+(?!FROM\b|ON\b)", "DELETE FROM ", I);
            code = Regex.Replace(code, @"(?<![\w\[.])sys\.(\w+)", "[sys.$1]", I);
            code = Regex.Replace(code, @"(?<=[=<>]\s*)(\d+(?:\.\d+)?)(?![\w.])", "CAST($1 AS NUMERIC)");
            return code;
        }

        static readonly Regex TextCall = new Regex(@"(?:\b(?:SUBSTR|LEFTSTR|RIGHTSTR|UPPER|LOWER|LTRIM|RTRIM|TRIM|REPLACE|REPLICATE)\s*)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// '+' becomes '||' where an operand is text: a literal, a text variable, a CAST/CONVERT to a character
        /// type or a string function's result.
        /// </summary>
        static string Concat(string s, ICollection<string> textVars)
        {
            var sb = new StringBuilder(s);
            for (int i = s.Length - 1; i >= 0; i--)
            {
                if (s[i] != '+' || Quoted(s, i)) continue;
                if (IsText(s, LeftOperand(s, i), i, textVars) || IsText(s, i + 1, RightOperandEnd(s, i + 1), textVars))
                {
                    sb.Remove(i, 1);
                    sb.Insert(i, "||");
                }
            }
            return sb.ToString();
        }

        static bool Quoted(string s, int at)
        {
            bool q = false;
            for (int i = 0; i < at; i++) if (s[i] == '\'') q = !q;
            return q;
        }

        static int LeftOperand(string s, int plus)
        {
            int i = plus - 1;
            while (i >= 0 && char.IsWhiteSpace(s[i])) i--;
            if (i < 0) return 0;
            if (s[i] == '\'')
            {
                i--;
                while (i >= 0 && !(s[i] == '\'' && (i == 0 || s[i - 1] != '\''))) i -= s[i] == '\'' ? 2 : 1;
                return Math.Max(0, i);
            }
            if (s[i] == ')')
            {
                int depth = 0;
                for (; i >= 0; i--)
                {
                    if (s[i] == ')') depth++;
                    else if (s[i] == '(' && --depth == 0) break;
                }
                while (i > 0 && (char.IsLetterOrDigit(s[i - 1]) || s[i - 1] == '_')) i--;
                return Math.Max(0, i);
            }
            while (i > 0 && (char.IsLetterOrDigit(s[i - 1]) || s[i - 1] == '_' || s[i - 1] == '@' || s[i - 1] == '.')) i--;
            return i;
        }

        static int RightOperandEnd(string s, int from)
        {
            int i = from;
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i < s.Length && s[i] == '\'')
            {
                for (i++; i < s.Length; i++)
                    if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i++; else return i + 1; }
                return s.Length;
            }
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '.')) i++;
            if (i < s.Length && s[i] == '(')
            {
                int depth = 0;
                for (; i < s.Length; i++)
                {
                    if (s[i] == '(') depth++;
                    else if (s[i] == ')' && --depth == 0) return i + 1;
                }
            }
            return i;
        }

        static bool IsText(string s, int start, int end, ICollection<string> textVars)
        {
            string op = s.Substring(start, Math.Max(0, end - start)).Trim();
            if (op.StartsWith("'")) return true;
            if (op.StartsWith("@")) return textVars != null && textVars.Contains(op);
            if (Regex.IsMatch(op, @"^(CAST\s*\(.*\bAS\s+N?(VAR)?CHAR\b|TEXT\b).*\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)) return true;
            int paren = op.IndexOf('(');
            return paren > 0 && TextCall.IsMatch(op.Substring(0, paren));
        }

        /// <summary>SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of the (sub)query.</summary>
        static string Top(string s)
        {
            Match m;
            while ((m = Regex.Match(s, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s", I)).Success)
            {
                int end = ClauseEnd(s, m.Index);
                s = s.Substring(0, m.Index) + "SELECT " + m.Groups[1].Value + s.Substring(m.Index + m.Length, end - m.Index - m.Length)
                    + " LIMIT " + m.Groups[2].Value + s.Substring(end);
            }
            return s;
        }

        /// <summary>CONVERT(type, expr[, style]) becomes CAST(expr AS type).</summary>
        static string ConvertCalls(string s)
        {
            Match m;
            while ((m = Regex.Match(s, @"\bCONVERT\s*\(\s*(\w+(?:\s*\(\s*\d+\s*\))?)\s*,", I)).Success)
            {
                int end = ClauseEnd(s, m.Index + m.Length);
                string expr = s.Substring(m.Index + m.Length, end - m.Index - m.Length);
                int comma = TopLevelComma(expr);
                // The style argument is dropped, so it changes nothing here, while in SQL Server
                // it picks the text form of a date or number.
                if (comma >= 0) expr = expr.Substring(0, comma);
                s = s.Substring(0, m.Index) + "CAST(" + expr + " AS " + m.Groups[1].Value + ")" + s.Substring(end + 1);
            }
            return s;
        }

        /// <summary>CAST(x AS date/datetime/smalldatetime) becomes TODATE(x), the date in the form dates are stored in.</summary>
        static string DateCasts(string s)
        {
            var casts = Regex.Matches(s, @"\bCAST\s*\(", I);
            for (int c = casts.Count - 1; c >= 0; c--)
            {
                int start = casts[c].Index + casts[c].Length, end = ClauseEnd(s, start);
                var m = Regex.Match(s.Substring(start, end - start), @"^(.*)\s+AS\s+(?:small)?date(?:time2?)?\s*$", I | RegexOptions.Singleline);
                if (m.Success) s = s.Substring(0, casts[c].Index) + "TODATE(" + m.Groups[1].Value + ")" + s.Substring(end + 1);
            }
            return s;
        }

        /// <summary>Where the statement or parenthesised query that starts at 'from' ends.</summary>
        static int ClauseEnd(string s, int from)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = from; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')' && --depth < 0) return i;
                else if (c == ';' && depth == 0) return i;
            }
            return s.Length;
        }

        static int TopLevelComma(string s)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0) return i;
            }
            return -1;
        }

        /// <summary>A value as it is written to the file: dates as yyyy-MM-dd[ HH:mm:ss], enums as numbers.</summary>
        public static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is DateTime d)
                return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is Enum) return System.Convert.ToInt32(v);
            if (v is bool b) return b ? 1 : 0;
            return v;
        }

        /// <summary>The client's type for a declared column type, or null for an untyped column.</summary>
        public static Type TypeOf(string declared)
        {
            string t = (declared ?? "").ToUpperInvariant();
            if (t == "") return null;
            if (t.Contains("INT")) return typeof(int);
            if (t.Contains("DATE") || t.Contains("TIME")) return typeof(DateTime);
            if (t.Contains("CHAR") || t.Contains("TEXT") || t.Contains("CLOB")) return typeof(string);
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB") || t.Contains("NUM") || t.Contains("DEC")) return typeof(double);
            return null;
        }

        public static BoFieldTypes FieldType(string declared)
        {
            var t = TypeOf(declared);
            string d = (declared ?? "").ToUpperInvariant();
            return t == typeof(int) ? BoFieldTypes.db_Numeric : t == typeof(double) ? BoFieldTypes.db_Float
                 : t == typeof(DateTime) ? BoFieldTypes.db_Date : d == "TEXT" || d == "NTEXT" ? BoFieldTypes.db_Memo : BoFieldTypes.db_Alpha;
        }

        /// <summary>A value read from the file in the client's type for the declared column type.</summary>
        public static object FromDb(object v, string declared)
        {
            if (v == null || v is DBNull) return null;
            var t = TypeOf(declared);
            try
            {
                if (t == typeof(int)) return v is long l2 && (l2 > int.MaxValue || l2 < int.MinValue) ? (object)l2 : System.Convert.ToInt32(v, CultureInfo.InvariantCulture);
                if (t == typeof(double)) return System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
                if (t == typeof(DateTime)) return v is DateTime ? v : DateTime.Parse(System.Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                if (t == typeof(string)) return v is DateTime dt ? ToDb(dt) : System.Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { }
            if (v is long l) return l > int.MaxValue || l < int.MinValue ? (object)l : (int)l;
            if (v is decimal m) return (double)m;
            if (v is byte[] bytes) return Encoding.UTF8.GetString(bytes);
            return v;
        }

        /// <summary>What the client gives for NULL: "" for text, 0 for numbers, 30-12-1899 for dates.</summary>
        public static object Empty(string declared)
        {
            var t = TypeOf(declared);
            return t == typeof(int) ? 0 : t == typeof(double) ? 0.0 : t == typeof(DateTime) ? (object)new DateTime(1899, 12, 30) : "";
        }

        /// <summary>A value as the client's XML writes it (dates yyyyMMdd, numbers invariant).</summary>
        public static string ToText(object v)
        {
            if (v is DateTime d) return d == new DateTime(1899, 12, 30) ? "" : d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>SQL Server functions the add-on's SQL calls that SQLite lacks.</summary>
    internal static class SqlFunctions
    {
        static bool _registered;

        public static void Register()
        {
            if (_registered) return;
            _registered = true;
            foreach (var t in new[] { typeof(RightStr), typeof(LeftStr), typeof(IsNumeric), typeof(Year), typeof(Month), typeof(Day), typeof(Replicate), typeof(Ceiling), typeof(ToDate) })
                SqliteFunction.RegisterFunction(t);
        }

        static DateTime? Date(object v)
        {
            DateTime d;
            string s = System.Convert.ToString(v, CultureInfo.InvariantCulture);
            return v is DateTime dt ? dt : DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        [SqliteFunction(Name = "RIGHTSTR", Arguments = 2, FuncType = FunctionType.Scalar)]
        class RightStr : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull) return null;
                string s = System.Convert.ToString(a[0], CultureInfo.InvariantCulture);
                int n = System.Convert.ToInt32(a[1]);
                // A negative length gives an empty string here, while SQL Server's RIGHT and LEFT
                // raise an invalid length error.
                return n >= s.Length ? s : s.Substring(s.Length - Math.Max(0, n));
            }
        }

        [SqliteFunction(Name = "LEFTSTR", Arguments = 2, FuncType = FunctionType.Scalar)]
        class LeftStr : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull) return null;
                string s = System.Convert.ToString(a[0], CultureInfo.InvariantCulture);
                int n = System.Convert.ToInt32(a[1]);
                return n >= s.Length ? s : s.Substring(0, Math.Max(0, n));
            }
        }

        [SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
        class IsNumeric : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                double d;
                return !(a[0] is DBNull) && double.TryParse(System.Convert.ToString(a[0], CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? 1 : 0;
            }
        }

        /// <summary>
        /// Text that parses as no date gives NULL here, while SQL Server's YEAR, MONTH and DAY
        /// raise a conversion error.
        /// </summary>
        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Year : SqliteFunction { public override object Invoke(object[] a) { return Date(a[0])?.Year; } }

        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Month : SqliteFunction { public override object Invoke(object[] a) { return Date(a[0])?.Month; } }

        [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Day : SqliteFunction { public override object Invoke(object[] a) { return Date(a[0])?.Day; } }

        [SqliteFunction(Name = "REPLICATE", Arguments = 2, FuncType = FunctionType.Scalar)]
        class Replicate : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                var sb = new StringBuilder();
                // A NULL string or a negative count gives an empty string here, while SQL Server's
                // REPLICATE returns NULL for either.
                for (int i = 0; i < System.Convert.ToInt32(a[1]); i++) sb.Append(a[0]);
                return sb.ToString();
            }
        }

        /// <summary>CAST(x AS datetime): the date in the form dates are stored in; NULL for no date.</summary>
        [SqliteFunction(Name = "TODATE", Arguments = 1, FuncType = FunctionType.Scalar)]
        class ToDate : SqliteFunction { public override object Invoke(object[] a) { var d = Date(a[0]); return d == null ? null : Sql.ToDb(d.Value); } }

        [SqliteFunction(Name = "CEILING", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Ceiling : SqliteFunction { public override object Invoke(object[] a) { return Math.Ceiling(System.Convert.ToDouble(a[0], CultureInfo.InvariantCulture)); } }
    }
}
