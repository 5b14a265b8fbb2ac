/*
 * Moves SAP Business One forms to a record right after it has been added, and fills in automatic
 * codes. On the item, business partner and employee forms, the Before half of an add-mode button
 * press saves the typed code in Module.NewCode. The After half then switches the form to Find
 * mode, enters that code and presses the button again to find the record. On document forms,
 * HandleFormDataEvent turns the new document's DocEntry into a document number and series kept in
 * static fields, and the next After press of button "1" searches for that document.
 * SetupEventFilter registers the form types and events these handlers use.
 */
using System;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.Model;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoFormMode = SAPbouiCOM.BoFormMode;
using BoModifiersEnum = SAPbouiCOM.BoModifiersEnum;

namespace Toolbox.Functions
{
    /// <summary>
    /// HandleItemEvent is an instance method while HandleFormDataEvent is static, and the two
    /// communicate only through the static fields below. A number captured on one configured form
    /// is therefore consumed by the next configured form that reports an add-mode press.
    /// </summary>
    public class GoToNew : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Document number of the last successfully added configured document, where 0 means
        /// nothing is pending. HandleFormDataEvent sets it, and HandleItemEvent resets it to 0 in
        /// its finally block, so each add causes at most one jump.
        /// </summary>
        private static int _docNum;
        /// <summary>
        /// Series of that same document, filled through the out parameter of
        /// GetDocNumberFromDocEntry and reset together with _docNum.
        /// </summary>
        private static int _series;

