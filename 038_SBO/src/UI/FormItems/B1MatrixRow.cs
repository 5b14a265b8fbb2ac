/*
 * Views one matrix row at a fixed row index, reading and writing cells through B1Column objects.
 * Line-data and selection calls are forwarded to the owning B1Matrix with that index. Column
 * lookups go through a dictionary supplied by the caller. Rows created with the same dictionary
 * therefore share it, so each column UID is fetched from the matrix only once.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    public class B1MatrixRow
    {
    	private readonly B1Matrix _b1Matrix;
        private readonly int _rowIndex;
    	/// <summary>
    	/// Owned by the caller and added to by GetColumn, so it may be shared by several rows.
    	/// </summary>
    	private readonly Dictionary<string, B1Column> _cachedColumns;

        public int RowIndex
    	{
	    	get
    		{
                return _rowIndex;
    		}
    	}

        public B1MatrixRow(B1Matrix b1Matrix, int rowIndex, Dictionary<string, B1Column> cachedColumns)
        {
            _b1Matrix = b1Matrix;
            _rowIndex = rowIndex;
    		_cachedColumns = cachedColumns;
    	}

        /// <summary>
        /// Forwards to the matrix with this row's index.
        /// </summary>
        public void GetLineData()
        {
            _b1Matrix.GetLineData(_rowIndex);
        }

        public void SetLineData()
        {
            _b1Matrix.SetLineData(_rowIndex);
        }

        /// <summary>
        /// The value is passed as text to the column's SetValue for this row.
        /// </summary>
        public void SetValue(string columnUid, string value)
        {
            GetColumn(columnUid).SetValue(_rowIndex, value);
        }

        public string GetValueAsString(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsString(_rowIndex);
        }

        public int GetValueAsInteger(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsInteger(_rowIndex);
        }

        public double GetValueAsDouble(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDouble(_rowIndex);
        }

        public bool GetValueAsBoolean(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsBoolean(_rowIndex);
        }

        public B1Price GetValueAsB1Price(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsB1Price(_rowIndex);
        }

        public DateTime GetValueAsDateTime(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDateTime(_rowIndex);
        }

        /// <summary>
        /// The first lookup of "Col1" fetches it from the matrix and stores it, and later lookups
        /// through any row sharing the dictionary reuse the stored column.
        /// </summary>
        private B1Column GetColumn(string columnUid)
        {
    	    if (_cachedColumns.ContainsKey(columnUid))
    	    {
                return _cachedColumns[columnUid];
    	    }

            // An unknown UID fails in the matrix's Columns indexer, before anything is added to
            // the cache.
            B1Column column = _b1Matrix.Columns[columnUid];
            _cachedColumns.Add(columnUid, column);

            return column;
    	}

        /// <summary>
        /// Selection is asked of the matrix each time and never cached.
        /// </summary>
        public bool IsSelected()
        {
            return _b1Matrix.IsRowSelected(_rowIndex);
        }
    }
}
