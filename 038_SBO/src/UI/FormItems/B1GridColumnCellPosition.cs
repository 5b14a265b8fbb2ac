/*
 * Pairs a grid cell position with its B1Grid so that the cell's column can be fetched as a generic
 * or a typed column wrapper. Every accessor uses the position's column index. The generic and
 * typed wrappers come from the grid's own collections. The picture wrapper is built anew on each
 * access from the inner grid's column.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnCellPosition
    {
        private readonly CellPosition _cellPosition;
        private readonly B1Grid _grid;

        public B1GridColumnCellPosition(CellPosition cellPosition, B1Grid grid)
        {
            _cellPosition = cellPosition;
            _grid = grid;
        }

        public B1GridColumn Column
        {
            get
            {
                // Looked up on each access, so it reflects the grid's column collections at the
                // time of the call.
                return _grid.Columns[ColumnIndex];
            }
        }

        public B1GridColumnEditText ColumnEditText
        {
            get
            {
                return _grid.EditTextColumns[ColumnIndex];
            }
        }

        public B1GridColumnComboBox ColumnComboBox
        {
            get
            {
                return _grid.ComboBoxColumns[ColumnIndex];
            }
        }

        public B1GridColumnCheckBox ColumnCheckBox
        {
            get
            {
                return _grid.CheckBoxColumns[ColumnIndex];
            }
        }

        public B1GridColumnPicture ColumnPicture
        {
            get
            {
                // Builds a fresh wrapper on every access, and the cast relies on the column at
                // this index being a picture column.
                return new B1GridColumnPicture((PictureColumn)_grid.InnerGrid.Columns.Item(ColumnIndex));
            }
        }

        public int ColumnIndex
        {
            get
            {
                return _cellPosition.ColumnIndex;
            }
        }

        public int RowIndex
        {
            get
            {
                // Taken straight from the wrapped cell position's rowIndex field.
                return _cellPosition.rowIndex;
            }
        }
    }
}
