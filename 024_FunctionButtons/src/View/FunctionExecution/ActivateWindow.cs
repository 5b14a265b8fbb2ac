/*
 * Opens SAP Business One windows and prefills them with the business partner or item taken from
 * the form an event came from. Each public Execute method first calls GetBpCodeAndType or
 * GetItemCode, which read the code from the event form according to its TypeEx. It then activates
 * a menu entry, takes B1Form.ActiveForm as the window just opened, and writes the code into a
 * fixed item, matrix cell or option button. A type of C steers to the sales menu and S to the
 * purchase menu. Without a usable code, the menu opens unfilled or, for some targets, a message
 * box lets the user choose sale or purchase.
 */
using FunctionButtons.Control;
using FunctionButtons.LRF;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;


namespace FunctionButtons.View.FunctionExecution
{
    /// <summary>
    /// Stateless static class: each call works only on the event form passed in and on the form
    /// that is active after the menu activation.
    /// </summary>
    public static class ActivateWindow
    {
        private static void GetBpCodeAndType(B1Form eventForm, out string bpCode, out string bpType)
        {
            // Both outputs start empty, so a form type missing from the switch yields an empty
            // code, which the callers test against string.Empty.
            bpCode = string.Empty;
            bpType = string.Empty;
            switch (eventForm.TypeEx)
            {
                // Form 134 supplies both values from its OCRD source, so the type is whatever
                // CardType holds rather than a fixed letter.
                case "134":
                    B1DBDatasource sourceOCRD = eventForm.DBDatasources["OCRD"];
                    bpCode = sourceOCRD.GetValueAsString("CardCode");
                    bpType = sourceOCRD.GetValueAsString("CardType");
                    break;

                // Forms 149 through 179 read CardCode from their own header table and fix the type
                // to C; for example, form 139 yields ORDR.CardCode and C.
                case "149":
                    bpCode = eventForm.DBDatasources["OQUT"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "139":
                    bpCode = eventForm.DBDatasources["ORDR"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "140":
                    bpCode = eventForm.DBDatasources["ODLN"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "133":
                    bpCode = eventForm.DBDatasources["OINV"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "65300":
                    bpCode = eventForm.DBDatasources["ODPI"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                // 65308 reads the same ODPI source as 65300, and both give C.
                case "65308":
                    bpCode = eventForm.DBDatasources["ODPI"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "60091":
                    bpCode = eventForm.DBDatasources["OINV"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "179":
                    bpCode = eventForm.DBDatasources["ORIN"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                // Forms 143 through 181 do the same with type S; for example, form 142 yields
                // OPOR.CardCode and S.
                case "143":
                    bpCode = eventForm.DBDatasources["OPDN"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "540000988":
                    bpCode = eventForm.DBDatasources["OPQT"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "142":
                    bpCode = eventForm.DBDatasources["OPOR"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "182":
                    bpCode = eventForm.DBDatasources["ORPD"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "141":
                    bpCode = eventForm.DBDatasources["OPCH"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                // 60092 reads OPCH exactly as 141 does.
                case "60092":
                    bpCode = eventForm.DBDatasources["OPCH"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "65309":
                    bpCode = eventForm.DBDatasources["ODPO"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "65301":
                    bpCode = eventForm.DBDatasources["ODPO"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                case "181":
                    bpCode = eventForm.DBDatasources["ORPC"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                // Here the type is not fixed by the form but looked up from the code by
                // BusinessPartnerController.GetBpTypeFromCardCode; forms 651, 668 and 958 do the
                // same.
                case "320":
                    bpCode = eventForm.DBDatasources["OOPR"].GetValueAsString("CardCode");
                    bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                    break;

                // Forms 170 and 426 take the type from the DocType column of their source instead
                // of CardType, and callers compare that value against C and S.
                case "170":
                    B1DBDatasource sourceORCT = eventForm.DBDatasources["ORCT"];
                    bpCode = sourceORCT.GetValueAsString("CardCode");
                    bpType = sourceORCT.GetValueAsString("DocType");
                    break;

                case "426":
                    B1DBDatasource sourceOVPM = eventForm.DBDatasources["OVPM"];
                    bpCode = sourceOVPM.GetValueAsString("CardCode");
                    bpType = sourceOVPM.GetValueAsString("DocType");
                    break;

                case "651":
                    bpCode = eventForm.DBDatasources["OCLG"].GetValueAsString("CardCode");
                    bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                    break;

                // Form 150 reads CardCode from OITM and sets S; it is also the one form
                // GetItemCode reads an item from, so it can supply both codes.
                case "150":
                    bpCode = eventForm.DBDatasources["OITM"].GetValueAsString("CardCode");
                    bpType = "S";
                    break;

                // 65211 and 940 read CardCode from OWOR and OWTR and set C.
                case "65211":
                    bpCode = eventForm.DBDatasources["OWOR"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                case "940":
                    bpCode = eventForm.DBDatasources["OWTR"].GetValueAsString("CardCode");
                    bpType = "C";
                    break;

                // Form 668 takes the code from edit text 5 instead of a data source.
                case "668":
                    bpCode = eventForm.EditTexts["5"].Value;
                    bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                    break;

                case "958":
                    bpCode = eventForm.DBDatasources["OSPG"].GetValueAsString("CardCode");
                    bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                    break;

                // These last three forms read a column other than CardCode (customer, cstmrCode)
                // and set C.
                case "60110":
                    bpCode = eventForm.DBDatasources["OSCL"].GetValueAsString("customer");
                    bpType = "C";
                    break;

                case "60150":
                    bpCode = eventForm.DBDatasources["OINS"].GetValueAsString("customer");
                    bpType = "C";
                    break;

                case "60126":
                    bpCode = eventForm.DBDatasources["OCTR"].GetValueAsString("cstmrCode");
                    bpType = "C";
                    break;
            }
        }

        /// <summary>
        /// Returns an item code only for form type 150, read from OITM.ItemCode; any other form
        /// yields an empty string, which sends the goods and last-prices methods to their unfilled
        /// branch.
        /// </summary>
        private static void GetItemCode(B1Form eventForm, out string itemCode)
        {
            itemCode = string.Empty;
            switch (eventForm.TypeEx)
            {
                case "150":
                    itemCode = eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                    break;
            }
        }

        /// <summary>
        /// Opens whichever sales or purchase menu the caller passes in. A code of type C opens the
        /// sales menu and S opens the purchase menu, and either way the code goes into item 4. Any
        /// other type, or no code, shows a three-button message box instead, and the chosen window
        /// opens without the code.
        /// </summary>
        public static void ExecuteDefaultDocument(B1Form eventForm, string salesMenuUid, string purchaseMenuUid)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            if (bpCode != string.Empty)
            {
                if (bpType == "C")
                {
                    // The form read right after the menu activation is taken to be the window just
                    // opened; item 4 is focused before the code is written into it.
                    Connection.SboApplication.ActivateMenuItem(salesMenuUid);
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                    // Returning here keeps the S check and the message box below from running.
                    return;
                }

                if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                    return;
                }

                // MessageBox returns the 1-based number of the clicked button, with button 1 as
                // default: 1 opens the sales menu, 2 the purchase menu, and 3 (Cancel) matches no
                // case, so nothing opens.
                int option = Connection.SboApplication.MessageBox(LRF.Translation.ChooseType, 1, LRF.Translation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        Connection.SboApplication.ActivateMenuItem(salesMenuUid);
                        break;
                    case 2:
                        Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);
                        break;
                }
            }
            else
            {
                // Without a code the same sale/purchase choice is offered.
                int option = Connection.SboApplication.MessageBox(LRF.Translation.ChooseType, 1, LRF.Translation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        Connection.SboApplication.ActivateMenuItem(salesMenuUid);
                        break;
                    case 2:
                        Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);
                        break;
                }
            }
        }

        /// <summary>
        /// Types C and L open menu 2049 with the code in item 4. A code of any other type opens
        /// 39698 and fills item 4 when SboVersion.IsPurchaseQuotationSupported returns true;
        /// otherwise it opens 2049 without the code. No message box is shown in any branch.
        /// </summary>
        public static void ExecuteQuotation(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            if (bpCode != string.Empty)
            {
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2049");
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                    return;
                }

                // Reaching here means a code exists but its type is neither C nor L, for example S
                // from form 142.
                if (SboVersion.IsPurchaseQuotationSupported())
                {
                    Connection.SboApplication.ActivateMenuItem("39698");
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2049");
                }
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("2049");
            }
        }

        /// <summary>
        /// C or L opens 2050 and S opens 2305, each with the code in item 4; without a code the
        /// user picks the side by message box, as in ExecuteDefaultDocument.
        /// </summary>
        public static void ExecuteOrder(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            if (bpCode != string.Empty)
            {
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2050");
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                    return;
                }

                if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2305");
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                    return;
                }
            }
            else
            {
                int option = Connection.SboApplication.MessageBox(LRF.Translation.ChooseType, 1, LRF.Translation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        Connection.SboApplication.ActivateMenuItem("2050");
                        break;
                    case 2:
                        Connection.SboApplication.ActivateMenuItem("2305");
                        break;
                }
            }
        }

        /// <summary>
        /// Menu 2566 opens in every branch, but only a code of type C or L is written, and it goes
        /// into item 9 rather than item 4.
        /// </summary>
        public static void ExecuteSalesOpportunity(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            if (bpCode != string.Empty)
            {
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2566");
                    B1Form form = B1Form.ActiveForm;
                    B1Item item = form.Items["9"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2566");
                }
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("2566");
            }
        }

        /// <summary>
        /// Menu 3587 opens in both branches; a code of type C or L is focused and written into item
        /// 14.
        /// </summary>
        public static void ExecuteServiceCall(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            if ((bpCode != string.Empty) && (bpType == "C" || bpType == "L"))
            {
                Connection.SboApplication.ActivateMenuItem("3587");
                B1Form form = B1Form.ActiveForm;
                B1Item item = form.Items["14"];
                item.Focus();
                item.ItemValue = bpCode;
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("3587");
            }
        }

        /// <summary>
        /// Menu 2817 opens in every branch. For a C or S code, the matching option button is
        /// selected first, and then the code is focused into item 5. Other types and empty codes
        /// leave the form unfilled.
        /// </summary>
        public static void ExecuteBankIn(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            if (bpCode != string.Empty)
            {
                if (bpType == "C" || bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2817");
                    B1Form form = B1Form.ActiveForm;

                    // The two checks exclude each other, so exactly one option is selected: 56 for
                    // C, 57 for S.
                    if (bpType == "C")
                    {
                        B1OptionBtn optionBtn = form.OptionBtns["56"];
                        optionBtn.Selected = true;
                    }

                    if (bpType == "S")
                    {
                        B1OptionBtn optionBtn = form.OptionBtns["57"];
                        optionBtn.Selected = true;
                    }

                    B1Item item = form.Items["5"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2817");
                }
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("2817");
            }
        }
        
        /// <summary>
        /// Same steps as ExecuteBankIn, but through menu 2818, with the same option buttons and
        /// item 5.
        /// </summary>
        public static void ExecuteBankOut(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            if (bpCode != string.Empty)
            {
                if (bpType == "C" || bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2818");
                    B1Form form = B1Form.ActiveForm;

                    if (bpType == "C")
                    {
                        B1OptionBtn optionBtn = form.OptionBtns["56"];
                        optionBtn.Selected = true;
                    }

                    if (bpType == "S")
                    {
                        B1OptionBtn optionBtn = form.OptionBtns["57"];
                        optionBtn.Selected = true;
                    }

                    B1Item item = form.Items["5"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2818");
                }
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("2818");
            }
        }

        /// <summary>
        /// Needs no event form; it opens the posting periods entry through B1MenuItem with a
        /// FormType constant instead of a literal id.
        /// </summary>
        internal static void ExecutePostingPeriod()
        {
            B1MenuItem.ActivateMenuItem(FormType.Administration.SystemInitialization.PostingPeriods);
        }

        /// <summary>
        /// Menu 9459 opens in both branches; the code goes into edit text 120000008 unless it is
        /// empty or of type L. The value is set directly through ValueAsString, without focusing
        /// first.
        /// </summary>
        public static void ExecuteReconciliation(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            if (bpType != "L" && bpCode != string.Empty)
            {
                B1MenuItem.ActivateMenuItem("9459");
                B1Form reconciliationForm = B1Form.ActiveForm;
                reconciliationForm.EditTexts["120000008"].ValueAsString = bpCode;
            }
            else
            {
                B1MenuItem.ActivateMenuItem("9459");
            }
        }

        /// <summary>
        /// With an item code (only from form 150), menu 3078 opens and row 1 of column 1 in matrix
        /// 13 gets the code; otherwise the window opens empty.
        /// </summary>
        public static void ExecuteGoodReceipt(B1Form eventForm)
        {
            string itemCode;
            GetItemCode(eventForm, out itemCode);

            if (itemCode != string.Empty)
            {
                B1MenuItem.ActivateMenuItem("3078");
                B1Form goodsReceiptForm = B1Form.ActiveForm;
                goodsReceiptForm.Matrixes["13"].Columns["1"].SetValue(1, itemCode);
            }
            else
            {
                B1MenuItem.ActivateMenuItem("3078");
            }
        }

        /// <summary>
        /// Works like ExecuteGoodReceipt, but through menu 3080 and matrix 23; after the item is
        /// set in row 1, focus moves to column 5 of that same row.
        /// </summary>
        public static void ExecuteInventoryTransfer(B1Form eventForm)
        {
            string itemCode;
            GetItemCode(eventForm, out itemCode);

            if (itemCode != string.Empty)
            {
                B1MenuItem.ActivateMenuItem("3080");
                B1Form inventoryTransferForm = B1Form.ActiveForm;
                B1Matrix matrix = inventoryTransferForm.Matrixes["23"];

                matrix.Columns["1"].SetValue(1, itemCode);
                matrix.Columns["5"].Focus(1);
            }
            else
            {
                B1MenuItem.ActivateMenuItem("3080");
            }
        }

        /// <summary>
        /// Menu 11780 is activated before the code is checked, so the window opens even when no
        /// code was found.
        /// </summary>
        public static void ExecuteDiscountGroups(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            Connection.SboApplication.ActivateMenuItem("11780");

            if (bpCode != string.Empty)
            {
                B1Form form = B1Form.ActiveForm;
                B1Item item = form.Items["10"];
                // Unlike most methods here, the value is set before Focus; a Tab key press is then
                // sent so focus leaves item 10 after the code is entered.
                item.ItemValue = bpCode;
                item.Focus();
                Connection.SboApplication.SendKeys("{TAB}");
            }
        }

        /// <summary>
        /// Same pattern as ExecuteGoodReceipt, with menu 3079 and row 1, column 1 of matrix 13.
        /// </summary>
        public static void ExecuteGoodsIssue(B1Form eventForm)
        {
            string itemCode;
            GetItemCode(eventForm, out itemCode);

            if (itemCode != string.Empty)
            {
                B1MenuItem.ActivateMenuItem("3079");
                B1Form goodsIssueform = B1Form.ActiveForm;
                goodsIssueform.Matrixes["13"].Columns["1"].SetValue(1, itemCode);
            }
            else
            {
                B1MenuItem.ActivateMenuItem("3079");
            }
        }

        /// <summary>
        /// Both lookups run, but an item code takes priority: on form 150, which yields both, the
        /// item branch runs and the BP code is ignored.
        /// </summary>
        public static void ExecuteLastPricesReport(B1Form eventForm)
        {
            string itemCode;
            GetItemCode(eventForm, out itemCode);

            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            if (itemCode != string.Empty)
            {
                B1MenuItem.ActivateMenuItem("1713");
                B1Form lastPricesForm = B1Form.ActiveForm;
                // Check box 22 is cleared before the item code goes into item 4, and focus then
                // moves to item 1.
                lastPricesForm.CheckBoxes["22"].Checked = false;

                lastPricesForm.Items["4"].ItemValue = itemCode;
                lastPricesForm.Items["1"].Focus();
            }
            else
            {
                // Without an item, a BP code goes into item 3 and focus moves to item 4; with
                // neither, menu 1713 opens empty.
                if (bpCode != string.Empty)
                {
                    B1MenuItem.ActivateMenuItem("1713");
                    B1Form lastPricesForm = B1Form.ActiveForm;
                    lastPricesForm.Items["3"].ItemValue = bpCode;
                    lastPricesForm.Items["4"].Focus();
                }
                else
                {
                    B1MenuItem.ActivateMenuItem("1713");
                }
            }
        }

        /// <summary>
        /// Menu 11777 opens unconditionally; a code is then written into item 5 and followed by a
        /// Tab, as in ExecuteDiscountGroups.
        /// </summary>
        public static void ExecuteSpecialPrices(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            
            B1MenuItem.ActivateMenuItem("11777");

            if (bpCode != string.Empty)
            {
                B1Form form = B1Form.ActiveForm;
                B1Item item = form.Items["5"];
                item.ItemValue = bpCode;
                item.Focus();
                Connection.SboApplication.SendKeys("{TAB}");
            }
        }

        /// <summary>
        /// C opens 4098 and S opens 4099, and both write the same code into items 10000004 and
        /// 10000006. With no code, 4098 opens empty.
        /// </summary>
        public static void ExecuteAgeing(B1Form eventForm)
        {
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            
            if (bpCode != string.Empty)
            {
                if (bpType == "C")
                {
                    Connection.SboApplication.ActivateMenuItem("4098");
                    B1Form form = B1Form.ActiveForm;
                    form.Items["10000004"].ItemValue = bpCode;
                    form.Items["10000006"].ItemValue = bpCode;
                }

                if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("4099");
                    B1Form form = B1Form.ActiveForm;
                    form.Items["10000004"].ItemValue = bpCode;
                    form.Items["10000006"].ItemValue = bpCode;
                }
            }
            else
            {
                Connection.SboApplication.ActivateMenuItem("4098");   
            }
        }

        /// <summary>
        /// For form types that FormType.IsSalesOrPurchaseDocument accepts, menu 5904 opens with
        /// nothing filled. Otherwise menu 2563 opens and item 9 receives the code, which is empty
        /// when GetBpCodeAndType does not know the form type.
        /// </summary>
        public static void ExecuteActivity(B1Form eventForm)
        {
            if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
            {
                B1MenuItem.ActivateMenuItem("5904");
            }
            else
            {
                string bpCode;
                string bpType;
                GetBpCodeAndType(eventForm, out bpCode, out bpType);

                Connection.SboApplication.ActivateMenuItem("2563");
                B1Form form = B1Form.ActiveForm;
                form.Items["9"].ItemValue = bpCode;
            }
        }
    }
}
