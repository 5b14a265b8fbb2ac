using System;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Column collection whose indexers return grid columns as edit text columns.
    /// </summary>
    public class GridEditTextColumnCollection : GridColumnCollection
    {
        public GridEditTextColumnCollection(SAPbouiCOM.Grid innerGrid) : base(innerGrid) { }

        #region Indexers

        /// <summary>
        /// Gets a <see cref="B1GridColumnEditText"/> representing the column with that matches the <see cref="SAPbouiCOM.GridColumn.UniqueID"/> provided
        /// </summary>
        /// <param name="colUid">The <see cref="SAPbouiCOM.GridColumn.UniqueID"/> of the <see cref="B1GridColumnEditText"/></param>
        /// <returns><see cref="B1GridColumnEditText"/></returns>
        /// <remarks>
        /// throws error <see cref="Exception"/> if syntax error or if <see cref="SAPbouiCOM.GridColumn.UniqueID"/> is unrecognized</remarks>
        public B1GridColumnEditText this[string colUid]
        {
            get
            {
                try
                {
                    var colItem = InnerColumns.Item(colUid);
                    // Reading through this indexer changes the column's type to edit text on the
                    // grid itself.
                    colItem.Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
                    // The column is fetched again after the type change so that the cast targets
                    // an edit text column.
                    return new B1GridColumnEditText((SAPbouiCOM.EditTextColumn)InnerColumns.Item(colUid));
                }
                catch (Exception e)
                {
                    // Any failure is rethrown as a plain Exception. Only the UID and the original
                    // message are kept.
                    throw new Exception(string.Format("Error getting EditTextColumn with UID: {0} ({1})", colUid, e.Message));
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="B1GridColumnEditText"/> representing the column with the specified index
        /// </summary>
        /// <param name="index">The index of the a <see cref="B1GridColumnEditText"/></param>
        /// <returns><see cref="B1GridColumnEditText"/></returns>
        /// <remarks>
        /// throws error <see cref="Exception"/> if syntax error or if index is not valid</remarks>
        public B1GridColumnEditText this[int index]
        {
            get
            {
                try
                {
                    var colItem = InnerColumns.Item(index);
                    // Reading by index also changes the column's type, just as reading by UID
                    // does.
                    colItem.Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
                    return new B1GridColumnEditText((SAPbouiCOM.EditTextColumn)InnerColumns.Item(index));
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Error getting EditTextColumn with Index: {0} ({1})", index, e.Message));
                }
            }
        }

        #endregion
    }
}
