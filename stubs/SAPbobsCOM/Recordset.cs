// Stand-in for the DI API's Recordset, Fields, Field and Command: runs the add-on's SQL on the SQLite
// company database (after the rewrite in Sql.cs) and walks the rows it returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Mono.Data.Sqlite;

// the client stand-in runs its own queries with parameters
[assembly: InternalsVisibleTo("Interop.SAPbouiCOM")]

namespace SAPbobsCOM
{
    public interface IRecordset
    {
        Fields Fields { get; }
        int RecordCount { get; }
        bool EoF { get; }
        bool BoF { get; }
        Command Command { get; }
        void DoQuery(string QueryStr);
        void MoveFirst();
        void MoveLast();
        void MoveNext();
        void MovePrevious();
        string GetAsXML();
        string GetFixedXML(RecordsetXMLModeEnum mode);
        void SaveXML(ref string FileName);
        void SaveToFile(string FileName);
    }

    public interface Recordset : IRecordset { }

    public interface Fields : IEnumerable
    {
        int Count { get; }
        Field Item(object Index);
    }

    public interface Field
    {
        string Name { get; }
        string Description { get; }
        BoFieldTypes Type { get; }
        BoFldSubTypes SubType { get; }
        int Size { get; }
        object Value { get; set; }
        string DefaultValue { get; }
        string LinkedTable { get; }
        BoYesNoEnum Mandatory { get; }
        ValidValues ValidValues { get; }
    }

    public interface ValidValues : IEnumerable
    {
        int Count { get; }
        ValidValue Item(object Index);
    }

    public interface ValidValue
    {
        string Value { get; }
        string Description { get; }
    }

    public interface Command
    {
        string Name { get; set; }
        CommandParams Parameters { get; }
        void Execute();
    }

    public interface CommandParams
    {
        int Count { get; }
        CommandParam Item(object Index);
    }

    public interface CommandParam
    {
        string Name { get; }
        object Value { get; set; }
    }

    public class RecordsetClass : Recordset
    {
        readonly CompanyClass _company;
        readonly SqliteConnection _db;
        readonly List<object[]> _rows = new List<object[]>();
        string[] _names = new string[0];
        string[] _types = new string[0];
        int _pos;
        CommandObject _command;

        internal RecordsetClass(CompanyClass company, SqliteConnection db = null)
        {
            _company = company;
            _db = db;
        }

        public int RecordCount { get { return _rows.Count; } }
        public bool EoF { get { return _pos >= _rows.Count; } }
        public bool BoF { get { return _pos <= 0; } }
        public Fields Fields { get { return new FieldList(RowFields()); } }
        public Command Command { get { return _command ?? (_command = new CommandObject(this)); } }

        /// <summary>Runs the statement; a failing statement throws, as the client does.</summary>
        public void DoQuery(string QueryStr)
        {
            DoQuery(QueryStr, new object[0]);
        }

        /// <summary>Runs the statement with its values as the parameters @p0, @p1, … (the client stand-in's own queries).</summary>
        internal void DoQuery(string QueryStr, params object[] args)
        {
            _rows.Clear();
            _pos = 0;
            try
            {
                // a statement takes its columns from the schema its connection last read: reading the
                // catalogue first lets it see the columns another connection (the add-on's) has added since
                using (var refresh = new SqliteCommand("SELECT 1 FROM sqlite_master LIMIT 1", _db ?? _company.Db)) refresh.ExecuteScalar();
                Sql.Run(QueryStr, _db ?? _company.Db, cmd =>
                {
                    for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Sql.ToDb(args[i]));
                    Load(cmd);
                });
            }
            catch (SqliteException e)
            {
                throw new COMException(e.Message, -1);
            }
        }

