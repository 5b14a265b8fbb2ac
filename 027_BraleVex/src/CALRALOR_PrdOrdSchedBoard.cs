/*
 * Shows a production order board in the SAP Business One client: date, status and item group
 * filters, a sort choice, and a read-only matrix of production orders read from OWOR joined to
 * items, item groups and sales orders. The constructor stores the shared helper, the DI company
 * and the UI application, registers event handlers and then builds the form from XML.
 * InitializeForm fills the combos, sets default filter values and runs the first LoadMatrix.
 * LoadMatrix builds SQL from the sort key and BuildSelectionWhere, runs it into the "Schedule"
 * data table and binds matrix columns to that table. ItemEvent and MenuEvent act only while _form
 * is set; FORM_UNLOAD clears it through Dispose. CreateForm lays out the item IDs the other
 * methods look up, then passes the form to SaveFormXml under _FORM_XML.
 */
using System;
using SAPbouiCOM;
using Microsoft.VisualBasic;
using SAPbobsCOM;

namespace BraleVex
{
	public partial class CALRALOR_PrdOrdSchedBoard
	{

		#region " Member Variables "
		/// <summary>
		/// The open board form. InitializeForm or CreateForm sets it and Dispose sets it to null,
		/// after which ItemEvent and MenuEvent stop at their null checks.
		/// </summary>
		private SAPbouiCOM.Form _form;
		/// <summary>
		/// Shared helper used throughout the class for loading XML, creating form UIDs, showing
		/// status messages, releasing COM objects and reporting exceptions.
		/// </summary>
		private BraleVex _calralorCommon;
		private SAPbobsCOM.Company _sboCompany;
		private SAPbouiCOM.Application _sboApplication;

		/// <summary>
		/// Resource name that InitializeForm passes to GetXMLResource, and the name under which
		/// CreateForm saves its built layout.
		/// </summary>
		private const string _FORM_XML = "CALRALOR_PrdOrdSchedBoard.xml";
		/// <summary>
		/// Base for each new unique form ID in InitializeForm and CreateForm, and the form type
		/// that CreateForm sets.
		/// </summary>
		private const string _FORM_TYPE = "CALRALOR_PrdOSchedBoard";

		private const string _MENU_ID = "CALRALOR_PRDSCHBOARD";

		/// <summary>
		/// Gives read-only access to _FORM_TYPE without needing an instance.
		/// </summary>
		static public string FormType {
			get { return _FORM_TYPE; }
		}

		/// <summary>
		/// Gives read-only access to _MENU_ID; nothing in this class reads it itself.
		/// </summary>
		static public string MenuId {
			get { return _MENU_ID; }
		}
		#endregion

