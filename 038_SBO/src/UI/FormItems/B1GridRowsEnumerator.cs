/*
 * Walks the rows of a B1GridRows by index, building a new B1GridRow for each position.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
  public class B1GridRowsEnumerator : IEnumerator<B1GridRow>
  {
    private readonly B1Grid _grid;
    private readonly B1GridRows _b1GridRows;
    private int _counter;
    private int _rowIndex;

    internal B1GridRowsEnumerator(B1Grid grid, B1GridRows b1GridRows)
    {
      _grid = grid;
      _b1GridRows = b1GridRows;
      _counter = 0;
      _rowIndex = 0;
    }

    public void Dispose()
    {
    }

    public bool MoveNext()
    {
      // Count is read again on each call. With three rows, calls one to three set _rowIndex to 0,
      // 1 and 2, and the fourth returns false.
      if (_counter < _b1GridRows.Count)
      {
        _counter++;
        _rowIndex = _counter - 1;
        return true;
      }
      return false;
    }

    public void Reset()
    {
      // Only _counter is reset, so Current keeps its last row until MoveNext is called again.
      _counter = 0;
    }

    public B1GridRow Current
    {
      get
      {
        return new B1GridRow(_grid, _b1GridRows, _rowIndex);
      }
    }

    object IEnumerator.Current
    {
      get { return Current; }
    }
  }
}
