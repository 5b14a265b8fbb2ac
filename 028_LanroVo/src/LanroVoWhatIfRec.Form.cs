/*
 * Builds the What If order recommendation screen in code through the SAP Business One UI API. It
 * creates a fixed-border form and has AddDataSource and AddChooseFromList register the data
 * sources and item lookup first. It then adds a header row of filter fields, a 29-column matrix
 * bound to OrdRec, four buttons and a set of hidden linked fields. Every header field and matrix
 * column is bound by name, so those names must match what AddDataSource created. Each COM wrapper
 * is released as soon as its properties are set, and the finally block passes the last object held
 * in each variable to ReleaseComObject once more. The finished form is kept in the shared _form
 * field.
 */
using System;
using Elderix.Plugin;
using BraleVex;
using Microsoft.VisualBasic;

namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        /// <summary>
        /// Creates and lays out the whole form in one pass. Any exception goes to HandleException
        /// and is not rethrown, so the method returns normally even when the form was only partly
        /// built. The success message in the status bar appears only when every step has run.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.Button eButtons;
            SAPbouiCOM.CheckBox eCheckBox;
            SAPbouiCOM.Column eColumn;
            SAPbouiCOM.Columns eColumns;
            SAPbouiCOM.ComboBox eComboBox;
            SAPbouiCOM.Item eItem;
            SAPbouiCOM.LinkedButton eLinkBtn;
            SAPbouiCOM.Matrix eMatrix;
            // eParams starts as null because the finally block reads it, and C# lets a finally
            // read only a local that is definitely assigned on every path. It is released only in
            // the finally.
            SAPbouiCOM.FormCreationParams eParams = null;

            // These null assignments serve the same purpose as eParams = null. Any variable the
            // try never reaches before an exception is still null when the finally hands it to
            // ReleaseComObject.
            eItem = null;
            eMatrix = null;
            eColumns = null;
            eColumn = null;
            SAPbouiCOM.StaticText eStaticText = null;
            SAPbouiCOM.EditText eEditText = null;
            eComboBox = null;
            eCheckBox = null;
            eLinkBtn = null;
            eButtons = null;
            // This single object-typed local is what gets passed by ref to ReleaseComObject. The
            // ref can change only this local, so eItem, eEditText and the other typed variables
            // keep their last objects until the finally.
            object comObject;

            try {
                // FormCreationParams carries the form's identity and border style, and AddEx uses
                // it to build the form. Its properties must therefore all be set before the AddEx
                // call.
                eParams = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                // A fixed border keeps the form at the size set below, which the absolute item
                // positions in this method are laid out for.
                eParams.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The unique ID comes from GetNewFormUid for _FORM_TYPE. FormType is set to the
                // same constant, so events can pick out forms of this kind by type and tell
                // instances apart by UID.
                eParams.UniqueID = _calralorCommon.GetNewFormUid(_FORM_TYPE);
                eParams.FormType = _FORM_TYPE;
                // From this point _form holds the live client form. An exception anywhere after
                // this line leaves it with only the items added so far.
                _form = _sboApplication.Forms.AddEx(eParams);

                _form.Title = "B1 What If Order Recommendations";
                // The size fits the layout. The matrix runs from Left 10 with Width 875, so it
                // ends at 885 inside the 900 width. The buttons sit at Top 445 with Height 19, so
                // they end at 464 inside the 505 height.
                _form.Width = 900;
                _form.Height = 505;
                _form.Top = 10;
                _form.Left = 350;
                // With AutoManaged off, the client does not enable or disable items by form mode.
                // Which fields accept input comes only from the Enabled and Editable settings made
                // here.
                _form.AutoManaged = false;
                // The form opens in OK mode. Fields below set AffectsFormMode to false, so typing
                // in them does not move the form out of this mode.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Both calls must come before any item is added. SetBound looks up user data
                // sources such as U_ItemCd, Bind looks up OrdRec, and ChooseFromListUID looks up
                // CFLOITM, all by name.
                AddDataSource();
                AddChooseFromList();

                // The header row sits at Top 10 and runs left to right: lblItemCd 10–75, lnkItem
                // 75–90, txtItemCd 90–190, txtItemNm 195–395, lblWhse 405–465, cmbWhse 470–550,
                // lblQty 560–610, txtQty 610–690, lblDueDate 700–750 and txtDueDate 755–835.
                eItem = _form.Items.Add("lblItemCd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                {
                    eItem.Height = 14;
                    eItem.Left = 10;
                    eItem.Width = 65;
                    eItem.Top = 10;
                    eStaticText = (SAPbouiCOM.StaticText)eItem.Specific;
                    {
                        eStaticText.Caption = "Item Code";
                    }
                    // In each block the Specific wrapper is released before the Item wrapper it
                    // came from, so the inner object goes first.
                    comObject = eStaticText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // This field is the item code filter. It is bound to a user data source rather
                // than a database field, so code reads and writes its value through U_ItemCd.
                eItem = _form.Items.Add("txtItemCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 90;
                    eItem.Width = 100;
                    eItem.Top = 10;
                    eItem.LinkTo = "lblItemCd";
                    // DisplayDesc asks the client to show the description of the bound value where
                    // one is available, instead of the raw code.
                    eItem.DisplayDesc = true;
                    // Changing the item code leaves the form mode as it is, so the OK mode set
                    // earlier stays in place.
                    eItem.AffectsFormMode = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_ItemCd");
                        // The lookup CFLOITM must already have been added by AddChooseFromList.
                        // With the ItemCode alias, the ItemCode of the record the user picks is
                        // what gets placed in the field.
                        eEditText.ChooseFromListUID = "CFLOITM";
                        eEditText.ChooseFromListAlias = "ItemCode";
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // This arrow is squeezed between the label (ending at 75) and the field (starting
                // at 90). Its LinkTo points at txtItemCd and its object type is lf_Items, so it
                // opens the item whose code is in that field.
                eItem = _form.Items.Add("lnkItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                {
                    eItem.Height = 14;
                    eItem.Left = 75;
                    eItem.Top = 10;
                    eItem.Width = 15;
                    eItem.LinkTo = "txtItemCd";
                    eLinkBtn = (SAPbouiCOM.LinkedButton)eItem.Specific;
                    {
                        eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                    }
                    comObject = eLinkBtn;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The item name field is disabled, so the user cannot type in it. Its content
                // arrives only through the U_ItemNm user data source.
                eItem = _form.Items.Add("txtItemNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 195;
                    eItem.Top = 10;
                    eItem.Width = 200;
                    eItem.LinkTo = "txtItemCd";
                    eItem.AffectsFormMode = false;
                    eItem.Enabled = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_ItemNm");
                    }
                }

                // The warehouse label starts at 405, ten pixels past the end of the item name
                // field at 395.
                eItem = _form.Items.Add("lblWhse", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                {
                    eItem.Height = 14;
                    eItem.Left = 405;
                    eItem.Width = 60;
                    eItem.Top = 10;
                    eItem.LinkTo = "txtItemCd";
                    eItem.AffectsFormMode = false;
                    eStaticText = (SAPbouiCOM.StaticText)eItem.Specific;
                    {
                        eStaticText.Caption = "Warehouse";
                    }
                    comObject = eStaticText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The warehouse combo box gets no valid values in this method. The choices it
                // offers must be added to it before the user can select a warehouse.
                eItem = _form.Items.Add("cmbWhse", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                {
                    eItem.Height = 14;
                    eItem.Left = 470;
                    eItem.Width = 80;
                    eItem.Top = 10;
                    eItem.LinkTo = "lblWhse";
                    eItem.AffectsFormMode = false;
                    eComboBox = (SAPbouiCOM.ComboBox)eItem.Specific;
                    {
                        // The selected warehouse is held in U_Whse. With AffectsFormMode set to
                        // false, choosing a value leaves the form in OK mode.
                        eComboBox.DataBind.SetBound(true, "", "U_Whse");
                    }
                    comObject = eComboBox;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Quantity
                eItem = _form.Items.Add("lblQty", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                {
                    eItem.Height = 14;
                    eItem.Left = 560;
                    eItem.Width = 50;
                    eItem.Top = 10;
                    eItem.LinkTo = "cmbWhse";
                    eStaticText = (SAPbouiCOM.StaticText)eItem.Specific;
                    {
                        eStaticText.Caption = "Quantity";
                    }
                    comObject = eStaticText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The quantity field runs from 610 to 690, right after its label, and is bound to
                // U_Qty. No format or validation is set on it here.
                eItem = _form.Items.Add("txtQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 610;
                    eItem.Width = 80;
                    eItem.Top = 10;
                    eItem.LinkTo = "lblQty";
                    eItem.AffectsFormMode = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_Qty");
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Due Date
                eItem = _form.Items.Add("lblDueDate", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                {
                    eItem.Height = 14;
                    eItem.Left = 700;
                    eItem.Width = 50;
                    eItem.Top = 10;
                    eItem.LinkTo = "txtQty";
                    eStaticText = (SAPbouiCOM.StaticText)eItem.Specific;
                    {
                        eStaticText.Caption = "Due Date";
                    }
                    comObject = eStaticText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The due date field is the last one in the top row, running from 755 to 835, and
                // is bound to U_DueDate.
                eItem = _form.Items.Add("txtDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 755;
                    eItem.Width = 80;
                    eItem.Top = 10;
                    eItem.LinkTo = "lblDueDate";
                    eItem.AffectsFormMode = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_DueDate");
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Show Only Shortages
                eItem = _form.Items.Add("lblShort", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                {
                    // This starts a second header row at Top 25. The label spans 700–820 under the
                    // due date label, and its checkbox spans 820–835, ending at the same x as
                    // txtDueDate (755 + 80 = 835).
                    eItem.Height = 14;
                    eItem.Left = 700;
                    eItem.Width = 120;
                    eItem.Top = 25;
                    eItem.LinkTo = "txtDueDate";
                    eStaticText = (SAPbouiCOM.StaticText)eItem.Specific;
                    {
                        eStaticText.Caption = "Shortages Only";
                    }
                    comObject = eStaticText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The checkbox is bound to U_Short. ValOn and ValOff are not set here, so the
                // value it writes is whatever the CheckBox object uses by default.
                eItem = _form.Items.Add("txtShort", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                {
                    eItem.Height = 14;
                    eItem.Left = 820;
                    eItem.Width = 15;
                    eItem.Top = 25;
                    eItem.LinkTo = "lblDueDate";
                    eItem.AffectsFormMode = false;
                    eCheckBox = (SAPbouiCOM.CheckBox)eItem.Specific;
                    {
                        eCheckBox.DataBind.SetBound(true, "", "U_Short");
                    }
                    comObject = eCheckBox;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Matrix
                eItem = _form.Items.Add("mtxOrdRec", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                {
                    // The second header row ends at 25 + 14 = 39, so a matrix Top of 50 clears it.
                    // The matrix bottom is at 50 + 385 = 435, which leaves 10 pixels above the
                    // buttons at 445.
                    eItem.Left = 10;
                    eItem.Height = 385;
                    eItem.Top = 50;
                    eItem.Width = 875;
                    eItem.AffectsFormMode = false;
                    eMatrix = (SAPbouiCOM.Matrix)eItem.Specific;
                    {
                        // ms_Auto lets the matrix manage row selection itself when the user clicks
                        // rows.
                        eMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                        // Columns appear left to right in the order they are added. Each is bound
                        // with Bind("OrdRec", alias), so every alias must exist in OrdRec. There
                        // are 29 columns. Three are hidden (clItemCd, clDocId, clSort), and only
                        // six end up editable: clSelect, clSupType, clWhse, clDueDate, clOrdQty
                        // and clCardCd.
                        eColumns = eMatrix.Columns;
                        {
                            // Row #
                            eColumn = eColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "#";
                                eColumn.Width = 20;
                                eColumn.AffectsFormMode = false;
                                // The row number column is read-only and shows the RowNum value of
                                // each OrdRec row.
                                eColumn.DataBind.Bind("OrdRec", "RowNum");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Select Flag
                            eColumn = eColumns.Add("clSelect", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                            {
                                // The select column has a blank caption and a width of 20, so it
                                // shows as a bare checkbox column. It is the only checkbox in the
                                // matrix, bound to OrdRec Select.
                                eColumn.TitleObject.Caption = "";
                                eColumn.Width = 20;
                                eColumn.Editable = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Select");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Supply Type Code
                            eColumn = eColumns.Add("clSupType", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                            {
                                // The supply type column is an editable combo. This method adds no
                                // entries to its list.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "SupType";
                                eColumn.Width = 60;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "SupType");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Item
                            eColumn = eColumns.Add("clItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                            {
                                // This is a linked-button column. Its ExtendedObject is cast to
                                // LinkedButton and given lf_Items, so each row's arrow opens the
                                // item whose code is in that row's Item value.
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Item";
                                eColumn.Width = 100;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Item");
                                eLinkBtn = (SAPbouiCOM.LinkedButton)eColumn.ExtendedObject;
                                {
                                    eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                                }
                                comObject = eLinkBtn;
                                _calralorCommon.ReleaseComObject(ref comObject, false);
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Item Code
                            eColumn = eColumns.Add("clItemCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Item";
                                eColumn.Width = 100;
                                // This column is hidden but shares the caption "Item" with clItem.
                                // It keeps the row's ItemCode value in the matrix next to the Item
                                // value the user sees.
                                eColumn.Visible = false;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "ItemCode");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Item Desc
                            eColumn = eColumns.Add("clItemD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Description";
                                eColumn.Width = 100;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "ItemName");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Whse
                            eColumn = eColumns.Add("clWhse", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                            {
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Whs";
                                eColumn.Width = 60;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "WhsCode");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // UOM
                            eColumn = eColumns.Add("clUom", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // Editable is assigned twice in this column. The later assignment,
                                // false, is the one that stays, and the same holds for clLeadT,
                                // clTotLeadT, clQty and clInvntItm.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "UOM";
                                eColumn.Width = 60;
                                eColumn.Editable = false;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "UOM");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Lead Time
                            eColumn = eColumns.Add("clLeadT", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Lead Time";
                                eColumn.Width = 60;
                                // RightJustified aligns the figures to the right, as in the other
                                // numeric columns that follow.
                                eColumn.RightJustified = true;
                                eColumn.Editable = false;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "LeadTime");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Total Lead Time
                            eColumn = eColumns.Add("clTotLeadT", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Total Lead Time";
                                eColumn.Width = 60;
                                eColumn.RightJustified = true;
                                eColumn.Editable = false;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "TotLeadTime");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Due Date
                            eColumn = eColumns.Add("clDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // The due date column is editable, so a due date can be changed
                                // for each row.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Due Date";
                                eColumn.Width = 75;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "DueDate");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Qty Req
                            eColumn = eColumns.Add("clQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // Qty Req ends up read-only, while the Order Qty column next to it
                                // stays editable. The required quantity is shown, and the quantity
                                // to order is what the user adjusts.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Qty Req";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.Editable = false;
                                eColumn.DataBind.Bind("OrdRec", "QtyReq");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Order Qty
                            eColumn = eColumns.Add("clOrdQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Order Qty";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "OrdQty");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Shortage Qty
                            eColumn = eColumns.Add("clShort", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // From Shortage through Max Inv Level, every column is read-only
                                // and right-justified. Each shows one OrdRec value for the row
                                // (Shortage, OnHand, Committed, OnOrder, MinOrdrQty, OrdrMulti,
                                // EOQ, MinLvl, MaxLvl).
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Shortage";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Shortage");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // On Hand Qty
                            eColumn = eColumns.Add("clOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "On Hand Qty";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "OnHand");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Committed Qty
                            eColumn = eColumns.Add("clCommit", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Committed Qty";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Committed");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // On Order Qty
                            eColumn = eColumns.Add("clOnOrder", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "On Order Qty";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "OnOrder");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Min Order Qty
                            eColumn = eColumns.Add("clOrdMin", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Order Min";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "MinOrdrQty");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Order Multiple
                            eColumn = eColumns.Add("clOrdMult", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Order Mult";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "OrdrMulti");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Economic Order Quantity
                            eColumn = eColumns.Add("clEOQ", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Econ Ord Qty";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "EOQ");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Minimum Inventory Level Quantity
                            eColumn = eColumns.Add("clMinLvl", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Min Inv Level";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "MinLvl");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Maximum Inventory Level Quantity
                            eColumn = eColumns.Add("clMaxLvl", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Max Inv Level";
                                eColumn.Width = 75;
                                eColumn.RightJustified = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "MaxLvl");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Recommendation Source
                            eColumn = eColumns.Add("clSource", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                            {
                                // The source column is a read-only combo with DisplayDesc set, so
                                // it shows the description paired with the stored Source value.
                                // That text appears only if the combo has valid values with
                                // descriptions.
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Source";
                                eColumn.Width = 75;
                                eColumn.DisplayDesc = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Source");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Inventory Item (BOM)
                            eColumn = eColumns.Add("clInvntItm", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                            {
                                // The inventory item column is also a display-only combo with
                                // descriptions shown. Like clUom, it ends read-only after two
                                // Editable assignments.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Inv. Item";
                                eColumn.Width = 60;
                                eColumn.Editable = false;
                                eColumn.DisplayDesc = true;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "InvntItem");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Posted Document Nbr
                            eColumn = eColumns.Add("clDocNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                            {
                                // lf_None sets no business object type for this column's arrow.
                                // The hidden clDocId column carries the matching DocEntry in the
                                // same row.
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "DocNum";
                                eColumn.Width = 75;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "DocNum");
                                eLinkBtn = (SAPbouiCOM.LinkedButton)eColumn.ExtendedObject;
                                {
                                    eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                                }
                                comObject = eLinkBtn;
                                _calralorCommon.ReleaseComObject(ref comObject, false);
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Posted Document Entry
                            eColumn = eColumns.Add("clDocId", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // This column has no caption and is never visible. It holds the
                                // DocEntry of the posted document for the row.
                                eColumn.Editable = false;
                                eColumn.Visible = false;
                                eColumn.Width = 50;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "DocEntry");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Supplier Code
                            eColumn = eColumns.Add("clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                            {
                                // The vendor column is editable. Its arrow uses
                                // lf_BusinessPartner, so it opens the business partner whose code
                                // is in the row's CardCode value.
                                eColumn.Editable = true;
                                eColumn.TitleObject.Caption = "Vendor";
                                eColumn.Width = 75;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "CardCode");
                                eLinkBtn = (SAPbouiCOM.LinkedButton)eColumn.ExtendedObject;
                                {
                                    eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                                }
                                comObject = eLinkBtn;
                                _calralorCommon.ReleaseComObject(ref comObject, false);
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Supplier Name
                            eColumn = eColumns.Add("clCardNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // The vendor name column is read-only and bound to OrdRec
                                // CardName, which sits beside the editable vendor code.
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Vendor Name";
                                eColumn.Width = 75;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "CardName");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);

                            // Sort Order
                            eColumn = eColumns.Add("clSort", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                            {
                                // The sort column is hidden. It carries each row's OrdRec Sort
                                // value without showing it.
                                eColumn.Editable = false;
                                eColumn.TitleObject.Caption = "Sort";
                                eColumn.Width = 75;
                                eColumn.Visible = false;
                                eColumn.AffectsFormMode = false;
                                eColumn.DataBind.Bind("OrdRec", "Sort");
                            }
                            comObject = eColumn;
                            _calralorCommon.ReleaseComObject(ref comObject, false);
                        }
                    }
                    // Once the last column is added, the wrappers are released from the innermost
                    // outward: Columns, then Matrix, then the matrix Item.
                    comObject = eColumns;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                    comObject = eMatrix;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Buttons
                eItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                {
                    // The UID "1" is the one SAP Business One treats as a form's standard OK
                    // button. The other buttons use their own UIDs, so their clicks only do what
                    // event handling keyed on those UIDs does.
                    eItem.Height = 19;
                    eItem.Left = 10;
                    eItem.Top = 445;
                    eItem.Width = 65;
                    eButtons = (SAPbouiCOM.Button)eItem.Specific;
                    {
                        eButtons.Caption = "Ok";
                    }
                    comObject = eButtons;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }

                // The Cancel button sits at 80, five pixels right of the OK button, which ends at
                // 75.
                eItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                {
                    eItem.Height = 19;
                    eItem.Left = 80;
                    eItem.Top = 445;
                    eItem.Width = 65;
                    eButtons = (SAPbouiCOM.Button)eItem.Specific;
                    {
                        eButtons.Caption = "Cancel";
                    }
                    comObject = eButtons;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The Create button follows at 150, which continues the 65-wide buttons with
                // 5-pixel gaps.
                eItem = _form.Items.Add("Create", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                {
                    eItem.Height = 19;
                    eItem.Left = 150;
                    eItem.Top = 445;
                    eItem.Width = 65;
                    eButtons = (SAPbouiCOM.Button)eItem.Specific;
                    {
                        eButtons.Caption = "Create";
                    }
                    comObject = eButtons;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // The Refresh button stands alone on the right: 805 + 65 = 870, just inside the
                // matrix edge at 885.
                eItem = _form.Items.Add("Refresh", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                {
                    eItem.Height = 19;
                    eItem.Left = 805;
                    eItem.Top = 445;
                    eItem.Width = 65;
                    eButtons = (SAPbouiCOM.Button)eItem.Specific;
                    {
                        eButtons.Caption = "Refresh";
                    }
                    comObject = eButtons;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // Hidden PO Fields
                eItem = _form.Items.Add("txtPO", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    // This field is 1 pixel wide, invisible and disabled, so the user never
                    // reaches it, and its value comes only through U_PO. LinkTo can name lnkPO
                    // before lnkPO exists because LinkTo is only a UID string.
                    eItem.Height = 14;
                    eItem.Left = 400;
                    eItem.Top = 290;
                    eItem.Width = 1;
                    eItem.Enabled = false;
                    eItem.Visible = false;
                    eItem.LinkTo = "lnkPO";
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_PO");
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // This arrow is invisible. It is linked to txtPO with the purchase order object
                // type, so it is set to open the purchase order whose key is held in txtPO.
                eItem = _form.Items.Add("lnkPO", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                {
                    eItem.Height = 14;
                    eItem.Left = 395;
                    eItem.Top = 290;
                    eItem.Width = 15;
                    eItem.Visible = false;
                    eItem.LinkTo = "txtPO";
                    eLinkBtn = (SAPbouiCOM.LinkedButton)eItem.Specific;
                    {
                        eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                    }
                    comObject = eLinkBtn;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // This is the same hidden pattern for production orders: txtPrdOrd is bound to
                // U_PrdOrd, and lnkPrdOrd below points back at it with lf_ProductionOrder.
                eItem = _form.Items.Add("txtPrdOrd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 410;
                    eItem.Top = 290;
                    eItem.Width = 1;
                    eItem.LinkTo = "lnkPrdOrd";
                    eItem.Enabled = false;
                    eItem.Visible = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_PrdOrd");
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                eItem = _form.Items.Add("lnkPrdOrd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                {
                    eItem.Height = 14;
                    eItem.Left = 405;
                    eItem.Top = 290;
                    eItem.Width = 15;
                    eItem.Visible = false;
                    eItem.LinkTo = "txtPrdOrd";
                    eLinkBtn = (SAPbouiCOM.LinkedButton)eItem.Specific;
                    {
                        eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                    }
                    comObject = eLinkBtn;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // This hidden field holds U_CardCd. Unlike the other two hidden fields, it has no
                // LinkTo of its own; lnkCardCd links to it instead.
                eItem = _form.Items.Add("txtCardCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                {
                    eItem.Height = 14;
                    eItem.Left = 410;
                    eItem.Top = 290;
                    eItem.Width = 1;
                    eItem.Enabled = false;
                    eItem.Visible = false;
                    eEditText = (SAPbouiCOM.EditText)eItem.Specific;
                    {
                        eEditText.DataBind.SetBound(true, "", "U_CardCd");
                    }
                    comObject = eEditText;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                eItem = _form.Items.Add("lnkCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                {
                    eItem.Height = 14;
                    eItem.Left = 405;
                    eItem.Top = 290;
                    eItem.Width = 15;
                    eItem.Visible = false;
                    eItem.LinkTo = "txtCardCd";
                    eLinkBtn = (SAPbouiCOM.LinkedButton)eItem.Specific;
                    {
                        // The hidden arrow for txtCardCd uses lf_SpecialPrices as its object type,
                        // not a business partner link.
                        eLinkBtn.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_SpecialPrices;
                    }
                    comObject = eLinkBtn;
                    _calralorCommon.ReleaseComObject(ref comObject, false);
                }
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);

                // SaveFormXml runs only after every item and column has been added, and only when
                // no exception was raised.
                _calralorCommon.SaveFormXml(_form, _FORM_XML);
                _calralorCommon.UpdateStatus("Dynamic Form Loaded Successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            } catch (Exception ex) {
                // The context string is the runtime type name plus the current method name, which
                // for this class gives "LanroVoWhatIfRec.CreateForm".
                _calralorCommon.HandleException($"{GetType().Name}.{System.Reflection.MethodBase.GetCurrentMethod().Name}", ex);
            } finally {
                // The finally runs on success and on failure. Each typed variable still holds its
                // last object, whether or not that object was released earlier in the try, and any
                // variable never assigned is passed as null. eParams is released last.
                comObject = eButtons;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eLinkBtn;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eCheckBox;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eComboBox;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eEditText;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eStaticText;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eColumn;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eColumns;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eMatrix;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eItem;
                _calralorCommon.ReleaseComObject(ref comObject, false);
                comObject = eParams;
                _calralorCommon.ReleaseComObject(ref comObject, false);
            }
        }
    }
}
