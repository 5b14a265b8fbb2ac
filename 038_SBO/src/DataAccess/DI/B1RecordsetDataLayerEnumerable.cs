/*
 * Exposes a stored recordset row enumerator as a sequence of data layer reader rows, converting
 * each row through a wrapper enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    internal class B1RecordsetDataLayerEnumerable : IEnumerable<IDataLayerReaderRow>
    {
        private readonly IEnumerator<B1RecordsetRow> _enumerator;

        public B1RecordsetDataLayerEnumerable(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        public IEnumerator<IDataLayerReaderRow> GetEnumerator()
        {
            // Each call wraps the same stored enumerator instance in a new
            // B1RecordsetDataLayerEnumerator instead of starting from a fresh source.
            return new B1RecordsetDataLayerEnumerator(_enumerator);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic callers get the same wrapper as generic ones.
            return GetEnumerator();
        }
    }
}
