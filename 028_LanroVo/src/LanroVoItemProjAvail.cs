/*
 * Drives a SAP Business One form that shows projected availability rows from the [@LBSIMATLPA]
 * table for one item and warehouse pair at a time. The constructor builds the form from an
 * embedded XML layout, fills the warehouse combo and, when the session holds an item code, opens
 * on that item. Menu and item events are routed into handlers. Record navigation and
 * choose-from-list selection go through LoadRecordFind, which finds the next item and warehouse
 * key with up to three queries and passes it to LoadMatrixHeader. LoadMatrixHeader checks the item
 * in OITM and has LoadMatrix bind the rows into the mtxAvail matrix. The fields _form and _docNum
 * are shared across handlers, and most methods catch their own exceptions and pass them to
 * BraleVex.HandleException tagged with class and method name.
 */
using System;
using System.ComponentModel;
using System.Data;
using SAPbouiCOM;
using BraleVex;
using System.Reflection;
using SAPbobsCOM;
using System.Xml;
using System.IO;

namespace LanroVo
{
    public partial class LanroVoItemProjAvail
    {
        /// <summary>
        /// Name of the embedded form layout: InitializeForm loads it through
        /// BraleVex.GetXMLResource and LoadFormXML, and CreateForm writes the layout it builds in
        /// code under this same name through SaveFormXml.
        /// </summary>
        private static string _FORM_XML = "CALRALOR_MatlPlanProjAvail.xml";
        /// <summary>
        /// Form type handed to GetNewFormUid to produce each instance's unique form ID, and set as
        /// FormType when CreateForm builds the layout; exposed read-only through FormType.
        /// </summary>
        private static string _FORM_TYPE = "CALRALOR_MPlan_ProjAvail";
        /// <summary>
        /// Returned as-is by the MenuID property.
        /// </summary>
        private static string _MENU_ID = "CALRALOR_MATLPLAN_PROJ_AVAIL";

        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        public static string MenuID
        {
            get { return _MENU_ID; }
        }

        /// <summary>
        /// The live form. It stays null if AddEx fails and is set back to null by Dispose;
        /// MenuEvent and ItemEvent test it before doing anything, so a form that was never created
        /// or has been unloaded is ignored.
        /// </summary>
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Carries the clicked matrix cell's text from the before-action half of a link press to
        /// the after-action half, so HandleMatrixLinkPressedEvent can restore the cell or, for the
        /// parent item column, load that item.
        /// </summary>
        private string _docNum;

        /// <summary>
        /// Shared helper used for exception reporting, status bar messages, session variables, form
        /// UIDs, help, XML loading and COM release; held for the life of this instance.
        /// </summary>
        private BraleVex.BraleVex _calralorCommon;

        /// <summary>
        /// DI API company, used here only to create recordsets for the SQL queries.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// UI API application, used to create form and choose-from-list creation parameters and to
        /// add the form itself.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;

        /// <summary>
        /// Stores the shared objects, then calls AddEventHandlers before InitializeForm creates and
        /// shows the form. If the form cannot be added, the instance still exists but _form stays
        /// null, so its handlers do nothing.
        /// </summary>
        public LanroVoItemProjAvail(ref BraleVex.BraleVex calralorCommon,
                                    ref SAPbobsCOM.Company sboCompany,
                                    ref SAPbouiCOM.Application sboApplication)
        {
            // Empty until the first matrix link press fills it.
            _docNum = "";
            _calralorCommon = calralorCommon;

            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            AddEventHandlers();
            InitializeForm();
        }

        #region Form Functions

        /// <summary>
        /// Creates the user data sources the header fields bind to and the Avail data table behind
        /// the matrix. CreateForm calls it before adding any items, because txtItem, txtDesc and
        /// cmbWhs bind to U_Item, U_Desc and U_WhsCode, and the matrix columns bind to Avail.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                //User Datasource
                SAPbouiCOM.UserDataSources uds = _form.DataSources.UserDataSources;

                // U_Item and U_WhsCode together are the key of the record on screen; the Next and
                // Previous handlers read them back as their starting point.
                uds.Add("U_Item", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_WhsCode", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // Receives the OITM item name in LoadMatrixHeader.
                uds.Add("U_Desc", SAPbouiCOM.BoDataType.dt_LONG_TEXT, 254);

                uds = null;


                //Data Table  
                _form.DataSources.DataTables.Add("Avail");

                // These column names are the same strings LoadMatrix selects as aliases and binds
                // the matrix columns to, and CreateForm binds them too, so renaming a column means
                // renaming it in all three places.
                SAPbouiCOM.DataColumns odcAvail = _form.DataSources.DataTables.Item("Avail").Columns;

                odcAvail.Add("U_LineNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                odcAvail.Add("Code", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DueDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                odcAvail.Add("U_PType", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DocNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DocLn", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_Quantity", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                odcAvail.Add("U_ProjOnHand", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                odcAvail.Add("U_Message", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DemParItem", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DemParType", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DemParDocNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                odcAvail.Add("U_DemParDocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

                odcAvail = null;
            }
            catch (Exception ex)
            {
                // Reports with the tag ClassName.MethodName, e.g.
                // LanroVoItemProjAvail.AddDataSource; the catch blocks below use the same pattern.
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                                   this.GetType().Name,
                                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                                   ex);
            }
        }

        /// <summary>
        /// Blanks the item code and description before find mode. U_WhsCode is left untouched, so
        /// the warehouse from the last record stays selected in the combo for the new search.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                SAPbouiCOM.UserDataSources uds = _form.DataSources.UserDataSources;

                uds.Item("U_Item").ValueEx = "";
                uds.Item("U_Desc").ValueEx = "";

