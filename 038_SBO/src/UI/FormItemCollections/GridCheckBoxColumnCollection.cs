using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// *Helper: when used with datatable: only a subset of datatable types are compatible with B1: int, short, date, amount, sum and quantity.
    /// </summary>
    public class GridCheckBoxColumnCollection : GridColumnCollection
    {
        public GridCheckBoxColumnCollection(Grid innerGrid) : base(innerGrid)
        {
        }
        /// <summary>
        /// Returns the CheckBoxColumn with the specified UID ("2012").
        /// </summary>
        public B1GridColumnCheckBox this[string colUid]
        {
            get
            {
                try
                {
                    var column = InnerColumns.Item(colUid);
                    // Reading a column through this indexer permanently switches it to a check box
                    // column on the grid.
                    column.Type = BoGridColumnType.gct_CheckBox;
                    // The column is looked up again after the type change, so the cast sees the
                    // retyped column.
                    return new B1GridColumnCheckBox((CheckBoxColumn)InnerColumns.Item(colUid));
                }
                catch (Exception e)
                {
                    // The original exception is reduced to its message; its type and stack trace
                    // are lost.
                    throw new Exception(String.Format("Error getting CheckBoxColumn with UID: {0} ({1})", colUid, e.Message));
                }
            }
        }

        /// <summary>
        /// Returns the CheckBoxColumn at the specified Index (2).
        /// </summary>
        public B1GridColumnCheckBox this[int index]
        {
            get
            {
                try
                {
                    var column = InnerColumns.Item(index);
                    // The column is retyped before the cast, so any column at this index is
                    // converted, whatever its previous type.
                    column.Type = BoGridColumnType.gct_CheckBox;
                    return new B1GridColumnCheckBox((CheckBoxColumn)InnerColumns.Item(index));
                }
                catch (Exception e)
                {
                    throw new Exception(String.Format("Error getting CheckBoxColumn with Index: {0} ({1})", index, e.Message));
                }
            }
        }
    }
}
