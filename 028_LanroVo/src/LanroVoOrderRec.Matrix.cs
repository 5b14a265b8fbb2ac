/*
 * Supports a matrix form of recommended orders: LoadMatrix fills the "OrdRec" data table from
 * [@LBSIPEGO] with item, stock and partner details, binds the matrix columns to it and loads the
 * rows. HandleValidateEvent sends each edited column to a sync method, which copies the cell value
 * into the matching data table row and marks the row's clUpdFlg cell with "U".
 * HandleMatrixLinkPressedEvent opens the purchase or production order behind a row by clicking a
 * hidden link button. All methods share _form, and errors are reported through
 * _calralorCommon.HandleException rather than rethrown.
 */
#define BIN

#region Using directives

using System;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using WinForms = System.Windows.Forms;

using SAPbouiCOM;
using SAPbobsCOM;

#endregion

namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        #region Standard Events


        /// <summary>
        /// Handles the MatrixLinkPressedEvent 
        /// </summary>
        /// <param name="FormUID">Unique identifier for the form.</param>
        /// <param name="pVal">Item Event information.</param>
        /// <param name="BubbleEvent">Pass to Event Handler.</param>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            // An exception is reported and swallowed, so BubbleEvent keeps the value the caller
            // passed in; the finally block always undoes the Freeze.
            try
            {
                //Freeze the form
                _form.Freeze(true);
                string sColVal = "";

                // Only clicks on the clDocNum column of mtxOrdRec open anything; other link
                // presses pass straight through with BubbleEvent set to true.
                if (pVal.ItemUID == "mtxOrdRec" && pVal.ColUID == "clDocNum")
                {
                    // The supply type in the same row's clSupType combo decides which document
                    // kind is opened; a value other than "PO" or "PRD" opens nothing.
                    sColVal = ((ComboBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSupType").Cells.Item(pVal.Row).Specific).Selected.Value;
                    //Open Document
                    if (sColVal == "PO")
                    {
                        // txtPO and lnkPO are shown only for the click below and hidden again
                        // after it.
                        _form.Items.Item("txtPO").Visible = true;
                        _form.Items.Item("lnkPO").Visible = true;
                        // clDocId holds DocId, which the load query sets to OPOR.DocEntry for "PO"
                        // rows, so the link receives the internal entry rather than the DocNum
                        // shown in clDocNum.
                        _form.DataSources.UserDataSources.Item("U_PO").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").
                            Cells.Item(pVal.Row).Specific).Value.ToString();
                        // Clicking lnkPO opens the document whose key was just put into the U_PO
                        // user data source.
                        _form.Items.Item("lnkPO").Click(BoCellClickType.ct_Regular);
                        _form.Items.Item("txtPO").Visible = false;
                        _form.Items.Item("lnkPO").Visible = false;
                    }
                    else if (sColVal == "PRD")
                    {
                        // Same pattern as the "PO" branch, using the production order items; here
                        // DocId comes from OWOR.DocEntry.
                        _form.Items.Item("txtPrdOrd").Visible = true;
                        _form.Items.Item("lnkPrdOrd").Visible = true;
                        _form.DataSources.UserDataSources.Item("U_PrdOrd").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").
                            Cells.Item(pVal.Row).Specific).Value.ToString();
                        _form.Items.Item("lnkPrdOrd").Click(BoCellClickType.ct_Regular);
                        _form.Items.Item("txtPrdOrd").Visible = false;
                        _form.Items.Item("lnkPrdOrd").Visible = false;
                    }
                }

                // Reached only when no exception occurred, so the link press continues normally.
                BubbleEvent = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                //Unfreeze the form
                _form.Freeze(false);
            }
        }


        /// <summary>
        /// Handles the ValidateEvent 
        /// </summary>
        /// <param name="FormUID">Unique identifier for the form.</param>
        /// <param name="pVal">Item Event information.</param>
        /// <param name="BubbleEvent">Pass to Event Handler.</param>
        private void HandleValidateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                //Freeze the form
                _form.Freeze(true);
                // Set to false first so that, if a sync step throws, the validate event is
                // stopped; it becomes true only after the switch completes.
                BubbleEvent = false;

                // While the form is closing, edits are not copied into the data table.
                if (!_closing)
                {
                    // Only the five columns listed in the switch are synced; edits in any other
                    // column of mtxOrdRec stay in the matrix and never reach "OrdRec".
                    if (pVal.ItemUID == "mtxOrdRec")
                    {
                        //Sync the matrix item entries with datatable info
                        switch (pVal.ColUID)
                        {
                            case "clSupType":
                                // Supply type and warehouse are plain strings, read from a combo
                                // or edit cell by SyncMatrixStringType.
                                SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_SupType");
                                break;
                            case "clSupWhs":
                                SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_SupWhs");
                                break;
                            case "clDueDate":
                                // The due date is compared as a date, so only a real change of day
                                // marks the row.
                                SyncMatrixDateType(pVal.Row, pVal.ColUID, "U_DueDate");
                                break;
                            case "clQty":
                                // The matrix column clQty maps to U_QtyReq, whose name differs
                                // from the column's.
                                SyncMatrixDoubleType(pVal.Row, pVal.ColUID, "U_QtyReq");
                                break;
                            case "clCardCd":
                                // A changed card code also refreshes the partner name in the same
                                // row.
                                SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_CardCode");
                                break;
                        }
                    }
                }

                BubbleEvent = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                //Unfreeze the form
                _form.Freeze(false);
            }
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Syncs the string type
        /// </summary>
        private void SyncMatrixStringType(int rowNum, string colUID, string dtColName)
        {
            List<string> lstFormula = new List<string>();
            string sDataTableVal = "", sColVal = "";

            try
            {
                // Matrix rows are numbered from 1 and data table rows from 0, so matrix row 3
                // reads table row 2.
                sDataTableVal = _form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString();
                // The column type decides how the cell is read: combo boxes give the selected
                // value, edit texts give their text.
                if (((Column)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID)).Type == BoFormItemTypes.it_COMBO_BOX)
                {
                    sColVal = ((ComboBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected.Value;
                }
                else
                {
                    sColVal = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value;
                }
                // Writing only on a real change keeps rows that were touched but left the same
                // from being flagged for update.
                if (sColVal != sDataTableVal)
                {
                    _form.DataSources.DataTables.Item("OrdRec").SetValue(dtColName, rowNum - 1, sColVal);
                    if(dtColName == "U_CardCode")
                    {
                        // Keeps the CardName column, bound to clCardNm, in step with the new card
                        // code by looking up the partner name.
                        _form.DataSources.DataTables.Item("OrdRec").SetValue("CardName", rowNum - 1, _calralorCommon.GetBPName(sColVal));
                    }
                    // The flag is set in the matrix cell only when it is empty, so a flag already
                    // present on the row is not overwritten.
                    if (((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value.ToString() == "")
                    {
                        ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value = "U";
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }


        /// <summary>
        /// Syncs the double type   
        /// </summary>
        private void SyncMatrixDoubleType(int rowNum, string colUID, string dtColName)
        {
            List<string> lstFormula = new List<string>();
            double dDataTableVal = 0.0, dColVal;

            try
            {
                // double.Parse uses the current culture and throws on an empty or non-numeric
                // text; the exception is reported and the table row is left unchanged.
                dDataTableVal = double.Parse(_form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString());
                dColVal = double.Parse(((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value);
                // Compares the parsed numbers, not text, so a cell of "10.000000" against a stored
                // 10 counts as unchanged and leaves the flag alone.
                if (dColVal != dDataTableVal)
                {
                    // The parsed double is stored, not the cell text.
                    _form.DataSources.DataTables.Item("OrdRec").SetValue(dtColName, rowNum - 1, dColVal);
                    if (((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value.ToString() == "")
                    {
                        ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value = "U";
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }


        /// <summary>
        /// Syncs the date type   
        /// </summary>
        private void SyncMatrixDateType(int rowNum, string colUID, string dtColName)
        {
            DateTime orDatatable = new DateTime(), orColvalue = new DateTime();
            List<string> lstFormula = new List<string>();
            // The cell text has to match this pattern exactly, four year digits then two for month
            // and two for day, and the table is written in the same pattern.
            string dStrDateFormat = "yyyyMMdd";

            try
            {
                // The table parse result is ignored, so a failed parse there leaves
                // DateTime.MinValue. A cell value that does not parse is never written.
                DateTime.TryParse(_form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString(), out orDatatable);
                // Parsing uses the invariant culture, so the result does not depend on the user's
                // regional settings.
                bool colParsed = DateTime.TryParseExact(((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value.ToString(),
                                        dStrDateFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo,
                                        System.Globalization.DateTimeStyles.None, out orColvalue);

                // Both values are full DateTime values; a difference in day, month or year makes
                // them unequal and triggers the write below.
                if (colParsed && DateTime.Compare(orColvalue,orDatatable) != 0)
                {
                    // The date is stored back as text in the same eight-digit pattern.
                    _form.DataSources.DataTables.Item("OrdRec").SetValue(dtColName, rowNum - 1, orColvalue.ToString(dStrDateFormat));
                    if (((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value.ToString() == "")
                    {
                        ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUpdFlg").Cells.Item(rowNum).Specific).Value = "U";
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        
        
        /// <summary>
        /// Loads the Data matricies
        /// </summary>
        private void LoadMatrix()
        {
            // Declared outside the try so the finally block can release whatever matrix reference
            // was last taken.
            Matrix matOrdRec = null;

            try
            {
                //Freeze the form
                _form.Freeze(true);

                matOrdRec = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // Clearing first removes the previous rows before the requery.
                matOrdRec.Clear();
                string sQuery = "";

                // The column list below is appended directly to whatever BuildMatrixORDERBY
                // returns, so that text must end where a select list may continue.
                sQuery = BuildMatrixORDERBY();

                //Build main query
                sQuery += @"       PEGO.Code, PEGO.U_SupType, PEGO.U_SupWhs, PEGO.U_ItemCode, OITM.ItemName, PEGO.U_DueDate,
                                        cast(isnull(PEGO.U_QtyReq,0) as numeric(19,6)) AS U_QtyReq , PEGO.U_CardCode, PEGO.U_DocNum,
                                        (case PEGO.U_SupType when 'PO' then OPOR.DocEntry else OWOR.DocEntry end) as DocId,
                                        PEGO.U_LineNum, PEGO.U_OrderDate, PEGO.U_OrderUser, OCRD.CardName,
                                        isnull(OITM.U_CALRALORPlanner,'') as U_CALRALORPlanner,
                                        isnull(OITM.U_LBSIEOQ,0) AS U_LBSIEOQ, PEGO.U_OrderByDate,
                                        cast(isnull(PEGO.U_MinOrdrQty,0) as numeric(19,6)) AS U_MinOrdrQty,
                                        cast(isnull(PEGO.U_OrdrMulti,0) as numeric(19,6)) AS U_OrdrMulti,
                                        cast(isnull(OITW.OnHand,0.0) as numeric(19,6)) AS OnHand,
                                        cast(isnull(OITW.OnOrder,0.0) as numeric(19,6)) as OnOrder,
                                        cast(isnull(PEGO.U_AvgUsage,0.0) as numeric(19,6)) as U_AvgUsage,
                                        cast(isnull(OITW.MinStock,0.0) as numeric(19,6)) as MinStock,
                                        cast(isnull(OITW.MaxStock,0.0) as numeric(19,6)) as MaxStock,
                                        cast('' as char(1)) as U_UpdFlg
                                    FROM [@LBSIPEGO] PEGO (nolock) 
                                    LEFT JOIN OPOR (nolock) ON OPOR.DocNum = PEGO.U_DocNum
                                    LEFT JOIN OWOR (nolock) ON OWOR.DocNum = PEGO.U_DocNum
                                    LEFT JOIN OITM (nolock) ON OITM.ItemCode = PEGO.U_ItemCode
                                    LEFT JOIN OCRD (nolock) ON OCRD.CardCode = PEGO.U_CardCode
                                    LEFT JOIN OITW (nolock) ON OITW.ItemCode = OITM.ItemCode AND OITW.WhsCode = PEGO.U_SupWhs ";

                // The filter follows the last join, after the OITW join on item and supply
                // warehouse.
                sQuery += BuildMatrixWHERE();

                // Running the query replaces the whole content of "OrdRec", which every sync
                // method reads and writes by row index.
                _form.DataSources.DataTables.Item("OrdRec").ExecuteQuery(sQuery);
                matOrdRec = (Matrix)_form.Items.Item("mtxOrdRec").Specific;


                //Configure the columns
                Columns matrixColumns = matOrdRec.Columns;
                // All bindings are set before LoadFromDataSource so every column gets its value
                // from the new table contents; clHash shows RowNum, which the column list above
                // does not select.
                matrixColumns.Item("clHash").DataBind.Bind("OrdRec", "RowNum");
                matrixColumns.Item("Code").DataBind.Bind("OrdRec", "Code");
                matrixColumns.Item("clSupType").DataBind.Bind("OrdRec", "U_SupType");
                matrixColumns.Item("clSupWhs").DataBind.Bind("OrdRec", "U_SupWhs");
                matrixColumns.Item("clItem").DataBind.Bind("OrdRec", "U_ItemCode");
                matrixColumns.Item("clItemD").DataBind.Bind("OrdRec", "ItemName");
                matrixColumns.Item("clDueDate").DataBind.Bind("OrdRec", "U_DueDate");
                matrixColumns.Item("clOrdByDt").DataBind.Bind("OrdRec", "U_OrderByDate");
                matrixColumns.Item("clQty").DataBind.Bind("OrdRec", "U_QtyReq");
                matrixColumns.Item("clOrdMin").DataBind.Bind("OrdRec", "U_MinOrdrQty");
                matrixColumns.Item("clOrdMult").DataBind.Bind("OrdRec", "U_OrdrMulti");
                matrixColumns.Item("clOnHand").DataBind.Bind("OrdRec", "OnHand");
                matrixColumns.Item("clOnOrder").DataBind.Bind("OrdRec", "OnOrder");
                matrixColumns.Item("clAvgUse").DataBind.Bind("OrdRec", "U_AvgUsage");
                matrixColumns.Item("clMinLvl").DataBind.Bind("OrdRec", "MinStock");
                matrixColumns.Item("clMaxLvl").DataBind.Bind("OrdRec", "MaxStock");

                // The vendor column gets a choose-from-list on business partners that returns
                // CardCode, whose validation then runs the card code sync and name lookup.
                Column vendorBox = matrixColumns.Item("clCardCd");
                vendorBox.DataBind.Bind("OrdRec", "U_CardCode");
                vendorBox.ChooseFromListUID = "CFLOCRD";
                vendorBox.ChooseFromListAlias = "CardCode";

                matrixColumns.Item("clDocNum").DataBind.Bind("OrdRec", "U_DocNum");
                matrixColumns.Item("clDocId").DataBind.Bind("OrdRec", "DocId");
                matrixColumns.Item("clDocLn").DataBind.Bind("OrdRec", "U_LineNum");
                matrixColumns.Item("clOrdDate").DataBind.Bind("OrdRec", "U_OrderDate");
                matrixColumns.Item("clCardNm").DataBind.Bind("OrdRec", "CardName");
                matrixColumns.Item("clPlanner").DataBind.Bind("OrdRec", "U_CALRALORPlanner");
                matrixColumns.Item("clEOQ").DataBind.Bind("OrdRec", "U_LBSIEOQ");
                // Binding the update flag lets the sync methods mark changed rows in a visible
                // column.
                matrixColumns.Item("clUpdFlg").DataBind.Bind("OrdRec", "U_UpdFlg");

                // Copies the data table rows into the matrix; after this, matrix row n matches
                // table row n − 1.
                matOrdRec.LoadFromDataSource();
                matOrdRec.AutoResizeColumns();
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                //Unfreeze the form
                _form.Freeze(false);
                // The COM reference is released after the form is unfrozen, on both the success
                // and the error path.
                object comObject = matOrdRec;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
        #endregion
    }
}
