using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;

namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// Forward-only rows of an ODBC reader. Every enumerator moves the same reader, so its rows can
    /// be read through only once.
    /// </summary>
    public class HanaDataLayerEnumerable : IEnumerable<IDataLayerReaderRow>
    {
        private readonly OdbcDataReader _reader;

        public HanaDataLayerEnumerable(OdbcDataReader reader)
        {
            _reader = reader;
        }

        public IEnumerator<IDataLayerReaderRow> GetEnumerator()
        {
            while (_reader.Read())
            {
                yield return new HanaDataLayerReaderRow(_reader);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
