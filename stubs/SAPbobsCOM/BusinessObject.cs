// Part of the DI API stand-in: the common body of the business objects (documents, business partners,
// items, …): a header row and line rows that Add/GetByKey/Update/Remove write to and read from the
// client's tables in the company database. Only columns the table has are written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface IUserFields
    {
        Fields Fields { get; }
    }

    public interface UserFields : IUserFields { }

    /// <summary>One row of a table, column names case-insensitive.</summary>
    internal class Row : Dictionary<string, object>
    {
        public Row() : base(StringComparer.OrdinalIgnoreCase) { }
    }

    /// <summary>A row's values and the typed access the DI properties give to them.</summary>
    internal class RowAccess
    {
        internal virtual Row Current { get; set; }

        internal object Get(string col) { object v; return Current != null && Current.TryGetValue(col, out v) ? v : null; }
        internal string S(string col) { return Convert.ToString(Get(col), CultureInfo.InvariantCulture) ?? ""; }
        internal int I(string col) { var v = Get(col); return v == null || v as string == "" ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
        internal double D(string col) { var v = Get(col); return v == null || v as string == "" ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
        internal DateTime Dt(string col)
        {
            var v = Get(col);
            return v is DateTime d ? d : v == null || v as string == "" ? new DateTime(1899, 12, 30) : DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
        internal BoYesNoEnum YN(string col) { return S(col) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; }
        internal T E<T>(string col) { return (T)Enum.ToObject(typeof(T), I(col)); }
        internal T C<T>(string col) { string s = S(col); return (T)Enum.ToObject(typeof(T), s == "" ? 0 : (int)s[0]); }

        /// <summary>Sets a column; yes/no values are stored as Y/N.</summary>
        internal void Set(string col, object value)
        {
            if (value is BoYesNoEnum yn) value = yn == BoYesNoEnum.tYES ? "Y" : "N";
            Current[col] = value;
        }

        /// <summary>Sets a column that stores an enum as its character code (CardType 'C', …).</summary>
        internal void SetChar(string col, Enum value) { Current[col] = ((char)Convert.ToInt32(value)).ToString(); }
    }

    /// <summary>The line rows of a business object (document lines, contact persons, …).</summary>
    internal class LineSet : RowAccess
    {
        internal readonly BusinessObject Owner;
        internal readonly string Table;
        internal readonly string OrderBy;
        /// <summary>The line table's columns holding the owner's key (by default the same names).</summary>
        internal string[] ParentKeys;
        internal readonly bool NumberedInTable;
        internal readonly List<Row> Rows = new List<Row> { new Row() };
        int _current;

        /// <summary>Lines ordered by a column; LineNum counts per record, a column numbered in the table counts across it.</summary>
        public LineSet(BusinessObject owner, string table, string orderBy = "LineNum", bool numberedInTable = false)
        {
            Owner = owner;
            Table = table;
            OrderBy = orderBy;
            NumberedInTable = numberedInTable;
            ParentKeys = owner.Keys;
        }

        internal override Row Current { get { return Rows[_current]; } set { _current = Rows.IndexOf(value); } }

        public int Count { get { return Rows.Count; } }

        public void SetCurrentLine(int LineNum)
        {
            if (LineNum < 0 || LineNum >= Rows.Count) throw new COMException("Invalid row", -1);
            _current = LineNum;
        }

        public void Add()
        {
            Rows.Add(new Row());
            _current = Rows.Count - 1;
        }

        public void Delete()
        {
            Rows.RemoveAt(_current);
            if (Rows.Count == 0) Rows.Add(new Row());
            _current = Math.Min(_current, Rows.Count - 1);
        }

        public UserFields UserFields { get { return new UserFieldsObject(Owner.Company, Table, this); } }

        internal void Reset(IEnumerable<Row> rows)
        {
            Rows.Clear();
            Rows.AddRange(rows);
            if (Rows.Count == 0) Rows.Add(new Row());
            _current = 0;
        }
    }

    /// <summary>The U_ columns of a row as the client's UserFields.</summary>
    internal class UserFieldsObject : UserFields
    {
        readonly CompanyClass _company;
        readonly string _table;
        readonly RowAccess _row;

        public UserFieldsObject(CompanyClass company, string table, RowAccess row)
        {
            _company = company;
            _table = table;
            _row = row;
        }

        public Fields Fields
        {
            get
            {
                var list = new List<Field>();
                var defs = Schema.Read(_company, "SELECT * FROM CUFD WHERE TableID = @p0", _table);
                var values = Schema.Read(_company, "SELECT * FROM UFD1 WHERE TableID = @p0 ORDER BY IndexID", _table);
                foreach (var col in Schema.Columns(_company, _table).Where(c => c.Key.StartsWith("U_", StringComparison.OrdinalIgnoreCase)))
                {
                    string name = col.Key, type = col.Value;
                    var def = defs.FirstOrDefault(d => string.Equals("U_" + d["AliasID"], name, StringComparison.OrdinalIgnoreCase)) ?? new Row();
                    var valid = new ValidValueList();
                    valid.AddRange(values.Where(v => Equals(v["FieldID"], def.ContainsKey("FieldID") ? def["FieldID"] : null))
                                         .Select(v => new ValidValueItem { Value = Convert.ToString(v["FldValue"]), Description = Convert.ToString(v["Descr"]) }));
                    list.Add(new FieldItem(name, Sql.FieldType(type), () => _row.Get(name) ?? Sql.Empty(type), v => _row.Set(name, v))
                    {
                        Description = Convert.ToString(def.ContainsKey("Descr") ? def["Descr"] : ""), DefaultValue = Convert.ToString(def.ContainsKey("Dflt") ? def["Dflt"] : ""),
                        LinkedTable = Convert.ToString(def.ContainsKey("RTable") ? def["RTable"] : ""), Size = def.ContainsKey("EditSize") ? Convert.ToInt32(def["EditSize"] ?? 0) : 0,
                        Mandatory = Convert.ToString(def.ContainsKey("NotNull") ? def["NotNull"] : "") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                        SubType = def.ContainsKey("EditType") && Convert.ToString(def["EditType"]) != "" ? (BoFldSubTypes)Convert.ToString(def["EditType"])[0] : BoFldSubTypes.st_None,
                        ValidValues = valid
                    });
                }
                return new FieldList(list);
            }
        }
    }

    /// <summary>The columns of the company database's tables.</summary>
    internal static class Schema
    {
        public static Dictionary<string, string> Columns(CompanyClass company, string table)
        {
            var cols = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = company.Command("SELECT name, type FROM pragma_table_info(@p0)", table))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) cols[r.GetString(0)] = r.IsDBNull(1) ? "" : r.GetString(1);
            return cols;
        }

        public static bool Exists(CompanyClass company, string table)
        {
            return company.Scalar("SELECT name FROM sqlite_master WHERE type='table' AND name=@p0 COLLATE NOCASE", table) != null;
        }

        /// <summary>A table as the metadata objects store it: a user table named without its '@' as '@NAME'.</summary>
        public static string TableOf(CompanyClass company, string name)
        {
            return name != null && !name.StartsWith("@") && !Exists(company, name) && Exists(company, "@" + name) ? "@" + name : name;
        }

        /// <summary>Reads rows with each value in the client's type for its column.</summary>
        public static List<Row> Read(CompanyClass company, string sql, params object[] args)
        {
            var rows = new List<Row>();
            using (var cmd = company.Command(sql, args))
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var row = new Row();
                    for (int i = 0; i < r.FieldCount; i++)
                        row[r.GetName(i)] = Sql.FromDb(r.IsDBNull(i) ? null : r.GetValue(i), r.GetDataTypeName(i));
                    rows.Add(row);
                }
            return rows;
        }

        /// <summary>Inserts the row's values that have a column in the table.</summary>
        public static void Insert(CompanyClass company, string table, Row row)
        {
            var cols = Columns(company, table);
            var names = row.Keys.Where(cols.ContainsKey).ToList();
            var sql = "INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                      string.Join(", ", names.Select((n, i) => "@p" + i)) + ")";
            company.Execute(sql, names.Select(n => row[n]).ToArray());
        }

        public static void Update(CompanyClass company, string table, Row row, string[] keys)
        {
            var cols = Columns(company, table);
            var names = row.Keys.Where(k => cols.ContainsKey(k) && !keys.Contains(k, StringComparer.OrdinalIgnoreCase)).ToList();
            if (names.Count == 0) return;
            var args = names.Select(n => row[n]).Concat(keys.Select(k => row[k])).ToArray();
            company.Execute("UPDATE [" + table + "] SET " + string.Join(", ", names.Select((n, i) => "[" + n + "] = @p" + i)) +
                            " WHERE " + Where(keys, names.Count), args);
        }

        public static string Where(string[] keys, int first = 0)
        {
            return string.Join(" AND ", keys.Select((k, i) => "[" + k + "] = @p" + (first + i)));
        }

        public static int NextNumber(CompanyClass company, string table, string column)
        {
            return Convert.ToInt32(company.Scalar("SELECT IFNULL(MAX(CAST([" + column + "] AS INTEGER)), 0) + 1 FROM [" + table + "]"));
        }
    }

    /// <summary>
    /// A business object over one table (and its line tables): the key columns identify the record; an
    /// integer key named in AutoKey is numbered on Add.
    /// </summary>
    internal class BusinessObject : RowAccess
    {
        internal readonly CompanyClass Company;
        internal readonly string Table;
        internal readonly string[] Keys;
        internal string AutoKey;
        internal Recordset BrowserRecordset;
        internal readonly List<LineSet> LineSets = new List<LineSet>();
        Row _header = new Row();

        public BusinessObject(CompanyClass company, string table, params string[] keys)
        {
            Company = company;
            Table = table;
            Keys = keys;
        }

        internal override Row Current { get { return _header; } set { _header = value; } }

        internal LineSet Lines(string table)
        {
            var set = new LineSet(this, table);
            LineSets.Add(set);
            return set;
        }

        public UserFields UserFields { get { return new UserFieldsObject(Company, Table, this); } }

        protected int Fail(Exception e) { return Company.SetError(-1, e.Message); }

        protected bool Load(params object[] key)
        {
            if (!Schema.Exists(Company, Table)) return false;
            var rows = Schema.Read(Company, "SELECT * FROM [" + Table + "] WHERE " + Schema.Where(Keys), key);
            if (rows.Count == 0) return false;
            _header = rows[0];
            foreach (var set in LineSets)
                set.Reset(Schema.Read(Company, "SELECT * FROM [" + set.Table + "] WHERE " + Schema.Where(set.ParentKeys) + " ORDER BY [" + set.OrderBy + "]", key));
            return true;
        }

        /// <summary>Names the business partner CardCode names (CardName, unless given); false when there is no such partner.</summary>
        protected bool PartnerName()
        {
            if (S("CardCode") == "") return true;
            var name = Company.Scalar("SELECT IFNULL(CardName, '') FROM OCRD WHERE CardCode = @p0", S("CardCode"));
            if (S("CardName") == "") Set("CardName", Convert.ToString(name));
            return name != null;
        }

        /// <summary>What the DI API and the client's partner (134) and item (150) windows fill in a partner or item they add, where
        /// it has none: an active record, neither frozen nor limited to a period.</summary>
        internal static void Active(RowAccess record)
        {
            foreach (var column in new[] { "frozenFor", "validFor" })
                if (record.S(column) == "") record.Set(column, "N");
        }

        /// <summary>Fills what the client fills itself before a new record is written.</summary>
        protected virtual void BeforeAdd() { }

        public virtual int Add()
        {
            try
            {
                // The key is numbered as the table's highest value plus one, where the DI API
                // takes it from the object's numbering series (ONNM/NNM1).
                if (AutoKey != null) Set(AutoKey, Schema.NextNumber(Company, Table, AutoKey));
                BeforeAdd();
                foreach (var k in Keys)
                    if (S(k) == "") return Company.SetError(-10, "Field '" + k + "' must be filled");
                if (Company.Scalar("SELECT COUNT(*) FROM [" + Table + "] WHERE " + Schema.Where(Keys), Keys.Select(Get).ToArray()) is long n && n > 0)
                    return Company.SetError(-2035, "This entry already exists in the following tables (" + Table + ")");
                Schema.Insert(Company, Table, _header);
                WriteLines();
                Company.NewObjectKey = S(Keys[0]);
                return Company.SetError(0, "");
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is InvalidCastException)
            {
                return Fail(e);
            }
        }

        void WriteLines()
        {
            foreach (var set in LineSets)
            {
                Company.Execute("DELETE FROM [" + set.Table + "] WHERE " + Schema.Where(set.ParentKeys), Keys.Select(Get).ToArray());
                int lineNum = 0;
                foreach (var line in set.Rows.Where(r => r.Count > 0))
                {
                    for (int k = 0; k < Keys.Length; k++) line[set.ParentKeys[k]] = Get(Keys[k]);
                    if (set.NumberedInTable && !line.ContainsKey(set.OrderBy)) line[set.OrderBy] = Schema.NextNumber(Company, set.Table, set.OrderBy);
                    else if (set.OrderBy == "LineNum")
                    {
                        if (!line.ContainsKey("LineNum")) line["LineNum"] = lineNum;
                        lineNum = Convert.ToInt32(line["LineNum"]) + 1;
                    }
                    Schema.Insert(Company, set.Table, line);
                }
            }
        }

        public virtual int Update()
        {
            try
            {
                Schema.Update(Company, Table, _header, Keys);
                WriteLines();
                return Company.SetError(0, "");
            }
            catch (SqliteException e)
            {
                return Fail(e);
            }
        }

        public virtual int Remove()
        {
            try
            {
                var key = Keys.Select(Get).ToArray();
                foreach (var set in LineSets)
                    Company.Execute("DELETE FROM [" + set.Table + "] WHERE " + Schema.Where(set.ParentKeys), key);
                if (Company.Execute("DELETE FROM [" + Table + "] WHERE " + Schema.Where(Keys), key) == 0)
                    return Company.SetError(-2028, "No matching records found");
                return Company.SetError(0, "");
            }
            catch (SqliteException e)
            {
                return Fail(e);
            }
        }

        public string GetAsXML()
        {
            var sb = new System.Text.StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-16\"?><BOM><BO><" + Table + "><row>");
            // Only the header row's columns are written here, while the DI API's GetAsXML also
            // writes the object's line collections.
            foreach (var kv in _header)
                sb.Append("<" + kv.Key + ">" + System.Security.SecurityElement.Escape(Sql.ToText(kv.Value)) + "</" + kv.Key + ">");
            return sb.Append("</row></" + Table + "></BO></BOM>").ToString();
        }

        public void SaveXML(ref string FileName) { System.IO.File.WriteAllText(FileName, GetAsXML()); }
    }
}

namespace SAPbobsCOM
{
    /// <summary>Item types as OITM.ItemType stores them: I(tems), L(abor), T(ravel).</summary>
    internal static class ItemTypes
    {
        const string Codes = "ILT";

        public static ItemTypeEnum Get(string code) { return (ItemTypeEnum)Math.Max(0, Codes.IndexOf(code == "" ? "I" : code, StringComparison.Ordinal)); }

        public static string Code(ItemTypeEnum type) { return Codes[(int)type].ToString(); }
    }

    internal static class CardTypes
    {
        const string Codes = "CSL";

        public static BoCardTypes Get(string code) { return (BoCardTypes)Math.Max(0, Codes.IndexOf(code == "" ? "C" : code, StringComparison.Ordinal)); }

        public static string Code(BoCardTypes type) { return Codes[(int)type].ToString(); }
    }
}
