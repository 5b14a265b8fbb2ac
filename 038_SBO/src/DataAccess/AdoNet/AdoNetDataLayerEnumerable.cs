using System.Collections.Generic;
using System.Data.SqlClient;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// Symbolizes a enumerable list of db table row.
    /// </summary>
    public class AdoNetDataLayerEnumerable : IEnumerable<IDataLayerReaderRow>
    {
        /// <summary>
        /// Every enumerator made from this object gets this same reader instance. A SqlDataReader
        /// only moves forward, so its rows can be read through only once.
        /// </summary>
        private readonly SqlDataReader _reader;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="reader">Open and already filled sql data reader.</param>
        public AdoNetDataLayerEnumerable(SqlDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Gets enumerator
        /// </summary>
        /// <returns>Enumerator whose items type is IDataLayerReaderRow.</returns>
        public IEnumerator<IDataLayerReaderRow> GetEnumerator()
        {
            // The reader is passed on as it is, not copied, so its position is shared with every
            // other enumerator.
            return new AdoNetDataLayerEnumerator(_reader);
        }

        /// <summary>
        /// Gets typeless enumerator
        /// </summary>
        /// <returns>Typeless enumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
