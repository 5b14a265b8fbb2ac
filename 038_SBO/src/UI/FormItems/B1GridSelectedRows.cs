/*
 * Wraps a grid's SelectedRows COM collection so the selection can be enumerated as B1GridRow
 * objects. Selection edits and Count forward to the inner collection. FirstOrDefault and the
 * enumerator use Item to turn a selection position into a grid row index, then build a new
 * B1GridRow from the grid and its rows. The enumerator reads Count on every step, so it sees
 * selection changes made during iteration.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridSelectedRows : IEnumerable<B1GridRow>
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;

        public SelectedRows InnerSelectedRows
        {
            get;
            private set;
        }

        internal B1GridSelectedRows(B1Grid grid, B1GridRows b1GridRows, SelectedRows innerSelectedRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            InnerSelectedRows = innerSelectedRows;
        }

        /// <summary>
        /// Returns the grid row index of the selection at position index, counted in the given
        /// order.
        /// </summary>
        public int Item(int index, BoOrderType orderType)
        {
            return InnerSelectedRows.Item(index, orderType);
        }
        public void Add(int rowIndex)
        {
            InnerSelectedRows.Add(rowIndex);
        }
        public void Remove(int rowIndex)
        {
            InnerSelectedRows.Remove(rowIndex);
        }
        public void AddRange(int rowIndex, int rowCount)
        {
            InnerSelectedRows.AddRange(rowIndex, rowCount);
        }
        public void Clear()
        {
            InnerSelectedRows.Clear();
        }

        public int Count
        {
            get { return InnerSelectedRows.Count; }
        }

        /// <summary>
        /// Uses row order, so position 0 is the selected row with the lowest index, not the first
        /// row the user picked.
        /// </summary>
        public B1GridRow FirstOrDefault()
        {
            return FirstOrDefault(0, BoOrderType.ot_RowOrder);
        }

        public B1GridRow FirstOrDefault(int index, BoOrderType selectionOrder)
        {
            // Returns null when nothing is selected. An index past the end is not checked here and
            // goes straight to Item.
            if (Count == 0)
            {
                return null;
            }

            var i = InnerSelectedRows.Item(index, selectionOrder);
            // A new row wrapper is created on each call and is not cached.
            return new B1GridRow(_grid, _b1GridRows, i);
        }

        /// <summary>
        /// Each call returns a new enumerator that starts before the first selection.
        /// </summary>
        public IEnumerator<B1GridRow> GetEnumerator()
        {        
            return new B1GridSelectedRowsEnumerator(_grid, _b1GridRows, this);
        } 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class B1GridSelectedRowsEnumerator : IEnumerator<B1GridRow>
    {        
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;
        private readonly B1GridSelectedRows _innerSelectedRows;

        /// <summary>
        /// _counter is the next selection position to read; _currentRowIndex is the grid row index
        /// found at the previous position.
        /// </summary>
        private int _counter;
        private int _currentRowIndex;

        internal B1GridSelectedRowsEnumerator(B1Grid grid, B1GridRows b1GridRows, B1GridSelectedRows innerSelectedRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            _innerSelectedRows = innerSelectedRows;

            _counter = 0;
            _currentRowIndex = 0;
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// Walks the selection in row order. With rows 4 and 7 selected, the first call makes row 4
        /// current, the second makes row 7 current, and the third returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (_counter < _innerSelectedRows.Count)
            {
                _currentRowIndex = _innerSelectedRows.Item(_counter, BoOrderType.ot_RowOrder);
                _counter++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the position is reset; _currentRowIndex keeps the last row until MoveNext runs
        /// again.
        /// </summary>
        public void Reset()
        {
            _counter = 0;
        }
        
        public B1GridRow Current
        {
            // Builds a new B1GridRow on every read, so two reads of Current return different
            // objects for the same row.
            get { return new B1GridRow(_grid, _b1GridRows, _currentRowIndex); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
