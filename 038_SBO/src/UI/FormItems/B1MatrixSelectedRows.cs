using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
  public class B1MatrixSelectedRows : IEnumerable<B1MatrixRow> 
  {
    private readonly B1Matrix _matrix;

    internal B1MatrixSelectedRows(B1Matrix matrix)
    {
      _matrix = matrix;
    }


    /// <summary>
    /// This returns a row index and not a row object. It is -1 when no selected row follows index.
    /// </summary>
    public int Item(int index, BoOrderType orderType)
    {
      return _matrix.GetNextSelectedRow(index, orderType);
    }


    // MODIFIES
    public void Add(int rowIndex)
    {
      switch (_matrix.SelectionMode)
      {
        case BoMatrixSelect.ms_None:
        case BoMatrixSelect.ms_Single:
          _matrix.SelectRow(rowIndex, false);
          break;
        case BoMatrixSelect.ms_Extended:
          _matrix.SelectRow(rowIndex, true);
          break;
        default:
          _matrix.SelectRow(rowIndex, false);
          break;
      }
    }

    /// <summary>
    /// This mirrors Add, so unselecting uses the same flag for each selection mode as selecting
    /// did.
    /// </summary>
    public void Remove(int rowIndex)
    {
      switch (_matrix.SelectionMode)
      {
        case BoMatrixSelect.ms_None:
        case BoMatrixSelect.ms_Single:
          _matrix.UnSelectRow(rowIndex, false);
          break;
        case BoMatrixSelect.ms_Extended:
          _matrix.UnSelectRow(rowIndex, true);
          break;
        default:
          _matrix.UnSelectRow(rowIndex, false);
          break;
      }
    }

    /// <summary>
    /// A rowCount of zero or less selects nothing. Rows are selected one by one from rowIndex to
    /// rowIndex + rowCount - 1.
    /// </summary>
    public void AddRange(int rowIndex, int rowCount)
    {
      for (var i = 0; i < rowCount; i++)
      {
        // Always use the extendedSelect as otherwise we won't select more than one row
        _matrix.SelectRow(rowIndex + i, true);
      }
    }

    public void Clear()
    {
      _matrix.ClearSelections();
    }

    // Functions
    // Offical example in page 41
    // http://download.sap.com/download.epd?context=40E2D9D5E00EEFE5D0E378DC014F3788E77C55007A5334D5F87553764A99F50C
    public B1MatrixRow FirstOrDefault()
    {
      return FirstOrDefault(0, BoOrderType.ot_RowOrder);
    }

    /// <summary>
    /// Each call builds a new row with an empty column cache, so columns are not shared between
    /// separate calls.
    /// </summary>
    public B1MatrixRow FirstOrDefault(int index, BoOrderType selectionOrder)
    {
      var firstSelectedRowIndex = _matrix.GetNextSelectedRow(index, selectionOrder);

      if (firstSelectedRowIndex != -1)
      {
        return new B1MatrixRow(_matrix, firstSelectedRowIndex, new Dictionary<string, B1Column>());
      }
      return null;
    }

    // Enumerator. Needed when using .Where(x=>) with B1MatrixRowsCollection
    // Since we do it that way, it doesn't really make sens to make UI Logic mistakes
    // Ex. foreach(B1MatrixRow b1MatrixRow in matrix.SelectedRows)

    #region IEnumerable<B1MatrixRow> Members

    public IEnumerator<B1MatrixRow> GetEnumerator()
    {
      // NOTE: Remember that children have to have a own GetEnumerator, otherwise you will run into weird behavior in SAP
      return new B1MatrixSelectedRowsEnumerator(_matrix);
    }

    #endregion

    #region IEnumerator Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