        /// <summary>
        /// Dispatches on the form type string. The switch covers the master-data forms, and the two
        /// document blocks after it run regardless of the switch, so a form type can pass through
        /// both.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                // Form type handled with the Items settings, where the code is in edit text "5"
                // and the add button is "1".
                case "150":
                    // The code is read in the Before phase because the After branch needs it to
                    // search for the record, and that branch clears Module.NewCode once it is
                    // done.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                    {
                        if (config.Items.UseGoToNew)
                            Module.NewCode = eventForm.EditTexts["5"].Value;
                    }
                    else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                    {
                        if (config.Items.UseGoToNew)
                        {
                            pVal.BubbleEvent = false;

                            // The Ctrl modifier picks between the two actions, and
                            // UseGoToNewCtrlTrigger decides which way round. With the trigger on,
                            // Ctrl+click jumps to the new item and a plain click fills the next
                            // auto code. With it off, a plain click jumps and Ctrl+click fills the
                            // auto code.
                            if (config.Items.UseGoToNewCtrlTrigger)
                            {
                                if (pVal.Modifiers == BoModifiersEnum.mt_CTRL)
                                    GoToNewItemCode(eventForm);
                                else if (config.Items.UseAutoCodes)
                                    SetNewItemCode(eventForm);
                            }
                            else
                            {
                                if (pVal.Modifiers != BoModifiersEnum.mt_CTRL)
                                    GoToNewItemCode(eventForm);
                                else if (config.Items.UseAutoCodes)
                                    SetNewItemCode(eventForm);
                            }

                            // Cleared so that a later press does not search for this code again.
                            Module.NewCode = string.Empty;
                        }
                        else if (config.Items.UseAutoCodes)
                            SetNewItemCode(eventForm);
                    }
                    break;

                // Employee form: the add button is "2" and the code field is "33". There is no
                // auto-code branch, so when the modifier does not match, only Module.NewCode is
                // cleared.
                case "60100":
                    if (pVal.IsItemPressed("2", BoFormMode.fm_ADD_MODE, EventState.Before))
                    {
                        if (config.HumanResources.UseGoToNew)
                            Module.NewCode = eventForm.EditTexts["33"].Value;
                    }
                    else if (pVal.IsItemPressed("2", BoFormMode.fm_ADD_MODE, EventState.After))
                    {
                        if (config.HumanResources.UseGoToNew)
                        {
                            pVal.BubbleEvent = false;

                            if (config.HumanResources.UseGoToNewCtrlTrigger)
                            {
                                if (pVal.Modifiers == BoModifiersEnum.mt_CTRL)
                                    GoToNewEmployeeCode(eventForm, "2");
                            }
                            else
                            {
                                if (pVal.Modifiers != BoModifiersEnum.mt_CTRL)
                                    GoToNewEmployeeCode(eventForm, "2");
                            }

                            Module.NewCode = string.Empty;
                        }
                    }
                    break;

                // Business partner form: follows the same flow as the item form. The difference is
                // that filling an auto code inside the go-to-new branch is followed by
                // eventForm.Update(), while the branch used when go-to-new is off fills the code
                // without an update.
                case "134":
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                    {
                        if (config.BusinessPartner.UseGoToNew)
                            Module.NewCode = eventForm.EditTexts["5"].Value;
                    }
                    else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                    {
                        if (config.BusinessPartner.UseGoToNew)
                        {
                            pVal.BubbleEvent = false;

                            if (config.BusinessPartner.UseGoToNewCtrlTrigger)
                            {
                                if (pVal.Modifiers == BoModifiersEnum.mt_CTRL)
                                    GoToNewBusinessPartnerCode(eventForm);
                                else if (config.BusinessPartner.UseAutoCodes)
                                {
                                    SetNewBusinessPartnerCode(eventForm);
                                    eventForm.Update();
                                }
                            }
                            else
                            {
                                if (pVal.Modifiers != BoModifiersEnum.mt_CTRL)
                                    GoToNewBusinessPartnerCode(eventForm);
                                else if (config.BusinessPartner.UseAutoCodes)
                                {
                                    SetNewBusinessPartnerCode(eventForm);
                                    eventForm.Update();
                                }
                            }

                            Module.NewCode = string.Empty;
                        }
                        else if (config.BusinessPartner.UseAutoCodes)
                            SetNewBusinessPartnerCode(eventForm);
                    }
                    break;
            }

            // Acts only after HandleFormDataEvent has left a nonzero number in _docNum, and only
            // when the press is the After phase of button "1" on a form reporting Add mode.
            if (config.Documents.UseGoToNewPurchase)
            {
                if (config.Documents.IsPartOfGotoPurchaseConfiguration(pVal.FormTypeEx))
                {
                    if (pVal.IsItemPressed("1", EventState.After) && pVal.IsFormModeAdd && _docNum != 0)
                    {
                        try
                        {
                            // In Find mode, field "8" receives the document number, combo "88" the
                            // series, and button "1" runs the search. If field "8" is disabled,
                            // nothing is searched, but the stored values are still reset in
                            // finally.
                            eventForm.SwitchToFind();

                            B1EditText docNum = eventForm.EditTexts["8"];

                            if (docNum.Enabled)
                            {
                                // For example, _docNum 1024 with _series 3 puts 1024 in field "8"
                                // and selects series value 3 before the click.
                                docNum.ValueAsInteger = _docNum;

                                B1ComboBox series = eventForm.ComboBoxes["88"];

                                // The series is only selected when the combo is both enabled and
                                // visible; otherwise the combo is left as it is.
                                if (series.Enabled && series.Visible)
                                    series.SelectByValue(_series);

                                eventForm.Buttons["1"].Click();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception is logged and swallowed, so HandleItemEvent goes on to
                            // the sales block.
                            SBO.Logging.Log.WriteDefaultLogEntry("Error going to new purchase order - " + ex,
                                                                 SBO.Logging.LogEntryType.Error);
                        }
                        finally
                        {
                            // Reset in finally so the stored number is not reused on a later
                            // press, whether the search ran, was skipped or threw.
                            _docNum = 0;
                            _series = 0;
                        }
                    }
                }
            }

            // Repeats the purchase steps for the configured sales form types. Both blocks read the
            // same static fields, so when a form type is in both lists, the purchase block
            // consumes and resets the number first.
            if (config.Documents.UseGoToNewSales)
            {
                if (config.Documents.IsPartOfGotoSalesConfiguration(pVal.FormTypeEx))
                {
                    if (pVal.IsItemPressed("1", EventState.After) && pVal.IsFormModeAdd && _docNum != 0)
                    {
                        try
                        {
                            eventForm.SwitchToFind();

                            B1EditText docNum = eventForm.EditTexts["8"];

                            if (docNum.Enabled)
                            {
                                docNum.ValueAsInteger = _docNum;

                                B1ComboBox series = eventForm.ComboBoxes["88"];

                                if (series.Enabled && series.Visible)
                                    series.SelectByValue(_series);

                                eventForm.Buttons["1"].Click();
                            }
                        }
                        catch (Exception ex)
                        {
                            SBO.Logging.Log.WriteDefaultLogEntry("Error going to new sales order - " + ex,
                                                                 SBO.Logging.LogEntryType.Error);
                        }
                        finally
                        {
                            _docNum = 0;
                            _series = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Freezes the form while it switches to Find mode, writes Module.NewCode to field "33" and
        /// clicks the given button, then unfreezes and updates. Both callers pass "2" as the button
        /// uid.
        /// </summary>
        private static void GoToNewEmployeeCode(B1Form eventForm, string addButtonUidOnEmployee)
        {
            eventForm.Freeze();
            eventForm.SwitchToFind();
            eventForm.EditTexts["33"].Value = Module.NewCode;
            eventForm.Buttons[addButtonUidOnEmployee].Click();
            eventForm.UnFreeze();
            eventForm.Update();
        }
        
        /// <summary>
        /// Same sequence as GoToNewEmployeeCode, using code field "5" and button "1".
        /// </summary>
        private static void GoToNewItemCode(B1Form eventForm)
        {
            eventForm.Freeze();
            eventForm.SwitchToFind();
            eventForm.EditTexts["5"].Value = Module.NewCode;
            eventForm.Buttons["1"].Click();
            eventForm.UnFreeze();
            eventForm.Update();
        }

        /// <summary>
        /// Runs the item query built by AutoCodeController for this form and writes the returned
        /// value into field "5". The query runs every time, but the value is only written when the
        /// field is enabled.
        /// </summary>
        private static void SetNewItemCode(B1Form eventForm)
        {
            string autoNumber = DataLayer.GetValueAsString(AutoCodeController.ItemSql(eventForm));

            B1EditText itemCode = eventForm.EditTexts["5"];

            if (itemCode.Enabled)
                itemCode.Value = autoNumber;
        }

        /// <summary>
        /// Same steps as GoToNewItemCode on the business partner form's code field "5".
        /// </summary>
        private static void GoToNewBusinessPartnerCode(B1Form eventForm)
        {
            eventForm.Freeze();
            eventForm.SwitchToFind();
            B1EditText bpCode = eventForm.EditTexts["5"];
            bpCode.Value = Module.NewCode;
            eventForm.Buttons["1"].Click();
            eventForm.UnFreeze();
            eventForm.Update();
        }

        /// <summary>
        /// Chooses the numbering query by the value of combo "40": "L" uses LeadSql, "C" uses
        /// CustomerSql, and any other value, including an empty selection, uses SupplierSql. The
        /// result is written to field "5" only if that field is enabled.
        /// </summary>
        private static void SetNewBusinessPartnerCode(B1Form eventForm)
        {
            string bpType = eventForm.ComboBoxes["40"].SelectedValue;

            string autoNumber;

            switch (bpType)
            {
                case "L":
                    autoNumber = DataLayer.GetValueAsString(AutoCodeController.LeadSql(eventForm));
                    break;
                case "C":
                    autoNumber = DataLayer.GetValueAsString(AutoCodeController.CustomerSql(eventForm));
                    break;
                default:
                    autoNumber = DataLayer.GetValueAsString(AutoCodeController.SupplierSql(eventForm));
                    break;
            }

            B1EditText bpCode = eventForm.EditTexts["5"];

            if (bpCode.Enabled)
                bpCode.Value = autoNumber;
        }

        /// <summary>
        /// Records which document was just added, so that HandleItemEvent can open it on the next
        /// After press of button "1". Only successful FORM_DATA_ADD events on configured form types
        /// are used.
        /// </summary>
        public static void HandleFormDataEvent(B1FormDataEvent pVal, Config config)
        {
            if (config.Documents.UseGoToNewPurchase)
            {
                if (config.Documents.IsPartOfGotoPurchaseConfiguration(pVal.FormTypeEx) && pVal.EventType == BoEventTypes.et_FORM_DATA_ADD && pVal.ActionSuccess)
                {
                    string docEntry = string.Empty;

                    // BoBridge serves as the "no mapping" marker: a configured form type that is
                    // not in the switch keeps this value and records nothing.
                    var docType = BoObjectTypes.BoBridge;

                    switch (pVal.FormTypeEx)
                    {
                        case "181":
                            docType = BoObjectTypes.oPurchaseCreditNotes;
                            break;
                        case "143":
                            docType = BoObjectTypes.oPurchaseDeliveryNotes;
                            break;
                        case "182":
                            docType = BoObjectTypes.oPurchaseReturns;
                            break;
                        case "141":
                            docType = BoObjectTypes.oPurchaseInvoices;
                            break;
                        case "142":
                            docType = BoObjectTypes.oPurchaseOrders;
                            break;
                        case "60092":
                            docType = BoObjectTypes.oPurchaseInvoices;
                            break;
                        case "65301":
                        case "65309":
                            docType = BoObjectTypes.oPurchaseDownPayments;
                            break;
                        // This form type is mapped only when the running version supports purchase
                        // quotations; otherwise docType stays BoBridge and the event is ignored.
                        case "540000988":
                            if (SBO.Enviroment.SboVersion.IsPurchaseQuotationSupported())
                                docType = BoObjectTypes.oPurchaseQuotations;
                            break;
                    }

                    // ObjectKey is XML holding the new object's key, and the text of the first
                    // DocEntry element is used. For example, a DocEntry of 125 gives "125", which
                    // GetDocNumberFromDocEntry turns into a document number and series. An empty
                    // key or a missing DocEntry leaves any pending _docNum untouched.
                    if (pVal.ObjectKey != string.Empty && docType != BoObjectTypes.BoBridge)
                    {
                        var xDoc = new System.Xml.XmlDataDocument();
                        xDoc.LoadXml(pVal.ObjectKey);

                        if (xDoc.GetElementsByTagName("DocEntry").Count != 0)
                            docEntry = xDoc.GetElementsByTagName("DocEntry")[0].InnerText;

                        if (docEntry != string.Empty)
                        {
                            _series = 0;
                            _docNum = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(docType, docEntry, out _series);
                        }
                    }
                }
            }

            // Sales counterpart of the purchase block with the sales object types. Both blocks
            // write the same static fields, so if both matched, the later write would win.
            if (config.Documents.UseGoToNewSales)
            {
                if (config.Documents.IsPartOfGotoSalesConfiguration(pVal.FormTypeEx) && pVal.EventType == BoEventTypes.et_FORM_DATA_ADD && pVal.ActionSuccess)
                {
                    string docEntry = string.Empty;

                    var docType = BoObjectTypes.BoBridge;

                    switch (pVal.FormTypeEx)
                    {
                        case "179":
                            docType = BoObjectTypes.oCreditNotes;
                            break;
                        case "140":
                            docType = BoObjectTypes.oDeliveryNotes;
                            break;
                        case "133":
                            docType = BoObjectTypes.oInvoices;
                            break;
                        case "60090":
                            docType = BoObjectTypes.oInvoices;
                            break;
                        case "139":
                            docType = BoObjectTypes.oOrders;
                            break;
                        case "149":
                            docType = BoObjectTypes.oQuotations;
                            break;
                        case "60091":
                            docType = BoObjectTypes.oInvoices;
                            break;
                        case "180":
                            docType = BoObjectTypes.oReturns;
                            break;
                        case "65300":
                        case "65308":
                            docType = BoObjectTypes.oDownPayments;
                            break;
                    }

                    if (pVal.ObjectKey != string.Empty && docType != BoObjectTypes.BoBridge)
                    {
                        var xDoc = new System.Xml.XmlDataDocument();
                        xDoc.LoadXml(pVal.ObjectKey);

                        if (xDoc.GetElementsByTagName("DocEntry").Count != 0)
                            docEntry = xDoc.GetElementsByTagName("DocEntry")[0].InnerText;

                        if (docEntry != string.Empty)
                        {
                            _series = 0;
                            _docNum = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(docType, docEntry, out _series);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers only the events each enabled feature handles. Each master-data form type gets
        /// item presses. For every form type in an enabled document group, both the data-add event,
        /// which fills _docNum, and the item press, which consumes it, are registered.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Items.UseGoToNew)
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "150" });

            if (config.BusinessPartner.UseGoToNew)
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "134" });

            if (config.HumanResources.UseGoToNew)
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "60100" });

            if (config.Documents.UseGoToNewPurchase)
            {
                string[] formIds = config.Documents.GetGoToNewPurchaseFormTypesAsList().ToArray();

                eventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, formIds);
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, formIds);
            }

            if (config.Documents.UseGoToNewSales)
            {
                string[] formIds = config.Documents.GetGoToNewSalesFormTypesAsList().ToArray();

                eventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, formIds);
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, formIds);
            }
        }
    }
}
