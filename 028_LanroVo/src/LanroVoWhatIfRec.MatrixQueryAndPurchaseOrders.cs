/*
 * Builds the SQL pieces that filter and number the order recommendation matrix, manages the
 * matrix's right-click menu, and turns the given rows into purchase orders through the DI API. The
 * filter values and sort choice come from the form's user data sources. BuildMatrixWHERE and
 * BuildMatrixORDERBY return a WHERE clause and a SELECT prefix that both refer to the PEGO and
 * OITM aliases. All methods share _form, _sboCompany and the helper _calralorCommon, and each
 * catches its own exceptions and passes them to HandleException with the class and method name, so
 * errors surface there rather than propagating. CreatePurchaseOrders groups the rows by vendor
 * into one document each and writes the new DocEntry and DocNum back into the passed ProcessRows
 * objects.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;

namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        #region Methods
            /// <summary>
            /// Builds the WHERE clause from the screen filters, always ending with a space. A
            /// filter set to "All" adds nothing, except supply type, where "All" still excludes
            /// PHTM rows. Text values have their single quotes doubled before going inside a
            /// literal. For example, supply type All, item group "100", warehouse and planner All
            /// and an empty order-by date give "WHERE 1=1 AND PEGO.U_SupType &lt;&gt; 'PHTM' AND
            /// OITM.ItmsGrpCod = '100' ".
            /// </summary>
            private string BuildMatrixWHERE()
            {
                string sqlString = "";

                try
                {
                    const string SUPTYPE_ALL = "All";
                    const string ITEMGROUP_ALL = "All";
                    const string WHSE_ALL = "All";
                    const string PLANNER_ALL = "All";

                    //Define items on screen
                    UserDataSources ds = _form.DataSources.UserDataSources;

                    // 1=1 is always true, so every filter below can start with AND whichever of
                    // them apply.
                    sqlString = "WHERE 1=1 ";

                    //Replenishment Type
                    if (((string)ds.Item("U_sSupType").ValueEx).CompareTo(SUPTYPE_ALL) == 0) //All
                    {
                        sqlString += "AND PEGO.U_SupType <> 'PHTM' ";
                    }
                    else
                    {
                        // Doubling each quote keeps a value such as O'Neil inside the literal as
                        // O''Neil.
                        sqlString = sqlString + "AND PEGO.U_SupType = '" + ((string)ds.Item("U_sSupType").ValueEx).Replace("'", "''") + "' ";
                    }

                    //Item Group
                    if (((string)ds.Item("U_sItemGrp").ValueEx).CompareTo(ITEMGROUP_ALL) != 0)
                    {
                        sqlString = sqlString + "AND OITM.ItmsGrpCod = '" + ((string)ds.Item("U_sItemGrp").ValueEx).Replace("'", "''") + "' ";
                    }

                    //Warehouse
                    if (((string)ds.Item("U_sWhse").ValueEx).CompareTo(WHSE_ALL) != 0)
                    {
                        sqlString = sqlString + "AND PEGO.U_SupWhs = '" + ((string)ds.Item("U_sWhse").ValueEx).Replace("'", "''") + "' ";
                    }

                    //Order By Date
                    if (((string)ds.Item("U_sOrdByDt").ValueEx).CompareTo("") != 0)
                    {
                        // An empty date means no upper limit; otherwise the value is sent as the
                        // data source returns it and compared with the order-by date.
                        sqlString = sqlString + "AND PEGO.U_OrderByDate <= '" + ((string)ds.Item("U_sOrdByDt").ValueEx).Replace("'", "''") + "' ";
                    }

                    //Planner
                    if (((string)ds.Item("U_sPlanner").ValueEx).CompareTo(PLANNER_ALL) != 0)
                    {
                        sqlString = sqlString + "AND OITM.U_CALRALORPlanner = '" + ((string)ds.Item("U_sPlanner").ValueEx).Replace("'", "''") + "' ";
                    }

                    ds = null;
                }
                catch (Exception excp)
                {
                    // On an exception the clause built so far is returned, which is "" if the
                    // failure came before the WHERE was started.
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }

                return sqlString;
            }

            /// <summary>
            /// Returns the start of a SELECT list rather than an ORDER BY: a RowNum column from
            /// ROW_NUMBER over the chosen order, cast to int and ending in a comma so more columns
            /// can follow. The keys are Vendor, Item, ItemDesc and OrderBy. Later columns break
            /// ties; under Item, two rows for the same item are ordered by order-by date, then due
            /// date, then supply type. Any other value uses the vendor order.
            /// </summary>
            private string BuildMatrixORDERBY()
            {
                string sqlString = "";
                const string SORTBY_VENDOR = "Vendor";
                const string SORTBY_ITEM = "Item";
                const string SORTBY_ITEMDESC = "ItemDesc";
                const string SORTBY_ORDERBYDATE = "OrderBy";

                try
                {
                    string sortBy = ((string)_form.DataSources.UserDataSources.Item("U_sSortBy").ValueEx);

                    if (sortBy.CompareTo(SORTBY_VENDOR) == 0)
                        sqlString = ("SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ");
                    else if (sortBy.CompareTo(SORTBY_ITEM) == 0)
                        sqlString = ("SELECT cast(row_number() OVER(ORDER BY PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ");
                    else if (sortBy.CompareTo(SORTBY_ITEMDESC) == 0)
                        sqlString = ("SELECT cast(row_number() OVER(ORDER BY OITM.ItemName, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ");
                    else if (sortBy.CompareTo(SORTBY_ORDERBYDATE) == 0)
                        sqlString = ("SELECT cast(row_number() OVER(ORDER BY PEGO.U_OrderByDate, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ");
                    else
                        sqlString = ("SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ");
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                    // An exception also falls back to the vendor order, so the method always
                    // returns a usable prefix.
                    sqlString = ("SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ");
                }

                return sqlString;
            }

            /// <summary>
            /// Acts only on before-action context-menu events for this form's instance. A
            /// right-click on a matrix row above 0 selects that row, stores it in _rowSelected and
            /// adds the custom entries that are missing. Any other right-click on the form removes
            /// them, so they show only over matrix rows.
            /// </summary>
            public void RightClickEvent(ref ContextMenuInfo eventInfo, ref bool BubbleEvent)
            {
                try
                {
                    if (_form != null)
                    {
                        if (String.Compare(_form.UniqueID, eventInfo.FormUID, false) == 0)
                        {
                            if (eventInfo.BeforeAction)
                            {
                                //RIGHT CLICK ON MATRIX
                                if (String.Compare(eventInfo.ItemUID, "mtxOrdRec", false) == 0 &&
                                    eventInfo.Row > 0)
                                {
                                    ((Matrix)_form.Items.Item("mtxOrdRec").Specific).SelectRow(eventInfo.Row, true, false);
                                    // Keeps the 1-based row for later use by the menu handlers.
                                    _rowSelected = eventInfo.Row;

                                    // Entry IDs are prefixed with the form's UniqueID so each form
                                    // instance has its own. The Exists check stops repeated
                                    // right-clicks from adding a duplicate ID. The one
                                    // _rtClickMenu object is reused, so every field is set again
                                    // before each AddEx.
                                    if (!_form.Menu.Exists(_form.UniqueID + "Quantity On Hand"))
                                    {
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
                                        _rtClickMenu.String = "B1 Planning: Item Pegging";
                                        _rtClickMenu.Position = 6;
                                        _form.Menu.AddEx(_rtClickMenu);
                                    }

                                    if (!_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Projected Availability"))
                                    {
                                        _rtClickMenu.Type = BoMenuType.mt_STRING;
                                        _rtClickMenu.UniqueID = _form.UniqueID + "B1 Planning: Item Projected Availability";
                                        _rtClickMenu.String = "B1 Planning: Item Projected Availability";
                                        _rtClickMenu.Position = 6;
                                        _form.Menu.AddEx(_rtClickMenu);
                                    }
                                }

                                //ELSE REMOVE ALL MENU ITEMS
                                else 
                                {
                                    // Each removal is guarded by Exists, so IDs that are not on
                                    // the menu are skipped.
                                    if (_form.Menu.Exists(_form.UniqueID + "Quantity On Hand"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "Quantity On Hand");

                                    if (_form.Menu.Exists(_form.UniqueID + "BP Special Prices"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "BP Special Prices");

                                    if (_form.Menu.Exists(_form.UniqueID + "Open Purchase Orders"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "Open Purchase Orders");

                                    if (_form.Menu.Exists(_form.UniqueID + "Open Production Orders"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "Open Production Orders");

                                    if (_form.Menu.Exists(_form.UniqueID + "Open Work Orders"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "Open Work Orders");

                                    if (_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Pegging"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "B1 Planning: Item Pegging");

                                    if (_form.Menu.Exists(_form.UniqueID + "B1 Planning: Item Projected Availability"))
                                        _form.Menu.RemoveEx(_form.UniqueID + "B1 Planning: Item Projected Availability");
                                }
                            }
                        }
                    }
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }
            }

            /// <summary>
            /// Returns true only when both named user tables exist, by counting their names in
            /// sys.tables. A count of 2 gives true; 0 or 1 gives false, and so does an exception,
            /// since isFound starts false. The count is compared as the string "2".
            /// </summary>
            private bool CheckWorkOrder()
            {
                bool isFound = false;
                SAPbobsCOM.Recordset sboRs = null;

                try
                {
                    sboRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
 
                    //NOTE: Table 'LBSIWH' is VARCHAR 20 with '@' appended at run-time -> TO ELIMINATE TRUNCATION NEED TO ADD '@' HERE
                    string sqlString = "SELECT count(*) as 'Count' " +
                                       "FROM sys.tables (nolock) " +
                                       "WHERE name IN ('@LBSIWH','@LBSIWM')";

                    sboRs.DoQuery(sqlString);

                    if (sboRs.Fields.Item("Count").Value.ToString().CompareTo("2") == 0)
                        isFound = true;
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }
                finally
                {
                    // The recordset is released in finally whether or not the query succeeded.
                    object comObj = sboRs;
                    _calralorCommon.ReleaseComObject(ref comObj, true);
                }

                return isFound;
            }

            /// <summary>
            /// Only drops the form reference; the other fields keep their values.
            /// </summary>
            private void Dispose()
            {
                try
                {
                    _form = null;
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }
            }

            /// <summary>
            /// Each call flips _allSelected and writes it to the checkbox of every visible row from
            /// 1 to VisualRowCount, so successive calls alternate between checking and clearing all
            /// rows. Freezing the form avoids a redraw per row. The finally block unfreezes it even
            /// after an error.
            /// </summary>
            private void SelectItems()
            {
                try
                {
                    _form.Freeze(true);
                    _allSelected = !_allSelected;

                    for (int i = 1; i <= ((Matrix)_form.Items.Item("mtxOrdRec").Specific).VisualRowCount; i++)
                        ((CheckBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSelect").Cells.Item(i).Specific).Checked = _allSelected;
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }
                finally
                {
                    _form.Freeze(false);
                }
            }

            /// <summary>
            /// Sorts the rows in SQL through a temp table, drops rows with an empty CardCode, then
            /// walks them in CardCode, ItemCode, DueDate order. A new purchase order is started
            /// each time CardCode changes, and the previous one is added. Returns the number of
            /// documents added, or 0 after an exception. For example, rows for vendors A, B, A and
            /// "" sort to A, A, B: A gets two lines, B one, the blank row is ignored and 2 is
            /// returned.
            /// </summary>
            private int CreatePurchaseOrders(ref List<ProcessRows> rows)
            {
                int retVal = 0;
                const int DOC_SUCCESS = 0;
                int poDoc = 0;
                int docEntry = 0;
                int errCode;
                int docNum = 0;
                int numPoCreated = 0;
                string errDesc = "";

                string strvalue = "";
                string sqlString;
                string catNum;
                object comObj;

                SAPbobsCOM.Documents sboDoc = null;
                SAPbobsCOM.Recordset sboRs = null;

                try
                {
                    //Get Open PO Doc
                    sboRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                    //Create Memory Table to Store New Orders
                    sqlString = "SELECT cast('' as nvarchar(20)) SupWhs, cast('' as nvarchar(20)) ItemCode, " +
                                "       GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq, " +
                                "       cast('' as nvarchar(15)) CardCode, cast(0.0 as numeric(19,6)) DiscountPct, " +
                                "       cast(0 as int) RowNum INTO #Tmp DELETE FROM #Tmp ";
                    // The batch above creates #Tmp with the column types given by the casts and
                    // then empties it. This loop appends one INSERT per row, with quotes doubled
                    // in text fields and DueDate written as yyyyMMdd.
                    for (int i = 0; i <= rows.Count - 1; i++)
                    {
                        ProcessRows pr = rows[i];
                        sqlString += string.Format("INSERT INTO #Tmp VALUES ('{0}','{1}','{2}',{3},'{4}',{5},{6}) ",
                                                    pr.SupWhs.Replace("'", "''"), pr.ItemCode.Replace("'", "''"), pr.DueDate.ToString("yyyyMMdd"), 
                                                    pr.OrdQty, pr.CardCode.Replace("'", "''"), pr.Discount, pr.RowNum);
                        pr = null;
                    }
                    // Reads back only rows with a vendor, in vendor order, and drops #Tmp. The
                    // whole batch goes out in one DoQuery call.
                    sqlString += "SELECT SupWhs, ItemCode, DueDate, QtyReq, CardCode, DiscountPct, RowNum FROM #Tmp " +
                                 "WHERE CardCode <> '' ORDER BY CardCode, ItemCode, DueDate " +
                                 "DROP TABLE #Tmp ";
                    sboRs.DoQuery(sqlString);

                    // strvalue holds the CardCode of the document being filled; "" means none is
                    // open yet. Because the rows are sorted by CardCode, each vendor's rows arrive
                    // together and share one document.
                    while (!sboRs.EoF)
                    {
                        //NEW CARD CODE HAS CHANGED, CREATE NEW DOC
                        if (strvalue.CompareTo(sboRs.Fields.Item("CardCode").Value.ToString()) != 0)
                        {
                            //CLOSE OUT LAST PO
                            if (strvalue.CompareTo("") != 0)
                            {
                                // Add returns 0 on success. On failure the DI error is shown on
                                // the status bar and the loop goes on with the next vendor.
                                poDoc = (int)sboDoc.Add();
                                if (poDoc != DOC_SUCCESS)
                                {
                                    _sboCompany.GetLastError(out errCode, out errDesc);
                                    _calralorCommon.UpdateStatus("Error Creating Purchase Order... '" + errDesc + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                                }
                                else
                                {
                                    numPoCreated++;
                                    // GetNewObjectKey gives the new DocEntry as text, and
                                    // GetDocNumber maps it to the DocNum. TryParse leaves 0 when
                                    // either fails, which the docNum > 0 check below relies on.
                                    int.TryParse(_sboCompany.GetNewObjectKey(), out docEntry);
                                    int.TryParse(_calralorCommon.GetDocNumber(docEntry.ToString(), BraleVex.BraleVex.DocumentTypes.PurchaseOrder), out docNum);

                                    //UPDATE ROWS FOR PROCESSING ORDERS TABLE
                                    if (docNum > 0)
                                    {
                                        // Stamps the document onto every input row for this
                                        // vendor.
                                        for (int i = 0; i <= rows.Count - 1; i++)
                                        {
                                            ProcessRows pr = rows[i];
                                            if (pr.CardCode.CompareTo(strvalue) == 0)
                                            {
                                                pr.DocEntry = docEntry;
                                                pr.DocNum = docNum;
                                            }
                                            pr = null;
                                        }
                                    }
                                }
                                comObj = sboDoc;
                                _calralorCommon.ReleaseComObject(ref comObj, false);
                                // Runs after each vendor's document with the current docEntry
                                // value.
                                UpdatePoTempCompItems(docEntry);
                            }

                            //CREATE NEW DOC
                            { 
                                // Opens a fresh document for the vendor on the current row; its
                                // lines are filled below.
                                sboDoc = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders);
                                sboDoc.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseOrders;
                                strvalue = sboRs.Fields.Item("CardCode").Value.ToString();
                                sboDoc.CardCode = strvalue;
                            }
                        }

                        //SET LINE VALUES
                        sboDoc.Lines.ItemCode = sboRs.Fields.Item("ItemCode").Value.ToString();
                        // DueDate comes back from the recordset as a value and is parsed from its
                        // string form.
                        sboDoc.Lines.ShipDate = DateTime.Parse(sboRs.Fields.Item("DueDate").Value.ToString());
                        sboDoc.Lines.Quantity = double.Parse(sboRs.Fields.Item("QtyReq").Value.ToString());
                        sboDoc.Lines.WarehouseCode = sboRs.Fields.Item("SupWhs").Value.ToString();

                        //SET DISCOUNTS (IF DISCOUNT WAS CALCULATED)
                        if (_poCalcDiscounts == true && double.Parse(sboRs.Fields.Item("DiscountPct").Value.ToString()) != 0)
                        {
                            // A discount is set only when discount calculation is on and the row's
                            // percentage is nonzero; otherwise the line's discount is left unset.
                            sboDoc.Lines.DiscountPercent = double.Parse(sboRs.Fields.Item("DiscountPct").Value.ToString());
                        }
                        
                        //GET VENDOR PART NUMBER
                        catNum = GetBpCatalogNum(sboRs.Fields.Item("CardCode").Value.ToString(), sboRs.Fields.Item("ItemCode").Value.ToString());

                        // The values above fill the current line, and Lines.Add moves to a new
                        // empty line for the next row.
                        sboDoc.Lines.Add();
                        sboRs.MoveNext();
                    }

                    //CREATE FINAL PO DOC
                    if (strvalue.CompareTo("") != 0)
                    {
                        // The last vendor's document is still open when the loop ends, so it is
                        // added here with the same handling. This is skipped when no row had a
                        // CardCode.
                        poDoc = (int)sboDoc.Add();
                        if (poDoc != DOC_SUCCESS)
                        {
                            _sboCompany.GetLastError(out errCode, out errDesc);
                            _calralorCommon.UpdateStatus("Error Creating Purchase Order... '" + errDesc + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                        else
                        {
                            numPoCreated++;
                            int.TryParse(_sboCompany.GetNewObjectKey(), out docEntry);
                            int.TryParse(_calralorCommon.GetDocNumber(docEntry.ToString(), BraleVex.BraleVex.DocumentTypes.PurchaseOrder), out docNum);

                            //UPDATE ROWS FOR PROCESSING ORDERS TABLE
                            if (docNum > 0)
                            {
                                for (int i = 0; i <= rows.Count - 1; i++)
                                {
                                    ProcessRows pr = rows[i];
                                    if (pr.CardCode.CompareTo(strvalue) == 0)
                                    {
                                        pr.DocEntry = docEntry;
                                        pr.DocNum = docNum;
                                    }
                                    pr = null;
                                }
                            }
                        }
                        comObj = sboDoc;
                        _calralorCommon.ReleaseComObject(ref comObj, false);
                        UpdatePoTempCompItems(docEntry);
                    }

                    // retVal is set only here, so an exception anywhere above leaves the return
                    // value at 0.
                    retVal = numPoCreated;
                }
                catch (Exception excp)
                {
                    _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, excp);
                }
                finally
                {
                    // Both COM objects are released here on every path.
                    comObj = sboDoc;
                    _calralorCommon.ReleaseComObject(ref comObj, false);
                    comObj = sboRs;
                    _calralorCommon.ReleaseComObject(ref comObj, true);
                }		

                return retVal;
            }        
        #endregion
    }
}
