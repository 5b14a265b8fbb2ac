#region

using System.Collections;
using System.Collections.Generic;

#endregion

namespace SBO.DI
{
    /// <summary>
    ///     Helper class to loop throug a <see cref="B1Recordset" />
    /// </summary>
    public class B1RecordsetEnumerator : IEnumerator<B1RecordsetRow>
    {
        private readonly B1Recordset _recordset;
        private bool _first;
        private int _counter;
        /// <summary>
        /// Initializes a new instance of the <see cref="B1RecordsetEnumerator"/> class.
        /// </summary>
        /// <param name="recordset">The recordset.</param>
        internal B1RecordsetEnumerator(B1Recordset recordset)
        {
            _recordset = recordset;
            _counter = 0;
            _first = true;
        }

        #region IEnumerator<B1RecordsetRow> Members

        /// <summary>
        /// Nothing to release: the recordset is not owned by the enumerator.
        /// </summary>
        public void Dispose()
        {
        }

        
        /// <summary>
        /// Yields RecordCount rows: with zero records it returns false at once.
        /// </summary>
        public bool MoveNext()
        {
            // The counter stops the loop after RecordCount rows without reading the end-of-file
            // state. For example, with 3 records the first call stays on row 1, the next two move
            // to rows 2 and 3, and the fourth call returns false.
            if (_counter < _recordset.RecordCount)
            {
                _counter++;
                // The first call moves the cursor to the first row. Each later call moves one
                // row forward.
                if (_first)
                {
                    _first = false;
                    _recordset.MoveFirst();
                }
                else
                    _recordset.MoveNext();

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Resets to the first row
        /// </summary>
        public void Reset()
        {
            // Moves the cursor back so that the next MoveNext reads the first row again.
            _recordset.MoveFirst();
            _counter = 0;
            _first = true;
        }

        /// <summary>
        ///     Gets the current row of the <see cref="B1Recordset" />
        /// </summary>
        public B1RecordsetRow Current
        {
            // The row is only a view on the shared cursor. A row kept after the loop moves on
            // reads whatever row the cursor is on at that time, not the row it was handed out for.
            get { return new B1RecordsetRow(_recordset); }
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
