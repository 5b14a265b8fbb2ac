using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// The rows of a data table; enumerates them by position from 0 to Count - 1.
    /// </summary>
    public class B1DataRows : IEnumerable<B1DataRow>
    {
        private readonly B1DataTable _dataTable;

        public B1DataRows(B1DataTable dataTable)
        {
            _dataTable = dataTable;
        }

        public int Count
        {
            get { return _dataTable.InnerDataTable.Rows.Count; }
        }

        /// <summary>
        /// Adds one empty row at the end.
        /// </summary>
        public void Add()
        {
            _dataTable.InnerDataTable.Rows.Add(1);
        }

        /// <summary>
        /// Adds the number of empty rows at the end.
        /// </summary>
        public void Add(int count)
        {
            _dataTable.InnerDataTable.Rows.Add(count);
        }

        public void Remove(int rowIndex)
        {
            _dataTable.InnerDataTable.Rows.Remove(rowIndex);
        }

        /// <summary>
        /// Removes every row; the columns stay.
        /// </summary>
        public void Clear()
        {
            _dataTable.InnerDataTable.Rows.Clear();
        }

        /// <summary>
        /// Count is read again on every step, so rows added while looping are included.
        /// </summary>
        public IEnumerator<B1DataRow> GetEnumerator()
        {
            for (var rowIndex = 0; rowIndex < Count; rowIndex++)
            {
                yield return new B1DataRow(_dataTable, rowIndex);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
