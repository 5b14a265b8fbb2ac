using System;
using System.Collections.Generic;
using SAPbouiCOM;
using BoOrderType = SAPbouiCOM.BoOrderType;

namespace SBO.UI.FormItems
{
  public class B1GridRows : IEnumerable<B1GridRow>
  {
    private readonly B1Grid _grid;
    private SelectedRows _cachedSelectedRows;
    public GridRows InnerGridRows { get; private set; }

    internal B1GridRows(B1Grid grid, GridRows innerGridRows)
    {
      _grid = grid;
      InnerGridRows = innerGridRows;
    }


    /// <summary>
    /// Only gives information
    /// In comparison: IGridRows.SetIsSelected also gives the possibility to set their value
    /// </summary>
    /// <param name="rowIndex"></param>
    /// <returns></returns>
    public bool IsSelected(int rowIndex)
    {
      return InnerGridRows.IsSelected(rowIndex);
    }

    public int GetParent(int rowIndex)
    {
      return InnerGridRows.GetParent(rowIndex);
    }

    public bool IsLeaf(int rowIndex)
    {
      return InnerGridRows.IsLeaf(rowIndex);
    }

    public void ExpandAll()
    {
      InnerGridRows.ExpandAll();
    }

    public void CollapseAll()
    {
      InnerGridRows.CollapseAll();
    }
    public bool IsExpanded(int rowIndex)
    {
      return InnerGridRows.IsExpanded(rowIndex);
    }

    public void Expand(int rowIndex)
    {
      InnerGridRows.Expand(rowIndex);
    }

    public void Collapse(int rowIndex)
    {
      InnerGridRows.Collapse(rowIndex);
    }

    public int Count
    {
      get
      {
        return InnerGridRows.Count;
      }
    }

    public B1GridSelectedRows SelectedRows
    {
      get
      {
        // The grid's SelectedRows is fetched once and reused. Every read of this property still
        // returns a new wrapper around it.
        if (_cachedSelectedRows == null) _cachedSelectedRows = InnerGridRows.SelectedRows;

        return new B1GridSelectedRows(_grid, this, _cachedSelectedRows);
      }
    }

    /// <summary>
    /// An index outside 0 to Count - 1 throws an ArgumentException.
    /// </summary>
    public B1GridRow this[int index]
    {
      get
      {
        // Count queries the grid every time it is read, so rows added later are included.
        var rowCount = Count;
        if (index < 0 || index > (rowCount - 1))
        {
          throw new ArgumentException("Index must between 0 and " + (rowCount - 1));
        }

        return new B1GridRow(_grid, this, index);
      }
    }

    #region IEnumerable<B1GridRow> Members

    /// <summary>
    /// Every call returns a new enumerator that walks the rows from 0 to Count - 1 by position.
    /// </summary>
    public IEnumerator<B1GridRow> GetEnumerator()
    {
      // NOTE: Remember that children have to have a own GetEnumerator, otherwise you will run into weird behavior in SAP
      return new B1GridRowsEnumerator(_grid, this);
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
