/*
 * Shows a read-only SAP Business One lookup form that lists, for one item code, either its stock
 * per warehouse or its open purchase, production or work orders. The constructor stores the shared
 * helper and the DI and UI API handles, then InitializeForm builds the form through CreateForm,
 * disables some menus and calls LoadMatrix. CreateForm adds the "Lookup" data table, a matrix
 * holding every column any lookup type can use, and OK and Cancel buttons. LoadMatrix picks a
 * query and title by lookup type, fills "Lookup", binds the columns that query returns and hides
 * the rest through HideMatrixColumns. ItemEvent, filtered to this form's UniqueID, closes the form
 * on OK, Cancel or Enter, and opens a purchase or production order when its document-number link
 * is pressed, using hidden key columns.
 */
using System;
using System.Data;
using System.Reflection;
using SAPbouiCOM;
using Microsoft.VisualBasic;

namespace LanroVo
{
	public partial class LanroVoOrderRecLU
	{
		/// <summary>
		/// Set by CreateForm. It is null before that and again after Dispose, and the event
		/// handlers check for null before they use it.
		/// </summary>
		private SAPbouiCOM.Form _form;
        /// <summary>
        /// Both are fixed by the constructor. LoadMatrix, HideMatrixColumns and the link handler
        /// branch on _passedType, and _passedItem goes into every query and form title.
        /// </summary>
        private LUType _passedType;
        private string _passedItem;
		/// <summary>
		/// Shared helper used here for new form IDs, status-bar messages, exception reporting and
		/// COM release.
		/// </summary>
		private BraleVex.BraleVex _calralorCommon;
		private SAPbobsCOM.Company _sboCompany;
		private SAPbouiCOM.Application _sboApplication;

        /// <summary>
        /// Chooses the query, the title, the column bindings and the visible columns that the form
        /// uses.
        /// </summary>
        public enum LUType
        {
            QuantityOnHand = 0,
            PurchaseOrder =1,
            ProductionOrder = 2,
            WorkOrder = 3
        }
   
        /// <summary>
        /// Used both as the FormType of the creation params and as the argument to GetNewFormUid.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPlan_OrdRecLU";
        public static string FormType { get { return _FORM_TYPE; } }

        /// <summary>
        /// The fields must be assigned before InitializeForm, because CreateForm and LoadMatrix
        /// read _sboApplication, _calralorCommon, _passedType and _passedItem. The form is built,
        /// filled and shown inside the constructor itself.
        /// </summary>
        public LanroVoOrderRecLU(ref BraleVex.BraleVex calralorCommon, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication, LUType LookupType, string ItemCode)
		{
			_calralorCommon = calralorCommon;
			_sboCompany = sboCompany;
			_sboApplication = sboApplication;
            _passedType = LookupType;
            _passedItem = ItemCode;
            // Runs before InitializeForm, so _form is still null at this point; ItemEvent and
            // MenuEvent both test _form for null before touching it.
            AddEventHandlers();
           
            InitializeForm();

		}

