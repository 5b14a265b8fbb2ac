/*
 * Builds and drives a read-only planning detail form for a single item. The form shows header
 * facts about the item and a matrix of pegging rows read from [@LBSIPEGR], each pairing a demand
 * document with the supply document assigned to it. InitializeForm loads the layout from an
 * embedded XML resource. CreateForm can build the same layout in code and write it out under the
 * same file name. Record-navigation menus, the choose-from-list and parent-item links all go
 * through LoadRecordFind, which resolves an item code and hands it to LoadMatrixHeader.
 * LoadMatrixHeader fills the header data sources, calls LoadMatrix for the rows and records the
 * code as a session variable, which later instances reopen.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Microsoft.VisualBasic;

using SAPbouiCOM;
using SAPbobsCOM;

namespace LanroVo
{
    public partial class LanroVoItemDetail
    {
        /// <summary>
        /// The one form this instance manages. It stays null if AddEx fails, and Dispose sets it
        /// back to null on unload; MenuEvent and ItemEvent test for null so that a closed form is
        /// ignored.
        /// </summary>
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Carries the visible text of a clicked linked-button cell from the before-action half of
        /// a matrix link press to the after-action half, which writes it back. For the parent-item
        /// column it holds the parent item code instead. It starts as an empty string and is
        /// overwritten on every before-action link press.
        /// </summary>
        private string _docNum;
        private BraleVex.BraleVex _calralorCommon;        // Needed for the utility functions
        /// <summary>
        /// Company connection; every recordset used by the record search and the data loads is
        /// created from it.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// UI application handle; used to create form and choose-from-list parameter objects and to
        /// add the form.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;
        #region Constants
        /// <summary>
        /// Name of the embedded layout resource that InitializeForm loads, and the file name
        /// CreateForm passes to SaveFormXml.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanItemDetForm.xml";
        /// <summary>
        /// Form type, exposed through FormType and passed to GetNewFormUid when a unique form ID is
        /// built.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPlan_ItemDet";
        /// <summary>
        /// Menu ID exposed through MenuId; nothing else in this class reads it.
        /// </summary>
        private const string _MENU_ID = "CALRALOR_MATLPLAN_ITEM_DETAIL";
        #endregion
        #region Properties
        /// <summary>
        /// Static, so callers can compare incoming form types without holding an instance.
        /// </summary>
        public static string FormType
        {
            get { return _FORM_TYPE; }
        }
        public static string MenuId
        {
            get { return _MENU_ID; }
        }
        #endregion
        #region Enum
        /// <summary>
        /// Selects how LoadRecordFind picks the item. It can take the first or last code in OITM,
        /// the code after or before a given one, or exactly the given code. The values are only
        /// compared, never stored, so their numbering (0 through 4) has no meaning beyond being
        /// distinct.
        /// </summary>
        private enum NavDir
        {
            NavFirst = 0,
            NavLast,
            NavNext,
            NavPrev,
            NavSpecific
        };
        #endregion
        #region Initialization
        /// <summary>
        /// The fields must be assigned before InitializeForm runs, because it uses _calralorCommon
        /// and _sboApplication straight away. The form is created and shown inside the constructor.
        /// If a session item code exists, that item is already loaded when the constructor returns.
        /// The ref parameters are only read; their values are copied into the fields.
        /// </summary>
        public LanroVoItemDetail(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _docNum = "";
            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            AddEventHandlers();
            InitializeForm();
        }    // Initialize
        /// <summary>
        /// Declares the eleven user data sources the header fields bind to, and the ItemDet data
        /// table behind the matrix. The ItemDet column names must match the aliases returned by
        /// LoadMatrix's query and the names used in its DataBind calls. CreateForm calls this
        /// before adding any item that binds to these sources. A failure part way through is passed
        /// to HandleException, so only the sources added up to that point exist.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // Adding the user datasources
                UserDataSources oDSs = _form.DataSources.UserDataSources;
                // Text sources are short text of length 254; LoadMatrixHeader writes plain strings
                // into them through ValueEx.
                oDSs.Add("U_Item", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_Desc", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_ItemGrp", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_PrcMtd", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_InvItem", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_InvUOM", BoDataType.dt_SHORT_TEXT, 254);
                oDSs.Add("U_LstPlan", BoDataType.dt_SHORT_TEXT, 254);
                // The four stock figures are quantity-typed, so ClearDataSource resets them to "0"
                // rather than to an empty string.
                oDSs.Add("U_QOnHnd", BoDataType.dt_QUANTITY, 254);
                oDSs.Add("U_QCommit", BoDataType.dt_QUANTITY, 254);
                oDSs.Add("U_QOnOrd", BoDataType.dt_QUANTITY, 254);
                oDSs.Add("U_QSStk", BoDataType.dt_QUANTITY, 254);
                oDSs = null;

                // Add the items table
                _form.DataSources.DataTables.Add("ItemDet");
                // "ItemDet" is the table name that LoadMatrix later fills with ExecuteQuery and
                // that every matrix column binds to.
                DataColumns cols = _form.DataSources.DataTables.Item("ItemDet").Columns;
                // RowNum is an integer because LoadMatrix casts row_number() to int for it; it
                // feeds the "#" column.
                cols.Add("RowNum", BoFieldsType.ft_Integer, 254);
                cols.Add("Code", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemDue", BoFieldsType.ft_Date, 254);
                cols.Add("U_DemType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                // DocEntry columns are alphanumeric because HandleMatrixLinkPressedEvent copies
                // their text straight into the linked-button cells.
                cols.Add("U_DemDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemLineNum", BoFieldsType.ft_AlphaNumeric, 254);
                // The three quantity columns are floats and hold the actual demand, required
                // demand and pegged supply quantities of each row.
                cols.Add("U_DemActQty", BoFieldsType.ft_Float, 254);
                cols.Add("U_DemQtyReq", BoFieldsType.ft_Float, 254);
                cols.Add("U_SupQtyPeg", BoFieldsType.ft_Float, 254);
                cols.Add("U_SupType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupLineNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_PegMsg", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParItem", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemWhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupWhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols = null;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // AddDataSource
        /// <summary>
        /// Resets the header fields when find mode starts, emptying the text sources and zeroing
        /// the quantities. The matrix and the ItemDet table are not touched, so the rows of the
        /// previous item stay on screen until another item loads.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                // Adding the user datasources
                UserDataSources oDSs = _form.DataSources.UserDataSources;
                oDSs.Item("U_Item").ValueEx = "";
                oDSs.Item("U_Desc").ValueEx = "";
                oDSs.Item("U_ItemGrp").ValueEx = "";
                oDSs.Item("U_PrcMtd").ValueEx = "";
                oDSs.Item("U_InvItem").ValueEx = "";
                oDSs.Item("U_InvUOM").ValueEx = "";
                oDSs.Item("U_LstPlan").ValueEx = "";
                oDSs.Item("U_QOnHnd").ValueEx = "0";
                oDSs.Item("U_QCommit").ValueEx = "0";
                oDSs.Item("U_QOnOrd").ValueEx = "0";
                oDSs.Item("U_QSStk").ValueEx = "0";
                oDSs = null;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // ClearDataSource
        /// <summary>
        /// Registers a single-selection choose-from-list with ID "CFLOITM", which txtItem refers to
        /// in CreateForm. It carries one ItemCode condition with the value "*". The list has to
        /// exist before the edit field names it, which is why CreateForm calls this ahead of adding
        /// txtItem.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromList oCFL = null;
            ChooseFromListCreationParams oCFLCreationParams = null;
            ChooseFromListCollection oCFLs = null;
            SAPbouiCOM.Condition oCon = null;
            SAPbouiCOM.Conditions oCons = null;

            try
            {
                // Get the chooseFromList collection
                oCFLs = _form.ChooseFromLists;

                // Item list
                oCFLCreationParams = (ChooseFromListCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "4";
                // This ID must equal the ChooseFromListUID set on txtItem; otherwise the field
                // opens no list.
                oCFLCreationParams.UniqueID = "CFLOITM";
                oCFL = oCFLs.Add(oCFLCreationParams);

                // Adding Conditions to CFL1
                oCons = oCFL.GetConditions();
                oCon = null;

                // Add a condition with no relation to the other conditions
                oCon = oCons.Add();
                oCon.Alias = "ItemCode";
                oCon.Operation = BoConditionOperation.co_EQUAL;
                oCon.CondVal = "*";

                // Commit the Conditions to the CFL
                oCFL.SetConditions(oCons);
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                // Every wrapper is released in the finally block, including after an exception. A
                // variable that was never assigned is still null when it is passed here.
                object obj = oCon;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = oCons;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = oCFL;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = oCFLs;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = oCFLCreationParams;
                _calralorCommon.ReleaseComObject(ref obj, false);
            }    // finally
        }    // AddChooseFromList
        /// <summary>
        /// Creates the form from the embedded XML. GetXMLResource on _calralorCommon returns the
        /// document, LoadFormXML turns it into the XmlData string, and GetNewFormUid supplies the
        /// unique ID. Navigation runs next, then the Add menu is disabled and the form is shown. If
        /// AddEx throws, the method returns quietly with _form still null and no status message;
        /// the finally block still releases fParms.
        /// </summary>
        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams fParms = null;
            try
            {
                // Create the form creation parms for the specified XML
                fParms = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                fParms.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
                fParms.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

                // Try to create the window form
                try
                {
                    // The failure is swallowed here, so the outer catch and its "Form Load Failed"
                    // status apply only to errors after the form exists.
                    _form = _sboApplication.Forms.AddEx(fParms);
                }    // try
                catch
                {
                    return;
                }    // catch

                // Runs before Visible is set, so an item restored from the session is loaded while
                // the form is still hidden.
                InitializeNavigation();

                // Do not show the Add option on the record navigation
                _form.EnableMenu("1282", false);

                // Show the window, finally!
                _form.Visible = true;
                // Update redraws the form once it is visible.
                _form.Update();
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                object obj = fParms;
                _calralorCommon.ReleaseComObject(ref obj, false);
            }    // finally
        }    // InitializeForm
        /// <summary>
        /// Turns on the record-navigation menus. It then reads the session item code, which
        /// LoadMatrixHeader stores after each successful load, and reopens that item with
        /// NavSpecific. A new instance of the form therefore starts on the last item viewed. When
        /// the variable is null or empty the form opens blank.
        /// </summary>
        private void InitializeNavigation()
        {
            try
            {
                // Show the record navigation buttons
                _calralorCommon.EnableRecordNavigationMenu(_form, true);

                // Check if we have a session variable
                string lastItemCode = _calralorCommon.GetSessionVariable(BraleVex.BraleVex.CALRALOR_SessionVariable.U_ItemCode);
                if (!string.IsNullOrEmpty(lastItemCode))
                {
                    LoadRecordFind(lastItemCode, NavDir.NavSpecific);
                }    // if
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // InitializeNavigation
        #endregion
        #region Events
        /// <summary>
        /// Acts only while this form exists and is the selected form, so menu clicks meant for
        /// other forms pass through untouched. In the before-action pass it handles only Help,
        /// which opens the help file and blocks the default action. In the after-action pass the
        /// four navigation menus and Find call their handlers, each of which loads data itself.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.Selected)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.MenuUID)
                        {
                            // Add Row and Delete Row are matched only so that they break without
                            // action; BubbleEvent stays true and default handling continues.
                            case "519":    // Add Row
                            case "520":    // Delete Row
                                break;
                            case "275":     // Help
                                {
                                    // Launch the help
                                    _calralorCommon.LaunchHelp(Application.StartupPath + "\\" + "B1MaterialPlanning.chm", "10_B1ItemPlanningDetails.htm");
                                    // Stops the default help action, so only this form's help file
                                    // opens.
                                    BubbleEvent = false;
                                    break;
                                }    // case
                        }    // switch
                    }    // if
                    else
                    {
                        // The after-action pass; each handler sets BubbleEvent to false itself.
                        switch (pVal.MenuUID)
                        {
                            case "1288":    // Next Record
                                HandleRecordNavNext(ref BubbleEvent);
                                break;
                            case "1289":    // Prev Record
                                HandleRecordNavPrev(ref BubbleEvent);
                                break;
                            case "1290":    // First Record
                                HandleRecordNavFirst(ref BubbleEvent);
                                break;
                            case "1291":    // Last Record
                                HandleRecordNavLast(ref BubbleEvent);
                                break;
                            case "1281":    // Find Mode
                                HandleInitFindMode(ref BubbleEvent);
                                break;
                        }    // switch
                    }    // else
                }    // if
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                if (_form != null)
                {
                    // Runs for every menu event this class receives, whether or not the form is
                    // selected. It undoes any Freeze a handler left in place, for example when
                    // LoadMatrixHeader failed part way.
                    _form.Freeze(false);
                }    // if
            }    // finally
        }    // MenuEvent
        /// <summary>
        /// Filters events down to this form's unique ID and splits them by before or after action.
        /// Matrix link presses are sent to the same handler in both passes, because that handler
        /// swaps a cell value before the action and restores it after. The choose-from-list is
        /// handled only after the action, when the selection is available.
        /// </summary>
        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_FORM_UNLOAD:
                                // Dispose only sets _form to null, so from this point ItemEvent
                                // and MenuEvent ignore this instance.
                                this.Dispose();
                                break;
                        }    // switch
                    }    // if
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_FORM_ACTIVATE:     // Form Activating
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_CLICK:     // User clicked on the form
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            // In the after-action pass the event's SelectedObjects table holds the
                            // chosen rows.
                            case BoEventTypes.et_CHOOSE_FROM_LIST:    // ChooseFromList Event - After Action
                                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }    // switch
                    }    // else
                }    // if
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // ItemEvent
        /// <summary>
        /// Reads the clicked item's ID and does nothing else with it.
        /// </summary>
        private void HandleClickEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string item = pVal.ItemUID;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // HandleClickEvent
        /// <summary>
        /// Reacts to two buttons. "1" (Ok) acts only in find mode and only before the action: it
        /// takes the typed code, switches the form to OK mode, writes the code back (an empty entry
        /// becomes "*") and blocks the default press. "Cancel" closes the form and blocks the
        /// default press. FormMode arrives as an int, so the enum value is cast for the comparison.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            string docNum;
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        {
                            // In any mode other than find, the Ok press falls through with no
                            // action and BubbleEvent unchanged.
                            int formMode = pVal.FormMode;
                            switch (formMode)
                            {
                                case (int)SAPbouiCOM.BoFormMode.fm_FIND_MODE:
                                    if (pVal.BeforeAction)
                                    {
                                        try
                                        {
                                            docNum = ((EditText)_form.Items.Item("txtItem").Specific).Value;
                                            // OK mode is set before the value is written back, so
                                            // the write happens outside find mode.
                                            _form.Mode = BoFormMode.fm_OK_MODE;
                                            if (string.IsNullOrEmpty(docNum))
                                            {
                                                // A blank entry is replaced by "*". For example,
                                                // pressing Ok with an empty field writes "*" into
                                                // txtItem.
                                                docNum = "*";
                                            }    // if
                                            ((EditText)_form.Items.Item("txtItem").Specific).Value = docNum;
                                        }    // try
                                        catch (Exception)
                                        {
                                        }    // catch
                                        finally
                                        {
                                            // Set in the finally block, so the default Ok
                                            // processing is blocked even when reading or writing
                                            // the field threw; the empty catch discards that
                                            // exception.
                                            BubbleEvent = false;
                                        }    // finally
                                    }    // if
                                    break;
                            }    // switch
                            break;
                        }    // case
                    case "Cancel":    // Cancel Button
                        {
                            // BubbleEvent is cleared after Close, so the button's default press
                            // handling does not run.
                            _form.Close();
                            BubbleEvent = false;
                            break;
                        }    // case
                }    // switch
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // HandleItemPressedEvent
        /// <summary>
        /// The try block is empty, so key-down events pass through with no effect.
        /// </summary>
        private void HandleKeyDownEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // HandleKeyDownEvent
        /// <summary>
        /// When txtItem is enabled (HandleInitFindMode enables it for find mode), each activation
        /// refreshes the field, moves focus to the hidden txtClick field and disables txtItem.
        /// Focus leaves txtItem before it is disabled; LoadMatrixHeader uses the same order.
        /// </summary>
        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                SAPbouiCOM.Items items = _form.Items;

                // Check if we need to set the focus to the item code field
                if (items.Item("txtItem").Enabled)
                {
                    items.Item("txtItem").Refresh();
                    items.Item("txtClick").Click(BoCellClickType.ct_Regular);
                    items.Item("txtItem").Enabled = false;
                }    // if

                items = null;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // HandleFormActivateEvent
        /// <summary>
        /// Takes the first cell of the selection, row 0 and column 0, as the item code. If reading
        /// it throws, the first item in OITM is loaded instead and val stays empty. Then, when the
        /// event came from txtItem or btnItem and the action succeeded, the code is loaded as a
        /// specific record. BubbleEvent is cleared whenever no exception escapes.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvent = null;
            DataTable oDataTable = null;

            try
            {
                oCFLEvent = (IChooseFromListEvent)pVal;
                oDataTable = oCFLEvent.SelectedObjects;

                string val = "";
                try
                {
                    val = oDataTable.GetValue(0, 0).ToString();
                }    // try
                catch (Exception)
                {
                    // This fallback loads the first item; execution then continues to the
                    // condition below with val still empty.
                    LoadRecordFind("", NavDir.NavFirst);
                }    // catch

                // The non-short-circuit | binds tighter than &&, so the test reads: (txtItem or
                // btnItem) and ActionSuccess.
                if ((pVal.ItemUID == "txtItem") | (pVal.ItemUID == "btnItem") && (oCFLEvent.ActionSuccess == true))
                {
                    LoadRecordFind(val, NavDir.NavSpecific);
                }    // if

                BubbleEvent = false;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                // Only the references are dropped here; neither object is passed to
                // ReleaseComObject.
                oCFLEvent = null;
                oDataTable = null;
            }    // finally
        }    // HandleChooseFromListEvent
        /// <summary>
        /// Before the action, it freezes the form and saves the clicked cell's text in _docNum. It
        /// then reads the same row's type column and sets the link type to match. For most types it
        /// also puts the hidden DocEntry in the cell, so the link opens that document. After the
        /// action, the three document-number columns get _docNum back and their link type is reset
        /// to none. The parent-item column instead loads the clicked parent item into this form.
        /// The finally block always unfreezes.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction)
                {
                    _form.Freeze(true);

                    // Read for every column, before the switch, so _docNum also holds the parent
                    // item code when clDemPItem is pressed.
                    _docNum = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value;

                    switch (pVal.ColUID)
                    {
                        case "clDemDocN":    // Item Demand Document Number so set the value accordingly
                            {
                                // The demand type comes from the clDemType column of the same row
                                // and decides which document kind the link opens.
                                string docType = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemType")).Cells.Item(pVal.Row).Specific).Value;

                                switch (docType)
                                {
                                    // Worked example: a row with type "SO", visible number "1052"
                                    // and DocEntry "310". Before the action the link type becomes
                                    // lf_Order, the cell shows "310" and _docNum holds "1052".
                                    // After the action the cell shows "1052" again and the link
                                    // type is back to lf_None.
                                    case "SO":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_Order;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "QU":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_Quotation;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "PO":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_PurchaseOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    // For this type the link type is set but the cell keeps its
                                    // visible number, because no DocEntry is copied in.
                                    case "FCST":    // 198
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_MemorandumDeliveryNote;
                                        break;
                                    // Production rows are linked as production orders, with the
                                    // DocEntry taken from clDemPDocE's sibling column clDemDocE
                                    // like the other demand types.
                                    case "PRDBOM":  // 202
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_ProductionOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                }    // switch
                                break;
                            }   // case
                        // Supply links read their type from clSupType and their DocEntry from the
                        // hidden clSupDocE column.
                        case "clSupDocN":
                            {
                                string docType = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupType")).Cells.Item(pVal.Row).Specific).Value;

                                switch (docType)
                                {
                                    case "PO":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_PurchaseOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    // Both production type strings share one branch and link as
                                    // production orders.
                                    case "PRDORD":    // 202
                                    case "PRDBOM":  // 202
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_ProductionOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    // No link type is set for these types. The column keeps
                                    // lf_None, set when it was created and reset after every link
                                    // press, and the cell keeps its visible number.
                                    case "PREQ":
                                    case "WO":
                                        break;
                                }    // switch
                                break;
                            }   // case
                        // Parent-document links read their type from clDemPType and their DocEntry
                        // from the hidden clDemPDocE column; the rest follows the demand column.
                        case "clDemPDocN":
                            {
                                string docType = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPType")).Cells.Item(pVal.Row).Specific).Value;

                                switch (docType)
                                {
                                    case "SO":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_Order;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "QU":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_Quotation;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "PO":
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_PurchaseOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "PRDORD":    // 202
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_ProductionOrder;
                                        ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE")).Cells.Item(pVal.Row).Specific).Value;
                                        break;
                                    case "FCST":    // 198
                                        ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_MemorandumDeliveryNote;
                                        break;
                                    // Matched only so that it ends with no link type and no value
                                    // swap.
                                    case "WO":
                                        break;
                                }    // switch
                                break;
                            }   // case
                    }    // switch
                }    // if
                else
                {
                    // After-action pass; the form is still frozen from the before-action pass when
                    // it reaches here.
                    switch (pVal.ColUID)
                    {
                        case "clDemDocN":
                        case "clSupDocN":
                        case "clDemPDocN":
                            {
                                ((EditText)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).Cells.Item(pVal.Row).Specific).Value = _docNum;
                                ((LinkedButton)((Column)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID)).ExtendedObject).LinkedObject = BoLinkedObject.lf_None;
                                break;
                            }   // case
                        case "clDemPItem":
                            {
                                // Skips the reload when the parent item is the item already shown.
                                // For example, pressing parent "A200" while "A100" is loaded
                                // reloads the form with A200.
                                if (_docNum != _form.DataSources.UserDataSources.Item("U_Item").ValueEx)
                                {
                                    // Goes directly to LoadMatrixHeader rather than through
                                    // LoadRecordFind. An unknown code therefore leaves the header
                                    // and rows unchanged and shows no "Record not found." message.
                                    LoadMatrixHeader(_docNum);
                                }    // if
                                break;
                            }   // case
                    }    // switch
                }    // else
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                if (_form != null)
                {
                    _form.Freeze(false);
                }    // if
            }    // finally
        }    // HandleMatrixLinkPressedEvent
        #endregion
        #region DataLoad
        private void LoadMatrixHeader(string itemCode)
        {
            Recordset recSet = null;
            try
            {
                // Frozen while the sources and matrix change; it is unfrozen inside the success
                // path before the focus clicks, and again in the finally block.
                _form.Freeze(true);
                recSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Single quotes in the code are doubled before it is embedded, so an item code O'X
                // becomes 'O''X' in the SQL.
                string query = "SELECT OITM.ItemCode, OITM.ItemName, OITB.ItmsGrpNam, OITM.PrcrmntMtd, OITM.InvntItem, OITM.InvntryUOM, "
                    + "       (SELECT sum(isnull(OITW.OnHand,0)) "
                    + "        FROM OITW (nolock) "
                    + "        INNER JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW.WhsCode "
                    + "        WHERE OITW.ItemCode = OITM.ItemCode) as 'OnHand', "
                    + "       (SELECT sum(isnull(OITW.IsCommited,0)) "
                    + "        FROM OITW (nolock) "
                    + "        INNER JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW.WhsCode "
                    + "        WHERE OITW.ItemCode = OITM.ItemCode) as 'IsCommited', "
                    + "       (SELECT sum(isnull(OITW.OnOrder,0)) "
                    + "        FROM OITW (nolock) "
                    + "        INNER JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW.WhsCode "
                    + "        WHERE OITW.ItemCode = OITM.ItemCode) as 'OnOrder', "
                    + "       (SELECT sum(isnull(OITW.U_LBSISSQ,0)) "
                    + "        FROM OITW (nolock) "
                    + "        INNER JOIN [@LBSIPEGW] PEGW (nolock) ON PEGW.U_WhsCode = OITW.WhsCode "
                    + "        WHERE OITW.ItemCode = OITM.ItemCode) as 'U_LBSISSQ',"
                    + " (SELECT TOP 1 convert(varchar(20),[@LBSIPEGR].U_PegDate,120) FROM [@LBSIPEGR] (nolock)  "
                    + "  WHERE [@LBSIPEGR].U_ItemCode = OITM.ItemCode) AS PegDate"
                    + " FROM OITM (nolock) "
                    + "LEFT JOIN OITB (nolock) ON OITB.ItmsGrpCod = OITM.ItmsGrpCod "
                    + "WHERE OITM.ItemCode = '" + itemCode.Replace("'", "''") + "' "
                    + "ORDER BY OITM.ItemCode ";
                recSet.DoQuery(query);

                // No matching item leaves every header source and the matrix as they were.
                if (!recSet.EoF)
                {
                    UserDataSources oDSs = _form.DataSources.UserDataSources;
                    oDSs.Item("U_Item").ValueEx = recSet.Fields.Item("ItemCode").Value.ToString();
                    oDSs.Item("U_Desc").ValueEx = recSet.Fields.Item("ItemName").Value.ToString();
                    oDSs.Item("U_ItemGrp").ValueEx = recSet.Fields.Item("ItmsGrpNam").Value.ToString();
                    oDSs.Item("U_InvItem").ValueEx = recSet.Fields.Item("InvntItem").Value.ToString();
                    oDSs.Item("U_InvUOM").ValueEx = recSet.Fields.Item("InvntryUOM").Value.ToString();

                    string prcrmntMtd = recSet.Fields.Item("PrcrmntMtd").Value.ToString();
                    // "B" becomes "Buy" and "M" becomes "Make". Any other value leaves U_PrcMtd
                    // holding whatever the previous item set.
                    if (prcrmntMtd == "B")
                    {
                        oDSs.Item("U_PrcMtd").ValueEx = "Buy";
                    }    // if
                    else if (prcrmntMtd == "M")
                    {
                        oDSs.Item("U_PrcMtd").ValueEx = "Make";
                    }    // else if

                    oDSs.Item("U_QOnHnd").ValueEx = recSet.Fields.Item("OnHand").Value.ToString();
                    oDSs.Item("U_QCommit").ValueEx = recSet.Fields.Item("IsCommited").Value.ToString();
                    oDSs.Item("U_QOnOrd").ValueEx = recSet.Fields.Item("OnOrder").Value.ToString();
                    oDSs.Item("U_QSStk").ValueEx = recSet.Fields.Item("U_LBSISSQ").Value.ToString();

                    // PegDate comes back as a style-120 string (year-month-day, 24-hour time), or
                    // empty when the item has no [@LBSIPEGR] row.
                    if (string.IsNullOrEmpty(recSet.Fields.Item("PegDate").Value.ToString()))
                    {
                        _form.DataSources.UserDataSources.Item("U_LstPlan").ValueEx = "";
                    }    // if
                    else
                    {
                        // DateTime.Parse uses the current culture; the value is then shown as
                        // month/day/year with 24-hour hours and minutes.
                        DateTime lstPlan = DateTime.Parse(recSet.Fields.Item("PegDate").Value.ToString());
                        _form.DataSources.UserDataSources.Item("U_LstPlan").ValueEx = lstPlan.ToString("M/d/yyyy HH:mm");
                    }    // else
                    // Uses the code as stored in OITM, not the argument, for the matrix and the
                    // session variable.
                    LoadMatrix(recSet.Fields.Item("ItemCode").Value.ToString());
                    // Stored so that InitializeNavigation in the next form instance reopens this
                    // item.
                    _calralorCommon.UpdateSessionVariable(BraleVex.BraleVex.CALRALOR_SessionVariable.U_ItemCode, recSet.Fields.Item("ItemCode").Value.ToString());
                    _form.Freeze(false);
                    // The focus move and the disabling are attempted once more in the catch; a
                    // second failure goes to the outer catch, which skips the oDSs cleanup.
                    try
                    {
                        _form.Items.Item("txtClick").Click(BoCellClickType.ct_Regular);
                        _form.Items.Item("txtItem").Enabled = false;
                    }    // try
                    catch (Exception)
                    {
                        _form.Items.Item("txtClick").Click(BoCellClickType.ct_Regular);
                        _form.Items.Item("txtItem").Enabled = false;
                    }    // catch

                    oDSs = null;
                }    // if
                // Set even when no item matched, so the form always leaves find mode after a
                // lookup.
                _form.Mode = BoFormMode.fm_OK_MODE;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                _form.Freeze(false);
                object obj = recSet;
                // The recordset is released with true, unlike the UI wrappers, which pass false.
                _calralorCommon.ReleaseComObject(ref obj, true);
            }    // finally
        }    // LoadMatrixHeader
        private void LoadMatrix(string item)
        {
            SAPbouiCOM.Matrix oMatrix = null;
            Recordset recSet = null;
            try
            {
                oMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxItemDet").Specific;
                // Clears the matrix so that an item with no pegging rows shows an empty grid
                // instead of the previous item's rows.
                oMatrix.Clear();

                // When a document number is null or zero, the number and its line number are both
                // replaced by a string of spaces, so those cells look blank rather than showing 0.
                // The demand line number is blanked by testing U_DemDocNum, and the supply line
                // number by testing U_SupDocNum.
                string query = "SELECT cast(row_number() OVER(ORDER BY PEGR.U_DemDue, PEGR.U_DemType, PEGR.U_DemDocNum, PEGR.U_DemLineNum) as int) AS RowNum, "
                    + "       PEGR.Code, PEGR.U_DemDue, PEGR.U_DemType, "
                    + "       (case when isnull(PEGR.U_DemDocNum,0) = 0 then '           ' else cast(PEGR.U_DemDocNum as nvarchar(11)) end) as 'U_DemDocNum', "
                    + "       PEGR.U_DemDocEntry, "
                    + "       (case when isnull(PEGR.U_DemDocNum,0) = 0 then '           ' else cast(PEGR.U_DemLineNum as nvarchar(11)) end) as 'U_DemLineNum', "
                    + "       PEGR.U_DemActQty, PEGR.U_DemQtyReq, PEGR.U_SupQtyPeg, PEGR.U_SupType, "
                    + "       (case when isnull(PEGR.U_SupDocNum,0) = 0 then '           ' else cast(PEGR.U_SupDocNum as nvarchar(11)) end) as 'U_SupDocNum', "
                    + "       PEGR.U_SupDocEntry, "
                    + "       (case when isnull(PEGR.U_SupDocNum,0) = 0 then '           ' else cast(PEGR.U_SupLineNum as nvarchar(11)) end) as 'U_SupLineNum', "
                    + "       PEGR.U_PegMsg, PEGR.U_DemParItem, PEGR.U_DemParType, PEGR.U_DemParDocNum, PEGR.U_DemParDocEntry, PEGR.U_DemWhsCode, PEGR.U_SupWhsCode "
                    + "FROM [@LBSIPEGR] PEGR (nolock) "
                    + "WHERE U_ItemCode = '" + item.Replace("'", "''") + "' ";
                // ExecuteQuery replaces the table contents. The column aliases must match the
                // names AddDataSource declared, so that the binds below find their data.
                _form.DataSources.DataTables.Item("ItemDet").ExecuteQuery(query);

                // Each column key here must exist on the matrix, whether it came from the XML or
                // from CreateForm; a missing key throws into the catch and the matrix stays
                // cleared.
                Columns cols = oMatrix.Columns;
                cols.Item("clHash").DataBind.Bind("ItemDet", "RowNum");
                cols.Item("clCode").DataBind.Bind("ItemDet", "Code");
                cols.Item("clDemDue").DataBind.Bind("ItemDet", "U_DemDue");
                cols.Item("clDemType").DataBind.Bind("ItemDet", "U_DemType");
                cols.Item("clDemDocN").DataBind.Bind("ItemDet", "U_DemDocNum");
                cols.Item("clDemDocE").DataBind.Bind("ItemDet", "U_DemDocEntry");
                cols.Item("clDemDocL").DataBind.Bind("ItemDet", "U_DemLineNum");
                cols.Item("clADemQty").DataBind.Bind("ItemDet", "U_DemActQty");
                cols.Item("clDemQty").DataBind.Bind("ItemDet", "U_DemQtyReq");
                cols.Item("clQtyPeg").DataBind.Bind("ItemDet", "U_SupQtyPeg");
                cols.Item("clSupType").DataBind.Bind("ItemDet", "U_SupType");
                cols.Item("clSupDocN").DataBind.Bind("ItemDet", "U_SupDocNum");
                cols.Item("clSupDocE").DataBind.Bind("ItemDet", "U_SupDocEntry");
                cols.Item("clSupDocL").DataBind.Bind("ItemDet", "U_SupLineNum");
                cols.Item("clPegMsg").DataBind.Bind("ItemDet", "U_PegMsg");
                cols.Item("clDemPItem").DataBind.Bind("ItemDet", "U_DemParItem");
                cols.Item("clDemPType").DataBind.Bind("ItemDet", "U_DemParType");
                cols.Item("clDemPDocN").DataBind.Bind("ItemDet", "U_DemParDocNum");
                cols.Item("clDemPDocE").DataBind.Bind("ItemDet", "U_DemParDocEntry");
                cols.Item("clDemWhs").DataBind.Bind("ItemDet", "U_DemWhsCode");
                cols.Item("clSupWhs").DataBind.Bind("ItemDet", "U_SupWhsCode");
                cols = null;
                // Copies the bound table into the matrix; nothing appears on screen before this
                // call.
                oMatrix.LoadFromDataSource();
                oMatrix.AutoResizeColumns();
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                // recSet is never assigned in this method, so only the matrix wrapper is released.
                object obj = oMatrix;
                _calralorCommon.ReleaseComObject(ref obj, false);
            }    // finally
        }    // LoadMatrix
        #endregion
        /// <summary>
        /// Only drops the form reference. It runs on the before-action FORM_UNLOAD, after which the
        /// null checks in the event handlers stop all handling for this instance.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
        }    // Dispose
        #region Utility Functions
        /// <summary>
        /// Loads an embedded XML resource from the executing assembly into a new XmlDocument. When
        /// the named resource is not present, the stream is null and Load fails. That failure, like
        /// any other, goes to HandleException and the method returns null.
        /// </summary>
        public System.Xml.XmlDocument GetXMLResource(string FileName)
        {
            try
            {
                System.Xml.XmlDocument oXmlDoc = new System.Xml.XmlDocument();
                // The resource name is the namespace, a dot, then the file name, for example
                // "LanroVo.CALRALOR_MatlPlanItemDetForm.xml". The file must be embedded under
                // exactly that name.
                Stream str = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + "." + FileName);
                oXmlDoc.Load(str);
                return oXmlDoc;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return null;
            }    // catch
        }    // GetXMLResource
        #endregion
        #region RecordNav Functions
        /// <summary>
        /// Uses the item code currently in U_Item as the pivot for the next-code search. After
        /// LoadRecordFind returns it forces OK mode and blocks further handling of the menu event.
        /// </summary>
        private void HandleRecordNavNext(ref bool BubbleEvent)
        {
            LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, NavDir.NavNext);
            _form.Mode = BoFormMode.fm_OK_MODE;
            BubbleEvent = false;
        }    // HandleRecordNavNext
        /// <summary>
        /// Mirror of HandleRecordNavNext, with the previous code as the target.
        /// </summary>
        private void HandleRecordNavPrev(ref bool BubbleEvent)
        {
            LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, NavDir.NavPrev);
            _form.Mode = BoFormMode.fm_OK_MODE;
            BubbleEvent = false;
        }    // HandleRecordNavPrev
        /// <summary>
        /// NavFirst ignores the code, so an empty string is passed.
        /// </summary>
        private void HandleRecordNavFirst(ref bool BubbleEvent)
        {
            LoadRecordFind("", NavDir.NavFirst);
            _form.Mode = BoFormMode.fm_OK_MODE;
            BubbleEvent = false;
        }    // HandleRecordNavFirst
        /// <summary>
        /// NavLast likewise ignores the code.
        /// </summary>
        private void HandleRecordNavLast(ref bool BubbleEvent)
        {
            LoadRecordFind("", NavDir.NavLast);
            _form.Mode = BoFormMode.fm_OK_MODE;
            BubbleEvent = false;
        }    // HandleRecordNavLast
        /// <summary>
        /// Prepares find mode. It clears the header sources, enables txtItem, clicks it to give it
        /// focus and switches the form to find mode. Enabling comes before the click so the field
        /// can take focus. On failure the form is put in view mode. BubbleEvent is cleared in every
        /// case.
        /// </summary>
        private void HandleInitFindMode(ref bool BubbleEvent)
        {
            try
            {
                // Clear out the form fields and datasources
                ClearDataSource();
                _form.Items.Item("txtItem").Enabled = true;
                _form.Items.Item("txtItem").Click(BoCellClickType.ct_Regular);
                _form.Mode = BoFormMode.fm_FIND_MODE;
            }    // try
            catch (Exception ex)
            {
                _form.Mode = BoFormMode.fm_VIEW_MODE;
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                BubbleEvent = false;
            }    // finally
        }    // HandleInitFindMode
        /// <summary>
        /// Builds a query for one item code and, when a row comes back, passes it to
        /// LoadMatrixHeader. Worked example: NavNext from "A100" runs SELECT TOP 1 ... WHERE
        /// OITM.ItemCode &gt; 'A100' ORDER BY OITM.ItemCode. If "A100" is the last code, the retry
        /// drops the WHERE clause and wraps to the first code. NavPrev wraps to the last code the
        /// same way. It returns true once LoadMatrixHeader has been called; every call in this
        /// class discards the result.
        /// </summary>
        private bool LoadRecordFind(string itemCode, NavDir direction)
        {
            Recordset recSet = null;
            string query = ""
                , queryStart = ""
                , queryFind = ""
                , queryNav = "";

            try
            {
                // Clears the status bar first, so an old "Record not found." does not outlive a
                // successful search.
                _calralorCommon.UpdateStatus("", BoStatusBarMessageType.smt_None);

                // Build the query part
                if (direction == NavDir.NavSpecific)
                {
                    // NavSpecific has no TOP 1; only the first row is read in any case.
                    queryFind = "SELECT OITM.ItemCode ";
                }    // if
                else
                {
                    queryFind = "SELECT TOP 1 OITM.ItemCode ";
                }    // else
                queryFind += "FROM OITM (nolock) ";

                // Set the direction query
                switch (direction)
                {
                    case NavDir.NavFirst:
                        queryNav = "ORDER BY OITM.ItemCode";
                        break;
                    case NavDir.NavLast:
                        queryNav = "ORDER BY OITM.ItemCode DESC";
                        break;
                    case NavDir.NavNext:
                        // The comparison is a string comparison under the database's collation, so
                        // the order matches ORDER BY ItemCode; for example "A10" sorts before
                        // "A2".
                        queryStart = "WHERE OITM.ItemCode > '" + itemCode.Replace("'", "''") + "' ";
                        queryNav = "ORDER BY OITM.ItemCode";
                        break;
                    case NavDir.NavPrev:
                        queryStart = "WHERE OITM.ItemCode < '" + itemCode.Replace("'", "''") + "' ";
                        queryNav = "ORDER BY OITM.ItemCode DESC";
                        break;
                    case NavDir.NavSpecific:
                        queryStart = "WHERE OITM.ItemCode = '" + itemCode.Replace("'", "''") + "' ";
                        break;
                }    // switch

                // Add it all together
                query = string.Format("{0} {1} {2}", queryFind, queryStart, queryNav);
                recSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                recSet.DoQuery(query);

                // Check if we had a record
                if (recSet.EoF)
                {
                    queryStart = "";

                    switch (direction)
                    {
                        case NavDir.NavNext:
                            queryNav = "ORDER BY OITM.ItemCode";
                            break;
                        case NavDir.NavPrev:
                            queryNav = "ORDER BY OITM.ItemCode DESC";
                            break;
                        // For First, Last and Specific, an empty result means no such item (or an
                        // empty OITM). The method stops here with a status message, and the form
                        // keeps its current contents.
                        default:
                            _calralorCommon.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                            return false;
                    }    // switch

                    query = string.Format("{0} {1} {2}", queryFind, queryStart, queryNav);
                    recSet.DoQuery(query);
                    if (recSet.EoF)
                    {
                        _calralorCommon.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                        return false;
                    }    // if
                }    // if

                // Hands the code found to LoadMatrixHeader, which does its own lookup and handles
                // its own errors.
                LoadMatrixHeader(recSet.Fields.Item("ItemCode").Value.ToString());

                return true;
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }    // catch
            finally
            {
                object obj = recSet;
                _calralorCommon.ReleaseComObject(ref obj, true);
            }    // finally
        }    // LoadRecordFind
        #endregion
        /// <summary>
        /// Builds the form layout entirely in code, as an alternative to the XML. It creates a
        /// fixed-border 900 by 500 form, then the data sources and the choose-from-list, then the
        /// header fields. Below them come the 21-column matrix bound to ItemDet, an off-screen
        /// txtClick field and the Ok and Cancel buttons. Each UI wrapper is released right after it
        /// is configured, and the finally block releases whatever the variables still hold. It ends
        /// by saving the generated form XML under _FORM_XML.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.Button btn = null;
            SAPbouiCOM.CheckBox chk = null;
            Column col = null;
            Columns cols = null;
            Item itm = null;
            LinkedButton lbtn = null;
            Matrix mtx = null;
            FormCreationParams formParams = null;
            StaticText stxt = null;
            EditText edt = null;
            object obj;

            try
            {
                // Get the form creation parms
                formParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                formParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                formParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
                formParams.FormType = _FORM_TYPE;

                // Create the new form
                _form = _sboApplication.Forms.AddEx(formParams);
                _form.Title = "B1 Item Planning Details";
                _form.Width = 900;
                _form.Height = 500;
                _form.Top = 10;
                _form.Left = 350;
                // With AutoManaged off the form does not switch items on or off by mode. txtItem's
                // enabled state is set only by HandleInitFindMode, HandleFormActivateEvent and
                // LoadMatrixHeader.
                _form.AutoManaged = false;
                _form.Mode = BoFormMode.fm_OK_MODE;

                // Add a datasource to this form for the data
                AddDataSource();

                // Must come before txtItem is added, because that field names the "CFLOITM" list.
                AddChooseFromList();

                // Add the label
                itm = _form.Items.Add("lblItem", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 10;
                itm.Top = 10;
                itm.Width = 50;
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Item";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtItem", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 90;
                itm.Top = 10;
                itm.Width = 150;
                itm.LinkTo = "lblItem";
                // txtItem starts disabled and becomes editable only through HandleInitFindMode in
                // find mode.
                itm.Enabled = false;
                edt = (EditText)itm.Specific;
                // An empty table name binds the field to the user data source U_Item, which
                // LoadMatrixHeader and the navigation handlers read and write.
                edt.DataBind.SetBound(true, "", "U_Item");
                edt.ChooseFromListUID = "CFLOITM";
                edt.ChooseFromListAlias = "ItemCode";
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Add the linked button for the Item
                itm = _form.Items.Add("lnkItem", BoFormItemTypes.it_LINKED_BUTTON);
                itm.Height = 14;
                itm.Left = 75;
                itm.Top = 10;
                itm.Width = 15;
                // Changes here do not move the form out of OK mode.
                itm.AffectsFormMode = false;
                itm.LinkTo = "txtItem";
                lbtn = (LinkedButton)itm.Specific;
                // Opens the item master record for the code shown in txtItem.
                lbtn.LinkedObject = BoLinkedObject.lf_Items;
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Add the chkbox
                itm = _form.Items.Add("chkInvItem", BoFormItemTypes.it_CHECK_BOX);
                itm.Height = 14;
                itm.Left = 380;
                itm.Top = 10;
                itm.Width = 15;
                itm.AffectsFormMode = false;
                itm.LinkTo = "txtItem";
                itm.Enabled = false;
                chk = (SAPbouiCOM.CheckBox)itm.Specific;
                // Bound to U_InvItem, which LoadMatrixHeader fills from OITM.InvntItem.
                chk.DataBind.SetBound(true, "", "U_InvItem");
                obj = chk;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblInvItem", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 400;
                itm.Top = 10;
                itm.Width = 100;
                itm.LinkTo = "chkInvItem";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Inventory Item";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Add the text frames
                itm = _form.Items.Add("lblDesc", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 10;
                itm.Top = 25;
                itm.Width = 75;
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Description";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtDesc", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 90;
                itm.Top = 25;
                itm.Width = 280;
                // Every header field after txtItem is permanently disabled and does not affect the
                // form mode; the fields only display data.
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_Desc");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblItemGrp", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 10;
                itm.Top = 40;
                itm.Width = 75;
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Item Group";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtItemGrp", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 90;
                itm.Top = 40;
                itm.Width = 150;
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_ItemGrp");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblPrcMtd", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 380;
                itm.Top = 40;
                itm.Width = 110;
                // The label and the field are linked to each other in both directions, unlike the
                // left-hand labels, which have no LinkTo.
                itm.LinkTo = "txtPrcMtd";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Procurement Method";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtPrcMtd", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 490;
                itm.Top = 40;
                itm.Width = 100;
                itm.LinkTo = "lblPrcMtd";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_PrcMtd");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblInvUOM", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 10;
                itm.Top = 55;
                itm.Width = 75;
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Inventory UoM";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtInvUOM", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 90;
                itm.Top = 55;
                itm.Width = 150;
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_InvUOM");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblLstPlan", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 380;
                itm.Top = 55;
                itm.Width = 110;
                itm.LinkTo = "txtLstPlan";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Last Plan Generation";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtLstPlan", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 490;
                itm.Top = 55;
                itm.Width = 100;
                itm.LinkTo = "lblLstPlan";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_LstPlan");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblQOnHnd", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 600;
                itm.Top = 10;
                itm.Width = 100;
                // The quantity labels form a chain of LinkTo references, each pointing at the
                // label above it, with the first one tied to lblInvItem.
                itm.LinkTo = "lblInvItem";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Qty OnHand";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtQOnHand", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 700;
                itm.Top = 10;
                itm.Width = 90;
                // Quantity fields are right-justified, to match the numeric matrix columns.
                itm.RightJustified = true;
                itm.LinkTo = "lblQOnHnd";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_QOnHnd");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblQCommit", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 600;
                itm.Top = 25;
                itm.Width = 100;
                itm.LinkTo = "lblQOnHnd";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Qty Committed";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtQCommit", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 700;
                itm.Top = 25;
                itm.Width = 90;
                itm.RightJustified = true;
                itm.LinkTo = "lblQCommit";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_QCommit");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblQOnOrd", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 600;
                itm.Top = 40;
                itm.Width = 100;
                itm.LinkTo = "lblQCommit";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Qty OnOrder";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtQOnOrd", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 700;
                itm.Top = 40;
                itm.Width = 90;
                itm.RightJustified = true;
                itm.LinkTo = "lblQOnOrd";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_QOnOrd");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("lblQSStk", BoFormItemTypes.it_STATIC);
                itm.Height = 14;
                itm.Left = 600;
                itm.Top = 55;
                itm.Width = 100;
                itm.LinkTo = "lblQOnOrd";
                stxt = (StaticText)itm.Specific;
                stxt.Caption = "Qty Safety Stock";
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                itm = _form.Items.Add("txtQSStk", BoFormItemTypes.it_EDIT);
                itm.Height = 14;
                itm.Left = 700;
                itm.Top = 55;
                itm.Width = 90;
                itm.RightJustified = true;
                itm.LinkTo = "lblQSStk";
                itm.Enabled = false;
                itm.AffectsFormMode = false;
                edt = (EditText)itm.Specific;
                edt.DataBind.SetBound(true, "", "U_QSStk");
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Create the matrix
                itm = _form.Items.Add("mtxItemDet", BoFormItemTypes.it_MATRIX);
                itm.Left = 10;
                itm.Height = 350;
                itm.Top = 80;
                itm.Width = 875;
                itm.AffectsFormMode = false;
                mtx = (Matrix)itm.Specific;
                // ms_Auto lets the matrix handle row selection itself.
                mtx.SelectionMode = BoMatrixSelect.ms_Auto;
                cols = mtx.Columns;

                // These column keys must match the ones LoadMatrix rebinds and the ones
                // HandleMatrixLinkPressedEvent reads by name.
                col = cols.Add("clHash", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "#";
                col.Width = 20;
                col.DataBind.Bind("ItemDet", "RowNum");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // A hidden column that holds each row's Code from [@LBSIPEGR].
                col = cols.Add("clCode", BoFormItemTypes.it_EDIT);
                col.TitleObject.Caption = "#";
                col.Width = 50;
                col.Editable = false;
                col.Visible = false;
                col.DataBind.Bind("ItemDet", "Code");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemDue", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Due";
                col.Width = 60;
                col.DataBind.Bind("ItemDet", "U_DemDue");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemType", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Type";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_DemType");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // A linked-button column that starts with no link type;
                // HandleMatrixLinkPressedEvent sets a type for each press from the row's demand
                // type.
                col = cols.Add("clDemDocN", BoFormItemTypes.it_LINKED_BUTTON);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Doc #";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_DemDocNum");
                lbtn = (LinkedButton)col.ExtendedObject;
                lbtn.LinkedObject = BoLinkedObject.lf_None;
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemDocE", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                // Hidden, but HandleMatrixLinkPressedEvent copies its value into clDemDocN before
                // a demand link opens.
                col.Visible = false;
                col.TitleObject.Caption = "Demand DocEntry";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_DemDocEntry");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemDocL", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Line";
                col.Width = 45;
                col.DataBind.Bind("ItemDet", "U_DemLineNum");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clADemQty", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Act Qty";
                col.Width = 45;
                col.RightJustified = true;
                col.DataBind.Bind("ItemDet", "U_DemActQty");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemQty", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Qty";
                col.Width = 45;
                col.RightJustified = true;
                col.DataBind.Bind("ItemDet", "U_DemQtyReq");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clQtyPeg", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Qty Pegged";
                col.Width = 60;
                col.RightJustified = true;
                col.DataBind.Bind("ItemDet", "U_SupQtyPeg");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clSupType", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Sup Type";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_SupType");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Supply document link; its type comes from clSupType and its DocEntry from the
                // hidden clSupDocE column.
                col = cols.Add("clSupDocN", BoFormItemTypes.it_LINKED_BUTTON);
                col.Editable = false;
                col.TitleObject.Caption = "Sup Doc #";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_SupDocNum");
                lbtn = (LinkedButton)col.ExtendedObject;
                lbtn.LinkedObject = BoLinkedObject.lf_None;
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clSupDocE", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.Visible = false;
                col.TitleObject.Caption = "Supply DocEntry";
                col.Width = 55;
                col.DataBind.Bind("ItemDet", "U_SupDocEntry");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clSupDocL", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Sup Line";
                col.Width = 45;
                col.DataBind.Bind("ItemDet", "U_SupLineNum");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clPegMsg", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Message";
                col.Width = 200;
                col.DataBind.Bind("ItemDet", "U_PegMsg");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Also starts with no link type. After the action, a press loads the parent item
                // into this form instead of opening another window.
                col = cols.Add("clDemPItem", BoFormItemTypes.it_LINKED_BUTTON);
                col.Editable = false;
                col.TitleObject.Caption = "Parent Item";
                col.Width = 200;
                col.DataBind.Bind("ItemDet", "U_DemParItem");
                lbtn = (LinkedButton)col.ExtendedObject;
                lbtn.LinkedObject = BoLinkedObject.lf_None;
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemPType", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Parent Type";
                col.Width = 200;
                col.DataBind.Bind("ItemDet", "U_DemParType");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Parent document link; its type comes from clDemPType and its DocEntry from the
                // hidden clDemPDocE column.
                col = cols.Add("clDemPDocN", BoFormItemTypes.it_LINKED_BUTTON);
                col.Editable = false;
                col.TitleObject.Caption = "Parent Doc #";
                col.Width = 200;
                col.DataBind.Bind("ItemDet", "U_DemParDocNum");
                lbtn = (LinkedButton)col.ExtendedObject;
                lbtn.LinkedObject = BoLinkedObject.lf_None;
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemPDocE", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.Visible = false;
                col.TitleObject.Caption = "Parent DocEntry";
                col.Width = 200;
                col.DataBind.Bind("ItemDet", "U_DemParDocEntry");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clDemWhs", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Dem Whs";
                col.Width = 50;
                col.DataBind.Bind("ItemDet", "U_DemWhsCode");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                col = cols.Add("clSupWhs", BoFormItemTypes.it_EDIT);
                col.Editable = false;
                col.TitleObject.Caption = "Sup Whs";
                col.Width = 50;
                col.DataBind.Bind("ItemDet", "U_SupWhsCode");
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);

                obj = cols;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = mtx;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Create a dummy field to click on so the grid columns size correctly
                itm = _form.Items.Add("txtClick", BoFormItemTypes.it_EDIT);
                itm.Height = 19;
                // A left offset of 4000 puts the field beyond the 900-wide form. It serves as a
                // focus target for HandleFormActivateEvent and LoadMatrixHeader before they
                // disable txtItem.
                itm.Left = 4000;
                itm.Top = 440;
                itm.Width = 15;
                itm.Visible = true;
                itm.AffectsFormMode = false;
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // The ID "1" is the one HandleItemPressedEvent checks when it applies the
                // find-mode search.
                itm = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                itm.Height = 19;
                itm.Left = 10;
                itm.Top = 440;
                itm.Width = 65;
                btn = (SAPbouiCOM.Button)itm.Specific;
                btn.Caption = "Ok";
                obj = btn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // HandleItemPressedEvent closes the form when this ID is pressed.
                itm = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
                itm.Height = 19;
                itm.Left = 80;
                itm.Top = 440;
                itm.Width = 65;
                btn = (SAPbouiCOM.Button)itm.Specific;
                btn.Caption = "Cancel";
                obj = btn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);

                // Save the XDL file to the file system - For debugging only
                _calralorCommon.SaveFormXml(_form, _FORM_XML);
                _calralorCommon.UpdateStatus("Dynamic Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }    // try
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }    // catch
            finally
            {
                // Each variable still refers to the last wrapper of its kind, which the try block
                // may already have released. It is null if an exception came before it was first
                // assigned.
                obj = stxt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = edt;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = chk;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = lbtn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = btn;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = col;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = cols;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = mtx;
                _calralorCommon.ReleaseComObject(ref obj, false);
                obj = itm;
                _calralorCommon.ReleaseComObject(ref obj, false);
                // formParams is released only here, so it is freed whether or not building the
                // form succeeded.
                obj = formParams;
                _calralorCommon.ReleaseComObject(ref obj, false);
            }    // finally
        }    // CreateForm
    }    // LanroVoItemDetail
}    // LanroVo
