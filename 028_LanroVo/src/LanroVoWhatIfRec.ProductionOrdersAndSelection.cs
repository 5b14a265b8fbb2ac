/*
 * Reads checked lines from the mtxOrdRec matrix into ProcessRows entries and prices them by
 * customer and item group. It also adds production orders for those entries, writes the new
 * document numbers back to the grid, and rescales purchase order lines that sit under
 * template-tree parents. ProcessRows.RowNum is the key that links list entries to grid rows:
 * GetSelectedItems fills it from clHash, and UpdateSelectedItems uses it as the matrix row index.
 * Each matrix method freezes the form while it works, then unfreezes it and releases the matrix in
 * finally. Exceptions go to _calralorCommon.HandleException, and the method then returns a neutral
 * value such as false, 0 or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic;
using SAPbobsCOM;
using SAPbouiCOM;

namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        /// <summary>
        /// Rescales the component lines that follow each template-tree parent on purchase order
        /// docEntry. Returns false when the PO cannot be loaded, its update fails or an exception is
        /// handled.
        /// </summary>
        private bool UpdatePoTempCompItems(int docEntry)
        {
            Documents oDoc = null;
            Recordset oParentRs = null;
            Recordset oChildrenRs = null;
            int lRetCode = 0;
            int i = 0;
            string sQry = "";
            double dParQty = 0;
            double dChildQty = 0;
            double dChildPoFactor = 0;

            try
            {
                oDoc = (Documents) _sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseOrders);
                oParentRs = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oChildrenRs = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // The early return still runs the finally block, so the three COM objects are
                // released here too.
                if (oDoc.GetByKey(docEntry) == false)
                    return false;

                // Lines are read in VisOrder because the loop below pairs each BOM row from the
                // stored procedure with the next PO line in display order. Component lines are
                // expected to sit directly beneath their template parent.
                sQry = "SELECT POR1.LineNum, POR1.VisOrder, POR1.ItemCode, POR1.Quantity " +
                       "FROM POR1 (nolock) " +
                       "WHERE POR1.DocEntry = " + docEntry + " ORDER BY POR1.VisOrder ";
                oParentRs.DoQuery(sQry);

                while (!oParentRs.EoF)
                {
                    // The item code is quote-escaped before it goes into the EXEC string. The code
                    // reads TreeType from the first returned row, and Level, Quantity and
                    // OSPoFactor from the rows after it.
                    sQry = "EXEC LBSIQ_B1MPlanBomPoDetails '" + oParentRs.Fields.Item("ItemCode").Value.ToString().Replace("'", "''") + "'";
                    oChildrenRs.DoQuery(sQry);

                    // If we go from - PO > ParentItemCode > ... > ChildItemCode > ... > ... > ChildItemCode < errr... there is no ChildItemCode
                    // (Majority of all purchased items) then we have to go to next parent
                    if (oChildrenRs.EoF)
                    {
                        oParentRs.MoveNext();
                    }
                        // If the ItemCode is not a template tree we're done
                    else if (oChildrenRs.Fields.Item("TreeType").Value.ToString() != "T")
                    {
                        oParentRs.MoveNext();
                    }
                    else
                    {
                        // The parent quantity is captured here because the parent cursor moves
                        // onto the component lines next.
                        dParQty = double.Parse(oParentRs.Fields.Item("Quantity").Value.ToString());

                        // Move to first ChildItemCode and discard the first record which is the ItemCode itself
                        oParentRs.MoveNext();
                        // From here the two cursors advance in lockstep, so each remaining BOM row
                        // is matched to the PO line at the same offset below the parent.
                        oChildrenRs.MoveNext();
                        while (!oChildrenRs.EoF)
                        {
                            // The document line is found by LineNum and ItemCode rather than by
                            // its index, so the match does not depend on where the line sits in
                            // oDoc.Lines.
                            for (i = 0; i <= oDoc.Lines.Count - 1; i++)
                            {
                                oDoc.Lines.SetCurrentLine(i);

                                if (oDoc.Lines.LineNum == int.Parse(oParentRs.Fields.Item("LineNum").Value.ToString()) &&
                                    oDoc.Lines.ItemCode == oParentRs.Fields.Item("ItemCode").Value.ToString())
                                {
                                    // If we're NOT on the first level then delete the line and get outta the loop
                                    if (int.Parse(oChildrenRs.Fields.Item("Level").Value.ToString()) > 1)
                                    {
                                        // Only first-level components keep their line. A line
                                        // whose BOM row has Level 2 or deeper is removed from the
                                        // PO.
                                        oDoc.Lines.Delete();
                                        break;
                                    }

                                    dChildQty = double.Parse(oChildrenRs.Fields.Item("Quantity").Value.ToString());
                                    dChildPoFactor = double.Parse(oChildrenRs.Fields.Item("OSPoFactor").Value.ToString());
                                    // The component is scaled by the parent quantity: parent 4,
                                    // component 2.5 and factor 1 give 4 × 2.5 × 1 = 10.
                                    oDoc.Lines.Quantity = dParQty*dChildQty*dChildPoFactor;
                                    break;
                                }
                            }

                            // Both cursors move even when no document line matched, so the pairing
                            // stays positional for the rest of the component list.
                            oChildrenRs.MoveNext();
                            oParentRs.MoveNext();
                        }
                    }
                }

                // Every rescaled quantity and deleted line is written in this single Update. A
                // nonzero return code means the whole change failed.
                lRetCode = oDoc.Update();

                return lRetCode == 0;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                // The finally block releases the PO object and both recordsets on every path,
                // including exceptions.
                object oObj = oDoc;
                _calralorCommon.ReleaseComObject(ref oObj, false);
                oObj = oChildrenRs;
                _calralorCommon.ReleaseComObject(ref oObj, false);
                oObj = oParentRs;
                _calralorCommon.ReleaseComObject(ref oObj, true);
            }
        }

        /// <summary>
        /// Adds one production order per entry in rows and returns how many were added. Failed adds
        /// are counted as nothing, and an exception returns 0 even if some orders were already
        /// created.
        /// </summary>
        private int CreateProductionOrders(ref List<ProcessRows> rows)
        {
            int iRet;
            int lRetCode = 0;
            int iCount = 0;
            int iDocEntry;
            int iDocNum;
            int lErrCode;
            int i;
            string sErrMsg = "";
            ProductionOrders oDoc = null;
            Recordset oRecordSet = null;
            string sQry;

            try
            {
                oRecordSet = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // SELECT INTO creates #Tmp with the column types given by the casts. DELETE then
                // removes the single seed row, so only the INSERTs below populate it.
                sQry = "SELECT cast('' as nvarchar(20)) SupWhs, cast('' as nvarchar(20)) ItemCode, " +
                       "GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq, " +
                       "cast(0 as int) RowNum INTO #Tmp DELETE FROM #Tmp ";
                for (i = 0; i <= rows.Count - 1; i++)
                {
                    ProcessRows oRow = rows[i];
                    // Text values are quote-escaped. The date is written as yyyyMMdd, and OrdQty
                    // uses invariant culture so 12.5 is never written as 12,5. OrdQty goes into
                    // the QtyReq column.
                    sQry += string.Format("INSERT INTO #Tmp VALUES ('{0}','{1}','{2}',{3},{4}) ",
                                          oRow.SupWhs.Replace("'", "''"),
                                          oRow.ItemCode.Replace("'", "''"),
                                          oRow.DueDate.ToString("yyyyMMdd"),
                                          oRow.OrdQty.ToString(CultureInfo.InvariantCulture),
                                          oRow.RowNum);
                }
                // All statements run as one batch. Sorting by ItemCode and then DueDate creates
                // orders for the same item earliest first, and the temp table is dropped in the
                // same batch.
                sQry += "SELECT SupWhs, ItemCode, DueDate, QtyReq, RowNum FROM #Tmp ORDER BY ItemCode, DueDate " +
                        "DROP TABLE #Tmp ";
                oRecordSet.DoQuery(sQry);

                while (!oRecordSet.EoF)
                {
                    oDoc = (ProductionOrders) _sboCompany.GetBusinessObject(BoObjectTypes.oProductionOrders);
                    oDoc.ItemNo = oRecordSet.Fields.Item("ItemCode").Value.ToString();
                    oDoc.Warehouse = oRecordSet.Fields.Item("SupWhs").Value.ToString();

                    // A due date in the past is replaced with today; today or later is kept as
                    // read.
                    if (DateTime.Compare(DateTime.Parse(oRecordSet.Fields.Item("DueDate").Value.ToString()), DateAndTime.Today) < 0)
                    {
                        oDoc.DueDate = DateAndTime.Today;
                    }
                    else
                    {
                        oDoc.DueDate = DateTime.Parse(oRecordSet.Fields.Item("DueDate").Value.ToString());
                    }

                    oDoc.PlannedQuantity = double.Parse(oRecordSet.Fields.Item("QtyReq").Value.ToString());
                    lRetCode = oDoc.Add();

                    // A failed Add does not stop the loop. The SDK error text goes to the status
                    // bar and iCount stays unchanged.
                    if (lRetCode != 0)
                    {
                        _sboCompany.GetLastError(out lErrCode, out sErrMsg);
                        _calralorCommon.UpdateStatus("Error Creating Production Order... '" + sErrMsg + "'", BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        iCount++;
                        // TryParse leaves 0 when the new key is not numeric. The document number
                        // is then looked up for that DocEntry.
                        int.TryParse(_sboCompany.GetNewObjectKey(), out iDocEntry);
                        int.TryParse(_calralorCommon.GetDocNumber(iDocEntry.ToString(), BraleVex.BraleVex.DocumentTypes.ProductionOrder), out iDocNum);

                        // Only a positive DocNum leads to matching the result row back to an input
                        // row.
                        if (iDocNum > 0)
                        {
                            // The result rows come back in item and date order, not list order, so
                            // the input row is found by the RowNum carried through #Tmp. Reusing i
                            // is possible because the insert loop has finished.
                            for (i = 0; i <= rows.Count - 1; i++)
                            {
                                ProcessRows oRow = rows[i];
                                if (oRow.RowNum == int.Parse(oRecordSet.Fields.Item("RowNum").Value.ToString()))
                                {
                                    oRow.DocEntry = iDocEntry;
                                    oRow.DocNum = iDocNum;
                                    break;
                                }
                            }
                        }
                    }

                    oRecordSet.MoveNext();
                }

                iRet = iCount;
                return iRet;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                // oDoc is reassigned on each iteration, and here it is released along with the
                // recordset.
                object oObj = oDoc;
                _calralorCommon.ReleaseComObject(ref oObj, false);
                oObj = oRecordSet;
                _calralorCommon.ReleaseComObject(ref oObj, true);
            }
        }

        /// <summary>
        /// Returns the checked inventory lines that have no document number yet, or an empty list
        /// if reading the grid throws.
        /// </summary>
        private List<ProcessRows> GetSelectedItems()
        {
            List<ProcessRows> rows;
            Matrix oMatrix = null;
            Columns apCols;
            ProcessRows row;

            // List of selected records to process
            var selItems = new List<ProcessRows>();
            try
            {
                _form.Freeze(true);
                oMatrix = (Matrix) _form.Items.Item("mtxOrdRec").Specific;
                // Matrix rows are 1-based and run up to VisualRowCount.
                for (int i = 1; i <= oMatrix.VisualRowCount; i++)
                {
                    apCols = oMatrix.Columns;
                    // A row is taken only if it is checked and its inventory flag is Y; the
                    // ToUpper call lets "y" pass as well.
                    if (((CheckBox) apCols.Item("clSelect").Cells.Item(i).Specific).Checked &&
                        ((ComboBox) apCols.Item("clInvntItm").Cells.Item(i).Specific).Selected.Value.ToUpper() == "Y")
                    {
                        row = new ProcessRows();
                        // RowNum comes from clHash and stays 0 if that cell is not an integer.
                        // UpdateSelectedItems later uses it as the grid row index.
                        int.TryParse(((EditText) apCols.Item("clHash").Cells.Item(i).Specific).Value.ToString(), out row.RowNum);
                        row.CardCode = ((EditText) apCols.Item("clCardCd").Cells.Item(i).Specific).Value.ToString();
                        row.ItemCode = ((EditText) apCols.Item("clItemCd").Cells.Item(i).Specific).Value.ToString();
                        row.ItemName = ((EditText) apCols.Item("clItemD").Cells.Item(i).Specific).Value.ToString();
                        row.UOM = ((EditText) apCols.Item("clUom").Cells.Item(i).Specific).Value.ToString();
                        row.SupWhs = ((ComboBox) apCols.Item("clWhse").Cells.Item(i).Specific).Selected.Value;
                        row.SupType = ((ComboBox) apCols.Item("clSupType").Cells.Item(i).Specific).Selected.Value;
                        // An unparsable date leaves DueDate at DateTime.MinValue;
                        // ValidateSelectedItems reports such dates for checked rows.
                        DateTime.TryParseExact(((EditText) apCols.Item("clDueDate").Cells.Item(i).Specific).Value.ToString(), "yyyyMMdd",
                                               DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out row.DueDate);
                        // double.Parse throws on an empty or non-numeric quantity. The catch block
                        // then turns the whole selection into an empty list.
                        row.QtyReq = double.Parse(((EditText) apCols.Item("clQty").Cells.Item(i).Specific).Value.ToString());
                        row.OrdQty = double.Parse(((EditText) apCols.Item("clOrdQty").Cells.Item(i).Specific).Value.ToString());
                        int.TryParse(((EditText) apCols.Item("clDocNum").Cells.Item(i).Specific).Value.ToString(), out row.DocNum);
                        int.TryParse(((EditText) apCols.Item("clDocId").Cells.Item(i).Specific).Value.ToString(), out row.DocEntry);
                        // The value -1 is nonzero, which makes CalcItemDiscounts treat the row as
                        // still needing a discount.
                        row.Discount = -1;

                        selItems.Add(row);
                    }
                    apCols = null;
                }

                // Eliminate the previously fired orders (DocNum column has a value = created production order)
                for (int i = selItems.Count - 1; i >= 0; i--)
                {
                    // Walking backwards means RemoveAt never shifts an entry that has not been
                    // visited yet. With DocNum values 5, 5 and 0, indexes 1 and 0 are removed and
                    // only the third entry remains.
                    if (selItems[i].DocNum != 0)
                    {
                        selItems.RemoveAt(i);
                    }
                }
                rows = selItems;

                return rows;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                rows = new List<ProcessRows>();
                return rows;
            }
            finally
            {
                // Unfreezing happens on every path, so the form never stays frozen after an error.
                _form.Freeze(false);
                object oObj = oMatrix;
                _calralorCommon.ReleaseComObject(ref oObj, false);
            }
        }

        /// <summary>
        /// Returns true only when every checked row has a due date in exact yyyyMMdd form;
        /// unchecked rows are never parsed.
        /// </summary>
        private bool ValidateSelectedItems()
        {
            Matrix oMatrix = null;
            DateTime dt;

            try
            {
                _form.Freeze(true);
                oMatrix = (Matrix) _form.Items.Item("mtxOrdRec").Specific;
                for (int i = 1; i <= oMatrix.VisualRowCount; i++)
                {
                    Columns apCols = oMatrix.Columns;
                    // The && short-circuits, so the date is parsed only for checked rows. A value
                    // with separators or a missing digit fails the check.
                    if (((CheckBox) apCols.Item("clSelect").Cells.Item(i).Specific).Checked &&
                        DateTime.TryParseExact(((EditText) apCols.Item("clDueDate").Cells.Item(i).Specific).Value.ToString(), "yyyyMMdd",
                                               DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false)
                    {
                        _calralorCommon.UpdateStatus("Invalid Due Date", BoStatusBarMessageType.smt_Error);
                        // Clicking the cell puts focus on the first bad date, and the method stops
                        // there without checking the remaining rows.
                        apCols.Item("clDueDate").Cells.Item(i).Click(BoCellClickType.ct_Regular, 0);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                // The finally block also runs after the early return false, so the form is
                // unfrozen in that case too.
                _form.Freeze(false);
                object oObj = oMatrix;
                _calralorCommon.ReleaseComObject(ref oObj, false);
            }
        }

        /// <summary>
        /// Writes the created order numbers back to the grid, addressing each matrix row by the
        /// entry's RowNum.
        /// </summary>
        private void UpdateSelectedItems(ref List<ProcessRows> rows)
        {
            Matrix oMatrix = null;

            try
            {
                _form.Freeze(true);
                oMatrix = (Matrix) _form.Items.Item("mtxOrdRec").Specific;
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    Columns apCols = oMatrix.Columns;
                    // Entries without a positive DocNum are skipped. Rows that are filled get
                    // their select box cleared, and the DocNum filter in GetSelectedItems will
                    // drop them later.
                    if (rows[i].DocNum > 0)
                    {
                        ((EditText) apCols.Item("clDocNum").Cells.Item(rows[i].RowNum).Specific).Value = rows[i].DocNum.ToString();
                        ((EditText) apCols.Item("clDocId").Cells.Item(rows[i].RowNum).Specific).Value = rows[i].DocEntry.ToString();
                        ((CheckBox) apCols.Item("clSelect").Cells.Item(rows[i].RowNum).Specific).Checked = false;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return;
            }
            finally
            {
                _form.Freeze(false);
                object oObj = oMatrix;
                _calralorCommon.ReleaseComObject(ref oObj, false);
            }
        }

        /// <summary>
        /// The rows list holds flags aligned with grid rows, with entry 0 for grid row 1. A "Y"
        /// checks the row, and other values leave its box unchanged.
        /// </summary>
        private void MarkSelectedItems(List<string> rows)
        {
            Matrix oMatrix = null;

            try
            {
                _form.Freeze(true);
                oMatrix = (Matrix) _form.Items.Item("mtxOrdRec").Specific;
                for (int i = 1; i <= oMatrix.VisualRowCount; i++)
                {
                    // If the list is shorter than VisualRowCount, the indexer throws. The handler
                    // runs, and rows checked before that point stay checked.
                    if (rows[i - 1] == "Y")
                    {
                        ((CheckBox) oMatrix.Columns.Item("clSelect").Cells.Item(i).Specific).Checked = true;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return;
            }
            finally
            {
                _form.Freeze(false);
                object oObj = oMatrix;
                _calralorCommon.ReleaseComObject(ref oObj, false);
            }
        }

        /// <summary>
        /// Gives each group of entries sharing CardCode and ItemCode one discount based on the
        /// group's combined quantity. The result is stored in every member's Discount field.
        /// </summary>
        private void CalcItemDiscounts(ref List<ProcessRows> rows)
        {
            int i;
            int priceList;
            int midQry;
            int oriQty;
            int j;
            double discPer;
            double specPer = 0;
            double volumePer = 0;
            double periodPer = 0;
            ProcessRows tmpRow;
            try
            {
                for (i = 0; i <= rows.Count - 1; i++)
                {
                    // Entries whose Discount is already 0 are skipped. Entries that are still -1
                    // or carry a volume percentage are worked out again when the loop reaches
                    // them.
                    if (rows[i].Discount != 0)
                    {
                        discPer = 0;
                        specPer = 0;
                        periodPer = 0;
                        volumePer = 0;
                        priceList = 0;
                        midQry = 0;
                        // Math.Round uses round-half-to-even by default, so 2.5 becomes 2 and 3.5
                        // becomes 4.
                        oriQty = (int) System.Math.Round(rows[i].OrdQty);

                        // The loop adds the rounded OrdQty of every other entry with the same
                        // customer and item to this entry's own rounded quantity.
                        for (j = 0; j <= rows.Count - 1; j++)
                        {
                            if (j != i && rows[i].CardCode == rows[j].CardCode &&
                                rows[i].ItemCode == rows[j].ItemCode)
                            {
                                oriQty += (int) System.Math.Round(rows[j].OrdQty);
                            }
                        }

                        // Get adjustment if precalculated production orders
                        if (oriQty > rows[i].OrdQty)
                        {
                            // The lookup runs only when the group total exceeds this entry's own
                            // OrdQty. For entries of 10, 6 and 3, oriQty is 19 and 19 > 10, while
                            // a lone entry of 10 gives 10 > 10, so its Discount stays -1.
                            priceList = _calralorCommon.GetBPPriceList(rows[i].CardCode);

                            // Under BP special pricing, the card code is passed to both the period
                            // lookup and the volume lookup. discPer is still taken only from
                            // volumePer.
                            if (CheckBpSpecialPricing(rows[i].CardCode, rows[i].ItemCode, priceList, ref specPer))
                            {
                                midQry = CheckItemSpPricingPeriodDiscount(rows[i].ItemCode, priceList,
                                                                          DateAndTime.Today.ToString("yyyyMMdd"),
                                                                          rows[i].CardCode, ref periodPer);
                                // A midQry of 0 or more is what the code treats as a usable period
                                // result. It is passed with the group total oriQty to the volume
                                // check.
                                if (midQry >= 0)
                                {
                                    if (CheckItemVolumeDiscount(rows[i].ItemCode, midQry, oriQty, rows[i].CardCode, ref volumePer))
                                    {
                                        discPer = volumePer;
                                    }
                                    else
                                    {
                                        discPer = -1;
                                    }
                                }
                                else
                                {
                                    discPer = -1;
                                }
                            }
                            else
                            {
                                // Without special pricing, both lookups use an empty card code. If
                                // midQry comes back negative, discPer stays 0 here, whereas the
                                // special-pricing branch sets -1.
                                midQry = CheckItemSpPricingPeriodDiscount(rows[i].ItemCode, priceList,
                                                                          DateAndTime.Today.ToString("yyyyMMdd"), "",
                                                                          ref periodPer);
                                if (midQry >= 0)
                                {
                                    if (CheckItemVolumeDiscount(rows[i].ItemCode, midQry, oriQty, "", ref volumePer))
                                    {
                                        discPer = volumePer;
                                    }
                                    else
                                    {
                                        discPer = -1;
                                    }
                                }
                            }

                            // The same discPer is given to every entry in the group, including
                            // entry i. The changed copy is stored back through the list indexer.
                            for (j = 0; j <= rows.Count - 1; j++)
                            {
                                if (rows[i].CardCode == rows[j].CardCode &&
                                    rows[i].ItemCode == rows[j].ItemCode)
                                {
                                    tmpRow = rows[j];
                                    tmpRow.Discount = discPer;
                                    rows[j] = tmpRow;
                                }
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // If an exception is raised, groups already processed keep their new discounts,
                // and the remaining entries keep their earlier values.
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return;
            }
            finally
            {
            }
        }
    }
}
