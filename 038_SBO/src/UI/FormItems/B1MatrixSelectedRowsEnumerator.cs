/*
 * Steps through a matrix's selected rows in row order by asking the matrix for the next selected
 * row after the current one.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
  public class B1MatrixSelectedRowsEnumerator : IEnumerator<B1MatrixRow>
  {
    private readonly B1Matrix _matrix;
    private int _currentRowIndex;
    private readonly Dictionary<string, B1Column> _cachedColumns;

    internal B1MatrixSelectedRowsEnumerator(B1Matrix matrix)
    {
      // All rows returned by one enumerator share this column dictionary.
      _cachedColumns = new Dictionary<string, B1Column>();
      _matrix = matrix;
      _currentRowIndex = 0;
    }

    public void Dispose()
    {
    }

    public bool MoveNext()
    {
      // A result of -1 marks the end, and that value is stored, so Current after the end points at
      // row -1.
      _currentRowIndex = _matrix.GetNextSelectedRow(_currentRowIndex, BoOrderType.ot_RowOrder);

      return _currentRowIndex != -1;
    }

    public void Reset()
    {
      // Resetting to 0 restarts the search from the beginning.
      _currentRowIndex = 0;
    }

    public B1MatrixRow Current
    {
      get
      {
        return new B1MatrixRow(_matrix, _currentRowIndex, _cachedColumns);
      }
    }

    object IEnumerator.Current
    {
      get { return Current; }
    }
  }
}
