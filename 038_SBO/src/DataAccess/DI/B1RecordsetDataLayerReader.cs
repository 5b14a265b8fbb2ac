using System;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    /// <summary>
    /// Exposes a B1Recordset through IDataLayerReader. The rows move the recordset's own cursor,
    /// so they can be walked only once.
    /// </summary>
    internal class B1RecordsetDataLayerReader : IDataLayerReader
    {
        private readonly B1Recordset _recordset;

        public B1RecordsetDataLayerReader(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        public IEnumerable<IDataLayerReaderRow> Rows
        {
            get { return new B1RecordsetDataLayerEnumerable(_recordset.Rows.GetEnumerator()); }
        }

        /// <summary>
        /// A recordset holds no connection; it is released the way the rest of the framework
        /// releases recordsets.
        /// </summary>
        public void Close()
        {
            GC.Collect();
        }

        public bool HasRows
        {
            get { return _recordset.RecordCount > 0; }
        }

        public int ColumnCount
        {
            get { return _recordset.FieldsCount; }
        }

        public string GetColumnName(int index)
        {
            return _recordset[index].Name;
        }
    }
}
