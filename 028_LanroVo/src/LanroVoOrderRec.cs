/*
 * Builds and fills an SAP Business One form for reviewing order recommendations. The constructor
 * stores the shared helper, company and application references, registers event handlers and then
 * creates the form from an XML resource. Creation fills the filter combos and the matrix column
 * combos from database queries, reads planning parameters, loads the matrix and turns off several
 * standard menus before the form is shown. User data sources hold the filter values, and the
 * "OrdRec" data table defines the grid row columns. Each step catches its own exceptions and
 * reports them, with class and method name, through the shared handler, and releases its COM
 * objects in a finally block.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;
using BraleVex;

namespace LanroVo
{
	public partial class LanroVoOrderRec
	{
		/// <summary>
		/// Set only in InitializeForm; if AddEx throws, it stays unassigned and the rest of form
		/// setup is skipped.
		/// </summary>
		private SAPbouiCOM.Form _form;
		private BraleVex.BraleVex _calralorCommon;
		private SAPbobsCOM.Company _sboCompany;
		private SAPbouiCOM.Application _sboApplication;
		/// <summary>
		/// Creation params object made during InitializeForm, kept for later use by this class.
		/// </summary>
		private MenuCreationParams _rtClickMenu;
		private bool _allSelected = false;
		/// <summary>
		/// Looked up from the company's logged-in user name once the form has been loaded.
		/// </summary>
		private int _currentUserID;
		private int _rowSelected;
		/// <summary>
		/// True only when the parameter table's U_CmbPoQtyForDisc reads "Y"; stays false if the
		/// table has no row.
		/// </summary>
		private bool _poCalcDiscounts = false;
		/// <summary>
		/// Months value from the parameter table, read as 0 when the column is null and left at 0
		/// when there is no row.
		/// </summary>
		private int _NumMthsAvg;
		private bool _closing = false;

        #region Private variables
        private const string _FORM_XML = "LanroVoOrdRecForm.xml";
        private const string _FORM_TYPE = "CALRALOR_MPlan_OrdRec";
        private const string _MENU_ID = "CALRALOR_MATLPLAN_ORDER_REC";
        #endregion

        #region Public methods
        /// <summary>
        /// Static, so event code can compare an incoming form type with this value without an
        /// instance.
        /// </summary>
        static public string FormType
		{
			get { return _FORM_TYPE; }
		}
		static public string MenuId
		{
			get { return _MENU_ID; }
		}
		
		/// <summary>
		/// Handlers are registered before the form exists, and InitializeForm runs last, so the
		/// form is built only after its events are wired.
		/// </summary>
		public LanroVoOrderRec(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, 
			ref SAPbouiCOM.Application sboApplication)
		{
			_calralorCommon = calralorCommon;
			_sboCompany = sboCompany;
			_sboApplication = sboApplication;
			AddEventHandlers();
			InitializeForm();
		}

        #endregion
        #region Private methods

        /// <summary>
        /// Declares the filter fields and the grid data table; each Add uses a fixed UID that later
        /// code reads through Item.
        /// </summary>
        private void AddDataSource()
		{
			try
			{
				// add user data sources for filters
				UserDataSources uds = _form.DataSources.UserDataSources;
					uds.Add("U_sSupType", BoDataType.dt_LONG_TEXT, 254);
					uds.Add("U_sItemGrp", BoDataType.dt_LONG_TEXT, 254);
					uds.Add("U_sWhse", BoDataType.dt_LONG_TEXT, 254);
					uds.Add("U_sOrdByDt", BoDataType.dt_DATE, 254);
					uds.Add("U_sPlanner", BoDataType.dt_LONG_TEXT, 254);
					uds.Add("U_sSortBy", BoDataType.dt_LONG_TEXT, 254);
					uds.Add("U_sAddDet", BoDataType.dt_LONG_TEXT, 254);
					// One character wide: a single flag value for the selection state.
					uds.Add("U_Select", BoDataType.dt_LONG_TEXT, 1);
					uds.Add("U_PO", BoDataType.dt_SHORT_NUMBER, 254);
					uds.Add("U_PrdOrd", BoDataType.dt_SHORT_NUMBER, 254);
					uds.Add("U_CardCd", BoDataType.dt_LONG_TEXT, 15);
					// The data table columns start with RowNum and end with the one-character
					// U_UpdFlg column; the names must match those used when filling and reading
					// the table.
					_form.DataSources.DataTables.Add("OrdRec");
				DataColumns dcs = _form.DataSources.DataTables.Item("OrdRec").Columns;
					dcs.Add("RowNum", BoFieldsType.ft_Integer, 254);
					dcs.Add("Code", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_SupType", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_SupWhs", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_ItemCode", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("ItemName", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_DueDate", BoFieldsType.ft_Date, 254);
					dcs.Add("U_OrderByDate", BoFieldsType.ft_Date, 254);
					dcs.Add("U_QtyReq", BoFieldsType.ft_Float, 254);
					dcs.Add("U_MinOrdrQty", BoFieldsType.ft_Float, 254);
					dcs.Add("U_OrdrMulti", BoFieldsType.ft_Float, 254);
					dcs.Add("OnHand", BoFieldsType.ft_Float, 254);
					dcs.Add("OnOrder", BoFieldsType.ft_Float, 254);
					dcs.Add("U_AvgUsage", BoFieldsType.ft_Float, 254);
					dcs.Add("MinStock", BoFieldsType.ft_Float, 254);
					dcs.Add("MaxStock", BoFieldsType.ft_Float, 254);
					dcs.Add("U_CardCode", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_DocNum", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("DocId", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_LineNum", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_OrderDate", BoFieldsType.ft_Date, 254);
					dcs.Add("CardName", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_CALRALORPlanner", BoFieldsType.ft_AlphaNumeric, 254);
					dcs.Add("U_LBSIEOQ", BoFieldsType.ft_Float, 254);
					dcs.Add("U_UpdFlg", BoFieldsType.ft_AlphaNumeric, 1);
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
		}

		/// <summary>
		/// Resets the selection flag and the purchase and production order values between uses; the
		/// numbers go in as the text "0" because ValueEx takes a string.
		/// </summary>
		private void ClearDataSource()
		{
			try
			{
				UserDataSources uds = _form.DataSources.UserDataSources;
					uds.Item("U_Select").ValueEx = "";
					uds.Item("U_PO").ValueEx = "0"; // reset variable
					uds.Item("U_PrdOrd").ValueEx = "0"; // reset variable
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
		}

		/// <summary>
		/// Adds a single-select choose-from-list with UID CFLOCRD, filtered so only records whose
		/// CardType equals "S" are offered.
		/// </summary>
		private void AddChooseFromList()
		{
            SAPbouiCOM.ChooseFromListCollection oCFLs = null;
            SAPbouiCOM.Condition oCon = null;
            SAPbouiCOM.Conditions oCons = null;
            SAPbouiCOM.ChooseFromList oCFL = null;
            SAPbouiCOM.ChooseFromListCreationParams oCFLCreationParams = null;
            object releaseObj;

			try
			{
				oCFLs = _form.ChooseFromLists;
				oCon = null;
				oCFL = null;
				oCFLCreationParams = ((SAPbouiCOM.ChooseFromListCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams)));
				oCFLCreationParams.MultiSelection = false;
				oCFLCreationParams.ObjectType = "2";
				oCFLCreationParams.UniqueID = "CFLOCRD";
				oCFL = oCFLs.Add(oCFLCreationParams);
				// Set conditions
				oCons = oCFL.GetConditions();

				// Supplier Type
				oCon = oCons.Add();
				oCon.Alias = "CardType";
				oCon.Operation = BoConditionOperation.co_EQUAL;
                oCon.CondVal = "S";
                // The condition takes effect only once SetConditions writes the collection back to
                // the list.
                oCFL.SetConditions(oCons);
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
            finally
            {
                // Runs whether setup succeeded or not, so every COM reference taken above is
                // released, including ones still null after an early failure.
                releaseObj = oCon;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = oCons;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = oCFL;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = oCFLs;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = oCFLCreationParams;
                _calralorCommon.ReleaseComObject(ref releaseObj, true);
            }
		}

		/// <summary>
		/// Fills the five filter combos; each gets its options and a default selection, so the
		/// first load works with no user input.
		/// </summary>
		private void FillCombo()
		{
            SAPbouiCOM.ComboBox oCombo = null;
			SAPbobsCOM.Recordset oRecordSet = null;
			object releaseObj;

			try
			{
				// One recordset serves all three queries; each DoQuery replaces the previous
				// result, so each loop must finish before the next query.
				oRecordSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));

				oCombo = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbSupType").Specific));
				oCombo.ValidValues.Add("All", "All");
				oCombo.ValidValues.Add("PO", "Purchased");
				oCombo.ValidValues.Add("PRD", "Production Orders");
				oCombo.ValidValues.Add("PHTM", "Phantom Item");
				// Every list-based filter starts at "All", and "All" is added before the query
				// rows so it is always the first option.
				oCombo.Select("All", BoSearchKey.psk_ByValue);
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);

				oCombo = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbItemGrp").Specific));
                // The NOLOCK hint reads without waiting on row locks; groups are ordered by name,
                // warehouses below by code, planners by name.
                string sQuery = "SELECT ItmsGrpCod, ItmsGrpNam FROM OITB (nolock) Order By ItmsGrpNam";
				oRecordSet.DoQuery(sQuery);
				oCombo.ValidValues.Add("All", "All");
				while (!oRecordSet.EoF)
				{
					oCombo.ValidValues.Add(oRecordSet.Fields.Item("ItmsGrpCod").Value.ToString(), oRecordSet.Fields.Item("ItmsGrpNam").Value.ToString());
					oRecordSet.MoveNext();
				}
                oCombo.Select("All", BoSearchKey.psk_ByValue);
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);

				oCombo = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbWhse").Specific));
                sQuery = "SELECT WhsCode, WhsName FROM OWHS (nolock) Order By WhsCode";
                oRecordSet.DoQuery(sQuery);
				oCombo.ValidValues.Add("All", "All");
                while (!oRecordSet.EoF)
                {
                    oCombo.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
					oRecordSet.MoveNext();
                }
				oCombo.Select("All", BoSearchKey.psk_ByValue);
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);

				oCombo = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbPlanner").Specific));
                sQuery = "SELECT Code, [Name] FROM [@LBSIMATLPL] (nolock) ORDER BY [Name]";
                oRecordSet.DoQuery(sQuery);
				oCombo.ValidValues.Add("All", "All");
                while (!oRecordSet.EoF)
                {
                    oCombo.ValidValues.Add(oRecordSet.Fields.Item("Code").Value.ToString(), oRecordSet.Fields.Item("Name").Value.ToString());
					oRecordSet.MoveNext();
                }
				oCombo.Select("All", BoSearchKey.psk_ByValue);
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);

				oCombo = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbSortBy").Specific));
				oCombo.ValidValues.Add("Vendor", "Vendor");
				oCombo.ValidValues.Add("Item", "Item");
				oCombo.ValidValues.Add("ItemDesc", "Item Description");
				oCombo.ValidValues.Add("OrderBy", "Order By Date");
				// Sorting has no "All" option and defaults to Vendor.
				oCombo.Select("Vendor", BoSearchKey.psk_ByValue);
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
            finally
            {
                // Releases the last combo and the recordset even if a query fails part way.
                releaseObj = oCombo;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = oRecordSet;
                _calralorCommon.ReleaseComObject(ref releaseObj, true);
            }
		}

		/// <summary>
		/// Order matters: AddEx must succeed before any item lookup, and combos and parameters are
		/// filled before LoadMatrix runs.
		/// </summary>
		private void InitializeForm()
		{
            SAPbouiCOM.FormCreationParams oCreationParams = null;

			try
			{
				// Add form creation params
				oCreationParams = ((SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams)));
				oCreationParams.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));
				oCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);

				// Create Form
				try
				{
					// A failed AddEx returns quietly, with no status message; the finally block
					// still releases the creation params.
					_form = _sboApplication.Forms.AddEx(oCreationParams);
				}
				catch (Exception)
				{
					return;
				}

				FillCombo();
				FillMatrixCombo();
				GetParameters();
				LoadMatrix();

				// Additional details start off ("N"), matched by ShowHideColumns(false) just
				// after.
				_form.DataSources.UserDataSources.Item("U_sAddDet").ValueEx = "N";
				ShowHideColumns(false);

				_currentUserID = _calralorCommon.GetUserID(_sboCompany.UserName);

				// Turns off a fixed set of standard menu IDs for this form.
				_form.EnableMenu("1282", false);
				_form.EnableMenu("1281", false);
				_form.EnableMenu("4870", false);
				_form.EnableMenu("1299", false);
				_form.EnableMenu("1292", false);
				_form.EnableMenu("772", false);

				_rtClickMenu = ((SAPbouiCOM.MenuCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams)));
				_calralorCommon.EnableRecordNavigationMenu(_form, false);

				// Made visible only after every fill step, so the user sees a complete form.
				_form.Visible = true;
				_form.Update();
			}
			catch (Exception ex)
			{
				// Reached only for errors not caught inside the called methods, since each fill
				// step has its own handler.
				_calralorCommon.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
			finally
			{
				object releaseObj = oCreationParams;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);
			}
		}

		/// <summary>
		/// Fills the valid values of the matrix's combo columns, reached through the combo in row
		/// 1.
		/// </summary>
		private void FillMatrixCombo()
		{
			SAPbouiCOM.ComboBox oCombo = null;
			SAPbouiCOM.Matrix oMatrix = null;
			SAPbobsCOM.Recordset oRecordSet = null;
			object releaseObj;

			try
			{
				oMatrix = ((SAPbouiCOM.Matrix)(_form.Items.Item("mtxOrdRec").Specific));
				// Adds one row so that cell 1 exists; without it Cells.Item(1) has no combo to
				// take values from.
				oMatrix.AddRow(1, -1);

				oRecordSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));
                
                // Supplier Type
				oCombo = ((SAPbouiCOM.ComboBox)(oMatrix.Columns.Item("clSupType").Cells.Item(1).Specific));
				// Matrix rows have no "All" entry, because each row holds one concrete supplier
				// type.
				oCombo.ValidValues.Add("PO", "Purchase Order");
				oCombo.ValidValues.Add("PRD", "Production Order");
				oCombo.ValidValues.Add("PHTM", "Phantom Item");
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);

				oCombo = ((SAPbouiCOM.ComboBox)(oMatrix.Columns.Item("clSupWhs").Cells.Item(1).Specific));
                // Unlike the warehouse filter, this list is not ordered.
                string sQuery = "SELECT WhsCode, WhsName FROM OWHS (nolock)";
				oRecordSet.DoQuery(sQuery);
				while (!oRecordSet.EoF)
				{
					oCombo.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
					oRecordSet.MoveNext();
				}
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
			finally
			{
				releaseObj = oCombo;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);
				releaseObj = oMatrix;
				_calralorCommon.ReleaseComObject(ref releaseObj, false);
				releaseObj = oRecordSet;
				_calralorCommon.ReleaseComObject(ref releaseObj, true);
			}
		}

		/// <summary>
		/// Reads _poCalcDiscounts and _NumMthsAvg from the first row of the parameter table; TOP 1
		/// without ORDER BY takes whichever row the server returns first.
		/// </summary>
		private void GetParameters()
		{
			SAPbobsCOM.Recordset oRecordSet = null;

			try
			{
				oRecordSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));
				// ISNULL gives defaults 'N' and 0, so a row with empty columns yields false and 0
				// rather than an error.
				string sSQL = "SELECT TOP 1 isnull(U_CmbPoQtyForDisc,'N') as U_CmbPoQtyForDisc, " + 
					"isnull(U_NumMthsAvg,0) as U_NumMthsAvg FROM [@LBSIPEGP] (nolock) ";
				oRecordSet.DoQuery(sSQL);
				if (!oRecordSet.EoF)
				{					
					if (oRecordSet.Fields.Item("U_CmbPoQtyForDisc").Value.ToString() == "Y")
					{
						_poCalcDiscounts = true;
					}
					else
					{
						_poCalcDiscounts = false;
					}

					// int.Parse needs whole-number text: "3" gives 3, but any other format throws;
					// the discount flag above has already been set by then.
					_NumMthsAvg = int.Parse(oRecordSet.Fields.Item("U_NumMthsAvg").Value.ToString());					
				}
			}
			catch (Exception ex)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name,
					System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
			finally
			{
				object releaseObj = oRecordSet;
				_calralorCommon.ReleaseComObject(ref releaseObj, true);
			}
        }

        #endregion
    }
}
