/*
 * Builds and drives keyword input rows on SAP Business One business partner and item forms. Create
 * adds a label, a value field that depends on the keyword type, choose-from-lists, a linked button
 * and, for documents, a document-type combo, and stores the row's keyword and type in user
 * datasources on the form. The class keeps no state of its own, so GetDynamicKeywordItem later
 * rebuilds the same row from those datasources and from UIDs derived from a prefix plus an index.
 * HandleEvents sends item events whose UID carries one of the two prefixes to that rebuilt row: it
 * copies values picked from lists into the field and turns document numbers into keys before
 * opening a link. GetDynamicKeywordValue reads a row's keyword and its entered value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1DocumentManager.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SAPbobsCOM;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;

namespace B1DocumentManager.Control
{
    public static class DynamicKeywordItemController
    {
        /// <summary>
        /// Returns the row's keyword paired with the current value of its data item. For document
        /// rows the key also carries the object-type code chosen in the combo, joined by a hyphen:
        /// for example, keyword "REF" with combo value "X" gives "REF-X".
        /// </summary>
        public static KeyValuePair<string, string> GetDynamicKeywordValue(B1Form eventForm, RootType type, int index)
        {
            // Depends on Create having already added this row to the same form with the same root
            // type and index, because every control is looked up by a derived UID.
            var dynamicItem = GetDynamicKeywordItem(eventForm, type, index);

            //If type = document, we also include the type in the Keyword
            if (dynamicItem.KeywordType != KeywordType.Document)
            {
                return new KeyValuePair<string, string>(dynamicItem.Keyword, dynamicItem.DataItem.ItemValue);
            }
            
            return new KeyValuePair<string, string>(dynamicItem.Keyword + "-" + dynamicItem.DocumentTypeCombobox.GetDataSourceValueAsString(), dynamicItem.DataItem.ItemValue);

        }

        /// <summary>
        /// Rebuilds a DynamicKeywordItem from the controls Create put on the form. The keyword and
        /// its type are read back from the row's user datasources, and the type decides which
        /// controls are fetched. Project and Custom rows have no linked button, and only Document
        /// rows have a type combo, so those fields stay null. A stored type outside the handled
        /// cases throws ArgumentOutOfRangeException.
        /// </summary>
        private static DynamicKeywordItem GetDynamicKeywordItem(B1Form eventForm, RootType type, int index)
        {
            var itemPrefix = GetItemPrefix(type, index);
            var dataItemUid = GetDataItemUid(itemPrefix);
            var documentTypeComboUid = GetDocumentTypeComboUid(itemPrefix);
            var linkedButtonUid = GetLinkedButtonUid(itemPrefix);
            var staticTextUid = GetStaticTextUid(itemPrefix);
            var keywordTypeUds = GetTypeUserdatasource(itemPrefix);
            var keywordUds = GetKeywordUserdatasource(itemPrefix);

            B1Item dataItem;
            B1LinkedButton linkedButton = null;
            var staticText = eventForm.StaticTexts[staticTextUid];
            B1ComboBox typeCombo = null;
            
            var keyword = eventForm.UserDatasources[keywordUds].ValueAsString;
            // Create stored the enum as an integer, so it is cast back here. The enum's numeric
            // values must not change while forms built with them are open.
            var keywordType = (KeywordType) eventForm.UserDatasources[keywordTypeUds].ValueAsInteger;
            switch (keywordType)
            {
                case KeywordType.ProfitCenter:
                case KeywordType.SalesOpportunity:
                case KeywordType.JournalEntry:
                case KeywordType.ProductionOrder:
                case KeywordType.ServiceCall:
                case KeywordType.PaymentIn:
                case KeywordType.PaymentOut:
                    dataItem = eventForm.Items[dataItemUid];
                    linkedButton = eventForm.LinkedButtons[linkedButtonUid];
                    break;
                case KeywordType.Project:
                case KeywordType.Custom:
                    dataItem = eventForm.Items[dataItemUid];
                    break;
                case KeywordType.Document:
                    dataItem = eventForm.Items[dataItemUid];
                    linkedButton = eventForm.LinkedButtons[linkedButtonUid];
                    typeCombo = eventForm.ComboBoxes[documentTypeComboUid];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return new DynamicKeywordItem(keywordType, staticText, dataItem, linkedButton, typeCombo, itemPrefix, keyword);
        }

        /// <summary>
        /// UID prefixes that mark dynamic rows. GetItemPrefix appends the row index to them, and
        /// HandleEvents matches incoming item UIDs against them.
        /// </summary>
        private struct DynamicItems
        {
            public const string BusinessPartnerDynamicPrefix = "BOY_BD";
            public const string ItemDynamicPrefix = "BOY_ID";
        }
        
        /// <summary>
        /// Adds one keyword row to the form and returns its handle. Every UID, datasource and
        /// choose-from-list name comes from the prefix built from root and index, so each
        /// root/index pair must be used only once per form.
        /// </summary>
        public static DynamicKeywordItem Create(B1Form eventForm, int index, KeywordConfiguration keywordConfiguration, int paneLevel = 0)
        {

            // Example: root BusinessPartner with index 2 gives prefix "BOY_BD2", data item
            // "BOY_BD2_1", type combo "BOY_BD2_2" and keyword datasource "BOY_BD2_9".
            var itemPrefix = GetItemPrefix(keywordConfiguration.Root, index);
            var dataItemUid = GetDataItemUid(itemPrefix);
            var documentTypeComboUid = GetDocumentTypeComboUid(itemPrefix);
            var documentTypeComboUdsUid = GetDocumentTypeUserdatasourceUid(itemPrefix);
            var dataItemUds = GetDataItemUserdatasource(itemPrefix);
            var chooseFromListUid = GetChooseFromListUid(itemPrefix);
            var linkedButtonUid = GetLinkedButtonUid(itemPrefix);
            var staticTextUid = GetStaticTextUid(itemPrefix);
            var keywordTypeUds = GetTypeUserdatasource(itemPrefix);
            var keywordUds = GetKeywordUserdatasource(itemPrefix);

            B1Item dataItem;
            B1LinkedButton linkedButton = null;
            var staticText = eventForm.StaticTexts.Add(staticTextUid, keywordConfiguration.Description);
            staticText.Panelevel(paneLevel);
            staticText.Width = 50;

            B1ComboBox typeCombo = null;

            //store the type
            var userDs = eventForm.UserDatasources.Add(keywordTypeUds, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);
            // The type is kept on the form so that GetDynamicKeywordItem and HandleEvents can tell
            // what kind of row this is later without the configuration.
            userDs.ValueAsInteger = (int)keywordConfiguration.Type;

            //store the keyword uds
            var keywordUserDs = eventForm.UserDatasources.Add(keywordUds, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            keywordUserDs.ValueAsString = keywordConfiguration.Keyword;

            //create additional datasources for combobox optoin (if required later)
            eventForm.UserDatasources.Add(documentTypeComboUdsUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);

            //create a datasource for the input field, which we'll connect a chosefromlist with later
            eventForm.UserDatasources.Add(dataItemUds, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

            // boLinked stays null only for Project and Custom, which therefore get no linked
            // button. lf_None still creates a button; for Document, JournalEntry, ProductionOrder
            // and the payment types, HandleEvents answers its press by resolving the record key
            // itself and opening a universal link.
            SAPbouiCOM.BoLinkedObject? boLinked = null; //LinkedObjectType defines which arrow-link will be added if enabled
            switch (keywordConfiguration.Type)
            {
                case KeywordType.ProfitCenter:
                    var itemProfitCenter = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemProfitCenter.Width = 40;

                    // The list is bound to object type "61", and the edit text takes its PrcCode.
                    // HandleEvents copies the PrcCode of the first selected row into the field's
                    // datasource.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, "61");
                    itemProfitCenter.SetChooseFromList(chooseFromListUid, "PrcCode");
                    boLinked = SAPbouiCOM.BoLinkedObject.lf_ProfitCenter;
                    itemProfitCenter.TabOrder = 999;

                    dataItem = itemProfitCenter;
                    break;
                case KeywordType.Project:

                    var itemProject = eventForm.ComboBoxes.Add(dataItemUid, true, dataItemUds);
                    itemProject.Width = 40;
                    var projects = ValidValuesHelper.Common.Projects;
                    // Putting an empty pair first lets the project be left blank. projects is
                    // passed by ref so the helper can hand back the extended collection.
                    ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty),
                                                                ref projects);
                    itemProject.SetValidValues(projects);
                    itemProject.TabOrder = 999;

                    dataItem = itemProject;
                    break;
                case KeywordType.Custom:
                    
                    // A non-empty ValidValues string turns the custom keyword into a combo;
                    // otherwise it becomes a free text field.
                    if (!string.IsNullOrEmpty(keywordConfiguration.ValidValues))
                    {
                        var customItem = eventForm.ComboBoxes.Add(dataItemUid, true, dataItemUds);
                        customItem.Width = 40;
                        customItem.TabOrder = 999;

                        // Example: "A;B;;A" splits into "A", "B", "A", because empty entries are
                        // dropped. Entries are not trimmed, so "A; B" yields " B".
                        var validValues = keywordConfiguration.ValidValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        var customValidValues = new Dictionary<string, string> { { string.Empty, string.Empty } };

                        // Where is evaluated lazily inside the foreach, so each value is checked
                        // after the earlier ones were added. This is what skips repeats such as
                        // the second "A", which Dictionary.Add would reject with an exception. The
                        // result for "A;B;;A" is "", "A", "B".
                        bool newValuesNotInDict(string value) { return !customValidValues.ContainsKey(value); }

                        foreach (var value in validValues.Where(newValuesNotInDict))
                        {
                            customValidValues.Add(value, value);
                        }
                        customItem.SetValidValues(customValidValues);
                        dataItem = customItem;
                    }
                    else
                    {
                        //simple string
                        var itemCustom = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                        itemCustom.Width = 40;
                        itemCustom.TabOrder = 999;
                        dataItem = itemCustom;
                    }
                    
                    break;
                case KeywordType.Document:
                    // The document number field starts with no choose-from-list. HandleEvents
                    // attaches one on focus, chosen by the combo's current type.
                    var itemDocPart = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemDocPart.TabOrder = 999;                    

                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oCreditNotes, ((int)BoObjectTypes.oCreditNotes).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oDeliveryNotes, ((int)BoObjectTypes.oDeliveryNotes).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oDownPayments, ((int)BoObjectTypes.oDownPayments).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oInvoices, ((int)BoObjectTypes.oInvoices).ToString());
                    
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oOrders, ((int)BoObjectTypes.oOrders).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oQuotations, ((int)BoObjectTypes.oQuotations).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oReturns, ((int)BoObjectTypes.oReturns).ToString());

                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseCreditNotes, ((int)BoObjectTypes.oPurchaseCreditNotes).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseDownPayments, ((int)BoObjectTypes.oPurchaseDownPayments).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseDeliveryNotes, ((int)BoObjectTypes.oPurchaseDeliveryNotes).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseInvoices,((int)BoObjectTypes.oPurchaseInvoices).ToString());
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseOrders, ((int)BoObjectTypes.oPurchaseOrders).ToString());
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseQuotations, ((int)BoObjectTypes.oPurchaseQuotations).ToString());
                    }
                    eventForm.ChooseFromLists.Add(itemPrefix + (int)BoObjectTypes.oPurchaseReturns, ((int)BoObjectTypes.oPurchaseReturns).ToString());

                    itemDocPart.Width = 40;

                    //Add the ComboBox for Invoice-Types
                    typeCombo = eventForm.ComboBoxes.Add(documentTypeComboUid, true, documentTypeComboUdsUid);
                    typeCombo.Width = 50;
                    typeCombo.TabOrder = 999;
                    // Keys are object-type codes as strings, the same text used in the list names
                    // and converted back to BoObjectTypes in HandleEvents. Values are the
                    // translated labels shown to the user.
                    var documentTypes = new Dictionary<string, string>
                                            {
                                                {((int)BoObjectTypes.oQuotations).ToString(), SboTranslation.Quotation},
                                                {((int)BoObjectTypes.oOrders).ToString(), SboTranslation.SalesOrder },
                                                {((int)BoObjectTypes.oDeliveryNotes).ToString(), SboTranslation.Delivery},
                                                {((int)BoObjectTypes.oReturns).ToString(), SboTranslation.Return},
                                                {((int)BoObjectTypes.oDownPayments).ToString(), SboTranslation.ArDownPayment},
                                                {((int)BoObjectTypes.oInvoices).ToString(), SboTranslation.ArInvoice},
                                                {((int)BoObjectTypes.oCreditNotes).ToString(), SboTranslation.ArCreditMemo},

                                                {((int)BoObjectTypes.oPurchaseCreditNotes).ToString(), SboTranslation.ApCreditMemo},
                                                {((int)BoObjectTypes.oPurchaseDownPayments).ToString(), SboTranslation.ApDownPayment},
                                                {((int)BoObjectTypes.oPurchaseDeliveryNotes).ToString(), SboTranslation.GoodsReceiptPo},
                                                {((int)BoObjectTypes.oPurchaseInvoices).ToString(), SboTranslation.ApInvoice},
                                            };
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        documentTypes.Add(((int)BoObjectTypes.oPurchaseQuotations).ToString(), SboTranslation.PurchaseQuotation);
                    }
                    documentTypes.Add(((int)BoObjectTypes.oPurchaseOrders).ToString(), SboTranslation.PurchaseOrder);
                    documentTypes.Add(((int)BoObjectTypes.oPurchaseReturns).ToString(), SboTranslation.GoodsReturns);
                    typeCombo.SetValidValues(documentTypes);
                    //Sales Quotation is default
                    eventForm.UserDatasources[documentTypeComboUdsUid].ValueAsString = ((int)BoObjectTypes.oQuotations).ToString();
                    //no link supported for documents
                    boLinked = SAPbouiCOM.BoLinkedObject.lf_None;
                    dataItem = itemDocPart;
                    break;
                case KeywordType.SalesOpportunity:
                    var itemSalesOpp = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemSalesOpp.Width = 40;

                    // The list is bound to object type "97", and the field takes OpprId. The
                    // button uses the built-in sales opportunity link.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, "97");
                    itemSalesOpp.SetChooseFromList(chooseFromListUid, "OpprId");
                    itemSalesOpp.TabOrder = 999;
                    boLinked = SAPbouiCOM.BoLinkedObject.lf_SalesOpportunity;
                    dataItem = itemSalesOpp;
                    break;
                case KeywordType.JournalEntry:
                    var itemJournleEntry = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemJournleEntry.Width = 40;
                    itemJournleEntry.TabOrder = 999;

                    // The field holds the journal entry's Number rather than its TransId.
                    // HandleEvents maps Number to TransId when the link button is pressed.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, ((int)BoObjectTypes.oJournalEntries).ToString());
                    itemJournleEntry.SetChooseFromList(chooseFromListUid, "Number");

                    boLinked = SAPbouiCOM.BoLinkedObject.lf_None;
                    dataItem = itemJournleEntry;
                    break;
                case KeywordType.ProductionOrder:
                    var itemProductionOrder = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemProductionOrder.Width = 40;
                    itemProductionOrder.TabOrder = 999;

                    // Production orders are picked by DocNum. HandleEvents later looks up the
                    // DocEntry in OWOR for the link.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, ((int)BoObjectTypes.oProductionOrders).ToString());
                    itemProductionOrder.SetChooseFromList(chooseFromListUid, "DocNum");

                    boLinked = SAPbouiCOM.BoLinkedObject.lf_None;
                    dataItem = itemProductionOrder;
                    break;
                case KeywordType.ServiceCall:
                    var itemServiceCall = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemServiceCall.Width = 40;
                    itemServiceCall.TabOrder = 999;

                    // Service calls use callID and the built-in lf_ServiceCall link, so
                    // HandleEvents handles only the list selection for them.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, ((int)BoObjectTypes.oServiceCalls).ToString());
                    itemServiceCall.SetChooseFromList(chooseFromListUid, "callID");

                    boLinked = SAPbouiCOM.BoLinkedObject.lf_ServiceCall;
                    dataItem = itemServiceCall;
                    break;
                case KeywordType.PaymentIn:
                    var itemPaymentIn = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemPaymentIn.Width = 40;
                    itemPaymentIn.TabOrder = 999;

                    // Incoming payments are picked by DocNum. The link press resolves DocEntry
                    // from ORCT in HandleEvents.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, ((int)BoObjectTypes.oIncomingPayments).ToString());
                    itemPaymentIn.SetChooseFromList(chooseFromListUid, "DocNum");

                    boLinked = SAPbouiCOM.BoLinkedObject.lf_None;
                    dataItem = itemPaymentIn;
                    break;
                case KeywordType.PaymentOut:
                    var itemPaymentOut = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUds);
                    itemPaymentOut.TabOrder = 999;
                    itemPaymentOut.Width = 40;
                    // Outgoing payments are picked by DocNum. The link press resolves DocEntry
                    // from OVPM in HandleEvents.
                    eventForm.ChooseFromLists.Add(chooseFromListUid, ((int)BoObjectTypes.oVendorPayments).ToString());
                    itemPaymentOut.SetChooseFromList(chooseFromListUid, "DocNum");

                    boLinked = SAPbouiCOM.BoLinkedObject.lf_None;
                    dataItem = itemPaymentOut;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (boLinked != null)
            {
                // The button is tied to the data item's UID, so its link follows the value in that
                // field.
                linkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, dataItem.UniqueID, boLinked.Value);
            }

            if (linkedButton != null) linkedButton.Panelevel(paneLevel);

            if (typeCombo != null) typeCombo.Panelevel(paneLevel);

            dataItem.Panelevel(paneLevel);

            // The returned handle carries the same fields that GetDynamicKeywordItem later
            // rebuilds from the form.
            return new DynamicKeywordItem(keywordConfiguration.Type, staticText, dataItem, linkedButton, typeCombo, itemPrefix, keywordConfiguration.Keyword);
        }

        /// <summary>
        /// Returns true when the event comes from the wanted form type and its item UID starts with
        /// one of the two dynamic prefixes, whether or not any action was needed. Events from other
        /// forms or items return false without touching the form.
        /// </summary>
        public static bool HandleEvents(string wantedFormType, B1ItemEvent pVal, B1Form eventForm)
        {
            var bResult = false;
            if (pVal.FormTypeEx == wantedFormType)
            {

                RootType? types = null;
                string activeDataUidPrefix = null;

                // The two prefixes differ from each other, so at most one branch matches.
                if (pVal.ItemUID.StartsWith(DynamicItems.BusinessPartnerDynamicPrefix))
                {
                    activeDataUidPrefix = DynamicItems.BusinessPartnerDynamicPrefix;
                    types = RootType.BusinessPartner;
                    bResult = true;
                }
                else if (pVal.ItemUID.StartsWith(DynamicItems.ItemDynamicPrefix))
                {
                    activeDataUidPrefix = DynamicItems.ItemDynamicPrefix;
                    types = RootType.Items;
                    bResult = true;
                }

                if (types != null)
                {

                    // Only the first character after the prefix is read as the index. Example:
                    // "BOY_BD3_1" becomes "3_1" once the prefix is removed, then "3", so the index
                    // is 3.
                    var index = Convert.ToInt32(pVal.ItemUID.Replace(activeDataUidPrefix, string.Empty).Substring(0, 1));

                    // The row is rebuilt from the form on every event. An unknown stored type
                    // throws before any handling.
                    var dynamicItem = GetDynamicKeywordItem(eventForm, types.Value, index);
                    switch (dynamicItem.KeywordType)
                    {
                        // Project and Custom fields are bound directly to their datasource, so no
                        // event needs work here.
                        case KeywordType.Project:
                            //nothing to do
                            break;
                        case KeywordType.Custom:
                            //nothing to do
                            break;
                        case KeywordType.ProfitCenter:
                            //Show profit center list
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("PrcCode", 0));
                            }
                            break;
                        case KeywordType.Document:
                            // The list is swapped on focus, before the user can open it, so it
                            // always matches the type currently shown in the combo. Example:
                            // prefix "BOY_BD3" with combo value "X" selects list "BOY_BD3X".
                            if (pVal.GotFocus(dynamicItem.DataItem.UniqueID))
                            {
                                //Change ChooseFromList if required, because we use the same one for all ObjectTypes
                                var selectedType = dynamicItem.DocumentTypeCombobox.GetDataSourceValueAsString();

                                var documentNumberField = dynamicItem.GetDataItemAsEditText(eventForm);
                                documentNumberField.SetChooseFromList(dynamicItem.ItemPrefix + selectedType, "DocNum");

                            }
                            else if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            //When TooltipLink is pressed, we pass the current DataUid to the Link for AutoRestore
                            else if (pVal.IsItemPressed(((B1Item)dynamicItem.LinkedButton).UniqueID))
                            {
                                //Convert DocNum to Doc-Entry
                                var selectedType = dynamicItem.DocumentTypeCombobox.GetDataSourceValueAsString();
                                var docNum = dynamicItem.DataItem.ItemValue;

                                // The combo value is the integer object-type code set in Create,
                                // so it converts straight back to BoObjectTypes. The DocNum typed
                                // in the field is replaced by the matching DocEntry before the
                                // link opens.
                                docNum = B1BusinessObjects.Documents.GetDocEntryFromDocNumber((BoObjectTypes)Convert.ToInt32(selectedType), docNum).ToString();
                                eventForm.ActivateUniversalLinkButton(selectedType, docNum);                                
                            }
                            break;
                        case KeywordType.SalesOpportunity:
                            //Show Sales Opp list
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("OpprId", 0));
                            }
                            break;
                        case KeywordType.JournalEntry:
                            // The journal entry list returns Number, which the field stores.
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Number", 0));
                            }
                            //When TooltipLink is pressed, we pass the current DataUid to the Link for AutoRestore
                            else if (pVal.IsItemPressed(((B1Item)dynamicItem.LinkedButton).UniqueID))
                            {
                                //Convert BatchNum to Doc-Entry

                                var batchNum = dynamicItem.DataItem.ItemValue;
                                // The field holds Number, so TransId is looked up by it.
                                // ToSqlNumber keeps the text numeric, or turns it into NULL, which
                                // matches no row.
                                batchNum = DataLayer.GetValueAsString(string.Format("SELECT TransId FROM OJDT WHERE Number = {0}", ToSqlNumber(batchNum)));
                                eventForm.ActivateUniversalLinkButton("30", batchNum);
                            }
                            break;
                        case KeywordType.ProductionOrder:
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            else if (pVal.IsItemPressed(((B1Item)dynamicItem.LinkedButton).UniqueID))
                            {
                                //Find DocEntry
                                var prodOrderDocNum = dynamicItem.DataItem.ItemValue;
                                // DocEntry is looked up in OWOR by the DocNum held in the field,
                                // with the text passed through ToSqlNumber first.
                                prodOrderDocNum =
                                    DataLayer.GetValueAsString(string.Format("SELECT DocEntry FROM OWOR WHERE DocNum = {0}",
                                                                             ToSqlNumber(prodOrderDocNum)));
                                eventForm.ActivateUniversalLinkButton("202", prodOrderDocNum);
                            }
                            break;
                        case KeywordType.ServiceCall:
                            // No link-press branch here, because the button was created with the
                            // built-in lf_ServiceCall link.
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("callID", 0));
                            }
                            break;
                        case KeywordType.PaymentIn:
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            //When TooltipLink is pressed, we pass the current DataUid to the Link for AutoRestore
                            else if (pVal.IsItemPressed(((B1Item)dynamicItem.LinkedButton).UniqueID))
                            {
                                //Convert DocNum to Doc-Entry
                                var docNum = dynamicItem.DataItem.ItemValue;
                                
                                // DocEntry is looked up in ORCT by the DocNum held in the field,
                                // after the text goes through ToSqlNumber.
                                docNum = DataLayer.GetValueAsString(string.Format("SELECT DocEntry FROM ORCT WHERE DocNum = {0}", ToSqlNumber(docNum)));
                                eventForm.ActivateUniversalLinkButton("24", docNum);
                            }

                            break;
                        case KeywordType.PaymentOut:
                            if (pVal.IsChooseFromList(dynamicItem.DataItem.UniqueID, dynamicItem.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                //assign value to userdatasource
                                dynamicItem.GetDataItemAsEditText(eventForm).SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            //When TooltipLink is pressed, we pass the current DataUid to the Link for AutoRestore
                            else if (pVal.IsItemPressed(((B1Item)dynamicItem.LinkedButton).UniqueID))
                            {
                                //Convert DocNum to Doc-Entry
                                var docNum = dynamicItem.DataItem.ItemValue;
                                
                                // DocEntry is looked up in OVPM by the DocNum held in the field,
                                // after the text goes through ToSqlNumber.
                                docNum = DataLayer.GetValueAsString(string.Format("SELECT DocEntry FROM OVPM WHERE DocNum = {0}", ToSqlNumber(docNum)));
                                eventForm.ActivateUniversalLinkButton("46", docNum);
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            // True whenever a dynamic prefix matched, even if the switch found nothing to do.
            return bResult;
        }

        /// <summary>
        /// Turns user text into a SQL integer literal before it is formatted into a query.
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42 " gives
        /// "42" and "-7" gives "-7". Text such as "12a", or a value beyond long range, fails to
        /// parse and becomes the literal NULL; in SQL "= NULL" is never true, so no row matches.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                       ? number.ToString(CultureInfo.InvariantCulture)
                       : "NULL";
        }

        /// <summary>
        /// The suffix helpers give each part of a row the name prefix plus _1 to _9: data item _1,
        /// type combo _2, its datasource _3, data item datasource _4, list _5, linked button _6,
        /// label _7, type datasource _8 and keyword datasource _9. Create and GetDynamicKeywordItem
        /// both rely on this scheme.
        /// </summary>
        private static string GetKeywordUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_9";
        }

        private static string GetTypeUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_8";
        }

        private static string GetStaticTextUid(string itemPrefix)
        {
            return itemPrefix + "_7";
        }

        private static string GetLinkedButtonUid(string itemPrefix)
        {
            return itemPrefix + "_6";
        }

        private static string GetChooseFromListUid(string itemPrefix)
        {
            return itemPrefix + "_5";
        }

        private static string GetDataItemUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_4";
        }

        private static string GetDocumentTypeUserdatasourceUid(string itemPrefix)
        {
            return itemPrefix + "_3";
        }

        private static string GetDocumentTypeComboUid(string itemPrefix)
        {
            return itemPrefix + "_2";
        }


        private static string GetDataItemUid(string itemPrefix)
        {
            return itemPrefix + "_1";
        }

        /// <summary>
        /// Example: RootType.Items with index 0 gives "BOY_ID0". Any other root type throws.
        /// </summary>
        private static string GetItemPrefix(RootType type, int uidIndex)
        {
            switch (type)
            {
                case RootType.BusinessPartner:
                    return DynamicItems.BusinessPartnerDynamicPrefix + uidIndex;
                case RootType.Items:
                    return DynamicItems.ItemDynamicPrefix + uidIndex;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
