using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// *Helper: when used with datatable: only a subset of datatable types are compatible with B1: int, short, date, amount, sum and quantity.
    /// </summary>
    public class GridComboBoxColumnCollection : GridColumnCollection
    {
        public GridComboBoxColumnCollection(Grid innerGrid) : base(innerGrid)
        {
        }

        /// <summary>
        /// Returns the ComboBoxColumn with the specified UID ("2012").
        /// </summary>
        public B1GridColumnComboBox this[string colUid]
        {
            get
            {
                try
                {
                    var column = InnerColumns.Item(colUid);
                    // Setting the column type changes the grid column itself, so reading a column
                    // through this indexer permanently turns it into a combo box column.
                    column.Type = BoGridColumnType.gct_ComboBox;
                    // The column is fetched again after the type change, so the cast sees the
                    // retyped column.
                    return new B1GridColumnComboBox((ComboBoxColumn)InnerColumns.Item(colUid));
                }
                catch (Exception e)
                {
                    // Any failure, including an unknown UID or an incompatible datatable type, is
                    // rethrown as a plain Exception carrying only the inner message.
                    throw new Exception(String.Format("Error getting ComboBoxColumn with UID: {0} ({1}) - Please check that your datatable is a compatible type.", colUid, e.Message));
                }
            }
        }

        /// <summary>
        /// Returns the ComboBoxColumn at the specified Index (2).
        /// </summary>
        public B1GridColumnComboBox this[int index]
        {
            get
            {
                try
                {
                    var column = InnerColumns.Item(index);
                    // The column is retyped before the cast; without this step the cast to
                    // ComboBoxColumn would not apply to a column of another type.
                    column.Type = BoGridColumnType.gct_ComboBox;
                    return new B1GridColumnComboBox((ComboBoxColumn)InnerColumns.Item(index));
                }
                catch (Exception e)
                {
                    throw new Exception(String.Format("Error getting ComboBoxColumn with Index: {0} ({1})", index, e.Message));
                }
            }
        }
    }
}