        /// <summary>
        /// CreateForm and LoadMatrix catch their own exceptions. If CreateForm fails before AddEx,
        /// _form stays null and the first EnableMenu call throws, so control lands in this catch.
        /// </summary>
        private void InitializeForm()
        {
            try
            {                
                CreateForm();

                // Turns off six menu entries, given by numeric ID, for this form only.
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                _form.EnableMenu("4870", false);
                _form.EnableMenu("1299", false);
                _form.EnableMenu("1292", false);
                _form.EnableMenu("772", false);

                // Runs while the form is still hidden, so the form first appears already filled
                // and titled.
                LoadMatrix();

                _form.Visible = true;
                _form.Update();
            }
            catch (Exception exc)
            {
                // Shows a short message on the status bar, then hands the full exception to the
                // shared handler.
                _calralorCommon.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }


        /// <summary>
        /// Add the lookup data table to the form data sources
        /// </summary>
		private void AddDataSourceToForm()
		{
			DataColumns columns;

			try
			{
				// Called from CreateForm right after AddEx and before any matrix column binds to
				// "Lookup". It declares the union of the columns used by all four lookup types, so
				// every matrix column can be bound when it is created.
				_form.DataSources.DataTables.Add("Lookup");

				columns = _form.DataSources.DataTables.Item("Lookup").Columns;

                // RowNum is an integer column, which is why every query casts row_number() to int.
                columns.Add("RowNum", BoFieldsType.ft_Integer, 254);
				columns.Add("DocNum", BoFieldsType.ft_AlphaNumeric, 254);
				columns.Add("PONum", BoFieldsType.ft_AlphaNumeric, 254);
                columns.Add("PrdONum", BoFieldsType.ft_AlphaNumeric, 254);
                columns.Add("Status", BoFieldsType.ft_AlphaNumeric, 254);
                columns.Add("OpenQty", BoFieldsType.ft_Float, 254);
                columns.Add("DocDueDate", BoFieldsType.ft_Date, 254);
				columns.Add("WhsCode", BoFieldsType.ft_AlphaNumeric, 254);
				columns.Add("OnHand", BoFieldsType.ft_Float, 254);
                columns.Add("OnOrder", BoFieldsType.ft_Float, 254);
                columns.Add("U_LBSISSQ", BoFieldsType.ft_Float, 254);
            
				columns = null;

			}
			catch (Exception exc)
			{
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
			}
		}

        /// <summary>
        /// Rebuilds the matrix contents for _passedType. It clears the matrix, runs one query into
        /// "Lookup", binds the matching columns, hides the unused ones, then loads and resizes. A
        /// null _passedItem throws at Replace and ends up in the catch, leaving the matrix cleared.
        /// </summary>
        private void LoadMatrix()
        {
            Matrix mtxDetails = null;
            string queryString = "";

            try
            {
                // Freezing stops the form from redrawing while it is rebuilt; the finally block
                // unfreezes it even after a failure.
                _form.Freeze(true);

                mtxDetails = ((Matrix)_form.Items.Item("mtxLU").Specific);
                // Removes any rows already in the matrix before it is refilled.
                mtxDetails.Clear();

                switch (_passedType)
                {
                    case LUType.PurchaseOrder:

                        // Single quotes in the item code are doubled so the value stays inside one
                        // SQL string literal, e.g. A'1 becomes 'A''1'. It keeps only open,
                        // uncancelled orders with OpenQty above zero. PONum carries OPOR.DocEntry,
                        // the key the hidden link column opens, while DocNum is only displayed.
                        queryString = "SELECT cast(row_number() OVER(ORDER BY OPOR.DocDueDate) as int) as 'RowNum',        OPOR.DocNum, POR1.ShipDate 'DocDueDate', cast(POR1.OpenQty as numeric(19,2)) as 'OpenQty',        OPOR.DocEntry as 'PONum', cast('' as nvarchar(10)) as 'PrdONum'" +
                                        " FROM POR1 (nolock)" +
                                        " INNER JOIN OPOR (nolock) ON OPOR.DocEntry = POR1.DocEntry" +
                                        " WHERE POR1.ItemCode = '" + _passedItem.Replace("'", "''") + "'" +
                                        " AND OPOR.DocStatus = 'O'" +
                                        " AND OPOR.Canceled = 'N' AND POR1.OpenQty > 0 ";

                        // Each branch also sets the title, so it always names the item that was
                        // looked up.
                        _form.Title = "Open Purchase Orders for item: " + _passedItem;

                        break;
                    case LUType.ProductionOrder:

                        // Joins two result sets with UNION ALL. The first takes WOR1 lines for the
                        // item, joined to their OWOR header, with planned minus issued quantity.
                        // The second takes OWOR headers whose own ItemCode matches, with planned
                        // minus completed quantity. Both keep only R or P status with a positive
                        // remainder, e.g. planned 10 and issued 4 gives 6. The outer select
                        // numbers the rows by DueDate, and PrdONum carries OWOR.DocEntry for the
                        // link.
                        queryString = "SELECT cast(row_number() OVER(ORDER BY A.DueDate) as int) as 'RowNum',        A.DocNum, A.DueDate as 'DocDueDate', cast(A.Qty as numeric(19,2)) as 'OpenQty',        A.PONum, A.PrdONum, A.Status" +
                                        " FROM (" +
                                        "SELECT OWOR.DocNum, OWOR.DueDate, (WOR1.PlannedQty - WOR1.IssuedQty) 'Qty', " +
                                        "   cast('' as nvarchar(10)) as 'PONum', OWOR.DocEntry as 'PrdONum', " +
                                        "   (case OWOR.Status when 'R' then 'Released' when 'P' then 'Planned' else '' end) 'Status' " +
                                        "   FROM WOR1 (nolock) " +
                                        "   INNER JOIN OWOR (nolock) ON OWOR.DocEntry = WOR1.DocEntry " +
                                        "   WHERE WOR1.ItemCode = '" + _passedItem.Replace("'", "''") + "' " +
                                        "   AND OWOR.Status IN ('R','P') " +
                                        "   AND (WOR1.PlannedQty - WOR1.IssuedQty) > 0 " +
                                        "   UNION ALL " +
                                        "   SELECT OWOR.DocNum, OWOR.DueDate, (OWOR.PlannedQty - OWOR.CmpltQty) 'Qty', " +
                                        "   cast('' as nvarchar(10)) as 'PONum', OWOR.DocEntry as 'PrdONum', " +
                                        "   (case OWOR.Status when 'R' then 'Released' when 'P' then 'Planned' else '' end) 'Status' " +
                                        "   FROM OWOR (nolock) " +
                                        "   WHERE OWOR.ItemCode = '" + _passedItem.Replace("'","''") + "' " +
                                        "   AND OWOR.Status IN ('R','P') " +
                                        "   AND (OWOR.PlannedQty - OWOR.CmpltQty) > 0 " +
                                        "  ) as A ";

                        _form.Title = "Open Production Orders for item: " + _passedItem;

                        break;
                    case LUType.WorkOrder:

                        // DocNum is built as U_WO and U_Line joined by a hyphen, e.g. 120 and 3
                        // give "120-3". OpenQty is the released but not completed quantity times
                        // the per-unit requirement, e.g. (50 - 20) * 2 = 60, and only rows above
                        // zero are kept. No key columns are filled, so these rows open nothing
                        // when their link is pressed.
                        queryString = "SELECT cast(row_number() OVER(ORDER BY H.U_DemDue) as int) as 'RowNum',        cast(M.U_WO as nvarchar(15)) + '-' + cast(M.U_Line as nvarchar(15)) as 'DocNum',        H.U_DemDue as 'DocDueDate',        cast(((H.U_QtyRel - H.U_QtyComp) * M.U_QtyReqPer) as numeric(19,2)) as 'OpenQty',        cast('' as nvarchar(10)) as 'PONum', cast('' as nvarchar(10)) as 'PrdONum'" +
                                        " FROM [@LBSIWM] M (nolock)" +
                                        " INNER JOIN [@LBSIWH] H (nolock) ON (H.U_WO = M.U_WO AND H.U_Line = M.U_Line)" +
                                        " WHERE H.U_Status <> 'C'" +
                                        " AND M.U_MatlType = 'Inv'" +
                                        " AND ((H.U_QtyRel - H.U_QtyComp) * M.U_QtyReqPer) > 0" +
                                        " AND M.U_ItemCode = '" + _passedItem.Replace("'", "''") + "' ";

                        _form.Title = "Open Work Orders for item: " + _passedItem;                
                    
                        break;
                    case LUType.QuantityOnHand:

                        // Gives one row per warehouse from OITW, with the quantities cast to whole
                        // numbers, and shows a null U_LBSISSQ as 0.
                        queryString = "SELECT cast(row_number() OVER(ORDER BY WhsCode) as int) as 'RowNum',        WhsCode, cast(OnHand as numeric(19,0)) as 'OnHand',        cast(OnOrder as numeric(19,0)) as 'OnOrder',        cast(isnull(U_LBSISSQ, 0) as numeric(19,0)) as 'U_LBSISSQ'" +
                                        " FROM OITW (nolock)" +
                                        " WHERE ItemCode = '" + _passedItem.Replace("'","''") + "' ";

                        _form.Title = "Quantity On Hand for item: " + _passedItem;                

                        break;


                }

                // The query runs against the form data table; the matrix shows nothing until
                // LoadFromDataSource below.
                _form.DataSources.DataTables.Item("Lookup").ExecuteQuery(queryString);
                Columns columns = mtxDetails.Columns;

                // The row-number column is bound the same way for every lookup type.
                columns.Item("clHash").DataBind.Bind("Lookup", "RowNum");

                // Each branch binds only the columns that the matching query above selects, e.g.
                // only the production order query returns Status.
                switch (_passedType)
                {
                    case LUType.QuantityOnHand:

                        columns.Item("clWhs").DataBind.Bind("Lookup", "WhsCode");
                        columns.Item("clOnHand").DataBind.Bind("Lookup", "OnHand");
                        columns.Item("clOnOrder").DataBind.Bind("Lookup", "OnOrder");
                        columns.Item("clSafeStk").DataBind.Bind("Lookup", "U_LBSISSQ");

                        break;
                    case LUType.ProductionOrder:

                        columns.Item("clDocNum").DataBind.Bind("Lookup", "DocNum");
                        columns.Item("clQtyRem").DataBind.Bind("Lookup", "OpenQty");
                        columns.Item("clDueDate").DataBind.Bind("Lookup", "DocDueDate");
                        columns.Item("clPONum").DataBind.Bind("Lookup", "PONum");
                        columns.Item("clPrdONum").DataBind.Bind("Lookup", "PrdONum");
                        columns.Item("clStatus").DataBind.Bind("Lookup", "Status");


                        break;

                    // Covers PurchaseOrder and WorkOrder, whose queries return the same column
                    // set.
                    default:
                        columns.Item("clDocNum").DataBind.Bind("Lookup", "DocNum");
                        columns.Item("clQtyRem").DataBind.Bind("Lookup", "OpenQty");
                        columns.Item("clDueDate").DataBind.Bind("Lookup", "DocDueDate");
                        columns.Item("clPONum").DataBind.Bind("Lookup", "PONum");
                        columns.Item("clPrdONum").DataBind.Bind("Lookup", "PrdONum");

                        break;

                }


                columns = null;

                // Hiding goes by type just like the binding, so a column that has no data in this
                // query is not shown.
                HideMatrixColumns();

                // Copies the rows of "Lookup" into the matrix through the bindings above, so it
                // must come after them.
                mtxDetails.LoadFromDataSource();

                // Runs after loading, so the widths fit the data that was loaded.
                mtxDetails.AutoResizeColumns();

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
            finally
            {
                // The matrix wrapper is released and the form unfrozen on both the success path
                // and the failure path.
                ReleaseComObject(mtxDetails);
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Leaves visible: #, Document #, Qty Remaining and Due Date for purchase and work orders;
        /// those plus Status for production orders; and #, Whse, In Stock, Ordered and Safety Stock
        /// for quantity on hand.
        /// </summary>
        private void HideMatrixColumns()
        {
            Matrix matrix = null;

            try
            {
                matrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                switch (_passedType)
                {
                    case LUType.PurchaseOrder:
                    case LUType.WorkOrder:
                        matrix.Columns.Item("clWhs").Visible = false;
                        matrix.Columns.Item("clOnHand").Visible = false;
                        matrix.Columns.Item("clOnOrder").Visible = false;
                        matrix.Columns.Item("clSafeStk").Visible = false;
                        matrix.Columns.Item("clStatus").Visible = false;
                        break;
                    case LUType.ProductionOrder:
                        
                        matrix.Columns.Item("clWhs").Visible = false;
                        matrix.Columns.Item("clOnHand").Visible = false;
                        matrix.Columns.Item("clOnOrder").Visible = false;
                        matrix.Columns.Item("clSafeStk").Visible = false;

                        break;
                    case LUType.QuantityOnHand:
                        matrix.Columns.Item("clDocNum").Visible = false;
                        matrix.Columns.Item("clQtyRem").Visible = false;
                        matrix.Columns.Item("clDueDate").Visible = false;
                        matrix.Columns.Item("clStatus").Visible = false;

                        break;

                }

                // The key columns are hidden for every type; HandleMatrixLinkPressedEvent shows
                // one of them only while it clicks its link.
                matrix.Columns.Item("clPONum").Visible = false;
                matrix.Columns.Item("clPrdONum").Visible = false;

            }
            catch (Exception exc)
            {               
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
            finally
            {
                ReleaseComObject(matrix);
            }

        }

     

        #region BO Event handlers

        /// <summary>
        /// Acts only while this form is the selected form, and only on the after-action pass of a
        /// menu event.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.Selected == true)
                {
                    if (pVal.BeforeAction == false)
                    {
                        
                    }
                }
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }


        /// <summary>
        /// Handle form events
        /// </summary>
		private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
		{
			try
			{
                // Events for other forms, and any event after Dispose has set _form to null, fall
                // through this check.
                if (_form != null && _form.UniqueID == FormUID)
				{
					// Button presses, unload and clicks are handled in the before-action pass, so
					// HandleItemPressedEvent can still set BubbleEvent.
					if (pVal.BeforeAction == true)
					{
						switch (pVal.EventType)
						{
							case BoEventTypes.et_ITEM_PRESSED:
								HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
								break;

							case BoEventTypes.et_FORM_UNLOAD:
								// Drops the form reference when SAP unloads the form, which turns
								// off this instance's event handling through the null checks.
								Dispose();
								break;

                            case BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;


						}
					}
					else
					{
						switch (pVal.EventType)
						{
							case BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                // Set after the link handler has already returned, for every link
                                // press on this form.
                                BubbleEvent = false;
                                break;
                            
						}
					}
				}

			}
			catch (Exception exc)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
			}
		}

        private void HandleClickEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
               
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Handle an item pressed event for forms
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
		{
			string buttonPressed;

			try
			{
				buttonPressed = pVal.ItemUID;
				// OK ("1") and Cancel both just close the form. Setting BubbleEvent to false stops
				// SAP's own processing of the same press.
				switch (buttonPressed)
				{

                    case "1":
                        _form.Close();
                        BubbleEvent = false;
                        break;


                    case "Cancel":
						_form.Close();
						BubbleEvent = false;
						break;

				}
			}
			catch (Exception exc)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
			}
		}

        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
              
            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }

        private void HandleKeyDownEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // On character code 13 (carriage return) it clicks the OK button, so Enter acts
                // like pressing OK.
                if (pVal.CharPressed == 13)
                {
                    _form.Items.Item("1").Click(BoCellClickType.ct_Regular);
                   
                }

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }

        
        /// <summary>
        /// Handle a matrix link pressed event for forms
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            Matrix matrix = null;

