/*
 * Builds the order recommendations screen in code through the SAP Business One UI API. CreateForm
 * creates the form, then calls AddDataSource and AddChooseFromList before adding any controls,
 * because every binding below names a data source and the UI API needs that source to exist when
 * the binding is made. The form then gets a header of filter combos, a date box and a checkbox,
 * each bound to a user data source; a 26-column matrix bound to the data source named "OrdRec"; a
 * row of buttons; and three hidden edit/linked-button pairs. Each COM wrapper is released as soon
 * as it is configured. The finished layout is saved as XML.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using BraleVex;

namespace LanroVo
{
	public partial class LanroVoOrderRec
	{
		/// <summary>
		/// Lays out every control at fixed pixel positions and binds each one. If any step throws,
		/// the exception is reported through HandleException and not rethrown, so the caller can be
		/// left with a partly built form.
		/// </summary>
		private void CreateForm()
		{
			// These start as null so the finally block can hand each one to ReleaseComObject even
			// when an exception fires before that variable is ever assigned.
			FormCreationParams objFormCreationParams = null;
			Item objItem = null;
			StaticText objStaticText = null;
			Matrix objMatrix = null;
			Columns objColumns = null;
			Column objColumn = null;
			EditText objEditText = null;
			ComboBox objComboBox = null;
			Button objButton = null;
			LinkedButton objLinkButton = null;
			CheckBox objCheckBox = null;
			// ReleaseComObject takes its argument by ref as object, and C# will not pass a typed
			// variable such as Item to a ref object parameter. Each wrapper is therefore copied
			// into this variable before every release call.
			object objRelease;

			try
			{
				// CreateObject returns a plain object, so the creation parameters must be cast to
				// the interface before use.
				objFormCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
				// A fixed border stops the user from resizing the form, which keeps the hard-coded
				// Left/Top/Width values below aligned.
				objFormCreationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
				// The UI API needs a form UniqueID that no other open form is using. GetNewFormUid
				// supplies one for this form type instead of a constant.
				objFormCreationParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
				objFormCreationParams.FormType = _FORM_TYPE;

				// AddEx creates the form from the parameters. Title, size, position and mode can
				// only be set on the returned form object.
				_form = _sboApplication.Forms.AddEx(objFormCreationParams);
				_form.Title = "B1 Order Recommendations";
				// The layout fits inside these sizes. The matrix spans Left 10 to 885 within a
				// width of 900, and the buttons sit at Top 445 with height 19, ending at 464
				// within a height of 505.
				_form.Width = 900;
				_form.Height = 505;
				_form.Top = 10;
				_form.Left = 350;
				// With AutoManaged off, the framework does not enable or disable items by form
				// mode, so any such switching is up to the form's own code.
				_form.AutoManaged = false;
				// The form stays in OK mode because every editable header control and the matrix
				// set AffectsFormMode to false. Item "1" therefore keeps its OK role instead of
				// switching to Update when a filter changes.
				_form.Mode = BoFormMode.fm_OK_MODE;

				AddDataSource();

				AddChooseFromList();

				// The header uses label/input pairs in three column bands: labels at Left 10, 195,
				// 460 and 675, with inputs at 90, 325, 510 and 735. There are two rows, at Top 10
				// and Top 25.
				objItem = _form.Items.Add("lblSupType", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 10;
				objItem.Width = 80;
				objItem.Top = 10;
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Supply Type";
				// The Specific wrapper is released before the Item it came from. Both are separate
				// COM references, and each must be released on its own.
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("cmbSupType", BoFormItemTypes.it_COMBO_BOX);
				objItem.Height = 14;
				objItem.Left = 90;
				objItem.Width = 100;
				objItem.Top = 10;
				// LinkTo attaches the caption to its input, so the two act as one labelled field.
				objItem.LinkTo = "lblSupType";
				// DisplayDesc makes the combo show the description of the selected valid value
				// instead of its raw value. No valid values are added here.
				objItem.DisplayDesc = true;
				objItem.AffectsFormMode = false;
				objComboBox = (ComboBox)objItem.Specific;
				// SetBound with an empty table name binds the combo to the user data source
				// "U_sSupType". Code can then read or set the choice through that data source
				// instead of the control.
				objComboBox.DataBind.SetBound(true, "", "U_sSupType");
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lblItemGrp", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 10;
				objItem.Width = 80;
				objItem.Top = 25;
				objItem.LinkTo = "cmbSupType";
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Item Group";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("cmbItemGrp", BoFormItemTypes.it_COMBO_BOX);
				objItem.Height = 14;
				objItem.Left = 90;
				objItem.Width = 100;
				objItem.Top = 25;
				objItem.LinkTo = "lblItemGrp";
				objItem.AffectsFormMode = false;
				objItem.DisplayDesc = true;
				objComboBox = (ComboBox)objItem.Specific;
				objComboBox.DataBind.SetBound(true, "", "U_sItemGrp");
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// The second band starts at Left 195. A label width of 130 leaves room for the
				// longer caption before the input at 325.
				objItem = _form.Items.Add("lblOrdByDt", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 195;
				objItem.Width = 130;
				objItem.Top = 10;
				objItem.LinkTo = "cmbItemGrp";
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Through Order By Date";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This edit box is bound to the user data source "U_sOrdByDt". Any date formatting
				// or validation comes from that data source's type, not from this control.
				objItem = _form.Items.Add("txtOrdByDt", BoFormItemTypes.it_EDIT);
				objItem.Height = 14;
				objItem.Left = 325;
				objItem.Width = 80;
				objItem.Top = 10;
				objItem.LinkTo = "lblOrdByDt";
				objItem.AffectsFormMode = false;
				objEditText = (EditText)objItem.Specific;
				objEditText.DataBind.SetBound(true, "", "U_sOrdByDt");
				objRelease = objEditText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lblWhse", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 195;
				objItem.Width = 130;
				objItem.Top = 25;
				objItem.LinkTo = "lblOrdByDt";
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Warehouse";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// The warehouse combo is 120 wide, 20 more than the other combos. It ends at 445,
				// which stays clear of the Planner label starting at 460.
				objItem = _form.Items.Add("cmbWhse", BoFormItemTypes.it_COMBO_BOX);
				objItem.Height = 14;
				objItem.Left = 325;
				objItem.Width = 120;
				objItem.Top = 25;
				objItem.LinkTo = "lblWhse";
				objItem.AffectsFormMode = false;
				objItem.DisplayDesc = true;
				objComboBox = (ComboBox)objItem.Specific;
				objComboBox.DataBind.SetBound(true, "", "U_sWhse");
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lblPlanner", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 460;
				objItem.Width = 50;
				objItem.Top = 10;
				objItem.LinkTo = "txtOrdByDt";
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Planner";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("cmbPlanner", BoFormItemTypes.it_COMBO_BOX);
				objItem.Height = 14;
				objItem.Left = 510;
				objItem.Width = 100;
				objItem.Top = 10;
				objItem.LinkTo = "lblPlanner";
				objItem.AffectsFormMode = false;
				objItem.DisplayDesc = true;
				objComboBox = (ComboBox)objItem.Specific;
				objComboBox.DataBind.SetBound(true, "", "U_sPlanner");
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// The Sort By label has no LinkTo, unlike the other header labels.
				objItem = _form.Items.Add("lblSortBy", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 675;
				objItem.Width = 60;
				objItem.Top = 10;
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Sort By";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("cmbSortBy", BoFormItemTypes.it_COMBO_BOX);
				objItem.Height = 14;
				objItem.Left = 735;
				objItem.Width = 100;
				objItem.Top = 10;
				objItem.LinkTo = "lblSortBy";
				objItem.AffectsFormMode = false;
				objItem.DisplayDesc = true;
				objComboBox = (ComboBox)objItem.Specific;
				objComboBox.DataBind.SetBound(true, "", "U_sSortBy");
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lblAddDet", BoFormItemTypes.it_STATIC);
				objItem.Height = 14;
				objItem.Left = 675;
				objItem.Width = 120;
				objItem.Top = 25;
				objItem.LinkTo = "lblSortBy";
				objStaticText = (StaticText)objItem.Specific;
				objStaticText.Caption = "Additional Details";
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// The checkbox sits at Left 820. The label before it starts at 675 and is 120
				// wide, so it ends at 795 and leaves a gap of 25.
				objItem = _form.Items.Add("chkAddDet", BoFormItemTypes.it_CHECK_BOX);
				objItem.Height = 14;
				objItem.Left = 820;
				objItem.Width = 15;
				objItem.Top = 25;
				objItem.LinkTo = "lblAddDet";
				objItem.AffectsFormMode = false;
				objCheckBox = (CheckBox)objItem.Specific;
				objCheckBox.DataBind.SetBound(true, "", "U_sAddDet");
				objRelease = objCheckBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// The matrix fills the body from Top 50 to 435 (50 + 385), below both header rows
				// at 10 and 25 and above the buttons at 445.
				objItem = _form.Items.Add("mtxOrdRec", BoFormItemTypes.it_MATRIX);
				objItem.Left = 10;
				objItem.Height = 385;
				objItem.Top = 50;
				objItem.Width = 875;
				objItem.AffectsFormMode = false;
				objMatrix = (Matrix)objItem.Specific;
				// ms_Auto lets the matrix handle row selection by itself on click.
				objMatrix.SelectionMode = BoMatrixSelect.ms_Auto;

				// Columns appear in the order they are added. Of the 26 added below, six are
				// editable (clSelect, clSupType, clSupWhs, clDueDate, clQty, clCardCd) and three
				// are hidden (Code, clDocId, clUpdFlg).
				objColumns = objMatrix.Columns;
				
				objColumn = objColumns.Add("clHash", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "#";
				objColumn.Width = 20;
				// The row number comes from the "RowNum" field of "OrdRec" rather than from the
				// matrix's own row counter.
				objColumn.DataBind.Bind("OrdRec", "RowNum");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This column is hidden but still bound to "Code". Code can read a row's Code
				// through the column UID "Code" even though the user never sees it.
				objColumn = objColumns.Add("Code", BoFormItemTypes.it_EDIT);
				objColumn.TitleObject.Caption = "#";
				objColumn.Width = 50;
				objColumn.Editable = false;
				objColumn.Visible = false;
				objColumn.DataBind.Bind("OrdRec", "Code");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This is the only matrix column bound with SetBound to a user data source
				// ("U_Select") instead of Bind to "OrdRec". Setting AffectsFormMode to false means
				// ticking a row leaves the form in OK mode.
				objColumn = objColumns.Add("clSelect", BoFormItemTypes.it_CHECK_BOX);
				objColumn.TitleObject.Caption = "";
				objColumn.Width = 20;
				objColumn.Editable = true;
				objColumn.AffectsFormMode = false;
				objColumn.DataBind.SetBound(true, "", "U_Select");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// These two editable combo columns get no valid values here. Their lists have to
				// be filled before a user can pick from them.
				objColumn = objColumns.Add("clSupType", BoFormItemTypes.it_COMBO_BOX);
				objColumn.Editable = true;
				objColumn.TitleObject.Caption = "SupType";
				objColumn.Width = 60;
				objColumn.DataBind.Bind("OrdRec", "U_SupType");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clSupWhs", BoFormItemTypes.it_COMBO_BOX);
				objColumn.Editable = true;
				objColumn.TitleObject.Caption = "Whs";
				objColumn.Width = 60;
				objColumn.DataBind.Bind("OrdRec", "U_SupWhs");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clItem", BoFormItemTypes.it_LINKED_BUTTON);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Item";
				objColumn.Width = 100;
				objColumn.DataBind.Bind("OrdRec", "U_ItemCode");
				// A linked-button column exposes its arrow through ExtendedObject, not through
				// Specific. Setting lf_Items makes the arrow open the item master data for the
				// code in the cell.
				objLinkButton = (LinkedButton)objColumn.ExtendedObject;
				objLinkButton.LinkedObject = BoLinkedObject.lf_Items;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clItemD", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Description";
				objColumn.Width = 100;
				objColumn.DataBind.Bind("OrdRec", "ItemName");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// Due Date is editable, but the Order By date next to it is display only.
				objColumn = objColumns.Add("clDueDate", BoFormItemTypes.it_EDIT);
				objColumn.Editable = true;
				objColumn.TitleObject.Caption = "Due Date";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_DueDate");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOrdByDt", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Order By";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_OrderByDate");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clQty", BoFormItemTypes.it_EDIT);
				objColumn.Editable = true;
				objColumn.TitleObject.Caption = "QtyReq";
				objColumn.Width = 75;
				// RightJustified lines up numeric quantities. The same setting is repeated on
				// every quantity column that follows.
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "U_QtyReq");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clEOQ", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Econ Ord Qty";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "U_LBSIEOQ");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOrdMin", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Order Min";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "U_MinOrdrQty");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOrdMult", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Order Mult";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "U_OrdrMulti");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOnHand", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "On Hand Qty";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "OnHand");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOnOrder", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "On Order Qty";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "OnOrder");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clAvgUse", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Avg Monthly Usage";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "U_AvgUsage");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clMinLvl", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Min Inv Level";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "MinStock");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clMaxLvl", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Max Inv Level";
				objColumn.Width = 75;
				objColumn.RightJustified = true;
				objColumn.DataBind.Bind("OrdRec", "MaxStock");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// Vendor is the only linked-button column the user can edit. Its arrow opens
				// business partner master data for the code in the cell.
				objColumn = objColumns.Add("clCardCd", BoFormItemTypes.it_LINKED_BUTTON);
				objColumn.Editable = true;
				objColumn.TitleObject.Caption = "Vendor";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_CardCode");
				objLinkButton = (LinkedButton)objColumn.ExtendedObject;
				objLinkButton.LinkedObject = BoLinkedObject.lf_BusinessPartner;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clCardNm", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Vendor Name";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "CardName");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clPlanner", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "Planner";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_CALRALORPlanner");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clDocNum", BoFormItemTypes.it_LINKED_BUTTON);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "DocNum";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_DocNum");
				objLinkButton = (LinkedButton)objColumn.ExtendedObject;
				// lf_None gives this DocNum arrow no target object when the form is created.
				// Clicking it opens no document type by itself.
				objLinkButton.LinkedObject = BoLinkedObject.lf_None;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This hidden document id column has no caption. It is read from the matrix only
				// through its UID "clDocId".
				objColumn = objColumns.Add("clDocId", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.Visible = false;
				objColumn.Width = 50;
				objColumn.DataBind.Bind("OrdRec", "DocId");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clDocLn", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "DocLn";
				objColumn.Width = 50;
				objColumn.DataBind.Bind("OrdRec", "U_LineNum");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clOrdDate", BoFormItemTypes.it_EDIT);
				objColumn.Editable = false;
				objColumn.TitleObject.Caption = "OrdDate";
				objColumn.Width = 75;
				objColumn.DataBind.Bind("OrdRec", "U_OrderDate");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objColumn = objColumns.Add("clUpdFlg", BoFormItemTypes.it_EDIT);
				objColumn.TitleObject.Caption = "Upd Flg";
				objColumn.Width = 50;
				objColumn.Editable = false;
				objColumn.Visible = false;
				// The update flag is bound to "OrdRec" but hidden and not editable. It is carried
				// with each row without being shown.
				objColumn.DataBind.Bind("OrdRec", "U_UpdFlg");
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// All columns are configured at this point, so the column collection, the matrix
				// wrapper and the matrix item can be released, children before parent.
				objRelease = objColumns;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objMatrix;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// Item UID "1" is the UI API's standard OK button, so the platform gives it its
				// built-in OK handling.
				objItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
				objItem.Height = 19;
				objItem.Left = 10;
				objItem.Top = 445;
				objItem.Width = 65;
				objButton = (Button)objItem.Specific;
				objButton.Caption = "Ok";
				objRelease = objButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This button uses the UID "Cancel", not the standard "2". Because of that, the
				// platform does not attach its automatic close behavior to it.
				objItem = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
				objItem.Height = 19;
				objItem.Left = 80;
				objItem.Top = 445;
				objItem.Width = 65;
				objButton = (Button)objItem.Specific;
				objButton.Caption = "Cancel";
				objRelease = objButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("Create", BoFormItemTypes.it_BUTTON);
				objItem.Height = 19;
				objItem.Left = 150;
				objItem.Top = 445;
				objItem.Width = 65;
				objButton = (Button)objItem.Specific;
				objButton.Caption = "Create";
				objRelease = objButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// Refresh is placed at the right edge, Left 805, and ends at 870. It is apart from
				// the Ok/Cancel/Create group at 10 to 215.
				objItem = _form.Items.Add("Refresh", BoFormItemTypes.it_BUTTON);
				objItem.Height = 19;
				objItem.Left = 805;
				objItem.Top = 445;
				objItem.Width = 65;
				objButton = (Button)objItem.Specific;
				objButton.Caption = "Refresh";
				objRelease = objButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// This is the first of three hidden edit/linked-button pairs at Top 290. A linked
				// button opens the object whose key is held in its LinkTo item, so each edit box
				// is bound to a user data source that can hold that key. All of them are
				// invisible, so their overlapping 1- and 15-pixel positions never show.
				objItem = _form.Items.Add("txtPO", BoFormItemTypes.it_EDIT);
				objItem.Height = 14;
				objItem.Left = 400;
				objItem.Top = 290;
				objItem.Width = 1;
				objItem.Enabled = false;
				objItem.Visible = false;
				// This LinkTo names "lnkPO", which is added next. The link is set by UID string,
				// so the order of adding the two items is not a problem here.
				objItem.LinkTo = "lnkPO";
				objEditText = (EditText)objItem.Specific;
				objEditText.DataBind.SetBound(true, "", "U_PO");
				objRelease = objEditText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lnkPO", BoFormItemTypes.it_LINKED_BUTTON);
				objItem.Height = 14;
				objItem.Left = 395;
				objItem.Top = 290;
				objItem.Width = 15;
				objItem.Visible = false;
				objItem.LinkTo = "txtPO";
				objLinkButton = (LinkedButton)objItem.Specific;
				// lf_PurchaseOrder makes this button open a purchase order whose key is the value
				// in txtPO (U_PO).
				objLinkButton.LinkedObject = BoLinkedObject.lf_PurchaseOrder;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("txtPrdOrd", BoFormItemTypes.it_EDIT);
				objItem.Height = 14;
				objItem.Left = 410;
				objItem.Top = 290;
				objItem.Width = 1;
				objItem.LinkTo = "lnkPrdOrd";
				objItem.Enabled = false;
				objItem.Visible = false;
				objEditText = (EditText)objItem.Specific;
				// The production order key is held in the user data source "U_PrdOrd". lnkPrdOrd
				// reads it through its LinkTo to this box.
				objEditText.DataBind.SetBound(true, "", "U_PrdOrd");
				objRelease = objEditText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lnkPrdOrd", BoFormItemTypes.it_LINKED_BUTTON);
				objItem.Height = 14;
				objItem.Left = 405;
				objItem.Top = 290;
				objItem.Width = 15;
				objItem.Visible = false;
				objItem.LinkTo = "txtPrdOrd";
				objLinkButton = (LinkedButton)objItem.Specific;
				// lf_ProductionOrder makes this button open the production order whose key is in
				// txtPrdOrd.
				objLinkButton.LinkedObject = BoLinkedObject.lf_ProductionOrder;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// Unlike the other two hidden boxes, txtCardCd sets no LinkTo of its own. The
				// pairing comes only from lnkCardCd's LinkTo.
				objItem = _form.Items.Add("txtCardCd", BoFormItemTypes.it_EDIT);
				objItem.Height = 14;
				objItem.Left = 410;
				objItem.Top = 290;
				objItem.Width = 1;
				objItem.Enabled = false;
				objItem.Visible = false;
				objEditText = (EditText)objItem.Specific;
				objEditText.DataBind.SetBound(true, "", "U_CardCd");
				objRelease = objEditText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				objItem = _form.Items.Add("lnkCardCd", BoFormItemTypes.it_LINKED_BUTTON);
				objItem.Height = 14;
				objItem.Left = 405;
				objItem.Top = 290;
				objItem.Width = 15;
				objItem.Visible = false;
				objItem.LinkTo = "txtCardCd";
				objLinkButton = (LinkedButton)objItem.Specific;
				// This arrow targets lf_SpecialPrices and takes its key from txtCardCd (U_CardCd).
				objLinkButton.LinkedObject = BoLinkedObject.lf_SpecialPrices;
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);

				// save form xml
				_calralorCommon.SaveFormXml(_form, _FORM_XML);

				// This status message is shown only when every step above succeeded. The catch
				// block skips it.
				_calralorCommon.UpdateStatus("Dynamic Form Loaded Successfully", BoStatusBarMessageType.smt_Success);

			}
			catch (Exception ex)
			{
				// The context string is the runtime type name plus this method's name, for example
				// "LanroVoOrderRec.CreateForm". The exception is handed off here and not rethrown.
				_calralorCommon.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
			}
			finally
			{
				// This releases whatever each variable last referred to, which covers an exception
				// thrown midway, before that control's own release ran. Variables already released
				// in the try block are passed again, and the creation parameters are released only
				// here.
				objRelease = objButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objCheckBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objLinkButton;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objComboBox;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objEditText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objStaticText;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objColumn;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objColumns;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objMatrix;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objItem;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
				objRelease = objFormCreationParams;
				_calralorCommon.ReleaseComObject(ref objRelease, false);
			}
		}

	}
}
