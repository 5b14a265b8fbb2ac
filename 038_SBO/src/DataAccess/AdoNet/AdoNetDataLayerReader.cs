/*
 * Adapts a SqlDataReader to the data-layer reader interface, passing row enumeration, column names
 * and counts, and closing through to the single wrapped reader. Each Rows access builds a new
 * enumerable over that same forward-only reader.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SBO.DataAccess.AdoNet
{
    class AdoNetDataLayerReader : IDataLayerReader
    {
        private readonly SqlDataReader _reader;

        public AdoNetDataLayerReader(SqlDataReader reader)
        {
            _reader = reader;
        }

        public IEnumerable<IDataLayerReaderRow> Rows
        {
            get
            {
                return new AdoNetDataLayerEnumerable(_reader);
            }
        }

        public void Close()
        {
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
