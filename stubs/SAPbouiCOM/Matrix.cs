// Stand-in for the ERP client's UI API (SAPbouiCOM): the matrix item with its columns, cells and
// row selection. Rows are numbered from 1. A column keeps a value per row; LoadFromDataSource and
// FlushToDataSource copy rows from and to the DB data source or data table a column is bound to,
// GetLineData/SetLineData copy one row from and to user data sources and DB data sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public enum BoGridSortType { gst_Ascending = 0, gst_Descending = 1 }

    public class Matrix : ItemSpecific
    {
        private readonly List<int> _selected = new List<int>();
        private int _rowCount;

        internal Matrix(Item item) : base(item)
        {
            Columns = new Columns(this);
            CommonSetting = new CommonSetting();
        }

        public Columns Columns { get; }
        public CommonSetting CommonSetting { get; }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_Auto;
        public BoMatrixLayoutType Layout { get; set; } = BoMatrixLayoutType.mlt_Normal;
        public int RowCount => _rowCount;
        public int TabOrder { get; set; }
        public int VisualRowCount => _rowCount;
        internal int FocusRow { get; set; } = -1;
        internal int FocusColumn { get; set; } = -1;

        /// <summary>The column (of a client matrix: document lines, addresses) whose entry in the last row makes the client
        /// add an empty row for the next entry; the empty row at the end is no row of the data source. Null for a matrix
        /// that holds the rows it is given.</summary>
        internal string NewRowColumn { get; set; }

        /// <summary>What the client fills in a row when its entry in NewRowColumn makes it a row (before the next row is added).</summary>
        internal Action<int> RowEntered { get; set; }

        /// <summary>Adds <paramref name="count"/> rows after row <paramref name="position"/> (-1: at the end).</summary>
        public void AddRow(int count = 1, int position = -1)
        {
            int index = position < 0 || position > _rowCount ? _rowCount : position;
            foreach (var column in Columns.All) column.InsertRows(index, count);
            _rowCount += count;
            for (int i = 0; i < _selected.Count; i++) if (_selected[i] > index) _selected[i] += count;
        }

        public void DeleteRow(int row)
        {
            CheckRow(row);
            foreach (var column in Columns.All) column.RemoveRow(row - 1);
            _rowCount--;
            _selected.Remove(row);
            for (int i = 0; i < _selected.Count; i++) if (_selected[i] > row) _selected[i]--;
        }

        /// <summary>Removes the rows (a client matrix keeps its empty row for the next entry).</summary>
        public void Clear()
        {
            foreach (var column in Columns.All) column.ClearRows();
            _rowCount = 0;
            _selected.Clear();
            if (NewRowColumn != null) AddRow();
        }

        /// <summary>Fills the rows from the data source the bound columns share (then a client matrix's empty row).</summary>
        public void LoadFromDataSource()
        {
            string newRowColumn = NewRowColumn;
            NewRowColumn = null;
            Clear();
            NewRowColumn = newRowColumn;
            int rows = 0;
            foreach (var column in Columns.All) rows = Math.Max(rows, column.SourceRowCount());
            AddRow(rows, -1);
            foreach (var column in Columns.All) column.LoadRows(rows);
            if (NewRowColumn != null) AddRow();
        }

        public void LoadFromDataSourceEx(bool keepSelection = false)
        {
            var selected = _selected.ToList();
            LoadFromDataSource();
            if (keepSelection) _selected.AddRange(selected.Where(r => r <= _rowCount));
        }

        /// <summary>Writes the rows back to the DB data sources and data tables the columns are bound to.</summary>
        public void FlushToDataSource()
        {
            var sizedSources = new HashSet<object>();
            int rows = _rowCount;
            if (NewRowColumn != null && rows > 0 && Columns.Item(NewRowColumn).GetCell(rows - 1).Length == 0) rows--;
            foreach (var column in Columns.All) column.FlushRows(rows, sizedSources);
        }

        /// <summary>Copies row <paramref name="row"/> into the data sources the columns are bound to: a user
        /// data source takes the cell's value; a DB data source's record row-1 takes it and becomes the
        /// current record (Offset).</summary>
        public void GetLineData(int row)
        {
            CheckRow(row);
            foreach (var column in Columns.All)
            {
                if (!column.DataBind.DataBound || column.DataBind.DataTableUid != null) continue;
                if (column.DataBind.TableName.Length == 0)
                {
                    Item.Form.DataSources.UserDataSources.Item(column.DataBind.Alias).ValueEx = column.GetCell(row - 1);
                    continue;
                }
                var source = Item.Form.DataSources.DBDataSources.Item(column.DataBind.TableName);
                while (source.Size < row) source.InsertRecord(source.Size);
                source.Offset = row - 1;
                source.SetValue(column.DataBind.Alias, row - 1, column.GetCell(row - 1));
            }
        }

        /// <summary>Copies the data sources the columns are bound to into row <paramref name="row"/>: a user
        /// data source's value, a DB data source's current record (Offset).</summary>
        public void SetLineData(int row)
        {
            CheckRow(row);
            foreach (var column in Columns.All)
            {
                if (!column.DataBind.DataBound || column.DataBind.DataTableUid != null) continue;
                if (column.DataBind.TableName.Length == 0)
                {
                    column.SetCell(row - 1, Item.Form.DataSources.UserDataSources.Item(column.DataBind.Alias).ValueEx);
                    continue;
                }
                var source = Item.Form.DataSources.DBDataSources.Item(column.DataBind.TableName);
                if (source.Offset < source.Size) column.SetCell(row - 1, source.GetValue(column.DataBind.Alias, source.Offset));
            }
        }

        public void SelectRow(int row, bool select, bool multiSelect)
        {
            CheckRow(row);
            if (!multiSelect) _selected.Clear();
            if (select) { if (!_selected.Contains(row)) _selected.Add(row); }
            else _selected.Remove(row);
        }

        /// <summary>A click on a row's header or number column (0): the row alone is selected, or with the shift key (the
        /// client's modifier 512) in a matrix that selects several rows, the rows from the one selected last to it.</summary>
        internal void ClickRow(int row, int modifiers)
        {
            CheckRow(row);
            bool range = (modifiers & 512) != 0 && (SelectionMode == BoMatrixSelect.ms_Auto || SelectionMode == BoMatrixSelect.ms_Extended);
            int from = range && _selected.Count > 0 ? _selected[_selected.Count - 1] : row;
            _selected.Clear();
            for (int r = Math.Min(from, row); r <= Math.Max(from, row); r++) _selected.Add(r);
        }

        public void ClearSelections()
        {
            _selected.Clear();
        }

        public bool IsRowSelected(int row)
        {
            return _selected.Contains(row);
        }

        /// <summary>The next selected row after <paramref name="startRow"/>, or -1.</summary>
        public int GetNextSelectedRow(int startRow = 0, BoOrderType orderType = BoOrderType.ot_SelectionOrder)
        {
            if (orderType == BoOrderType.ot_RowOrder)
            {
                var next = _selected.Where(r => r > startRow).OrderBy(r => r).ToList();
                return next.Count > 0 ? next[0] : -1;
            }
            int index = startRow <= 0 ? 0 : _selected.IndexOf(startRow) + 1;
            return index > 0 || startRow <= 0 ? (index < _selected.Count ? _selected[index] : -1) : -1;
        }

        public CellPosition GetCellFocus()
        {
            return new CellPosition(FocusRow, FocusColumn);
        }

        public void SetCellFocus(int row, int columnIndex)
        {
            CheckRow(row);
            FocusRow = row;
            FocusColumn = columnIndex;
            Item.Form.ActiveItem = Item.UniqueID;
        }

        public void AutoResizeColumns()
        {
        }

        /// <summary>Sets a cell's value without the validate event a user's typing raises.</summary>
        public void SetCellWithoutValidation(int row, object column, string value)
        {
            CheckRow(row);
            Columns.Item(column).SetCell(row - 1, value);
        }

        public dynamic GetCellSpecific(object column, int row)
        {
            return Columns.Item(column).Cells.Item(row).Specific;
        }

        /// <summary>Empties the values of row <paramref name="row"/>.</summary>
        public void ClearRowData(int row)
        {
            CheckRow(row);
            foreach (var column in Columns.All) column.SetCell(row - 1, "");
        }

        /// <summary>The matrix as XML: its columns and, unless mxs_None, its rows.</summary>
        public string SerializeAsXML(BoMatrixXmlSelect select)
        {
            var columns = new System.Xml.Linq.XElement("ColumnsInfo", Columns.All.Select(c => new System.Xml.Linq.XElement("ColumnInfo",
                new System.Xml.Linq.XElement("UniqueID", c.UniqueID), new System.Xml.Linq.XElement("Title", c.Title), new System.Xml.Linq.XElement("Width", c.Width),
                new System.Xml.Linq.XElement("Visible", c.Visible ? 1 : 0), new System.Xml.Linq.XElement("Editable", c.Editable ? 1 : 0),
                new System.Xml.Linq.XElement("DataBind", new System.Xml.Linq.XElement("Bind", c.DataBind.DataBound ? 1 : 0),
                    new System.Xml.Linq.XElement("TableName", c.DataBind.TableName), new System.Xml.Linq.XElement("Alias", c.DataBind.Alias)))));
            var root = new System.Xml.Linq.XElement("Matrix", new System.Xml.Linq.XElement("UniqueID", Item.UniqueID), columns);
            if (select != BoMatrixXmlSelect.mxs_None)
                root.Add(new System.Xml.Linq.XElement("Rows", Enumerable.Range(1, _rowCount).Select(r => new System.Xml.Linq.XElement("Row",
                    new System.Xml.Linq.XElement("Columns", Columns.All.Select(c => new System.Xml.Linq.XElement("Column",
                        new System.Xml.Linq.XElement("ID", c.UniqueID), new System.Xml.Linq.XElement("Value", c.GetCell(r - 1)))))))));
            return root.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        /// <summary>The matrix's columns as an XML schema of its rows.</summary>
        public string GetSchema()
        {
            return SerializeAsXML(BoMatrixXmlSelect.mxs_None);
        }

        internal void CheckRow(int row)
        {
            if (row < 1 || row > _rowCount) throw new ClientException("Matrix - Row " + row + " out of range [66000-25]");
        }
    }

    public class CellPosition
    {
        internal CellPosition(int row, int columnIndex)
        {
            rowIndex = row;
            ColumnIndex = columnIndex;
        }

        public int rowIndex { get; }
        public int ColumnIndex { get; }
    }

    public class CommonSetting
    {
        private readonly Dictionary<string, bool> _editable = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> _looks = new Dictionary<string, int>();

        public int FixedColumnsCount { get; set; }
        public bool EnableArrowKey { get; set; }

        public void SetRowBackColor(int row, int color) => _looks["back/" + row] = color;
        public void SetRowFontColor(int row, int color) => _looks["font/" + row] = color;
        public void SetRowFontStyle(int row, BoFontStyle style) => _looks["style/" + row] = (int)style;
        public void SetRowFontSize(int row, int size) => _looks["size/" + row] = size;
        public void SetCellBackColor(int row, int column, int color) => _looks["back/" + row + "/" + column] = color;
        public void SetCellFontColor(int row, int column, int color) => _looks["font/" + row + "/" + column] = color;
        public void SetCellFontStyle(int row, int column, BoFontStyle style) => _looks["style/" + row + "/" + column] = (int)style;
        public void SetCellFontSize(int row, int column, int size) => _looks["size/" + row + "/" + column] = size;
        public int GetCellBackColor(int row, int column) => Look("back", row, column, -1);
        public int GetCellFontColor(int row, int column) => Look("font", row, column, 0);
        public BoFontStyle GetCellFontStyle(int row, int column) => (BoFontStyle)Look("style", row, column, 0);
        public int GetCellFontSize(int row, int column) => Look("size", row, column, 0);
        public void SeparateLine(int row, int color, BoSeparateLineType type, bool draw) { }
        public void MergeCell(int row, int column, bool merge) { }

        private int Look(string kind, int row, int column, int fallback)
        {
            int value;
            if (_looks.TryGetValue(kind + "/" + row + "/" + column, out value)) return value;
            return _looks.TryGetValue(kind + "/" + row, out value) ? value : fallback;
        }

        public void SetRowEditable(int row, bool editable)
        {
            _editable["r" + row] = editable;
        }

        public void SetCellEditable(int row, int column, bool editable)
        {
            _editable[row + "/" + column] = editable;
        }

        public bool GetCellEditable(int row, int column)
        {
            bool value;
            if (_editable.TryGetValue(row + "/" + column, out value)) return value;
            return !_editable.TryGetValue("r" + row, out value) || value;
        }
    }

    public class Columns : IEnumerable
    {
        private readonly List<Column> _columns = new List<Column>();
        private readonly Matrix _matrix;

        internal Columns(Matrix matrix)
        {
            _matrix = matrix;
        }

        public int Count => _columns.Count;

        public Column Add(string uniqueId, BoFormItemTypes type)
        {
            if (_columns.Any(c => c.UniqueID == uniqueId)) throw new ClientException("Column - Already exists: " + uniqueId);
            var column = new Column(_matrix, uniqueId, type);
            column.InsertRows(0, _matrix.RowCount);
            _columns.Add(column);
            return column;
        }

        public Column Item(object index)
        {
            Column column;
            if (index is string) column = _columns.FirstOrDefault(c => c.UniqueID == (string)index);
            else
            {
                int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
                column = i >= 0 && i < _columns.Count ? _columns[i] : null;
            }
            if (column == null) throw new ClientException("Column - Not found: " + index);
            return column;
        }

        public void Remove(object index)
        {
            _columns.Remove(Item(index));
        }

        public IEnumerator GetEnumerator()
        {
            return _columns.ToList().GetEnumerator();
        }

        internal IEnumerable<Column> All => _columns;

        internal int IndexOf(Column column) => _columns.IndexOf(column);
    }

    public class ColumnTitle
    {
        public string Caption { get; set; } = "";
        public bool Sortable { get; set; }

        public void Sort(BoGridSortType sortType)
        {
        }
    }

    public class ColumnSetting
    {
        public BoColumnDisplayType DisplayType { get; set; } = BoColumnDisplayType.cdt_Value;
        public BoColumnSumType SumType { get; set; } = BoColumnSumType.bst_None;
        public string SumValue { get; set; } = "";
    }

    public class Column
    {
        private readonly List<string> _values = new List<string>();
        private LinkedButton _linkedButton;

        internal Column(Matrix matrix, string uniqueId, BoFormItemTypes type)
        {
            Matrix = matrix;
            UniqueID = uniqueId;
            Type = type;
            DataBind = new DataBind(matrix.Item.Form);
            ValidValues = new ValidValues();
            Cells = new Cells(this);
        }

        internal Matrix Matrix { get; }

        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public string Title { get => TitleObject.Caption; set => TitleObject.Caption = value ?? ""; }
        public string Description { get; set; } = "";
        public int Width { get; set; } = 60;
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool RightJustified { get; set; }
        public bool DisplayDesc { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; } = -1;
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public bool Selected { get; set; }
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public DataBind DataBind { get; }
        public ValidValues ValidValues { get; }
        public Cells Cells { get; }
        public ColumnSetting ColumnSetting { get; } = new ColumnSetting();

        /// <summary>The linked button of a linked-button column.</summary>
        public dynamic ExtendedObject => _linkedButton ?? (_linkedButton = new LinkedButton(Matrix.Item));

        internal string GetCell(int index) => _values[index];

        /// <summary>What a cell shows of the value it keeps (a document line's row type: a regular line "R" shows empty);
        /// null where it shows the value itself.</summary>
        internal Func<string, string> Shows { get; set; }

        internal string ShownCell(int index) => Shows == null ? _values[index] : Shows(_values[index]);

        internal void SetCell(int index, string value) => _values[index] = value ?? "";

        internal void InsertRows(int index, int count)
        {
            _values.InsertRange(index, Enumerable.Repeat("", count));
        }

        internal void RemoveRow(int index) => _values.RemoveAt(index);

        internal void ClearRows() => _values.Clear();

        internal int SourceRowCount()
        {
            if (!DataBind.DataBound) return 0;
            var sources = Matrix.Item.Form.DataSources;
            if (DataBind.DataTableUid != null) return sources.DataTables.Item(DataBind.DataTableUid).Rows.Count;
            if (DataBind.TableName.Length > 0) return sources.DBDataSources.Item(DataBind.TableName).Size;
            return 0;
        }

        internal void LoadRows(int rows)
        {
            if (!DataBind.DataBound) return;
            var sources = Matrix.Item.Form.DataSources;
            if (DataBind.DataTableUid != null)
            {
                // a column bound to a data table column the table has not (now) got stays empty
                var table = sources.DataTables.Item(DataBind.DataTableUid);
                if (!table.Columns.All.Any(c => c.Name == DataBind.Alias)) return;
                for (int i = 0; i < rows && i < table.Rows.Count; i++) _values[i] = table.GetString(DataBind.Alias, i);
            }
            else if (DataBind.TableName.Length > 0)
            {
                var source = sources.DBDataSources.Item(DataBind.TableName);
                for (int i = 0; i < rows && i < source.Size; i++) _values[i] = source.GetValue(DataBind.Alias, i);
            }
        }

        internal void FlushRows(int rows, HashSet<object> sizedSources)
        {
            if (!DataBind.DataBound) return;
            var sources = Matrix.Item.Form.DataSources;
            if (DataBind.DataTableUid != null)
            {
                var table = sources.DataTables.Item(DataBind.DataTableUid);
                if (sizedSources.Add(table))
                {
                    while (table.Rows.Count > rows) table.Rows.Remove(table.Rows.Count - 1);
                    if (table.Rows.Count < rows) table.Rows.Add(rows - table.Rows.Count);
                }
                for (int i = 0; i < rows; i++) table.SetValue(DataBind.Alias, i, _values[i]);
            }
            else if (DataBind.TableName.Length > 0)
            {
                var source = sources.DBDataSources.Item(DataBind.TableName);
                if (sizedSources.Add(source))
                {
                    while (source.Size > rows) source.RemoveRecord(source.Size - 1);
                    while (source.Size < rows) source.InsertRecord(source.Size);
                }
                for (int i = 0; i < rows; i++) source.SetValue(DataBind.Alias, i, _values[i]);
            }
        }
    }

    public class Cells : IEnumerable
    {
        private readonly Column _column;

        internal Cells(Column column)
        {
            _column = column;
        }

        public int Count => _column.Matrix.RowCount;

        /// <summary>The cell of row <paramref name="row"/> (from 1).</summary>
        public Cell Item(object row)
        {
            int r = Convert.ToInt32(row, CultureInfo.InvariantCulture);
            _column.Matrix.CheckRow(r);
            return new Cell(_column, r);
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = 1; r <= Count; r++) yield return new Cell(_column, r);
        }
    }

    public class Cell
    {
        private readonly Column _column;
        private readonly int _row;

        internal Cell(Column column, int row)
        {
            _column = column;
            _row = row;
        }

        public dynamic Specific
        {
            get
            {
                var slot = new CellSlot(_column, _row);
                switch (_column.Type)
                {
                    case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(_column.Matrix.Item, slot, _column.ValidValues);
                    case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(_column.Matrix.Item, slot) { Column = _column };
                    default: return new EditText(_column.Matrix.Item, slot);
                }
            }
        }

        /// <summary>Clicks the cell (with the modifier keys, e.g. 512 shift); a linked click (ct_Linked) on a linked-button
        /// column presses its link arrow, a double click (ct_Double) raises the double click events.</summary>
        public void Click(BoCellClickType clickType = BoCellClickType.ct_Regular, int modifiers = 0)
        {
            if (clickType == BoCellClickType.ct_Double) Actions.DoubleClick(_column.Matrix.Item.Form, _column.Matrix.Item, _row, _column.UniqueID, modifiers);
            else Actions.Click(_column.Matrix.Item.Form, _column.Matrix.Item, _row, _column.UniqueID, clickType == BoCellClickType.ct_Linked, modifiers);
        }
    }

    internal class CellSlot : IValueSlot
    {
        private readonly Column _column;
        private readonly int _row;

        public CellSlot(Column column, int row)
        {
            _column = column;
            _row = row;
        }

        public string Get() => _column.ShownCell(_row - 1);

        /// <summary>Sets the cell; an entry in the new-row column of a client matrix's last row makes that row a row and adds
        /// an empty one.</summary>
        public void Set(string value)
        {
            _column.SetCell(_row - 1, value);
            var matrix = _column.Matrix;
            if (_column.UniqueID != matrix.NewRowColumn || _row != matrix.RowCount || string.IsNullOrEmpty(value)) return;
            matrix.RowEntered?.Invoke(_row);
            matrix.AddRow();
        }
    }
}
