/*
 * Turns selected rows of the order recommendation matrix into SAP Business One production orders
 * and works out discounts, using DI API objects for documents and direct SQL for lookups.
 * GetSelectedItems reads the checked grid rows into ProcessRows. It drops rows that already carry
 * a document number and, through ValidateOrdRecCodes, rows that no longer match their stored
 * [@LBSIPEGO] record. CreateProductionOrders re-reads those records by Code and adds one
 * production order per record, and CheckProdOrdAdd writes each new order's number, posting date
 * and user back to its record and counts the successes. CalcItemDiscounts groups rows by partner
 * and item to look up volume discounts, and UpdatePoTempCompItems rescales the component lines of
 * an existing purchase order.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Reflection;
using Microsoft.VisualBasic;

namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <summary>
        /// Rescales the component lines of purchase order docEntry from their parent lines and
        /// saves the document. Returns true only if the order loads and Update returns 0, and false
        /// when GetByKey fails or an exception is handled.
        /// </summary>
        private bool UpdatePoTempCompItems(int docEntry)
        {
            bool retValue;
            double tmpDblQty;
            double tmpDblSubQty;
            double tmpDblSubQty1;
            int rc;
            int i;

            SAPbobsCOM.Documents tmpDocument = null;
            SAPbobsCOM.Recordset tmpRs = null;
            SAPbobsCOM.Recordset tmpItemRs = null;

            rc = 0;
            i = 0;
            string qString = "";

            tmpDblQty = 0;
            tmpDblSubQty = 0;
            tmpDblSubQty1 = 0;

            try
            {
                tmpDocument = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseOrders);
                tmpRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                tmpItemRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                if (!tmpDocument.GetByKey(docEntry))
                    return false;

                // Lines come back in VisOrder, so the lines after a parent can be walked in the
                // same order as the component rows of the stored procedure.
                qString = "SELECT POR1.LineNum, POR1.VisOrder, POR1.ItemCode, POR1.Quantity " +
                          "FROM POR1 (nolock) WHERE POR1.DocEntry = " + docEntry + " " +
                          "ORDER BY POR1.VisOrder ";

                tmpRs.DoQuery(qString);

                while (!tmpRs.EoF)
                {
                    // Quotes in the item code are doubled so the value stays inside the SQL string
                    // literal.
                    qString = "EXEC LBSIQ_B1MPlanBomPoDetails '" + tmpRs.Fields.Item("ItemCode").Value.ToString().Replace("'", "''") + "'";

                    tmpItemRs.DoQuery(qString);

                    // An item with no procedure rows, or whose first row's TreeType is not "T", is
                    // left unchanged and the scan moves on to the next order line.
                    if (tmpItemRs.EoF)
                    {
                        tmpRs.MoveNext();
                        continue;
                    }
                    else
                    {
                        if (tmpItemRs.Fields.Item("TreeType").Value.ToString() != "T")
                        {
                            tmpRs.MoveNext();
                            continue;
                        }

                        // The parent quantity is captured before both cursors step past the
                        // parent, so the next order line is paired with the first component row.
                        tmpDblQty = double.Parse(tmpRs.Fields.Item("Quantity").Value.ToString());

                        tmpRs.MoveNext();
                        tmpItemRs.MoveNext();

                        // Each further procedure row is paired with the order line at the current
                        // tmpRs position, so the order must list a parent's components right after
                        // it, in procedure order. Afterwards tmpRs points past those lines.
                        while (!tmpItemRs.EoF)
                        {
                            for (i = 0; i <= tmpDocument.Lines.Count - 1; i++)
                            {
                                tmpDocument.Lines.SetCurrentLine(i);

                                // The DI line with this LineNum and ItemCode is found by a linear
                                // scan, because Lines is addressed by position and not by LineNum.
                                if ((tmpDocument.Lines.LineNum == int.Parse(tmpRs.Fields.Item("LineNum").Value.ToString()) &&
                                     tmpDocument.Lines.ItemCode == tmpRs.Fields.Item("ItemCode").Value.ToString()))
                                {
                                    // Components deeper than Level 1 are deleted instead of
                                    // rescaled. The break ends the scan at once, since Delete
                                    // shifts the positions of later lines.
                                    if (int.Parse(tmpItemRs.Fields.Item("Level").Value.ToString()) > 1)
                                    {
                                        tmpDocument.Lines.Delete();
                                        break;
                                    }

                                    tmpDblSubQty = double.Parse(tmpItemRs.Fields.Item("Quantity").Value.ToString());
                                    tmpDblSubQty1 = double.Parse(tmpItemRs.Fields.Item("OSPoFactor").Value.ToString());

                                    // Example: parent quantity 10, component Quantity 2 and
                                    // OSPoFactor 1.5 give 10 × 2 × 1.5 = 30.
                                    tmpDocument.Lines.Quantity = tmpDblQty * tmpDblSubQty * tmpDblSubQty1;

                                    break;
                                }
                            }

                            tmpItemRs.MoveNext();
                            tmpRs.MoveNext();
                        }
                    }
                }


                // Nothing is saved until this call. A non-zero return code means SAP rejected the
                // changes, and the method reports false.
                rc = tmpDocument.Update();
                return rc == 0;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object comObject = tmpDocument;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = tmpItemRs;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = tmpRs;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        private int CreateProductionOrders(ref List<ProcessRows> rows)
        {
            int tmpInt;
            int rc = 0;
            int successCount = 0;

            SAPbobsCOM.ProductionOrders tmpProductionOrder = null;
            SAPbobsCOM.Recordset tmpRs = null;

            string inListStrings;
            string qString;

            string inWhseString = "";

            inListStrings = "";

            tmpProductionOrder = null;
            tmpRs = null;

            try
            {
                tmpRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);


                // Builds a quoted, comma-separated list such as '00000012','00000013'. With an
                // empty rows list the clause becomes IN(), which SQL Server rejects, so the
                // handler returns 0.
                for (tmpInt = 0; tmpInt <= rows.Count - 1; tmpInt++)
                {
                    if (inListStrings != "")
                        inListStrings += ",";

                    inListStrings += "'" + rows[tmpInt].Code.Replace("'", "''") + "'";
                }

                // Item, warehouse, date and quantity come from the stored records, not from the
                // grid. Sorting by item and then due date sets the order in which the orders are
                // added.
                qString = "SELECT U_SupWhs, U_ItemCode, U_DueDate, U_QtyReq, Code " +
                          "FROM [@LBSIPEGO] WHERE Code IN(" + inListStrings + ") " +
                          "ORDER BY U_ItemCode, U_DueDate ";

                tmpRs.DoQuery(qString);

                while (!tmpRs.EoF)
                {
                    // A fresh ProductionOrders object is taken for each record, so no field of the
                    // previous order carries over.
                    tmpProductionOrder = (ProductionOrders)_sboCompany.GetBusinessObject(BoObjectTypes.oProductionOrders);

                    tmpProductionOrder.ItemNo = tmpRs.Fields.Item("U_ItemCode").Value.ToString();

                    tmpProductionOrder.Warehouse = tmpRs.Fields.Item("U_SupWhs").Value.ToString();

                    // A due date that is already past is moved to today. A record due yesterday
                    // gets today's date, while today or any later date is kept.
                    if (DateTime.Compare(DateTime.Parse(tmpRs.Fields.Item("U_DueDate").Value.ToString()), DateAndTime.Today) < 0)
                        tmpProductionOrder.DueDate = DateAndTime.Today;
                    else
                        tmpProductionOrder.DueDate = DateTime.Parse(tmpRs.Fields.Item("U_DueDate").Value.ToString());

                    tmpProductionOrder.PlannedQuantity = double.Parse(tmpRs.Fields.Item("U_QtyReq").Value.ToString());

                    rc = tmpProductionOrder.Add();

                    // CheckProdOrdAdd returns 1 only for an order that was both added and written
                    // back, so failures add nothing to the count.
                    successCount = successCount + CheckProdOrdAdd(rc, tmpRs.Fields.Item("Code").Value.ToString());

                    tmpRs.MoveNext();
                }

                return successCount;
               
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                object comObject = tmpProductionOrder;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = tmpRs;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Interprets the return code of a production order Add. On failure it shows SAP's last
        /// error in the status bar. On success it finds the new order in OWOR through
        /// GetNewObjectKey and stamps its DocNum, its posting date and the current user on record
        /// Code. Returns 1 only when that write-back ran, otherwise 0.
        /// </summary>
        private int CheckProdOrdAdd(int RetVal, string Code)
        {
            int retValue = 0;

            string newObjectKey;
            int errorCode;
            string errMsg = "";
            string qString;

            SAPbobsCOM.Recordset tmpRecordSet = null;

            try
            {
                if (RetVal != 0)
                {
                    // GetLastError is read straight after the failed Add, before another DI call
                    // can replace the error.
                    _sboCompany.GetLastError(out errorCode, out errMsg);

                    _calralorCommon.UpdateStatus("Error Creating Production Order... '" + errMsg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
                else
                {
                    newObjectKey = _sboCompany.GetNewObjectKey();

                    tmpRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                    qString = "SELECT DocNum, PostDate from OWOR WITH (Nolock) where DocEntry = '" + newObjectKey + "'";

                    tmpRecordSet.DoQuery(qString);

                    // If the new key finds no OWOR row, the record is left untouched and 0 is
                    // returned.
                    if (!tmpRecordSet.EoF)
                    {
                        var ofDocNum = tmpRecordSet.Fields.Item("DocNum").Value.ToString();
                        // The posting date is written as yyyyMMdd with the invariant culture, so
                        // the stored text does not depend on regional settings.
                        var ofOrdDate = Convert.ToDateTime(tmpRecordSet.Fields.Item("PostDate").Value).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                        qString = "UPDATE [@LBSIPEGO] with (ROWLOCK) " +
                                  "SET U_DocNum = {0}, U_OrderDate = '{1}', U_OrderUser = '{2}' " +
                                  "WHERE Code = {3} ";

                        qString = string.Format(qString, ofDocNum, ofOrdDate, _currentUserID, Code);

                        tmpRecordSet.DoQuery(qString);

                        retValue = 1;

                    }
                }

                return retValue;
                
            }
            catch (Exception ex)
            {
               _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
               return 0;
            }
            finally
            {
                object comObject = tmpRecordSet;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }


        }

        /// <summary>
        /// Collects the checked rows of mtxOrdRec that have no document number yet and still match
        /// their stored records. Returns an empty list on any handled exception or when validation
        /// fails.
        /// </summary>
        private List<ProcessRows> GetSelectedItems()
        {
            Matrix oMatrix = null;
            var r = new ProcessRows();
            var retList = new List<ProcessRows>();
            try
            {
                // The form stays frozen while cells are read and is unfrozen in finally, whether
                // the method succeeds or fails.
                _form.Freeze(true);

                oMatrix = (Matrix)_form.Items.Item("mtxOrdRec").Specific;

                // Matrix rows are 1-based, so the loop runs from 1 to VisualRowCount.
                for(int i = 1; i <= oMatrix.VisualRowCount; i++)
                {
                    var columns = (Columns)oMatrix.Columns;

                    if (((CheckBox)((Cell)columns.Item("clSelect").Cells.Item(i)).Specific).Checked)
                    {
                        // Codes are left-padded to eight characters with zeros, for example "123"
                        // becomes "00000123", to match the stored Code values.
                        r.Code = ((EditText)((Cell)columns.Item("Code").Cells.Item(i)).Specific).Value.ToString().PadLeft(8, '0');
                        r.CardCode = ((EditText)((Cell)columns.Item("clCardCd").Cells.Item(i)).Specific).Value;
                        r.ItemCode = ((EditText)((Cell)columns.Item("clItem").Cells.Item(i)).Specific).Value;
                        r.SupWhs = ((ComboBox)((Cell)columns.Item("clSupWhs").Cells.Item(i)).Specific).Selected.Value;
                        r.SupType = ((ComboBox)((Cell)columns.Item("clSupType").Cells.Item(i)).Specific).Selected.Value;
                        
                        // An unparseable due date leaves r.DueDate at DateTime.MinValue instead of
                        // throwing.
                        DateTime.TryParseExact(((EditText)((Cell)columns.Item("clDueDate").Cells.Item(i)).Specific).Value, "yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out r.DueDate);
                        
                        // double.Parse throws on an empty or invalid quantity cell, which ends the
                        // method through the handler with an empty list.
                        r.QtyReq = double.Parse(((EditText)((Cell)columns.Item("clQty").Cells.Item(i)).Specific).Value);
                        // A blank or non-numeric document number parses to 0, so such a row counts
                        // as not yet ordered.
                        int.TryParse(((EditText)((Cell)columns.Item("clDocNum").Cells.Item(i)).Specific).Value, out r.DocNum);

                        // -1 marks the discount as not yet worked out. CalcItemDiscounts skips
                        // only rows whose Discount is 0.
                        r.Discount = -1;

                        retList.Add(r);
                    }
                    columns = null;
                }

                // Rows that already carry a document number are removed. Walking backwards keeps
                // the remaining indices valid during RemoveAt.
                for (int i = retList.Count - 1; i >= 0; i--)
                {
                    if (retList[i].DocNum != 0)
                        retList.RemoveAt(i);
                }

                // ValidateOrdRecCodes returns false only after a handled exception, and in that
                // case nothing is returned for processing.
                if (!ValidateOrdRecCodes(ref retList))
                    retList.Clear();

                return retList;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return new List<ProcessRows>();
            }
            finally
            {
                _form.Freeze(false);
                object comObject = oMatrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private bool ValidateOrdRecCodes(ref List<ProcessRows> selectedRows)
        {
            int i;
            SAPbobsCOM.Recordset tmpRs = null;

            string qString = "";

            try
            {
                tmpRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                for (i = selectedRows.Count - 1; i >= 0; i--)
                {
                    // The quantity is written with the invariant culture, so its decimal separator
                    // is a dot. isnull makes a NULL card code match a blank grid cell.
                    qString = "SELECT Code " +
                              "FROM [@LBSIPEGO] " +
                              "WHERE Code = '" + selectedRows[i].Code.Replace("'", "''") + "' " +
                                "AND U_SupType = '" + selectedRows[i].SupType.Replace("'", "''") + "' " +
                                "AND U_SupWhs = '" + selectedRows[i].SupWhs.Replace("'", "''") + "' " +
                                "AND U_ItemCode = '" + selectedRows[i].ItemCode.Replace("'", "''") + "' " +
                                "AND U_QtyReq = " + selectedRows[i].QtyReq.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                                "AND isnull(U_CardCode,'') = '" + selectedRows[i].CardCode.Replace("'", "''") + "' ";

                    tmpRs.DoQuery(qString);

                    // Rows are removed from the end backwards, so the lower indices still to be
                    // checked stay valid.
                    if(tmpRs.EoF)
                        selectedRows.RemoveAt(i);
                }
                return true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object comObject = tmpRs;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }

        }

        /// <summary>
        /// Ticks clSelect on each matrix row whose entry in rows is "Y", and never unticks a box.
        /// rows[i-1] maps the 1-based matrix row to the 0-based list, so rows needs at least
        /// VisualRowCount entries. If it is shorter, the index exception goes to the handler and
        /// the later rows stay unticked.
        /// </summary>
        private void MarkSelectedItems(List<string> rows)
        {
            Matrix oMatrix = null;
            try
            {
                _form.Freeze(true);
                oMatrix = (Matrix)_form.Items.Item("mtxOrdRec").Specific;

                for(int i = 1; i <= oMatrix.VisualRowCount; i++)
                {
                    if(rows[i-1] == "Y")
                        ((CheckBox)((Cell)oMatrix.Columns.Item("clSelect").Cells.Item(i)).Specific).Checked = true;
                }

                
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
                object comObject = oMatrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }

        }

        /// <summary>
        /// Sets the Discount of all rows that share a card code and item code to one value, looked
        /// up for the combined quantity of those rows. A handled exception can leave the list
        /// partly updated.
        /// </summary>
        private void CalcItemDiscounts(ref List<ProcessRows> rows)
        {
            try
            {
                double minSpecialPricing;
                double itemVolumeDisc;
                double itemSpecPricingDisc;
                double rowDisc;
                int itemSpecPricingPeriod;
                int listNum;
                int newTotalQty;

                ProcessRows tmpProcessRow;

                for (int r = 0; r <= rows.Count - 1; r++)
                {
                    // Rows read by GetSelectedItems start at -1, so each row is processed unless
                    // an earlier pass has already set it to 0.
                    if (rows[r].Discount == 0)
                        continue;

                    minSpecialPricing = 0;
                    itemSpecPricingPeriod = 0;
                    itemSpecPricingDisc = 0;
                    itemVolumeDisc = 0;
                    rowDisc = 0;
                    listNum = 0;
                    // Quantities are rounded with Math.Round's default to-even rule, so 2.4
                    // becomes 2 and 2.5 becomes 2.
                    newTotalQty = (int)Math.Round(rows[r].QtyReq);

                    for (int i = 0; i <= rows.Count - 1; i++) 
                    {
                        if ((r != i) && (rows[r].CardCode == rows[i].CardCode && rows[r].ItemCode == rows[i].ItemCode))
                            newTotalQty += (int)Math.Round(rows[i].QtyReq);
                    }

                    // Example: rows of 5 and 3 for the same partner and item give 8 > 5, so the
                    // lookup uses 8. A lone row of 5 fails the test, but a lone 2.6 rounds to 3
                    // and passes. Rows that fail the test keep their Discount.
                    if (newTotalQty > rows[r].QtyReq)
                    {
                        listNum = _calralorCommon.GetBPPriceList(rows[r].CardCode);

                        // With a special price for this partner, item and price list, the period
                        // and volume discounts are looked up for the partner, and rowDisc becomes
                        // -1 when either is missing. Otherwise they are looked up with an empty
                        // card code, and a missing period leaves rowDisc at 0.
                        if (CheckBpSpecialPricing(rows[r].CardCode, rows[r].ItemCode, listNum, ref minSpecialPricing))
                        {
                            itemSpecPricingPeriod = CheckItemSpPricingPeriodDiscount(rows[r].ItemCode, listNum, DateAndTime.Today.ToString("yyyyMMdd"), rows[r].CardCode, ref itemSpecPricingDisc);

                            if (itemSpecPricingPeriod >= 0)
                            {
                                if (CheckItemVolumeDiscount(rows[r].ItemCode, itemSpecPricingPeriod, newTotalQty, rows[r].CardCode, ref itemVolumeDisc))
                                    rowDisc = itemVolumeDisc;
                                else
                                    rowDisc = -1;
                            }
                            else
                                rowDisc = -1;
                        }
                        else
                        {
                            itemSpecPricingPeriod = CheckItemSpPricingPeriodDiscount(rows[r].ItemCode, listNum, DateAndTime.Today.ToString("yyyyMMdd"), "", ref itemSpecPricingDisc);

                            if (itemSpecPricingPeriod >= 0)
                            {
                                if (CheckItemVolumeDiscount(rows[r].ItemCode, itemSpecPricingPeriod, newTotalQty, "", ref itemVolumeDisc))
                                    rowDisc = itemVolumeDisc;
                                else
                                    rowDisc = -1;
                            }
                        }

                        // The result goes into every matching row, including r itself. Each
                        // element is read, changed and assigned back to its index.
                        for(int i = 0; i <= rows.Count - 1; i++) 
                        {
                            if (rows[r].CardCode == rows[i].CardCode && rows[r].ItemCode == rows[i].ItemCode)
                            {
                                tmpProcessRow = rows[i];
                                tmpProcessRow.Discount = rowDisc;
                                rows[i] = tmpProcessRow;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
               _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
               return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Looks up the partner's special price for the item in price list listNum in OSPP. Returns
        /// true and sets discount from the first row found. Returns false, leaving discount
        /// unchanged, when no row exists or an exception is handled.
        /// </summary>
        private bool CheckBpSpecialPricing(string cardCode, string itemCode, int listNum, ref double discount)
        {
            string qString;
            SAPbobsCOM.Recordset tmpRs = null;

            try
            {
                tmpRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                qString = "SELECT Discount " +
                          "FROM OSPP (nolock) " +
                          "WHERE CardCode = '" + cardCode.Replace("'", "''") + "' " +
                            "AND ItemCode = '" + itemCode.Replace("'", "''") + "' " +
                            "AND ListNum = " + listNum;

                tmpRs.DoQuery(qString);

                if (tmpRs.EoF)
                    return false;
                
                discount = double.Parse(tmpRs.Fields.Item("Discount").Value.ToString());

                return true;
            }
            catch (Exception ex)
            {
               _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
               return false;
            }
            finally
            {
                object comObject = tmpRs;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }
    }
}
