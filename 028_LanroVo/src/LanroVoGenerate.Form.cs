/*
 * Builds the settings window for B1 material planning generation in the SAP Business One client,
 * entirely from code, and reports success as a bool. CreateForm registers a new form through the
 * UI API and calls AddDataSourceToForm so that the aliases the controls bind to exist. It then
 * adds two columns of caption-and-field rows, a warehouse matrix and three buttons, binding each
 * control by alias to a user data source. Every COM wrapper goes to the common release routine
 * right after use, and again in the finally block in case an exception left one held. The
 * extension class at the end routes those release calls, passing each object by reference through
 * a local copy.
 */
using System;
using System.Reflection;
using SAPbouiCOM;
using SAPbobsCOM;
using Microsoft.VisualBasic;
namespace LanroVo
{
public 
    partial class LanroVoGenerate
    {

#region " Form "

        //Creates the form
        private System.Boolean CreateForm()
        {
            // Stays false on every path except the last step of the outer try. A caller therefore
            // sees true only when the form, all its items, the XML save and the status message
            // have all succeeded.
            System.Boolean functionReturnValue = false;

            // Every COM wrapper local is declared outside the try and starts as null. This lets
            // the finally block pass all of them to the release routine whatever point the method
            // reached, including an early return before any item exists.
            FormCreationParams oParams = null;
            Item Item = null;
            StaticText oLabel = null;
            EditText oText = null;
            ComboBox oCombo = null;
            Button oButton = null;
            Matrix oMatrix = null;
            Columns oColumns = null;
            Column oColumn = null;

            try
            {
                // The UI API hands out creation parameters through CreateObject on the application
                // object, not through new. They are released in the finally block with the final
                // flag set, the only release call in this method that passes true.
                oParams = (FormCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams));
                // A fixed border stops the window from being resized, and every item below is
                // placed at absolute pixel positions laid out for a 565 by 500 form.
                oParams.BorderStyle = (BoFormBorderStyle.fbs_Fixed);
                // AddEx needs a UniqueID for the new form. It is taken from the common helper for
                // _FORM_TYPE, while the form type itself is set to that constant unchanged.
                oParams.UniqueID = (_calralorCommon.GetNewFormUid(_FORM_TYPE));
                oParams.FormType = (_FORM_TYPE);
                try
                {
                    // AddEx has its own try, so a refusal by the client to create the form ends
                    // the method at once with false.
                    _form = (_sboApplication.Forms.AddEx(oParams));
                }
                catch (System.Exception ex)
                {
                    // This return skips HandleException and the status message, so the failure
                    // reaches the caller only as false. The finally block still runs and releases
                    // oParams, while every item local is still null at this point.
                    return false;
                }

                // The data sources are added before any control is created, because each SetBound
                // call below names an alias such as U_FcstCd that must already be present on the
                // form when the binding is made.
                AddDataSourceToForm();

                _form.Title = ("B1 Material Planning Generation");
                // The width of 565 leaves 20 pixels to the right of the second column's fields and
                // of the matrix, which both end at 545. The height of 500 leaves room below the
                // buttons, which end at 435 + 19 = 454.
                _form.Width = (565);
                _form.Height = (500);
                _form.Top = (10);
                _form.Left = (350);
                // With AutoManaged off, the client does not switch item editability by form mode.
                // Enabling and disabling stay with this code, as the Enabled = false lines on the
                // last generation fields show.
                _form.AutoManaged = (false);
                // Starting in OK mode means the form opens with no pending changes, so the first
                // state the user sees is unmodified.
                _form.Mode = (BoFormMode.fm_OK_MODE);

                // Each left-column row is a static caption at Left 5, 135 wide, followed by a
                // field at Left 145, 155 wide, both 14 high. Rows step down by 15 pixels from Top
                // 10, so the eighteenth row, Dock to Stock, sits at 10 + 17 × 15 = 265 and ends at
                // 279, above the matrix at 305.
                Item = (_form.Items.Add("lblFcstCd", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 10;
                Item.Width = 135;
                // Specific returns the typed control behind the generic item, and the cast must
                // match the type given to Items.Add. A mismatch throws InvalidCastException, which
                // the outer catch turns into a false result.
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Forecast Code";
                // The typed control and the item are released right after the caption is set, so
                // at most one wrapper of each kind is live at a time. The same variables are then
                // reassigned for the next control.
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbFcstCd", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 10;
                Item.Width = 155;
                // DisplayDesc makes the combo show the description of the selected valid value
                // instead of the value; the value itself is what reaches the bound alias.
                Item.DisplayDesc = true;
                Item.LinkTo = "lblFcstCd";
                oCombo = ((ComboBox)(Item.Specific));
                // An empty table name in SetBound binds the control to a user data source with the
                // given alias rather than to a database table column.
                oCombo.DataBind.SetBound(true, "", "U_FcstCd");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblPOPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 25;
                Item.Width = 135;
                // From the second row on, each caption links to the caption above it: lblPOPri to
                // lblFcstCd, lblSOPri to lblPOPri, and so on down to lblDck2Stk. Each field links
                // to its own caption.
                Item.LinkTo = "lblFcstCd";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "PO Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                // Fields follow one naming rule: the alias is U_ followed by the item ID without
                // its three-letter prefix, for example txtPOPri to U_POPri and cmbFcstCd to
                // U_FcstCd. A new field needs a data source with the matching alias.
                Item = (_form.Items.Add("txtPOPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 25;
                Item.Width = 155;
                Item.LinkTo = "lblPOPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_POPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Third row, Top 10 + 2 × 15 = 40; the sales order priority edit box is bound to
                // U_SOPri like its neighbours.
                Item = (_form.Items.Add("lblSOPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 40;
                Item.Width = 135;
                Item.LinkTo = "lblPOPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Sales Order Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtSOPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 40;
                Item.Width = 155;
                Item.LinkTo = "lblSOPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_SOPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Fourth row at Top 55. No validation is set on any priority box here, so what the
                // user may type is not limited by this method.
                Item = (_form.Items.Add("lblQUPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 55;
                Item.Width = 135;
                Item.LinkTo = "lblSOPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Quote Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtQUPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 55;
                Item.Width = 155;
                Item.LinkTo = "lblQUPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_QUPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Production order priority is the fifth row, Top 70; its caption links up to
                // lblQUPri to continue the chain.
                Item = (_form.Items.Add("lblPrdOPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 70;
                Item.Width = 135;
                Item.LinkTo = "lblQUPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Production Order Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPrdOPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 70;
                Item.Width = 155;
                Item.LinkTo = "lblPrdOPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PrdOPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Sixth row at Top 85. The caption text is shortened to fit the 135 pixel caption
                // width, as are the other long captions on the left.
                Item = (_form.Items.Add("lblPrdCPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 85;
                Item.Width = 135;
                Item.LinkTo = "lblPrdOPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Production Comp Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPrdCPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 85;
                Item.Width = 155;
                Item.LinkTo = "lblPrdCPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PrdCPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Forecast Priority, the seventh row at Top 100, is bound to U_FcstPri and is
                // separate from the forecast code combo in the first row.
                Item = (_form.Items.Add("lblFcstPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 100;
                Item.Width = 135;
                Item.LinkTo = "lblPrdCPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Forecast Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtFcstPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 100;
                Item.Width = 155;
                Item.LinkTo = "lblFcstPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_FcstPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Safety Stock Priority, at Top 115, is the last of the seven priority rows that
                // started with PO Priority at Top 25.
                Item = (_form.Items.Add("lblSSPri", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 115;
                Item.Width = 135;
                Item.LinkTo = "lblFcstPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Safety Stock Priority";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtSSPri", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 115;
                Item.Width = 155;
                Item.LinkTo = "lblSSPri";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_SSPri");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // The day-count settings begin here, at Top 130 on the ninth row. Like the
                // priorities, they are plain edit boxes with no validation set by this method.
                Item = (_form.Items.Add("lblPODSup", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 130;
                Item.Width = 135;
                Item.LinkTo = "lblSSPri";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "PO Days Supply";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPODSup", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 130;
                Item.Width = 155;
                Item.LinkTo = "lblPODSup";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PODSup");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Tenth row, Top 145, paired with the PO row above: one holds days of supply for
                // purchase orders, the other for production orders.
                Item = (_form.Items.Add("lblPrdDSup", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 145;
                Item.Width = 135;
                Item.LinkTo = "lblPODSup";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod Ord Days Supply";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPrdDSup", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 145;
                Item.Width = 155;
                Item.LinkTo = "lblPrdDSup";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PrdDSup");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Expedite and delay days come in two pairs, PO at Top 160 and 175 and production
                // orders at Top 190 and 205, each bound to its own alias.
                Item = (_form.Items.Add("lblPOExD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 160;
                Item.Width = 135;
                Item.LinkTo = "lblPrdDSup";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "PO Expedite Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPOExD", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 160;
                Item.Width = 155;
                Item.LinkTo = "lblPOExD";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_POExD");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // PO Delay Days at Top 175 is level with Create Multiple Messages for a Supply in
                // the right column.
                Item = (_form.Items.Add("lblPODelD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 175;
                Item.Width = 135;
                Item.LinkTo = "lblPOExD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "PO Delay Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPODelD", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 175;
                Item.Width = 155;
                Item.LinkTo = "lblPODelD";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PODelD");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Production order expedite days, row thirteen, Top 10 + 12 × 15 = 190.
                Item = (_form.Items.Add("lblPrdExD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 190;
                Item.Width = 135;
                Item.LinkTo = "lblPODelD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod Ord Expedite Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPrdExD", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 190;
                Item.Width = 155;
                Item.LinkTo = "lblPrdExD";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PrdExD");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Row fourteen at Top 205, the last of the expedite and delay rows.
                Item = (_form.Items.Add("lblPrdDelD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 205;
                Item.Width = 135;
                Item.LinkTo = "lblPrdExD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod Ord Delay Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtPrdDelD", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 205;
                Item.Width = 155;
                Item.LinkTo = "lblPrdDelD";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_PrdDelD");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Forecast Consume Before and After sit on rows fifteen and sixteen, Top 220 and
                // 235, bound to U_FcstCB and U_FcstCA.
                Item = (_form.Items.Add("lblFcstCB", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 220;
                Item.Width = 135;
                Item.LinkTo = "lblPrdDelD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Forecast Consume Before";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtFcstCB", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 220;
                Item.Width = 155;
                Item.LinkTo = "lblFcstCB";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_FcstCB");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblFcstCA", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 235;
                Item.Width = 135;
                Item.LinkTo = "lblFcstCB";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Forecast Consume After";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtFcstCA", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 235;
                Item.Width = 155;
                Item.LinkTo = "lblFcstCA";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_FcstCA");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Row seventeen at Top 250, level with the Start line of the Last Generation block
                // on the right.
                Item = (_form.Items.Add("lblAlcInvD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 250;
                Item.Width = 135;
                Item.LinkTo = "lblFcstCA";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Alloc Inv Through Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtAlcInvD", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 250;
                Item.Width = 155;
                Item.LinkTo = "lblAlcInvD";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_AlcInvD");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Dock to Stock is the last left-hand row. One more row would go at Top 280 and
                // end at 294, still above the matrix at 305, but a second extra row at 295 would
                // end at 309 and overlap it.
                Item = (_form.Items.Add("lblDck2Stk", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 5;
                Item.Top = 265;
                Item.Width = 135;
                Item.LinkTo = "lblAlcInvD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Dock to Stock Lead Days";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtDck2Stk", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 145;
                Item.Top = 265;
                Item.Width = 155;
                Item.LinkTo = "lblDck2Stk";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_Dck2Stk");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);

                //Second Column

                Item = (_form.Items.Add("lblPByWhs", BoFormItemTypes.it_STATIC));
                // The right column starts again at Top 10, with captions at Left 310, 175 wide, so
                // each caption ends exactly where its 60-wide field begins at Left 485. Left 310
                // leaves 10 pixels after the left column's fields, which end at 145 + 155 = 300.
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 10;
                Item.Width = 175;
                // The first right-hand caption links to cmbFcstCd, the first field of the left
                // column, which joins the right caption chain to the left one. The captions below
                // it chain to each other as on the left.
                Item.LinkTo = "cmbFcstCd";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Plan By Warehouse";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPByWhs", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 10;
                Item.Width = 60;
                // Right-hand settings are combo boxes only 60 wide, so a valid value's description
                // must be short to show in full.
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPByWhs";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_PByWhs");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // Second right-hand row at Top 25, level with PO Priority, bound to U_CmbPoQ.
                Item = (_form.Items.Add("lblCmbPoQ", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 25;
                Item.Width = 175;
                Item.LinkTo = "lblPByWhs";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Combine PO Qty for Disc.";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbCmbPoQ", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 25;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblCmbPoQ";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_CmbPoQ");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // Third right-hand row, Top 40, bound to U_RndPSup.
                Item = (_form.Items.Add("lblRndPSup", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 40;
                Item.Width = 175;
                Item.LinkTo = "lblCmbPoQ";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Round Up Planned Supplies";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbRndPSup", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 40;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblRndPSup";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_RndPSup");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // The two production order combos sit at Top 55 and 70, bound to U_POrdSTy and
                // U_POrdSD.
                Item = (_form.Items.Add("lblPOrdSTy", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 55;
                Item.Width = 175;
                Item.LinkTo = "lblRndPSup";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod. Order Supply Type";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPOrdSTy", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 55;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPOrdSTy";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_POrdSTy");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblPOrdSD", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 70;
                Item.Width = 175;
                Item.LinkTo = "lblPOrdSTy";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod. Order Start ParDue-LT?";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPOrdSD", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 70;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPOrdSD";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_POrdSD");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // PO and production order calendar choices are separate rows at Top 85 and 100,
                // each with its own alias, so they can be set independently.
                Item = (_form.Items.Add("lblPoCal", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 85;
                Item.Width = 175;
                Item.LinkTo = "lblPOrdSD";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "PO Use SAP Calendar";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPoCal", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 85;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPoCal";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_PoCal");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblPrdCal", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 100;
                Item.Width = 175;
                Item.LinkTo = "lblPoCal";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Prod Ord Use SAP Calendar";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPrdCal", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 100;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPrdCal";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_PrdCal");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // The right column uses the same 15 pixel step, so this row at Top 115 is the
                // eighth right-hand row, level with Safety Stock Priority on the left.
                Item = (_form.Items.Add("lblPAvail", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 115;
                Item.Width = 175;
                Item.LinkTo = "lblPrdCal";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Update Projected Availability Data";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbPAvail", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 115;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblPAvail";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_PAvail");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // The three Create Msg rows, at Top 130, 145 and 160, each bind a combo to its own
                // U_Msg alias, and the row at 175 follows the same pattern.
                Item = (_form.Items.Add("lblMsgDWhs", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 130;
                Item.Width = 175;
                Item.LinkTo = "lblPAvail";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Create Msg: Sup Whs <> Dem Whs";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbMsgDWhs", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 130;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblMsgDWhs";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_MsgDWhs");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblMsgEOQ", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 145;
                Item.Width = 175;
                Item.LinkTo = "lblMsgDWhs";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Create Msg: Qty < EOQ";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbMsgEOQ", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 145;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblMsgEOQ";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_MsgEOQ");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // Create Msg: Qty < Order Minimum, the tenth right-hand row at Top 160, bound to
                // U_MsgOMin.
                Item = (_form.Items.Add("lblMsgOMin", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 160;
                Item.Width = 175;
                Item.LinkTo = "lblMsgEOQ";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Create Msg: Qty < Order Minimum";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbMsgOMin", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 160;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblMsgOMin";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_MsgOMin");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                // Row eleven at Top 175, the last message combo before the months field.
                Item = (_form.Items.Add("lblMsgMSup", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 175;
                Item.Width = 175;
                Item.LinkTo = "lblMsgOMin";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Create Multiple Messages for a Supply";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("cmbMsgMSup", BoFormItemTypes.it_COMBO_BOX));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 175;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblMsgMSup";
                oCombo = ((ComboBox)(Item.Specific));
                oCombo.DataBind.SetBound(true, "", "U_MsgMSup");
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(Item);


                Item = (_form.Items.Add("lblMthsAvg", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 190;
                Item.Width = 175;
                Item.LinkTo = "lblMsgMSup";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Number of Months Average to Display";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                // This is the only edit box among the right-hand settings. It keeps the combos' 60
                // pixel width at Left 485 so the column's right edge stays at 545.
                Item = (_form.Items.Add("txtMthsAvg", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 485;
                Item.Top = 190;
                Item.Width = 60;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblMthsAvg";
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_MthsAvg");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                // Last Generation is a section caption at Top 220. It skips the 205 slot to leave
                // a gap above the block, and it binds to nothing.
                Item = (_form.Items.Add("lblLGen", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 310;
                Item.Top = 220;
                Item.Width = 175;
                Item.LinkTo = "lblMthsAvg";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Last Generation";
                Item.TextStyle = 4;
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);


                // The details under the section are indented to Left 330, 20 pixels in from the
                // section caption, with 80 pixel captions and fields starting at Left 410.
                Item = (_form.Items.Add("lblLGenUsr", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 330;
                Item.Top = 235;
                Item.Width = 80;
                Item.LinkTo = "lblLGen";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "User";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtLGenUsr", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 410;
                Item.Top = 235;
                Item.Width = 135;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblLGenUsr";
                // Disabled, so the last generation user can be read but not changed here. With
                // AutoManaged off, no mode change re-enables it.
                Item.Enabled = false;
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_LGenUsr");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("lblLGenSt", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 330;
                Item.Top = 250;
                Item.Width = 80;
                Item.LinkTo = "lblLGenUsr";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "Start";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                // Date and time of a run sit in two boxes on one line: the date at Left 410, 80
                // wide, ending at 490, then the time at 495, 50 wide, ending at 545 with the rest
                // of the right edge.
                Item = (_form.Items.Add("txtLGenSDt", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 410;
                Item.Top = 250;
                Item.Width = 80;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblLGenSt";
                Item.Enabled = false;
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_LGenSDt");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtLGenSTm", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 495;
                Item.Top = 250;
                Item.Width = 50;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblLGenSDt";
                Item.Enabled = false;
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_LGenSTm");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);

                // The End line repeats the Start line one step lower at Top 265, with its own
                // disabled date and time boxes bound to U_LGenEDt and U_LGenETm.
                Item = (_form.Items.Add("lblLGenEnd", BoFormItemTypes.it_STATIC));
                Item.Height = 14;
                Item.Left = 330;
                Item.Top = 265;
                Item.Width = 80;
                Item.LinkTo = "lblLGenSt";
                oLabel = ((StaticText)(Item.Specific));
                oLabel.Caption = "End";
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtLGenEDt", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 410;
                Item.Top = 265;
                Item.Width = 80;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblLGenSt";
                Item.Enabled = false;
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_LGenEDt");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);

                Item = (_form.Items.Add("txtLGenETm", BoFormItemTypes.it_EDIT));
                Item.Height = 14;
                Item.Left = 495;
                Item.Top = 265;
                Item.Width = 50;
                Item.DisplayDesc = true;
                Item.LinkTo = "lblLGenEDt";
                Item.Enabled = false;
                oText = ((EditText)(Item.Specific));
                oText.DataBind.SetBound(true, "", "U_LGenETm");
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(Item);


                //Matrix

                Item = (_form.Items.Add("mtxWhs", BoFormItemTypes.it_MATRIX));
                // The warehouse matrix spans the form below both columns, from Left 10 to 545 and
                // from Top 305 to 425, leaving 10 pixels above the buttons at 435.
                Item.Left = 10;
                Item.Height = 120;
                Item.Top = 305;
                Item.Width = 535;
                oMatrix = ((Matrix)(Item.Specific));

                // Auto selection mode leaves row selection on click to the client, with no
                // selection code in this method.
                oMatrix.SelectionMode = BoMatrixSelect.ms_Auto;

                // Columns are added through this collection in display order, and its wrapper is
                // held until the matrix itself is released.
                oColumns = oMatrix.Columns;

                //Column 1 - Hash
                oColumn = oColumns.Add("clHash", BoFormItemTypes.it_EDIT);
                // The row number column is read-only and 20 pixels wide. Like the other columns,
                // it is bound to a user data source alias, here U_Hash.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.DataBind.SetBound(true, "", "U_Hash");
                _calralorCommon.ReleaseComObject(oColumn);

                //Column 2 - Hidden Code
                oColumn = oColumns.Add("Code", BoFormItemTypes.it_EDIT);
                // Visible false keeps this column in the matrix and bound to U_Code2 without
                // showing it, so each row can carry a value the user neither sees nor edits. Its
                // caption and width are set but never displayed.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.Visible = false;
                oColumn.DataBind.SetBound(true, "", "U_Code2");
                _calralorCommon.ReleaseComObject(oColumn);

                //Column 3 - Warehouse
                oColumn = oColumns.Add("clWhsCode", BoFormItemTypes.it_COMBO_BOX);
                // Warehouse is the widest column at 305 pixels. With DisplayDesc, the combo shows
                // the description of each valid value while U_cWhsCode receives the value.
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Warehouse";
                oColumn.Width = 305;
                oColumn.DisplayDesc = true;
                oColumn.DataBind.SetBound(true, "", "U_cWhsCode");
                _calralorCommon.ReleaseComObject(oColumn);

                //Column 4 - Active
                oColumn = oColumns.Add("clWhsAct", BoFormItemTypes.it_COMBO_BOX);
                // The Active column is an editable combo bound to U_cWhsAct, so each warehouse row
                // holds its own setting.
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Active";
                oColumn.Width = 60;
                oColumn.DisplayDesc = true;
                oColumn.DataBind.SetBound(true, "", "U_cWhsAct");
                _calralorCommon.ReleaseComObject(oColumn);

                //Column 5 - Priority
                oColumn = oColumns.Add("clWhsPri", BoFormItemTypes.it_EDIT);
                // Visible widths add up to 20 + 305 + 60 + 130 = 515, twenty pixels less than the
                // matrix width of 535.
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Priority";
                oColumn.Width = 130;
                oColumn.DataBind.SetBound(true, "", "U_cWhsPri");
                _calralorCommon.ReleaseComObject(oColumn);


                //clear com objects
                _calralorCommon.ReleaseComObject(oColumns);
                // The collection, the matrix and the item are released in that order, only after
                // the last column, because every column was added through them.
                _calralorCommon.ReleaseComObject(oMatrix);
                _calralorCommon.ReleaseComObject(Item);

                // Item IDs 1 and 2 get the client's built-in OK and Cancel behaviour, so these
                // buttons must keep exactly these IDs; only their captions and positions are set
                // here.
                Item = (_form.Items.Add("1", BoFormItemTypes.it_BUTTON));
                Item.Height = 19;
                Item.Left = 5;
                Item.Top = 435;
                Item.Width = 65;
                oButton = ((Button)(Item.Specific));
                oButton.Caption = ("Ok");
                _calralorCommon.ReleaseComObject(oButton);
                _calralorCommon.ReleaseComObject(Item);

                // The buttons sit 5 pixels apart, each 65 wide: 5 to 70, 75 to 140 and 145 to 210.
                Item = (_form.Items.Add("2", BoFormItemTypes.it_BUTTON));
                Item.Height = 19;
                Item.Left = 75;
                Item.Top = 435;
                Item.Width = 65;
                oButton = ((Button)(Item.Specific));
                oButton.Caption = ("Cancel");
                _calralorCommon.ReleaseComObject(oButton);
                _calralorCommon.ReleaseComObject(Item);

                // Generate has an ordinary ID with no built-in behaviour, so a press on it does
                // something only where code checks for this ID.
                Item = (_form.Items.Add("Generate", BoFormItemTypes.it_BUTTON));
                Item.Height = 19;
                Item.Left = 145;
                Item.Top = 435;
                Item.Width = 65;
                oButton = ((Button)(Item.Specific));
                oButton.Caption = ("Generate");
                _calralorCommon.ReleaseComObject(oButton);
                _calralorCommon.ReleaseComObject(Item);

                // The XML save runs only after every item exists, and inside the try, so an
                // exception here still sends the method to the catch and a false result.
                _calralorCommon.SaveFormXml(_form, (_FORM_XML));

                // The success message is the last step before the result turns true, so the user
                // sees it only when everything above ran without throwing.
                _calralorCommon.UpdateStatus(("Dynamic Form Loaded Successfully"), BoStatusBarMessageType.smt_Success);

                functionReturnValue = true;
            }
            catch (System.Exception ex)
            {
                // Reports the exception under "LanroVoGenerate.CreateForm" (runtime type name
                // plus this method's name), after which the method returns false.
                _calralorCommon.HandleException((string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name)), ex);
                // Set to false again in the catch, although it already holds false here.
                functionReturnValue = false;
            }
            finally
            {
                // The finally block passes every local to the release routine once more. After a
                // normal run, these still refer to the last objects used, because the extension
                // below clears only its own copy. After a failure, one of them may be an object
                // the try never reached to release.
                _calralorCommon.ReleaseComObject(oLabel);
                _calralorCommon.ReleaseComObject(oText);
                _calralorCommon.ReleaseComObject(oCombo);
                _calralorCommon.ReleaseComObject(oButton);
                _calralorCommon.ReleaseComObject(oColumn);
                _calralorCommon.ReleaseComObject(oColumns);
                _calralorCommon.ReleaseComObject(oMatrix);
                _calralorCommon.ReleaseComObject(Item);
                // oParams is released last and is the only object here passed with the final flag
                // set to true.
                _calralorCommon.ReleaseComObject(oParams, true);
            }

            // Reached after both the normal and the failed path of the outer try; the early AddEx
            // failure returns from inside the try instead.
            return functionReturnValue;
        }

#endregion


    }

    /// <summary>
    /// Lets call sites hand any local to the common release routine without writing ref. C# uses an
    /// extension method only when BraleVex has no instance ReleaseComObject that fits the
    /// same arguments. An overload like that added there would take over every one of these calls
    /// without warning.
    /// </summary>
    internal static class ComObjectReleaseExtensions
    {
        //Passes the object by reference to the common release routine
        public static void ReleaseComObject(this BraleVex.BraleVex common, object comObject, System.Boolean final = false)
        {
            // The copy is what gets passed by ref, so whatever the common routine does to the
            // reference changes only this local, never the caller's variable.
            object releasable = comObject;
            // final is passed through unchanged and defaults to false. Every call in CreateForm
            // except the one for oParams gives no second argument and so uses that default.
            common.ReleaseComObject(ref releasable, final);
        }
    }

}
