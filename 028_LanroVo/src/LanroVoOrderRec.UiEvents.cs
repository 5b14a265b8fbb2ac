/*
 * Handles the menu and item events for the order recommendation form and turns user actions on the
 * mtxOrdRec matrix and the form's buttons into lookups, order creation, record updates and
 * closing. ItemEvent filters events by the form's UniqueID. It sends before-action presses,
 * clicks, unload and close to one set of handlers, and after-action validate, activate,
 * matrix-link and choose-from-list events to another. Clicks on Cancel, and on button 1 outside
 * update mode, are turned into item-pressed handling, so the form closes through
 * HandleItemPressedEvent. MenuEvent acts on context-menu entries whose IDs are the form's UniqueID
 * plus a caption, and reads the item or card code from the matrix row held in _rowSelected. Each
 * handler catches its own exceptions and passes them to HandleException with the class and method
 * name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using SAPbobsCOM;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;

namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <summary>
        /// Runs only while this form is the selected form and only before the menu action, so other
        /// forms' menus and after-action notifications pass through untouched. Context entries are
        /// matched by comparing MenuUID with the form's UniqueID followed by a caption, which keeps
        /// the entries of each open instance distinct. oRec is created only by the two planning
        /// branches and is released in finally whichever branch ran.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            Recordset oRec = null;
            String SQLStr;
            String ItemCode = "";

            try
            {
                if (_form != null && _form.Selected)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.MenuUID)
                        {
                            case "519":
                            case "520":

                                break;

                            case "275": //Help

                                // The help file path is built from the application's startup
                                // directory, so the .chm must sit next to the executable.
                                _calralorCommon.LaunchHelp(System.Windows.Forms.Application.StartupPath + "\\B1MaterialPlanning.chm",
                                                       "12_B1OrderRecommendations.htm");
                                // Stops the platform's own handling of this menu, so only the
                                // add-on's help topic opens.
                                BubbleEvent = false;
                                break;

                            default:

                                if (pVal.MenuUID == _form.UniqueID + "Quantity On Hand")
                                {
                                    // The item code comes from the clItem cell in the row held in
                                    // _rowSelected. That field must already point at a valid
                                    // matrix row, or Cells.Item fails and the exception goes to
                                    // HandleException.
                                    ItemCode =
                                        ((EditText)
                                         ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                            .Item("clItem").Cells.Item(_rowSelected).Specific)
                                            .Value.ToString();

                                    // Building the lookup with the QuantityOnHand type and the
                                    // item code is the whole action for this entry. The purchase,
                                    // production and work order entries below follow the same
                                    // pattern with other LUType values.
                                    LanroVoOrderRecLU QOHLU = new LanroVoOrderRecLU(ref _calralorCommon,
                                                                                              ref _sboCompany,
                                                                                              ref _sboApplication,
                                                                                              LanroVoOrderRecLU.LUType.
                                                                                                  QuantityOnHand,
                                                                                              ItemCode);
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "BP Special Prices")
                                {
                                    // The hidden card code field and its link button are shown
                                    // only around the programmatic click and hidden again
                                    // afterward. Freezing the form keeps that brief change from
                                    // being drawn, and the finally block unfreezes it even if a
                                    // step throws.
                                    _form.Freeze(true);
                                    _form.Items.Item("txtCardCd").Visible = true;
                                    _form.Items.Item("lnkCardCd").Visible = true;

                                    // The card code is copied from the clCardCd cell of the
                                    // selected row into the U_CardCd user data source, and this
                                    // must happen before the link button is clicked on the next
                                    // step.
                                    _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx =
                                        ((EditText)
                                         ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd")
                                            .Cells.Item(_rowSelected).Specific).Value.ToString();
                                    _form.Items.Item("lnkCardCd").Click(BoCellClickType.ct_Regular);

                                    _form.Items.Item("txtCardCd").Visible = false;
                                    _form.Items.Item("lnkCardCd").Visible = false;
                                    _form.Freeze(false);
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "Open Purchase Orders")
                                {
                                    ItemCode =
                                        ((EditText)
                                         ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                            .Item("clItem").Cells.Item(_rowSelected).Specific)
                                            .Value.ToString();

                                    LanroVoOrderRecLU POLU = new LanroVoOrderRecLU(ref _calralorCommon,
                                                                                             ref _sboCompany,
                                                                                             ref _sboApplication,
                                                                                             LanroVoOrderRecLU.LUType.
                                                                                                 PurchaseOrder,
                                                                                             ItemCode);
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "Open Production Orders")
                                {
                                    ItemCode =
                                        ((EditText)
                                         ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                            .Item("clItem").Cells.Item(_rowSelected).Specific)
                                            .Value.ToString();

                                    LanroVoOrderRecLU POrdLU = new LanroVoOrderRecLU(ref _calralorCommon,
                                                                                               ref _sboCompany,
                                                                                               ref _sboApplication,
                                                                                               LanroVoOrderRecLU.LUType.
                                                                                                   ProductionOrder,
                                                                                               ItemCode);
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "Open Work Orders")
                                {
                                    ItemCode =
                                        ((EditText)
                                         ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                            .Item("clItem").Cells.Item(_rowSelected).Specific)
                                            .Value.ToString();

                                    LanroVoOrderRecLU WorkOrdLU = new LanroVoOrderRecLU(ref _calralorCommon,
                                                                                                  ref _sboCompany,
                                                                                                  ref
                                                                                                      _sboApplication,
                                                                                                  LanroVoOrderRecLU.LUType
                                                                                                                       .
                                                                                                                       WorkOrder
                                                                                                  ,
                                                                                                  ItemCode);
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "B1 Planning: Item Pegging")
                                {
                                    // Only one Item Detail form is allowed: the item is handed
                                    // over only when CheckFormCount reports zero open forms of
                                    // LanroVoItemDetail.FormType. Comparing the count's text to
                                    // "0" is the same test as comparing the number to zero.
                                    int SessionCount = _calralorCommon.CheckFormCount(LanroVoItemDetail.FormType);
                                    if (SessionCount.ToString() == "0")
                                    {
                                        oRec = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                                        // The selected item code is written into this user's row
                                        // of @LBSISESSION. Single quotes are doubled so that a
                                        // quote inside the code or the user name stays inside the
                                        // SQL literal. If the user has no row there, the UPDATE
                                        // changes nothing.
                                        SQLStr =
                                            "UPDATE [@LBSISESSION] WITH (ROWLOCK) SET U_ItemCode = '" +
                                            ((EditText)
                                             ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                                .Item("clItem").Cells.Item(_rowSelected).Specific)
                                                .Value.ToString().Replace("'", "''") + "' WHERE U_USER_CODE = '" +
                                            _sboCompany.UserName.Replace("'", "''") + "'";
                                        oRec.DoQuery(SQLStr);
                                        // The session row is updated before the detail form is
                                        // constructed, so the item code is already stored for this
                                        // user when that form is created.
                                        LanroVoItemDetail ItemDetail = new LanroVoItemDetail(ref _calralorCommon,
                                                                                                       ref
                                                                                                           _sboCompany,
                                                                                                       ref
                                                                                                           _sboApplication);
                                    }
                                    else
                                    {
                                        _calralorCommon.UpdateStatus(
                                            "Another Material Planning Item Detail screen is already open",
                                            BoStatusBarMessageType.smt_Error);
                                    }
                                }
                                else if (pVal.MenuUID == _form.UniqueID + "B1 Planning: Item Projected Availability")
                                {
                                    // Works the same way as the pegging entry, but is guarded by
                                    // the count of open LanroVoItemProjAvail forms. It writes the
                                    // same session column before the projected availability form
                                    // is built.
                                    int SessionCount1 = _calralorCommon.CheckFormCount(LanroVoItemProjAvail.FormType);
                                    if (SessionCount1.ToString() == "0")
                                    {
                                        oRec = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                                        SQLStr =
                                            "UPDATE [@LBSISESSION] WITH (ROWLOCK) SET U_ItemCode = '" +
                                            ((EditText)
                                             ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns
                                                .Item("clItem").Cells.Item(_rowSelected).Specific)
                                                .Value.ToString().Replace("'", "''") + "' WHERE U_USER_CODE = '" +
                                            _sboCompany.UserName.Replace("'", "''") + "'";
                                        oRec.DoQuery(SQLStr);
                                        LanroVoItemProjAvail ItemProjDetail = new LanroVoItemProjAvail(
                                            ref _calralorCommon, ref _sboCompany, ref _sboApplication);
                                    }
                                    else
                                    {
                                        _calralorCommon.UpdateStatus(
                                            "Another Material Planning Item Projected Availability screen is already open",
                                            BoStatusBarMessageType.smt_Error);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the branches above is reported with the class and method name
                // instead of being passed on to the event dispatcher.
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                if (_form != null)
                {
                    // Unfreezing here covers the BP Special Prices branch when it throws between
                    // Freeze(true) and Freeze(false).
                    _form.Freeze(false);
                }
                object comObject = oRec;
                // oRec stays null unless a planning branch ran, and the one recordset is released
                // whichever of the two branches created it.
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Events whose FormUID differs from this form's UniqueID are ignored, so only this
        /// instance's events are handled here. Before-action events cover press, click, unload and
        /// close; after-action events cover validate, activate, matrix link and choose-from-list.
        /// </summary>
        private void ItemEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_FORM_UNLOAD:
                                Dispose();
                                break;

                            case BoEventTypes.et_FORM_CLOSE:

                                bool CloseForm = true;

                                // Only update and add modes are checked with PromptForLoseChanges.
                                // The single | evaluates both comparisons but gives the same
                                // result as ||.
                                if (_form.Mode == BoFormMode.fm_UPDATE_MODE | _form.Mode == BoFormMode.fm_ADD_MODE)
                                {
                                    CloseForm = PromptForLoseChanges();
                                }

                                // When the close goes ahead, the status bar text is cleared and
                                // _closing is set. When the user declines, setting BubbleEvent to
                                // false cancels the close and the form stays open in its current
                                // mode.
                                if (CloseForm)
                                {
                                    _calralorCommon.UpdateStatus("", ((BoStatusBarMessageType) (-1)));
                                    _closing = true;
                                }
                                else
                                {
                                    BubbleEvent = false;
                                }

                                break;
                        }
                    }
                    else
                    {
                        // These after-action cases reach their handlers only after the platform
                        // has already processed the event.
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_VALIDATE:

                                HandleValidateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_FORM_ACTIVATE:

                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_MATRIX_LINK_PRESSED:

                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_CHOOSE_FROM_LIST:

                                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Runs before the click is processed. Clicks on Cancel, and on button 1 outside update
        /// mode, are passed to item-pressed handling with BubbleEvent already false.
        /// HandleItemPressedEvent then closes the form, and the platform does not act on the click
        /// itself.
        /// </summary>
        private void HandleClickEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction)
                {
                    String ItemUID = pVal.ItemUID;

                    switch (ItemUID)
                    {
                        case "Cancel":

                            BubbleEvent = false;
                            _closing = true;

                            HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);

                            break;

                        // In update mode the click on button 1 is left to bubble, so the
                        // item-pressed event that follows reaches the update branch of
                        // HandleItemPressedEvent, which runs UpdateRecords.
                        case "1":

                            if (_form.Mode != BoFormMode.fm_UPDATE_MODE)
                            {
                                BubbleEvent = false;
                                _closing = true;

                                // Here pVal.FormMode decides the outcome: in OK mode the form
                                // closes. In modes other than update and OK,
                                // HandleItemPressedEvent takes no action, even though the click
                                // has already been cancelled and _closing set.
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                            }
                            break;

                        case "mtxOrdRec":

                            String ColUID = pVal.ColUID;

                            switch (ColUID)
                            {
                                case "clSelect":
                                    // Row 0 is the column header, so clicking the clSelect title
                                    // calls SelectItems, while clicks on data rows are left to the
                                    // matrix.
                                    if (pVal.Row == 0)
                                    {
                                        SelectItems();
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Reached before the press is processed, either from ItemEvent or from HandleClickEvent.
        /// Each case that performs the whole action itself sets BubbleEvent to false. Refresh and
        /// chkAddDet leave it unchanged, so the platform's default press handling still follows.
        /// </summary>
        private void HandleItemPressedEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                String ItemID = pVal.ItemUID;

                switch (ItemID)
                {
                    case "1":

                        // Button 1 saves through UpdateRecords in update mode and closes the form
                        // in OK mode. In both cases the platform's own handling of the press is
                        // suppressed.
                        switch (pVal.FormMode)
                        {
                            case (int) BoFormMode.fm_UPDATE_MODE:

                                UpdateRecords();

                                BubbleEvent = false;
                                break;

                            case (int) BoFormMode.fm_OK_MODE:

                                _form.Close();

                                BubbleEvent = false;
                                break;
                        }
                        break;


                    case "Cancel":

                        _form.Close();

                        BubbleEvent = false;
                        break;

                    case "Create":

                        if (_form.Mode == BoFormMode.fm_UPDATE_MODE)
                        {
                            // MessageBox returns the 1-based index of the chosen button, so 2
                            // means NO. The break then leaves the whole switch and skips all order
                            // creation.
                            int Response = _sboApplication.MessageBox("Screen has pending UPDATES. Do you want to continue?", 2, "YES",
                                                "NO", "");

                            if (Response == 2)
                            {
                                BubbleEvent = false;
                                break;
                            }
                        }

                        // Selected rows are split by SupType: rows marked PO become purchase
                        // orders and rows marked PRD become production orders. Rows with any other
                        // SupType are used by neither pass.
                        List<ProcessRows> lSelectedItems = GetSelectedItems();
                        int PurchOrdCount = 0;

                        List<ProcessRows> lPORows = new List<ProcessRows>();
                        for (int i = 0; i <= lSelectedItems.Count - 1; i++)
                        {
                            if (lSelectedItems[i].SupType == "PO")
                                lPORows.Add(lSelectedItems[i]);
                        }
                        if (lPORows.Count > 0)
                        {
                            // Discounts are calculated on the PO rows only when _poCalcDiscounts
                            // is set. This runs before CreatePurchaseOrders, which receives the
                            // same list by reference.
                            if (_poCalcDiscounts)
                            {
                                CalcItemDiscounts(ref lPORows);
                            }
                            PurchOrdCount = CreatePurchaseOrders(ref lPORows);
                        }

                        int ProdOrdCount = 0;

                        List<ProcessRows> lPRDRows = new List<ProcessRows>();
                        for (int i = 0; i <= lSelectedItems.Count - 1; i++)
                        {
                            if (lSelectedItems[i].SupType == "PRD")
                                lPRDRows.Add(lSelectedItems[i]);
                        }
                        if (lPRDRows.Count > 0)
                        {
                            ProdOrdCount = CreateProductionOrders(ref lPRDRows);
                        }

                        // The matrix is reloaded only when at least one order was created, so a
                        // run that creates nothing keeps the current rows and their selections.
                        if (PurchOrdCount > 0 | ProdOrdCount > 0)
                        {
                            LoadMatrix();
                        }

                        // Example: 3 purchase orders and no production orders give "Order Creation
                        // Complete" followed by "3 Purchase Orders Created". With both counts
                        // zero, only the first line is shown.
                        string MessageStr = "Order Creation Complete" + Environment.NewLine;

                        if (PurchOrdCount > 0)
                        {
                            MessageStr = MessageStr + PurchOrdCount + " Purchase Orders Created" + Environment.NewLine;
                        }
                        if (ProdOrdCount > 0)
                        {
                            MessageStr = MessageStr + ProdOrdCount + " Production Orders Created";
                        }

                        _sboApplication.MessageBox(MessageStr, 1, "Ok", "", "");

                        BubbleEvent = false;

                        break;

                    case "Refresh":

                        LoadMatrix();
                        break;

                    case "chkAddDet":

                        // The checkbox's Checked state is passed straight to ShowHideColumns each
                        // time chkAddDet is pressed.
                        ShowHideColumns(
                            ((CheckBox) _form.Items.Item("chkAddDet").Specific).Checked);
                        break;
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Handles the after-action choose-from-list result. A null SelectedObjects ends the
        /// handler with BubbleEvent false. Otherwise the first column of the first selected row is
        /// the chosen value, and it is used only when the action succeeded and the value is not
        /// empty.
        /// </summary>
        private void HandleChooseFromListEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = null;
            DataTable oDataTable = null;
            string val = "";

            try
            {
                oCFLEvento = (IChooseFromListEvent) pVal;
                oDataTable = oCFLEvento.SelectedObjects;

                if (oDataTable == null)
                {
                    BubbleEvent = false;
                    return;
                }

                val = oDataTable.GetValue(0, 0).ToString();

                // The & evaluates both operands, and here the result is the same as && because val
                // is already computed.
                if (oCFLEvento.ActionSuccess & (val != ""))
                {
                    switch (pVal.ColUID)
                    {
                        // Only the clCardCd column is handled. The chosen code is written into the
                        // matrix cell on pVal.Row, and the form is put in update mode, so button 1
                        // then goes to the UpdateRecords branch.
                        case "clCardCd":

                            try
                            {
                                ((EditText) ((Matrix) _form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").
                                                                                       Cells.Item(pVal.Row).
                                                                                       Specific).Value = val;
                            }
                            catch (Exception ex)
                            {
                                // A failure writing the cell is only printed to debug output, so
                                // the form still switches to update mode even if the value was not
                                // written.
                                System.Diagnostics.Debug.Print("Debug Exception " + ex.ToString());
                            }

                            _form.Mode = BoFormMode.fm_UPDATE_MODE;

                            break;
                    }
                }

                // BubbleEvent is set to false on every path that finishes the try block, including
                // selections that were empty or unsuccessful.
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // The data table and the event object are released in finally, so both are
                // released whether the handler returned early, completed or threw.
                object comObject = oDataTable;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = oCFLEvento;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        private void HandleFormActivateEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
                                                          MethodInfo.GetCurrentMethod().Name), ex);
            }
        }
    }
}
