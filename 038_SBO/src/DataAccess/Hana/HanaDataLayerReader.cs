/*
 * Wraps an ODBC data reader behind the data layer reader interface, passing each call straight to
 * it.
 */
using System.Collections.Generic;
using System.Data.Odbc;

namespace SBO.DataAccess.Hana
{
    internal class HanaDataLayerReader:IDataLayerReader
    {
        private readonly OdbcDataReader _reader;

        public HanaDataLayerReader(OdbcDataReader reader)
        {
            _reader = reader;
        }

        public IEnumerable<IDataLayerReaderRow> Rows
        {
            // Each read of Rows builds a new enumerable over the same underlying reader.
            get { return new HanaDataLayerEnumerable(_reader); }
        }

        public void Close()
        {
            // Closes the wrapped ODBC reader.
            _reader.Close();
        }

        public bool HasRows
        {
            get { return _reader.HasRows; }
        }

        public int ColumnCount
        {
            get { return _reader.FieldCount; }
        }

        public string GetColumnName(int index)
        {
            return _reader.GetName(index);
        }
    }
}
