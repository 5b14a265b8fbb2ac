// Stand-in for the ERP client's UI API (SAPbouiCOM): the grid item. A grid shows a data table:
// its columns are the table's columns (each shown as edit text, combo box, check box or picture),
// its rows the table's rows (numbered from 0), with row selection and row headers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public class Grid : ItemSpecific
    {
        private DataTable _dataTable;

        internal Grid(Item item) : base(item)
        {
            Columns = new GridColumns(this);
            Rows = new GridRows(this);
            RowHeaders = new RowHeaders();
            CommonSetting = new CommonSetting();
        }

        internal Dictionary<string, GridColumnState> ColumnStates { get; } = new Dictionary<string, GridColumnState>();

        public GridColumns Columns { get; }
        public GridRows Rows { get; }
        public RowHeaders RowHeaders { get; }
        public CommonSetting CommonSetting { get; }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_Auto;
        public int CollapseLevel { get; set; }
        public DataBind DataBind => Item.DataBind;
        internal int FocusRow { get; set; } = -1;
        internal int FocusColumn { get; set; } = -1;

        /// <summary>The data table the grid shows; setting it shows the table's columns and rows anew.</summary>
        public DataTable DataTable
        {
            get
            {
                if (_dataTable == null && Item.DataBind.DataTableUid != null)
                    _dataTable = Item.Form.DataSources.DataTables.Item(Item.DataBind.DataTableUid);
                return _dataTable;
            }
            set
            {
                _dataTable = value;
                ColumnStates.Clear();
                Rows.SelectedRows.Clear();
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike the client, which sets each column's width to fit its
        /// content.
        /// </summary>
        public void AutoResizeColumns()
        {
        }

        /// <summary>
        /// Returns the grid row index unchanged in this stub. In the client, a grid whose rows are
        /// grouped by CollapseLevel has extra group rows, so a grid row index and its data table
        /// row index can differ.
        /// </summary>
        public int GetDataTableRowIndex(int rowIndex)
        {
            return rowIndex;
        }

        public CellPosition GetCellFocus()
        {
            return new CellPosition(FocusRow, FocusColumn);
        }

        public void SetCellFocus(int rowIndex, int columnIndex)
        {
            FocusRow = rowIndex;
            FocusColumn = columnIndex;
            Item.Form.ActiveItem = Item.UniqueID;
        }

        internal int RowCount => DataTable == null || DataTable.IsEmpty ? 0 : DataTable.Rows.Count;

        internal GridColumnState State(string uid)
        {
            GridColumnState state;
            if (!ColumnStates.TryGetValue(uid, out state)) ColumnStates[uid] = state = new GridColumnState(uid);
            return state;
        }
    }

    internal class GridColumnState
    {
        public GridColumnState(string uid)
        {
            Title.Caption = uid;
        }

        public BoGridColumnType Type { get; set; } = BoGridColumnType.gct_EditText;
        public ColumnTitle Title { get; } = new ColumnTitle();
        public ValidValues ValidValues { get; } = new ValidValues();
        public ColumnSetting Setting { get; } = new ColumnSetting();
        public string Description { get; set; } = "";
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool RightJustified { get; set; }
        public int Width { get; set; } = 60;
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; } = -1;
        public int FontSize { get; set; }
        public int TextStyle { get; set; }
        public BoPickerType PickerType { get; set; } = BoPickerType.pt_None;
        public BoExpandType ExpandType { get; set; } = BoExpandType.et_ValueOnly;
        public string LinkedObjectType { get; set; } = "";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoComboDisplayType DisplayType { get; set; } = BoComboDisplayType.cdt_Value;
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
    }

    public class GridColumns : IEnumerable
    {
        private readonly Grid _grid;

        internal GridColumns(Grid grid)
        {
            _grid = grid;
        }

        public int Count => _grid.DataTable == null ? 0 : _grid.DataTable.Columns.Count;

        /// <summary>The column by unique ID or index, as an object of its current type
        /// (EditTextColumn, ComboBoxColumn, CheckBoxColumn, PictureColumn).</summary>
        public GridColumn Item(object index)
        {
            if (_grid.DataTable == null) throw new ClientException("Grid - No data table");
            if ("RowsHeader".Equals(index)) return new EditTextColumn(_grid, "RowsHeader", _grid.State("RowsHeader"));
            var uid = _grid.DataTable.Columns.Item(index).Name;
            var state = _grid.State(uid);
            switch (state.Type)
            {
                case BoGridColumnType.gct_ComboBox: return new ComboBoxColumn(_grid, uid, state);
                case BoGridColumnType.gct_CheckBox: return new CheckBoxColumn(_grid, uid, state);
                case BoGridColumnType.gct_Picture: return new PictureColumn(_grid, uid, state);
                default: return new EditTextColumn(_grid, uid, state);
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Item(i);
        }
    }

    public class GridColumn
    {
        internal GridColumn(Grid grid, string uid, GridColumnState state)
        {
            Grid = grid;
            UniqueID = uid;
            State = state;
        }

        internal Grid Grid { get; }
        internal GridColumnState State { get; }

        public string UniqueID { get; }
        public BoGridColumnType Type { get => State.Type; set => State.Type = value; }
        public ColumnTitle TitleObject => State.Title;
        public string Description { get => State.Description; set => State.Description = value ?? ""; }
        public bool Editable { get => State.Editable; set => State.Editable = value; }
        public bool Visible { get => State.Visible; set => State.Visible = value; }
        public bool RightJustified { get => State.RightJustified; set => State.RightJustified = value; }
        public int Width { get => State.Width; set => State.Width = value; }
        public int BackColor { get => State.BackColor; set => State.BackColor = value; }
        public int ForeColor { get => State.ForeColor; set => State.ForeColor = value; }
        public int FontSize { get => State.FontSize; set => State.FontSize = value; }
        public int TextStyle { get => State.TextStyle; set => State.TextStyle = value; }
        public ColumnSetting ColumnSetting => State.Setting;
        public bool AffectsFormMode { get; set; } = true;

        /// <summary>Clicks the column's cell in row <paramref name="rowIndex"/> as the user would.</summary>
        public void Click(int rowIndex, bool doubleClick = false, int modifiers = 0)
        {
            if (doubleClick) Actions.DoubleClick(Grid.Item.Form, Grid.Item, rowIndex, UniqueID, modifiers);
            else Actions.Click(Grid.Item.Form, Grid.Item, rowIndex, UniqueID, true, modifiers);
        }
    }

    public class EditTextColumn : GridColumn
    {
        internal EditTextColumn(Grid grid, string uid, GridColumnState state) : base(grid, uid, state)
        {
        }

        public string LinkedObjectType { get => State.LinkedObjectType; set => State.LinkedObjectType = value ?? ""; }
        public string ChooseFromListUID { get => State.ChooseFromListUID; set => State.ChooseFromListUID = value ?? ""; }
        public string ChooseFromListAlias { get => State.ChooseFromListAlias; set => State.ChooseFromListAlias = value ?? ""; }
        public BoPickerType PickerType { get => State.PickerType; set => State.PickerType = value; }

        public string GetText(int rowIndex)
        {
            return Grid.DataTable.GetString(UniqueID, rowIndex);
        }

        public void SetText(int rowIndex, string text)
        {
            Grid.DataTable.SetValue(UniqueID, rowIndex, text);
        }

        /// <summary>Presses the link arrow of the cell: opens the linked object's form.</summary>
        public void PressLink(int rowIndex)
        {
            Actions.PressGridLink(Grid, this, rowIndex);
        }

        /// <summary>
        /// Does nothing in this stub, whereas the client opens the column's picker for the cell.
        /// </summary>
        public void ClickPicker(int rowIndex)
        {
        }
    }

    public class ComboBoxColumn : GridColumn
    {
        internal ComboBoxColumn(Grid grid, string uid, GridColumnState state) : base(grid, uid, state)
        {
        }

        public ValidValues ValidValues => State.ValidValues;
        public BoComboDisplayType DisplayType { get => State.DisplayType; set => State.DisplayType = value; }
        public BoExpandType ExpandType { get => State.ExpandType; set => State.ExpandType = value; }

        public void SetSelectedValue(int rowIndex, ValidValue validValue)
        {
            Grid.DataTable.SetValue(UniqueID, rowIndex, validValue.Value);
        }

        public ValidValue GetSelectedValue(int rowIndex)
        {
            return ValidValues.Find(Grid.DataTable.GetString(UniqueID, rowIndex)) ?? new ValidValue(Grid.DataTable.GetString(UniqueID, rowIndex), "");
        }
    }

    public class CheckBoxColumn : GridColumn
    {
        internal CheckBoxColumn(Grid grid, string uid, GridColumnState state) : base(grid, uid, state)
        {
        }

        public bool IsChecked(int rowIndex)
        {
            return Grid.DataTable.GetString(UniqueID, rowIndex) == State.ValOn;
        }

        public void Check(int rowIndex, bool check)
        {
            Grid.DataTable.SetValue(UniqueID, rowIndex, check ? State.ValOn : State.ValOff);
        }
    }

    public class PictureColumn : GridColumn
    {
        internal PictureColumn(Grid grid, string uid, GridColumnState state) : base(grid, uid, state)
        {
        }

        public void SetPath(int rowIndex, string path)
        {
            Grid.DataTable.SetValue(UniqueID, rowIndex, path);
        }

        public string GetPath(int rowIndex)
        {
            return Grid.DataTable.GetString(UniqueID, rowIndex);
        }
    }

    public class GridRows
    {
        private readonly Grid _grid;

        internal GridRows(Grid grid)
        {
            _grid = grid;
            SelectedRows = new SelectedRows(grid);
        }

        public int Count => _grid.RowCount;
        public SelectedRows SelectedRows { get; }

        /// <summary>
        /// No grouping here: every row is a leaf, expanded and without a parent, and the collapse
        /// and expand calls do nothing. The client builds a tree of group rows when CollapseLevel
        /// is set.
        /// </summary>
        public bool IsLeaf(int rowIndex) => true;
        public bool IsExpanded(int rowIndex) => true;
        public bool IsSelected(int rowIndex) => SelectedRows.IsSelected(rowIndex);
        public int GetParent(int rowIndex) => -1;
        public void CollapseAll() { }
        public void ExpandAll() { }
        public void Collapse(int rowIndex) { }
        public void Expand(int rowIndex) { }
    }

    public class SelectedRows
    {
        private readonly Grid _grid;
        private readonly List<int> _rows = new List<int>();

        internal SelectedRows(Grid grid)
        {
            _grid = grid;
        }

        public int Count => _rows.Count;

        public void Add(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= _grid.RowCount) throw new ClientException("Grid - Row " + rowIndex + " out of range");
            if (_grid.SelectionMode != BoMatrixSelect.ms_Extended) _rows.Clear();
            if (!_rows.Contains(rowIndex)) _rows.Add(rowIndex);
        }

        public void Remove(int rowIndex)
        {
            _rows.Remove(rowIndex);
        }

        public void AddRange(int rowIndex, int count)
        {
            for (int i = rowIndex; i < rowIndex + count; i++)
                if (!_rows.Contains(i)) _rows.Add(i);
        }

        public void Clear()
        {
            _rows.Clear();
        }

        public bool IsSelected(int rowIndex) => _rows.Contains(rowIndex);

        /// <summary>The <paramref name="index"/>-th selected row, in selection or row order.</summary>
        public int Item(object index, BoOrderType orderType = BoOrderType.ot_SelectionOrder)
        {
            int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            var list = orderType == BoOrderType.ot_RowOrder ? _rows.OrderBy(r => r).ToList() : _rows;
            if (i < 0 || i >= list.Count) throw new ClientException("Grid - Selected row index out of range");
            return list[i];
        }
    }

    public class RowHeaders
    {
        private readonly Dictionary<int, string> _texts = new Dictionary<int, string>();

        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public int Width { get; set; } = 20;

        public void SetText(int rowIndex, string text) => _texts[rowIndex] = text ?? "";

        public string GetText(int rowIndex)
        {
            string text;
            return _texts.TryGetValue(rowIndex, out text) ? text : "";
        }
    }
}
