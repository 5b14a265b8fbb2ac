/*
 * Builds and runs a SAP Business One form that shows one planning parameter record and a matrix of
 * warehouses, each with a priority and an active flag. The constructor calls AddEventHandlers and
 * then InitializeForm. InitializeForm loads the form XML, limits the menus, fills the combos,
 * copies the parameter record into user data sources, and reads the warehouse table into both the
 * matrix and the PlanWarehouses list. The user data sources are the shared state: both loads write
 * to them, and each matrix row is added right after its values are written. MenuEvent and
 * ItemEvent then send menu commands and form events to row add and delete, help, and the item
 * event handlers.
 */
namespace LanroVo
{
    using Microsoft.VisualBasic;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using System;
    using System.Windows.Forms;

    public partial class LanroVoGenerate
    {
        /// <summary>
        /// Stays null if AddEx fails in InitializeForm, which is why MenuEvent and ItemEvent check
        /// it against null before using it.
        /// </summary>
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Shared helper passed in by reference; this class uses it for loading form XML, form
        /// unique IDs, status bar messages, exception handling and COM release.
        /// </summary>
        private BraleVex.BraleVex _calralorCommon;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;
        /// <summary>
        /// Name of the embedded XML resource the form layout is loaded from; GetXMLResource
        /// resolves it in InitializeForm.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanGenerateForm.xml";
        private const string _FORM_TYPE = "CALRALOR_MPlan_Gen";
        private const string _MENU_ID = "CALRALOR_MATLPLAN_GENERATE";
        /// <summary>
        /// Value written to U_cWhsAct when ClearDataSourceMatrix resets the row data sources; the
        /// constructor sets it to an empty string.
        /// </summary>
        private string _dfltWhseActive;
        private bool _displayProgress;
        /// <summary>
        /// Starts at 0 in the constructor.
        /// </summary>
        private int _rtClickDelPosRow;
        private LBSIPEGP _lbsipegpRec;
        private LBSIPEGW _lbsipegwRec;
        /// <summary>
        /// Built by LoadMatrixDetails in query order, so entry i goes with matrix row i + 1 and
        /// with U_Hash value i + 1.
        /// </summary>
        private System.Collections.Generic.List<LBSIPEGW> _lbsipegwRecs;
        private BraleVex.CALRALOR_Holiday _holidays;

        /// <summary>
        /// Static, so callers can compare a form type or menu ID with this form's without holding
        /// an instance.
        /// </summary>
        public static string FormType
        {
            get
            {
                return _FORM_TYPE;
            }
        }
        public static string MenuId
        {
            get
            {
                return _MENU_ID;
            }
        }
        /// <summary>
        /// The single parameter record; InitializeForm creates it, and GetMatlPlanParamRecord fills
        /// the header data sources from it.
        /// </summary>
        private LBSIPEGP ParamRec
        {
            get
            {
                return _lbsipegpRec;
            }
            set
            {
                _lbsipegpRec = value;
            }
        }

        /// <summary>
        /// Replaced with a new list on each LoadMatrixDetails call, so its entries always match the
        /// rows loaded last.
        /// </summary>
        private System.Collections.Generic.List<LBSIPEGW> PlanWarehouses
        {
            get
            {
                return _lbsipegwRecs;
            }
            set
            {
                _lbsipegwRecs = value;
            }
        }

        private BraleVex.CALRALOR_Holiday Holidays
        {
            get
            {
                return _holidays;
            }
            set
            {
                _holidays = value;
            }
        }

        /// <summary>
        /// The three dependencies are stored before AddEventHandlers and InitializeForm run,
        /// because both use them.
        /// </summary>
        public LanroVoGenerate(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _dfltWhseActive = "";
            _displayProgress = true;
            _rtClickDelPosRow = 0;
            this._calralorCommon = calralorCommon;
            this._sboCompany = sboCompany;
            this._sboApplication = sboApplication;

            // Event handlers are set up before the form is built, so the events raised while
            // InitializeForm runs can reach this instance.
            AddEventHandlers();
            InitializeForm();
        }

        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams formCreate = null;

