/*
 * Adapts an open SqlDataReader to an enumerator of rows. MoveNext advances the reader, and Current
 * wraps the reader's present position in a new row object on each read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SBO.DataAccess.AdoNet
{
    public class AdoNetDataLayerEnumerator : IEnumerator<IDataLayerReaderRow>
    {
        private readonly SqlDataReader _reader;

        public AdoNetDataLayerEnumerator(SqlDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Does nothing, so the reader stays open after enumeration ends and whoever supplied it
        /// must close it.
        /// </summary>
        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            return _reader.Read();
        }

        /// <summary>
        /// Does nothing; a forward-only reader cannot go back to its first row.
        /// </summary>
        public void Reset()
        { }

        public IDataLayerReaderRow Current
        {
            get
            {
                return new AdoNetDataLayerReaderRow(_reader);
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
    }
}
