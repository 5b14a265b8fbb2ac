using System.Collections;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    /// <summary>
    /// Turns the rows of a recordset enumerator into data layer rows; moving and resetting are
    /// passed on to the wrapped enumerator.
    /// </summary>
    internal class B1RecordsetDataLayerEnumerator : IEnumerator<IDataLayerReaderRow>
    {
        private readonly IEnumerator<B1RecordsetRow> _enumerator;

        public B1RecordsetDataLayerEnumerator(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        public IDataLayerReaderRow Current
        {
            get { return new B1RecordsetDataLayerReaderRow(_enumerator.Current); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