        internal void Load(SqliteCommand cmd)
        {
            using (var reader = cmd.ExecuteReader())
            {
                // the columns of the last statement that returns any
                do
                {
                    if (reader.FieldCount == 0) continue;
                    _rows.Clear();
                    _names = new string[reader.FieldCount];
                    _types = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        _names[i] = reader.GetName(i);
                        _types[i] = reader.GetDataTypeName(i) ?? "";
                    }
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = Sql.FromDb(reader.IsDBNull(i) ? null : reader.GetValue(i), _types[i]);
                        _rows.Add(row);
                    }
                } while (reader.NextResult());
            }
            // an untyped column (an expression) takes the type of its first value
            for (int i = 0; i < _names.Length; i++)
                if (Sql.TypeOf(_types[i]) == null)
                    foreach (var row in _rows)
                        if (row[i] != null) { _types[i] = row[i] is string ? "TEXT" : row[i] is DateTime ? "DATETIME" : row[i] is int ? "INT" : "REAL"; break; }
            foreach (var row in _rows)
                for (int i = 0; i < row.Length; i++)
                    if (row[i] == null) row[i] = Sql.Empty(_types[i]);
        }

        public void MoveFirst() { _pos = 0; }
        public void MoveLast() { _pos = Math.Max(0, _rows.Count - 1); }
        public void MoveNext() { if (_pos < _rows.Count) _pos++; }
        public void MovePrevious() { if (_pos > 0) _pos--; }

        List<Field> RowFields()
        {
            var list = new List<Field>();
            for (int i = 0; i < _names.Length; i++)
            {
                int col = i;
                // Only the column's name, type and value come from the statement here, so
                // Description, Size, SubType, DefaultValue, LinkedTable and Mandatory stay at
                // their defaults (null, zero or the first enum member), whereas the DI API fills a
                // recordset field's metadata from the column it reads.
                list.Add(new FieldItem(_names[i], Sql.FieldType(_types[i]), () =>
                {
                    return EoF ? Sql.Empty(_types[col]) : _rows[_pos][col];
                }, v => { throw new COMException("Recordset fields are read only", -1); }) { ValidValues = new ValidValueList() });
            }
            return list;
        }

        /// <summary>The rows as the client's XML: every row's fields with alias and value.</summary>
        public string GetFixedXML(RecordsetXMLModeEnum mode)
        {
            // The mode argument is ignored in this stub, so every mode gives the same rows-only
            // XML of aliases and values, unlike the DI API, where the mode decides what the XML
            // holds.
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-16\"?><Recordset xmlns=\"http://www.sap.com/SBO/SDK/DI\"><Rows>");
            foreach (var row in _rows)
            {
                sb.Append("<Row><Fields>");
                for (int i = 0; i < _names.Length; i++)
                    sb.Append("<Field><Alias>").Append(SecurityElement.Escape(_names[i])).Append("</Alias><Value>")
                      .Append(SecurityElement.Escape(Sql.ToText(row[i]))).Append("</Value></Field>");
                sb.Append("</Fields></Row>");
            }
            return sb.Append("</Rows></Recordset>").ToString();
        }

        public string GetAsXML() { return GetFixedXML(RecordsetXMLModeEnum.rxmData); }

        public void SaveXML(ref string FileName) { System.IO.File.WriteAllText(FileName, GetAsXML()); }

        public void SaveToFile(string FileName) { System.IO.File.WriteAllText(FileName, GetAsXML()); }

        /// <summary>A stored procedure call: the parameters go to the procedure's by name, else by position; its rows fill the recordset.</summary>
        class CommandObject : Command, CommandParams
        {
            readonly RecordsetClass _rs;
            readonly List<CommandParam> _params = new List<CommandParam>();

            public CommandObject(RecordsetClass rs) { _rs = rs; }

            public string Name { get; set; }
            public CommandParams Parameters { get { return this; } }
            public int Count { get { return _params.Count; } }

            public CommandParam Item(object Index)
            {
                if (Index is string name)
                {
                    foreach (var p in _params) if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
                    _params.Add(new ParamItem(name));
                    return _params[_params.Count - 1];
                }
                int i = Convert.ToInt32(Index);
                while (_params.Count < i) _params.Add(new ParamItem("@" + (_params.Count + 1)) { Positional = true });
                return _params[i - 1];
            }

            public void Execute()
            {
                _rs._rows.Clear();
                _rs._pos = 0;
                try
                {
                    Sql.Call(Name, _params.Select(p => new KeyValuePair<string, object>(p is ParamItem item && item.Positional ? null : p.Name, p.Value)).ToList(),
                             _rs._db ?? _rs._company.Db, _rs.Load);
                }
                catch (SqliteException e)
                {
                    throw new COMException(e.Message, -1);
                }
            }
        }

        class ParamItem : CommandParam
        {
            public ParamItem(string name) { Name = name; }
            public string Name { get; private set; }
            /// <summary>Reached by position only: it takes the procedure's parameter at its place.</summary>
            public bool Positional;
            public object Value { get; set; }
        }
    }

    /// <summary>A list of fields, reached by name (case-insensitive) or position.</summary>
    internal class FieldList : Fields
    {
        readonly List<Field> _fields;

        public FieldList(List<Field> fields) { _fields = fields; }

        public int Count { get { return _fields.Count; } }

        public Field Item(object Index)
        {
            if (Index is string name)
            {
                foreach (var f in _fields)
                    if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) return f;
                throw new COMException("Item - Invalid field name '" + name + "'", -1);
            }
            int i = Convert.ToInt32(Index);
            if (i < 0 || i >= _fields.Count) throw new COMException("Item - Invalid index", -1);
            return _fields[i];
        }

        public IEnumerator GetEnumerator() { return _fields.GetEnumerator(); }
    }

    internal class FieldItem : Field
    {
        readonly Func<object> _get;
        readonly Action<object> _set;

        public FieldItem(string name, BoFieldTypes type, Func<object> get, Action<object> set)
        {
            Name = name;
            Type = type;
            _get = get;
            _set = set;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
        public BoFieldTypes Type { get; private set; }
        public BoFldSubTypes SubType { get; set; }
        public int Size { get; set; }
        public object Value { get { return _get(); } set { _set(value); } }
        public string DefaultValue { get; set; }
        public string LinkedTable { get; set; }
        public BoYesNoEnum Mandatory { get; set; }
        public ValidValues ValidValues { get; set; }
    }

    internal class ValidValueList : List<ValidValue>, ValidValues
    {
        public ValidValue Item(object Index)
        {
            if (Index is string s) return this.First(v => v.Value == s);
            return this[Convert.ToInt32(Index)];
        }
    }

    internal class ValidValueItem : ValidValue
    {
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
