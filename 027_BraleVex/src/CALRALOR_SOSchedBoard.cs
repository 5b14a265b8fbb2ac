/*
 * Shows a sales order schedule screen in the SAP Business One client, with the filters above and a
 * matrix of order lines below. InitializeForm loads the layout from an XML resource, fills the
 * filter combo boxes, sets default filters and runs the first query. Every filter lives in a form
 * user data source. The bound controls write to those sources, and BuildSelectionWhere reads them
 * to build the WHERE text that LoadMatrix adds to a query on ORDR and RDR1. ItemEvent sends button
 * presses, choose-from-list results and document-number link clicks to the handlers, and Refresh
 * reruns LoadMatrix. CreateForm builds the same layout in code, adds its data sources and
 * choose-from-lists, and saves it as XML under _FORM_XML; InitializeForm never calls
 * AddDataSource, so it depends on that saved XML.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;

namespace BraleVex
{
    public partial class CALRALOR_SOSchedBoard
    {
        /// <summary>
        /// The form this instance drives. InitializeForm or CreateForm sets it, every handler reads
        /// it, and Dispose sets it to null on unload. That is why the handlers test it for null
        /// before using it.
        /// </summary>
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Shared helper passed in by the caller. This class uses it for exception reporting,
        /// status bar text, loading and saving form XML, unique form ids and COM release.
        /// </summary>
        private BraleVex _calralorCommon;

        /// <summary>
        /// DI API company, used only to create the recordset that FillCombo queries item groups and
        /// warehouses through.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// UI API application, used to create creation-params objects and to add the form itself.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;

        /// <summary>
        /// Name of the XML resource that InitializeForm loads and CreateForm saves, so both sides
        /// always refer to the same layout.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_SoSchedBoard.xml";
        /// <summary>
        /// Form type of the screen. It is also the key passed to GetNewFormUid and the FormType
        /// that CreateForm sets on its creation params.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_SoSchedBoard";
        private const string _MENU_ID = "CALRALOR_SOSCHBOARD";

        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        public static string MenuId
        {
            get { return _MENU_ID; }
        }

        /// <summary>
        /// The ref parameters are only copied into fields, so if the caller later assigns a
        /// different object to its own variable, this instance keeps the one it received here.
        /// </summary>
        public CALRALOR_SOSchedBoard(ref BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calralorCommon = calralorCommon;
            
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            // Handlers are hooked up before the form exists. ItemEvent tests _form for null and
            // compares the form's unique id first, so events that arrive before InitializeForm
            // sets _form do nothing.
            AddEventHandlers();

            InitializeForm();
        }

        #region "Form Setup"

        /// <summary>
        /// Creates the eleven user data sources that the filter controls bind to and the Schedule
        /// data table with fourteen columns. CreateForm calls it before adding any item, so each
        /// later SetBound and matrix Bind can find the source it names.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                //Title: Adding User Datasources
                //Purpose: To Add User Datasources to Hold Values
                SAPbouiCOM.UserDataSources oUserDataSources = _form.DataSources.UserDataSources;
                // Both delivery-date filters are date sources. BuildSelectionWhere puts their
                // ValueEx strings straight into the ShipDate comparisons.
                oUserDataSources.Add("U_SDelDt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                oUserDataSources.Add("U_EDelDt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                // The customer and item code sources are 15 and 20 characters long, which limits
                // what the bound edit boxes accept.
                oUserDataSources.Add("U_CardCd", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                // These four combo sources hold the selected key, such as "O" or "ALL", not the
                // text shown in the list.
                oUserDataSources.Add("U_SOStat", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources.Add("U_LnStat", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources.Add("U_ItemGrp", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources.Add("U_ItemCd", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
                oUserDataSources.Add("U_Whse", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources.Add("U_SortBy", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources.Add("U_Disp", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // Holds the DocEntry of the matrix row whose document number was clicked.
                // HandleMatrixLinkPressedEvent fills it so the hidden order link button has a key
                // to open.
                oUserDataSources.Add("U_DocEnt", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oUserDataSources = null;

                //Title: Adding Data Tables
                //Purpose: To Help Binding of Data Between Form and its UI Items.
                _form.DataSources.DataTables.Add("Schedule");

                // These column names match the aliases that LoadMatrix selects and the names used
                // in its Bind calls. Renaming one here means renaming it in both places.
                SAPbouiCOM.DataColumns datacols = _form.DataSources.DataTables.Item("Schedule").Columns;
                datacols.Add("RowNum", SAPbouiCOM.BoFieldsType.ft_Text, 254);
                datacols.Add("DocEntry", SAPbouiCOM.BoFieldsType.ft_Text, 254);
                datacols.Add("DocNum", SAPbouiCOM.BoFieldsType.ft_Text, 254);
                datacols.Add("ItemCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                datacols.Add("Dscription", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                datacols.Add("ItmsGrpNam", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                datacols.Add("DocDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                datacols.Add("ShipDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                datacols.Add("WhsCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                // The three quantity columns are float columns because the query returns line
                // quantities and the difference computed for ShipQty.
                datacols.Add("Quantity", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                datacols.Add("ShipQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                datacols.Add("OpenQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                datacols.Add("CardCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                datacols.Add("CardName", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                datacols = null;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Resets ten of the filter sources to empty strings and leaves U_DocEnt as it is. After
        /// this the combos hold "" rather than the "ALL" keys that SetInitialValues writes.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                //Title: Clearing User Datasources
                //Purpose: To Clear the Values Held in User Datasources
                SAPbouiCOM.UserDataSources oUserDataSources = _form.DataSources.UserDataSources;
                oUserDataSources.Item("U_SDelDt").ValueEx = "";
                oUserDataSources.Item("U_EDelDt").ValueEx = "";
                oUserDataSources.Item("U_CardCd").ValueEx = "";
                oUserDataSources.Item("U_SOStat").ValueEx = "";
                oUserDataSources.Item("U_LnStat").ValueEx = "";
                oUserDataSources.Item("U_ItemGrp").ValueEx = "";
                oUserDataSources.Item("U_ItemCd").ValueEx = "";
                oUserDataSources.Item("U_Whse").ValueEx = "";
                oUserDataSources.Item("U_SortBy").ValueEx = "";
                oUserDataSources.Item("U_Disp").ValueEx = "";
                oUserDataSources = null;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Registers two choose-from-lists on the form. CFLITEM serves txtItemCd and CFLBP serves
        /// txtCardCd. One creation-params object is reused for both, with only MultiSelection,
        /// ObjectType and UniqueID set again before the second Add.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromList oCFL = null;
            SAPbouiCOM.ChooseFromListCreationParams oCFLCP = null;
            SAPbouiCOM.ChooseFromListCollection oCFLS = null;
            SAPbouiCOM.Conditions oCons = null;
            SAPbouiCOM.Condition oCon = null;

            oCon = null;
            oCFL = null;
            oCFLCP = null;

            try
            {
                // Lists added through this collection belong to the form, so the UniqueID values
                // set below must differ from each other.
                oCFLS = _form.ChooseFromLists;

                //Item
                oCFLCP = (SAPbouiCOM.ChooseFromListCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_ChooseFromListCreationParams);
                oCFLCP.MultiSelection = false;
                // Object type 4 is items. The ItemCode condition only requires a code, so every item is listed.
                oCFLCP.ObjectType = "4";
                oCFLCP.UniqueID = "CFLITEM";

                oCFL = oCFLS.Add(oCFLCP);
                // Conditions are fetched from the list, changed, and written back with
                // SetConditions. Changing the fetched object alone does not alter the list.
                oCons = oCFL.GetConditions();
                oCon = oCons.Add();

                oCon.Alias = "ItemCode";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_NULL;
                oCon.CondVal = "*";
                oCFL.SetConditions(oCons);

                // The condition objects are released once applied, so the same local variables can
                // hold the second list's objects.
                ReleaseComObject(oCon);
                ReleaseComObject(oCons);
                ReleaseComObject(oCFL);

                //Business Partner
                oCFLCP.MultiSelection = false;
                oCFLCP.ObjectType = "2";
                oCFLCP.UniqueID = "CFLBP";
                
                oCFL = oCFLS.Add(oCFLCP);
                oCons = oCFL.GetConditions();
                oCon = oCons.Add();

                // Only records whose CardType equals "C" appear in the customer picker.
                oCon.Alias = "CardType";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                oCon.CondVal = "C";
                oCFL.SetConditions(oCons);

                ReleaseComObject(oCon);
                ReleaseComObject(oCFL);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Whatever references are still held in the locals go to the release helper, on
                // the normal path and after an exception alike.
                ReleaseComObject(oCon);
                ReleaseComObject(oCons);
                ReleaseComObject(oCFL);
                ReleaseComObject(oCFLS);
                ReleaseComObject(oCFLCP);
            }
        }
           
        /// <summary>
        /// Builds the live form from the XML resource, then runs the setup steps in a set order:
        /// fill the combo lists, write the default filters, turn off menus, load the matrix, show
        /// the form. FillCombo runs before SetInitialValues so the default keys it writes, such as
        /// "O" and "DueDt", match entries already in the lists.
        /// </summary>
        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams refFormCreationParams = null;

            try
            {
                refFormCreationParams = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                // The resource text passes through LoadFormXML before it becomes the creation XML.
                // The form comes from this XML alone, with no call to CreateForm.
                refFormCreationParams.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
                // A fresh unique id from the helper, keyed by _FORM_TYPE. ItemEvent later compares
                // incoming FormUID values with it.
                refFormCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

                try
                {
                    // If AddEx throws, the method returns at once. _form keeps its earlier value,
                    // no combo, default or query step runs, and the finally block still releases
                    // the creation params.
                    _form = _sboApplication.Forms.AddEx(refFormCreationParams);
                }
                catch (Exception ex)
                {
                    return;
                }

                // Blanks the status bar before the setup steps run.
                _calralorCommon.UpdateStatus("", SAPbouiCOM.BoStatusBarMessageType.smt_None);

                FillCombo();

                SetInitialValues();

                // Menu ids 1282 and 1281 are disabled on this form, and the helper turns record
                // navigation off as well.
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                _calralorCommon.EnableRecordNavigationMenu(_form, false);

                // With the defaults just written, the first load shows only open orders, with
                // every line status, item group and warehouse, numbered by due date, one matrix
                // row per order line.
                LoadMatrix();

                // The form becomes visible only after the matrix is filled. An exception anywhere
                // above skips this, puts "Form Load Failed" in the status bar and reports the
                // exception.
                _form.Visible = true;
                _form.Update();
            }
            catch (Exception ex)
            {
                _calralorCommon.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);

                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(refFormCreationParams);
            }
        }

        /// <summary>
        /// Fills the six filter combo boxes. Four get fixed key and description pairs. Item group
        /// and warehouse are read from OITB and OWHS through one recordset, and each of these gets
        /// an "ALL" entry first.
        /// </summary>
        private void FillCombo()
        {
            SAPbouiCOM.ComboBox oComboBox = null;
            SAPbobsCOM.Recordset oRecordSet = null;
            oComboBox = null;
            string sSql;

            try
            {
                //SO STATUS
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSOStat").Specific;

                // "ALL" is the key BuildSelectionWhere tests to skip a filter. "O" and "C" are
                // compared as they are with ORDR.DocStatus and RDR1.LineStatus.
                oComboBox.ValidValues.Add("ALL", "ALL");
                oComboBox.ValidValues.Add("O", "Open");
                oComboBox.ValidValues.Add("C", "Closed");

                ReleaseComObject(oComboBox);
                

                //LINE STATUS
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbLnStat").Specific;

                oComboBox.ValidValues.Add("ALL", "ALL");
                oComboBox.ValidValues.Add("O", "Open");
                oComboBox.ValidValues.Add("C", "Closed");

                ReleaseComObject(oComboBox);

                //SORT BY
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSortBy").Specific;

                // These keys are the exact strings LoadMatrix compares to choose the ROW_NUMBER
                // ordering. The descriptions are only for display.
                oComboBox.ValidValues.Add("DueDt", "Due Date");
                oComboBox.ValidValues.Add("Customer", "Customer");
                oComboBox.ValidValues.Add("ItemGrp", "Item Group");

                ReleaseComObject(oComboBox);

                //DISPLAY
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbDisp").Specific;

                // "S" makes LoadMatrix add the one-line-per-order clause. Any other key, including
                // "I", lists every matching line.
                oComboBox.ValidValues.Add("I", "Items");
                oComboBox.ValidValues.Add("S", "Summary");

                ReleaseComObject(oComboBox);


                //Record Set
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);


                //ITEM GROUP
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbItemGrp").Specific;

                oComboBox.ValidValues.Add("ALL", "ALL");
                // Each group's key is ItmsGrpCod and its description is ItmsGrpNam, so the list is
                // sorted by name while BuildSelectionWhere filters on the code.
                sSql = "SELECT ItmsGrpCod, ItmsGrpNam FROM OITB (nolock) ORDER BY ItmsGrpNam";

                oRecordSet.DoQuery(sSql);
                while (!oRecordSet.EoF)
                {
                    // Each row is added as a key and description pair. The loop ends when EoF is
                    // reached, so an empty table leaves only the "ALL" entry.
                    oComboBox.ValidValues.Add(oRecordSet.Fields.Item("ItmsGrpCod").Value.ToString(), oRecordSet.Fields.Item("ItmsGrpNam").Value.ToString());
                    oRecordSet.MoveNext();
                }

                ReleaseComObject(oComboBox);


                //Warehouse
                oComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific;

                oComboBox.ValidValues.Add("ALL", "ALL");
                // Warehouses are keyed by WhsCode, the value BuildSelectionWhere compares with
                // RDR1.WhsCode, and are shown sorted by WhsName.
                sSql = "SELECT WhsCode, WhsName FROM OWHS (nolock) ORDER BY WhsName";

                oRecordSet.DoQuery(sSql);
                while (!oRecordSet.EoF)
                {
                    oComboBox.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
                    oRecordSet.MoveNext();
                }

                ReleaseComObject(oComboBox);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oComboBox);
                // The recordset gets a final release, unlike the combo box released just above it.
                ReleaseComObject(oRecordSet, true);
            }
        }

        /// <summary>
        /// Writes the starting filter keys into the bound sources, and the combos show them. Dates,
        /// customer and item stay empty, so BuildSelectionWhere adds no condition for them.
        /// </summary>
        private void SetInitialValues()
        {
            try
            {
                SAPbouiCOM.UserDataSources oUserDataSources = _form.DataSources.UserDataSources;

                // "O" means only headers with ORDR.DocStatus = 'O' are listed. The line status,
                // item group and warehouse combos start at "ALL", which adds no condition.
                oUserDataSources.Item("U_SOStat").ValueEx = "O";
                oUserDataSources.Item("U_LnStat").ValueEx = "ALL";
                oUserDataSources.Item("U_ItemGrp").ValueEx = "ALL";
                oUserDataSources.Item("U_Whse").ValueEx = "ALL";
                // "DueDt" chooses numbering by ShipDate then DocNum, and "I" lists each matching
                // line.
                oUserDataSources.Item("U_SortBy").ValueEx = "DueDt";
                oUserDataSources.Item("U_Disp").ValueEx = "I";

                oUserDataSources = null;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }
        
        #endregion

        #region "Event Handlers"

        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                //check if the form is open and selected
                if (_form != null)
                {
                    if ((_form.Selected) && (pVal.BeforeAction == false))
                    {
                        string sMenuUid = pVal.MenuUID;
                    }
                }
            }
            catch (Exception ex)
            {
                _form.Freeze(false);
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Routes the SBO item events for this form. Before the action it handles button presses
        /// and unload. After the action it handles activate, click, resize, choose-from-list and
        /// matrix link presses. BubbleEvent starts true, and only the called handlers can change
        /// it.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if (_form != null)
                {
                    // Events for any other form, including another open instance of this same form
                    // type, fail this unique id test and are ignored.
                    if (_form.UniqueID == FormUID)
                    {
                        if (pVal.BeforeAction)
                        {
                            switch (pVal.EventType)
                            {
                                case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                    HandleItemPressedEvent(FormUID, ref pVal, out BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                    // On unload Dispose drops the form reference, so events
                                    // reaching this instance afterwards fail the null test above.
                                    this.Dispose();
                                    break;
                            }
                        }
                        else
                        {
                            switch (pVal.EventType)
                            {
                                case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                    HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_CLICK:
                                    HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_FORM_RESIZE:
                                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST:
                                    // The choose-from-list result is handled only after the
                                    // action, when SelectedObjects holds the user's choice.
                                    HandleChooseFromListAfterEvent(FormUID, ref pVal, out BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                    HandleMatrixLinkPressedEvent(FormUID, ref pVal, out BubbleEvent);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Handles the three buttons by item id. Button "1" closes the form only when the event's
        /// FormMode is 1. Cancel always closes. Refresh reruns LoadMatrix with whatever the filter
        /// sources hold now.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                string sItemUid = pVal.ItemUID;

                switch (sItemUid)
                {
                    case "1":
                        switch (pVal.FormMode)
                        {
                            //OK
                            case 1:
                                _form.Close();
                                // Setting BubbleEvent to false after Close stops the client's own
                                // processing of button "1".
                                BubbleEvent = false;
                                break;
                        }

                        break;
                    case "Cancel":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Refresh":
                        // Refresh leaves BubbleEvent true. The filters need no separate save
                        // because the bound controls have already written their values to the user
                        // data sources.
                        LoadMatrix();
                        break;
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Copies the chosen code into the filter source of the edit that raised the list. The
        /// value is read from the first column of the first row of SelectedObjects. Nothing is
        /// written unless the action succeeded and that value is not empty.
        /// </summary>
        private void HandleChooseFromListAfterEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent oCFLEvent = null;
            SAPbouiCOM.DataTable oDataTable = null;


            BubbleEvent = true;

            string val = "";

            try
            {
                oCFLEvent = (SAPbouiCOM.IChooseFromListEvent)pVal;

                oDataTable = oCFLEvent.SelectedObjects;

                try
                {
                    // If the user closes the list without choosing, reading SelectedObjects throws
                    // here. The exception is swallowed and val stays "", so the test below skips
                    // the write.
                    val = oDataTable.GetValue(0, 0).ToString();
                }
                catch (Exception ex)
                {
                    // nothing... value of null
                }

                // The code goes to the user data source, not to the edit's Value, and the bound
                // edit shows it from there. Item ids other than the two below change nothing.
                if ((oCFLEvent.ActionSuccess == true) && (val != ""))
                {
                    string sItem = pVal.ItemUID;

                    switch (sItem)
                    {
                        case "txtCardCd":
                            _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = val;
                            break;
                        case "txtItemCd":
                            _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = val;
                            break;
                    }
                }

                // BubbleEvent ends false on every path that reaches this line, whether or not a
                // value was written.
                BubbleEvent = false;

            }
            catch (Exception ex)
            {
                // The form is unfrozen here before the exception is reported.
                _form.Freeze(false);
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oCFLEvent);
                ReleaseComObject(oDataTable);
            }
        }

        /// <summary>
        /// Opens the sales order for a clicked SO # cell. The column's own linked object is
        /// lf_None, so the handler reads DocEntry from the hidden clDocEntry cell on the same row.
        /// It puts that value in U_DocEnt and clicks the hidden lnkDocEnt button, whose linked
        /// object is lf_Order.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // The form stays frozen through the show, click and hide below. The finally block
                // unfreezes it even if the click throws.
                _form.Freeze(true);

                //Internal Document Number
                if ((pVal.ItemUID == "mtxSched") &&
                    (pVal.ColUID == "clDocNum"))
                {
                    //Click Document Entry Link, Opening SO
                    _form.Items.Item("txtDocEnt").Visible = true;
                    _form.Items.Item("lnkDocEnt").Visible = true;

                    // pVal.Row picks the row. For example, a click on row 3 copies row 3's
                    // DocEntry into U_DocEnt, and bound txtDocEnt then holds the key that
                    // lnkDocEnt opens.
                    _form.DataSources.UserDataSources.Item("U_DocEnt").ValueEx = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value.ToString();
                    // The pair is made visible only for this Click call and is hidden again right
                    // after it.
                    _form.Items.Item("lnkDocEnt").Click(BoCellClickType.ct_Regular);
                    
                    _form.Items.Item("txtDocEnt").Visible = false;
                    _form.Items.Item("lnkDocEnt").Visible = false;
                }

            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        #endregion

        /// <summary>
        /// Reloads the schedule. It clears the matrix, builds a SELECT whose RowNum ordering
        /// follows the Sort By key, adds the WHERE text from BuildSelectionWhere and, in summary
        /// mode, a one-line-per-order clause. It runs the query into Schedule, binds each matrix
        /// column to its data table column and loads the rows.
        /// </summary>
        private void LoadMatrix()
        {
            string sSql = "";
            string sWhereClause = "";
            string sWhereClauseSum = "";

            try
            {
                // The form stays frozen while the matrix is cleared and refilled. The finally
                // block unfreezes it on every path.
                _form.Freeze(true);

                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Clear();

                //Build Query
                string sSortBy = _form.DataSources.UserDataSources.Item("U_SortBy").ValueEx;

                // RowNum comes from ROW_NUMBER, with DocNum as the tie-breaker in every branch.
                // For example, under DueDt, two lines that ship on the same day from orders 105
                // and 103 are numbered with order 103 first.
                if (sSortBy == "DueDt")
                    sSql = "SELECT cast(row_number() OVER(ORDER BY RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                else if (sSortBy == "Customer")
                    sSql = "SELECT cast(row_number() OVER(ORDER BY ORDR.CardCode, RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                else if (sSortBy == "ItemGrp")
                    sSql = "SELECT cast(row_number() OVER(ORDER BY OITB.ItmsGrpNam, RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                
                //Select Info
                sSql = sSql + "       ORDR.DocEntry, ORDR.DocNum, RDR1.ItemCode, RDR1.Dscription,        OITB.ItmsGrpNam, ORDR.DocDate, RDR1.ShipDate, RDR1.WhsCode,        RDR1.Quantity, (RDR1.Quantity - RDR1.OpenQty) as 'ShipQty',        RDR1.OpenQty, ORDR.CardCode, ORDR.CardName " +

                "FROM ORDR (nolock) " +
                    "INNER JOIN RDR1 (nolock) ON RDR1.DocEntry = ORDR.DocEntry " +
                    "LEFT JOIN OITM (nolock) ON OITM.ItemCode = RDR1.ItemCode " +
                    "LEFT JOIN OITB (nolock) ON OITB.ItmsGrpCod = OITM.ItmsGrpCod ";


                //SELECTION
                //////////////////////////////////////////////////////////////////
                BuildSelectionWhere(ref sWhereClause, ref sWhereClauseSum);

                sSql = sSql + sWhereClause;
                //////////////////////////////////////////////////////////////////

                string sDisp = _form.DataSources.UserDataSources.Item("U_Disp").ValueEx;

                //DISPLAY
                //////////////////////////////////////////////////////////////////
                if (sDisp == "S")
                {
                    sSql = sSql + "AND RDR1.VisOrder =    (SELECT MIN(RDR1B.VisOrder)     FROM RDR1 RDR1B (nolock)     LEFT JOIN OITM OITMB (nolock) ON OITMB.ItemCode = RDR1B.ItemCode     WHERE RDR1B.DocEntry = RDR1.DocEntry " + sWhereClauseSum + ") ";
                }
                //////////////////////////////////////////////////////////////////

                //ExecuteQuery
                _form.DataSources.DataTables.Item("Schedule").ExecuteQuery(sSql);

                //Bind Matrix Columns
                SAPbouiCOM.Columns mtxCols = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns;

                // Each matrix column is bound to the Schedule column of the same meaning. The data
                // table names here must match both the AddDataSource columns and the SELECT
                // aliases.
                mtxCols.Item("clHash").DataBind.Bind("Schedule", "RowNum");
                mtxCols.Item("clDocEntry").DataBind.Bind("Schedule", "DocEntry");
                mtxCols.Item("clDocNum").DataBind.Bind("Schedule", "DocNum");
                mtxCols.Item("clItemCd").DataBind.Bind("Schedule", "ItemCode");
                mtxCols.Item("clItemNm").DataBind.Bind("Schedule", "Dscription");
                mtxCols.Item("clItemGrp").DataBind.Bind("Schedule", "ItmsGrpNam");
                mtxCols.Item("clOrdDt").DataBind.Bind("Schedule", "DocDate");
                mtxCols.Item("clDelDt").DataBind.Bind("Schedule", "ShipDate");
                mtxCols.Item("clWhse").DataBind.Bind("Schedule", "WhsCode");
                mtxCols.Item("clOrdQty").DataBind.Bind("Schedule", "Quantity");
                mtxCols.Item("clShipQty").DataBind.Bind("Schedule", "ShipQty");
                mtxCols.Item("clRemQty").DataBind.Bind("Schedule", "OpenQty");
                mtxCols.Item("clCardCd").DataBind.Bind("Schedule", "CardCode");
                mtxCols.Item("clCardNm").DataBind.Bind("Schedule", "CardName");

                //release mtx columns
                mtxCols = null;

                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).LoadFromDataSource();
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Builds the two WHERE fragments from the filter sources. Text and date filters are
        /// skipped when empty, and combo filters are skipped when they hold "ALL". whereClause is
        /// reset first, but whereClauseSum is only appended to, so the caller must pass it in
        /// empty. For example, status "O" and warehouse "01" with every other filter open give
        /// "WHERE 1=1 AND ORDR.DocStatus = 'O' AND RDR1.WhsCode = '01' " and "AND RDR1B.WhsCode =
        /// '01' ".
        /// </summary>
        private void BuildSelectionWhere(ref string whereClause, ref string whereClauseSum)
        {
            try
            {
                whereClause = "WHERE 1=1 ";

                //DATE RANGE
                //////////////////////////////////////////////////////////////////
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx))
                {
                    // Both date bounds are inclusive, and each bound is added to both fragments.
                    // That way summary mode picks its first line only from lines inside the same
                    // date range.
                    whereClause = whereClause + "AND RDR1.ShipDate >= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ShipDate >= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx) + "' ";
                }

                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx))
                {
                    whereClause = whereClause + "AND RDR1.ShipDate <= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ShipDate <= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx) + "' ";
                }
                //////////////////////////////////////////////////////////////////

                //STATUS
                //////////////////////////////////////////////////////////////////
                if (_form.DataSources.UserDataSources.Item("U_SOStat").ValueEx != "ALL")
                    whereClause = whereClause + "AND ORDR.DocStatus = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SOStat").ValueEx) + "' ";

                //////////////////////////////////////////////////////////////////

                //LINE STATUS
                //////////////////////////////////////////////////////////////////
                if (_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx != "ALL")
                {
                    // Line status is added to both fragments so summary mode picks the first line
                    // among lines that have the chosen status.
                    whereClause = whereClause + "AND RDR1.LineStatus = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.LineStatus = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx) + "' ";
                }
                //////////////////////////////////////////////////////////////////

                //ITEM GROUP
                //////////////////////////////////////////////////////////////////
                if (_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx != "ALL")
                {
                    // The item group is compared with OITM.ItmsGrpCod, the combo key. Lines
                    // without an OITM match have a null code there, so they drop out whenever a
                    // group is chosen.
                    whereClause = whereClause + "AND OITM.ItmsGrpCod = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND OITMB.ItmsGrpCod = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ";
                }
                //////////////////////////////////////////////////////////////////

                //CUSTOMER
                //////////////////////////////////////////////////////////////////
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx))
                    whereClause = whereClause + "AND ORDR.CardCode = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx) + "' ";
                //////////////////////////////////////////////////////////////////

                //ITEM
                //////////////////////////////////////////////////////////////////
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx))
                {
                    // The item code is compared exactly in both fragments, and an empty code adds
                    // no condition.
                    whereClause = whereClause + "AND RDR1.ItemCode = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ItemCode = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx) + "' ";
                }
                //////////////////////////////////////////////////////////////////

                //WAREHOUSE
                //////////////////////////////////////////////////////////////////
                if (_form.DataSources.UserDataSources.Item("U_Whse").ValueEx != "ALL")
                {
                    // The warehouse is a line value, so it goes into both fragments and the
                    // summary line comes from the chosen warehouse.
                    whereClause = whereClause + "AND RDR1.WhsCode = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.WhsCode = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ";
                }
                //////////////////////////////////////////////////////////////////
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Returns "" for null and doubles each single quote. For example, O'Brien becomes
        /// O''Brien, so the value stays inside the quoted literal it is placed in.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Passes the object and the finalRelease flag to the helper. The ref argument is this
        /// method's own parameter, so the caller's variable keeps its reference whatever the helper
        /// does to it.
        /// </summary>
        private void ReleaseComObject(object comObject, bool finalRelease = false)
        {
            _calralorCommon.ReleaseComObject(ref comObject, finalRelease);
        }

        #region "Dispose and Create Form"

        /// <summary>
        /// Only drops the form reference. The unload event that calls it lets the client close the
        /// form itself, and afterwards ItemEvent ignores this instance because _form is null.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Builds the whole layout in code and saves it as XML under _FORM_XML, the resource
        /// InitializeForm loads. Filter labels and controls are placed in three columns, the
        /// schedule matrix below them, and a hidden DocEntry edit and link pair and three buttons
        /// after that. All COM locals are released as the code goes and again in the finally block.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.StaticText oStatic = null;
            SAPbouiCOM.EditText oEdit = null;
            SAPbouiCOM.ComboBox oCombo = null;
            SAPbouiCOM.Button oButton = null;

            //Form
            SAPbouiCOM.Matrix oMatrix = null;
            SAPbouiCOM.Columns oColumns = null;
            SAPbouiCOM.Column oColumn = null;
            SAPbouiCOM.LinkedButton oLink = null;

            SAPbouiCOM.Item oItem = null;

            SAPbouiCOM.FormCreationParams oCreationParams = null;

            oCombo = null;
            oButton = null;
            oMatrix = null;
            oColumns = null;
            oColumn = null;
            oLink = null;
            oItem = null;
            oCreationParams = null;

            try
            {
                oCreationParams = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                oCreationParams.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The unique id and FormType come from the same _FORM_TYPE constant InitializeForm
                // uses, so forms built either way answer to the same type.
                oCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
                oCreationParams.FormType = _FORM_TYPE;

                _form = _sboApplication.Forms.AddEx(oCreationParams);
                _form.Title = "B1 Sales Order Schedule Board";
                _form.Width = 750;
                _form.Height = 430;
                _form.AutoManaged = false;
                // The form starts in OK mode, the mode HandleItemPressedEvent checks before button
                // "1" closes it.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Data sources and choose-from-lists must exist before the items below, because
                // SetBound, ChooseFromListUID and the Bind calls refer to them by name.
                AddDataSource();
                AddChooseFromList();

                //Starting Delivery Date
                oItem = _form.Items.Add("lblSDelDt", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 115;
                oItem.Top = 10;
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Starting Delivery Date";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtSDelDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 125;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblSDelDt";
                // Typing a filter value does not change the form mode, so the form stays in OK
                // mode and button "1" still closes it.
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                // An empty table name binds the edit to user data source U_SDelDt, which
                // BuildSelectionWhere reads.
                oEdit.DataBind.SetBound(true, "", "U_SDelDt");
                ReleaseComObject(oEdit);
                ReleaseComObject(oItem);

                //Ending Delivery Date
                oItem = _form.Items.Add("lblEDelDt", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 115;
                oItem.Top = 25;
                oItem.LinkTo = "lblSDelDt";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Ending Delivery Date";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtEDelDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 125;
                oItem.Width = 80;
                oItem.Top = 25;
                oItem.LinkTo = "lblEDelDt";
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_EDelDt");
                ReleaseComObject(oEdit);
                ReleaseComObject(oItem);

                //Customer
                oItem = _form.Items.Add("lblCardCd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblEDelDt";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Customer";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtCardCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 125;
                oItem.Width = 80;
                oItem.Top = 40;
                oItem.LinkTo = "lblCardCd";
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_CardCd");
                // Connects the customer edit to CFLBP. The handler then writes the chosen code
                // into U_CardCd.
                oEdit.ChooseFromListUID = "CFLBP";
                oEdit.ChooseFromListAlias = "CardCode";
                ReleaseComObject(oEdit);
                ReleaseComObject(oItem);

                // Linked button for the customer edit. It opens the business partner whose code is
                // in txtCardCd.
                oItem = _form.Items.Add("lnkCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 110;
                oItem.Width = 15;
                oItem.Top = 40;
                oItem.LinkTo = "txtCardCd";
                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(oLink);
                ReleaseComObject(oItem);

                //Sales Order Status
                oItem = _form.Items.Add("lblSOStat", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Width = 100;
                oItem.Top = 10;
                oItem.LinkTo = "txtSDelDt";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Sales Order Status";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbSOStat", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 315;
                oItem.Width = 100;
                oItem.Top = 10;
                oItem.LinkTo = "lblSOStat";
                oItem.AffectsFormMode = false;
                // DisplayDesc makes the combo show a description such as "Open" while the bound
                // source keeps the key "O".
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_SOStat");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);

                //Line Status
                oItem = _form.Items.Add("lblLnStat", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "lblSOStat";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Line Status";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbLnStat", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 315;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "lblLnStat";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_LnStat");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);

                //Item Group
                oItem = _form.Items.Add("lblItemGrp", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblLnStat";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Item Group";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbItemGrp", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 315;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblItemGrp";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_ItemGrp");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);

                //Item
                oItem = _form.Items.Add("lblItemCd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Width = 85;
                oItem.Top = 55;
                oItem.LinkTo = "lblItemGrp";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Item";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtItemCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 315;
                oItem.Width = 100;
                oItem.Top = 55;
                oItem.LinkTo = "lblItemCd";
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_ItemCd");
                // Connects the item edit to CFLITEM. The handler then writes the chosen code into
                // U_ItemCd.
                oEdit.ChooseFromListUID = "CFLITEM";
                oEdit.ChooseFromListAlias = "ItemCode";
                ReleaseComObject(oEdit);
                ReleaseComObject(oItem);

                //Item Link Button
                oItem = _form.Items.Add("lnkItemCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 300;
                oItem.Width = 15;
                oItem.Top = 55;
                oItem.LinkTo = "txtItemCd";
                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(oLink);
                ReleaseComObject(oItem);


                //Warehouse
                oItem = _form.Items.Add("lblWhse", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Width = 100;
                oItem.Top = 70;
                oItem.LinkTo = "lblItemCd";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Warehouse";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbWhse", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 315;
                oItem.Width = 100;
                oItem.Top = 70;
                oItem.LinkTo = "lblWhse";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_Whse");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);


                //Sort By
                oItem = _form.Items.Add("lblSortBy", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 425;
                oItem.Width = 60;
                oItem.Top = 10;
                oItem.LinkTo = "cmbSOStat";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Sort By";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbSortBy", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 485;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblSortBy";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_SortBy");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);

                //Display By
                oItem = _form.Items.Add("lblDisp", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 425;
                oItem.Width = 60;
                oItem.Top = 25;
                oItem.LinkTo = "cmbSortBy";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Display";
                ReleaseComObject(oStatic);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbDisp", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 485;
                oItem.Width = 80;
                oItem.Top = 25;
                oItem.LinkTo = "lblDisp";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oCombo = (SAPbouiCOM.ComboBox)oItem.Specific;
                oCombo.DataBind.SetBound(true, "", "U_Disp");
                ReleaseComObject(oCombo);
                ReleaseComObject(oItem);


                //Data Grid
                oItem = _form.Items.Add("mtxSched", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                oItem.Left = 10;
                oItem.Height = 265;
                oItem.Top = 95;
                oItem.Width = 725;
                oItem.AffectsFormMode = false;
                oMatrix = (SAPbouiCOM.Matrix)oItem.Specific;
                oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                
                oColumns = oMatrix.Columns;


                //Hash
                oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                ReleaseComObject(oColumn);

                //DocEntry (Hidden)
                oColumn = oColumns.Add("clDocEntry", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                oColumn.Visible = false;
                ReleaseComObject(oColumn);

                //Document Number
                oColumn = oColumns.Add("clDocNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.TitleObject.Caption = "SO #";
                oColumn.Width = 100;
                oColumn.Editable = false;
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(oLink);
                ReleaseComObject(oColumn);

                //Item #
                oColumn = oColumns.Add("clItemCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item";
                oColumn.Width = 100;
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(oLink);
                ReleaseComObject(oColumn);

                //Item Name
                oColumn = oColumns.Add("clItemNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Description";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Item Group
                oColumn = oColumns.Add("clItemGrp", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item Group";
                ReleaseComObject(oColumn);

                //Order Date
                oColumn = oColumns.Add("clOrdDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Order Date";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Delivery Date
                oColumn = oColumns.Add("clDelDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Delivery Date";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Warehouse
                oColumn = oColumns.Add("clWhse", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Whse";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Ordered Quantity
                oColumn = oColumns.Add("clOrdQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Ordered Qty";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Shipped/Delivered Quantity
                oColumn = oColumns.Add("clShipQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Shipped Qty";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Open Quantity
                oColumn = oColumns.Add("clRemQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Remain Qty";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Complete Quantity
                oColumn = oColumns.Add("clCompQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Completed Qty";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);

                //Customer Code
                oColumn = oColumns.Add("clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Cust #";
                oColumn.Width = 100;
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(oLink);
                ReleaseComObject(oColumn);

                //Customer Name
                oColumn = oColumns.Add("clCardNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Customer Name";
                oColumn.Width = 100;
                ReleaseComObject(oColumn);


                ReleaseComObject(oColumn);
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oItem);

                // Edit box one pixel wide, disabled and invisible, bound to U_DocEnt. It holds the
                // key for the order link button below.
                oItem = _form.Items.Add("txtDocEnt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 400;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oItem.LinkTo = "lnkSO";
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_DocEnt");
                ReleaseComObject(oEdit);
                ReleaseComObject(oItem);

                // Hidden linked button of type lf_Order attached to txtDocEnt. Clicking it opens
                // the order whose DocEntry is in that edit.
                oItem = _form.Items.Add("lnkDocEnt", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 395;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtDocEnt";
                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                ReleaseComObject(oLink);
                ReleaseComObject(oItem);

                //OK
                oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 370;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Ok";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                //Cancel
                oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 370;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Cancel";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                //Refresh
                oItem = _form.Items.Add("Refresh", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 655;
                oItem.Top = 370;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Refresh";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                // Saves the finished layout under _FORM_XML, the same name InitializeForm loads,
                // together with the data sources and choose-from-lists added above.
                _calralorCommon.SaveFormXml(_form, _FORM_XML);
                _calralorCommon.UpdateStatus("Dynamic form loaded successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oStatic);
                ReleaseComObject(oEdit);
                ReleaseComObject(oCombo);
                ReleaseComObject(oButton);
                ReleaseComObject(oLink);
                ReleaseComObject(oColumn);
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oItem);
                ReleaseComObject(oCreationParams);
            }
        }

        #endregion
    }
}
