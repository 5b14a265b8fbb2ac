/*
 * Builds and prepares a form in the SAP Business One client from an embedded XML layout, then
 * fills its warehouse and matrix combo boxes and reads two planning preferences. The constructor
 * wires event handlers first and then runs InitializeForm, which creates the form and calls the
 * fill and preference helpers in a fixed order. The shared state is the form handle, the SDK
 * company and application objects, and a few flags read from the database. The data-source and
 * choose-from-list builders declare user data sources, an "OrdRec" data table and two filtered
 * lookup lists. Every method reports exceptions through the common helper instead of rethrowing,
 * so a failing step does not stop its caller.
 */
using System;
using System.Data;
using System.Reflection;
using SAPbobsCOM;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;
using Company = SAPbobsCOM.Company;
using Condition = SAPbouiCOM.Condition;
using Conditions = SAPbouiCOM.Conditions;
using Exception = System.Exception;

namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        #region Variables

        /// <summary>
        /// Assigned only when Forms.AddEx succeeds; if that call throws, InitializeForm returns
        /// early and this stays null.
        /// </summary>
        private Form _form;
        /// <summary>
        /// Menu creation parameters object created during InitializeForm, after the standard menus
        /// are disabled.
        /// </summary>
        private MenuCreationParams _rtClickMenu;
        private BraleVex.BraleVex _calralorCommon;
        private Company _sboCompany;
        private Application _sboApplication;
        /// <summary>
        /// Initialised to false in the constructor; nothing in this part of the class changes it.
        /// </summary>
        private bool _allSelected;
        /// <summary>
        /// Internal user ID looked up from the company's logged-in user name once the form exists.
        /// </summary>
        private int _currentUserID;
        private int _rowSelected;
        private bool _woInstalled;
        /// <summary>
        /// True only when the preference column U_CmbPoQtyForDisc reads exactly "Y".
        /// </summary>
        private bool _poCalcDiscounts;
        /// <summary>
        /// Raw U_PlanByWhs text from the preferences table; the constructor sets "" and the query
        /// turns a null column into "N".
        /// </summary>
        private string _planByWhs;
        private string _itemCode;

        #endregion

        #region Properties

        /// <summary>
        /// Passed to GetNewFormUid, so each form instance gets a unique ID derived from this type
        /// string.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MatlPlanWhatIf";
        /// <summary>
        /// Name of the embedded resource that holds the form layout loaded in InitializeForm.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanWhatIf.xml";
        private const string _MENU_ID = "CALRALOR_MATLPLAN_WHAT_IF";

        /// <summary>
        /// Exposed so other code can recognise events and menus belonging to this form without
        /// creating an instance.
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

        /// <summary>
        /// Handlers are attached before InitializeForm so that events raised while the form is
        /// built and shown can be caught. The three objects are held in fields and shared with
        /// every helper below.
        /// </summary>
        public LanroVoWhatIfRec(ref BraleVex.BraleVex calralorCommon, ref Company sboCompany,
            ref Application sboApplication)
        {
            // Defaults that stay in force if GetParameters finds no preference row or fails.
            _allSelected = false;
            _poCalcDiscounts = false;
            _planByWhs = "";

            _calralorCommon = calralorCommon;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            AddEventHandlers();
            InitializeForm();
        }
 
        /// <summary>
        /// Declares the form's user data sources and an "OrdRec" data table whose columns hold one
        /// order recommendation per row. textLength (254) is passed as the size for most entries
        /// whatever their type, while the item code, business partner code and select flag get the
        /// shorter lengths shown.
        /// </summary>
        private void AddDataSource()
        {
            const int textLength = 254;
            const int linkLength = 20;

            try
            {
                var userSources = _form.DataSources.UserDataSources;
                userSources.Add("U_ItemCd", BoDataType.dt_SHORT_TEXT, linkLength);
                userSources.Add("U_ItemNm", BoDataType.dt_LONG_TEXT, 100);
                userSources.Add("U_Whse", BoDataType.dt_LONG_TEXT, textLength);
                userSources.Add("U_Qty", BoDataType.dt_QUANTITY, textLength);
                userSources.Add("U_DueDate", BoDataType.dt_DATE, textLength);
                userSources.Add("U_Short", BoDataType.dt_SHORT_TEXT, textLength);
                // One character is enough for a select flag.
                userSources.Add("U_Select", BoDataType.dt_SHORT_TEXT, 1);
                userSources.Add("U_PO", BoDataType.dt_SHORT_NUMBER, textLength);
                userSources.Add("U_PrdOrd", BoDataType.dt_SHORT_NUMBER, textLength);
                userSources.Add("U_CardCd", BoDataType.dt_SHORT_TEXT, 15);

                // The table must be added before its Columns collection can be fetched by name.
                _form.DataSources.DataTables.Add("OrdRec");

                //Order Recommendation
                DataColumns columns = _form.DataSources.DataTables.Item("OrdRec").Columns;
                columns.Add("RowNum", BoFieldsType.ft_Integer, textLength);
                columns.Add("Select", BoFieldsType.ft_AlphaNumeric, textLength);
                
                columns.Add("SupType", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("Item", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("ItemCode", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("ItemName", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("WhsCode", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("UOM", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("LeadTime", BoFieldsType.ft_Integer, textLength);
                columns.Add("TotLeadTime", BoFieldsType.ft_Integer, textLength);
                columns.Add("DueDate", BoFieldsType.ft_Date, textLength);
                columns.Add("QtyReq", BoFieldsType.ft_Quantity, textLength);
                columns.Add("OrdQty", BoFieldsType.ft_Quantity, textLength);
                columns.Add("Shortage", BoFieldsType.ft_Quantity, textLength);
                columns.Add("OnHand", BoFieldsType.ft_Quantity, textLength);
                columns.Add("Committed", BoFieldsType.ft_Quantity, textLength);
                columns.Add("OnOrder", BoFieldsType.ft_Quantity, textLength);
                columns.Add("MinOrdrQty", BoFieldsType.ft_Quantity, textLength);
                columns.Add("OrdrMulti", BoFieldsType.ft_Quantity, textLength);
                columns.Add("EOQ", BoFieldsType.ft_Quantity, textLength);
                columns.Add("MinLvl", BoFieldsType.ft_Quantity, textLength);
                columns.Add("MaxLvl", BoFieldsType.ft_Quantity, textLength);
                columns.Add("Source", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("InvntItem", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("DocNum", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("DocEntry", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("CardCode", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("CardName", BoFieldsType.ft_AlphaNumeric, textLength);
                columns.Add("Sort", BoFieldsType.ft_AlphaNumeric, textLength);

            }
            catch (Exception ex)
            {
                // Errors are labelled "ClassName.MethodName" so the shared handler can report
                // where they came from.
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
        }

        /// <summary>
        /// Resets the selection flag and the two numeric document fields. The numeric sources get
        /// "0" rather than an empty string because they hold numbers.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                IUserDataSources userSources = _form.DataSources.UserDataSources;
                userSources.Item("U_Select").ValueEx = "";
                userSources.Item("U_PO").ValueEx = "0";
                userSources.Item("U_PrdOrd").ValueEx = "0";
                
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
        }
        /// <summary>
        /// Adds two single-selection lookup lists to the form. Object type "2" is business
        /// partners, filtered to CardType "S" (suppliers); object type "4" is items, filtered to
        /// TreeType other than "N", so only items with a bill-of-materials tree type are offered.
        /// </summary>
        private void AddChooseFromList()
        {
            ChooseFromListCollection cfLs = null;
            ChooseFromListCreationParams cflCreationParams = null;
            SAPbouiCOM.ChooseFromList cfl = null;
            Conditions conds = null;
            Condition cond = null;
            object comObject;

            try
            {
                cfLs = _form.ChooseFromLists;

                #region Customer

                cflCreationParams =
                    (ChooseFromListCreationParams) _sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
                cflCreationParams.MultiSelection = false;
                cflCreationParams.ObjectType = "2";
                cflCreationParams.UniqueID = "CFLOCRD";

                cfl = cfLs.Add(cflCreationParams);
                conds = cfl.GetConditions();
                cond = conds.Add();
                cond.Alias = "CardType";
                cond.Operation = BoConditionOperation.co_EQUAL;
                cond.CondVal = "S";

                // Conditions only take effect once written back with SetConditions; changing the
                // fetched collection alone does nothing.
                cfl.SetConditions(conds);

                comObject = cond;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = conds;
                _calralorCommon.ReleaseComObject(ref comObject, false);


                #endregion

                #region Item

                // The same creation params object is reused, so every property the second list
                // depends on is set again before Add.
                cflCreationParams.MultiSelection = false;
                cflCreationParams.ObjectType = "4";
                cflCreationParams.UniqueID = "CFLOITM";

                cfl = cfLs.Add(cflCreationParams);
                conds = cfl.GetConditions();
                cond = conds.Add();
                cond.Alias = "TreeType";
                cond.Operation = BoConditionOperation.co_NOT_EQUAL;
                cond.CondVal = "N";

                cfl.SetConditions(conds);

                comObject = cond;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = conds;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                #endregion

            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                // Releases the COM wrappers whether or not the lists were added, so nothing stays
                // referenced after an error.
                comObject = cond;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = conds;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = cfl;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = cfLs;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = cflCreationParams;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Only the header warehouse combo is filled here; its exceptions are caught in
        /// FillComboWhse, so this outer handler sees few of them.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                FillComboWhse();
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
        }

        /// <summary>
        /// Fills the header warehouse combo with a leading empty-code entry labelled "Use BOM" and
        /// then one entry per warehouse row. Selecting index 0 makes "Use BOM" the default.
        /// </summary>
        private void FillComboWhse()
        {
            ComboBox cboWhse = null;
            Recordset rsWhse = null;

            try
            {
                rsWhse = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                cboWhse = (ComboBox) _form.Items.Item("cmbWhse").Specific;
                const string strQuery = "SELECT WhsCode, WhsName FROM OWHS (nolock)";

                rsWhse.DoQuery(strQuery);
                cboWhse.ValidValues.Add("", "Use BOM");
                while (! rsWhse.EoF)
                {                    
                    // Codes are used as values and names as descriptions; a duplicate code would
                    // make ValidValues.Add throw and land in the catch, leaving the list partly
                    // filled.
                    cboWhse.ValidValues.Add(  rsWhse.Fields.Item("WhsCode").Value.ToString(), rsWhse.Fields.Item("WhsName").Value.ToString());
                    rsWhse.MoveNext();
                }

                cboWhse.Select(0, BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = cboWhse;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = rsWhse;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Creates the form from the XML resource, then runs the setup steps in order: work-order
        /// check, header combo, matrix combos, preferences and user ID. Standard menus are then
        /// disabled and the form is shown. The form stays hidden until everything is filled.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams fcp = null;
            

            try
            {
                fcp =
                    (FormCreationParams)
                        _sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);

                fcp.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
                fcp.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

                try
                {
                    // A failure here skips every later step, including showing the form and
                    // looking up the user.
                    _form = _sboApplication.Forms.AddEx(fcp);
                }
                catch
                {
                    // If we have an error it's probably because the form
                    // is already opened - just return and do nothing
                    return;
                }
                // Read before any other setup step so that later code can use the result.
                _woInstalled = CheckWorkOrder();
                FillCombo();
              
                
                FillMatrixCombo();
                GetParameters();
                _currentUserID = _calralorCommon.GetUserID(_sboCompany.UserName);

                // Turning these menus off stops the standard record actions, such as Find and Add
                // Row, from acting on this form.
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false); //Find
                _form.EnableMenu("4870", false);
                _form.EnableMenu("1299", false);
                _form.EnableMenu("1292", false); // Add Row
                _form.EnableMenu("772", false);

                _rtClickMenu =
                    (MenuCreationParams) _sboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);

                // Record navigation is also turned off, since this form is not bound to a business
                // object.
                _calralorCommon.EnableRecordNavigationMenu(_form, false);

                _form.Visible = true;
                _form.Update();
                // Puts the cursor in the item code field once the form is visible.
                _form.ActiveItem = "txtItemCd";
            }
            catch (Exception ex)
            {
                // The status bar message tells the user the form could not be loaded; the details
                // go to the exception handler.
                _calralorCommon.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = fcp;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Adds one row to the recommendation matrix before filling its combo columns, because each
        /// helper reaches its combo through Cells.Item(1) and that cell only exists once the row
        /// does.
        /// </summary>
        private void FillMatrixCombo()
        {
            Matrix matrix = null;

            try
            {
                matrix = (Matrix) _form.Items.Item("mtxOrdRec").Specific;

                matrix.AddRow(1, -1);
                FillMatrixComboSupType(ref matrix);
                FillMatrixComboWhse(ref matrix);
                FillMatrixInvntItem(ref matrix);
                FillMatrixSource(ref matrix);
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = matrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
  
        /// <summary>
        /// Supply type codes: "PO" purchase order, "PRD" production order, "PHTM" phantom item.
        /// </summary>
        private void FillMatrixComboSupType(ref Matrix matrix)
        {
            ComboBox cboCol = null;

            try
            {
                cboCol =
                    (ComboBox) matrix.Columns.Item("clSupType").Cells.Item(1).Specific;

                cboCol.ValidValues.Add("PO", "Purchase Order");
                cboCol.ValidValues.Add("PRD", "Production Order");
                cboCol.ValidValues.Add("PHTM", "Phantom Item");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = cboCol;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Unlike the header combo, the matrix warehouse column gets no empty "Use BOM" entry;
        /// every choice is a real warehouse code from OWHS.
        /// </summary>
        private void FillMatrixComboWhse(ref Matrix matrix)
        {
            ComboBox cboWhse = null;
            Recordset rsWhse = null;

            try
            {
                rsWhse = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                cboWhse = (ComboBox)matrix.Columns.Item("clWhse").Cells.Item(1).Specific;
                const string strQuery = "SELECT WhsCode, WhsName FROM OWHS (nolock)";

                rsWhse.DoQuery(strQuery);
                while (!rsWhse.EoF)
                {
                    cboWhse.ValidValues.Add(rsWhse.Fields.Item("WhsCode").Value.ToString(), rsWhse.Fields.Item("WhsName").Value.ToString());
                    rsWhse.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = cboWhse;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = rsWhse;
                _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Y/N choices for the inventory-item column.
        /// </summary>
        private void FillMatrixInvntItem(ref Matrix matrix)
        {
            ComboBox cboCol = null;

            try
            {
                cboCol =
                    (ComboBox) matrix.Columns.Item("clInvntItm").Cells.Item(1).Specific;

                cboCol.ValidValues.Add("Y", "Yes");
                cboCol.ValidValues.Add("N", "No");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = cboCol;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Source codes "M" (Make) and "B" (Buy).
        /// </summary>
        private void FillMatrixSource(ref Matrix matrix)
        {
            ComboBox cboCol = null;

            try
            {
                cboCol =
                    (ComboBox) matrix.Columns.Item("clSource").Cells.Item(1).Specific;

                cboCol.ValidValues.Add("M", "Make");
                cboCol.ValidValues.Add("B", "Buy");
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                    ex);
            }
            finally
            {
                object comObject = cboCol;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
        /// <summary>
        /// Reads the first row of the preferences table. isnull maps null columns to 'N', so a
        /// blank discount setting counts as off. If the table has no rows, the constructor defaults
        /// stay (false and ""). The comparison is case-sensitive: a stored "y" gives false.
        /// </summary>
        private void GetParameters()
        {
            Recordset rsCompPreference = null;
           
            try
            {
                rsCompPreference = (Recordset) _sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                const string query =
                    "SELECT TOP 1 isnull(U_CmbPoQtyForDisc,'N') as U_CmbPoQtyForDisc, isnull(U_PlanByWhs,'N') as U_PlanByWhs FROM [@LBSIPEGP] (nolock) ";
                rsCompPreference.DoQuery(query);

                if (rsCompPreference.EoF == false)
                {
                    if (rsCompPreference.Fields.Item("U_CmbPoQtyForDisc").Value.ToString() == "Y")
                    {
                        _poCalcDiscounts = true;
                    }
                    else
                    {
                    _poCalcDiscounts = false;
                    }
                    // Stored as read with no validation, so any value other than the 'N' default
                    // passes through unchanged.
                    _planByWhs =rsCompPreference.Fields.Item("U_PlanByWhs").Value.ToString();
                }

                
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name),
                 ex);
            }
            finally
            {
              object comObject = rsCompPreference;
              _calralorCommon.ReleaseComObject(ref comObject, true);
            }
        }
    }
}
