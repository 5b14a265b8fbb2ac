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

        /// <summary>
        /// Rewrites SQL Server dialect outside string literals: N'..' to '..', WITH (NOLOCK) dropped,
        /// ISNULL( to IFNULL(, SUBSTRING( to SUBSTR(, LEN( to LENGTH(, GETDATE() to the local time,
        /// TOP n to LIMIT n, CONVERT(type, x) to CAST(x AS type), + beside a string to ||, and
        /// 'yyyyMMdd' date literals to 'yyyy-MM-dd'.
        /// </summary>
        public static string Rewrite(string sql)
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
            s = Regex.Replace(s, @"('(?:[^']|'')*'|\)|\w)\s*\+\s*(?=')|(?<=')\s*\+\s*", "$1 || ");
            s = Regex.Replace(s, @"('(?:[^']|'')*')\s*\+\s*(?=CAST\()|(AS\s+N?VARCHAR\s*\(\d+\)\s*\))\s*\+\s*", "$1$2 || ", I);
            s = Top(s);
            s = Convert(s);
            return s;
        }

        static string RewriteCode(string code)
        {
            code = Regex.Replace(code, @"\bWITH\s*\(\s*NOLOCK\s*\)|\(\s*NOLOCK\s*\)", "", I);
            code = Regex.Replace(code, @"\bISNULL\s*\(", "IFNULL(", I);
            code = Regex.Replace(code, @"\bSUBSTRING\s*\(", "SUBSTR(", I);
            code = Regex.Replace(code, @"\bLEN\s*\(", "LENGTH(", I);
            code = Regex.Replace(code, @"\bRIGHT\s*\(", "RIGHTSTR(", I);
            code = Regex.Replace(code, @"\bLEFT\s*\(", "LEFTSTR(", I);
            code = Regex.Replace(code, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
            code = Regex.Replace(code, @"\bNEWID\s*\(\s*\)", "lower(hex(randomblob(16)))", I);
            return code;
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
        static string Convert(string s)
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
