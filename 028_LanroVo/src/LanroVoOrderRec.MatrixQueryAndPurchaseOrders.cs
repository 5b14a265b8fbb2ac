/*
 * Builds the filter and row-numbering parts of the SQL for the order recommendation matrix from
 * the form's user data sources. It also manages a per-form right-click menu on that matrix,
 * toggles the detail columns and flips the select flag on every row. Its main job is turning
 * chosen pegging rows into purchase orders. CreatePurchaseOrders reads the chosen [@LBSIPEGO] rows
 * sorted by vendor and collects consecutive rows of one vendor into a single purchase order. It
 * adds each order through the DI API, then passes the outcome to CheckPOAdd, which writes the new
 * document number and line index back onto those pegging rows. The methods share the form, company
 * and menu fields held by the class, and most of them report failures through HandleException
 * instead of throwing.
 */
using SAPbouiCOM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections;
using Microsoft.VisualBasic;
using BraleVex;
using LanroVo;
using SAPbobsCOM;

namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through as null, which string concatenation then treats as
        /// empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private string BuildMatrixWHERE()
        {
            // Starts empty so that, if reading the data sources throws, the catch returns whatever
            // has been built so far.
            string whereString = "";

            try
            {
                UserDataSources oDS = _form.DataSources.UserDataSources;

                // The constant true condition lets every filter below be appended uniformly with a
                // leading AND, whether or not earlier filters applied.
                whereString = "WHERE 1=1 ";

                // "All" for supply type is not a no-op like the other filters: it still excludes
                // rows of type 'PHTM'.
                if (oDS.Item("U_sSupType").ValueEx == "All")
                {
                    whereString += "AND PEGO.U_SupType <> 'PHTM' ";
                }
                else
                {
                    // Example: supply type "PO" with every other filter at "All" and a blank
                    // order-by date gives "WHERE 1=1 AND PEGO.U_SupType = 'PO' ".
                    whereString += "AND PEGO.U_SupType = '" + EscapeSql(oDS.Item("U_sSupType").ValueEx) + "' ";
                }
                if (oDS.Item("U_sItemGrp").ValueEx != "All")
                {
                    whereString += "AND OITM.ItmsGrpCod = '" + EscapeSql(oDS.Item("U_sItemGrp").ValueEx) + "' ";
                }
                if (oDS.Item("U_sWhse").ValueEx != "All")
                {
                    whereString += "AND PEGO.U_SupWhs = '" + EscapeSql(oDS.Item("U_sWhse").ValueEx) + "' ";
                }
                // A blank date means no limit; otherwise rows are kept whose order-by date is on
                // or before the entered value, compared in whatever text form the data source
                // holds.
                if (oDS.Item("U_sOrdByDt").ValueEx != "")
                {
                    whereString += "AND PEGO.U_OrderByDate <= '" + EscapeSql(oDS.Item("U_sOrdByDt").ValueEx) + "' ";
                }
                if (oDS.Item("U_sPlanner").ValueEx != "All")
                {
                    whereString += "AND OITM.U_CALRALORPlanner = '" + EscapeSql(oDS.Item("U_sPlanner").ValueEx) + "' ";
                }

                // Drops the local reference to the data source collection before returning.
                oDS = null;

                return whereString;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return whereString;
            }
        }

        /// <summary>
        /// Returns the start of the SELECT, not an ORDER BY clause: a row_number column whose
        /// ordering follows the chosen sort. The trailing comma means a column list must follow it.
        /// </summary>
        private string BuildMatrixORDERBY()
        {
            string orderByString;

            try
            {
                string sortBy = _form.DataSources.UserDataSources.Item("U_sSortBy").ValueEx;

                switch (sortBy)
                {
                    case "Vendor":
                        // Vendor ordering groups rows by vendor, then supply type and item, before
                        // the dates.
                        orderByString = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                        break;
                    case "Item":
                        orderByString = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;
                    case "ItemDesc":
                        orderByString = "SELECT cast(row_number() OVER(ORDER BY OITM.ItemName, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;
                    case "OrderBy":
                        orderByString = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_OrderByDate, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;

                    // Any unrecognised sort value falls back to the same vendor ordering as
                    // "Vendor".
                    default:
                        orderByString = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                        break;
                }

                return orderByString;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                // On error the vendor ordering is returned as well, so the caller always gets a
                // usable prefix.
                orderByString = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                return orderByString;
            }
        }

        /// <summary>
        /// Acts only on before-action right-click events of this form; events from other forms and
        /// after-action events fall through untouched, and BubbleEvent is never changed.
        /// </summary>
        public void RightClickEvent(ref ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == eventInfo.FormUID)
                {

                    if (eventInfo.BeforeAction)
                    {
                        // Row 0 is the header, so the menu entries are offered only for a real
                        // data row of the matrix.
                        if (eventInfo.ItemUID == "mtxOrdRec" && eventInfo.Row > 0)
                        {
                            ((Matrix)_form.Items.Item("mtxOrdRec").Specific).SelectRow(eventInfo.Row, true, false);
                            // Stores the clicked row so a later menu selection can know which line
                            // it applies to.
                            _rowSelected = eventInfo.Row;

                            // Each entry's UniqueID is prefixed with the form's UniqueID so
                            // several open instances of the form keep separate entries. The Exists
                            // check stops a second right-click from adding a duplicate.
                            if (!_form.Menu.Exists(_form.UniqueID + "Quantity On Hand"))
                            {
                                // The shared _rtClickMenu parameter object is overwritten for each
                                // entry before AddEx, so its fields must all be set again each
                                // time.
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "Quantity On Hand";
                                _rtClickMenu.String = "Quantity On Hand";
                                _rtClickMenu.Position = 1;
                                _form.Menu.AddEx(_rtClickMenu);
                            }

                            if (!_form.Menu.Exists(_form.UniqueID + "BP Special Prices"))
                            {
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "BP Special Prices";
                                _rtClickMenu.String = "BP Special Prices";
                                _rtClickMenu.Position = 2;
                                _form.Menu.AddEx(_rtClickMenu);
                            }

                            if (!_form.Menu.Exists(_form.UniqueID + "Open Purchase Orders"))
                            {
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "Open Purchase Orders";
                                _rtClickMenu.String = "Open Purchase Orders";
                                _rtClickMenu.Position = 3;
                                _form.Menu.AddEx(_rtClickMenu);
                            }

                            if (!_form.Menu.Exists(_form.UniqueID + "Open Production Orders"))
                            {
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "Open Production Orders";
                                _rtClickMenu.String = "Open Production Orders";
                                _rtClickMenu.Position = 4;
                                _form.Menu.AddEx(_rtClickMenu);
                            }

                            if (!_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Pegging"))
                            {
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "B1 Planning: Item Pegging";
                                _rtClickMenu.String = @"B1 Planning: Item Pegging";
                                _rtClickMenu.Position = 6;
                                _form.Menu.AddEx(_rtClickMenu);
                            }
                            if (!_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Projected Availability"))
                            {
                                _rtClickMenu.Type = BoMenuType.mt_STRING;
                                _rtClickMenu.UniqueID = _form.UniqueID + "B1 Planning: Item Projected Availability";
                                _rtClickMenu.String = @"B1 Planning: Item Projected Availability";
                                _rtClickMenu.Position = 6;
                                _form.Menu.AddEx(_rtClickMenu);
                            }
                        }
                        else
                        {
                            // A right-click anywhere else on the form removes any entries still
                            // present, so they appear only over matrix rows.
                            if (_form.Menu.Exists(_form.UniqueID + "Quantity On Hand"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "Quantity On Hand");
                            }
                            if (_form.Menu.Exists(_form.UniqueID + "BP Special Prices"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "BP Special Prices");
                            }
                            if (_form.Menu.Exists(_form.UniqueID + "Open Purchase Orders"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "Open Purchase Orders");
                            }
                            if (_form.Menu.Exists(_form.UniqueID + "Open Production Orders"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "Open Production Orders");
                            }
                            if (_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Pegging"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "B1 Planning: Item Pegging");
                            }
                            if (_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Projected Availability"))
                            {
                                _form.Menu.RemoveEx(_form.UniqueID + "B1 Planning: Item Projected Availability");
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }

        }

        /// <summary>
        /// Shows or hides the quantity detail columns together, freezing the form so the matrix
        /// redraws once rather than after each column change.
        /// </summary>
        private void ShowHideColumns(bool @checked)
        {
            try
            {
                _form.Freeze(true);
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clEOQ").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clOnHand").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clOnOrder").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clMinLvl").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clMaxLvl").Visible = @checked;
                // The average usage column is shown only when a positive number of months to
                // average is set; otherwise it stays hidden even when the others are shown.
                if(_NumMthsAvg > 0)
                {
                    ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clAvgUse").Visible = @checked;
                }
                else
                {
                    ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clAvgUse").Visible = false;
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Unfreezing in finally keeps the form responsive even when a column lookup
                // throws.
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Only drops the reference to the form; it does not close or release the form itself.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Each call flips the shared _allSelected flag and applies the new state to every visible
        /// row, so calls alternate between selecting all and clearing all.
        /// </summary>
        private void SelectItems()
        {
            Matrix oMatrix = null;
            try
            {
                _form.Freeze(true);

                _allSelected = !_allSelected;
                oMatrix = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // Matrix rows are 1-based, so the loop runs from 1 through VisualRowCount
                // inclusive.
                for (int row = 1; row <= oMatrix.VisualRowCount; row++)
                {
                    // GetLineData copies the row into the bound data sources; the flag is changed
                    // there and SetLineData writes the row back, which is why the three steps must
                    // stay in this order.
                    oMatrix.GetLineData(row);
                    if (_allSelected)
                    {
                        _form.DataSources.UserDataSources.Item("U_Select").ValueEx = "Y";
                    }
                    else
                    {
                        _form.DataSources.UserDataSources.Item("U_Select").ValueEx = "N";
                    }
                   
                    oMatrix.SetLineData(row);
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
                object matrixObject = oMatrix;
                // The matrix COM wrapper is released in finally so it is freed on both success and
                // error.
                _calralorCommon.ReleaseComObject(ref matrixObject, false);
            }
        }

        /// <summary>
        /// Returns the number of purchase orders added successfully, or 0 if anything throws; rows
        /// supplies the pegging Codes and, optionally, per-row discounts.
        /// </summary>
        private int CreatePurchaseOrders(ref List<ProcessRows> rows)
        {
            int CreatePOResult = 0;
            int ret = 0;
            // Holds the return code of oPO.Add (0 on success), not a document entry; ret receives
            // the new DocEntry from CheckPOAdd.
            int docEntry = 0;

            ArrayList Codes = new ArrayList();
            Documents oPO = null;
            Recordset oRS = null;
            object comObject;
            string tempString;
            string SQL;

            string curCardCode = "";

            tempString = "";

            try
            {
                // Builds a quoted, comma-separated list of Codes, e.g. codes A and B give 'A','B'.
                // With an empty list the IN clause is empty, the query fails and the catch returns
                // 0.
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    if (tempString != "")
                        tempString = tempString + ",";
                    tempString = tempString + "'" + EscapeSql(rows[i].Code) + "'";
                }

                oRS = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // Rows without a vendor are left out, and sorting by vendor first makes all lines
                // of one vendor arrive consecutively, which the grouping loop below depends on.
                SQL = "SELECT U_SupWhs, U_ItemCode, U_DueDate, U_QtyReq, U_CardCode, Code, " +
                                        "       isnull((SELECT TOP 1 OSCN.Substitute " +
                                        "        FROM OSCN (nolock) " +
                                        "        WHERE OSCN.ItemCode = PEGO.U_ItemCode " +
                                        "        AND OSCN.CardCode = PEGO.U_CardCode " +
                                        "        ORDER BY OSCN.Substitute), 0) 'Substitute' " +
                        "FROM [@LBSIPEGO] PEGO (nolock) " +
                        "WHERE Code IN(" + tempString + ")   AND U_CardCode IS NOT NULL AND U_CardCode <> '' " +
                        "ORDER BY U_CardCode, U_ItemCode, U_DueDate ";

                oRS.DoQuery(SQL);

                while (!oRS.EoF)
                {
                    // A change of vendor closes the current order. For vendors V1, V1, V2 the
                    // first row opens V1's order, the second adds a line, the third adds V1's
                    // order and opens one for V2, and V2's order is added after the loop.
                    if (curCardCode != oRS.Fields.Item("U_CardCode").Value.ToString())
                    {
                        // The empty vendor marks that no order is open yet, so nothing is added on
                        // the first row.
                        if (curCardCode != "")
                        {
                            docEntry = oPO.Add();
                            CreatePOResult += CheckPOAdd(docEntry, Codes, ref ret);
                            comObject = oPO;
                            _calralorCommon.ReleaseComObject(ref comObject, false);
                            UpdatePoTempCompItems(ret);
                            // Codes is cleared after each order so CheckPOAdd only stamps the
                            // pegging rows that went into that order.
                            Codes.Clear();
                        }

                        oPO = (Documents)_sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseOrders);
                        oPO.DocObjectCode = BoObjectTypes.oPurchaseOrders;
                        curCardCode = oRS.Fields.Item("U_CardCode").Value.ToString();
                        oPO.CardCode = curCardCode;
                    }

                    oPO.Lines.ItemCode = oRS.Fields.Item("U_ItemCode").Value.ToString();
                    // Due date and quantity are parsed from the field's string form, so they
                    // depend on the current culture's date and number formats.
                    oPO.Lines.ShipDate = DateTime.Parse(oRS.Fields.Item("U_DueDate").Value.ToString());
                    oPO.Lines.Quantity = double.Parse(oRS.Fields.Item("U_QtyReq").Value.ToString());
                    oPO.Lines.WarehouseCode = oRS.Fields.Item("U_SupWhs").Value.ToString();

                    // Discounts are applied only when the setting is on. The matching row is found
                    // by Code, and a zero or negative discount leaves the line's default
                    // untouched.
                    if (_poCalcDiscounts)
                    {
                        for (int j = 0; j <= rows.Count - 1; j++)
                        {
                            if (rows[j].Code == oRS.Fields.Item("Code").Value.ToString())
                            {
                                if (rows[j].Discount > 0)
                                    oPO.Lines.DiscountPercent = rows[j].Discount;
                                break;
                            }
                        }
                    }


                    // Lines.Add is called after filling each line, so the next row is written to a
                    // fresh line.
                    oPO.Lines.Add();

                    // Codes keeps the pegging Codes in line order, so their positions line up with
                    // the 0-based line numbers written back later.
                    Codes.Add(oRS.Fields.Item("Code").Value);

                    oRS.MoveNext();
                }

                // Adds the last vendor's order, which the loop leaves open; when no rows matched,
                // no order exists and nothing is added.
                if (curCardCode != "")
                {
                    docEntry = oPO.Add();
                    CreatePOResult += CheckPOAdd(docEntry, Codes, ref ret);
                    comObject = oPO;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                    UpdatePoTempCompItems(ret);
                }

                return CreatePOResult;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                comObject = oPO;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = oRS;
                _calralorCommon.ReleaseComObject(ref comObject, true);
                Codes = null;
            }
        }

        /// <summary>
        /// RetVal is the return code of Documents.Add. On success the new DocEntry is put in
        /// docEntry, the order's DocNum and date are read back, and every pegging row in Codes is
        /// stamped with them; returns 1 only when the order row was found.
        /// </summary>
        private int CheckPOAdd(int RetVal, ArrayList Codes, ref int docEntry)
        {
            int success = 0;
            int errCode;
            string errMsg = "";
            Recordset rt = null;

            try
            {
                if (RetVal == 0)
                {
                    // GetNewObjectKey gives the key of the document just added, so it must be read
                    // before any other object is added through the company.
                    string newObjectKey = _sboCompany.GetNewObjectKey();
                    docEntry = int.Parse(newObjectKey);

                    rt = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                    string sSQL = "SELECT DocNum, DocDate from OPOR WITH (Nolock) where DocEntry = '" + newObjectKey + "'";

                    rt.DoQuery(sSQL);
                    if (!rt.EoF)
                    {
                        string docNum = rt.Fields.Item("DocNum").Value.ToString();
                        // The document date is written as eight digits in year, month, day order
                        // using the invariant culture, so it does not depend on regional settings.
                        string sDate = Convert.ToDateTime(rt.Fields.Item("DocDate").Value).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                        for (int i = 0; i <= Codes.Count - 1; i++)
                        {
                            // U_LineNum gets the row's position in Codes, starting at 0, matching
                            // the order in which lines were added to the purchase order.
                            sSQL = "UPDATE [@LBSIPEGO] SET U_DocNum = {0}, U_LineNum = {1},     " +
                                "U_OrderDate = '{2}', U_OrderUser = '{3}' " +
                                "WHERE Code = {4} ";
                            sSQL = string.Format(sSQL, docNum, i, sDate, _currentUserID, Codes[i].ToString());
                            rt.DoQuery(sSQL);
                        }

                        success = 1;
                    }

                    return success;
                }
                else
                {
                    // A nonzero return code means the add failed, so the company's last error is
                    // shown on the status bar and 0 is counted.
                    _sboCompany.GetLastError(out errCode, out errMsg);
                    _calralorCommon.UpdateStatus("Error Creating Purchase Order... '" + errMsg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    return 0;
                }

            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                // The recordset is released in finally whether the add succeeded, failed or threw.
                object recordsetObject = rt;
                _calralorCommon.ReleaseComObject(ref recordsetObject, true);
            }
        }

    }
}
