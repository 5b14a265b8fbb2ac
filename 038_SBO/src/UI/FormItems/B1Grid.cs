/*
 * Wraps a grid item of the SAP Business One UI API: it caches the typed Grid object and its rows
 * and data table, and offers typed column collections, layout helpers for buttons and titles, and
 * per-cell and per-row formatting. Cell-level calls take a column uid, but the grid's
 * CommonSetting and SetCellFocus take a column number. GridXmlCache makes that translation. It
 * keeps a static cache of each grid's data table XML, keyed by form type and grid uid, and
 * remembers the numbers it has found. It rebuilds an entry whenever the live data table's column
 * names no longer match. When a uid is not found, setters do nothing and getters return a fixed
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.Enviroment;
using SBO.UI.FormItemCollections;
using XElement = System.Xml.Linq.XElement;

// ReSharper disable once CheckNamespace

namespace SBO.UI.FormItems
{
    public class B1Grid : B1Item
    {
        public const string ROWS_HEADER_UID = "RowsHeader";

        #region Private Fields

        /// <summary>
        /// The five column collections are built once in the constructor and handed out as-is by
        /// the Columns properties.
        /// </summary>
        private readonly GridColumnCollection _columnCollection;
        private readonly GridEditTextColumnCollection _editTextColumnCollection;
        private readonly GridComboBoxColumnCollection _comboBoxColumnCollection;
        private readonly GridCheckBoxColumnCollection _checkBoxColumnCollection;
        private readonly GridPictureColumnCollection _pictureColumnCollection;

        /// <summary>
        /// Rows object read from the grid on first Rows access and kept for the life of this
        /// wrapper.
        /// </summary>
        private GridRows _cachedRows;

        /// <summary>
        /// Data table read from the grid on first access; the DataTable setter resets it to null so
        /// the next read fetches the new one.
        /// </summary>
        private DataTable _cachedDataTable;

        /// <summary>
        /// Typed Grid cast from InnerItem.Specific, filled lazily by InnerGrid.
        /// </summary>
        private Grid _cachedInnerSpecific;

        #endregion

        public B1Grid(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
            // Each collection receives its own cast of innerItem.Specific rather than going
            // through the lazily cached InnerGrid.
            _columnCollection = new GridColumnCollection((Grid)innerItem.Specific);
            _editTextColumnCollection = new GridEditTextColumnCollection((Grid)innerItem.Specific);
            _comboBoxColumnCollection = new GridComboBoxColumnCollection((Grid)innerItem.Specific);
            _checkBoxColumnCollection = new GridCheckBoxColumnCollection((Grid)innerItem.Specific);
            _pictureColumnCollection = new GridPictureColumnCollection((Grid)innerItem.Specific);
        }

        /// <summary>
        /// The inner grid.
        /// </summary>
        public Grid InnerGrid
        {
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Grid)InnerItem.Specific); }
        }
        /// <summary>
        /// Gets the rows of the grid.
        /// </summary>
        public B1GridRows Rows
        {
            get
            {
                // The underlying Rows object is cached, but each call still returns a new
                // B1GridRows wrapper around it.
                if (_cachedRows == null)
                {
                    _cachedRows = InnerGrid.Rows;
                }
                return new B1GridRows(this, _cachedRows);
            }
        }

        public RowHeaders RowHeaders
        {
            get { return InnerGrid.RowHeaders; }
        }

        public BoMatrixSelect SelectionMode
        {
            get { return InnerGrid.SelectionMode; }
            set { InnerGrid.SelectionMode = value; }
        }

        public B1DataTable DataTable {
            get
            {
                // As with Rows, the cached data table is fetched once, but every read builds a new
                // B1DataTable around it.
                if(_cachedDataTable == null)
                {
                    _cachedDataTable = InnerGrid.DataTable;
                }
                return new B1DataTable(_cachedDataTable);
            }
            set
            {
                // Assigns the wrapped data table to the grid, then clears the cache so the next
                // get reads the grid's table instead of the old one.
                InnerGrid.DataTable = value.InnerDataTable;
                _cachedDataTable = null;
            }
        }

        public int CollapseLevel
        {
            get { return InnerGrid.CollapseLevel; }
            set { InnerGrid.CollapseLevel = value; }
        }

        public void AutoResizeColumns()
        {
            InnerGrid.AutoResizeColumns();
        }

        /// <summary>
        /// Gets the column collection.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return _columnCollection; }
        }

        /// <summary>
        /// Gets the edit text column collection.
        /// </summary>
        public GridEditTextColumnCollection EditTextColumns
        {
            get { return _editTextColumnCollection; }
        }

        /// <summary>
        /// Gets the combobox column collection.
        /// </summary>
        public GridComboBoxColumnCollection ComboBoxColumns
        {
            get { return _comboBoxColumnCollection; }
        }

        /// <summary>
        /// Gets the checkbox column collection.
        /// </summary>
        public GridCheckBoxColumnCollection CheckBoxColumns
        {
            get { return _checkBoxColumnCollection; }
        }

        /// <summary>
        /// Gets the picture column collection.
        /// </summary>
        public GridPictureColumnCollection PictureColumns
        {
            get { return _pictureColumnCollection; }
        }

        /// <summary>
        /// Gets the index in the datatable from a row index in the grid.
        /// </summary>
        public int GetDataTableRowIndex(int rowIndex)
        {
            return InnerGrid.GetDataTableRowIndex(rowIndex);
        }

        /// <summary>
        /// Stacks buttons to the right of the grid: the first is placed right of it and moved by
        /// Move(0, 20), and each later one goes below the one before it. For A, B, C: A right of
        /// the grid, B below A, C below B. An empty array places nothing.
        /// </summary>
        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            var isFirst = true;
            for (var index = 0; index < buttons.Length; index++)
            {
                var b1Button = buttons[index];
                if (isFirst)
                {
                    b1Button.PlaceRightTo(this);
                    b1Button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    // Uses index - 1, which always exists here because index 0 takes the first
                    // branch.
                    b1Button.PlaceBelow(buttons[index - 1]);
                }
            }
        }

        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            var isFirst = true;
            for (var index = 0; index < buttonUids.Length; index++)
            {
                var buttonUid = buttonUids[index];
                // Looks each uid up among the form's items, so every uid must name an item on this
                // grid's form.
                var b1Item = InnerForm.Items[buttonUid];
                if (isFirst)
                {
                    b1Item.PlaceRightTo(this);
                    b1Item.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    // Positions against the previous uid string rather than against the previous
                    // looked-up item.
                    b1Item.PlaceBelow(buttonUids[index - 1]);
                }
            }
        }

        public void PlaceRelatedButtons(int spacing,params B1Button[] buttons)
        {
            var isFirst = true;
            for (var index = 0; index < buttons.Length; index++)
            {
                var b1Button = buttons[index];
                if (isFirst)
                {
                    b1Button.PlaceRightTo(this);
                    b1Button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    // Same layout as the overload without spacing, except that the gap is passed
                    // to PlaceBelow.
                    b1Button.PlaceBelow(buttons[index - 1], spacing);
                }
            }
        }

        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            var isFirst = true;
            for (var index = 0; index < buttonUids.Length; index++)
            {
                var buttonUid = buttonUids[index];
                var b1Item = InnerForm.Items[buttonUid];
                if (isFirst)
                {
                    b1Item.PlaceRightTo(this);
                    b1Item.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    // Same as the uid overload, passing the gap to PlaceBelow.
                    b1Item.PlaceBelow(buttonUids[index - 1], spacing);
                }
            }
        }

        /// <summary>
        /// Places a title on top of the specified item. Although the title is technically placed above the given item
        /// but the grid is not pushed down.
        /// </summary>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            // Aligns the title with the grid's left edge and puts its top 15 above the grid's top,
            // e.g. grid top 120 gives title top 105; the grid itself is not moved.
            titleItem.Left = InnerItem.Left;
            titleItem.Top = InnerItem.Top - 15;
        }

        /// <summary>
        /// Sets the cell background color of the specified cell using 
        /// its row index and column uid.
        /// </summary>
        public void SetCellBackColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            // Converts the uid to the column number CommonSetting expects; if the uid is not a
            // data table column the call does nothing.
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.SetCellBackColor(rowIndex, columnNumber.Value,
                    System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Sets the cell font color of the specified cell using 
        /// its row index and column uid.
        /// </summary>
        public void SetCellFontColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.SetCellFontColor(rowIndex, columnNumber.Value, System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Sets the cell font size of the specified cell using its row index and column uid.
        /// </summary>
        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.SetCellFontSize(rowIndex, columnNumber.Value, fontSize);
        }

        /// <summary>
        /// Gets the cell BackColor of the specified cell using its row index and column uid.
        /// </summary>
        public System.Drawing.Color GetCellBackColor(int rowIndex, string columnUid)
        {
            // Reverses the conversion with FromOle; an unknown column uid yields White instead of
            // an error.
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                return
                    System.Drawing.ColorTranslator.FromOle(InnerGrid.CommonSetting.GetCellBackColor(rowIndex,
                        columnNumber.Value));
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// Gets the cell font color of the specified cell using its row index and column uid.
        /// </summary>
        public System.Drawing.Color GetCellFontColor(int rowIndex, string columnUid)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                return
                    System.Drawing.ColorTranslator.FromOle(InnerGrid.CommonSetting.GetCellFontColor(rowIndex,
                        columnNumber.Value));
            // Fallback for an unknown column uid; no grid call is made.
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Gets the cell font size of the specified cell using its row index and column uid.
        /// </summary>
        public int GetCellFontSize(int rowIndex, string columnUid)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                return InnerGrid.CommonSetting.GetCellFontSize(rowIndex, columnNumber.Value);
            // For an unknown column uid, falls back to the font size of the current client
            // configuration.
            return ClientConfiguration.CurrentConfiguration.FontSize;
        }

        /// <summary>
        /// Sets the cell editable property of the specified cell using 
        /// its row index and column uid.
        /// </summary>
        public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.SetCellEditable(rowIndex, columnNumber.Value, editable);

        }

        public void SeparateLine(int rowIndex, System.Drawing.Color color, BoSeparateLineType separateLineType, bool draw)
        {
            // Unlike the other cell and row setters here, this one calls Update on the item after
            // drawing the line.
            InnerGrid.CommonSetting.SeparateLine(rowIndex, System.Drawing.ColorTranslator.ToOle(color), separateLineType, draw);
            InnerItem.Update();
        }

        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // Short-circuits to false for an unknown uid, so a missing column reads as not
            // editable.
            return columnNumber != null && InnerGrid.CommonSetting.GetCellEditable(rowIndex, columnNumber.Value);
        }

        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.SetCellFontStyle(rowIndex, columnNumber.Value, fontStyle);
        }

        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                return InnerGrid.CommonSetting.GetCellFontStyle(rowIndex, columnNumber.Value);
            // Unknown uid reads as no font style.
            return BoFontStyle.fs_None;
        }

        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            // Only the starting column is translated; the merge itself is left to
            // CommonSetting.MergeCell.
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(startColUid, this);
            if (columnNumber != null)
                InnerGrid.CommonSetting.MergeCell(rowIndex, columnNumber.Value, merge);
        }

        public void SetRowBackColor(int rowIndex, System.Drawing.Color color)
        {
            // Row-level calls need no column lookup, so they go straight to CommonSetting with the
            // row index.
            InnerGrid.CommonSetting.SetRowBackColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }

        public void SetRowFontColor(int rowIndex, System.Drawing.Color color)
        {
            InnerGrid.CommonSetting.SetRowFontColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }

        public void SetRowEditable(int rowIndex, bool editable)
        {
            InnerGrid.CommonSetting.SetRowEditable(rowIndex, editable);
        }

        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            InnerGrid.CommonSetting.SetRowFontSize(rowIndex, fontSize);
        }

        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            InnerGrid.CommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }

        public bool EnableArrowKey
        {
            get { return InnerGrid.CommonSetting.EnableArrowKey; }
            set { InnerGrid.CommonSetting.EnableArrowKey = value; }
        }

        public B1GridColumnCellPosition GetCellFocus()
        {
            var cellPosition = InnerGrid.GetCellFocus();
            // The grid can report no focused cell, so this returns null and does not build a
            // position wrapper.
            if (cellPosition == null)
                return null;
            return new B1GridColumnCellPosition(cellPosition,this);
        }

        public void SetCellFocus(int rowIndex, string columnUid)
        {
            // An unknown column uid leaves the focus unchanged.
            var columnNumber = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber != null)
                InnerGrid.SetCellFocus(rowIndex, columnNumber.Value);
        }

        /// <summary>
        /// Process-wide cache of each grid's data table XML, keyed by form type and grid uid, used
        /// to turn column uids into the column numbers the CommonSetting calls need. An entry is
        /// rebuilt when the grid's data table columns no longer match the cached layout.
        /// </summary>
        internal static class GridXmlCache
        {
            /// <summary>
            /// Static, so entries are shared by every B1Grid in the process; entries are keyed by
            /// form type, so all open forms of one type share the entry for a given grid uid.
            /// </summary>
            static readonly List<GridXml> CachedXml = new List<GridXml>();

            /// <summary>
            /// One cached grid: its data table XML plus the column numbers already looked up, keyed
            /// by upper-cased column uid.
            /// </summary>
            private class GridXml
            {
                /// <summary>
                /// Contains the column uids and the column number
                /// stored separately inside a temporary list for
                /// faster retrievals
                /// </summary>
                public readonly Dictionary<string,int> ColumnNumbers = new Dictionary<string, int>();

                public string FormType { get; private set; }

                public string GridUid { get; private set; }

                public XElement XElement { get; private set; }

                public GridXml(string formType, string gridUid, XElement xml)
                {
                    FormType = formType;
                    GridUid = gridUid;
                    XElement = xml;
                }
            }

            /// <summary>
            /// Finds the entry for this form type and grid uid, throws it away if stale, and then
            /// answers from the remembered numbers or by scanning the XML. If there is no entry, it
            /// serializes the data table, stores the result, and scans that.
            /// </summary>
            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Grid grid) {
                var formType = grid.InnerForm.TypeEx;
                // Uid matching is case-insensitive; both the stored and the searched uid are
                // upper-cased.
                var gridUniqueUid = grid.UniqueID.ToUpperInvariant();
                var cache = CachedXml.SingleOrDefault(u => u.FormType == formType 
                        && u.GridUid.ToUpperInvariant() == gridUniqueUid);
                // A stale entry is removed and cache set to null, so control falls through to
                // building a fresh entry below.
                if (cache != null && !IsCurrent(cache, grid))
                {
                    CachedXml.Remove(cache);
                    cache = null;
                }
                if (cache != null)
                {
                    // Fast path: a uid looked up earlier is answered from the dictionary without
                    // touching the XML.
                    if (cache.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                        return cache.ColumnNumbers[columnUid.ToUpperInvariant()];
                    return GetColumnNumberFromGridXml(columnUid, cache);
                }
                // Serializes the whole data table (dxs_All) and parses it into an XElement, which
                // is what IsCurrent and the scanner read later.
                var createNewCache = new GridXml(formType, gridUniqueUid, XElement.Parse(grid.DataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_All)));
                CachedXml.Add(createNewCache);
                return GetColumnNumberFromGridXml(columnUid, createNewCache);
            }

            /// <summary>
            /// An entry is current only if the live data table has the same number of columns, with
            /// the same names, in the same order as the cached XML.
            /// </summary>
            private static bool IsCurrent(GridXml gridXml, B1Grid grid)
            {
                var columns = grid.InnerGrid.DataTable.Columns;
                var cached = gridXml.XElement.Elements("Columns").Descendants("Column").ToList();
                // Example: cached columns [Code, Name] against a live table of [Code, Name, Qty]
                // fails on the count and forces a rebuild.
                if (columns.Count != cached.Count)
                    return false;
                for (var i = 0; i < cached.Count; i++)
                {
                    // The name comparison is exact and case-sensitive, unlike the uid lookup
                    // itself.
                    if (cached[i].Attribute("Uid").Value != columns.Item(i).Name)
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Scans the cached Column elements in order and returns the position plus one,
            /// remembering it for later calls; null if no element's Uid matches.
            /// </summary>
            private static int? GetColumnNumberFromGridXml(string columnUid, GridXml gridXml)
            {
                var list = (from c in gridXml.XElement.Elements("Columns").Descendants("Column") select c).ToList();
                for (int index = 0; index < list.Count; index++)
                {
                    // Example: with columns Code and Qty, asking for "qty" matches at index 1,
                    // returns 2, and stores "QTY" → 2.
                    if (list[index].Attribute("Uid").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        gridXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), index + 1);
                        return index + 1;
                    }
                }
                // A miss is not remembered, so looking up the same unknown uid again rescans the
                // XML.
                return null;
            }
        }
    }
}