		/// <summary>
		/// The three references are copied into fields before any method that needs them is called.
		/// The refs are only read here.
		/// </summary>
		public CALRALOR_PrdOrdSchedBoard(ref BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
		{
			_calralorCommon = calralorCommon;
			_sboCompany = sboCompany;
			_sboApplication = sboApplication;

			// Actually show the form
			this.AddEventHandlers();
			// Handlers are registered before the form exists. Both handlers check _form for null
			// first, so an event that arrives before AddEx assigns it is skipped.
			this.InitializeForm();    //Loads the form from the XML, etc.
		}
		
		/// <summary>
		/// Declares the form's user data sources and the empty "Schedule" data table. CreateForm
		/// calls it before adding the items that bind to these source names. Any exception is
		/// reported and not rethrown, so a failure leaves only the sources added before it.
		/// </summary>
		private void AddDataSource()
		{
			SAPbouiCOM.UserDataSources oDs;
			SAPbouiCOM.DataColumns oDsCols;

			try {
				oDs = _form.DataSources.UserDataSources;
				// Header Datasources
				oDs.Add("U_SchSt", SAPbouiCOM.BoDataType.dt_DATE, 254);	// Start Date for Range
				oDs.Add("U_SchEnd", SAPbouiCOM.BoDataType.dt_DATE, 254);	// End Date for Range	
				// The status, group and sort sources hold combo keys such as "R", a group code or
				// "ProdOrder". U_SoNum holds the sales order key that HandleMatrixLinkPressedEvent
				// passes to the hidden link.
				oDs.Add("U_PrdOSt", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254); // Product Order Status
				oDs.Add("U_ItemGrp", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254); // Item Group
				oDs.Add("U_SortBy", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254); // Sort By
				oDs.Add("U_SoNum", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254); // SO Number
				oDs = null;

				// table to contain the query results 
        		_form.DataSources.DataTables.Add("Schedule");
				// These column names match the aliases in the LoadMatrix SELECT and the names its
				// DataBind.Bind calls use.
				oDsCols = _form.DataSources.DataTables.Item("Schedule").Columns;
				oDsCols.Add("RowNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
				oDsCols.Add("DocEntry", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
				oDsCols.Add("DocNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
				oDsCols.Add("ItemCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("ItemName", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("ItmsGrpNam", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("DueDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
				oDsCols.Add("Type", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("PlannedQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
				oDsCols.Add("CmpltQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
				oDsCols.Add("RjctQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
				oDsCols.Add("Status", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("Warehouse", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("CardCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				oDsCols.Add("PostDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
				oDsCols.Add("OriginNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				// Receives the ORDR DocEntry that LoadMatrix finds by matching the sales order
				// number. The hidden clOrigId column shows it.
				oDsCols.Add("SO_DocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

				oDsCols = null;
			} catch (Exception exc) {
				// The report names class and method, for example
				// "CALRALOR_PrdOrdSchedBoard.AddDataSource". Nothing is rethrown.
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}
		
		/// <summary>
		/// Sets each listed filter source back to an empty value. If one lookup throws, the error
		/// is reported and the later assignments are skipped.
		/// </summary>
		private void ClearDataSource()
		{
			SAPbouiCOM.UserDataSources oDs;
				try {
				oDs = _form.DataSources.UserDataSources;
				oDs.Item("U_SchSt").ValueEx = "";						// Start Date for Range
				oDs.Item("U_SchEnd").ValueEx = "";					// End Date for Range	
				oDs.Item("U_PrdOSt").ValueEx = ""; 			// Product Order Status
				oDs.Item("U_SchedSt").ValueEx = "";			// Schedule Status
				oDs.Item("U_ItemGrp").ValueEx = ""; 		// Item Group
				oDs.Item("U_SortBy").ValueEx = ""; 			// Sort By
				oDs = null;
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		/// <summary>
		/// Builds the form in this order: load the XML, add the form, fill the combos, set the
		/// defaults, turn off menus, load the matrix, and only then show the form. An exception at
		/// any step shows "Form Load Failed" and reports it; the creation params are released in
		/// every case.
		/// </summary>
		private void InitializeForm()
		{
			SAPbouiCOM.FormCreationParams oFormCreationParams = null;

			try {
				oFormCreationParams = (SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams));
				// GetXMLResource fetches the resource named _FORM_XML, and LoadFormXML turns it
				// into the XML text that AddEx reads.
				oFormCreationParams.XmlData = _calralorCommon.LoadFormXML(_calralorCommon.GetXMLResource(_FORM_XML));

				// ItemEvent compares each event's FormUID with this ID, so each instance handles
				// only the events of its own form.
				oFormCreationParams.UniqueID = this._calralorCommon.GetNewFormUid(_FORM_TYPE);
				// If AddEx throws, the method returns at once with no message and _form stays
				// null, so both event handlers ignore later events. The finally block still
				// releases the creation params.
				try {
					_form = _sboApplication.Forms.AddEx(oFormCreationParams);
				} catch {
					return;
				}

				// Clears the status bar before the combos and grid are filled.
				this._calralorCommon.UpdateStatus("", BoStatusBarMessageType.smt_None);

				// FillCombo runs first and adds the keys "R", "ALL" and "ProdOrder", which
				// SetInitialValues then stores in the bound sources.
				this.FillCombo();
				this.SetInitialValues();

				// Custom Behaviours
				_form.EnableMenu(("1282"), false); // Duplicate
				// Duplicate, find and record navigation menus are turned off for this form only.
				// MenuEvent takes no action for these IDs either.
				_form.EnableMenu(("1281"), false); // Find Mode
				_calralorCommon.EnableRecordNavigationMenu(_form, false);
				
				// A few last minute things
				this.LoadMatrix();
				// The first load uses the defaults, so the board opens with released orders from
				// all item groups, numbered by production order. The form becomes visible only
				// after the grid is filled.
				_form.Visible = true;
				_form.Update();
			} catch (Exception exc) {
				this._calralorCommon.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			} finally {
				// Runs in finally, so the creation params are freed on success, on the early
				// return after a failed AddEx, and after any exception.
				object comObject = oFormCreationParams; _calralorCommon.ReleaseComObject(ref comObject, false);
			}

		}

		/// <summary>
		/// Fills the status, sort and item group combos. Status keys are OWOR status codes plus
		/// "ALL", sort keys are the cases LoadMatrix switches on, and item groups come from OITB
		/// through a DI recordset.
		/// </summary>
		private void FillCombo()
		{
			SAPbouiCOM.ComboBox oCombo;
			SAPbobsCOM.Recordset oRS = null;
			oCombo = null;
			object comObject;

			try {
				// Production Order Status
				oCombo = (SAPbouiCOM.ComboBox)(_form.Items.Item("cmbPrdOSt").Specific);
				// "ALL" makes BuildSelectionWhere skip the status filter. P, R, L and C are
				// compared with T0.Status and match the CASE labels that LoadMatrix turns into
				// words.
				oCombo.ValidValues.Add("ALL", "ALL");
				oCombo.ValidValues.Add("P", "Planned");
				oCombo.ValidValues.Add("R", "Released");
				oCombo.ValidValues.Add("L", "Closed");
				oCombo.ValidValues.Add("C", "Cancelled");
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Sort By
				oCombo = (SAPbouiCOM.ComboBox)(_form.Items.Item("cmbSortBy").Specific);
				// Each key here is what U_SortBy stores and a case in the LoadMatrix switch that
				// chooses the row_number ordering.
				oCombo.ValidValues.Add("ProdOrder", "Production Order");
				oCombo.ValidValues.Add("DueDate", "Due Date");
				oCombo.ValidValues.Add("Item", "Item");
				oCombo.ValidValues.Add("ItemGrp", "Item Group");
				oCombo.ValidValues.Add("SalesOrder", "Sales Order");
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Item Group
				oRS = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				oCombo = (SAPbouiCOM.ComboBox)(_form.Items.Item("cmbItemGrp").Specific);
				// "ALL" comes first, then one entry per OITB row, keyed by ItmsGrpCod, labelled by
				// ItmsGrpNam and sorted by name. If OITB is empty, only "ALL" remains. The key is
				// what BuildSelectionWhere compares with T1.ItmsGrpCod.
				oCombo.ValidValues.Add("ALL", "ALL");

				string strSQL;
				strSQL = "SELECT ItmsGrpCod, ItmsGrpNam FROM OITB (nolock) ORDER BY ItmsGrpNam";
				oRS.DoQuery(strSQL);
				while (!oRS.EoF) {
					oCombo.ValidValues.Add(oRS.Fields.Item("ItmsGrpCod").Value.ToString(), oRS.Fields.Item("ItmsGrpNam").Value.ToString());
					oRS.MoveNext();
				}
				
				// Finalize
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			} finally {
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				// The recordset is released with the second argument true, unlike the UI wrappers,
				// which pass false.
				comObject = oRS; _calralorCommon.ReleaseComObject(ref comObject, true);
			}

		}

		/// <summary>
		/// Default filters are status Released, all item groups, and sort by production order.
		/// These are the values the first LoadMatrix reads, and the date range stays open because
		/// its sources are not set.
		/// </summary>
		private void SetInitialValues()
		{
			SAPbouiCOM.UserDataSources dsForm;

			try {
				dsForm = _form.DataSources.UserDataSources;
				dsForm.Item("U_PrdOSt").ValueEx = "R";
				dsForm.Item("U_ItemGrp").ValueEx = "ALL";
				dsForm.Item("U_SortBy").ValueEx = "ProdOrder";
				dsForm = null;
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		/// <summary>
		/// Acts only while _form exists and is the selected form. None of the listed menu IDs runs
		/// any code and BubbleEvent is left as passed in, so the client handles these menus as
		/// usual.
		/// </summary>
		private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
		{
			try {
				if (_form != null) {
					if (_form.Selected) {
						if (pVal.BeforeAction) {
							switch (pVal.MenuUID) {
								case "519": // Add Line
								case "520": // Delete Line
									break;
							}
						} else {
							switch (pVal.MenuUID) {
								case "1281":
									break;
								case "1282":
									break;
							}
						}
					}
				}
			} catch (Exception exc) {
				_form.Freeze(false);
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		/// <summary>
		/// Routes item events for this form only, matched by comparing FormUID with _form.UniqueID.
		/// Before the action, button presses go to HandleItemPressedEvent, which can cancel the
		/// default by clearing BubbleEvent, and unload clears _form. After the action, resize
		/// refits the matrix columns and link presses can open a related sales order.
		/// </summary>
		private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
				if (_form != null) {
					if (_form.UniqueID == FormUID) {
						if (pVal.BeforeAction) {
							// Pre-event handling
							switch (pVal.EventType) {
								case BoEventTypes.et_ITEM_PRESSED:
									HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
									break;
								case BoEventTypes.et_FORM_UNLOAD:
									// After Dispose, _form is null, so every later event for this
									// instance stops at the null check.
									Dispose();
									break;
							}
						} else {
							// Post-event handling
							switch (pVal.EventType) {
								case BoEventTypes.et_FORM_ACTIVATE:
									HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
									break;
								case BoEventTypes.et_CLICK:
									HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
									break;
								// Refits the matrix columns once the form has changed size.
								case BoEventTypes.et_FORM_RESIZE:
									((Matrix)(_form.Items.Item("mtxSched").Specific)).AutoResizeColumns();
									break;
								case BoEventTypes.et_MATRIX_LINK_PRESSED:
									// Runs after the client has done its own handling of the link
									// press.
									HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
									break;
							}
						}
					}
				}
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		/// <summary>
		/// Handles the three buttons. "1" closes the form only in OK mode; in any other mode the
		/// press passes through unchanged. "Cancel" always closes. "Refresh" reruns LoadMatrix with
		/// the filter and sort values currently in the sources.
		/// </summary>
		private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
				switch (pVal.ItemUID) {
					case "1":
						int FormMode;
						FormMode = pVal.FormMode;
						switch (FormMode) {
							case (int)BoFormMode.fm_OK_MODE:
								_form.Close();
								// Clearing BubbleEvent stops the client's own processing of this
								// press, since the form has already been closed.
								BubbleEvent = false;
								break;
						}
						break;
					case "Cancel":
						_form.Close();
						BubbleEvent = false;
						break;
					case "Refresh":
						// Apart from the first load in InitializeForm, this is the only call to
						// LoadMatrix in the class. Changing a filter or the sort order shows no
						// effect until Refresh is pressed.
						LoadMatrix();
						break;
				}
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}
		
		/// <summary>
		/// Opens the sales order behind a row's "Sales Order" cell. The visible cell holds
		/// OriginNum, but the sales order link needs a DocEntry, so the handler reads the same
		/// row's hidden clOrigId cell instead. It passes that value through U_SoNum into the
		/// off-screen txtSoNum, whose linked button lnkSoNum points at sales orders. Link presses
		/// in any other column change nothing here.
		/// </summary>
		private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try {
				// Freeze stops the form from redrawing during the brief show, click and hide of
				// the helper items. The finally block unfreezes even if a step throws.
				this._form.Freeze(true);
				if (pVal.ItemUID == "mtxSched") {
					string colUID = pVal.ColUID;
					switch (colUID) {
						case "clOrigNum":
							// Sales Order
							this._form.Items.Item("txtSoNum").Visible = true;
							// The helper items are visible only while the click is issued and are
							// hidden again right after. Their position at 2000,2000 keeps them
							// outside the 750-wide form.
							this._form.Items.Item("lnkSoNum").Visible = true;
							
							((UserDataSource)this._form.DataSources.UserDataSources.Item("U_SoNum")).ValueEx = ((EditText)((Matrix)this._form.Items.Item("mtxSched").Specific).Columns.Item("clOrigId").Cells.Item(pVal.Row).Specific).Value; 
							// Example: a row whose cell shows sales order number 1250, with
							// SO_DocEntry 310, puts "310" into U_SoNum. The click then opens the
							// sales order whose DocEntry is 310.
							this._form.Items.Item("lnkSoNum").Click(BoCellClickType.ct_Regular);
							
							this._form.Items.Item("txtSoNum").Visible = false;
							this._form.Items.Item("lnkSoNum").Visible = false;
							break;
					}
				}
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			} finally {
				this._form.Freeze(false);
			}
		}

		/// <summary>
		/// Reloads the grid. It freezes the form, clears the matrix, builds the SELECT for the
		/// chosen sort, appends the WHERE clause, runs the query into "Schedule", binds the
		/// columns, fills and resizes the matrix, and unfreezes in finally.
		/// </summary>
		private void LoadMatrix()
		{
			string strSql = "";

			try {
				this._form.Freeze(true);
				// Clear the matrix
				((Matrix)this._form.Items.Item("mtxSched").Specific).Clear();

				// Build the basic selection
				switch ((((SAPbouiCOM.UserDataSource)this._form.DataSources.UserDataSources.Item("U_SortBy")).ValueEx)) {
					// The sort key only sets the ORDER BY inside row_number, which fills RowNum in
					// the "#" column, and the second key breaks ties. Example with "DueDate": two
					// orders due the same day, DocNum 40 and 41, get consecutive numbers with 40
					// first.
					case "ProdOrder":
						strSql = "SELECT cast(row_number() OVER(ORDER BY T0.DocNum, T0.DueDate) as int) as 'RowNum', ";
						break;
					case "DueDate":
						strSql = "SELECT cast(row_number() OVER(ORDER BY T0.DueDate, T0.DocNum) as int) as 'RowNum', ";
						break;
					case "Item":
						strSql = "SELECT cast(row_number() OVER(ORDER BY T0.ItemCode, T0.DueDate) as int) as 'RowNum', ";
						break;
					case "ItemGrp":
						strSql = "SELECT cast(row_number() OVER(ORDER BY T2.ItmsGrpNam, T0.DueDate) as int) as 'RowNum', ";
						break;
					case "SalesOrder":
						strSql = "SELECT cast(row_number() OVER(ORDER BY T0.OriginNum, T0.DueDate) as int) as 'RowNum', ";
						break;
				}
				
				// Type and Status codes are turned into words in SQL, and any unlisted code shows
				// as the raw value. OriginNum is cast to text and a null becomes '', so orders
				// with no origin number show an empty Sales Order cell. The LEFT JOIN matches
				// ORDR.DocNum to OriginNum to get the sales order DocEntry. The INNER JOINs leave
				// out any order whose item or item group row is missing.
				strSql = strSql + "       T0.DocEntry, cast(T0.DocNum as int) AS 'DocNum', T0.ItemCode, " +
				" T1.ItemName, T2.ItmsGrpNam, T0.DueDate, T0.Warehouse, " +
				" (case T0.Type when 'S' then 'Standard' when 'P' then 'Special' when 'D' then 'Disassembly' else T0.Type end) as 'Type', " +
				" (case T0.Status when 'P' then 'Planned' when 'R' then 'Released' when 'L' then 'Closed' when 'C' then 'Cancelled' else T0.Status end) as 'Status', " +
				" T0.CardCode, T0.PostDate, T0.PlannedQty, T0.CmpltQty, T0.RjctQty, " +
				" isnull(cast(T0.OriginNum as nvarchar(11)),'') as 'OriginNum', " +
				" T3.DocEntry as 'SO_DocEntry' " +
				"FROM OWOR T0 (nolock) " +
				"INNER JOIN OITM T1 (nolock) ON T1.ItemCode = T0.ItemCode " +
				"INNER JOIN OITB T2 (nolock) ON T2.ItmsGrpCod = T1.ItmsGrpCod " +
				"LEFT JOIN ORDR T3 (nolock) ON T3.DocNum = T0.OriginNum " +
				"";
				// BuildSelectionWhere returns "" when no filter applies, and then every production
				// order that passes the joins is returned.
				strSql = strSql + this.BuildSelectionWhere();

				// Retrieve the data
				this._form.DataSources.DataTables.Item("Schedule").ExecuteQuery(strSql);

				// The default column
				var oMatCols = ((Matrix)this._form.Items.Item("mtxSched").Specific).Columns;
				// Each matrix column is bound to the Schedule column of the same data. The hidden
				// columns clDocEntry and clOrigId carry the keys, and HandleMatrixLinkPressedEvent
				// reads clOrigId. Every bound name must be a column the query returns, so each
				// SELECT alias matches a name used here.
				oMatCols.Item("clHash").DataBind.Bind("Schedule", "RowNum");
				oMatCols.Item("clDocEntry").DataBind.Bind("Schedule", "DocEntry");
				oMatCols.Item("clPrdOrd").DataBind.Bind("Schedule", "DocNum");
				oMatCols.Item("clItemCd").DataBind.Bind("Schedule", "ItemCode");
				oMatCols.Item("clItemNm").DataBind.Bind("Schedule", "ItemName");
				oMatCols.Item("clItemGrp").DataBind.Bind("Schedule", "ItmsGrpNam");
				oMatCols.Item("clDueDate").DataBind.Bind("Schedule", "DueDate");
				oMatCols.Item("clType").DataBind.Bind("Schedule", "Type");
				oMatCols.Item("clStatus").DataBind.Bind("Schedule", "Status");
				oMatCols.Item("clPlanQty").DataBind.Bind("Schedule", "PlannedQty");
				oMatCols.Item("clCompQty").DataBind.Bind("Schedule", "CmpltQty");
				oMatCols.Item("clRejQty").DataBind.Bind("Schedule", "RjctQty");
				oMatCols.Item("clWhs").DataBind.Bind("Schedule", "Warehouse");
				oMatCols.Item("clCardCd").DataBind.Bind("Schedule", "CardCode");
				oMatCols.Item("clOrdDt").DataBind.Bind("Schedule", "PostDate");
				oMatCols.Item("clOrigNum").DataBind.Bind("Schedule", "OriginNum");
				oMatCols.Item("clOrigId").DataBind.Bind("Schedule", "SO_DocEntry");

				// After binding, rows are copied from the data table into the matrix and the
				// columns are fitted to their content.
				oMatCols = null;
				((Matrix)this._form.Items.Item("mtxSched").Specific).LoadFromDataSource();
				((Matrix)this._form.Items.Item("mtxSched").Specific).AutoResizeColumns();
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			} finally {
				// Unfreezes in finally, so a failed query or bind still leaves the form able to
				// redraw.
				this._form.Freeze(false);
			}

		}

		/// <summary>
		/// Builds the WHERE clause from four filter sources. It puts "WHERE " before the first
		/// condition and "AND " before each later one, so the result is either "" or a full clause
		/// ending in a space. Values go into SQL literals with their single quotes doubled by
		/// Strings.Replace. Example: empty dates, status "R" and group "ALL" give "WHERE T0.Status
		/// = 'R' "; group "G1" instead gives "WHERE T0.Status = 'R' AND T1.ItmsGrpCod = 'G1' ".
		/// </summary>
		private string BuildSelectionWhere()
		{
					
			string strWhere = "";
			try {

				// Row filter from date and to date
				if (!string.IsNullOrEmpty(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_SchSt")).ValueEx)) {
					if (string.IsNullOrEmpty(strWhere)) {
						strWhere = "WHERE ";
					} else {
						strWhere = strWhere + "AND ";
					}
					// The date value is inserted as quoted text and compared with DueDate by the
					// database. No date parsing happens in C#.
					strWhere = strWhere + "T0.DueDate >= '" + Strings.Replace(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_SchSt")).ValueEx, "'", "''") + "' ";
				}
				if (!string.IsNullOrEmpty(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_SchEnd")).ValueEx)) {
					if (string.IsNullOrEmpty(strWhere)) {
						strWhere = "WHERE ";
					} else {
						strWhere = strWhere + "AND ";
					}
					strWhere = strWhere + "T0.DueDate <= '" + Strings.Replace(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_SchEnd")).ValueEx, "'", "''") + "' ";
				}
				// Production Order Status
				if (Strings.StrComp(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_PrdOSt")).ValueEx, "ALL", Constants.vbBinaryCompare) != 0) {
					// StrComp with vbBinaryCompare is case-sensitive, so only the exact key "ALL"
					// skips this filter. Any other value, including "", adds a condition. The item
					// group test below follows the same rule.
					if (string.IsNullOrEmpty(strWhere)) {
						strWhere = "WHERE ";
					} else {
						strWhere = strWhere + "AND ";
					}
					strWhere = strWhere + "T0.Status = '" + Strings.Replace(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_PrdOSt")).ValueEx, "'", "''") + "' ";
				}
				if (Strings.StrComp(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_ItemGrp")).ValueEx, "ALL", Constants.vbBinaryCompare) != 0) {
					if (string.IsNullOrEmpty(strWhere)) {
						strWhere = "WHERE ";
					} else {
						strWhere = strWhere + "AND ";
					}
					strWhere = strWhere + "T1.ItmsGrpCod = '" + Strings.Replace(((UserDataSource)this._form.DataSources.UserDataSources.Item("U_ItemGrp")).ValueEx, "'", "''") + "' ";
				}

				// On an exception the catch reports it and returns "", so LoadMatrix then runs the
				// query with no filter.
				return strWhere;
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
				return "";
			}
		}
		
		/// <summary>
		/// Drops this instance's form reference so its event handlers stop acting. It makes no
		/// ReleaseComObject call.
		/// </summary>
		private void Dispose()
		{
			try {
				this._form = null;
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			}
		}

		/// <summary>
		/// Builds the board in code: the form, filter labels and inputs, the matrix and its
		/// columns, the buttons and the hidden sales order link helper. It then saves the form
		/// through SaveFormXml under _FORM_XML. It does not fill combos, set defaults or load the
		/// matrix as InitializeForm does.
		/// </summary>
		private void CreateForm()
		{
			SAPbouiCOM.StaticText oStatic = null;
			SAPbouiCOM.EditText oEdit = null;
			SAPbouiCOM.ComboBox oCombo = null;
			SAPbouiCOM.Button oButton = null;
			SAPbouiCOM.Column oMatCol = null;
			SAPbouiCOM.Columns oMatCols = null;
			SAPbouiCOM.Matrix oMatrix = null;
			SAPbouiCOM.LinkedButton oLink = null;
			SAPbouiCOM.Item oItem = null;
			SAPbouiCOM.FormCreationParams oFormCreationParams = null;
			object comObject;

			try {
				// Form Type, Name and Id
				oFormCreationParams = (SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams));
				// The form has a fixed border, is 750 by 415, and is not auto-managed. It starts
				// in OK mode, which is the mode where HandleItemPressedEvent lets button "1" close
				// the form.
				oFormCreationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
				oFormCreationParams.UniqueID = this._calralorCommon.GetNewFormUid(_FORM_TYPE);
				oFormCreationParams.FormType = _FORM_TYPE;
				_form = _sboApplication.Forms.AddEx(oFormCreationParams);

				_form.Title = "B1 Production Order Schedule Board";
				_form.Width = 750;
				_form.Height = 415;
				_form.AutoManaged = false;
				_form.Mode = BoFormMode.fm_OK_MODE;
				// Must run before the items below bind to U_SchSt, U_PrdOSt and the other sources.
				this.AddDataSource();

				// Starting Date
				oItem = _form.Items.Add("lblSchSt", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// Filter layout: labels sit at Left 10 and 205 and inputs at 115 and 305, on rows
				// at Top 10 and 25. Sort By sits further right, at 415 and 475. AffectsFormMode
				// false on each input keeps filter edits from moving the form out of OK mode.
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Width = 105;
				oItem.Top = 10;
				oStatic = (SAPbouiCOM.StaticText)(oItem.Specific);
				oStatic.Caption = "Starting Due Date";
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtSchSt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 115;
				oItem.Width = 80;
				oItem.Top = 10;
				oItem.LinkTo = "lblSchSt";
				oItem.AffectsFormMode = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_SchSt");
				comObject = oEdit; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Ending Date
				oItem = _form.Items.Add("lblSchEnd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Width = 105;
				oItem.Top = 25;
				oItem.LinkTo = "lblSchSt";
				oStatic = (SAPbouiCOM.StaticText)(oItem.Specific);
				oStatic.Caption = "Ending Due Date";
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtSchEnd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 115;
				oItem.Width = 80;
				oItem.Top = 25;
				oItem.LinkTo = "lblSchEnd";
				oItem.AffectsFormMode = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_SchEnd");
				comObject = oEdit; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Production Order Status
				oItem = _form.Items.Add("lblPrdOSt", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 205;
				oItem.Width = 100;
				oItem.Top = 10;
				oItem.LinkTo = "txtSchSt";
				oStatic = (SAPbouiCOM.StaticText)(oItem.Specific);
				oStatic.Caption = "Prod Order Status";
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("cmbPrdOSt", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 305;
				oItem.Width = 100;
				oItem.Top = 10;
				oItem.LinkTo = "lblPrdOSt";
				oItem.AffectsFormMode = false;
				// With DisplayDesc the combo shows the description, such as "Released", while the
				// bound source keeps the key, such as "R".
				oItem.DisplayDesc = true;
				oCombo = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombo.DataBind.SetBound(true, "", "U_PrdOSt");
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Item Group
				oItem = _form.Items.Add("lblItemGrp", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 205;
				oItem.Width = 100;
				oItem.Top = 25;
				oItem.LinkTo = "lblPrdOSt";
				oStatic = (SAPbouiCOM.StaticText)(oItem.Specific);
				oStatic.Caption = "Item Group";
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("cmbItemGrp", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 305;
				oItem.Width = 100;
				oItem.Top = 25;
				oItem.LinkTo = "lblItemGrp";
				oItem.AffectsFormMode = false;
				oItem.DisplayDesc = true;
				oCombo = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombo.DataBind.SetBound(true, "", "U_ItemGrp");
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				// "OrderBy" combo and Selection
				oItem = _form.Items.Add("lblSortBy", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 415;
				oItem.Width = 60;
				oItem.Top = 10;
				oItem.LinkTo = "cmbPrdOSt";
				oStatic = (SAPbouiCOM.StaticText)(oItem.Specific);
				oStatic.Caption = "Sort By";
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("cmbSortBy", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 475;
				oItem.Width = 110;
				oItem.Top = 10;
				oItem.LinkTo = "lblSortBy";
				oItem.AffectsFormMode = false;
				oItem.DisplayDesc = true;
				oCombo = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombo.DataBind.SetBound(true, "", "U_SortBy");
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Production Orders
				oItem = _form.Items.Add("mtxSched", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
				// The matrix runs from Top 60 to 345, just above the buttons at Top 355. Its width
				// of 725 from Left 10 ends at 735, inside the 750-wide form.
				oItem.Left = 10;
				oItem.Height = 285;
				oItem.Top = 60;
				oItem.Width = 725;
				oItem.AffectsFormMode = false;
				oMatrix = (SAPbouiCOM.Matrix)oItem.Specific;
				oMatrix.SelectionMode = BoMatrixSelect.ms_Auto;
				oMatCols = oMatrix.Columns;

				// Hash Column
				oMatCol = oMatCols.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				// The "#" column is later bound to RowNum, so it shows the position given by the
				// chosen sort.
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "#";
				oMatCol.Width = 20;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Internal ID for linking
				oMatCol = oMatCols.Add("clDocEntry", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				// Hidden column that LoadMatrix binds to DocEntry.
				oMatCol.TitleObject.Caption = "#";
				oMatCol.Width = 50;
				oMatCol.Editable = false;
				oMatCol.Visible = false;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Production Order Number
				oMatCol = oMatCols.Add("clPrdOrd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
				oMatCol.TitleObject.Caption = "Prod Ord";
				oMatCol.Width = 100;
				oMatCol.Editable = false;
				// Pressing this column's linked button opens a production order. The link type is
				// set through ExtendedObject.
				oLink = (SAPbouiCOM.LinkedButton)oMatCol.ExtendedObject;
				oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Item Code
				oMatCol = oMatCols.Add("clItemCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Item";
				oMatCol.Width = 100;
				oLink = (SAPbouiCOM.LinkedButton)oMatCol.ExtendedObject;
				oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Item Description
				oMatCol = oMatCols.Add("clItemNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Item Description";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Item Group
				oMatCol = oMatCols.Add("clItemGrp", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Item Group";
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Due Date
				oMatCol = oMatCols.Add("clDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Due Date";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Type
				oMatCol = oMatCols.Add("clType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Type";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Status
				oMatCol = oMatCols.Add("clStatus", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Status";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Planned Quantity
				oMatCol = oMatCols.Add("clPlanQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Planned Qty";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Complete Quantity
				oMatCol = oMatCols.Add("clCompQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Completed Qty";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Reject Quantity
				oMatCol = oMatCols.Add("clRejQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Reject Qty";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Warehouse
				oMatCol = oMatCols.Add("clWhs", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Whs";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Customer
				oMatCol = oMatCols.Add("clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Customer";
				oMatCol.Width = 100;
				oLink = (SAPbouiCOM.LinkedButton)oMatCol.ExtendedObject;
				oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// Order Date
				oMatCol = oMatCols.Add("clOrdDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Order Date";
				oMatCol.Width = 100;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);

				// SO Number
				oMatCol = oMatCols.Add("clOrigNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
				// HandleMatrixLinkPressedEvent handles link presses in this column and opens the
				// sales order through lnkSoNum.
				oMatCol.Editable = false;
				oMatCol.TitleObject.Caption = "Sales Order";
				oMatCol.Width = 100;
				oLink = (SAPbouiCOM.LinkedButton)oMatCol.ExtendedObject;
				oLink.LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Hidden column to retrieve sales order id
				oMatCol = oMatCols.Add("clOrigId", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				// Hidden column that LoadMatrix binds to SO_DocEntry, read when a Sales Order link
				// is pressed.
				oMatCol.Editable = false;
				oMatCol.Visible = false;
				oMatCol.Width = 50;
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Finalize the deal
				comObject = oMatCols; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatrix; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// OK and Cancel Controls
				oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				// Item ID "1" is the ID that HandleItemPressedEvent keys on for the OK button.
				oItem.Height = 19;
				oItem.Left = 10;
				oItem.Top = 355;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)oItem.Specific;
				oButton.Caption = "Ok";
				comObject = oButton; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				oItem.Height = 19;
				oItem.Left = 80;
				oItem.Top = 355;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)oItem.Specific;
				oButton.Caption = "Cancel";
				comObject = oButton; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Refresh button
				oItem = _form.Items.Add("Refresh", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				oItem.Height = 19;
				oItem.Left = 655;
				oItem.Top = 355;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)oItem.Specific;
				oButton.Caption = "Refresh";
				comObject = oButton; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);
				
				// Link/button to nav to an SO
				// Add an edit texbox and a button to be used for the navigation button
				oItem = _form.Items.Add("txtSoNum", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				// Hidden helper pair placed at 2000,2000. txtSoNum is disabled and bound to
				// U_SoNum, and lnkSoNum links to it as a sales order link, so clicking lnkSoNum
				// opens the sales order whose key is in U_SoNum.
				oItem.Height = 14;
				oItem.Left = 2000;
				oItem.Top = 2000;
				oItem.Width = 1;
				oItem.Enabled = false;
				oItem.Visible = false;
				oEdit = (SAPbouiCOM.EditText)oItem.Specific;
				oEdit.DataBind.SetBound(true, "", "U_SoNum");
				comObject = oEdit; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lnkSoNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
				oItem.Height = 14;
				oItem.Left = 2000;
				oItem.Top = 2000;
				oItem.Width = 15;
				oItem.Visible = false;
				oItem.LinkTo = "txtSoNum";
				oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
				oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_SalesOrder;
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);


				// The success message appears only after every step above has run without an
				// exception.
				this._calralorCommon.SaveFormXml(_form, _FORM_XML);
				this._calralorCommon.UpdateStatus("Dynamic form loaded successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
			} catch (Exception exc) {
				this._calralorCommon.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
			} finally {
				// Finalize.
				comObject = oStatic; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oEdit; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oCombo; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oButton; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oLink; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCol; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatCols; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oMatrix; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oItem; _calralorCommon.ReleaseComObject(ref comObject, false);
				comObject = oFormCreationParams; _calralorCommon.ReleaseComObject(ref comObject, false);
			}
		}
	}
}
