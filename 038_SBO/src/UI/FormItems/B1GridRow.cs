/*
 * Represents one row of a B1Grid by its grid row index and maps it to the underlying data table
 * row for reading and writing values. Selection and tree-state queries, along with expand and
 * collapse, are forwarded to the owning B1GridRows with the same grid index. Every value getter
 * and setter first resolves the data table row through GetDataTableRowIndex. That method asks the
 * grid once and caches the answer. A result of -1 stops the call with IndexOutOfRangeException
 * before the data table is touched. Overloads address a column either by its UID or by its
 * position in the data table.
 */
using System;

namespace SBO.UI.FormItems
{
    public class B1GridRow
    {
        /// <summary>
        /// Used to translate the grid row index into a data table row and to reach the grid's
        /// DataTable.
        /// </summary>
        private readonly B1Grid _grid;

        /// <summary>
        /// Null until GetDataTableRowIndex first runs; after that it is never refreshed for this
        /// object.
        /// </summary>
        private int? _currentDataTableRowIndex;

        /// <summary>
        /// The row collection that answers selection and tree-state questions for this row's grid
        /// index.
        /// </summary>
        private readonly B1GridRows _gridRows;

        /// <summary>
        /// rowIndex is the row's position in the grid, not its row in the data table.
        /// </summary>
        internal B1GridRow(B1Grid grid, B1GridRows gridRows, int rowIndex)
        {
            _grid = grid;
            _gridRows = gridRows;
            GridRowIndex = rowIndex;
        }

        public bool IsSelected()
        {
            return _gridRows.IsSelected(GridRowIndex);
        }

        /// <summary>
        /// Returns whatever B1GridRows reports as the parent for this grid index.
        /// </summary>
        public int GetParent()
        {
            return _gridRows.GetParent(GridRowIndex);
        }

        public bool IsLeaf()
        {
            return _gridRows.IsLeaf(GridRowIndex);
        }

        public bool IsExpanded()
        {
            return _gridRows.IsExpanded(GridRowIndex);
        }

        /// <summary>
        /// Expanding or collapsing does not reset the cached data table index held by this object.
        /// </summary>
        public void Expand()
        {
            _gridRows.Expand(GridRowIndex);
        }

        public void Collapse()
        {
            _gridRows.Collapse(GridRowIndex);
        }

        public int GridRowIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// The first call asks the grid and stores the answer, even -1; later calls return the
        /// stored number. If the grid's mapping changes after that, this object keeps the old data
        /// row, so create a new B1GridRow to pick up the change.
        /// </summary>
        public int GetDataTableRowIndex()
        {
            if (!_currentDataTableRowIndex.HasValue)
            {
                _currentDataTableRowIndex = _grid.GetDataTableRowIndex(GridRowIndex);
            }

            return _currentDataTableRowIndex.Value;
        }

        public string GetValueAsString(string dataTableColumnUid)
        {
            // -1 means the grid row has no data table row, so the read is refused with a message
            // naming the column.
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            // Reads by data table row, which can differ from the grid row index once the grid
            // reorders or groups rows.
            return _grid.DataTable.GetValueAsString(dataTableColumnUid, dataRowNumber);
        }

        public int GetValueAsInteger(string dataTableColumnUid)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            return _grid.DataTable.GetValueAsInteger(dataTableColumnUid, dataRowNumber);
        }

        public bool GetValueAsBoolean(string dataTableColumnUid)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            return _grid.DataTable.GetValueAsBoolean(dataTableColumnUid, dataRowNumber);
        }

        public DateTime GetValueAsDateTime(string dataTableColumnUid)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            return _grid.DataTable.GetValueAsDateTime(dataTableColumnUid, dataRowNumber);
        }

        public double GetValueAsDouble(string dataTableColumnUid)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            return _grid.DataTable.GetValueAsDouble(dataTableColumnUid, dataRowNumber);
        }

        /// <summary>
        /// Index-based overloads use the column's position in the data table, not in the grid, and
        /// otherwise follow the same -1 check.
        /// </summary>
        public string GetValueAsString(int dataTableColumnIndex)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            return _grid.DataTable.GetValueAsString(dataTableColumnIndex, dataRowNumber);
        }

        public int GetValueAsInteger(int dataTableColumnIndex)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            return _grid.DataTable.GetValueAsInteger(dataTableColumnIndex, dataRowNumber);
        }

        public bool GetValueAsBoolean(int dataTableColumnIndex)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            return _grid.DataTable.GetValueAsBoolean(dataTableColumnIndex, dataRowNumber);
        }

        public DateTime GetValueAsDateTime(int dataTableColumnIndex)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            return _grid.DataTable.GetValueAsDateTime(dataTableColumnIndex, dataRowNumber);
        }

        public double GetValueAsDouble(int dataTableColumnIndex)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            return _grid.DataTable.GetValueAsDouble(dataTableColumnIndex, dataRowNumber);
        }

        /// <summary>
        /// Writes go to the data table row, not to the grid cell, under the same -1 rule as the
        /// getters.
        /// </summary>
        public void SetValue(string dataTableColumnUid, object value)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            _grid.DataTable.SetValue(dataTableColumnUid, dataRowNumber, value);
        }

        /// <summary>
        /// A bool argument binds to this overload rather than the object one and is passed on typed
        /// as bool.
        /// </summary>
        public void SetValue(string dataTableColumnUid, bool value)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }
            _grid.DataTable.SetValue(dataTableColumnUid, dataRowNumber, value);
        }

        public void SetValue(int dataTableColumnIndex, object value)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            _grid.DataTable.SetValue(dataTableColumnIndex, dataRowNumber, value);
        }

        /// <summary>
        /// Same as the bool overload above, with the column chosen by its data table index.
        /// </summary>
        public void SetValue(int dataTableColumnIndex, bool value)
        {
            int dataRowNumber = GetDataTableRowIndex();
            if (dataRowNumber == -1)
            {
                throw new IndexOutOfRangeException(string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
            _grid.DataTable.SetValue(dataTableColumnIndex, dataRowNumber, value);
        }
    }
}
