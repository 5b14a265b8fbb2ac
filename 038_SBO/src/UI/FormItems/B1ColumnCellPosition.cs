/*
 * Pairs a cell position with the matrix it belongs to. Only the row index is exposed, and it is
 * read from the wrapped position on every call.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Ties a matrix cell position to its matrix.
    /// </summary>
    public class B1ColumnCellPosition
    {
        private readonly CellPosition _cellPosition;
        private readonly B1Matrix _matrix;

        public B1ColumnCellPosition(CellPosition cellPosition, B1Matrix matrix)
        {
            _cellPosition = cellPosition;
            _matrix = matrix;
        }

        public int RowIndex
        {
            get
            {
                return _cellPosition.rowIndex;
            }
        }
    }
}