            try
            {

                string fieldUID = pVal.ColUID;

                // Only the Document # column is handled. It was created with lf_None, so the
                // opening is done here through the hidden key columns.
                switch (fieldUID)
                {
                    case "clDocNum":

                        // Freezing hides the brief show and hide of the key column from the user.
                        _form.Freeze(true);
                        matrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                        // Only purchase and production orders have a key column; work order rows
                        // and quantity on hand rows open nothing.
                        switch (_passedType)
                        {
                            case LUType.PurchaseOrder:
                        
                                // Shows the hidden PONum column and clicks the link arrow in the
                                // same row. Its lf_PurchaseOrder link opens the order by the
                                // DocEntry that row holds, then the column is hidden again.
                                matrix.Columns.Item("clPONum").Visible = true;
                                matrix.Columns.Item("clPONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked, 0);
                                matrix.Columns.Item("clPONum").Visible = false;
                                break;
                            case LUType.ProductionOrder:

                                // Same steps as for purchase orders, using PrdONum and its
                                // lf_ProductionOrder link.
                                matrix.Columns.Item("clPrdONum").Visible = true;
                                matrix.Columns.Item("clPrdONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked, 0);
                                matrix.Columns.Item("clPrdONum").Visible = false;
                                break;
                        }

                        _form.Freeze(false);

                        break;

                    default: 
                        
                        break;
                }

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
            finally
            {
                ReleaseComObject(matrix);
                _form.Freeze(false);
            }
        }

        #endregion

        /// <summary>
        /// Dispose of form
        /// </summary>
        private void Dispose()
        {

            try
            {
                // Only the reference is cleared; ItemEvent and MenuEvent then ignore further
                // events because _form is null.
                _form = null;

            }
            catch (Exception exc)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// comObject is a by-value copy, so passing it by ref changes only this copy and never the
        /// caller's variable. Callers therefore still hold their references after the call.
        /// </summary>
        private void ReleaseComObject(object comObject)
        {
            _calralorCommon.ReleaseComObject(ref comObject, false);
        }


        /// <summary>
        /// Create Form in memory and sets up form properties / Items /  Data Sources
        /// </summary>
        private void CreateForm()
		{
			
			FormCreationParams formCreationParams = null;
			Item item = null;
			Matrix matrix = null;
			Columns columns = null;
			Column column = null;
			Button button = null;
			LinkedButton linkedButton = null;

			try
			{
				// Creates the form through FormCreationParams and lays out every control at fixed
				// positions. The matrix starts at top 10 with height 270, so the buttons sit below
				// it at top 295.
				formCreationParams =
					(FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);

				formCreationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                // The ID comes from the shared helper; ItemEvent later matches incoming events
                // against _form.UniqueID.
                formCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
				formCreationParams.FormType = _FORM_TYPE;
                
				_form = _sboApplication.Forms.AddEx(formCreationParams);
                             
				// Must come before the matrix columns below, which all bind to the "Lookup" table
				// this call creates.
				AddDataSourceToForm();
 
				_form.Title = "";
				_form.Width = 500;
				_form.Height = 355;
				// The form has no editable data; it opens in OK mode, and the matrix below does
				// not change the form mode.
				_form.AutoManaged = false;
				_form.Mode = BoFormMode.fm_OK_MODE;


				#region /// LU /////////////////////////////////////////////////////////////////

				// Every column any lookup type might need is created here; LoadMatrix and
				// HideMatrixColumns decide later which ones are bound and shown.
				item = _form.Items.Add("mtxLU", BoFormItemTypes.it_MATRIX);

				item.Left = 10;
                item.Height = 270;
                item.Top = 10;
                item.Width = 480;
				item.AffectsFormMode = false;

				matrix = (Matrix)item.Specific;
				// With automatic selection, rows can be selected but no cell is editable, since
				// each column sets Editable to false.
				matrix.SelectionMode = BoMatrixSelect.ms_Auto;

				columns = matrix.Columns;

                // Narrow column that shows the row_number() value computed by each query.
                column = columns.Add("clHash", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "#";
                column.Width = 20;
                column.DataBind.Bind("Lookup", "RowNum");
                ReleaseComObject(column);

                column = columns.Add("clDocNum", BoFormItemTypes.it_LINKED_BUTTON);
                column.Editable = false;
                column.TitleObject.Caption = "Document #";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "DocNum");
                linkedButton = ((LinkedButton)(column.ExtendedObject));
                // lf_None keeps this visible link from opening anything by itself; its link press
                // is handled in HandleMatrixLinkPressedEvent.
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                column = columns.Add("clPONum", BoFormItemTypes.it_LINKED_BUTTON);
                column.Editable = false;
                column.TitleObject.Caption = "";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "PONum");
                linkedButton = ((LinkedButton)(column.ExtendedObject));
                // Hidden key column with no caption; its value is OPOR.DocEntry, which this
                // purchase order link opens.
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                column = columns.Add("clPrdONum", BoFormItemTypes.it_LINKED_BUTTON);
                column.Editable = false;
                column.TitleObject.Caption = "";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "PrdONum");
                linkedButton = ((LinkedButton)(column.ExtendedObject));
                // Hidden key column for OWOR.DocEntry, opened as a production order when the link
                // handler clicks it.
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                column = columns.Add("clStatus", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Status";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "Status");
                ReleaseComObject(column);

                column = columns.Add("clQtyRem", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Qty Remaining";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "OpenQty");
                ReleaseComObject(column);

                column = columns.Add("clDueDate", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Due Date";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "DocDueDate");
                ReleaseComObject(column);

                // The last three columns are used only by the QuantityOnHand lookup, and Safety
                // Stock is bound to U_LBSISSQ.
                column = columns.Add("clWhs", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Whse";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "WhsCode");
                ReleaseComObject(column);

                column = columns.Add("clOnHand", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "In Stock";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "OnHand");
                ReleaseComObject(column);

                column = columns.Add("clOnOrder", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Ordered";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "OnOrder");
                ReleaseComObject(column);

                column = columns.Add("clSafeStk", BoFormItemTypes.it_EDIT);
                column.Editable = false;
                column.TitleObject.Caption = "Safety Stock";
                column.Width = 100;
                column.DataBind.Bind("Lookup", "U_LBSISSQ");
                ReleaseComObject(column);
                      
                ReleaseComObject(columns);
				ReleaseComObject(item);

                #endregion



				#region /// Buttons ///////////////////////////////////////////////////////////////

				// OK Button
				item = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
				// The ID "1" is the one HandleItemPressedEvent and HandleKeyDownEvent look for to
				// close the form.
				item.Height = 19;
                item.Left = 10;
                item.Top = 295;
                item.Width = 65;
			
				button = ((Button)(item.Specific));
				button.Caption = "OK";
                ReleaseComObject(button);
                ReleaseComObject(item);

				// Cancel Button 
				item = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
				// HandleItemPressedEvent matches this button by the item ID "Cancel" and closes
				// the form when it is pressed.
				item.Height = 19;
				item.Left = 80;
				item.Top = 295;
				item.Width = 65;
	
				button = ((Button)(item.Specific));
				button.Caption = "Cancel";
                ReleaseComObject(button);
                ReleaseComObject(item);
                #endregion


			}
			catch (Exception exc)
			{
				_calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), exc);
			}
			finally
			{
				// Every COM wrapper this method used goes through the release helper again here,
				// including when creation stops partway with an exception.
				ReleaseComObject(linkedButton);
				ReleaseComObject(button);
				ReleaseComObject(column);
				ReleaseComObject(columns);
				ReleaseComObject(matrix);
				ReleaseComObject(item);
				ReleaseComObject(formCreationParams);

			}
		}

	}

}
