/*
 * Runs the material planning form: its buttons save the planning parameters and warehouse list,
 * close the form, or start GeneratePlan. GeneratePlan records start statistics and clears the
 * previous run. It then reads the active warehouses and, for one combined list or for each
 * warehouse, builds demand and supply records. After that it loops database pegging commands and
 * planned supply/demand creation until no demand rows are left unpegged or a pass brings no
 * change. The final steps are excess records, pegging messages, order recommendations, optional
 * projected availability and end statistics. Every database step takes a pipe-separated warehouse
 * list and works through recordsets from _sboCompany, and ParamRec priorities decide which sources
 * are used.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using BraleVex;

namespace LanroVo
{
    public partial class LanroVoGenerate
    {
        #region UI Events

        /// <summary>
        /// Item "1" is the form's OK/Update button. In update mode it saves both the parameters and
        /// the warehouses, and only returns the form to OK mode if both saves succeed. Because
        /// &amp;&amp; short-circuits, the warehouse save is skipped when the parameter save fails.
        /// bubbleEvent is set to false in every handled case, so the platform's default button
        /// action does not also run.
        /// </summary>
        private void HandleItemPressedEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        switch (pVal.FormMode)
                        {
                            case (int)BoFormMode.fm_UPDATE_MODE: // Update Mode
                                if (UpdateMatlPlanParams() == true && UpdateMatlPlanWhse() == true)
                                {
                                    _form.Mode = BoFormMode.fm_OK_MODE;
                                }
                                bubbleEvent = false;
                                break;
                            case (int)BoFormMode.fm_OK_MODE: // OK Mode
                                _form.Close();
                                bubbleEvent = false;
                                break;
                        }
                        break;
                    case "2": //Cancel
                        _form.Close();
                        bubbleEvent = false;
                        break;
                    // Generation runs only in OK mode, so a plan is never built from parameters
                    // that were edited on screen but not yet saved.
                    case "Generate":
                        if (_form.Mode == BoFormMode.fm_OK_MODE)
                        {
                            GeneratePlan();
                        }
                        else
                        {
                            _calralorCommon.UpdateStatus("Material Planning Parameters must be saved first.", BoStatusBarMessageType.smt_Error);
                        }
                        bubbleEvent = false;
                        break;
                }
            }
            catch (Exception exc)
            {
                // Any exception is passed to the shared handler along with the class and method
                // name, and the event still returns normally.
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        private void HandleKeyDownEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            try
            {
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        /// <summary>
        /// Stores the row number for a click in the warehouse matrix, but only when that row is
        /// already selected. The Row &gt; 0 test leaves out row 0 and negative row values.
        /// </summary>
        private void HandleClickEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            try
            {
                if ((pVal.ItemUID == "mtxWhs")
                    && (pVal.Row > 0)
                    && ((Matrix)_form.Items.Item("mtxWhs").Specific).IsRowSelected(pVal.Row) == true)
                {
                    _rtClickDelPosRow = pVal.Row;
                }
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        private void HandleFormActivateEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            try
            {
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        #endregion

        #region Matrix Events

        /// <summary>
        /// The add-row action for the warehouse matrix, wrapped in the shared exception handling.
        /// </summary>
        private void AddWhsRow()
        {
            try
            {
                NewMatrixRow();
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends one row to the end of the warehouse matrix, gives it a clHash value, and puts
        /// the cursor in its warehouse code cell.
        /// </summary>
        private void NewMatrixRow()
        {
            Matrix mtx = default(Matrix);
            try
            {
                mtx = (Matrix)_form.Items.Item("mtxWhs").Specific;

                //Do this to make sure user can not add after canceled or didn't save
                ClearDataSourceMatrix();

                // Position -1 adds the new row after the last one.
                mtx.AddRow(1, -1);
                // A new row takes its clHash value from the row above it. For example, a fourth
                // row copies the value shown in row 3, and the first row ever added gets "1".
                if (mtx.VisualRowCount > 1)
                {
                    ((EditText)((Column)mtx.Columns.Item("clHash")).Cells.Item(mtx.VisualRowCount).Specific).Value = ((EditText)((Column)mtx.Columns.Item("clHash")).Cells.Item(mtx.VisualRowCount - 1).Specific).Value;
                }
                else
                {
                    ((EditText)((Column)mtx.Columns.Item("clHash")).Cells.Item(1).Specific).Value = "1";
                }

                ((Column)mtx.Columns.Item("clWhsCode")).Cells.Item(mtx.VisualRowCount).Click(BoCellClickType.ct_Regular, 0);

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
            finally
            {
                // The matrix COM reference is released even if an exception occurs. If the failure
                // came before the cast, the released value is the default null.
                object comObj = mtx;
                _calralorCommon.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Only drops the form reference. Any later use of _form from this instance would then
        /// fail.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
        }

        /// <summary>
        /// Runs the full generation and returns false if clearing fails or an exception is caught.
        /// peggingPasses caps every loop at 100 iterations, so a plan that never converges still
        /// ends. newDemandCnt carries the planned document number between calls to
        /// CreatePlannedSupDem.
        /// </summary>
        private bool GeneratePlan()
        {
            ProgressBar progressBar = null;
            Recordset rectWhsCodes = null;
            int generationLevel = 1;
            int lastDemandCnt = 0;
            int demandNotPeggedCnt = 1;
            int newDemandCnt = 0;
            int peggingPasses = 100;
            try
            {
                rectWhsCodes = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                //Update Status Message
                UpdateGenerationStats(true);

                if (_displayProgress)
                {
                    progressBar = _sboApplication.StatusBar.CreateProgressBar("Clearing records from previous generation", 1, false);
                }

                // If the previous results cannot be cleared, generation stops. The finally block
                // still releases the recordset and progress bar.
                if (ClearMatlPlanTables() == false)
                {
                    return false;
                }

                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, "", "Updating Scripts", 0, false);
                }

                RefreshScripts();

                // Active warehouses come back ordered by priority and then by code, and that order
                // sets the processing order below.
                string strQry = "SELECT U_WhsCode FROM [@LBSIPEGW] (nolock) WHERE isnull(U_Active,'N') = 'Y' ORDER BY U_WhsPri, U_WhsCode ";
                rectWhsCodes.DoQuery(strQry);

                int whsCnt = 0;
                string whsList = "";
                // When PlanByWhs is exactly "N", codes are joined with "|" until the last record,
                // so demand, supply and pegging run once over all warehouses together. For
                // example, A, B and C become "A|B|C" on the third record. Any other value
                // processes each warehouse on its own.
                while (!rectWhsCodes.EoF) 
                {
                    whsCnt++;
                    whsList = whsList + rectWhsCodes.Fields.Item("U_WhsCode").Value.ToString();
                    if (ParamRec.PlanByWhs == "N"
                        && whsCnt < rectWhsCodes.RecordCount)
                    {
                        whsList = whsList + "|";
                        rectWhsCodes.MoveNext();
                        continue;
                    }
                    

                    //Update Progress Bar for single pass demand and supply creation
                    CreateSupplyDemand(ref progressBar, ref whsList);
                    // Resets the bar for the pegging phase. 100 passes times 5 gives a maximum of
                    // 500 steps.
                    if (_displayProgress)
                    {
                        progressBar.Maximum = (peggingPasses * 5);
                        progressBar.Value = 0;
                    }

                    // Double Pass
                    //  peg demands then the supplies
                    //  process result and create planned supplies
                    //  repeg demands from planned supplies
                    //  condense results, planned supplies and reset pegging qty
                    //  then peg supplies then on double pass
                    //  process result and create planned demands from supplies
                    //  condense results, planned demands and reset pegging qty
                    //  then peg demands then supplies on last pass
                    for (generationLevel = 1; generationLevel <= peggingPasses; generationLevel++)
                    {
                        if (_displayProgress)
                        {
                            UpdateProgressBar(ref progressBar, whsList, "Pegging Supplies to Demands", generationLevel, true, 1);
                        }
                        // First loop: each level pegs supplies to demands and then creates planned
                        // supply and demand with the demand flag "Y". It stops only when no demand
                        // rows are left unpegged or after 100 levels.
                        PerformPegging(ref whsList);
                        if (_displayProgress)
                        {
                            UpdateProgressBar(ref progressBar, whsList, "Generating Planned Supply/Demand", generationLevel, true, 1);
                        }
                        CreatePlannedSupDem(ref whsList, generationLevel, "Y", ref newDemandCnt);
                        demandNotPeggedCnt = GetDemandQtyNotPegged(whsList);
                        if (demandNotPeggedCnt <= 0) 
                        {
                            break;
                        }
                    }
                    // Before repegging, clears the results and planned supplies of the first loop
                    // for this warehouse list and resets the pegged quantities on demands and
                    // supplies.
                    RemoveResultsForWarehouse(whsList);
                    RemovePlannedSuppliesForWarehouse(whsList);
                    ResetDemandPeggingQty(whsList);
                    ResetSuppliesPeggingQty(whsList);

                    // lastDemandCnt starts at 0, so the first pass never matches it. A count of 0
                    // already leaves through the first condition.
                    lastDemandCnt = 0;
                    for (generationLevel = 1; generationLevel <= peggingPasses; generationLevel++) //So we don't get into an endless loop
                    {
                        if (_displayProgress)
                        {
                            UpdateProgressBar(ref progressBar, whsList, "Pegging Supplies to Demands", generationLevel, true, 2);
                        }
                        PerformPegging(ref whsList);
                        demandNotPeggedCnt = GetDemandQtyNotPegged(whsList);
                        // Stops when everything is pegged or when a pass leaves the same number of
                        // unpegged demand rows as the pass before. For example, counts of 7, 4, 4
                        // end the loop on the third pass.
                        if ((demandNotPeggedCnt <= 0) || (demandNotPeggedCnt == lastDemandCnt))
                        {
                            break;
                        }
                        lastDemandCnt = demandNotPeggedCnt;
                    }
                    // A single planned supply/demand step at fixed level 2 with the demand flag
                    // "N", followed by a third pegging loop that uses the same stop rules.
                    generationLevel = 2;
                    if (_displayProgress)
                    {
                        UpdateProgressBar(ref progressBar, whsList, "Generating Planned Supply/Demand", generationLevel, true, 2);
                    }
                    CreatePlannedSupDem(ref whsList, generationLevel, "N", ref newDemandCnt);
                    lastDemandCnt = 0;
                    for (generationLevel = 1; generationLevel <= peggingPasses; generationLevel++) //So we don't get into an endless loop
                    {
                        if (_displayProgress)
                        {
                            UpdateProgressBar(ref progressBar, whsList, "Pegging Supplies to Demands", generationLevel, true, 3);
                        }
                        PerformPegging(ref whsList);
                        demandNotPeggedCnt = GetDemandQtyNotPegged(whsList);
                        if ((demandNotPeggedCnt <= 0) || (demandNotPeggedCnt == lastDemandCnt))
                        {
                            break;
                        }
                        lastDemandCnt = demandNotPeggedCnt;
                    }

                    // Clears the list so the next group or warehouse starts fresh.
                    whsList = "";
                    rectWhsCodes.MoveNext();
                }

                // This test ignores case, unlike the exact "N" test above. With "Y", the pegging
                // and planned-creation loop runs again for each warehouse alone, without
                // rebuilding demand and supply.
                if (ParamRec.PlanByWhs.ToUpper() == "Y")
                {
                    //Repeat the generation process for each warehouse
                    whsList = "";
                    // Rewinds the recordset that the first warehouse loop read to the end.
                    rectWhsCodes.MoveFirst();
                    while (!rectWhsCodes.EoF)
                    {
                        whsCnt++;
                        whsList = rectWhsCodes.Fields.Item("U_WhsCode").Value.ToString();

                        // Set Progress Bar for warehouse pass demand and supply creation
                        if (_displayProgress)
                        {
                            // Each warehouse uses at most 100 pegging passes, each counting two
                            // steps, so the maximum is 200.
                            progressBar.Maximum = peggingPasses * 2; //Don't need full plan since this is for search against a single warehouse
                            progressBar.Value = 0;
                        }
                        for (generationLevel = 1; generationLevel <= peggingPasses; generationLevel++)
                        {
                            if (_displayProgress)
                            {
                                UpdateProgressBar(ref progressBar, whsList, "Pegging Supplies to Demands", generationLevel, true, 4);
                            }
                            PerformPegging(ref whsList);
                            if (_displayProgress)
                            {
                                UpdateProgressBar(ref progressBar, whsList, "Generating Planned Supply/Demand", generationLevel, true, 4);
                            }
                            CreatePlannedSupDem(ref whsList, generationLevel, "Y", ref newDemandCnt);
                            demandNotPeggedCnt = GetDemandQtyNotPegged(whsList);
                            if (demandNotPeggedCnt <= 0)
                            {
                                break;
                            }
                        }
                        rectWhsCodes.MoveNext();
                    }
                }
                // Excess records, pegging messages and order recommendations each add one step to
                // a bar with maximum 5.
                if (_displayProgress)
                {
                    progressBar.Maximum = 5;
                    UpdateProgressBar(ref progressBar, "", "Creating Excess Supply/Demand Records", 0, true);
                }
                CreateExcessSupDem();
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, "", "Updating Pegging Messages", 0, true);
                }
                UpdatePeggingMsgs();
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, "", "Creating Order Recommendations", 0, true);
                }
                CreateOrderRec();

                // Projected availability uses the same grouping as the first loop: one combined
                // pipe list when PlanByWhs is "N", otherwise one call per warehouse.
                if (ParamRec.ProjAvail.ToUpper() == "Y")
                {
                    whsCnt = 0;
                    whsList = "";
                    rectWhsCodes.MoveFirst();
                    while (!rectWhsCodes.EoF)
                    {
                        whsCnt++;
                        whsList = whsList + rectWhsCodes.Fields.Item("U_WhsCode").Value.ToString();
                        if (ParamRec.PlanByWhs == "N"
                            && whsCnt < rectWhsCodes.RecordCount)
                        {
                            whsList = whsList + "|";
                            rectWhsCodes.MoveNext();
                            continue;
                        }

                        if (_displayProgress)
                        {
                            UpdateProgressBar(ref progressBar, whsList, "Creating Projected Availability", 0, true);
                        }
                        CreateProjectedAvail(whsList);

                        whsList = "";
                        rectWhsCodes.MoveNext();
                    }
                }

                // The end date and time are written only when this point is reached. After an
                // exception the start time stays set and the end fields stay null.
                UpdateGenerationStats(false);

                _calralorCommon.UpdateStatus("", BoStatusBarMessageType.smt_None);
                _sboApplication.MessageBox("Material Planning Generation Complete", 1, "Ok","","");
                // Reloads the parameter record after the run finishes.
                GetMatlPlanParamRecord();
                return true;
            }
            catch (Exception exc)
            {
                // Any exception ends generation with false, and the shared handler reports it.
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                // Releases both COM objects whether generation succeeded, returned early or
                // failed.
                object comObj = progressBar;
                _calralorCommon.ReleaseComObject(ref comObj, false);
                comObj = rectWhsCodes;
                _calralorCommon.ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// With startStats true, writes the start date and time, clears the end fields and records
        /// the current user's ID. With false, writes only the end date and time. The UPDATE has no
        /// WHERE clause, so it changes every row of the table. Times are stored as HHmm, so 14:05
        /// becomes "1405", and the user ID is placed in the SQL without quotes.
        /// </summary>
        private bool UpdateGenerationStats(bool startStats)
        {
            Recordset rectUpdStats = null;
            try
            {
                rectUpdStats = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                string strUpdateStats = "";
                string userCodeKey = "";
                if (startStats == true)
                {
                    userCodeKey = Convert.ToString(_calralorCommon.GetUserID(_sboCompany.UserName));
                    strUpdateStats = "UPDATE [@LBSIPEGP] with (rowlock) SET "
                        + "U_LastGenStDate = '" + DateTime.Now.ToString("yyyy-MM-dd") + "' "
                        + " , U_LastGenStTime = '" + DateTime.Now.ToString("HHmm") + "' "
                        + " , U_LastGenEndDate = null "
                        + " , U_LastGenEndTime = null "
                        + " , U_LastGenUser = " + userCodeKey;
                }
                else
                {
                    strUpdateStats = "UPDATE [@LBSIPEGP] with (rowlock) SET "
                        + "U_LastGenEndDate = '" + DateTime.Now.ToString("yyyy-MM-dd") + "' "
                        + " , U_LastGenEndTime = '" + DateTime.Now.ToString("HHmm") + "' ";
                }

                rectUpdStats.DoQuery(strUpdateStats);
                
                return true;
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                object comObj = rectUpdStats;
                _calralorCommon.ReleaseComObject(ref comObj, true);
            }
        }
        /// <summary>
        /// Counts demand rows in the listed warehouses whose required quantity is still above the
        /// pegged quantity. It counts rows, not quantities. It returns 0 when there is no result or
        /// on any error, and GeneratePlan's loops treat 0 as fully pegged and stop.
        /// </summary>
        private int GetDemandQtyNotPegged(string whsList)
        {
            int returnVal = 0;
            Recordset rectQty = null;
            try 
            {
                // Turns the pipe list into a SQL IN list and doubles any single quotes. For
                // example, "A|B" becomes 'A','B'.
                string whsQryInList = "'" + whsList.Replace("'", "''").Replace("|", "','") + "'";

                rectQty = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                string strQry = "SELECT count(*) Cnt FROM [@LBSIPEGD] PEGD (nolock) "
                    + "WHERE PEGD.U_DemQtyReq > PEGD.U_DemQtyPeg "
                    + " AND PEGD.U_DemWhsCode IN (" + whsQryInList + ") ";

                rectQty.DoQuery(strQry);
                if (rectQty.EoF)
                {
                    return 0;
                }

                returnVal = int.Parse(rectQty.Fields.Item("Cnt").Value.ToString());

                return returnVal;
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return 0;
            }
            finally
            {
                object comObj = rectQty;
                _calralorCommon.ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Overload used outside the pegging passes. It passes pass 0, so no pass suffix is added.
        /// </summary>
        private bool UpdateProgressBar(ref ProgressBar progressBar, string whsList, string msg, int level, bool increment) //Full Plan
        {
            UpdateProgressBar(ref progressBar, whsList, msg, level, increment, 0);

            return true;
        }
        /// <summary>
        /// Optionally adds one to the bar and sets its text with suffixes. For example, with
        /// PlanByWhs "Y", warehouse "01", level 3 and pass 2, "Pegging Supplies to Demands" becomes
        /// "Pegging Supplies to Demands (Whs: 01) (level: 3) (pass: 2)".
        /// </summary>
        private bool UpdateProgressBar(ref ProgressBar progressBar, string whsList, string msg, int level, bool increment, int pass)
        {
            try
            {
                // pB is a local copy of the reference, so setting it to null later does not clear
                // the caller's progress bar. A null bar makes the property access throw, and that
                // exception is caught below.
                var pB = progressBar;
                if (increment)
                {
                    pB.Value += 1;
                }

                // The warehouse suffix is shown only when planning by warehouse and only when a
                // list was given. Callers pass "" for steps that cover all warehouses.
                if (ParamRec.PlanByWhs.ToUpper() == "Y"
                    && whsList.Length > 0)
                {
                    msg = msg + " (Whs: " + whsList + ")";
                }

                if (level > 0)
                {
                    msg = msg + " (level: " + level + ")";
                }
                if (pass > 0)
                {
                    msg = msg + " (pass: " + pass + ")";
                }

                pB.Text = msg;
                pB = null;
                return true;
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
        }

        /// <summary>
        /// Builds every demand source before any supply, each one only when its priority in
        /// ParamRec is above 0. On-hand supply has no priority check and is always created. All
        /// steps take the same warehouse list.
        /// </summary>
        private bool CreateSupplyDemand(ref ProgressBar progressBar, ref string whsList)
        {
            try
            {
                if (_displayProgress)
                {
                    progressBar.Maximum = 14;
                }
                
                //First Create Demand
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Sales Order Demand Records", 0, true);
                }
                // Sales orders and quotations use the same builder, and the boolean chooses which
                // document type is read.
                if (ParamRec.SoPri > 0)
                {
                    CreateSalesOrderDemand(whsList, true); //Sales Orders
                }
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Quotation Demand Records", 0, true);
                }
                if (ParamRec.QuPri > 0)
                {
                    CreateSalesOrderDemand(whsList, false); //Quotations
                }
                // Forecast demand is created and then consumed in that order, and both its
                // progress steps appear only when forecasts have a priority.
                if (ParamRec.FcstPri > 0)
                {
                    if (_displayProgress)
                    {
                        UpdateProgressBar(ref progressBar, whsList, "Creating Forecast Demand Records", 0, true);
                    }
                    CreateForecastDemand(whsList); //Forecast
                    if (_displayProgress)
                    {
                        UpdateProgressBar(ref progressBar, whsList, "Processing Forecast Consumption", 0, true);
                    }
                    ConsumeForecastDemand(whsList);
                }

                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Production Order BOM Demand", 0, true);
                }
                if (ParamRec.ProdCPri > 0)
                {
                    CreateProdOrderBomDemand(whsList); //Production Order BOM Demand
                }

                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Safety Stock Demand", 0, true);
                }
                if (ParamRec.SsPri > 0)
                {
                    CreateSafetyStockDemand(whsList);
                }

                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Negative Purchase Order Demand", 0, true);
                }
                // Negative purchase order demand depends on the sales order priority, not on
                // PoPri.
                if (ParamRec.SoPri > 0)
                {
                    CreateNegativePoDemand(whsList);
                }

                //Second Create Supply
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Production Order Supply", 0, true);
                }
                if (ParamRec.ProdOPri > 0)
                {
                    CreateProdOrderSupply(whsList); //Production Order
                }
                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating Purchase Order Supply", 0, true);
                }
                if (ParamRec.PoPri > 0)
                {
                    CreatePurchaseOrderSupply(whsList); //Purchase Order
                }

                if (_displayProgress)
                {
                    UpdateProgressBar(ref progressBar, whsList, "Creating On Hand Supply", 0, true);
                }
                // On-hand supply runs last, after all demand and the other supplies.
                CreateQtyOnHandSupply(whsList); //On Hand
                
                return true;
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
        }
        /// <summary>
        /// Runs the stored database command "LanroVoPegging", passing the last code GetLastUdtCode
        /// returns for the results table and the pipe-separated warehouse list. The list is passed
        /// by ref but is not changed here. A failure returns false, which the callers in this class
        /// do not check.
        /// </summary>
        private bool PerformPegging(ref string whsList)
        {
            SAPbobsCOM.Recordset rectPegging = null;
            try
            {
                rectPegging = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                var cmdPeg = rectPegging.Command;
                cmdPeg.Name = "LanroVoPegging";
                cmdPeg.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGR");
                cmdPeg.Parameters.Item(2).Value = whsList;
                cmdPeg.Execute();
                cmdPeg = null;

                return true;

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                object comObj = rectPegging;
                _calralorCommon.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Runs the stored command "LanroVoCreatePlanSupDem" with the last codes of the supply and
        /// demand tables, the running document number, the warehouses, the level, the demand flag
        /// ("Y" or "N"), the three order priorities, the dock-to-stock days and the calendar
        /// setting.
        /// </summary>
        private bool CreatePlannedSupDem(ref string whsList, int level, string createDemand, ref int planDocNum)
        {
            SAPbobsCOM.Recordset rectDoc = null;
            try
            {
                rectDoc = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                var cmdPlan = rectDoc.Command;
                cmdPlan.Name = "LanroVoCreatePlanSupDem";
                cmdPlan.Parameters.Item(1).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGS");
                cmdPlan.Parameters.Item(2).Value = _calralorCommon.GetLastUdtCode("@LBSIPEGD");
                cmdPlan.Parameters.Item(3).Value = planDocNum;
                cmdPlan.Parameters.Item(4).Value = whsList;
                cmdPlan.Parameters.Item(5).Value = level;
                cmdPlan.Parameters.Item(6).Value = createDemand;
                cmdPlan.Parameters.Item(7).Value = ParamRec.PoPri;
                cmdPlan.Parameters.Item(8).Value = ParamRec.ProdOPri;
                cmdPlan.Parameters.Item(9).Value = ParamRec.ProdCPri;
                cmdPlan.Parameters.Item(10).Value = ParamRec.DockToStockDays;
                cmdPlan.Parameters.Item(11).Value = ParamRec.ProdUseCalendar;
                cmdPlan.Execute();
                cmdPlan = null;

                // The command leaves a marker supply row with code '99999999' that holds the next
                // document number. It is read back into planDocNum and then deleted, so the marker
                // is not present when pegging runs next. If the row is missing, planDocNum keeps
                // its old value. If the value cannot be parsed, TryParse sets planDocNum to 0.
                string strQry = "SELECT U_SupDocNum FROM [@LBSIPEGS] (nolock) WHERE Code = '99999999' ";
                rectDoc.DoQuery(strQry);
                if (rectDoc.EoF == false)
                {
                    int.TryParse(rectDoc.Fields.Item("U_SupDocNum").Value.ToString(), out planDocNum);
                }
                strQry = "DELETE [@LBSIPEGS] with (rowlock) WHERE Code = '99999999' ";
                rectDoc.DoQuery(strQry);
                return true;

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                object comObj = rectDoc;
                _calralorCommon.ReleaseComObject(ref comObj, false);
            }
        }
        
        #endregion
    }
}
