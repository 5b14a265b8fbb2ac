/*
 * Builds and drives the what-if requirements matrix on the form. LoadMatrix reads the item,
 * warehouse, quantity, due date and shortage-only flag from the form's user data sources, runs one
 * SQL batch into the OrdRec data table, binds each matrix column to a result column and loads the
 * rows. The link handler then works on those rows: item links are redirected to the plain code in
 * clItemCd across the before and after phases of one event, which share _itemCode, and
 * document-number links open a purchase or production order through hidden header link fields.
 * Combo changes keep the form in OK mode, and every handler reports failures through
 * _calralorCommon.HandleException instead of throwing.
 */
using System;
using System.Data;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;

using SAPbouiCOM;

namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        #region ItemEvent

        #region LinkPressed
        /// <summary>
        /// Item cells hold indented display text, not a bare item code. Before the standard link
        /// action runs, the cell is swapped for the plain code from clItemCd so the link opens that
        /// item. The display text is kept in _itemCode and written back after the action.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            // Both phases freeze the form, and the single finally below unfreezes it, so no path
            // leaves the form frozen, including the early return.
            try
            {
                // One user click raises this handler twice, once with BeforeAction true and once
                // with it false. The after phase for clItem relies on _itemCode having been set by
                // the before phase of the same click.
                if (pVal.BeforeAction == true) //handle here prior to standard SAP behavior
                {
                    // A before-action click on any column other than clItem only freezes and
                    // unfreezes the form and lets the standard action run unchanged.
                    _form.Freeze(true);
                    
                    if (pVal.ColUID == "clItem")
                    {
                        // The display text has to be read before the cell is overwritten, or it
                        // could not be restored in the after phase.
                        _itemCode = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value;
                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = 
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clItemCd").Cells.Item(pVal.Row).Specific).Value.ToString();
                        // Returning here still runs the finally block, so the form is unfrozen.
                        return;
                    }
                }
                else //handle here after standard SAP behavior
                {
                    // After the standard action the clItem cell still holds the plain code, so it
                    // is restored from _itemCode further below.
                    _form.Freeze(true);
                    
                    // Only PO and PRD rows open a document; WO, POREQ and PHTM rows do nothing
                    // here.
                    if (pVal.ColUID == "clDocNum")
                    {
                        // The supply type is always read from mtxOrdRec, whatever pVal.ItemUID is.
                        // It is one of PHTM, PRD, WO, POREQ or PO, as the query in LoadMatrix
                        // derives it.
                        string supType = ((SAPbouiCOM.ComboBox)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSupType").Cells.Item(pVal.Row).Specific).Selected.Value;
                        
                        // The header link field is shown just for the click, pointed at the row's
                        // DocEntry (clDocId, not the DocNum shown), then hidden again.
                        if (supType == "PO")
                        {
                            // The text field and its link item are made visible only for the
                            // length of this branch.
                            _form.Items.Item("txtPO").Visible = true;
                            _form.Items.Item("lnkPO").Visible = true;
                            // ValueEx sets the bound user data source, so the link item now points
                            // at the row's DocEntry.
                            _form.DataSources.UserDataSources.Item("U_PO").ValueEx = 
                                ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            // The regular click on the link item triggers its link while the field
                            // holds this row's key.
                            _form.Items.Item("lnkPO").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
                            // The fields are hidden again straight after the click, so they never
                            // stay on screen between clicks.
                            _form.Items.Item("txtPO").Visible = false;
                            _form.Items.Item("lnkPO").Visible = false;
                        }
                        else if (supType == "PRD")
                        {
                            // The same show, set, click and hide sequence as the PO branch, using
                            // the production-order fields and the U_PrdOrd data source.
                            _form.Items.Item("txtPrdOrd").Visible = true;
                            _form.Items.Item("lnkPrdOrd").Visible = true;
                            // The key again comes from clDocId, the hidden DocEntry column, not
                            // from the DocNum the user clicked.
                            _form.DataSources.UserDataSources.Item("U_PrdOrd").ValueEx = 
                                ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            // The regular click opens the production order whose key was just
                            // written.
                            _form.Items.Item("lnkPrdOrd").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
                            // Hidden again, as in the PO branch.
                            _form.Items.Item("txtPrdOrd").Visible = false;
                            // After this the form shows the same fields as before the click.
                            _form.Items.Item("lnkPrdOrd").Visible = false;
                        }
                    }
                    else if (pVal.ColUID == "clItem")
                    {
                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = _itemCode;
                    }
                }
            }
            catch (System.Exception e)
            {
                // The context passed is the runtime class name and this method's name, for example
                // LanroVoWhatIfRec.HandleMatrixLinkPressedEvent.
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), e);
            }
            finally
            {
                // This pairs with the Freeze(true) in either phase and also runs after the early
                // return.
                _form.Freeze(false);
            }
        }
        #endregion

        #region ComboSelect
        /// <summary>
        /// Keeps the form in OK mode after a combo change, then stops the standard handling.
        /// </summary>
        private void HandleComboSelectEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            // A failure here leaves BubbleEvent as the caller passed it, so the standard handling
            // then still runs.
            try
            {
                // The mode is assigned only when it differs, so an already OK form is left
                // untouched.
                if (_form.Mode != SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // BubbleEvent is a ref parameter; setting it false reports back to the event
                // dispatcher that the standard handling must be skipped.
                BubbleEvent = false; //stop standard SAP behavior
            }
            catch (System.Exception e)
            {
                // The same error reporting as the other handlers; no freeze is taken here, so
                // there is nothing to release.
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), e);
            }
        }
        #endregion
        #endregion

        #region Private Method
        /// <summary>
        /// Rebuilds the BOM tree matrix from the header fields. Clear runs before validation, so a
        /// missing item or quantity leaves the matrix empty.
        /// </summary>
        private void LoadMatrix()
        {
            // qty keeps 0 when TryParse fails, which is what makes the quantity check reject bad
            // input.
            double qty = 0.0;
            // mtxOrdRec starts as null so that the finally block can hand it to ReleaseComObject
            // on every path.
            SAPbouiCOM.Matrix mtxOrdRec = null;
            // whse must stay empty when no warehouse is chosen, because the query switches on
            // @WhsCode = ''.
            string dueDate = "", sql = "", itemCd = "", whse = "";
            
            try
            {
                // The freeze covers the clear, the query, the binding and the load; it is undone
                // in finally.
                _form.Freeze(true);

                // The matrix is fetched before any check, so even a rejected input leaves it
                // cleared.
                mtxOrdRec = (SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // After this the previous result is gone, whatever the validation below decides.
                mtxOrdRec.Clear();

                // Quotes are doubled because each value is concatenated into an SQL string
                // literal.
                itemCd = _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx.Replace("'", "''");
                
                // With no warehouse selected, whse stays empty and the query uses each BOM line's
                // own warehouse for the OITW join and MinLvl/MaxLvl.
                if (((SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific).Selected.Value != "")
                    whse = _form.DataSources.UserDataSources.Item("U_Whse").ValueEx.Replace("'", "''");

                // An unparseable or empty quantity leaves qty at 0, which the check below rejects.
                double.TryParse(_form.DataSources.UserDataSources.Item("U_Qty").ValueEx, out qty);

                // The check runs on the escaped code, but an empty code stays empty after
                // escaping, so the test is the same.
                if (itemCd == "")
                {
                    // The message goes to the status bar as an error and nothing is queried.
                    _calralorCommon.UpdateStatus("Enter an Item", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    // Focus moves to the item field so the user can enter the missing value.
                    _form.ActiveItem = "txtItemCd";
                    // Returning still runs finally, which unfreezes the form and releases the
                    // matrix.
                    return;
                }

                // Zero and negative quantities are both rejected; for example -5 parses but fails
                // here.
                if (qty <= 0)
                {
                    // As with the item check, nothing is queried and the matrix stays empty.
                    _calralorCommon.UpdateStatus("Enter a quantity > 0", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    // Focus moves to the quantity field.
                    _form.ActiveItem = "txtQty";
                    // finally still runs on this return.
                    return;
                }
                
                // An empty due date becomes NULL in the DueDate column rather than a date.
                dueDate = _form.DataSources.UserDataSources.Item("U_DueDate").ValueEx.Replace("'", "''");

                // The recursive CTE walks the bill of materials. Level-1 quantities are per one
                // unit of the parent (line quantity / header quantity), and deeper levels multiply
                // by the parent's per-unit quantity. Sort records the ChildNum path (e.g.
                // "1-3-2"), so ORDER BY Sort yields tree order and the dash count sets the indent
                // (two dashes give two "-    " prefixes). Shortage (and OrdQty, same formula) is
                // QtyReq minus (OnHand + OnOrder - Committed), floored at 0: 10 + 5 - 3 = 12
                // available against 20 required gives 8. With PlanByWhs 'N' stock is summed over
                // warehouses listed in @LBSIPEGW; with 'Y' only the BOM line's warehouse counts.
                // Under ShortOnly, a root without shortage empties the result, and every
                // zero-shortage row is removed together with every row whose Sort starts with its
                // Sort followed by a dash. RowNum is rebuilt afterwards so numbering stays consecutive.
                sql = @"DECLARE @ItemCode nvarchar(20) DECLARE @WhsCode nvarchar(8) DECLARE @Qty numeric(19,6) DECLARE @DueDate nvarchar(20) DECLARE @PlanByWhs nvarchar(1) DECLARE @Sort nvarchar(max) DECLARE @Shortage numeric(19,6) DECLARE @ShortOnly nvarchar(1) 
                                SET @ItemCode = '" + itemCd + @"' SET @WhsCode = '" + whse + @"' SET @Qty = " + 
                                qty.ToString(System.Globalization.CultureInfo.InvariantCulture) + @" SET @DueDate = '" + dueDate + @"' SET @PlanByWhs = '" + _planByWhs + "'" + 
                    " SET @ShortOnly = '" + _form.DataSources.UserDataSources.Item("U_Short").ValueEx.Replace("'", "''") + @"' 
                    BEGIN 
                    WITH Items(Father, Code, Quantity, BomLevel, Sort, ChildNum, Warehouse, TotLeadTime) 
	                    AS ( 
		                    SELECT ITT1.father, ITT1.code, cast((ITT1.quantity / OITT.Qauntity) as decimal(19,6)), 1 'BomLevel', ('1-' + cast(ITT1.ChildNum as nvarchar(4000))) as Sort,
                                ITT1.ChildNum, ITT1.Warehouse, (isnull(OITM.LeadTime, 0) + isnull(OITM1.LeadTime, 0)) 'TotLeadTime'
		                    FROM ITT1(nolock) 
                                INNER JOIN OITT (nolock) ON OITT.Code = ITT1.Father 
                                INNER JOIN OITM (nolock) ON OITM.ItemCode = ITT1.Father 
                                INNER JOIN OITM OITM1 (nolock) ON OITM1.ItemCode = ITT1.Code 
		                    WHERE ITT1.father = @ItemCode 
		                    AND OITT.Code = ITT1.Father
		                    UNION ALL 
		                    SELECT ITT1.father, ITT1.code, cast((ITT1.quantity / OITT.Qauntity * Items.quantity) as decimal(19,6)), BomLevel + 1, 
                                (Sort + '-' + cast(ITT1.ChildNum as nvarchar(100))) as Sort, ITT1.ChildNum, ITT1.Warehouse, 
                                Items.TotLeadTime + isnull(OITM.LeadTime,0)
		                    FROM ITT1 (nolock) 
                                INNER JOIN Items ON ITT1.father = Items.code 
                                INNER JOIN OITT (nolock) ON OITT.Code = ITT1.Father 
                                INNER JOIN OITM (nolock) ON OITM.ItemCode = ITT1.Code 
	                      ) 
                          SELECT cast(row_number() OVER(ORDER BY A.Sort) as int) AS RowNum, 
                                cast(' ' as nvarchar(1)) 'Select', 
		                           (case OITM.Phantom when 'Y' then 'PHTM' else 
			                        (case OITM.PrcrmntMtd when 'M' then 
				                        (case OITM.U_LBSIPOrdType when 'WO' then 'WO' else 'PRD' end) 
			                         else 
				                        (case OITM.U_LBSIPOrdType when 'POREQ' then 'POREQ' else 'PO' end) 
			                         end) 
			                        end) 'SupType', 
		                           cast(A.Item as nvarchar(500)) 'Item', 
		                           cast(A.ItemCode as nvarchar(20)) 'ItemCode', cast(OITM.ItemName as nvarchar(100)) 'ItemName', 
		                           cast(OITW.WhsCode as nvarchar(8)) 'WhsCode', cast(OITM.BuyUnitMsr as nvarchar(20)) 'UOM', 
		                           cast(isnull(OITM.LeadTime,0) as int) 'LeadTime', cast(isnull(A.TotLeadTime,0) as int) 'TotLeadTime', 
		                           cast((case @DueDate when '' then null else @DueDate end) as datetime) as 'DueDate', 
		                           (A.Quantity * @Qty) 'QtyReq',
                                  isnull((SELECT (case when (SUM(OITW1.OnHand + OITW1.OnOrder - OITW1.IsCommited) - (A.Quantity * @Qty)) >= 0 then 0 
	                                else ((SUM(OITW1.OnHand + OITW1.OnOrder - OITW1.IsCommited) - (A.Quantity * @Qty)) * -1) end) 
                                   FROM OITW OITW1 (nolock)
                                   LEFT JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW1.WhsCode
                                   WHERE OITW1.ItemCode = OITM.ItemCode
                                   AND ((@PlanByWhs = 'N' AND PEGW.U_WhsCode is not null) OR
                                        (@PlanByWhs = 'Y' AND OITW1.WhsCode = A.Warehouse))
                                  ),0.00) 'OrdQty',
                                  isnull((SELECT (case when (SUM(OITW1.OnHand + OITW1.OnOrder - OITW1.IsCommited) - (A.Quantity * @Qty)) >= 0 then 0 
	                                else ((SUM(OITW1.OnHand + OITW1.OnOrder - OITW1.IsCommited) - (A.Quantity * @Qty)) * -1) end) 
                                   FROM OITW OITW1 (nolock)
                                   LEFT JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW1.WhsCode
                                   WHERE OITW1.ItemCode = OITM.ItemCode
                                   AND ((@PlanByWhs = 'N' AND PEGW.U_WhsCode is not null) OR
                                        (@PlanByWhs = 'Y' AND OITW1.WhsCode = A.Warehouse))
                                  ),0.00) 'Shortage',
                                  isnull((SELECT SUM(OITW1.OnHand) 
                                   FROM OITW OITW1 (nolock)
                                   LEFT JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW1.WhsCode
                                   WHERE OITW1.ItemCode = OITM.ItemCode
                                   AND ((@PlanByWhs = 'N' AND PEGW.U_WhsCode is not null) OR
                                        (@PlanByWhs = 'Y' AND OITW1.WhsCode = A.Warehouse))
                                  ),0.00) 'OnHand',
                                  isnull((SELECT SUM(OITW1.IsCommited) 
                                   FROM OITW OITW1 (nolock)
                                   LEFT JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW1.WhsCode
                                   WHERE OITW1.ItemCode = OITM.ItemCode
                                   AND ((@PlanByWhs = 'N' AND PEGW.U_WhsCode is not null) OR
                                        (@PlanByWhs = 'Y' AND OITW1.WhsCode = A.Warehouse))
                                  ),0.00) 'Committed',
                                  isnull((SELECT SUM(OITW1.OnOrder) 
                                   FROM OITW OITW1 (nolock)
                                   LEFT JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW1.WhsCode
                                   WHERE OITW1.ItemCode = OITM.ItemCode
                                   AND ((@PlanByWhs = 'N' AND PEGW.U_WhsCode is not null) OR
                                        (@PlanByWhs = 'Y' AND OITW1.WhsCode = A.Warehouse))
                                  ),0.00) 'OnOrder', 
		                           cast(isnull(OITM.MinOrdrQty,0.0) as numeric(19,6)) 'MinOrdrQty', 
		                           cast(isnull(OITM.OrdrMulti,0.0) as numeric(19,6)) 'OrdrMulti',
                                   cast(isnull(OITM.U_LBSIEOQ,0.0) as numeric(19,6)) 'EOQ', 
		                           cast(isnull(OITW.MinStock,0.0) as numeric(19,6)) 'MinLvl',
                                   cast(isnull(MaxStock,0.0) as numeric(19,6)) 'MaxLvl',
                                    OITM.PrcrmntMtd 'Source', cast(OITM.InvntItem as nvarchar(1)) 'InvntItem', 
                                    cast('' as nvarchar(11)) 'DocNum', cast('' as nvarchar(11)) 'DocEntry', 
		                           cast(isnull(OITM.CardCode,'') as nvarchar(15)) 'CardCode', cast(isnull(OCRD.CardName,'') as nvarchar(100)) 'CardName', 
		                           cast(A.Sort as nvarchar(200)) 'Sort' 
	                          INTO #Temp 
	                          FROM ( 
			                        SELECT @ItemCode as 'Item', @ItemCode as 'ItemCode', cast(1 as numeric(19,6)) as 'Quantity',
                                        '0' as 'Sort', OITT.ToWH as 'Warehouse', OITM.LeadTime 'TotLeadTime'
			                        FROM OITT (nolock) 
                                        INNER JOIN OITM (nolock) ON OITM.ItemCode = @ItemCode 
			                        WHERE OITT.Code = @ItemCode 
		                        UNION ALL 
			                        SELECT REPLICATE('-    ',len(Items.Sort) - len(REPLACE(Items.Sort,'-',''))) + Items.Code as 'Item',
                                        Items.Code as 'ItemCode', Items.Quantity as 'Quantity', Items.Sort as 'Sort', Items.Warehouse,
                                        Items.TotLeadTime 'TotLeadTime'
			                        FROM Items 
	                          ) A 
	                          INNER JOIN OITM (nolock) ON OITM.ItemCode = A.ItemCode 
	                          LEFT JOIN OCRD (nolock) ON OCRD.CardCode = OITM.CardCode 
	                          LEFT JOIN OITW (nolock) ON OITW.ItemCode = A.ItemCode AND OITW.WhsCode = (case @WhsCode when '' then A.Warehouse else @WhsCode end) 
	                          ORDER BY A.Sort 

                              ALTER TABLE #Temp ADD DelRow nvarchar(1) 
	                      IF @ShortOnly = 'Y' 
	                      BEGIN 
                              IF (SELECT Shortage FROM #Temp WHERE Sort = '0') = 0
                                  DELETE FROM #Temp 
		                      UPDATE #Temp 
		                      SET DelRow = 'N' 
		                      DECLARE cursor1 CURSOR FAST_FORWARD FOR 
			                      SELECT Sort, Shortage 
			                      FROM #Temp
                                  WHERE Shortage = 0
                              OPEN cursor1 

		                      FETCH NEXT FROM cursor1 INTO @Sort, @Shortage 
		                      WHILE @@FETCH_STATUS = 0 
		                      BEGIN 
			                      IF @Shortage = 0 
				                      UPDATE #Temp 
				                      SET DelRow = 'Y' 
				                      WHERE Sort = @Sort OR Sort LIKE @Sort + '-%' 
			                      FETCH NEXT FROM cursor1 INTO @Sort, @Shortage 
                              END 
                              CLOSE cursor1 
                              DEALLOCATE cursor1 
                              DELETE FROM #Temp WHERE DelRow = 'Y' 
                          END 
                          ALTER TABLE #Temp DROP COLUMN RowNum, DelRow 
	                      SELECT CAST(ROW_NUMBER() over (ORDER BY SORT) as int) 'RowNum', * FROM #Temp 
	                      DROP TABLE #Temp END ";

                // The DataTable columns come from the query, so the matrix columns are bound after
                // each execution.
                _form.DataSources.DataTables.Item("OrdRec").ExecuteQuery(sql);
                // The matrix is fetched again after the query, and this reference is the one
                // released in finally.
                mtxOrdRec = (SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // The column names passed to Bind below must match the aliases of the final SELECT
                // in the query.
                SAPbouiCOM.Columns cols = mtxOrdRec.Columns;

                // RowNum here is the renumbered column from the last SELECT, so it runs 1..n even
                // after shortage-only deletions.
                cols.Item("clHash").DataBind.Bind("OrdRec", "RowNum");
                // Select comes from the query as a one-character space, so each row starts
                // unselected.
                cols.Item("clSelect").DataBind.Bind("OrdRec", "Select");
                // SupType is PHTM for phantom items. Otherwise an item with PrcrmntMtd 'M' is WO
                // when U_LBSIPOrdType is 'WO', else PRD; any other item is POREQ when that field
                // is 'POREQ', else PO. For example, PrcrmntMtd 'M' with an empty order type gives
                // PRD.
                cols.Item("clSupType").DataBind.Bind("OrdRec", "SupType");
                // The root row has Sort '0' and no dash, so its Item is the bare code without
                // indent.
                cols.Item("clItem").DataBind.Bind("OrdRec", "Item");
                // This hidden plain code is what the link handler swaps into clItem.
                cols.Item("clItemCd").DataBind.Bind("OrdRec", "ItemCode");
                cols.Item("clItemD").DataBind.Bind("OrdRec", "ItemName");
                // WhsCode comes from a left join on OITW, so it is empty when the item has no row
                // for the chosen or BOM warehouse.
                cols.Item("clWhse").DataBind.Bind("OrdRec", "WhsCode");
                cols.Item("clUom").DataBind.Bind("OrdRec", "UOM");
                // LeadTime is the item's own lead time, 0 when it is null.
                cols.Item("clLeadT").DataBind.Bind("OrdRec", "LeadTime");
                // TotLeadTime adds lead times down the tree: a level-1 row is the parent's plus
                // the child's, and each deeper row adds its own. A parent of 2 with a child of 3
                // gives 5, and a grandchild of 4 gives 9. The root shows its own lead time.
                cols.Item("clTotLeadT").DataBind.Bind("OrdRec", "TotLeadTime");
                // Every row carries the same header due date.
                cols.Item("clDueDate").DataBind.Bind("OrdRec", "DueDate");
                // QtyReq is the per-unit quantity times the header quantity. A BOM of header
                // quantity 2 with a line of 6 gives 3 per unit; a header quantity of 4 then gives
                // 12.
                cols.Item("clQty").DataBind.Bind("OrdRec", "QtyReq");
                // When no warehouse row qualifies, the subquery yields NULL and isnull turns it
                // into 0.
                cols.Item("clOrdQty").DataBind.Bind("OrdRec", "OrdQty");
                cols.Item("clShort").DataBind.Bind("OrdRec", "Shortage");
                // OnHand, Committed and OnOrder use the same warehouse filter as Shortage, so
                // these three columns of a row give the availability that Shortage was computed
                // from.
                cols.Item("clOnHand").DataBind.Bind("OrdRec", "OnHand");
                cols.Item("clCommit").DataBind.Bind("OrdRec", "Committed");
                cols.Item("clOnOrder").DataBind.Bind("OrdRec", "OnOrder");
                // MinOrdrQty, OrdrMulti and EOQ come from the item master, with 0 when they are
                // null.
                cols.Item("clOrdMin").DataBind.Bind("OrdRec", "MinOrdrQty");
                cols.Item("clOrdMult").DataBind.Bind("OrdRec", "OrdrMulti");
                cols.Item("clEOQ").DataBind.Bind("OrdRec", "EOQ");
                // MinLvl and MaxLvl come from the joined OITW row, so they follow the chosen or
                // BOM-line warehouse.
                cols.Item("clMinLvl").DataBind.Bind("OrdRec", "MinLvl");
                cols.Item("clMaxLvl").DataBind.Bind("OrdRec", "MaxLvl");
                // Source is the raw procurement method behind the SupType choice.
                cols.Item("clSource").DataBind.Bind("OrdRec", "Source");
                cols.Item("clInvntItm").DataBind.Bind("OrdRec", "InvntItem");
                // The query returns DocNum and DocEntry as empty strings; the link handler reads
                // clDocId as the document key for PO and PRD rows.
                cols.Item("clDocNum").DataBind.Bind("OrdRec", "DocNum");
                cols.Item("clDocId").DataBind.Bind("OrdRec", "DocEntry");
                cols.Item("clCardCd").DataBind.Bind("OrdRec", "CardCode");

                // clCardCd is bound again here so the business-partner choose-from-list can be
                // attached on CardCode.
                SAPbouiCOM.Column column = cols.Item("clCardCd");
                // The binding repeats the one above before the choose-from-list properties are
                // set.
                column.DataBind.Bind("OrdRec", "CardCode");
                // CFLOCRD is the form's choose-from-list UID for this column.
                column.ChooseFromListUID = "CFLOCRD";
                // The alias names the field of the chosen record that fills the cell.
                column.ChooseFromListAlias = "CardCode";
                // The local reference is dropped once the column is configured.
                column = null;

                // CardName is empty when the item has no CardCode, because the OCRD join is a left
                // join wrapped in isnull.
                cols.Item("clCardNm").DataBind.Bind("OrdRec", "CardName");
                // Sort stays bound, so the tree path of each row is kept with the matrix data.
                cols.Item("clSort").DataBind.Bind("OrdRec", "Sort");

                // Only the local reference is dropped; the bindings stay on the matrix.
                cols = null;

                // Rows appear only after this load; binding alone does not fill the matrix.
                mtxOrdRec.LoadFromDataSource();
                // Widths are fitted after loading, so they reflect the new rows.
                mtxOrdRec.AutoResizeColumns();
                // Focus goes back to the item field, ready for the next what-if run.
                _form.ActiveItem = "txtItemCd";
            }
            catch (System.Exception e)
            {
                // A failed query or binding is reported here, and the matrix may then be empty or
                // only partly bound.
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), e);
            }
            finally
            {
                // This pairs with the Freeze(true) at the start and runs after the early returns
                // as well.
                _form.Freeze(false);
                // mtxOrdRec is still null if the failure came before it was fetched, and it is
                // released on every path.
                object mtxObject = mtxOrdRec;
                // The boxed object is passed by ref because ReleaseComObject takes an object
                // reference.
                _calralorCommon.ReleaseComObject(ref mtxObject, false);
            }
        }
        #endregion
    }
}
