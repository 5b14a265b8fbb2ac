/*
 * Wraps a form matrix item, forwards most calls to the SAPbouiCOM.Matrix behind it, and adds
 * helpers for placing buttons and titles, formatting cells by column UID, numbering row headers,
 * and adding, copying and removing rows through a DB data source. Cell helpers turn a column UID
 * into a zero-based column number through MatrixXmlCache, which parses the matrix XML once per
 * form type and matrix UID. When a UID cannot be resolved, setters do nothing and getters return
 * fixed defaults. B1MatrixData flushes the matrix to its data source, changes records, then
 * reloads the matrix.
 */
namespace SBO.UI.FormItems
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Xml.Linq;

    using SAPbouiCOM;

    using SBO.Enviroment;
    using SBO.UI.Events;
    using SBO.UI.FormItemCollections;

    using BoFontStyle = SAPbouiCOM.BoFontStyle;
    using BoMatrixLayoutType = SAPbouiCOM.BoMatrixLayoutType;
    using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
    using BoMatrixXmlSelect = SAPbouiCOM.BoMatrixXmlSelect;
    using BoSeparateLineType = SAPbouiCOM.BoSeparateLineType;

    /// <summary>
    /// Creates the column collection and the data helper once in the constructor. The COM matrix
    /// itself is fetched only on first use.
    /// </summary>
    public class B1Matrix : B1Item
    {
        #region Fields and constructor

        private readonly MatrixColumnCollection _columnCollection;
        private readonly B1MatrixData _data;

        // Cached inner specific 
        private Matrix _cachedInnerSpecific;

        /// <summary>
        /// Both helpers are handed this wrapper, so they reach the COM matrix through InnerMatrix
        /// and do not keep a reference of their own.
        /// </summary>
        public B1Matrix(SAPbouiCOM.Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
            _columnCollection = new MatrixColumnCollection(this);
            _data = new B1MatrixData(this, innerB1Form);
        }

        #endregion

        #region GetCellSpecific
        public object GetCellSpecific(int columnIndex, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnIndex, rowIndex);
        }

        public object GetCellSpecific(string columnUid, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnUid, rowIndex);
        }
        #endregion

        #region ClearRowData
        public void ClearRowData(int rowIndex)
        {
            InnerMatrix.ClearRowData(rowIndex);
        }
        #endregion

        #region Properties

        public MatrixColumnCollection Columns
        {
            get
            {
                return _columnCollection;
            }
        }

        public B1MatrixData Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Gets the actual COM object, which is hidded within (For inheritance purposes).
        /// </summary>
        public Matrix InnerMatrix
        {
            get
            {
                // The first read casts InnerItem.Specific to Matrix and stores the result. Later
                // reads return the stored object without asking the item again.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Matrix)InnerItem.Specific);
            }
        }

        #region SelectionMode
        public BoMatrixSelect SelectionMode
        {
            get
            {
                return InnerMatrix.SelectionMode;
            }

            set
            {
                InnerMatrix.SelectionMode = value;
            }
        }
        #endregion

        #region Layout
        public BoMatrixLayoutType Layout
        {
            get
            {
                return InnerMatrix.Layout;
            }

            set
            {
                InnerMatrix.Layout = value;
            }
        }
        #endregion

        public int RowCount
        {
            get
            {
                return InnerMatrix.RowCount;
            }
        }

        /// <summary>
        /// Returns a new B1MatrixRows on every read.
        /// </summary>
        public B1MatrixRows Rows
        {
            get
            {
                return new B1MatrixRows(this);
            }
        }

        public int VisualRowCount
        {
            get
            {
                return InnerMatrix.VisualRowCount;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds exactly one row, the same as calling AddRow(1).
        /// </summary>
        public void AddRow()
        {
            InnerMatrix.AddRow(1);
        }

        public void AddRow(int rowsToAdd)
        {
            InnerMatrix.AddRow(rowsToAdd);
        }

        public void AddRow(int rowsToAdd, int position)
        {
            InnerMatrix.AddRow(rowsToAdd, position);
        }

        #region AutoResizeColumns
        public void AutoResizeColumns()
        {
            InnerMatrix.AutoResizeColumns();
        }
        #endregion

        #region Clear
        public void Clear()
        {
            InnerMatrix.Clear();
        }
        #endregion

        #region ClearSelections
        public void ClearSelections()
        {
            InnerMatrix.ClearSelections();
        }
        #endregion

        #region DeleteRow
        public void DeleteRow(int rowIndex)
        {
            InnerMatrix.DeleteRow(rowIndex);
        }
        #endregion

        #region FlushToDataSource
        public void FlushToDataSource()
        {
            InnerMatrix.FlushToDataSource();
        }
        #endregion

        #region GetLineData
        public void GetLineData(int rowIndex)
        {
            InnerMatrix.GetLineData(rowIndex);
        }
        #endregion

        #region GetNextSelectedRow
        public int GetNextSelectedRow(int firstRow, BoOrderType orderType)
        {
            return InnerMatrix.GetNextSelectedRow(firstRow, orderType);
        }

        /// <summary>
        /// The search always starts at row 0, so this returns the first selected row in the given
        /// order. A result of -1 means no row is selected, which is how RemoveSelected ends its
        /// loop.
        /// </summary>
        public int GetNextSelectedRow(BoOrderType orderType)
        {
            return InnerMatrix.GetNextSelectedRow(0, orderType);
        }

        /// <summary>
        /// Uses selection order, the same order that RemoveSelected walks.
        /// </summary>
        public int GetNextSelectedRow()
        {
            return InnerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
        }
        #endregion

        #region IsRowSelected
        public bool IsRowSelected(int rowIndex)
        {
            return InnerMatrix.IsRowSelected(rowIndex);
        }
        #endregion

        #region LoadFromDataSource
        public void LoadFromDataSource()
        {
            InnerMatrix.LoadFromDataSource();
        }
        #endregion

        #region Selecting rows

        /// <summary>
        /// Row 0 is rejected: it returns false and nothing is selected. Any other index is passed
        /// to the matrix with the select flag true, and the method returns true.
        /// </summary>
        public bool SelectRow(int rowIndex, bool mulitiSelect)
        {
            if (rowIndex == 0)
            {
                return false;
            }

            InnerMatrix.SelectRow(rowIndex, true, mulitiSelect);

            return true;
        }

        /// <summary>
        /// Passes false as the select flag, so the row is deselected. Unlike SelectRow, this does
        /// not check for row 0.
        /// </summary>
        public void UnSelectRow(int rowIndex, bool mulitiSelect)
        {
            InnerMatrix.SelectRow(rowIndex, false, mulitiSelect);
        }
        #endregion

        #region SetLineData
        public void SetLineData(int rowIndex)
        {
            InnerMatrix.SetLineData(rowIndex);
        }
        #endregion

        /// <summary>
        /// Places the first button to the right of the matrix and then shifts it with Move(0, 20).
        /// Each later button goes below the one just before it in the array. An empty array changes
        /// nothing.
        /// </summary>
        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            bool isFirst = true;

            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];

                if (isFirst)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    button.PlaceBelow(buttons[i - 1]);
                }
            }
        }

        /// <summary>
        /// Same layout as the B1Button overload, but each button is looked up by UID in the form's
        /// items, and later buttons are placed below the previous UID.
        /// </summary>
        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            bool isFirst = true;

            for (int i = 0; i < buttonUids.Length; i++)
            {
                var buttonUid = buttonUids[i];
                var button = InnerForm.Items[buttonUid];

                if (isFirst)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    button.PlaceBelow(buttonUids[i - 1]);
                }
            }
        }

        /// <summary>
        /// Spacing is passed only to PlaceBelow for the later buttons. The first button keeps the
        /// fixed Move(0, 20) offset whatever the spacing is.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params B1Button[] buttons)
        {
            bool isFirst = true;

            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];

                if (isFirst)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    button.PlaceBelow(buttons[i - 1], spacing);
                }
            }
        }

        /// <summary>
        /// String-UID version of the spaced layout. Buttons are found in InnerForm.Items, and each
        /// one after the first is placed below the previous UID with the given spacing.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            bool isFirst = true;

            for (int i = 0; i < buttonUids.Length; i++)
            {
                var buttonUid = buttonUids[i];
                var button = InnerForm.Items[buttonUid];

                if (isFirst)
                {
                    button.PlaceRightTo(this);
                    button.Move(0, 20);
                    isFirst = false;
                }
                else
                {
                    button.PlaceBelow(buttonUids[i - 1], spacing);
                }
            }
        }

        #region PlaceTitleAbove
        /// <summary>
        /// Lines up the title's left edge with the matrix and puts its top 15 units above the
        /// matrix top. For example, a matrix at top 100 gives a title top of 85.
        /// </summary>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            titleItem.Left = InnerItem.Left;
            titleItem.Top = InnerItem.Top - 15;
        }
        #endregion

        #region GetColumnSum

        /// <summary>
        /// Finds the column by UID through Columns and lets it compute its own sum.
        /// </summary>
        public double GetColumnSumAsDouble(string columnUid)
        {
            return Columns[columnUid].GetSumAsDouble();
        }

        public int GetColumnSumAsInteger(string columnUid)
        {
            return Columns[columnUid].GetSumAsInteger();
        }
        #endregion

        #region GetSchema
        public string GetSchema()
        {
            return this.InnerMatrix.GetSchema();
        }
        #endregion

        #region GetCellFocus

        /// <summary>
        /// Returns null when the matrix reports no focused cell. Otherwise it wraps the position
        /// together with this matrix.
        /// </summary>
        public B1ColumnCellPosition GetCellFocus()
        {
            CellPosition cellPosition = this.InnerMatrix.GetCellFocus();

            if (cellPosition == null)
            {
                return null;
            }

            return new B1ColumnCellPosition(cellPosition, this);
        }
        #endregion

        /// <summary>
        /// Turns the column UID into a column number through MatrixXmlCache. If the UID cannot be
        /// resolved, focus is left unchanged and no error is raised.
        /// </summary>
        public void SetCellFocus(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.SetCellFocus(rowIndex, columnNumber.Value);
            }
        }

        /// <summary>
        /// Calls LoadFromDataSourceEx only when SboVersion reports that it is supported. Otherwise
        /// it falls back to plain LoadFromDataSource, and rebuildMatrix is ignored.
        /// </summary>
        public void LoadFromDataSourceEx(bool rebuildMatrix = false)
        {
            if (SboVersion.IsMatrixLoadFromDataSourceExSupported())
            {
                InnerMatrix.LoadFromDataSourceEx(rebuildMatrix);
            }
            else
            {
                LoadFromDataSource();
            }
        }

        #region SerializeAsXml
        public string SerializeAsXml(BoMatrixXmlSelect matrixXmlSelect)
        {
            return this.InnerMatrix.SerializeAsXML(matrixXmlSelect);
        }
        #endregion

        #region TabOrder
        public int TabOrder
        {
            get
            {
                return InnerMatrix.TabOrder;
            }

            set
            {
                InnerMatrix.TabOrder = value;
            }
        }
        #endregion
        #endregion

        #region Other methods

        #region SetCellBackColor
        /// <summary>
        /// The color is handed to CommonSetting as an OLE color integer through
        /// ColorTranslator.ToOle. If the column UID cannot be resolved, the call does nothing.
        /// </summary>
        public void SetCellBackColor(int rowIndex, string columnUid, Color color)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.SetCellBackColor(rowIndex, columnNumber.Value, ColorTranslator.ToOle(color));
            }
        }
        #endregion

        #region SetCellFontColor
        public void SetCellFontColor(int rowIndex, string columnUid, Color color)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.SetCellFontColor(rowIndex, columnNumber.Value, ColorTranslator.ToOle(color));
            }
        }
        #endregion

        #region SetCellFontSize
        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.SetCellFontSize(rowIndex, columnNumber.Value, fontSize);
            }
        }
        #endregion

        #region GetCellBackColor
        /// <summary>
        /// Returns White for an unresolved column without reading the matrix, so a caller cannot
        /// tell a missing column from a white cell.
        /// </summary>
        public Color GetCellBackColor(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                return ColorTranslator.FromOle(InnerMatrix.CommonSetting.GetCellBackColor(rowIndex, columnNumber.Value));
            }

            return Color.White;
        }
        #endregion

        #region GetCellFontColor
        /// <summary>
        /// Returns Black when the column UID cannot be resolved.
        /// </summary>
        public Color GetCellFontColor(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                return ColorTranslator.FromOle(InnerMatrix.CommonSetting.GetCellFontColor(rowIndex, columnNumber.Value));
            }

            return Color.Black;
        }
        #endregion

        #region GetCellFontSize
        /// <summary>
        /// Returns the font size from the current client configuration when the column UID cannot
        /// be resolved.
        /// </summary>
        public int GetCellFontSize(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                return InnerMatrix.CommonSetting.GetCellFontSize(rowIndex, columnNumber.Value);
            }

            return ClientConfiguration.CurrentConfiguration.FontSize;
        }
        #endregion

        #region SetCellEditable
        /// <summary>
        /// Sets editability of one cell. If the column UID cannot be resolved, nothing is changed.
        /// </summary>
        public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.SetCellEditable(rowIndex, columnNumber.Value, editable);
            }
        }
        #endregion

        // SeparateLine
        public void SeparateLine(int rowIndex, Color color, BoSeparateLineType separateLineType, bool draw)
        {
            // After drawing or clearing the line, this calls InnerItem.Update. The cell and row
            // setters in this class do not make that call.
            InnerMatrix.CommonSetting.SeparateLine(rowIndex, ColorTranslator.ToOle(color), separateLineType, draw);
            InnerItem.Update();
        }

        #region GetCellEditable
        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // An unresolved column gives false without asking the matrix, because && stops at the
            // null check.
            return columnNumber != null && InnerMatrix.CommonSetting.GetCellEditable(rowIndex, columnNumber.Value);
        }
        #endregion

        #region SetCellFontStyle
        /// <summary>
        /// Applies the font style to one cell. An unresolved column UID leaves the cell untouched.
        /// </summary>
        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.SetCellFontStyle(rowIndex, columnNumber.Value, fontStyle);
            }
        }
        #endregion

        #region GetCellFontStyle
        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);

            if (columnNumber != null)
            {
                return InnerMatrix.CommonSetting.GetCellFontStyle(rowIndex, columnNumber.Value);
            }

            // fs_Plain is returned when the column UID cannot be resolved.
            return BoFontStyle.fs_Plain;
        }
        #endregion

        #region MergeCell
        /// <summary>
        /// startColUid is resolved the same way as any cell UID. Passing merge false uses the same
        /// call with the flag off.
        /// </summary>
        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            int? columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(startColUid, this);

            if (columnNumber != null)
            {
                InnerMatrix.CommonSetting.MergeCell(rowIndex, columnNumber.Value, merge);
            }
        }
        #endregion

        #region SetRowBackColor
        /// <summary>
        /// Row-level setters take no column, so they call CommonSetting directly and skip the
        /// MatrixXmlCache lookup.
        /// </summary>
        public void SetRowBackColor(int rowIndex, System.Drawing.Color color)
        {
            InnerMatrix.CommonSetting.SetRowBackColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }
        #endregion

        #region SetRowFontColor
        public void SetRowFontColor(int rowIndex, System.Drawing.Color color)
        {
            InnerMatrix.CommonSetting.SetRowFontColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }
        #endregion

        #region SetRowEditable
        public void SetRowEditable(int rowIndex, bool editable)
        {
            InnerMatrix.CommonSetting.SetRowEditable(rowIndex, editable);
        }
        #endregion

        #region SetRowFontSize
        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            InnerMatrix.CommonSetting.SetRowFontSize(rowIndex, fontSize);
        }
        #endregion

        #region SetRowFontStyle
        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            InnerMatrix.CommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }
        #endregion

        #region EnableArrowKey
        /// <summary>
        /// Reads and writes the arrow-key setting directly on CommonSetting.
        /// </summary>
        public bool EnableArrowKey
        {
            get
            {
                return InnerMatrix.CommonSetting.EnableArrowKey;
            }

            set
            {
                InnerMatrix.CommonSetting.EnableArrowKey = value;
            }
        }
        #endregion


        #region UpdateRowHeaderNumbers
        /// <summary>
        /// Updates all the row header numbers in a matrix.
        /// </summary>
        public void UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate reasonForUpdate = UpdateRowHeaderNumbersReasonForUpdate.Load)
        {
            // Writes running numbers into the field bound to the first column, then refreshes the
            // matrix. AffectsFormMode stays off for the whole run and is turned back on in
            // finally. Any exception, including an unbound first column, is shown in the status
            // bar and not rethrown.
            try
            {
                AffectsFormMode = false;

                B1Column firstColumn = this.Columns[0];

                var dataBind = firstColumn.InnerColumn.DataBind;

                if (!dataBind.DataBound)
                {
                    throw new SetDatasouceValueException(this);
                }

                // A non-empty table name means a DB data source. An empty one means the first
                // column is bound to a user data source named by the alias.
                string tableName = dataBind.TableName;
                string columnName = dataBind.Alias;

                if (!string.IsNullOrEmpty(tableName))
                {
                    var dbDatasource = this.InnerForm.DBDatasources[tableName];

                    switch (reasonForUpdate)
                    {
                        case UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded:
                            // Only the last record gets a number. With 5 records, record index 4
                            // gets the value 5, and earlier records are left as they are.
                            int size = dbDatasource.Size;
                            dbDatasource.SetValue(columnName, size - 1, size);
                            break;
                        case UpdateRowHeaderNumbersReasonForUpdate.MultipleRowsAdded:
                        case UpdateRowHeaderNumbersReasonForUpdate.Remove:
                        case UpdateRowHeaderNumbersReasonForUpdate.Load:
                            // Every record is renumbered from 1. For example, after removing the
                            // second of four rows, the remaining three read 1, 2, 3.
                            int counter = 1;

                            foreach (B1DBDatasourceRow row in dbDatasource.Rows)
                            {
                                row.SetValue(columnName, counter);
                                counter++;
                            }

                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException("reasonForUpdate");
                    }

                    // Reloads the matrix so the new numbers in the data source show on screen.
                    this.LoadFromDataSource();
                }
                else
                {
                    var userDatasource = this.InnerForm.UserDatasources[columnName];

                    // Rows are 1-based here. For each row, GetLineData copies the row into the
                    // user data source, the number is written there, and SetLineData writes it
                    // back to the same row.
                    for (int row = 1; row <= RowCount; row++)
                    {
                        this.GetLineData(row);
                        userDatasource.ValueAsInteger = row;
                        this.SetLineData(row);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Notification.StatusbarError("Error setting Row Header numbers: " + ex.Message);
            }
            finally
            {
                AffectsFormMode = true;
            }
        }
        #endregion
        #endregion

        #region Helper classes

        /// <summary>
        /// Row-editing helpers tied to one matrix and its form. Each method flushes the matrix to
        /// the data source first, so values the user has typed are kept when the matrix is
        /// reloaded.
        /// </summary>
        public class B1MatrixData
        {
            private readonly B1Matrix _innerMatrix;
            private readonly B1Form _innerForm;

            public B1MatrixData(B1Matrix innerMatrix, B1Form innerB1Form)
            {
                this._innerForm = innerB1Form;
                this._innerMatrix = innerMatrix;
            }

            #region Add

            /// <summary>
            /// These overloads forward to the full Add. They take the form mode from the event and
            /// pass null as the column to focus.
            /// </summary>
            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, bool updateRowHeaderNumbers = false)
            {
                return Add(pVal, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect, bool updateRowHeaderNumbers = false)
            {
                return Add(pVal.IsFormModeOK, dbds, switchToUpdateMode, columnToSelect, updateRowHeaderNumbers);
            }

            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode, bool updateRowHeaderNumbers = false)
            {
                return Add(isFormOkMode, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect, bool updateRowHeaderNumbers = false)
            {
                this._innerMatrix.FlushToDataSource();

                // A new record is inserted unless the source holds a placeholder: records exist,
                // the first field of record 0 is empty, and the matrix shows no rows. In that case
                // the existing empty record is reused as the first row.
                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || this._innerMatrix.RowCount != 0)
                {
                    dbds.InsertRecord(dbds.Size);
                }

                // Clears field 0 of the last record, whether that record was just inserted or
                // reused.
                dbds.SetValue(0, dbds.Size - 1, string.Empty);

                this._innerMatrix.LoadFromDataSource();

                // The form switches to update mode only when switchToUpdateMode is set and the
                // form was in OK mode. The matrix item is updated before the switch.
                if (switchToUpdateMode)
                {
                    if (isFormOkMode)
                    {
                        this._innerMatrix.Update();
                        this._innerForm.SwitchToUpdate();
                    }
                }

                if (updateRowHeaderNumbers)
                {
                    // The form is frozen while numbering. Only the record just appended needs a
                    // number, so SingleRowAdded is passed.
                    this._innerForm.Freeze();
                    this._innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);
                    this._innerForm.UnFreeze();
                }

                if (!string.IsNullOrEmpty(columnToSelect))
                {
                    // Focus goes to the new row, which is the last matrix row. For example, adding
                    // to three rows focuses row 4.
                    this._innerMatrix.Columns[columnToSelect].Focus(this._innerMatrix.RowCount);
                }

                // Returns the zero-based index of the last record, for example 3 when the source
                // now holds four records.
                return dbds.Size - 1;
            }

            #endregion
            
            /// <summary>
            /// Uses the same insert-or-reuse rule as Add, then fills the last record field by
            /// field. Unlike Add, it always updates the matrix and always focuses columnToSelect.
            /// </summary>
            public int CopyLast(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect, bool updateRowHeaders = false)
            {
                this._innerMatrix.FlushToDataSource();

                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || this._innerMatrix.RowCount != 0)
                {
                    dbds.InsertRecord(dbds.Size);
                }

                // Copying & inserting values.
                for (int i = 0; i < dbds.Fields.Count; i++)
                {
                    string fieldName = dbds.Fields.Item(i).Name;
                    // Code and LineId are skipped, so the last record keeps whatever values it
                    // already has in those two fields.
                    if (fieldName != "Code" && fieldName != "LineId")
                    {
                        dbds.SetValue(i, dbds.Size - 1, dbds.GetValueAsString(i));
                    }
                }

                this._innerMatrix.LoadFromDataSource();
                this._innerMatrix.Update();

                if (updateRowHeaders)
                {
                    this._innerForm.Freeze();
                    this._innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);
                    this._innerForm.UnFreeze();
                }

                if (switchToUpdateMode && pVal.IsFormModeOK)
                {
                    this._innerForm.SwitchToUpdate();
                }

                this._innerMatrix.Columns[columnToSelect].Focus(this._innerMatrix.RowCount);

                return dbds.Size - 1;
            }

            #region Remove

            /// <summary>
            /// Deletes every selected row and returns true. If no row is selected, it shows the
            /// given warning and returns false.
            /// </summary>
            public bool RemoveSelected(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string warningIfNoRowsSelected, bool updateRowHeaders = false)
            {
                try
                {
                    this._innerMatrix.FlushToDataSource();

                    int selectedRow = this._innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
                    if (selectedRow == -1)
                    {
                        Notification.StatusbarWarning(warningIfNoRowsSelected);
                        return false;
                    }

                    int lastDeletedRow = -1;

                    this._innerForm.Freeze();
                    // After each delete, the selection is queried again from row 0, because
                    // deleting shifts row numbers. The loop ends when -1 comes back.
                    while (selectedRow != -1)
                    {
                        this._innerMatrix.DeleteRow(selectedRow);

                        // we don't want to leave the matrix empty if it's user form, because it doesn't close automatically then
                        if (this._innerMatrix.RowCount == 0 && !this._innerForm.IsSystem)
                        {
                            // Record 0 is blanked and the matrix reloaded, so exactly one empty
                            // row stays visible.
                            dbds.BlankRecord(0);
                            this._innerMatrix.LoadFromDataSource();
                        }

                        lastDeletedRow = selectedRow;
                        selectedRow = this._innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_SelectionOrder);
                    }

                    // A second flush writes the state after all deletes back to the data source.
                    this._innerMatrix.FlushToDataSource();
                    this._innerMatrix.Update();

                    if (updateRowHeaders)
                    {
                        this._innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Remove);

                        if (lastDeletedRow != -1)
                        {
                            // Focus moves to the row above the last deleted one; deleting row 4
                            // focuses row 3. This only happens if that row still exists, a second
                            // column exists, and that column is an edit box.
                            int rowToSetFocus = lastDeletedRow - 1;
                            if (rowToSetFocus > 0 && rowToSetFocus <= this._innerMatrix.RowCount && this._innerMatrix.Columns.Count > 1)
                            {
                                B1Column secondColumn = this._innerMatrix.Columns[1];
                                if (secondColumn.Type == BoFormItemTypes.it_EDIT)
                                {
                                    secondColumn.Focus(rowToSetFocus);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // UnFreeze is in finally, so the form is thawed even if a delete throws.
                    this._innerForm.UnFreeze();
                }

                // The mode switch happens only after the form is thawed, and only when the form
                // was in OK mode.
                if (switchToUpdateMode && pVal.IsFormModeOK)
                {
                    this._innerForm.SwitchToUpdate();
                }

                return true;
            }

            #endregion
        }

        #region Static stuff

        /// <summary>
        /// Maps column UIDs to column positions by reading each matrix's serialized XML once, then
        /// remembering answers per column.
        /// </summary>
        internal static class MatrixXmlCache
        {
            /// <summary>
            /// Static list shared by all matrices, and nothing here removes entries. Entries are
            /// keyed by form type and upper-cased matrix UID, so every form of one type shares one
            /// entry.
            /// </summary>
            private static readonly List<MatrixXml> CachedXml = new List<MatrixXml>();

            private class MatrixXml
            {
                public string FormType { get; private set; }

                public string MatrixUid { get; private set; }

                public XElement XElement { get; private set; }

                /// <summary>
                /// Maps upper-cased column UIDs to zero-based positions. It fills up as each column
                /// is first found.
                /// </summary>
                public readonly Dictionary<string, int> ColumnNumbers = new Dictionary<string, int>();

                public MatrixXml(string formType, string matrixUid, XElement xml)
                {
                    this.FormType = formType;
                    this.MatrixUid = matrixUid;
                    this.XElement = xml;
                }
            }

            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Matrix matrix)
            {
                // Cache the matrix' xml to speed up the indexes lookup
                string formType = matrix.InnerForm.TypeEx;

                // Matrix and forms unique IDs are case insensitive because what's being used internally as id in various collections is .ToUpperInvariant() (upper case strings)
                string matrixUniqueUid = matrix.UniqueID.ToUpperInvariant();

                // SingleOrDefault throws if two entries match. A new entry is added only after
                // this lookup finds none, which keeps matches unique.
                MatrixXml matrixXml = CachedXml.SingleOrDefault(u => u.FormType == formType && u.MatrixUid.ToUpperInvariant() == matrixUniqueUid);
                if (matrixXml != null)
                {
                    // A column found before is answered from the dictionary. Otherwise the cached
                    // XML is searched again, without serializing the matrix.
                    if (matrixXml.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                    {
                        return matrixXml.ColumnNumbers[columnUid.ToUpperInvariant()];
                    }

                    return GetColumnNumberFromMatrixXml(columnUid, matrixXml);
                }

                // On first use for this form type and matrix UID, the matrix is serialized with
                // mxs_None and parsed once.
                matrixXml = new MatrixXml(formType, matrixUniqueUid, XElement.Parse(matrix.InnerMatrix.SerializeAsXML(BoMatrixXmlSelect.mxs_None)));
                CachedXml.Add(matrixXml);
                return GetColumnNumberFromMatrixXml(columnUid, matrixXml);
            }

            // Returns Zero-based index
            private static int? GetColumnNumberFromMatrixXml(string columnUid, MatrixXml matrixXml)
            {
                // Column positions follow the order of ColumnInfo elements under ColumnsInfo. The
                // first ColumnInfo is 0, the second is 1.
                List<XElement> columnsInfo = matrixXml.XElement.Elements("ColumnsInfo").Descendants("ColumnInfo").Select(c => c).ToList();
                for (int i = 0; i < columnsInfo.Count; i++)
                {
                    // UniqueID is compared after upper-casing both sides, so "Col1" and "COL1"
                    // match.
                    if (columnsInfo[i].Element("UniqueID").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        matrixXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i);
                        return i;
                    }
                }

                // Null means the UID matched no column. Nothing is cached for it, so a later call
                // parses the cached XML again.
                return null;
            }
        }

        #endregion

        #endregion
    }
}
