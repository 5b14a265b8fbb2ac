/*
 * Binds a fixed row index to a data table, so callers name a cell by its column UID alone. Every
 * getter and the one setter forward to the table together with that index. Nothing is cached, so
 * each read returns the table's current contents for that row.
 */
namespace SBO.UI.FormItems
{
    /// <summary>
    /// One row of a data table: reads and writes its cells through the table by column UID.
    /// </summary>
    public class B1DataRow
    {
        private readonly B1DataTable _dataTable;
        /// <summary>
        /// Set once at construction and never checked here against the table's row count, so an
        /// index out of range shows up only when the table is accessed.
        /// </summary>
        private readonly int _rowIndex;

        public B1DataRow(B1DataTable dataTable, int rowIndex)
        {
            _dataTable = dataTable;
            _rowIndex = rowIndex;
        }

        public string GetValueAsString(string columnUid)
        {
            return _dataTable.GetValueAsString(columnUid, _rowIndex);
        }

        public bool GetValueAsBoolean(string columnUid)
        {
            return _dataTable.GetValueAsBoolean(columnUid, _rowIndex);
        }

        public int GetValueAsInteger(string columnUid)
        {
            return _dataTable.GetValueAsInteger(columnUid, _rowIndex);
        }

        public double GetValueAsDouble(string columnUid)
        {
            return _dataTable.GetValueAsDouble(columnUid, _rowIndex);
        }

        public System.DateTime GetValueAsDateTime(string columnUid)
        {
            return _dataTable.GetValueAsDateTime(columnUid, _rowIndex);
        }

        public void SetValue(string columnUid, bool value)
        {
            _dataTable.SetValue(columnUid, _rowIndex, value);
        }
    }
}
