/*
 * Handles SAP Business One menu and item events for a form built around the "mtxOrdRec" matrix.
 * Menu handling reads the item or card code from the matrix row held in _rowSelected and opens
 * lookups, a linked business partner, or detail forms. Item events for this form are split by
 * before/after phase and routed to click, press, choose-from-list, link and combo handlers. The
 * "Create" button turns selected rows into purchase and production orders grouped by SupType and
 * reports how many were made. Every handler passes exceptions to _calralorCommon.HandleException,
 * and COM objects are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Reflection;
using System.Windows.Forms;
using BraleVex;
using SAPbouiCOM;

namespace LanroVo
{
	public partial class LanroVoWhatIfRec
	{
		#region [UI Events:]

        /// <summary>
        /// Menu events arrive for the whole application, so all work here is gated on this form
        /// existing and being the selected form, and is done in the before-action phase.
        /// </summary>
        void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
		{
			// Declared outside the try so the finally block can pass it to ReleaseComObject
			// whichever branch ran; only the pegging and projected availability branches assign
			// it.
			SAPbobsCOM.Recordset oRecordSet = null;
            string sql;
            string itemCode = "";

            sql = "";

            try {
		        if ((_form != null)) {
                    if (_form.Selected == true) {
		                // The after-action switch has no cases, so nothing runs once a menu
		                // command has completed.
		                if (pVal.BeforeAction == false) {
                            switch (pVal.MenuUID) {
                            }
                        } else {
                            switch (pVal.MenuUID) {
                                // These two IDs break out without touching BubbleEvent, so the
                                // application still runs its own handling for them.
                                case "519":
                                case "520":
                                    break;
                                // Opens the help file from the application's startup folder at
                                // this form's topic; BubbleEvent is set to false so the standard
                                // help does not also open.
                                case "275":         //Help
                                    _calralorCommon.LaunchHelp(System.Windows.Forms.Application.StartupPath + "\\B1MaterialPlanning.chm", "13_B1WhatIfOrderRecommendations.htm");
                                    BubbleEvent = false;
                                    break;
                                default:
                                    // Context menu entries are matched by the form's UniqueID plus
                                    // a caption, so each open form has distinct IDs; a form with
                                    // UniqueID "F_12" expects "F_12Quantity On Hand". _rowSelected
                                    // is only read here, so it must already hold the target row
                                    // when the menu fires.
                                    if (pVal.MenuUID == _form.UniqueID + "Quantity On Hand") {
                                        itemCode = ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific.Value.ToString();
                                        // The lookup object is not stored; opening the lookup
                                        // depends only on its constructor.
                                        LanroVoOrderRecLU oOnHand = new LanroVoOrderRecLU(ref _calralorCommon, ref _sboCompany, ref _sboApplication, LanroVoOrderRecLU.LUType.QuantityOnHand, itemCode);
                                    } else if (pVal.MenuUID == _form.UniqueID + "BP Special Prices") {
                                        // The hidden card code field and its link button are shown
                                        // briefly so the link can be clicked, which opens the
                                        // business partner taken from the row's clCardCd cell. The
                                        // form is frozen around this to avoid visible flicker, and
                                        // the finally block unfreezes it if a step throws.
                                        _form.Freeze(true);
                                        _form.Items.Item("txtCardCd").Visible = true;
                                        _form.Items.Item("lnkCardCd").Visible = true;
                                        _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(_rowSelected).Specific.Value.ToString();
                                        _form.Items.Item("lnkCardCd").Click();
                                        _form.Items.Item("txtCardCd").Visible = false;
                                        _form.Items.Item("lnkCardCd").Visible = false;
                                        _form.Freeze(false);
                                    } else if (pVal.MenuUID == _form.UniqueID + "Open Purchase Orders") {
                                        itemCode = ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific.Value.ToString();
                                        LanroVoOrderRecLU oPO = new LanroVoOrderRecLU(ref _calralorCommon, ref _sboCompany, ref _sboApplication, LanroVoOrderRecLU.LUType.PurchaseOrder, itemCode);
                                    } else if (pVal.MenuUID == _form.UniqueID + "Open Production Orders") {
                                        itemCode = ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific.Value.ToString();
                                        LanroVoOrderRecLU oProduction = new LanroVoOrderRecLU(ref _calralorCommon, ref _sboCompany, ref _sboApplication, LanroVoOrderRecLU.LUType.ProductionOrder, itemCode);
                                    } else if (pVal.MenuUID == _form.UniqueID + "B1 Planning: Item Pegging") {
                                        // Only one item detail form may be open; a count other
                                        // than zero shows a status bar error instead.
                                        int i = _calralorCommon.CheckFormCount(LanroVoItemDetail.FormType);
                                        if (i == 0) {

                                            oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                                            // The detail form's constructor receives no item code,
                                            // so the code is written to the current user's row in
                                            // @LBSISESSION before the form is created. Single
                                            // quotes are doubled to keep the SQL literal valid,
                                            // e.g. O'Neil becomes O''Neil; ROWLOCK is a SQL Server
                                            // hint asking for row-level locks.
                                            sql = "UPDATE [@LBSISESSION] WITH (ROWLOCK) SET U_ItemCode = '" + ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific.Value.ToString().Replace("'", "''") + "' WHERE U_USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "'";
                                            oRecordSet.DoQuery(sql);
                                            LanroVoItemDetail oFormCreator = new LanroVoItemDetail(ref _calralorCommon, ref _sboCompany, ref _sboApplication);
                                        } else {
                                            _calralorCommon.UpdateStatus("Another Material Planning Item Detail screen is already open", BoStatusBarMessageType.smt_Error);
                                        }
                                    } else if (pVal.MenuUID == _form.UniqueID + "B1 Planning: Item Projected Availability") {
                                        // Same one-instance rule and session-table handoff as the
                                        // pegging branch, applied to the projected availability
                                        // form.
                                        int j = _calralorCommon.CheckFormCount(LanroVoItemProjAvail.FormType);
                                        if (j == 0) {
                                            oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                                            sql = "UPDATE [@LBSISESSION] WITH (ROWLOCK) SET U_ItemCode = '" + ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific.Value.ToString().Replace("'", "''") + "' WHERE U_USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "'";
                                            oRecordSet.DoQuery(sql);
                                            LanroVoItemProjAvail oFormCreator = new LanroVoItemProjAvail(ref _calralorCommon, ref _sboCompany, ref _sboApplication);
                                        } else {
                                            _calralorCommon.UpdateStatus("Another Material Planning Item Projected Availability screen is already open", BoStatusBarMessageType.smt_Error);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                // The finally block still runs after this return, so the unfreeze and the release
                // happen on every path.
                return;
            } catch (Exception exc) {
		        _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
		    } finally {
		        // Unfreezes even when an exception left the form frozen in the card code branch.
		        if (_form != null) {
		            _form.Freeze(false);
                }
                object comObject = oRecordSet;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }	
		}

		/// <summary>
		/// Item events for every form reach this method, so only events whose FormUID matches this
		/// form are handled. Pressed, click, matrix link, unload and close events are handled
		/// before the action; activation, choose-from-list and combo selection after it. Matrix
		/// link presses are routed in both phases, so the handler is called twice per link press.
		/// </summary>
		void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
            try {
				if ((_form != null)) {
                    if (_form.UniqueID == FormUID) {
			            if (pVal.BeforeAction == true) {
				            switch (pVal.EventType) {
				                case BoEventTypes.et_ITEM_PRESSED:
					                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
					                break;
				                case BoEventTypes.et_GOT_FOCUS:
                                    break;
				                case BoEventTypes.et_LOST_FOCUS:
                                    break;
                                case BoEventTypes.et_CLICK:
					                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
					                break;
                                case BoEventTypes.et_MATRIX_LINK_PRESSED:
					                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
					                break;
                                case BoEventTypes.et_KEY_DOWN:
                                    break;
				                case BoEventTypes.et_MATRIX_LOAD:
                                    break;
				                case BoEventTypes.et_COMBO_SELECT:
                                    break;
				                case BoEventTypes.et_VALIDATE:
                                    break;
				                case BoEventTypes.et_FORM_UNLOAD:
					                // Dispose is called while the form is unloading, before the
					                // application finishes removing it.
					                Dispose();
					                break;
				                case BoEventTypes.et_FORM_ACTIVATE:
                                    break;
                                case BoEventTypes.et_FORM_CLOSE:
                                    // Clears the status bar so messages from this form do not
                                    // remain after it closes.
                                    _calralorCommon.UpdateStatus("", BoStatusBarMessageType.smt_None);
                                    break;
			                }
                        } else {
				            switch (pVal.EventType) {
				                case BoEventTypes.et_FORM_ACTIVATE:
					                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
					                break;
                                case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                    HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                case BoEventTypes.et_CHOOSE_FROM_LIST:
					                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
					                break;
                                case BoEventTypes.et_COMBO_SELECT:
                                    HandleComboSelectEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                            }
                        }
                    }
                }
				return;
			} catch (Exception exc) {
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
            }
        }


		/// <summary>
		/// Clicks on "1" and "Cancel" are redirected into the pressed handler with BubbleEvent
		/// already false, so both close the form through the same code path.
		/// </summary>
		private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
            try {
				if (pVal.BeforeAction == true) {
					switch (pVal.ItemUID) {
						case "Cancel":
                            BubbleEvent = false;
                            HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                            break;
						case "1":
                            BubbleEvent = false;
						    HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                            break;
                        case "mtxOrdRec":
                            switch (pVal.ColUID) {
                                case "clSelect":
                                    // Row 0 is the column header, so only a click on the clSelect
                                    // header calls SelectItems; clicks on data rows keep the
                                    // default behavior.
                                    if (pVal.Row == 0) {
                                        SelectItems();
                                    }
                                    break;
                            }
                            break;
                    }
                }
				return;
			} catch (Exception exc) {
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
			}	
		}
		
		/// <summary>
		/// Handles the buttons on this form. "Create" checks the selection, then builds orders per
		/// supply type and reports the counts; "Refresh" reloads the matrix.
		/// </summary>
		private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			string mensaje;
            List<ProcessRows> SelectedItems;
            List<ProcessRows> POitems;
            int POCount;
            List<ProcessRows> ProdItems;
            int ProdCount;
            int i;

            try {
                switch (pVal.ItemUID) {
                    case "1":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Cancel":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Create":
                        // When validation fails, no orders are created and the click is
                        // suppressed.
                        if (ValidateSelectedItems() == false) {
                            BubbleEvent = false;
                            return;
                        }
                        POCount = 0;
                        ProdCount = 0;
                        // Rows are split by SupType, and a row whose SupType is neither "PO" nor
                        // "PRD" is left out of both lists. For example, selections PO, PRD, PO
                        // give two purchase rows and one production row.
                        SelectedItems = GetSelectedItems();
                        POitems = new List<ProcessRows>();
                        for (i = 0; i <= SelectedItems.Count - 1; i++) {
                            if (SelectedItems[i].SupType == "PO") {
                                POitems.Add(SelectedItems[i]);
                            }
                        }
                        if (POitems.Count > 0) {
                            // Discounts are applied only when _poCalcDiscounts is set. The list is
                            // passed by ref, so CreatePurchaseOrders works on the list
                            // CalcItemDiscounts processed.
                            if (_poCalcDiscounts)
                                CalcItemDiscounts(ref POitems);
                            // The returned count feeds the message below, and UpdateSelectedItems
                            // runs only after creation, on the same rows.
                            POCount = CreatePurchaseOrders(ref POitems);
                            UpdateSelectedItems(ref POitems);
                        }
                        ProdItems = new List<ProcessRows>();
                        for (i = 0; i <= SelectedItems.Count - 1; i++) {
                            if (SelectedItems[i].SupType == "PRD") {
                                ProdItems.Add(SelectedItems[i]);
                            }
                        }
                        if (ProdItems.Count > 0) {
                            ProdCount = CreateProductionOrders(ref ProdItems);
                            UpdateSelectedItems(ref ProdItems);
                        }
                        // A zero count adds no line, so if nothing was created the message is just
                        // "Order Creation Complete"; with 3 purchase orders it adds "3 Purchase
                        // Orders Created".
                        mensaje = "Order Creation Complete" + Environment.NewLine;
                        if (POCount > 0)
                            mensaje = mensaje + Conversion.Val(POCount) + " Purchase Orders Created" + Environment.NewLine;
                        if (ProdCount > 0)
                            mensaje = mensaje + Conversion.Val(ProdCount) + " Production Orders Created";
                        // Shows a modal box with a single "Ok" button, then suppresses further
                        // handling of the press.
                        _sboApplication.MessageBox(mensaje, 1, "Ok", "", "");
                        BubbleEvent = false;
                        break;
                    case "Refresh":
                        // Refresh leaves BubbleEvent unchanged, so the default press handling
                        // continues.
                        LoadMatrix();
                        break;
                }
            } catch (Exception exc) {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Writes a choose-from-list selection into either the matrix card code cell or the item
        /// code field, and fills in the matching name.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent oCFLEvent = null;
            SAPbouiCOM.DataTable oDataTable = null;
            SAPbouiCOM.Matrix oMatrix;
            string selValue = "";
            
            oMatrix = null;
            try {
                // The item event object is cast to IChooseFromListEvent to reach the selection
                // table and the success flag.
                oCFLEvent = (SAPbouiCOM.IChooseFromListEvent)pVal;
                oDataTable = oCFLEvent.SelectedObjects;
                // With no selection table there is nothing to apply, so the event is suppressed
                // and the method returns; the finally block still unfreezes and releases.
                if (oDataTable == null) {
                    BubbleEvent = false;
                    return;
                }
                // The first column of the first selected row is taken as the chosen code.
                selValue = oDataTable.GetValue(0, 0).ToString();
                // Values are written only when the choice succeeded and the code is not empty; &
                // evaluates both operands.
                if ((oCFLEvent.ActionSuccess & selValue != "")) {
                    switch (pVal.ItemUID) {
                        case "mtxOrdRec":
                            switch (pVal.ColUID) {
                                // Clicking a cell before setting its Specific value moves focus to
                                // that row and column. An exception in the card code step is
                                // caught and ignored, and the name is still written.
                                case "clCardCd":
                                    _form.Freeze(true);
                                    // clCardNm is made editable only long enough to write the name
                                    // from GetBPName, then focus returns to clCardCd and the
                                    // column is made read-only again.
                                    try {
                                        ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Click();
                                        ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Specific.Value = selValue;
                                    } catch (Exception exc) {
                                    }
                                    ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Editable = true;
                                    ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Cells.Item(pVal.Row).Click();
                                    ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Cells.Item(pVal.Row).Specific.Value = _calralorCommon.GetBPName(selValue);
                                    ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Click();
                                    ((dynamic)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Editable = false;
                                    break;
                            }
                            break;
                        // For the header item field, both the code and its looked-up name go into
                        // the form's user data sources, and the bound fields show them.
                        case "txtItemCd":
                            _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = selValue;
                            _form.DataSources.UserDataSources.Item("U_ItemNm").ValueEx = _calralorCommon.GetItemName(selValue);
                            break;
                    }
                }
                // Reached after every non-failing path, including when no case matched, so the
                // application's own choose-from-list handling is always suppressed.
                BubbleEvent = false;
			} catch (Exception exc) {
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
            } finally  {
                // Runs after both returns and exceptions, so the form never stays frozen by the
                // card code branch; each COM reference is then released with false as the second
                // argument.
                _form.Freeze(false);
                object comObject = oMatrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = oDataTable;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = oCFLEvent;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
		
		private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
            } catch (Exception exc) {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), exc);
			}
		}

        #endregion
	}
}
