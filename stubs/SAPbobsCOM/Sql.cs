// Part of the DI API stand-in: turns the add-on's SQL Server statements into SQLite ones, and converts
// values between the client's types and the SQLite file's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal static class Sql
    {
        static readonly RegexOptions I = RegexOptions.IgnoreCase;
        static readonly Regex Keyword = new Regex(@"\G(DECLARE|SET\s+@|SELECT|UPDATE|INSERT|DELETE|IF|ELSE|WHILE|EXEC|EXECUTE|CREATE|DROP|BEGIN|END|CASE|UNION|ALL|INTO)\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// Runs a T-SQL batch: DECLARE and SET @v = expression keep variables (bound as parameters), IF/ELSE,
        /// WHILE, BEGIN … END and EXEC ('dynamic sql') are followed here, every other statement is handed to
        /// 'run' rewritten for SQLite with the variables bound.
        /// </summary>
        public static void Run(string batch, SqliteConnection db, Action<SqliteCommand> run)
        {
            var vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            batch = Regex.Replace(batch, @"('(?:[^']|'')*')|\bWITH\s*\(\s*(?:NOLOCK|ROWLOCK|UPDLOCK|HOLDLOCK|READPAST|TABLOCKX?)(?:\s*,\s*\w+)*\s*\)|\(\s*NOLOCK\s*\)",
                                  m => m.Groups[1].Success ? m.Value : "", I);
            int pos = 0;
            while (Statement(batch, ref pos, db, vars, values, run, true)) { }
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
        static bool Statement(string s, ref int pos, SqliteConnection db, Dictionary<string, string> vars, Dictionary<string, object> values,
                              Action<SqliteCommand> run, bool exec)
        {
            pos = Skip(s, pos);
            Match m;
            if (pos >= s.Length || At(s, pos, @"(END|ELSE)\b", out m)) return false;
            if (At(s, pos, @"BEGIN\b(?!\s+TRAN)", out m))
            {
                pos += m.Length;
                while (Statement(s, ref pos, db, vars, values, run, exec)) { }
                if (At(s, pos = Skip(s, pos), @"END\b", out m)) pos += m.Length;
            }
            else if (At(s, pos, @"DECLARE\s+", out m))
            {
                pos += m.Length;
                while (At(s, pos, @"\s*(@\w+)\s+(?:AS\s+)?(\w+(?:\s*\(\s*\w+\s*(?:,\s*\d+\s*)?\))?)\s*(,)?", out m))
                {
                    pos += m.Length;
                    if (exec) { vars[m.Groups[1].Value] = m.Groups[2].Value; values[m.Groups[1].Value] = null; }
                    if (!m.Groups[3].Success) break;
                }
            }
            else if (At(s, pos, @"SET\s+(@\w+)\s*=\s*", out m))
            {
                int end = StatementEnd(s, pos + m.Length, false);
                if (exec)
                {
                    string type;
                    vars.TryGetValue(m.Groups[1].Value, out type);
                    values[m.Groups[1].Value] = ToDb(FromDb(Evaluate(s.Substring(pos + m.Length, end - pos - m.Length), db, vars, values), type));
                }
                pos = end;
            }
            else if (At(s, pos, @"(IF|WHILE)\b", out m))
            {
                bool loop = m.Groups[1].Value.ToUpperInvariant() == "WHILE";
                int condStart = pos + m.Length, condEnd = StatementEnd(s, condStart, false);
                string cond = s.Substring(condStart, condEnd - condStart);
                int body = condEnd;
                while (true)
                {
                    bool hold = exec && Truth(Evaluate("CASE WHEN " + cond + " THEN 1 ELSE 0 END", db, vars, values));
                    pos = body;
                    Statement(s, ref pos, db, vars, values, run, hold);
                    if (!loop)
                    {
                        int after = Skip(s, pos);
                        if (At(s, after, @"ELSE\b", out m))
                        {
                            pos = after + m.Length;
                            Statement(s, ref pos, db, vars, values, run, exec && !hold);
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
                    Run(Convert.ToString(Evaluate(inner, db, vars, values), CultureInfo.InvariantCulture), db, run);
                }
                pos = end;
            }
            else if (At(s, pos, @"EXEC(?:UTE)?\s+(\[?[\w.]+\]?)", out m))
            {
                if (exec) throw new SqliteException("Could not find stored procedure '" + m.Groups[1].Value + "'");
                pos = StatementEnd(s, pos + m.Length, false);
            }
            else
            {
                int end = StatementEnd(s, pos, true);
                if (exec)
                    using (var cmd = new SqliteCommand(Rewrite(s.Substring(pos, end - pos), TextVars(vars)), db))
                    {
                        Bind(cmd, values);
                        run(cmd);
                    }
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

        static object Evaluate(string expr, SqliteConnection db, Dictionary<string, string> vars, Dictionary<string, object> values)
        {
            using (var cmd = new SqliteCommand("SELECT " + Rewrite(expr, TextVars(vars)), db))
            {
                Bind(cmd, values);
                return cmd.ExecuteScalar();
            }
        }

        static bool Truth(object v) { return v != null && !(v is DBNull) && Convert.ToInt64(v) != 0; }

        static void Bind(SqliteCommand cmd, Dictionary<string, object> values)
        {
            foreach (var kv in values)
                if (Regex.IsMatch(cmd.CommandText, Regex.Escape(kv.Key) + @"\b", I))
                    cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
        }

        /// <summary>
        /// Where the statement (or expression) starting at 'from' ends: at ';' or at the next statement keyword
        /// on the outer level, outside strings, brackets and CASE … END. A whole statement does not end at its
        /// own first keyword, at a SELECT after INSERT/UNION/ALL, or inside CASE.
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
                    else if (word == "UNION" || word == "ALL" || word == "INTO") { }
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
        /// TOP n to LIMIT n, CONVERT(type, x) to CAST(x AS type), + beside text to ||, and 'yyyyMMdd' date
        /// literals to 'yyyy-MM-dd' (the form dates are stored in).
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
                sb.Append(m.Success ? "'" + m.Groups[1] + "-" + m.Groups[2] + "-" + m.Groups[3] + "'" : literal);
                i = end + 1;
            }
            string s = sb.ToString();
            s = Concat(s, textVars);
            s = Top(s);
            s = ConvertCalls(s);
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
            code = Regex.Replace(code, @"\bLEN\s*\(", "LENGTH(", I);
            code = Regex.Replace(code, @"\bRIGHT\s*\(", "RIGHTSTR(", I);
            code = Regex.Replace(code, @"\bLEFT\s*\(", "LEFTSTR(", I);
            code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
            code = Regex.Replace(code, @"\bNEWID\s*\(\s*\)", "lower(hex(randomblob(16)))", I);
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
                if (comma >= 0) expr = expr.Substring(0, comma);
                s = s.Substring(0, m.Index) + "CAST(" + expr + " AS " + m.Groups[1].Value + ")" + s.Substring(end + 1);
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
            foreach (var t in new[] { typeof(RightStr), typeof(LeftStr), typeof(IsNumeric), typeof(Year), typeof(Month), typeof(Day), typeof(Replicate), typeof(Ceiling) })
                SqliteFunction.RegisterFunction(t);
        }

        static DateTime? Date(object v)
        {
            DateTime d;
            return v is DateTime dt ? dt : DateTime.TryParse(System.Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        [SqliteFunction(Name = "RIGHTSTR", Arguments = 2, FuncType = FunctionType.Scalar)]
        class RightStr : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull) return null;
                string s = System.Convert.ToString(a[0], CultureInfo.InvariantCulture);
                int n = System.Convert.ToInt32(a[1]);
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
                for (int i = 0; i < System.Convert.ToInt32(a[1]); i++) sb.Append(a[0]);
                return sb.ToString();
            }
        }

        [SqliteFunction(Name = "CEILING", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Ceiling : SqliteFunction { public override object Invoke(object[] a) { return Math.Ceiling(System.Convert.ToDouble(a[0], CultureInfo.InvariantCulture)); } }
    }
}
