#region

using System.Collections;
using System.Collections.Generic;

#endregion

namespace SBO.DI
{
    /// <summary>
    ///     Helper class to loop throug a <see cref="B1Recordset" />
    /// </summary>
    public class B1RecordsetEnumearble : IEnumerable<B1RecordsetRow>
    {
        /// <summary>
        /// Not owned here: the recordset is only held, and its cursor is what every enumerator
        /// moves.
        /// </summary>
        private readonly B1Recordset _recordset;

        /// <summary>
        /// Initializes a new instance of the <see cref="B1RecordsetEnumearble"/> class.
        /// </summary>
        /// <param name="recordset">The recordset.</param>
        internal B1RecordsetEnumearble(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        #region IEnumerable<B1RecordsetRow> Members

        /// <summary>
        /// Each call makes a new enumerator, but all of them move the cursor of the one shared
        /// recordset, so two loops over it at once, or one nested in the other, move each other's
        /// position.
        /// </summary>
        public IEnumerator<B1RecordsetRow> GetEnumerator()
        {
            return new B1RecordsetEnumerator(_recordset);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
