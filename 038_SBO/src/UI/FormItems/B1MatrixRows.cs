/*
 * Lets a B1Matrix be walked with foreach. B1MatrixRows hands out a fresh MatrixEnumerator for each
 * enumeration; that enumerator counts from 1 up to the matrix's RowCount and builds a B1MatrixRow
 * for the current index on each read of Current. One column dictionary per enumerator is passed to
 * every row it builds.
 */
using System.Collections.Generic;
using System.Collections;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Class to enable enumeration of Matrix.Rows collection
    /// </summary>
    public class B1MatrixRows :  IEnumerable<B1MatrixRow>
    {
        private readonly B1Matrix _b1Matrix;
        public B1MatrixRows(B1Matrix b1Matrix)
        {
            _b1Matrix = b1Matrix;
        }

        public B1MatrixSelectedRows SelectedRows
        {
            // A new wrapper is built on each read of this property.
            get { return new B1MatrixSelectedRows(_b1Matrix); }
        }

        #region IEnumerable<B1MatrixRow> Members

        public IEnumerator<B1MatrixRow> GetEnumerator()
        {
            return new MatrixEnumerator(_b1Matrix);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    public class MatrixEnumerator : IEnumerator<B1MatrixRow>
    {
        #region IEnumerator<B1MatrixRow> Members

        private readonly B1Matrix _b1Matrix;
        private int _counter;
        private readonly Dictionary<string, B1Column> _cachedColumns;

        public MatrixEnumerator(B1Matrix b1Matrix)
        {
            _b1Matrix = b1Matrix;
            _cachedColumns = new Dictionary<string, B1Column>();
            _counter = 0;
        }

        public void Dispose()
        {
            
        }

        public bool MoveNext()
        {
            // RowCount is read on every call, so rows added or removed during a loop move the end.
            // For example, RowCount 3 yields indexes 1, 2 and 3, then false.
            if (_counter < _b1Matrix.RowCount)
            {
                _counter++;
                return true;
            }

            return false;
        }

        public void Reset()
        {
            _counter = 0;
        }

        public B1MatrixRow Current
        {
            // Before the first MoveNext, or after Reset, this builds a row with index 0.
            get { return new B1MatrixRow(_b1Matrix, _counter, _cachedColumns); }
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion

    }
}
