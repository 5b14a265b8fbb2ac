// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's data sources (data tables, DB data
// sources, user data sources), the binding of items to them, query conditions and
// choose-from-lists. DB data sources and data table queries read the company database through
// the DI API stand-in (see DiLink).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SAPbouiCOM
{
    public class DataBind
    {
        private readonly Form _form;

        internal DataBind(Form form)
        {
            _form = form;
        }

        public bool DataBound { get; private set; }
        public string TableName { get; private set; } = "";
        public string Alias { get; private set; } = "";

        /// <summary>Binds to a user data source (empty table name) or to a DB data source's field.</summary>
        public void SetBound(bool bound, string tableName = "", string alias = "")
        {
            DataBound = bound;
            TableName = bound ? tableName ?? "" : "";
            Alias = bound ? alias ?? "" : "";
            if (bound && TableName.Length == 0) _form.DataSources.UserDataSources.Item(Alias);
            else if (bound) _form.DataSources.DBDataSources.Item(TableName);
        }

        /// <summary>Binds a column to a data table's column.</summary>
        public void Bind(string dataTableUid, string columnUid)
        {
            _form.DataSources.DataTables.Item(dataTableUid);
            DataBound = true;
            DataTableUid = dataTableUid;
            TableName = "";
            Alias = columnUid;
        }

        public void UnBind()
        {
            DataBound = false;
            DataTableUid = null;
            TableName = "";
            Alias = "";
        }

        internal string DataTableUid { get; private set; }

        internal string Read(DBDataSources dbDataSources)
        {
            if (DataTableUid != null)
            {
                var table = _form.DataSources.DataTables.Item(DataTableUid);
                return table.Rows.Count == 0 ? "" : table.GetString(Alias, table.Rows.Offset);
            }
            if (TableName.Length == 0) return _form.DataSources.UserDataSources.Item(Alias).ValueEx;
            var source = dbDataSources.Item(TableName);
            return source.Size == 0 ? "" : source.GetValue(Alias, source.Offset);
        }

        internal void Write(string value)
        {
            if (DataTableUid != null)
            {
                var table = _form.DataSources.DataTables.Item(DataTableUid);
                if (table.Rows.Count == 0) table.Rows.Add();
                table.SetValue(Alias, table.Rows.Offset, value);
            }
            else if (TableName.Length == 0) _form.DataSources.UserDataSources.Item(Alias).ValueEx = value;
            else
            {
                var source = _form.DataSources.DBDataSources.Item(TableName);
                if (source.Size == 0) source.InsertRecord(0);
                source.SetValue(Alias, source.Offset, value);
            }
        }
    }

    // ---------------- data tables ----------------

    public class DataTables : IEnumerable
    {
        private readonly List<DataTable> _tables = new List<DataTable>();
        private readonly Form _form;

        internal DataTables(Form form)
        {
            _form = form;
        }

        public int Count => _tables.Count;

        public DataTable Add(string uniqueId)
        {
            if (_tables.Any(t => t.UniqueID == uniqueId)) throw new ClientException("DataTable - Already exists: " + uniqueId);
            var table = new DataTable(uniqueId);
            _tables.Add(table);
            return table;
        }

        public DataTable Item(object index)
        {
            DataTable table = index is string ? _tables.FirstOrDefault(t => t.UniqueID == (string)index) : ElementAt(Convert.ToInt32(index, CultureInfo.InvariantCulture));
            if (table == null) throw new ClientException("DataTable - Not found: " + index);
            return table;
        }

        public IEnumerator GetEnumerator()
        {
            return _tables.ToList().GetEnumerator();
        }

        private DataTable ElementAt(int i)
        {
            return i >= 0 && i < _tables.Count ? _tables[i] : null;
        }
    }

    public class DataTable
    {
        private readonly List<object[]> _rows = new List<object[]>();

        internal DataTable(string uniqueId)
        {
            UniqueID = uniqueId;
            Columns = new DataColumns(this);
            Rows = new DataRows(this);
        }

        public string UniqueID { get; }
        public DataColumns Columns { get; }
        public DataRows Rows { get; }

        /// <summary>True when the table holds no data: no rows, or only the blank row a query with no
        /// result leaves.</summary>
        public bool IsEmpty { get; private set; } = true;

        internal List<object[]> RowList => _rows;

        public object GetValue(object column, int rowIndex)
        {
            int c = Columns.IndexOf(column);
            CheckRow(rowIndex);
            return _rows[rowIndex][c];
        }

        public void SetValue(object column, int rowIndex, object value)
        {
            int c = Columns.IndexOf(column);
            CheckRow(rowIndex);
            _rows[rowIndex][c] = Columns.Item(c).Convert(value);
            IsEmpty = false;
        }

        /// <summary>Runs the query on the company database; the table takes the result's columns and rows.</summary>
        public void ExecuteQuery(string query)
        {
            var result = DiLink.Query(query);
            Columns.Clear();
            _rows.Clear();
            foreach (var column in result.Columns) Columns.AddColumn(column.Name, column.Type, 0);
            foreach (var row in result.Rows)
            {
                var values = new object[row.Length];
                for (int i = 0; i < row.Length; i++) values[i] = Columns.Item(i).Convert(row[i]);
                _rows.Add(values);
            }
            IsEmpty = _rows.Count == 0;
            if (IsEmpty) _rows.Add(Columns.BlankRow());
            Rows.Offset = 0;
        }

        public void Clear()
        {
            Columns.Clear();
            _rows.Clear();
            IsEmpty = true;
        }

        public string SerializeAsXML(BoDataTableXmlSelect select)
        {
            var columns = new XElement("Columns", Columns.All.Select(c => new XElement("Column",
                new XAttribute("Uid", c.Name), new XAttribute("Type", (int)c.Type), new XAttribute("MaxLength", c.MaxLength))));
            var rows = new XElement("Rows", _rows.Select(r => new XElement("Row", new XElement("Cells",
                Columns.All.Select((c, i) => new XElement("Cell", new XElement("ColumnUid", c.Name), new XElement("Value", c.Format(r[i]))))))));
            var root = new XElement("DataTable", new XAttribute("Uid", UniqueID));
            if (select == BoDataTableXmlSelect.dxs_All) root.Add(columns);
            root.Add(rows);
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public void LoadSerializedXML(BoDataTableXmlSelect select, string xml)
        {
            var root = XElement.Parse(xml);
            if (select == BoDataTableXmlSelect.dxs_All)
            {
                Columns.Clear();
                foreach (var c in root.Elements("Columns").Elements("Column"))
                    Columns.AddColumn((string)c.Attribute("Uid"), (BoFieldsType)(int)c.Attribute("Type"), (int?)c.Attribute("MaxLength") ?? 0);
            }
            _rows.Clear();
            foreach (var r in root.Elements("Rows").Elements("Row"))
            {
                var values = Columns.BlankRow();
                foreach (var cell in r.Elements("Cells").Elements("Cell"))
                {
                    int i = Columns.IndexOf((string)cell.Element("ColumnUid"));
                    values[i] = Columns.Item(i).Convert((string)cell.Element("Value"));
                }
                _rows.Add(values);
            }
            IsEmpty = _rows.Count == 0;
        }

        public string GetAsXML()
        {
            return SerializeAsXML(BoDataTableXmlSelect.dxs_All);
        }

        public void LoadFromXML(string xml)
        {
            LoadSerializedXML(BoDataTableXmlSelect.dxs_All, xml);
        }

        /// <summary>The table's columns as XML (no rows).</summary>
        public string GetSchema()
        {
            var root = System.Xml.Linq.XElement.Parse(SerializeAsXML(BoDataTableXmlSelect.dxs_All));
            root.Elements("Rows").Remove();
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Takes the columns and rows of <paramref name="source"/>.</summary>
        public void CopyFrom(DataTable source)
        {
            LoadSerializedXML(BoDataTableXmlSelect.dxs_All, source.SerializeAsXML(BoDataTableXmlSelect.dxs_All));
            IsEmpty = source.IsEmpty;
        }

        internal string GetString(object column, int rowIndex)
        {
            int c = Columns.IndexOf(column);
            if (rowIndex < 0 || rowIndex >= _rows.Count) return "";
            return Columns.Item(c).Format(_rows[rowIndex][c]);
        }

        internal void AddRows(int count, int position)
        {
            for (int i = 0; i < count; i++)
            {
                if (position < 0 || position > _rows.Count) _rows.Add(Columns.BlankRow());
                else _rows.Insert(position++, Columns.BlankRow());
            }
            IsEmpty = false;
        }

        internal void RemoveRow(int rowIndex)
        {
            CheckRow(rowIndex);
            _rows.RemoveAt(rowIndex);
        }

        private void CheckRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= _rows.Count) throw new ClientException("DataTable - Row " + rowIndex + " out of range");
        }
    }

    public class DataRows
    {
        private readonly DataTable _table;

        internal DataRows(DataTable table)
        {
            _table = table;
        }

        public int Count => _table.RowList.Count;
        public int Offset { get; set; }

        public void Add(int count = 1)
        {
            _table.AddRows(count, -1);
        }

        public void Remove(int rowIndex)
        {
            _table.RemoveRow(rowIndex);
        }

        public void Clear()
        {
            _table.RowList.Clear();
            Offset = 0;
        }
    }

    public class DataColumns : IEnumerable
    {
        private readonly List<DataColumn> _columns = new List<DataColumn>();
        private readonly DataTable _table;

        internal DataColumns(DataTable table)
        {
            _table = table;
        }

        public int Count => _columns.Count;

        public DataColumn Add(string uid, BoFieldsType type, int maxLength = 0)
        {
            if (_columns.Any(c => c.Name == uid)) throw new ClientException("DataColumn - Already exists: " + uid);
            var column = AddColumn(uid, type, maxLength);
            for (int i = 0; i < _table.RowList.Count; i++)
            {
                var row = _table.RowList[i];
                Array.Resize(ref row, _columns.Count);
                row[_columns.Count - 1] = column.Convert(null);
                _table.RowList[i] = row;
            }
            return column;
        }

        public DataColumn Item(object index)
        {
            return _columns[IndexOf(index)];
        }

        public IEnumerator GetEnumerator()
        {
            return _columns.ToList().GetEnumerator();
        }

        internal IEnumerable<DataColumn> All => _columns;

        internal DataColumn AddColumn(string uid, BoFieldsType type, int maxLength)
        {
            var column = new DataColumn(_table, uid, type, maxLength);
            _columns.Add(column);
            return column;
        }

        internal void Clear()
        {
            _columns.Clear();
        }

        internal object[] BlankRow()
        {
            return _columns.Select(c => c.Convert(null)).ToArray();
        }

        internal int IndexOf(object index)
        {
            int i;
            if (index is string)
            {
                i = _columns.FindIndex(c => c.Name == (string)index);
                if (i < 0) throw new ClientException("DataColumn - Not found: " + index);
                return i;
            }
            i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (i < 0 || i >= _columns.Count) throw new ClientException("DataColumn - Index out of range: " + i);
            return i;
        }
    }

    public class DataColumn
    {
        private readonly DataTable _table;

        internal DataColumn(DataTable table, string name, BoFieldsType type, int maxLength)
        {
            _table = table;
            Name = name;
            Type = type;
            MaxLength = maxLength;
        }

        public string Name { get; }
        public BoFieldsType Type { get; }
        public int MaxLength { get; }

        public DataCells Cells => new DataCells(_table, Name);

        /// <summary>A value as the column's type holds it: int, double, DateTime or string.</summary>
        internal object Convert(object value)
        {
            // the client takes an enumeration's value as its number
            if (value is Enum) value = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            switch (Type)
            {
                case BoFieldsType.ft_Integer:
                case BoFieldsType.ft_ShortNumber:
                    return value == null || value is DBNull || value as string == "" ? 0 : System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case BoFieldsType.ft_Float:
                case BoFieldsType.ft_Quantity:
                case BoFieldsType.ft_Price:
                case BoFieldsType.ft_Rate:
                case BoFieldsType.ft_Measure:
                case BoFieldsType.ft_Sum:
                case BoFieldsType.ft_Percent:
                    return value == null || value is DBNull || value as string == "" ? 0.0 : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case BoFieldsType.ft_Date:
                    if (value is DateTime) return value;
                    return value == null || value is DBNull || value as string == "" ? new DateTime(1899, 12, 30) : ValueText.ParseDate(System.Convert.ToString(value, CultureInfo.InvariantCulture));
                default:
                    if (value is DateTime) return ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    return value == null || value is DBNull ? "" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        internal string Format(object value)
        {
            return ValueText.Format(value);
        }
    }

    public class DataCells
    {
        private readonly DataTable _table;
        private readonly string _column;

        internal DataCells(DataTable table, string column)
        {
            _table = table;
            _column = column;
        }

        public int Count => _table.Rows.Count;

        public DataCell Item(object rowIndex)
        {
            return new DataCell(_table, _column, Convert.ToInt32(rowIndex, CultureInfo.InvariantCulture));
        }
    }

    public class DataCell
    {
        private readonly DataTable _table;
        private readonly string _column;
        private readonly int _row;

        internal DataCell(DataTable table, string column, int row)
        {
            _table = table;
            _column = column;
            _row = row;
        }

        public dynamic Value
        {
            get => _table.GetValue(_column, _row);
            set => _table.SetValue(_column, _row, (object)value);
        }
    }

    /// <summary>How the client writes values as text: dates yyyyMMdd, numbers invariant.</summary>
    internal static class ValueText
    {
        public static string Format(object value)
        {
            if (value == null || value is DBNull) return "";
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date.Year <= 1899 ? "" : date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
            if (value is double) return ((double)value).ToString("0.######", CultureInfo.InvariantCulture);
            if (value is decimal) return ((decimal)value).ToString("0.######", CultureInfo.InvariantCulture);
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDate(string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(text, new[] { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    // ---------------- DB data sources ----------------

    public class DBDataSources : IEnumerable
    {
        private readonly List<DBDataSource> _sources = new List<DBDataSource>();
        private readonly Form _form;

        internal DBDataSources(Form form)
        {
            _form = form;
        }

        public int Count => _sources.Count;

        public DBDataSource Add(string tableName)
        {
            if (Find(tableName) != null) throw new ClientException("DBDataSource - Already exists: " + tableName);
            var source = new DBDataSource(tableName);
            _sources.Add(source);
            return source;
        }

        /// <summary>Shows another form's data source (a window that works on that form's record).</summary>
        internal void Add(DBDataSource source) => _sources.Add(source);

        public DBDataSource Item(object index)
        {
            DBDataSource source;
            if (index is string) source = Find((string)index);
            else
            {
                int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
                source = i >= 0 && i < _sources.Count ? _sources[i] : null;
            }
            if (source == null) throw new ClientException("DBDataSource - Not found: " + index);
            return source;
        }

        public IEnumerator GetEnumerator()
        {
            return _sources.ToList().GetEnumerator();
        }

        /// <summary>The data source of the table, or null.</summary>
        internal DBDataSource Find(string tableName) => _sources.FirstOrDefault(s => string.Equals(s.TableName, tableName, StringComparison.OrdinalIgnoreCase));
    }

    public class DBDataSource
    {
        private readonly List<Dictionary<string, string>> _records = new List<Dictionary<string, string>>();
        private Dictionary<string, string> _defaults;

        internal DBDataSource(string tableName)
        {
            TableName = tableName;
            Fields = new Fields(DiLink.TableColumns(tableName));
        }

        public string TableName { get; }
        public Fields Fields { get; }
        public int Size => _records.Count;
        public int Offset { get; set; }

        /// <summary>Number fields the client shows empty until they are set (the payment means' sums).</summary>
        internal HashSet<string> Unset { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The field's value as the client gives it: an empty number field is "0", unless it is one left unset.</summary>
        public string GetValue(object field, int recordNumber)
        {
            var f = Fields.Item(field);
            string value = Raw(f.Name, recordNumber);
            return value.Length == 0 && IsNumber(f.Type) && !Unset.Contains(f.Name) ? "0" : value;
        }

        /// <summary>The value as kept: empty when nothing was entered or read.</summary>
        internal string Raw(string name, int recordNumber)
        {
            if (recordNumber < 0 || recordNumber >= _records.Count) throw new ClientException("DBDataSource - Record " + recordNumber + " out of range");
            string value;
            return _records[recordNumber].TryGetValue(Fields.Item(name).Name, out value) ? value : "";
        }

        private static bool IsNumber(BoFieldsType type)
        {
            return type != BoFieldsType.ft_AlphaNumeric && type != BoFieldsType.ft_Text && type != BoFieldsType.ft_Date && type != BoFieldsType.ft_NotDefined;
        }

        public void SetValue(object field, int recordNumber, string value)
        {
            string name = Fields.Item(field).Name;
            if (recordNumber < 0 || recordNumber >= _records.Count) throw new ClientException("DBDataSource - Record " + recordNumber + " out of range");
            _records[recordNumber][name] = value ?? "";
        }

        /// <summary>Inserts a new record, which becomes the current record (Offset); its user fields take their
        /// default values.</summary>
        public void InsertRecord(int recordNumber)
        {
            var record = Fields.All.ToDictionary(f => f.Name, f => "");
            foreach (var d in Defaults) record[d.Key] = d.Value;
            if (recordNumber < 0 || recordNumber >= _records.Count) recordNumber = _records.Count;
            _records.Insert(recordNumber, record);
            Offset = recordNumber;
        }

        /// <summary>Empties the data source to one record with no values (find mode's search criteria).</summary>
        internal void ClearForFind()
        {
            _records.Clear();
            _records.Add(Fields.All.ToDictionary(f => f.Name, f => ""));
            Offset = 0;
        }

        /// <summary>The default values of the table's user fields (CUFD.Dflt) that have a field here.</summary>
        private Dictionary<string, string> Defaults
        {
            get
            {
                if (_defaults != null) return _defaults;
                _defaults = new Dictionary<string, string>();
                var rows = DiLink.Query("SELECT AliasID, Dflt FROM CUFD WHERE TableID = '" + TableName.Replace("'", "''") + "' AND IFNULL(Dflt, '') <> ''");
                foreach (var row in rows.Rows)
                {
                    var userField = Fields.All.FirstOrDefault(f => f.Name.Equals("U_" + row[0], StringComparison.OrdinalIgnoreCase));
                    if (userField != null) _defaults[userField.Name] = Convert.ToString(row[1], CultureInfo.InvariantCulture);
                }
                return _defaults;
            }
        }

        public void RemoveRecord(int recordNumber)
        {
            if (recordNumber < 0 || recordNumber >= _records.Count) throw new ClientException("DBDataSource - Record " + recordNumber + " out of range");
            _records.RemoveAt(recordNumber);
        }

        public void Clear()
        {
            _records.Clear();
            Offset = 0;
        }

        /// <summary>Reads the table's rows that meet the conditions (all rows without conditions).</summary>
        public void Query(Conditions conditions = null)
        {
            if (conditions != null)
            {
                conditions = conditions.Copy();
                foreach (Condition c in conditions)
                {
                    var field = Fields.All.FirstOrDefault(f => f.Name.Equals(c.Alias, StringComparison.OrdinalIgnoreCase));
                    if (field == null || field.Type != BoFieldsType.ft_Date) continue;
                    if (c.CondVal.Length > 0) c.CondVal = ValueText.ParseDate(c.CondVal).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    if (c.CondEndVal.Length > 0) c.CondEndVal = ValueText.ParseDate(c.CondEndVal).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
            }
            string sql = "SELECT * FROM [" + TableName + "]" + (conditions == null ? "" : conditions.ToWhereClause());
            var result = DiLink.Query(sql);
            _records.Clear();
            foreach (var row in result.Rows)
            {
                var record = Fields.All.ToDictionary(f => f.Name, f => "");
                for (int i = 0; i < result.Columns.Count; i++) record[result.Columns[i].Name] = ValueText.Format(row[i]);
                _records.Add(record);
            }
            Offset = 0;
        }
    }

    public class Fields : IEnumerable
    {
        private readonly List<Field> _fields;

        internal Fields(IEnumerable<Field> fields)
        {
            _fields = fields.ToList();
        }

        public int Count => _fields.Count;

        public Field Item(object index)
        {
            Field field = index is string ? _fields.FirstOrDefault(f => string.Equals(f.Name, (string)index, StringComparison.OrdinalIgnoreCase)) : ElementAt(Convert.ToInt32(index, CultureInfo.InvariantCulture));
            if (field == null) throw new ClientException("DBDataSource - Field not found: " + index);
            return field;
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.ToList().GetEnumerator();
        }

        internal IEnumerable<Field> All => _fields;

        private Field ElementAt(int i)
        {
            return i >= 0 && i < _fields.Count ? _fields[i] : null;
        }
    }

    public class Field
    {
        internal Field(string name, BoFieldsType type, int size)
        {
            Name = name;
            Type = type;
            Size = size;
        }

        public string Name { get; }
        /// <summary>
        /// Gives the field's name here, whereas the client gives the field's description text.
        /// </summary>
        public string Description => Name;
        public BoFieldsType Type { get; }
        public int Size { get; }
    }

    // ---------------- user data sources ----------------

    public interface IUserDataSources : IEnumerable
    {
        int Count { get; }
        UserDataSource Add(string uid, BoDataType dataType, int length = 10);
        UserDataSource Item(object index);
    }

    public class UserDataSources : IUserDataSources
    {
        private readonly List<UserDataSource> _sources = new List<UserDataSource>();

        internal UserDataSources(Form form)
        {
        }

        public int Count => _sources.Count;

        public UserDataSource Add(string uid, BoDataType dataType, int length = 10)
        {
            if (_sources.Any(s => s.UID == uid)) throw new ClientException("UserDataSource - Already exists: " + uid);
            var source = new UserDataSource(uid, dataType, length);
            _sources.Add(source);
            return source;
        }

        public UserDataSource Item(object index)
        {
            UserDataSource source;
            if (index is string) source = _sources.FirstOrDefault(s => s.UID == (string)index);
            else
            {
                int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
                source = i >= 0 && i < _sources.Count ? _sources[i] : null;
            }
            if (source == null) throw new ClientException("UserDataSource - Not found: " + index);
            return source;
        }

        public IEnumerator GetEnumerator()
        {
            return _sources.ToList().GetEnumerator();
        }
    }

    public class UserDataSource
    {
        private string _value = "";

        internal UserDataSource(string uid, BoDataType dataType, int length)
        {
            UID = uid;
            DataType = dataType;
            Length = length;
        }

        public string UID { get; }
        public BoDataType DataType { get; }
        public int Length { get; }

        /// <summary>The value as text; dates as yyyyMMdd.</summary>
        public string ValueEx
        {
            get { return _value; }
            set
            {
                string v = value ?? "";
                if (DataType == BoDataType.dt_DATE && v.Length > 0) v = ValueText.Format(ValueText.ParseDate(v));
                else if (DataType == BoDataType.dt_SHORT_TEXT && Length > 0 && v.Length > Length) v = v.Substring(0, Length);
                _value = v;
            }
        }

        public string Value
        {
            get { return ValueEx; }
            set { ValueEx = value; }
        }
    }

    // ---------------- conditions ----------------

    public class Conditions : IEnumerable
    {
        private readonly List<Condition> _conditions = new List<Condition>();

        public int Count => _conditions.Count;

        public Condition Add()
        {
            var condition = new Condition();
            _conditions.Add(condition);
            return condition;
        }

        public Condition Item(int index)
        {
            return _conditions[index];
        }

        public IEnumerator GetEnumerator()
        {
            return _conditions.ToList().GetEnumerator();
        }

        internal Conditions Copy()
        {
            var copy = new ConditionsClass();
            foreach (var c in _conditions) copy._conditions.Add(c.Copy());
            return copy;
        }

        /// <summary>The conditions as a WHERE clause (values quoted as SQL literals).</summary>
        internal string ToWhereClause()
        {
            if (_conditions.Count == 0) return "";
            var sql = new StringBuilder(" WHERE ");
            for (int i = 0; i < _conditions.Count; i++)
            {
                var c = _conditions[i];
                sql.Append(new string('(', Math.Max(0, c.BracketOpenNum)));
                sql.Append(c.ToSql());
                sql.Append(new string(')', Math.Max(0, c.BracketCloseNum)));
                if (i < _conditions.Count - 1) sql.Append(c.Relationship == BoConditionRelationship.cr_OR ? " OR " : " AND ");
            }
            return sql.ToString();
        }

        internal bool Matches(Func<string, string> valueOf)
        {
            if (_conditions.Count == 0) return true;
            bool result = _conditions[0].Matches(valueOf(_conditions[0].Alias));
            for (int i = 1; i < _conditions.Count; i++)
            {
                bool m = _conditions[i].Matches(valueOf(_conditions[i].Alias));
                result = _conditions[i - 1].Relationship == BoConditionRelationship.cr_OR ? result || m : result && m;
            }
            return result;
        }
    }

    /// <summary>The creatable class of Conditions.</summary>
    public class ConditionsClass : Conditions
    {
    }

    public class Condition
    {
        public string Alias { get; set; } = "";
        public BoConditionOperation Operation { get; set; } = BoConditionOperation.co_EQUAL;
        public string CondVal { get; set; } = "";
        public string CondEndVal { get; set; } = "";
        public BoConditionRelationship Relationship { get; set; } = BoConditionRelationship.cr_NONE;
        public int BracketOpenNum { get; set; }
        public int BracketCloseNum { get; set; }

        internal Condition Copy()
        {
            return (Condition)MemberwiseClone();
        }

        internal string ToSql()
        {
            string column = "[" + Alias.Replace("]", "]]") + "]";
            switch (Operation)
            {
                case BoConditionOperation.co_GRATER_THAN: return column + " > " + Literal(CondVal);
                case BoConditionOperation.co_LESS_THAN: return column + " < " + Literal(CondVal);
                case BoConditionOperation.co_GRATER_EQUAL: return column + " >= " + Literal(CondVal);
                case BoConditionOperation.co_LESS_EQUAL: return column + " <= " + Literal(CondVal);
                case BoConditionOperation.co_NOT_EQUAL: return column + " <> " + Literal(CondVal);
                case BoConditionOperation.co_CONTAIN: return column + " LIKE " + Literal("%" + CondVal + "%");
                case BoConditionOperation.co_NOT_CONTAIN: return column + " NOT LIKE " + Literal("%" + CondVal + "%");
                case BoConditionOperation.co_START: return column + " LIKE " + Literal(CondVal + "%");
                case BoConditionOperation.co_END: return column + " LIKE " + Literal("%" + CondVal);
                case BoConditionOperation.co_BETWEEN: return column + " BETWEEN " + Literal(CondVal) + " AND " + Literal(CondEndVal);
                case BoConditionOperation.co_NOT_BETWEEN: return column + " NOT BETWEEN " + Literal(CondVal) + " AND " + Literal(CondEndVal);
                case BoConditionOperation.co_IS_NULL: return column + " IS NULL";
                case BoConditionOperation.co_NOT_NULL: return column + " IS NOT NULL";
                default: return column + " = " + Literal(CondVal);
            }
        }

        internal bool Matches(string value)
        {
            value = value ?? "";
            int cmp = Compare(value, CondVal);
            switch (Operation)
            {
                case BoConditionOperation.co_GRATER_THAN: return cmp > 0;
                case BoConditionOperation.co_LESS_THAN: return cmp < 0;
                case BoConditionOperation.co_GRATER_EQUAL: return cmp >= 0;
                case BoConditionOperation.co_LESS_EQUAL: return cmp <= 0;
                case BoConditionOperation.co_NOT_EQUAL: return cmp != 0;
                case BoConditionOperation.co_CONTAIN: return value.IndexOf(CondVal, StringComparison.OrdinalIgnoreCase) >= 0;
                case BoConditionOperation.co_NOT_CONTAIN: return value.IndexOf(CondVal, StringComparison.OrdinalIgnoreCase) < 0;
                case BoConditionOperation.co_START: return value.StartsWith(CondVal, StringComparison.OrdinalIgnoreCase);
                case BoConditionOperation.co_END: return value.EndsWith(CondVal, StringComparison.OrdinalIgnoreCase);
                case BoConditionOperation.co_BETWEEN: return cmp >= 0 && Compare(value, CondEndVal) <= 0;
                case BoConditionOperation.co_NOT_BETWEEN: return cmp < 0 || Compare(value, CondEndVal) > 0;
                case BoConditionOperation.co_IS_NULL: return value.Length == 0;
                case BoConditionOperation.co_NOT_NULL: return value.Length > 0;
                default: return cmp == 0;
            }
        }

        private static int Compare(string a, string b)
        {
            double x, y;
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return x.CompareTo(y);
            return string.Compare(a, b ?? "", StringComparison.OrdinalIgnoreCase);
        }

        private static string Literal(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }
    }

    // ---------------- choose from lists ----------------

    public class ChooseFromListCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string ObjectType { get; set; } = "";
        public bool MultiSelection { get; set; }
    }

    public class ChooseFromListCollection : IEnumerable
    {
        private readonly List<ChooseFromList> _lists = new List<ChooseFromList>();

        internal ChooseFromListCollection(Form form)
        {
        }

        public int Count => _lists.Count;

        public ChooseFromList Add(ChooseFromListCreationParams creationParams)
        {
            if (_lists.Any(l => l.UniqueID == creationParams.UniqueID)) throw new ClientException("ChooseFromList - Already exists: " + creationParams.UniqueID);
            var list = new ChooseFromList(creationParams.UniqueID, creationParams.ObjectType, creationParams.MultiSelection);
            _lists.Add(list);
            return list;
        }

        public ChooseFromList Item(object index)
        {
            ChooseFromList list;
            if (index is string) list = _lists.FirstOrDefault(l => l.UniqueID == (string)index);
            else
            {
                int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
                list = i >= 0 && i < _lists.Count ? _lists[i] : null;
            }
            if (list == null) throw new ClientException("ChooseFromList - Not found: " + index);
            return list;
        }

        public IEnumerator GetEnumerator()
        {
            return _lists.ToList().GetEnumerator();
        }
    }

    public class ChooseFromList
    {
        private Conditions _conditions = new ConditionsClass();

        internal ChooseFromList(string uid, string objectType, bool multiSelection)
        {
            UniqueID = uid;
            ObjectType = objectType;
            MultiSelection = multiSelection;
        }

        public string UniqueID { get; }
        public string ObjectType { get; set; }
        public bool MultiSelection { get; set; }
        public bool IsSystem { get; internal set; }

        public Conditions GetConditions()
        {
            return _conditions.Copy();
        }

        public void SetConditions(Conditions conditions)
        {
            _conditions = conditions == null ? new ConditionsClass() : conditions.Copy();
        }

        internal Conditions Conditions => _conditions;
    }
}