                uds = null;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// Populates the form's combos by delegating to FillWarehouseCombo; InitializeForm calls it
        /// once, after navigation has loaded the first record.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                FillWarehouseCombo();
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        private void FillWarehouseCombo()
        {
            SAPbouiCOM.ComboBox cmbWhs = null;
            SAPbobsCOM.Recordset oRecordSet = null;

            try
            {
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                //Buffered Query
                string SQLQuery = "SELECT PA.U_WhsCode, isnull(OWHS.WhsName,'') as 'WhsName' FROM [@LBSIMATLPA] PA (nolock) "
                                + "LEFT JOIN OWHS (nolock) ON OWHS.WhsCode = PA.U_WhsCode "
                                + "GROUP BY PA.U_WhsCode, OWHS.WhsName ORDER BY 'WhsName' ";

                //Execute Buffered Query
                oRecordSet.DoQuery(SQLQuery);

                //Get Item Control
                cmbWhs = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhs").Specific;

                //Add all Whs from the table
                while (!oRecordSet.EoF)
                {
                    // Each row adds the code as the value and the name as the description, e.g.
                    // code W01 named Main appears as Main, since CreateForm sets DisplayDesc on
                    // cmbWhs.
                    SAPbobsCOM.Fields f = oRecordSet.Fields;
                    cmbWhs.ValidValues.Add(f.Item("U_WhsCode").Value.ToString(), f.Item("WhsName").Value.ToString());
                    f = null;
                    oRecordSet.MoveNext();
                }

              }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                // The combo wrapper is released without collect, and the recordset with collect
                // set to true, as in LoadMatrixHeader and LoadRecordFind.
                ReleaseComObject(cmbWhs, false);
                ReleaseComObject(oRecordSet, true);
            }
        }

        /// <summary>
        /// Registers a single-selection choose-from-list with UniqueID CFLOITM and one condition on
        /// ItemCode. CreateForm attaches txtItem to it by that ID with alias ItemCode, so the two
        /// strings must stay in step.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromListCollection oCFLs = null;
            SAPbouiCOM.Conditions oCons = null;
            SAPbouiCOM.Condition oCon = null;
            SAPbouiCOM.ChooseFromList objCFL;
            SAPbouiCOM.ChooseFromListCreationParams oCFLCreationParams;

            oCon = null;
            objCFL = null;
            oCFLCreationParams = null;

            try
            {
                //-------------------------------------
                // Start with CFL for OITM
                //-------------------------------------
                oCFLs = _form.ChooseFromLists;

                oCFLCreationParams = (SAPbouiCOM.ChooseFromListCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_ChooseFromListCreationParams);
                // Single selection only, so HandleChooseFromListEvent reads just row 0 of
                // SelectedObjects.
                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "4";
                oCFLCreationParams.UniqueID = "CFLOITM";

                objCFL = oCFLs.Add(oCFLCreationParams);

                //create conditions
                oCons = objCFL.GetConditions();

                // One condition: ItemCode with co_EQUAL and the value *. The conditions object
                // from GetConditions is a copy, so SetConditions has to be called for it to apply
                // to the list.
                oCon = oCons.Add();
                oCon.Alias = "ItemCode";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                oCon.CondVal = "*";

                objCFL.SetConditions(oCons);
            }

            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                ReleaseComObject(oCon, false);
                ReleaseComObject(oCons, false);
                ReleaseComObject(objCFL, false);
                ReleaseComObject(oCFLs, false);
                ReleaseComObject(oCFLCreationParams, false);
            }
        }

        /// <summary>
        /// Builds the form from the embedded XML under a fresh unique ID, then sets up navigation,
        /// disables the Create new menu, fills the warehouse combo and shows the form. If anything
        /// after AddEx throws, an error status is shown and the exception is reported.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oCreationParams = null;

            try
            {
                //Create New Form
                oCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                // The layout comes through BraleVex.GetXMLResource and LoadFormXML, not through
                // this class's own GetXMLResource.
                oCreationParams.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
                oCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

                try
                {
                    // If AddEx throws, the method returns with _form still null, so the remaining
                    // steps are skipped and both event dispatchers ignore this instance.
                    _form = _sboApplication.Forms.AddEx(oCreationParams);
                }
                catch (Exception ex)
                {
                    //Form with the UID already exists... get out
                    return;
                }

                //Enable the Record Navigation for First \ Last \ Next \ Prev
                InitializeNavigation();

                _form.EnableMenu("1282", false); //Create new

                //Fill Warehouse combo
                FillCombo();

                // Shown only after the first record and the combo have been loaded; Update then
                // redraws it once.
                _form.Visible = true;
                _form.Update();
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);

                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                ReleaseComObject(oCreationParams, false);
            }
        }

        /// <summary>
        /// Enables the First, Last, Next and Previous menus for this form and, when the session
        /// variable U_ItemCode holds a code, opens on that item. LoadRecordFind gets warehouse "",
        /// the exact-match query usually finds nothing, and its fallback takes that item's lowest
        /// warehouse code. An item with no rows at all shows "Record not found."
        /// </summary>
        private void InitializeNavigation()
        {
            try
            {
                _calralorCommon.EnableRecordNavigationMenu(_form, true);

                string itemCode = _calralorCommon.GetSessionVariable(BraleVex.BraleVex.CALRALOR_SessionVariable.U_ItemCode);
                // LoadMatrixHeader writes each displayed item into this session variable, so
                // reopening the form returns to the last item viewed.
                if (itemCode != "")
                {
                    LoadRecordFind(itemCode, "", NavDir.NavSpecific);
                }

            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// Handles menus only while this form is the selected one. Before the action, 275 opens the
        /// help file and stops the default handling, while 519 and 520 pass through with no extra
        /// work. After the action, the navigation and find menus go to their handlers.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // Selected limits handling to the focused form, so menu clicks meant for any other
                // form pass through untouched.
                if ((_form != null) && (_form.Selected))
                {
                    if (pVal.BeforeAction)
                    {
                        String menuUID = pVal.MenuUID;

                        switch (menuUID)
                        {
                            case "519":
                                break;
                            case "520":
                                break;
                            case "275":
                                // The help file is looked up beside the running executable
                                // (StartupPath) and opened at this form's topic; BubbleEvent false
                                // keeps the default handling for this menu from running.
                                _calralorCommon.LaunchHelp(System.Windows.Forms.Application.StartupPath + @"\B1MaterialPlanning.chm", @"11_B1ItemProjectedAvailability.htm");
                                BubbleEvent = false;
                                break;
                        }
                    }
                    else
                    {
                        String menuUID = pVal.MenuUID;

                        switch (menuUID)
                        {
                            //The event sequence is "8" Before, "2" Before, "5" After, "4" After,the "2" before and after nav events
                            case "1288"://Next
                                // Each navigation handler reloads the header and matrix itself and
                                // sets BubbleEvent false.
                                HandleRecordNavNext(out BubbleEvent);
                                break;
                            case "1289"://Previous
                                HandleRecordNavPrev(out BubbleEvent);
                                break;
                            case "1290"://First
                                HandleRecordNavFirst(out BubbleEvent);
                                break;
                            case "1291"://Last
                                HandleRecordNavLast(out BubbleEvent);
                                break;
                            // Find only prepares the header; the search itself starts when the
                            // user presses button 1 while in find mode.
                            case "1281": //Find
                                HandleInitFindMode(out BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                // Unfreezes on every exit, including when no branch ran, so a freeze left behind
                // by a handler does not persist; skipped once the form has been disposed.
                if (_form != null) _form.Freeze(false);
            }
        }

        /// <summary>
        /// Dispatches item events for this form's UniqueID only. Before-action events cover key
        /// down, link press, item press and unload; after-action events cover activate, click, link
        /// press and choose-from-list. The link handler is called in both halves because it swaps
        /// the cell value before the link opens and restores it afterwards.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
          
            try
            {

                // Comparing UniqueID keeps events from other forms, including other instances of
                // this form type, out of these handlers.
                if ((_form != null) && (_form.UniqueID == FormUID))
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            // Unload only clears _form, after which both dispatchers ignore every
                            // later event for this instance.
                            case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                Dispose();
                                break;
                        }
                    }
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                            case SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST:
                                HandleChooseFromListEvent(FormUID, ref pVal, out BubbleEvent);
                                break;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// Leaves BubbleEvent true, so clicks reach the default handling unchanged.
        /// </summary>
        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                string click = pVal.ItemUID;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// Handles button 1 in find mode and the Cancel button. For 1, before the action in find
        /// mode, it puts the form in OK mode, turns a blank item entry into *, writes the value
        /// back to txtItem and sets BubbleEvent false so the default find does not run. Cancel
        /// closes the form and stops the event.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                string ItemUID = pVal.ItemUID;

                if (ItemUID == "1")
                {
                    // pVal.FormMode is an int, so the enum is cast for the comparison.
                    int FormMode = pVal.FormMode;

                    if (FormMode == (int)SAPbouiCOM.BoFormMode.fm_FIND_MODE)
                    {
                        if (pVal.BeforeAction == true)
                        {
                            try
                            {
                                //Get Value
                                string item = ((SAPbouiCOM.EditText)_form.Items.Item("txtItem").Specific).Value;

                                //Set mode to OK
                                _form.Mode = BoFormMode.fm_OK_MODE;

                                //If blank return default query
                                if (String.IsNullOrEmpty(item.Trim()))
                                {
                                    // Example: an entry of three spaces trims to empty and becomes
                                    // *, while an entry of A100 is written back unchanged.
                                    item = "*";
                                }

                                //Set field
                                ((SAPbouiCOM.EditText)_form.Items.Item("txtItem").Specific).Value = item;
                            }
                            catch (Exception ex)
                            {
                            }
                            finally
                            {
                                // Set in finally so the default find is stopped even when reading
                                // or writing txtItem throws; errors from those steps end in the
                                // empty catch above and are not reported.
                                BubbleEvent = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ItemUID == "Cancel")
                    {
                        // Closing raises the form unload event, which reaches Dispose through
                        // ItemEvent.
                        _form.Close();
                        BubbleEvent = false;
                    }

                }
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// No key handling: BubbleEvent stays true, so every key reaches the form.
        /// </summary>
        private void HandleKeyDownEvent(string FormUID, ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// When the form regains focus while txtItem is enabled, it refreshes that field, moves
        /// focus to txtClick (placed at Left 4000 in CreateForm) and disables txtItem and cmbWhs,
        /// putting the header back into its read-only state.
        /// </summary>
        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {

                //Get Items Collection
                SAPbouiCOM.Items items = _form.Items;

                //If Edit Text is present... it means you are not in find mode
                if (items.Item("txtItem").Enabled)
                {
                    items.Item("txtItem").Refresh();
                    // Focus is moved off txtItem before it is disabled, the same order
                    // LoadMatrixHeader uses.
                    items.Item("txtClick").Click();
                    items.Item("txtItem").Enabled = false;
                    items.Item("cmbWhs").Enabled = false;
                }

                //Clean up
                items = null;

            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }

        /// <summary>
        /// Takes the first column of the first selected row as the item code. For txtItem or
        /// btnItem with a successful action, it loads that item with the warehouse currently in
        /// U_WhsCode, using an exact lookup that falls back to the item's lowest warehouse.
        /// BubbleEvent is set false on the normal path.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            SAPbouiCOM.IChooseFromListEvent oCFLEvento = null;
            SAPbouiCOM.DataTable oDataTable = null;

            try
            {
                oCFLEvento = ((SAPbouiCOM.IChooseFromListEvent)(pVal));
                oDataTable = oCFLEvento.SelectedObjects;

                string item = "";

                try
                {
                    // Throws when SelectedObjects has no rows; the catch then shows the first
                    // record in key order, and item stays "".
                    item = oDataTable.GetValue(0, 0).ToString();
                }
                catch (Exception ex)
                {
                    //Item was empty field no row selected, ok
                    this.LoadRecordFind("", "", NavDir.NavFirst);
                }

                // ActionSuccess false skips the load; btnItem is accepted as well as txtItem.
                if (( (pVal.ItemUID == "txtItem") || (pVal.ItemUID == "btnItem") ) && (oCFLEvento.ActionSuccess))
                {
                    this.LoadRecordFind(item, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, NavDir.NavSpecific);
                }

                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                oCFLEvento = null;
                oDataTable = null;
            }
        }

        /// <summary>
        /// Makes each document-number link open the right document. Before the action it saves the
        /// cell text in _docNum and picks the linked object from the row's type column (clType or
        /// clPType); for SO, QU and PO it also puts the hidden DocEntry into the cell. After the
        /// action it restores the saved text and resets the link to lf_None. For clPItem it instead
        /// loads the parent item into this form.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if (pVal.BeforeAction)
                {
                    // Frozen while the cell is rewritten so the temporary DocEntry is not drawn;
                    // the finally at the end unfreezes in both halves.
                    _form.Freeze(true);

                    // Reads the clicked cell in whatever column was pressed, so for clPItem
                    // _docNum holds the parent item code, not a document number.
                    _docNum  = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value;

                    //have to check which column was pressed and what the link should be. Set accordingly.
                    //we want this blank. The matrix editable category is set to editable object type so when we click, it changes to the doc type we clicked
                    //the edit box col ID is doc num 
                    switch (pVal.ColUID)
                    {
                        case "clDocN":
                            {
                                // The row's type code decides the target, e.g. a row of type PO
                                // showing document 1050 with DocEntry 87 has its cell set to 87
                                // while the link opens, then back to 1050 in the after-action
                                // half.
                                string objType = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clType").Cells.Item(pVal.Row).Specific).Value;

                                switch (objType)
                                {
                                    case ("SO"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    case ("QU"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    case ("PO"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    // FCST and the production types set the link target but keep
                                    // the displayed document number in the cell.
                                    case ("FCST"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Forecast;
                                        break;
                                    case ("PRDBOM"):
                                    case ("PRDORD"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                                        break;
                                    // PREQ, WO and any other type leave LinkedObject as it was,
                                    // which is lf_None after the previous press's reset.
                                    case ("PREQ"):
                                        break;
                                    case ("WO"):
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;

                        // Same mapping for the demand-parent columns, with clPType as the type and
                        // clPDocE as the entry.
                        case "clPDocN":
                            {
                                string objType = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPType").Cells.Item(pVal.Row).Specific).Value;

                                switch (objType)
                                {
                                    case ("SO"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    case ("QU"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    case ("PO"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                                        break;
                                    case ("PRDORD"):
                                    case ("PRDBOM"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                                        break;
                                    case ("FCST"):
                                        ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Forecast;
                                        break;
                                    case ("PREQ"):
                                        break;
                                    case ("WO"):
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;

                        case "clDocE":
                            break;

                        case "clPDocE":
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    switch (pVal.ColUID)
                    {
                        // Runs after the link action: the cell shows its document number again and
                        // the link target is cleared, since the next row pressed may have a
                        // different type.
                        case "clDocN":
                        case "clPDocN":

                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = _docNum;
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                            break;

                        // Reloads only when the parent item differs from the item on screen. The
                        // warehouse stays the one in U_WhsCode and LoadMatrixHeader has no
                        // fallback, so a parent item with no rows in that warehouse shows an empty
                        // matrix.
                        case "clPItem":
                            if (_docNum != _form.DataSources.UserDataSources.Item("U_Item").ValueEx)
                            {
                                this.LoadMatrixHeader(_docNum, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx);
                            }

                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                // Unfreezes even when the before-action path threw, so this handler does not leave
                // the form frozen.
                _form.Freeze(false);
            }
        }

        #endregion

        /// <summary>
        /// Looks up the item in OITM and, only when it exists, fills the header data sources, loads
        /// the matrix for the item and warehouse, records the item in the session variable and
        /// locks the header fields. The form is set to OK mode whether or not the item was found,
        /// and an unknown code leaves the previous header and matrix on screen.
        /// </summary>
        private void LoadMatrixHeader(string itemCode, string whsCode) //first run 
        {
            SAPbobsCOM.Recordset oRecordSet = null;

            try
            {
                //Turn it off
                _form.Freeze(true);

                // The query embeds itemCode with each single quote doubled, e.g. AB'C becomes
                // 'AB''C' in the WHERE clause.
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                //Buffered Query
                string SQLQuery = "SELECT OITM.ItemCode, OITM.ItemName FROM OITM (nolock) "
                                + "WHERE OITM.ItemCode = '" + itemCode.Replace("'", "''") + "' ";

                //Execute Buffered Query
                oRecordSet.DoQuery(SQLQuery);

                UserDataSources uds = _form.DataSources.UserDataSources;

                if (!oRecordSet.EoF)
                {
                    //Set the Form Data sources to the Fetch record
                    uds.Item("U_Item").ValueEx = oRecordSet.Fields.Item("ItemCode").Value.ToString();
                    uds.Item("U_Desc").ValueEx = oRecordSet.Fields.Item("ItemName").Value.ToString();
                    uds.Item("U_WhsCode").ValueEx = whsCode;

                    //we need to have the item and wh selected before we populate so the matrix can load correctly.
                    LoadMatrix(itemCode, whsCode);

                    //Update Session(Singleton) variable with current Record View
                    _calralorCommon.UpdateSessionVariable(BraleVex.BraleVex.CALRALOR_SessionVariable.U_ItemCode, oRecordSet.Fields.Item("ItemCode").Value.ToString());

                    try
                    {
                        // Focus goes to txtClick before the header fields are disabled. A failed
                        // click is retried once, and a second failure falls through to the outer
                        // catch, skipping the two disable lines below.
                        _form.Items.Item("txtClick").Click();
                    }
                    catch( Exception ex)
                    {
                       _form.Items.Item("txtClick").Click();
                    }

                    _form.Items.Item("txtItem").Enabled = false;
                    _form.Items.Item("cmbWhs").Enabled = false;
                }

                _form.Mode = BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
               _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                // Unfreezes in every case; the recordset is released with collect set to true.
                _form.Freeze(false);
                ReleaseComObject(oRecordSet, true);
            }
        }

        /// <summary>
        /// Clears mtxAvail, fills the Avail data table with the item's rows for one warehouse,
        /// binds every matrix column to its Avail column and loads the matrix from it. Both codes
        /// are embedded with single quotes doubled. The bindings are set again on each load, keyed
        /// by the column UIDs from the form layout.
        /// </summary>
        private void LoadMatrix(string item, string whsCode)
        {
            SAPbouiCOM.Matrix oMatrix = null;
            SAPbobsCOM.Recordset oRecordSet = null;

            try
            {
                oMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxAvail").Specific;
                // Cleared first, so if the query below throws, the grid is left empty rather than
                // showing the previous item's rows.
                oMatrix.Clear();

                //Buffered Query
                string SQLQuery = "SELECT PA.U_LineNum, PA.Code, "
                    + "(case when year(isnull(PA.U_DueDate,'1901-01-01')) < 1902 then '' else PA.U_DueDate end) U_DueDate, "
                    + "PA.U_PType, (case when isnull(PA.U_DocNum,0) = 0 then '           ' else cast(PA.U_DocNum as nvarchar(11)) end) as 'U_DocNum', "
                    + "PA.U_DocEntry, (case when isnull(PA.U_DocNum,0) = 0 then '           ' else cast(PA.U_DocLn as nvarchar(11)) end) as 'U_DocLn', "
                    + "PA.U_Quantity, PA.U_ProjOnHand, PA.U_Message, PA.U_DemParItem, PA.U_DemParType, "
                    + "(case when isnull(PA.U_DemParDocNum,0) = 0 then '           ' else cast(PA.U_DemParDocNum as nvarchar(11)) end) as 'U_DemParDocNum', "
                    + "PA.U_DemParDocEntry "
                    + "FROM [@LBSIMATLPA] PA (nolock) "
                    + "WHERE PA.U_ItemCode = '" + item.Replace("'", "''") + "' AND PA.U_WhsCode = '" + whsCode.Replace("'", "''") + "' ";

                //Query datatable
                _form.DataSources.DataTables.Item("Avail").ExecuteQuery(SQLQuery);

                //Bind Matrix to datbale
                SAPbouiCOM.Columns odcAvail = oMatrix.Columns;

                // The SQL blanks placeholder values before they reach the grid. A null due date
                // becomes 1901-01-01 through isnull, and any date in a year before 1902 shows as
                // ''. A null or zero U_DocNum turns both Document # and Doc. Line into eleven
                // spaces, e.g. DocNum 0 with DocLn 3 shows two blank cells, while DocNum 512 shows
                // 512 and 3. Parent document numbers are blanked the same way on U_DemParDocNum.
                odcAvail.Item("clHash").DataBind.Bind("Avail", "U_LineNum");
                odcAvail.Item("clCode").DataBind.Bind("Avail", "Code");
                odcAvail.Item("clDueDt").DataBind.Bind("Avail", "U_DueDate");
                odcAvail.Item("clType").DataBind.Bind("Avail", "U_PType");
                odcAvail.Item("clDocN").DataBind.Bind("Avail", "U_DocNum");
                odcAvail.Item("clDocE").DataBind.Bind("Avail", "U_DocEntry");
                odcAvail.Item("clDocLn").DataBind.Bind("Avail", "U_DocLn");
                odcAvail.Item("clQty").DataBind.Bind("Avail", "U_Quantity");
                odcAvail.Item("clPOnHand").DataBind.Bind("Avail", "U_ProjOnHand");
                odcAvail.Item("clMsg").DataBind.Bind("Avail", "U_Message");
                odcAvail.Item("clPItem").DataBind.Bind("Avail", "U_DemParItem");
                odcAvail.Item("clPType").DataBind.Bind("Avail", "U_DemParType");
                odcAvail.Item("clPDocN").DataBind.Bind("Avail", "U_DemParDocNum");
                odcAvail.Item("clPDocE").DataBind.Bind("Avail", "U_DemParDocEntry");

                odcAvail = null;

                //Load Matrix from DataTable through DataBind
                oMatrix.LoadFromDataSource();

                //Resize Columns for readability
                oMatrix.AutoResizeColumns();

            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                ReleaseComObject(oMatrix, false);
            }
        }
        
        #region Dispose Functions
        /// <summary>
        /// Drops the form reference only; after this, MenuEvent and ItemEvent see _form as null and
        /// ignore all further events for this instance.
        /// </summary>
        private void Dispose()
        {
            try
            {
                //Clean Up Variables
                //Form
               _form = null;


            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
        }
        #endregion

        #region Resource Management

        /// <summary>
        /// The resource name is the namespace plus the file name, for example
        /// "LanroVo.CALRALOR_MatlPlanProjAvail.xml" for _FORM_XML. Returns null when the resource
        /// cannot be loaded.
        /// </summary>
        public XmlDocument GetXMLResource(string FileName)
        {
            XmlDocument XDoc = new XmlDocument();
            try
            {
                //Get resource File
                Stream StreamObj = Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType().Namespace + "." + FileName);

                //Load into XML document Object
                XDoc.Load(StreamObj);

                return XDoc;
            }
            catch (Exception ex)
            {

                _calralorCommon.HandleException(String.Format("{0}.{1}", 
                                                   this.GetType().Name, 
                                                   System.Reflection.MethodBase.GetCurrentMethod().Name), 
                                                   ex);
                return null;
            }
        }

        /// <summary>
        /// comObject is a value parameter, so passing it by ref to BraleVex.ReleaseComObject can
        /// change only this local copy, never the caller's variable; collect is forwarded
        /// unchanged.
        /// </summary>
        private void ReleaseComObject(object comObject, bool collect)
        {
            _calralorCommon.ReleaseComObject(ref comObject, collect);
        }
       
        #endregion

        #region Record Navigation
        /// <summary>
        /// Moves to the next warehouse of the current item, else to the next item, else wraps to
        /// the first record. The form is put into OK mode whether or not the move succeeded.
        /// </summary>
        private void HandleRecordNavNext(out bool BubbleEvent)
        {
            //Returns False if failure
            this.LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, NavDir.NavNext);

            //Set to OK mode
            _form.Mode = BoFormMode.fm_OK_MODE;

            BubbleEvent = false;
        }

        /// <summary>
        /// Mirror of Next: the previous warehouse, then the previous item, then a wrap to the last
        /// record.
        /// </summary>
        private void HandleRecordNavPrev(out bool BubbleEvent)
        {
            //Returns False if failure
            this.LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, NavDir.NavPrev);

            //Set to OK mode
            _form.Mode = BoFormMode.fm_OK_MODE;

            BubbleEvent = false;
        }

        /// <summary>
        /// Empty keys, because NavFirst ignores them and takes the lowest item and warehouse pair.
        /// </summary>
        private void HandleRecordNavFirst(out bool BubbleEvent)
        {
            //Return False if failure
            this.LoadRecordFind("", "", NavDir.NavFirst);

            //Set to OK mode
            _form.Mode = BoFormMode.fm_OK_MODE;

            BubbleEvent = false;
        }

        /// <summary>
        /// Takes the highest item and warehouse pair; an empty table gives "Record not found." on
        /// the status bar.
        /// </summary>
        private void HandleRecordNavLast(out bool BubbleEvent)
        {
            //Return False if failure
            this.LoadRecordFind("", "", NavDir.NavLast);

            //Set to OK mode
            _form.Mode = BoFormMode.fm_OK_MODE;

            BubbleEvent = false;
        }

        /// <summary>
        /// Prepares the header for a search: it clears item and description, enables txtItem and
        /// cmbWhs, focuses txtItem and switches to find mode. On failure the form falls back to
        /// view mode. BubbleEvent ends false in every case, so the standard find handling does not
        /// run.
        /// </summary>
        private void HandleInitFindMode(out bool BubbleEvent)
        {
            try
            {
                //Clear out all data fields to enter our Add generic query
                this.ClearDataSource();

                // Enabled before the click below, so txtItem can take focus.
                _form.Items.Item("txtItem").Enabled = true;
                _form.Items.Item("cmbWhs").Enabled = true;

                //Click On needed Edit text
                _form.Items.Item("txtItem").Click();

                //Initiate Find
                _form.Mode = BoFormMode.fm_FIND_MODE;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _form.Mode = BoFormMode.fm_VIEW_MODE;

                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);
            }
            finally
            {
                //Stop Execution of Base Event
                BubbleEvent = false;
            }
        }


        private bool LoadRecordFind(string itemCode, string whsCode, NavDir direction)
        {
            // Stays false until a key has been found and passed to LoadMatrixHeader.
            bool moveSuccess = false;
            SAPbobsCOM.Recordset oRecordSet = null;

            string SQLQuery;
            string SQLOrder = "";
            string SQLBase = "";
            string SQLDynamic = "";

            try
            {

                // Clears the status bar so a "Record not found." from an earlier call does not
                // linger.
                _calralorCommon.UpdateStatus("", BoStatusBarMessageType.smt_None);

                //Base Query
                SQLBase = "SELECT TOP 1 PA.U_ItemCode, PA.U_WhsCode FROM [@LBSIMATLPA] PA (nolock) ";


                //Determine Direction and Set SQL Order String accordingly
                switch (direction)
                {
                    case NavDir.NavFirst:
                        SQLOrder = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                        break;
                    case NavDir.NavLast:
                        SQLOrder = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                        break;
                    // Example with rows (A,W1), (A,W2), (B,W1): Next from (A,W1) finds (A,W2)
                    // here. Next from (A,W2) finds nothing here, and the second query returns
                    // (B,W1). Next from (B,W1) fails both, and the third query wraps to (A,W1).
                    case NavDir.NavNext:
                        SQLDynamic = "WHERE PA.U_ItemCode = '" + itemCode.Replace("'", "''") + "' AND PA.U_WhsCode > '" + whsCode.Replace("'", "''") + "'";
                        SQLOrder = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                        break;
                    case NavDir.NavPrev:
                        SQLDynamic = "WHERE PA.U_ItemCode = '" + itemCode.Replace("'", "''") + "' AND PA.U_WhsCode < '" + whsCode.Replace("'", "''") + "'";
                        SQLOrder = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                        break;
                    // No ORDER BY is needed for an exact key match; a miss falls back to that
                    // item's first warehouse in the second query.
                    case NavDir.NavSpecific:
                        SQLDynamic = "WHERE PA.U_ItemCode = '" + itemCode.Replace("'", "''") + "' AND PA.U_WhsCode = '" + whsCode.Replace("'", "''") + "' ";
                        break;
                }

                //Build Actual Query
                SQLQuery = String.Format("{0} {1} {2}", SQLBase, SQLDynamic, SQLOrder);

                //Get RecordSet
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                //Execute Buffered Query
                oRecordSet.DoQuery(SQLQuery);

                //Verify Not at EOF
                if (oRecordSet.EoF)
                {
                    // Second attempt: Next and Prev move to a neighbouring item, and Specific
                    // drops the warehouse. NavFirst and NavLast match no case and rerun their
                    // unchanged query, which can only come back empty again.
                    switch (direction)
                    {
                        case NavDir.NavNext:
                            SQLDynamic = "WHERE PA.U_ItemCode > '" + itemCode.Replace("'", "''") + "' ";
                            SQLOrder = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;
                        case NavDir.NavPrev:
                            SQLDynamic = "WHERE PA.U_ItemCode < '" + itemCode.Replace("'", "''") + "' ";
                            SQLOrder = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                            break;
                        case NavDir.NavSpecific:
                            SQLDynamic = "WHERE PA.U_ItemCode = '" + itemCode.Replace("'", "''") + "' ";
                            SQLOrder = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;
                    }


                    //Build Actual Query
                    SQLQuery = String.Format("{0} {1} {2}", SQLBase, SQLDynamic, SQLOrder);

                    //Execute Buffered Query
                    oRecordSet.DoQuery(SQLQuery);
                }

                //Verify Not at EOF
                if (oRecordSet.EoF)
                {
                    //at the end, redo the query without the where clause
                    SQLDynamic = "";

                    //Determine Direction and set the Order again for basic search All
                    switch (direction)
                    {
                        case NavDir.NavNext:
                            SQLOrder = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;
                        case NavDir.NavPrev:
                            SQLOrder = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                            break;
                        // Reached for First, Last and Specific when both queries found nothing,
                        // e.g. an empty table or an item code with no rows.
                        default:
                            _calralorCommon.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                            moveSuccess = false;
                            // Returning from inside try still runs the finally, so the recordset
                            // is released on this path too.
                            return moveSuccess;
                    }


                    //Build Actual Query
                    SQLQuery = String.Format("{0} {1} {2}", SQLBase, SQLDynamic, SQLOrder);

                    //Execute Buffered Query
                    oRecordSet.DoQuery(SQLQuery);
                    // Possible only when the table has no rows at all, since the wrap query has no
                    // filter.
                    if (oRecordSet.EoF)
                    {
                        _calralorCommon.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                        moveSuccess = false;
                        return moveSuccess;
                    }
                }

                // LoadMatrixHeader checks OITM itself, so a key whose item is absent there leaves
                // the screen unchanged even though true is returned.
                LoadMatrixHeader(oRecordSet.Fields.Item("U_ItemCode").Value.ToString(),  oRecordSet.Fields.Item("U_WhsCode").Value.ToString());
              
                moveSuccess = true;
            }
            catch (Exception ex)
            {
                //Catch Any errors and Handle
                _calralorCommon.HandleException(String.Format("{0}.{1}",
                                   this.GetType().Name,
                                   System.Reflection.MethodBase.GetCurrentMethod().Name),
                                   ex);

                moveSuccess = false;
            }
            finally
            {
                ReleaseComObject(oRecordSet, true);
            }

            return moveSuccess;
        }

        #endregion

        #region Depreciated Code

        /// <summary>
        /// Builds the form layout entirely in code. It adds the data sources and the CFLOITM list
        /// first, then the header fields, the matrix with fourteen columns bound to Avail, the
        /// off-screen txtClick, and the 1 and Cancel buttons. It then saves the result through
        /// BraleVex.SaveFormXml under _FORM_XML.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.Item oItem;
            SAPbouiCOM.FormCreationParams oCreationPackage = null;
            SAPbouiCOM.StaticText oStatic = null;
            SAPbouiCOM.EditText oEdit = null;
            SAPbouiCOM.ComboBox oComboBox = null;
            SAPbouiCOM.Button oButton;
            SAPbouiCOM.Column oColumn;
            SAPbouiCOM.Columns oColumns;
            SAPbouiCOM.Matrix oMatrix;
            SAPbouiCOM.LinkedButton oLink;

            oItem = null;
            oMatrix = null;
            oColumns = null;
            oColumn = null;
            oButton = null;
            oLink = null;
            try
            {
                // Create a Description
                oCreationPackage = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                oCreationPackage.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                oCreationPackage.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
                oCreationPackage.FormType = _FORM_TYPE;
                _form = _sboApplication.Forms.AddEx(oCreationPackage);

                _form.Title = "B1 Item Projected Availabilty";

                _form.Width = 900;
                _form.Height = 500;
                _form.Top = 10;
                _form.Left = 350;

                // With AutoManaged false, enabling items is left to this class, which is why the
                // handlers enable and disable txtItem and cmbWhs themselves.
                _form.AutoManaged = false;
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Order matters: the items added below bind to U_Item, U_Desc, U_WhsCode and the
                // Avail table, and txtItem refers to the CFLOITM list, so both must exist first.
                AddDataSource();
                AddChooseFromList();

                // Add Static
                oItem = _form.Items.Add("lblItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 10;
                oItem.Width = 50;
                oStatic = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatic.Caption = "Item";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                // Add EditText which will be used as the key for the CFL
                oItem = _form.Items.Add("txtItem", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 10;
                oItem.Width = 150;
                oItem.LinkTo = "lblItem";
                // Starts disabled. HandleInitFindMode enables it for a search, and
                // LoadMatrixHeader and HandleFormActivateEvent disable it again.
                oItem.Enabled = false;
                oEdit = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEdit.DataBind.SetBound(true, "", "U_Item");
                // Now assign the CFL ID we just created.
                oEdit.ChooseFromListUID = "CFLOITM";
                oEdit.ChooseFromListAlias = "ItemCode";
                ReleaseComObject(oEdit, false);
                ReleaseComObject(oItem, false);

                // Linked button just left of txtItem, set to open the item record for the code in
                // txtItem; AffectsFormMode false keeps using it from changing the form mode.
                oItem = _form.Items.Add("lnkItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 75;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "txtItem";
                oLink = ((SAPbouiCOM.LinkedButton)(oItem.Specific));
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(oLink, false);
                ReleaseComObject(oItem, false);

                // Add Static
                oItem = _form.Items.Add("lblDesc", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 25;
                oItem.Width = 75;
                oStatic = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatic.Caption = "Description";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                // Add Description Text
                oItem = _form.Items.Add("txtDesc", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 25;
                oItem.Width = 280;
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;
                oEdit = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEdit.DataBind.SetBound(true, "", "U_Desc");
                ReleaseComObject(oEdit, false);
                ReleaseComObject(oItem, false);

                // Add Static
                oItem = _form.Items.Add("lblWhs", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 380;
                oItem.Top = 10;
                oItem.Width = 60;
                oItem.LinkTo = "txtItem";
                oStatic = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatic.Caption = "Warehouse";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                // Add ComboBox which will be used as the key for the warehouse
                oItem = _form.Items.Add("cmbWhs", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 440;
                oItem.Top = 10;
                oItem.Width = 150;
                oItem.LinkTo = "lblWhs";
                oItem.Enabled = false;
                // DisplayDesc shows the warehouse name that FillWarehouseCombo adds, rather than
                // the code.
                oItem.DisplayDesc = true;
                oComboBox = (SAPbouiCOM.ComboBox)(oItem.Specific);
                oComboBox.DataBind.SetBound(true, "", "U_WhsCode");
                ReleaseComObject(oComboBox, false);
                ReleaseComObject(oItem, false);

                // Add Matrix
                oItem = _form.Items.Add("mtxAvail", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                oItem.Left = 10;
                oItem.Height = 380;
                oItem.Top = 50;
                oItem.Width = 875;
                oItem.AffectsFormMode = false;
                oMatrix = (SAPbouiCOM.Matrix)(oItem.Specific);
                oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;

                oColumns = oMatrix.Columns;

                // Add Line Number Column
                oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.DataBind.Bind("Avail", "U_LineNum");
                ReleaseComObject(oColumn, false);

                // Add code Column Column
                oColumn = oColumns.Add("clCode", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                oColumn.Visible = false;
                oColumn.DataBind.Bind("Avail", "Code");
                ReleaseComObject(oColumn, false);

                // Add Due Column
                oColumn = oColumns.Add("clDueDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 60;
                oColumn.DataBind.Bind("Avail", "U_DueDate");
                ReleaseComObject(oColumn, false);

                // Add Type Column
                oColumn = oColumns.Add("clType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Type";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_PType");
                ReleaseComObject(oColumn, false);

                // Add Document # having a link as an EditText
                oColumn = oColumns.Add("clDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Document #";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_DocNum");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                // Starts with no target; the link handler picks one per row from the type column
                // each time the link is pressed.
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Add Doc Entry Column
                oColumn = oColumns.Add("clDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden but needed: HandleMatrixLinkPressedEvent copies this DocEntry into clDocN
                // for SO, QU and PO rows.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Document Entry";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_DocEntry");
                ReleaseComObject(oColumn, false);

                // Add Doc Line Column
                oColumn = oColumns.Add("clDocLn", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Doc. Line";
                oColumn.Width = 45;
                oColumn.DataBind.Bind("Avail", "U_DocLn");
                ReleaseComObject(oColumn, false);

                // Add Quantity Column
                oColumn = oColumns.Add("clQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Quantity";
                oColumn.Width = 45;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("Avail", "U_Quantity");
                ReleaseComObject(oColumn, false);

                // Add Projected On Hand Column
                oColumn = oColumns.Add("clPOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Projected On Hand";
                oColumn.Width = 60;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("Avail", "U_ProjOnHand");
                ReleaseComObject(oColumn, false);

                // Add Message
                oColumn = oColumns.Add("clMsg", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Message";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_Message");
                ReleaseComObject(oColumn, false);

                // Add Parent Item as a link
                oColumn = oColumns.Add("clPItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Demand Parent Item";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParItem");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                // A linked button with no target; pressing it is handled in code by loading the
                // parent item into this form.
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Add the Parent Type
                oColumn = oColumns.Add("clPType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Type";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParType");
                ReleaseComObject(oColumn, false);

                // Add Parent Doc # as a link
                oColumn = oColumns.Add("clPDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Doc #";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParDocNum");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Add Parent Entry Column
                oColumn = oColumns.Add("clPDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden source of the parent DocEntry, which the link handler copies into clPDocN
                // for SO, QU and PO parents.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Parent DocEntry";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParDocEntry");
                ReleaseComObject(oColumn, false);

                // Released before oItem is reused for the next item.
                ReleaseComObject(oColumns, false);
                ReleaseComObject(oMatrix, false);
                ReleaseComObject(oItem, false);

                // Also add hidden item 
                oItem = _form.Items.Add("txtClick", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 19;
                // Left 4000 puts txtClick outside the visible form area while it stays Visible, so
                // it can take focus whenever txtItem is disabled without the user seeing it.
                oItem.Left = 4000;
                oItem.Top = 440;
                oItem.Width = 15;
                oItem.Visible = true;
                oItem.AffectsFormMode = false;
                ReleaseComObject(oItem, false);

                // Also add Ok Button
                oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 440;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Ok";
                ReleaseComObject(oButton, false);
                ReleaseComObject(oItem, false);


                // Also add a Cancel Button
                oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 440;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Cancel";
                ReleaseComObject(oButton, false);
                ReleaseComObject(oItem, false);

                //Save Form
                _calralorCommon.SaveFormXml(_form, _FORM_XML);

                // Reports success on the status bar after the layout has been written.
                _calralorCommon.UpdateStatus("Dynamic Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(String.Format("{0}.{1}", 
                                                   this.GetType().Name, 
                                                   System.Reflection.MethodBase.GetCurrentMethod().Name), 
                                                   ex);
            }
            finally
            {
                // Releases the last wrapper held by each local, which covers the case where an
                // exception stopped the build partway.
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oComboBox, false);
                ReleaseComObject(oEdit, false);
                ReleaseComObject(oLink, false);
                ReleaseComObject(oButton, false);
                ReleaseComObject(oColumn, false);
                ReleaseComObject(oColumns, false);
                ReleaseComObject(oMatrix, false);
                ReleaseComObject(oItem, false);
                ReleaseComObject(oCreationPackage, false);
            }


        }

        #endregion

        /// <summary>
        /// Direction passed to LoadRecordFind. NavSpecific means an exact item and warehouse lookup
        /// that falls back to the item's first warehouse.
        /// </summary>
        private enum NavDir
        {
            NavFirst = 0,
            NavLast = 1,
            NavNext = 2,
            NavPrev = 3,
            NavSpecific = 4
        }
    }
}