            try
            {
                // Instantiate the form
                formCreate = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                // The XML resource text becomes the form definition, and GetNewFormUid gives this
                // form type a UniqueID that ItemEvent later matches against FormUID.
                formCreate.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
                formCreate.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

                try
                {
                    // If AddEx throws, the method returns with _form still null, and the finally
                    // block still releases formCreate.
                    _form = _sboApplication.Forms.AddEx(formCreate);
                }
                catch { return; } // If form already exists.

                // With Find and Add modes off, the menus cannot move the form away from the loaded
                // record; only the row commands stay on.
                _form.EnableMenu("1281", false);		// Find Mode
                _form.EnableMenu("1282", false);		// Add Mode
                _form.EnableMenu("1293", true);         // Delete Row
                _form.EnableMenu("1292", true);         // Add Row
                _form.EnableMenu("772", false);         // Copy To
                _calralorCommon.EnableRecordNavigationMenu(_form, false); // Record Navigation
                _form.EnableMenu("520", true);          // Maximize Form to Fit Screen
                
                // Combos are filled before any data is loaded, so the loaded values have their
                // entries in place.
                FillCombo();
                FillMatrixCombo();

                //Create Holiday instance
                Holidays = new BraleVex.CALRALOR_Holiday(ref _calralorCommon, ref _sboCompany, ref _sboApplication);
            
                // Freezing batches the header and matrix writes below into a single redraw at
                // Freeze(false).
                _form.Freeze(true);

                // Get Parameter Record
                ParamRec = new LBSIPEGP(ref _calralorCommon, ref _sboCompany, ref _sboApplication);
                GetMatlPlanParamRecord();

                // Get Details
                LoadMatrixDetails();

                // Leaving the form in OK mode is what lets the Add Row handler in MenuEvent act at
                // once.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                _form.Freeze(false);
                _form.Visible = true;
                _form.Update();
            }
            catch (Exception ex)
            {
                // On any load failure the form is unfrozen and switched to view mode, so it stays
                // readable but cannot be edited, and the status bar reports the failure.
                _form.Freeze(false);
                _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                _calralorCommon.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // The creation parameters are only needed for AddEx, so they are released here on
                // success, failure or early return.
                object comObject = formCreate;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        // Adds the user defined data source for the options combobox and data area
        private void AddDataSourceToForm()
        {
            try
            {
                // Get a reference to the collection of user-defined data sources
                
                SAPbouiCOM.UserDataSources dataSources = _form.DataSources.UserDataSources;
                // Each UID gets a type and a length; for example, U_Code and U_cWhsCode take up to
                // 8 characters, and U_FcstCd takes up to 16. If an Add throws, the remaining adds
                // are skipped and the exception goes to HandleException.
                dataSources.Add("U_Code", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
                dataSources.Add("U_FcstCd", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 16);
                dataSources.Add("U_POPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_SOPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_QUPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdOPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdCPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_FcstPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_SSPri", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PODSup", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdDSup", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_POExD", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PODelD", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdExD", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdDelD", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_FcstCB", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_FcstCA", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_AlcInvD", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_Dck2Stk", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PByWhs", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_CmbPoQ", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_RndPSup", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_POrdSTy", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_POrdSD", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_PoCal", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_PrdCal", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_PAvail", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_MsgDWhs", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_MsgEOQ", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_MsgOMin", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_MsgMSup", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_MthsAvg", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);

            // LastGen Stats
                dataSources.Add("U_LGenUsr", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // The last generation start and end dates are date typed, and their times are kept
                // as short text.
                dataSources.Add("U_LGenSDt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                dataSources.Add("U_LGenSTm", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_LGenEDt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                dataSources.Add("U_LGenETm", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_LGenEnd", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

            // Matrix Items
                dataSources.Add("U_Hash", SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
                // These five hold the values of the single matrix row being written;
                // LoadMatrixDetails overwrites them for each record before adding a row.
                dataSources.Add("U_Code2",  SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_cWhsCode",  SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
                dataSources.Add("U_cWhsAct",  SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                dataSources.Add("U_cWhsPri",  SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 254);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Resets the row data sources to a blank row: number 0, empty codes, priority 0 and the
        /// active flag from _dfltWhseActive.
        /// </summary>
        private void ClearDataSourceMatrix()
        {
            try
            {
                SAPbouiCOM.UserDataSources dataSources = _form.DataSources.UserDataSources;

            // Matrix Items
                dataSources.Item("U_Hash").ValueEx = "0";
                dataSources.Item("U_Code2").ValueEx = "";
                dataSources.Item("U_cWhsCode").ValueEx = "";
                dataSources.Item("U_cWhsAct").ValueEx = _dfltWhseActive;
                dataSources.Item("U_cWhsPri").ValueEx = "0";
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }


        /// <summary>
        /// Copies each field of ParamRec into the header data source of the same meaning,
        /// converting numeric fields with ToString.
        /// </summary>
        private void GetMatlPlanParamRecord()
        {
            try
            {
                // When GetRecord returns false, no data source is touched, the earlier values
                // stay, and a warning shows in the status bar.
                if (ParamRec.GetRecord())
                {
                    SAPbouiCOM.UserDataSources dataSources = _form.DataSources.UserDataSources;
                    dataSources.Item("U_Code").ValueEx = ParamRec.Code;
                    dataSources.Item("U_FcstCd").ValueEx = ParamRec.FcstCode;
                    // For example, a PoPri of 3 is written as "3" into the short-number data
                    // source U_POPri.
                    dataSources.Item("U_POPri").ValueEx = ParamRec.PoPri.ToString();
                    dataSources.Item("U_SOPri").ValueEx = ParamRec.SoPri.ToString();
                    dataSources.Item("U_QUPri").ValueEx = ParamRec.QuPri.ToString();
                    dataSources.Item("U_FcstPri").ValueEx = ParamRec.FcstPri.ToString();
                    dataSources.Item("U_PrdOPri").ValueEx = ParamRec.ProdOPri.ToString();
                    dataSources.Item("U_PrdCPri").ValueEx = ParamRec.ProdCPri.ToString();
                    dataSources.Item("U_PODSup").ValueEx = ParamRec.PODaysSupply.ToString();
                    dataSources.Item("U_PrdDSup").ValueEx = ParamRec.ProdDaysSupply.ToString();
                    dataSources.Item("U_POExD").ValueEx = ParamRec.PoExpediteDays.ToString();
                    dataSources.Item("U_PODelD").ValueEx = ParamRec.PoDelayDays.ToString();
                    dataSources.Item("U_PrdExD").ValueEx = ParamRec.ProdExpediteDays.ToString();
                    dataSources.Item("U_PrdDelD").ValueEx = ParamRec.ProdDelayDays.ToString();
                    dataSources.Item("U_FcstCB").ValueEx = ParamRec.FcstConBefore.ToString();
                    dataSources.Item("U_FcstCA").ValueEx = ParamRec.FcstConAfter.ToString();
                    dataSources.Item("U_SSPri").ValueEx = ParamRec.SsPri.ToString();
                    dataSources.Item("U_AlcInvD").ValueEx = ParamRec.AllocInvThruDays.ToString();
                    dataSources.Item("U_Dck2Stk").ValueEx = ParamRec.DockToStockDays.ToString();
                    dataSources.Item("U_PByWhs").ValueEx = ParamRec.PlanByWhs;
                    dataSources.Item("U_CmbPoQ").ValueEx = ParamRec.CmbPoQtyForDisc;
                    dataSources.Item("U_RndPSup").ValueEx = ParamRec.RndUpPlanSup;
                    dataSources.Item("U_POrdSTy").ValueEx = ParamRec.PrdOrdSupType;
                    dataSources.Item("U_POrdSD").ValueEx = ParamRec.PrdOrdCParDue;
                    dataSources.Item("U_PoCal").ValueEx = ParamRec.PoUseCalendar;
                    dataSources.Item("U_PrdCal").ValueEx = ParamRec.ProdUseCalendar;
                    dataSources.Item("U_PAvail").ValueEx = ParamRec.ProjAvail;
                    dataSources.Item("U_MsgDWhs").ValueEx = ParamRec.MsgDifWhs;
                    dataSources.Item("U_MsgEOQ").ValueEx = ParamRec.MsgEoq;
                    dataSources.Item("U_MsgOMin").ValueEx = ParamRec.MsgOMin;
                    dataSources.Item("U_MsgMSup").ValueEx = ParamRec.MsgMultSup;
                    dataSources.Item("U_MthsAvg").ValueEx = ParamRec.MthsAvg.ToString();
                    // The last generation stats are assigned as returned by ParamRec, with no
                    // conversion.
                    dataSources.Item("U_LGenSDt").ValueEx = ParamRec.LastGenStDate;
                    dataSources.Item("U_LGenSTm").ValueEx = ParamRec.LastGenStTime;
                    dataSources.Item("U_LGenEDt").ValueEx = ParamRec.LastGenEndDate;
                    dataSources.Item("U_LGenETm").ValueEx = ParamRec.LastGenEndTime;
                    dataSources.Item("U_LGenUsr").ValueEx = ParamRec.LastGenUser;

                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                }
                else
                {
                    _calralorCommon.UpdateStatus("No MatlPlan Parameter record found to load...Please see System Administrator.", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Clears the warehouse matrix and rebuilds it from the warehouse table, one matrix row and
        /// one LBSIPEGW entry for each record.
        /// </summary>
        private void LoadMatrixDetails()
        {
            int Lp;
            int PlanIndex;
            SAPbobsCOM.Recordset rs = null;
            // Lp is the 1-based row number written to U_Hash; three records get 1, 2 and 3.
            Lp = 1;
            PlanIndex = 0;
            PlanWarehouses = new System.Collections.Generic.List<LBSIPEGW>();
            try
            {
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // Rows come back by priority and then by warehouse code, and isnull turns a
                // missing active flag into 'N'.
                string sql = string.Format("SELECT Code, U_WhsCode, U_WhsPri, isnull(U_Active,'N') U_Active FROM [@LBSIPEGW] (nolock) ORDER BY U_WhsPri, U_WhsCode ");

                // The matrix is cleared before the loop, so calling this again replaces the rows
                // instead of appending to them.
                rs.DoQuery(sql);
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific).Clear();
                while (!(rs.EoF))
                {
                    SAPbouiCOM.UserDataSources dataSources;

                    dataSources = _form.DataSources.UserDataSources;
                    PlanWarehouses.Add(new LBSIPEGW(ref _calralorCommon, ref _sboCompany, ref _sboApplication));

                    // The row's values go into the user data sources before AddRow, so the new row
                    // is added while they hold this record's values.
                    dataSources.Item("U_Hash").ValueEx = Lp.ToString();
                    dataSources.Item("U_Code2").ValueEx = rs.Fields.Item("Code").Value.ToString();
                    dataSources.Item("U_cWhsCode").ValueEx = rs.Fields.Item("U_WhsCode").Value.ToString();
                    dataSources.Item("U_cWhsPri").ValueEx = rs.Fields.Item("U_WhsPri").Value.ToString();
                    dataSources.Item("U_cWhsAct").ValueEx = rs.Fields.Item("U_Active").Value.ToString();

                    // The entry just added is the last one, so its index is Count - 1.
                    PlanIndex = PlanWarehouses.Count - 1;
                    PlanWarehouses[PlanIndex].Code = rs.Fields.Item("Code").Value.ToString();
                    PlanWarehouses[PlanIndex].WhsCode = rs.Fields.Item("U_WhsCode").Value.ToString();
                    int whsPri = PlanWarehouses[PlanIndex].WhsPri;
                    // If the priority text does not parse, TryParse sets whsPri to 0, so the entry
                    // gets priority 0.
                    int.TryParse(rs.Fields.Item("U_WhsPri").Value.ToString(), out whsPri);
                    PlanWarehouses[PlanIndex].WhsPri = whsPri;
                    PlanWarehouses[PlanIndex].WhsActive = rs.Fields.Item("U_Active").Value.ToString();

                    // AddRow(1, -1) then appends one row after the last existing row.
                    dataSources = null;

                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific).AddRow(1, -1);

                    Lp = Lp + 1;
                    rs.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // The recordset is released even when the query or the loop throws.
                object recordset = rs;
                _calralorCommon.ReleaseComObject(ref recordset, true);
            }
        }

        /// <summary>
        /// Reacts only before the action and only while this form is the selected one, so menu
        /// commands aimed at other forms pass through unchanged.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (ReferenceEquals(_form, null) == false && _form.Selected)
                {
                    if (pVal.BeforeAction == true)
                    {
                        switch (pVal.MenuUID)
                        {
                        // Record Group
                            case "1292":
                                // Add Row is handled by AddWhsRow only in OK mode; in any other
                                // mode a warning is shown and BubbleEvent stays true, so the
                                // default Add Row still runs.
                                if (_form.Mode== BoFormMode.fm_OK_MODE)
                                {
                                    AddWhsRow();
                                    BubbleEvent = false;
                                }
                                else
                                {
                                    _calralorCommon.UpdateStatus("Screen must be in OK mode to Add and additional line.  Add this record and then right-click and select Add Row.", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                                }
                                break;
                            case "1293":
                                // MessageBox returns the 1-based index of the pressed button. Both
                                // YES (1) and NO (2) cancel the default delete, and only YES calls
                                // DeleteWhsRow.
                                switch (_sboApplication.MessageBox("Do you want to DELETE this row?", 2, "YES", "NO", ""))
                                {
                                    case 1:
                                    // YES
                                        DeleteWhsRow();
                                        BubbleEvent = false;
                                        break;
                                    case 2:
                                    // NO operation
                                        BubbleEvent = false;
                                        break;
                                }
                                break;
                            // Help opens the compiled help file next to the application
                            // executable, at its modules topic, instead of the default help.
                            case "275":
                                _calralorCommon.LaunchHelp(System.Windows.Forms.Application.StartupPath + "\\B1MaterialPlanning.chm", "8_Modules.htm");
                                BubbleEvent = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Sends events for this form only, matched by UniqueID, to handlers chosen by event type
        /// and by before or after action.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (ReferenceEquals(_form, null) == false && _form.UniqueID == FormUID)
                {
                    // Item presses, key downs and unload are handled before the action, so the
                    // handlers can still cancel them through BubbleEvent.
                    if (pVal.BeforeAction == true)
                    {
                        switch(pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                // Dispose runs on unload, before the form is gone.
                                Dispose();
                                break;
                        }
                    }
                    else if (pVal.BeforeAction == false)
                    {
                        // Form activation and clicks are handled after the action, once the
                        // application has processed them.
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }

                }	// End if ReferenceEquails and _form.UniqueID == FormUID
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }
    }
}
