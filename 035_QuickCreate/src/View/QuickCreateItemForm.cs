using System;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbobsCOM;
using SAPbouiCOM;

namespace QuickCreate.View
{
    /// <summary>
    /// SAP business one form, which allows to add items using quick create functionality.
    /// </summary>
    public class QuickCreateItemForm : ModuleFormAdapter
    {
        /// <summary>
        /// The unique identifier for quick create item form.
        /// </summary>
        public const string FormType = "BOY_23_02";

        /// <summary>
        /// SAP business one form which will cotain quick create functionality.
        /// </summary>
        /// <param name="addonData">Data of add on, eg, database settings, language settings, company info etc.</param>
        public QuickCreateItemForm(AddonData addonData)
            : base(addonData)
        { }
        
        #region Events
        /// <summary>
        /// The event which is executed when quick create item form is loaded.
        /// </summary>
        public static event FormQuickCreateItemLoadedHandler FormItemLoadedEvent;
        
        /// <summary>
        /// Event handler for quick create form loaded event.
        /// </summary>
        /// <param name="loadedForm">The quick create item form which has been loaded.</param>
        public delegate void FormQuickCreateItemLoadedHandler(B1Form loadedForm);
        #endregion
        
        #region Form Events
        /// <summary>
        /// The event which is executed when an item was added to quick create item form.
        /// </summary>
        /// <param name="pVal">Event Information.</param>
        /// <param name="eventForm">Form in which the item was operating on.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Add))
                {
                    // QuickAddItem returns the DI API result of Items.Add, where 0 means the item
                    // was created; any other value leaves the dialog open so the user can correct
                    // the input.
                    if (QuickAddItem(eventForm) == 0) // Add was success
                    {
                        Notification.StatusbarSuccess(LRF.Translation.OperationCompletedSuccessfully);
                        
                        // The parent form UID and the new item code are read before Close, because
                        // the user datasources go away once this form is closed.
                        var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
                        // The parent may have been closed while this dialog was open, so a null
                        // parent is passed on and the parent update is then skipped.
                        var parentForm = B1Form.IsFormOpen(parentFormUid) ? B1Form.GetForm(parentFormUid) : null;

                        var addedItemCode = eventForm.UserDatasources[Userdatasource.ItemCode].ValueAsString;
                        
                        // The dialog is closed before the parent is updated, so the parent can be
                        // selected and brought forward afterwards.
                        eventForm.Close();

                        UpdateParentFormAfterQuickCreateItemAdd(parentForm, addedItemCode);
                    }
                    else
                    {
                        // On failure the error text is taken from the company's last DI API error,
                        // which belongs to the Add call just made.
                        Notification.StatusbarError(GetLastError.ErrorDescription);
                    }
                }

                // Synchronize price in current row of pricelist/price datasource
                if (pVal.EventType == BoEventTypes.et_VALIDATE &&
                    pVal.ItemUID == EditText.Price)
                {
                    // The Price field shows only the price of the selected price list; every
                    // list's price is kept in the Prices data table, and that table is what is
                    // written to the item on Add.
                    var dataTable = eventForm.DataTables[DataTable.Prices];
                    var currentPriceListIndex = eventForm.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    // Throws if the selected price list has no row in the Prices table. This
                    // cannot happen while the combo box values and the table rows both come from
                    // the same set of price lists.
                    var indexInDataTable = GetDataTableRow(eventForm, currentPriceListIndex);
                    dataTable.SetValue(DataTable.Column.Price, indexInDataTable, eventForm.UserDatasources[Userdatasource.Price].ValueAsDouble);
                }

                // Synchronize displayed price with price in current row of pricelist/price datasource
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == ComboBox.PriceList)
                {
                    var dataTable = eventForm.DataTables[DataTable.Prices];
                    var currentPriceListIndex = eventForm.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    var indexInDataTable = GetDataTableRow(eventForm, currentPriceListIndex);
                    // When the price list changes, the edit field and currency combo box are
                    // refilled from that list's row, so they never show values from the previously
                    // selected list.
                    eventForm.UserDatasources[Userdatasource.Price].ValueAsDouble = dataTable.GetValueAsDouble(DataTable.Column.Price, indexInDataTable);
                    eventForm.UserDatasources[Userdatasource.Currency].ValueAsString = dataTable.GetValueAsString(DataTable.Column.Currency, indexInDataTable);
                }
                
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == ComboBox.Currency)
                {
                    var dataTable = eventForm.DataTables[DataTable.Prices];
                    var currentPriceListIndex = eventForm.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    var indexInDataTable = GetDataTableRow(eventForm, currentPriceListIndex);
                    // The currency chosen is stored per price list, just like the price, so each
                    // list can have its own currency.
                    dataTable.SetValue(DataTable.Column.Currency, indexInDataTable, eventForm.UserDatasources[Userdatasource.Currency].ValueAsString);
                }
            }
        }
        
        /// <summary>
        /// The event which is executed when an item was selected as right click menu item in quick create item form.
        /// </summary>
        /// <param name="pVal">Event Information.</param>
        /// <param name="eventForm">Form in which the item was operating on.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_23_QUIC_QCCONFI":
                    // The configuration form is opened only in the after-action phase, so it is
                    // not opened twice when the menu fires before and after.
                    if (!pVal.BeforeAction)
                    {
                        ConfigurationForm.OpenForm();
                    }
                    break;
            }
        }
        
        /// <summary>
        /// The event which is executed when right click was clicked in quick create item form.
        /// </summary>
        /// <param name="pVal">Event Information.</param>
        /// <param name="eventForm">Form in which the item was operating on.</param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            // The configuration menu entry is offered only to super users, and only on this form
            // type.
            if (UserInformation.CurrentUser.IsSuperUser && eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction)
                {
                    Shared.Control.RightClickController.GetRightClickMenuItemParent().AddMenuItem(
                        "BOY_23_QUIC_QCCONFI",
                        LRF.Translation.QuickCreateConfiguration,
                        AddonData.GetAddonResourceFolder() + "\\" + "quick_create.bmp");
                }
                else
                {
                    // The entry added in the before-action phase is removed again after the click,
                    // so it does not stay on context menus of other forms.
                    B1MenuItem.RemoveMenuItem("BOY_23_QUIC_QCCONFI");
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Opens new form for quick creating an item. <br/>
        /// Needs to be called to show quick create functionality.
        /// </summary>
        /// <param name="parentUid">The unique identifier of the parent form from which the quick create item form will be opened.</param>
        public static void OpenForm(string parentUid)
        {
            // Usage counter for this feature; it is incremented on every open, even if the form
            // later fails to build.
            Module.FeedbackUseOfItem++;

            // This returns either a new instance built from the cached XML or the form built by
            // DesignForm. In both cases the values below are set again on every open.
            var addItemForm = DesignForm();
            try
            {
                // The form is frozen while many values are set, which avoids repeated redraws. The
                // finally block always unfreezes it, so a failed setup cannot leave the form
                // frozen.
                addItemForm.Freeze();
                
                addItemForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentUid;

                var pricesDataTable = addItemForm.DataTables[DataTable.Prices];
                // This is a cross join with OADM, the single-row company table. It gives one row
                // per price list with price 0.0 and the main currency, e.g. three price lists
                // produce three rows.
                pricesDataTable.ExecuteQuery(
                    "SELECT OPLN.ListNum AS " + DataTable.Column.PriceList +
                         ", 0.0 AS " + DataTable.Column.Price +
                         ", OADM.MainCurncy AS " + DataTable.Column.Currency +
                    " FROM OPLN, OADM");

                var checkBoxInventoryItem = addItemForm.CheckBoxes[CheckBox.InventoryItem];
                var checkBoxSalesItem = addItemForm.CheckBoxes[CheckBox.SalesItem];
                var checkBoxPurchaseItem = addItemForm.CheckBoxes[CheckBox.PurchaseItem];
                
                var comboBoxItemGroup = addItemForm.ComboBoxes[ComboBox.ItemGroup];
                // A form loaded from cached XML may already hold valid values, so they are cleared
                // before refilling.
                comboBoxItemGroup.Clear(); // Avoids duplicate valid values
                comboBoxItemGroup.SetValidValues(Common.ItemGroups);
                // The first item group is preselected. This requires at least one item group; if
                // there are none, ValidValues[0] fails.
                addItemForm.UserDatasources[Userdatasource.ItemGroup].ValueAsInteger = Convert.ToInt32(comboBoxItemGroup.ValidValues[0].Value);
                
                var comboboxPriceList = addItemForm.ComboBoxes[ComboBox.PriceList];
                comboboxPriceList.Clear(); // Avoids duplicate valid values
                comboboxPriceList.SetValidValues(Common.Pricelists);
                // The first price list is preselected, so the Price field always maps to an
                // existing row of the Prices table.
                addItemForm.UserDatasources[Userdatasource.PriceList].ValueAsInteger = Convert.ToInt32(comboboxPriceList.ValidValues[0].Value);

                var comboBoxCurrency = addItemForm.ComboBoxes[ComboBox.Currency];
                comboBoxCurrency.Clear(); // Avoids duplicate valid values
                comboBoxCurrency.SetValidValues(Common.Currencies);
                // The displayed currency defaults to the local currency, while the data table rows
                // default to the main currency from OADM. These two can differ.
                addItemForm.UserDatasources[Userdatasource.Currency].ValueAsString = B1CompanyInfo.GetCompanyInfo().LocalCurrency;

                // All three item flags start checked, because the user datasources take the
                // checkbox ValOn value.
                addItemForm.UserDatasources[Userdatasource.InventoryItem].ValueAsString = checkBoxInventoryItem.ValOn;
                addItemForm.UserDatasources[Userdatasource.SalesItem].ValueAsString = checkBoxSalesItem.ValOn;
                addItemForm.UserDatasources[Userdatasource.PurchaseItem].ValueAsString = checkBoxPurchaseItem.ValOn;
            }
            finally
            {
                // Listeners get the form even when setup threw, because the notification is raised
                // in the finally block.
                addItemForm.UnFreeze();
                NotifyItemFormLoaded(addItemForm);
            }
        }
        
        /// <summary>
        /// Initializes and sets up a SAP business one form with all necessary properties (eg, name, UID, border style, width, height etc.) and adds necessary form items (buttons, check boxes, text boxes, labels, data tables etc).
        /// </summary>
        /// <returns>A diplayable form which allows quickly adding of an item.</returns>
        private static B1Form DesignForm()
        {
            // The form layout is built only once; later opens load the XML saved at the end of
            // this method.
            var quickCreateForm = B1Form.GetFromXml(FormType);
            if (quickCreateForm == null)
            {
#region Userdatasources
                // Fixed border with a starting size of 550 by 150; the items below are placed
                // relative to each other, not to this size.
                quickCreateForm = new B1Form(LRF.Translation.QuickCreateItemMasterData, FormType, BoFormBorderStyle.fbs_Fixed, 550, 150);

                // The lengths below limit what the user can type, e.g. a 20-character item code
                // and a 3-character currency.
                quickCreateForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 20);
                var userdatasourceItemCode = quickCreateForm.UserDatasources.Add(
                    Userdatasource.ItemCode, BoDataType.dt_SHORT_TEXT, 20);
                var userdatasourceBarCode = quickCreateForm.UserDatasources.Add(
                    Userdatasource.BarCode, BoDataType.dt_SHORT_TEXT, 16);
                var userdatasourceItemDescription = quickCreateForm.UserDatasources.Add(
                    Userdatasource.ItemDescription, BoDataType.dt_SHORT_TEXT, 100);
                var userdatasourceItemGroup = quickCreateForm.UserDatasources.Add(
                    Userdatasource.ItemGroup, BoDataType.dt_LONG_NUMBER);
                var userdatasourceInventoryItem = quickCreateForm.UserDatasources.Add(
                    Userdatasource.InventoryItem, BoDataType.dt_SHORT_TEXT, 1);
                var userdatasourceSalesItem = quickCreateForm.UserDatasources.Add(
                    Userdatasource.SalesItem, BoDataType.dt_SHORT_TEXT, 1);
                var userdatasourcePurchaseItem = quickCreateForm.UserDatasources.Add(
                    Userdatasource.PurchaseItem, BoDataType.dt_SHORT_TEXT, 1);
                var userdatasourcePriceList = quickCreateForm.UserDatasources.Add(
                    Userdatasource.PriceList, BoDataType.dt_LONG_NUMBER);
                var userdatasourcePrice = quickCreateForm.UserDatasources.Add(
                    Userdatasource.Price, BoDataType.dt_PRICE);
                var userdatasourceCurrency = quickCreateForm.UserDatasources.Add(
                    Userdatasource.Currency, BoDataType.dt_SHORT_TEXT, 3);

                // The additional-data datasources have no controls on this form. They are filled
                // from outside, for example by a FormItemLoadedEvent handler, and are read only
                // when UseAdditionalData is "Y".
                quickCreateForm.UserDatasources.Add(Userdatasource.UseAdditionalData, BoDataType.dt_SHORT_TEXT, 1);
                
                quickCreateForm.UserDatasources.Add(Userdatasource.ItemType, BoDataType.dt_SHORT_TEXT, 1);
                quickCreateForm.UserDatasources.Add(Userdatasource.ShippingType, BoDataType.dt_SHORT_NUMBER);
                quickCreateForm.UserDatasources.Add(Userdatasource.Manufacturer, BoDataType.dt_SHORT_NUMBER);
                quickCreateForm.UserDatasources.Add(Userdatasource.DefaultVendor, BoDataType.dt_SHORT_TEXT, 15);
                quickCreateForm.UserDatasources.Add(Userdatasource.IssueMethod, BoDataType.dt_SHORT_TEXT, 1);
                quickCreateForm.UserDatasources.Add(Userdatasource.PurchaseUoM, BoDataType.dt_SHORT_TEXT, 20);
                quickCreateForm.UserDatasources.Add(Userdatasource.PurchasePackingUoM, BoDataType.dt_SHORT_TEXT, 20);
                quickCreateForm.UserDatasources.Add(Userdatasource.PurchaseQuantityPerPackingUom, BoDataType.dt_QUANTITY);
                quickCreateForm.UserDatasources.Add(Userdatasource.SalesUoM, BoDataType.dt_SHORT_TEXT, 20);
                quickCreateForm.UserDatasources.Add(Userdatasource.SalesPackingUoM, BoDataType.dt_SHORT_TEXT, 20);
                quickCreateForm.UserDatasources.Add(Userdatasource.SalesQuantityPerPackingUom, BoDataType.dt_QUANTITY);
                quickCreateForm.UserDatasources.Add(Userdatasource.InventoryUoM, BoDataType.dt_SHORT_TEXT, 20);
                quickCreateForm.UserDatasources.Add(Userdatasource.Required, BoDataType.dt_QUANTITY);
                quickCreateForm.UserDatasources.Add(Userdatasource.Minimum, BoDataType.dt_QUANTITY);
                quickCreateForm.UserDatasources.Add(Userdatasource.Maximum, BoDataType.dt_QUANTITY);
                quickCreateForm.UserDatasources.Add(Userdatasource.TaxGroupPurchasing, BoDataType.dt_SHORT_TEXT, 8);
                quickCreateForm.UserDatasources.Add(Userdatasource.TaxGroupSales, BoDataType.dt_SHORT_TEXT, 8);
                quickCreateForm.UserDatasources.Add(Userdatasource.CustomsGroup, BoDataType.dt_SHORT_NUMBER);
                quickCreateForm.UserDatasources.Add(Userdatasource.FixedAsset, BoDataType.dt_SHORT_TEXT, 1);
                quickCreateForm.UserDatasources.Add(Userdatasource.PhantomItem, BoDataType.dt_SHORT_TEXT, 1);
                quickCreateForm.UserDatasources.Add(Userdatasource.ManageInventoryByWh, BoDataType.dt_SHORT_TEXT, 1);
#endregion
#region DataTables
                // One row per price list holds the per-list price and currency; the row is found
                // by the PriceList column, not by its position.
                var dataTablePrices = quickCreateForm.DataTables.Add(DataTable.Prices);
                dataTablePrices.Columns.Add(DataTable.Column.PriceList, BoFieldsType.ft_Integer);
                dataTablePrices.Columns.Add(DataTable.Column.Price, BoFieldsType.ft_Float);
                dataTablePrices.Columns.Add(DataTable.Column.Currency, BoFieldsType.ft_AlphaNumeric, 3);
#endregion
#region Items
                // Labels
                var labelItemCode = quickCreateForm.StaticTexts.Add(StaticText.ItemCode, SboTranslation.ItemCode);
                var labelBarCode = quickCreateForm.StaticTexts.Add(StaticText.BarCode, SboTranslation.BarCode, 70);
                var labelItemDescription = quickCreateForm.StaticTexts.Add(StaticText.ItemDescription, SboTranslation.Description);
                var labelItemGroup = quickCreateForm.StaticTexts.Add(StaticText.ItemGroup, SboTranslation.ItemGroup);
                var labelPriceList = quickCreateForm.StaticTexts.Add(StaticText.PriceList, SboTranslation.PriceList);
                var labelPrice = quickCreateForm.StaticTexts.Add(StaticText.Price, SboTranslation.UnitPrice, 52);
                
                // Edit Text
                var editTextItemCode = quickCreateForm.EditTexts.Add(EditText.ItemCode, SboTranslation.ItemCode, userdatasourceItemCode.Uid);
                // Width 82 lines the barcode field up with the layout of the fields below.
                var editTextBarCode = quickCreateForm.EditTexts.Add(EditText.BarCode, SboTranslation.BarCode, userdatasourceBarCode.Uid, 82); // 82 == Inherited Width what it should be
                // 333 - 55 = 278, so the description field ends where the currency combo box ends
                // on the price row.
                var editTextItemDescription = quickCreateForm.EditTexts.Add(EditText.ItemDescription, SboTranslation.Description, userdatasourceItemDescription.Uid, 333 - 55); // 333 == default width, 55 == Width of currency combo box
                var editTextPrice = quickCreateForm.EditTexts.Add(EditText.Price, SboTranslation.UnitPrice, userdatasourcePrice.Uid, 62);
                
                // Combo Box
                var comboBoxItemGroup = quickCreateForm.ComboBoxes.Add(ComboBox.ItemGroup, true, userdatasourceItemGroup.Uid);
                var comboBoxpriceList = quickCreateForm.ComboBoxes.Add(ComboBox.PriceList, true, userdatasourcePriceList.Uid);
                // 109 - 18 - 55 = 36.
                var comboBoxCurrency = quickCreateForm.ComboBoxes.Add(ComboBox.Currency, false, userdatasourceCurrency.Uid, 109 - 18 - 55); // 109 == Inherited width of combo box, 18 == Label info text width, 55 == Width of currency combo box
                
                // Check Boxes
                var checkBoxInventoryItem = quickCreateForm.CheckBoxes.Add(CheckBox.InventoryItem, LRF.Translation.InventoryItemWithShortcut, userdatasourceInventoryItem.Uid);
                var checkBoxSalesItem = quickCreateForm.CheckBoxes.Add(CheckBox.SalesItem, LRF.Translation.SalesItemwithShortcut, userdatasourceSalesItem.Uid);
                var checkBoxPurchaseItem = quickCreateForm.CheckBoxes.Add(CheckBox.PurchaseItem, LRF.Translation.PurchaseItemWithShortcut, userdatasourcePurchaseItem.Uid);
                
                // Buttons
                quickCreateForm.Buttons.AddOk(Button.Add, SboTranslation.Add);
                quickCreateForm.Buttons.AddCancel();
#endregion
#region Placing of Items
                // Only the first label gets absolute coordinates; every other item is placed
                // relative to it, so moving this one label moves the whole layout.
                labelItemCode.Move(10, 10);
                labelItemDescription.PlaceBelow(labelItemCode);
                labelItemGroup.PlaceBelow(labelItemDescription);
                labelPriceList.PlaceBelow(labelItemGroup);
                
                editTextItemCode.PlaceRightTo(labelItemCode);
                editTextItemDescription.PlaceRightTo(labelItemDescription);
                comboBoxItemGroup.PlaceRightTo(labelItemGroup);
                comboBoxpriceList.PlaceRightTo(labelPriceList);

                // The price label, price field and currency share the price list row, to the right
                // of the price list combo box.
                labelPrice.PlaceRightTo(comboBoxpriceList, 2);
                editTextPrice.PlaceRightTo(labelPrice);
                comboBoxCurrency.PlaceRightTo(editTextPrice, 2);
                
                labelBarCode.PlaceRightTo(editTextItemCode, 2);
                editTextBarCode.PlaceRightTo(labelBarCode);
                // The three checkboxes form a column to the right of the barcode field.
                checkBoxInventoryItem.PlaceRightTo(editTextBarCode, 2);
                
                checkBoxSalesItem.PlaceBelow(checkBoxInventoryItem);
                checkBoxPurchaseItem.PlaceBelow(checkBoxSalesItem);
#endregion
#region Link items
                // Linking each label to its field ties the label to that field.
                labelItemCode.LinkTo(editTextItemCode);
                labelItemDescription.LinkTo(editTextItemDescription);
                labelItemGroup.LinkTo(comboBoxItemGroup);
                labelBarCode.LinkTo(editTextBarCode);
                labelPriceList.LinkTo(comboBoxpriceList);
                labelPrice.LinkTo(editTextPrice);
#endregion
#region Define tab order
                quickCreateForm.SetTabOrder(editTextItemCode, editTextBarCode, editTextBarCode, editTextItemDescription, comboBoxItemGroup, comboBoxpriceList, editTextPrice, comboBoxCurrency);
#endregion

                // The cursor starts in the item code field.
                quickCreateForm.ActiveItem = EditText.ItemCode;
                quickCreateForm.AddSupportForHebrewLanguage();
                // The layout is saved as XML, so later calls to GetFromXml skip building it again.
                quickCreateForm.SaveToXML();
            }
            return quickCreateForm;
        }
        
        /// <summary>
        /// Adds an item with the help of quick create functionality. 
        /// </summary>
        /// <param name="eventForm">The quick create item form, which has the item informations in the user datasources.</param>
        /// <returns>0 on success; otherwise the error code.</returns>
        private static int QuickAddItem(B1Form eventForm)
        {
            // A fresh Items template object is used, so no values are left over from earlier adds.
            var items = B1BusinessObjects.Items.TemplateObject;
            items.ItemCode = eventForm.UserDatasources[Userdatasource.ItemCode].ValueAsString;
            items.BarCode = eventForm.UserDatasources[Userdatasource.BarCode].ValueAsString;
            items.ItemName = eventForm.UserDatasources[Userdatasource.ItemDescription].ValueAsString;
            items.ItemsGroupCode = eventForm.UserDatasources[Userdatasource.ItemGroup].ValueAsInteger;
            // A flag is set to yes only when the datasource holds the checkbox's ValOn value;
            // anything else, including an empty value, means no.
            items.InventoryItem = eventForm.UserDatasources[Userdatasource.InventoryItem].ValueAsString == eventForm.CheckBoxes[CheckBox.InventoryItem].ValOn
                                      ? BoYesNoEnum.tYES
                                      : BoYesNoEnum.tNO;
            items.SalesItem = eventForm.UserDatasources[Userdatasource.SalesItem].ValueAsString == eventForm.CheckBoxes[CheckBox.SalesItem].ValOn
                                  ? BoYesNoEnum.tYES
                                  : BoYesNoEnum.tNO;
            items.PurchaseItem = eventForm.UserDatasources[Userdatasource.PurchaseItem].ValueAsString == eventForm.CheckBoxes[CheckBox.PurchaseItem].ValOn
                                     ? BoYesNoEnum.tYES
                                     : BoYesNoEnum.tNO;

            var dataTable = eventForm.DataTables[DataTable.Prices];
            // Set prices and currencys from existing DataTable
            for (int i = 0; i < items.PriceList.Count; i++)
            {
                items.PriceList.SetCurrentLine(i);
                var priceListFoundedInDataTable = false;
                var row = 0;
                while (priceListFoundedInDataTable == false && row < dataTable.Rows.Count)
                {
                    // The match is made by price list number, because the order of the object's
                    // price lines and the order of the table rows are not guaranteed to match.
                    if (dataTable.GetValueAsInteger(DataTable.Column.PriceList, row) == items.PriceList.PriceList)
                    {
                        priceListFoundedInDataTable = true;
                    }
                    else
                    {
                        row++;
                    }
                }
                if (!priceListFoundedInDataTable)
                {
                    throw new ApplicationException("Price list with index '" + items.PriceList.PriceList + "' not found in data source.");
                }
                items.PriceList.Price = dataTable.GetValueAsDouble(DataTable.Column.Price, row);
                items.PriceList.Currency = dataTable.GetValueAsString(DataTable.Column.Currency, row);
            }
            
            // Additional defaults are applied only when UseAdditionalData is exactly "Y".
            if (eventForm.UserDatasources[Userdatasource.UseAdditionalData].ValueAsString == "Y")
            {
                AddAdditionalData(items, eventForm);
            }
            
            // Add is called only after all prices and optional fields are set; nothing is written
            // to the database before this call.
            return items.Add();
        }
        
        /// <summary>
        /// Adds additional data of the item with the help of quick create functionality. 
        /// </summary>
        /// <param name="item">Object of the item in which we want add additional data.</param>
        /// <param name="eventForm">The quick create item form, which has the item additional information in the user datasources.</param>
        private static void AddAdditionalData(SAPbobsCOM.Items item, B1Form eventForm)
        {
            var itemType = eventForm.UserDatasources[Userdatasource.ItemType].ValueAsString;
            var shippingType = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;
            var manufacturer = eventForm.UserDatasources[Userdatasource.Manufacturer].ValueAsInteger;
            var defaultVendor = eventForm.UserDatasources[Userdatasource.DefaultVendor].ValueAsString;
            var issueMethod = eventForm.UserDatasources[Userdatasource.IssueMethod].ValueAsString;
            var purchaseUoM = eventForm.UserDatasources[Userdatasource.PurchaseUoM].ValueAsString;
            var purchasePackingUoM = eventForm.UserDatasources[Userdatasource.PurchasePackingUoM].ValueAsString;
            var purchaseQuantityPerPackingUom = eventForm.UserDatasources[Userdatasource.PurchaseQuantityPerPackingUom].ValueAsDouble;
            var salesUoM = eventForm.UserDatasources[Userdatasource.SalesUoM].ValueAsString;
            var salesPackingUoM = eventForm.UserDatasources[Userdatasource.SalesPackingUoM].ValueAsString;
            var salesQuantityPerPackingUom = eventForm.UserDatasources[Userdatasource.SalesQuantityPerPackingUom].ValueAsDouble;
            var inventoryUoM = eventForm.UserDatasources[Userdatasource.InventoryUoM].ValueAsString;
            var required = eventForm.UserDatasources[Userdatasource.Required].ValueAsDouble;
            var minimum = eventForm.UserDatasources[Userdatasource.Minimum].ValueAsDouble;
            var maximum = eventForm.UserDatasources[Userdatasource.Maximum].ValueAsDouble;
            var taxGroupPurchasing = eventForm.UserDatasources[Userdatasource.TaxGroupPurchasing].ValueAsString;
            var taxGroupSales = eventForm.UserDatasources[Userdatasource.TaxGroupSales].ValueAsString;
            var customsGroup = eventForm.UserDatasources[Userdatasource.CustomsGroup].ValueAsInteger;
            var fixedAsset = eventForm.UserDatasources[Userdatasource.FixedAsset].ValueAsString == "Y";
            var phantomItem = eventForm.UserDatasources[Userdatasource.PhantomItem].ValueAsString == "Y";
            var manageInventoryByWh = eventForm.UserDatasources[Userdatasource.ManageInventoryByWh].ValueAsString == "Y";
            
            // Item data
            if (!string.IsNullOrEmpty(itemType))
            {
                // Codes other than I, L or T are ignored, and the item type stays unchanged.
                switch (itemType)
                {
                    case "I":
                        item.ItemType = ItemTypeEnum.itItems;
                        break;
                    case "L":
                        item.ItemType = ItemTypeEnum.itLabor;
                        break;
                    case "T":
                        item.ItemType = ItemTypeEnum.itTravel;
                        break;
                }
            }
            
            // A shipping type of 0 counts as "not set".
            if (shippingType != 0)
            {
                item.ShipType = shippingType;
            }

            // -1 means "no manufacturer"; 0 is still passed on.
            if (manufacturer != -1)
            {
                item.Manufacturer = manufacturer;
            }
            
            if (!string.IsNullOrEmpty(defaultVendor))
            {
                item.Mainsupplier = defaultVendor;
            }
            
            if (!string.IsNullOrEmpty(issueMethod))
            {
                // Only "B" and "M" map to an issue method; any other value leaves it unchanged.
                switch (issueMethod)
                {
                    case "B":
                        item.IssueMethod = BoIssueMethod.im_Backflush;
                        break;
                    case "M":
                        item.IssueMethod = BoIssueMethod.im_Manual;
                        break;
                }
            }
            
            // Purchase data
            if (!string.IsNullOrEmpty(purchaseUoM))
            {
                item.PurchaseUnit = purchaseUoM;
            }
            
            if (!string.IsNullOrEmpty(purchasePackingUoM))
            {
                item.PurchasePackagingUnit = purchasePackingUoM;
            }
            
            // A quantity of 0 means "not set", so the system default quantity per package stays in
            // place.
            if (purchaseQuantityPerPackingUom != 0)
            {
                item.PurchaseQtyPerPackUnit = purchaseQuantityPerPackingUom;
            }
            
            // Sales data
            if (!string.IsNullOrEmpty(salesUoM))
            {
                item.SalesUnit = salesUoM;
            }
            
            if (!string.IsNullOrEmpty(salesPackingUoM))
            {
                item.SalesPackagingUnit = salesPackingUoM;
            }
            
            if (salesQuantityPerPackingUom != 0)
            {
                item.SalesQtyPerPackUnit = salesQuantityPerPackingUom;
            }

            // Inventory data
            if (!string.IsNullOrEmpty(inventoryUoM))
            {
                item.InventoryUOM = inventoryUoM;
            }
            
            // Zero stock levels are skipped, so there is no way to set a level of exactly 0 here.
            if (required != 0)
            {
                item.DesiredInventory = required;
            }

            if (minimum != 0)
            {
                item.MinInventory = minimum;
            }
            
            if (maximum != 0)
            {
                item.MaxInventory = maximum;
            }
            
            // Accounting data
            if (!string.IsNullOrEmpty(taxGroupPurchasing))
            {
                item.PurchaseVATGroup = taxGroupPurchasing;
            }
            
            if (!string.IsNullOrEmpty(taxGroupSales))
            {
                item.SalesVATGroup = taxGroupSales;
            }

            // -1 means "no customs group"; 0 is still passed on.
            if (customsGroup != -1)
            {
                item.CustomsGroupCode = customsGroup;
            }
            
            // Unlike the other fields, these three flags are always written, with anything but "Y"
            // meaning no.
            item.AssetItem = fixedAsset ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            item.IsPhantom = phantomItem ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            item.ManageStockByWarehouse = manageInventoryByWh ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
        }

        /// <summary>
        /// Updates the parent form of the quick create item form after item was added.
        /// </summary>
        /// <param name="parentForm">The form from which the quick create item form was opened from.</param>
        /// <param name="addedItemCode">The item code of the item which was added using quick create item form.</param>
        private static void UpdateParentFormAfterQuickCreateItemAdd(B1Form parentForm, string addedItemCode)
        {
            if (parentForm != null)
            {
                // For the parent form type "150" the form switches to find mode, enters the new
                // code in item "5" and presses button "1", so the new record is loaded there.
                if (parentForm.TypeEx.Equals("150"))
                {
                    parentForm.SwitchToFind();
                    parentForm.EditTexts["5"].ValueAsString = addedItemCode;
                    parentForm.Buttons["1"].Click();
                    parentForm.Select();
                }
                else if (SBO.ID.FormType.IsSalesOrPurchaseDocument(parentForm.TypeEx))
                {
                    // The line is added only in add, OK or update mode; in find mode or other
                    // modes the parent is left unchanged.
                    if (parentForm.Mode == BoFormMode.fm_ADD_MODE ||
                        parentForm.Mode == BoFormMode.fm_OK_MODE ||
                        parentForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        var matrix = parentForm.Matrixes["38"];
                        try
                        {
                            // The code is written into the last row of matrix "38", column "1",
                            // then menu "5902" is activated on the selected parent.
                            matrix.Columns["1"].SetValue(matrix.RowCount, addedItemCode);
                            parentForm.Select();
                            B1MenuItem.ActivateMenuItem("5902");
                        }
                        catch (System.Runtime.InteropServices.COMException) // Item interface is ignored for sales or purchase document
                        { }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the data table row from a specific price.
        /// </summary>
        /// <param name="quickCreateItemForm">The quick create item form where the price list was selected.</param>
        /// <param name="priceList">The current selected price list from which the row should be determined.</param>
        /// <returns>The row index, where the passed price is contained.</returns>
        /// <exception cref="ArgumentException">Is thrown when function is called in not supported form.</exception>
        private static int GetDataTableRow(B1Form quickCreateItemForm, int priceList)
        {
            var formType = quickCreateItemForm.TypeEx;
            // This only works on this form, because only this form has the Prices data table.
            if (formType != FormType)
            {
                throw new ArgumentException("Not supported for form type '" + formType + "'.");
            }

            var found = false;
            var dataTable = quickCreateItemForm.DataTables[DataTable.Prices];
            var row = 0;
            // Linear search by price list number; it returns the first matching row.
            while (!found && row < dataTable.Rows.Count)
            {
                if (dataTable.GetValueAsInteger(DataTable.Column.PriceList, row) == priceList)
                {
                    found = true;
                }
                else
                {
                    row++;
                }
            }

            if (!found)
            {
                throw new ApplicationException("Price list with index '" + priceList + "' not found in data source.");
            }
            return row;
        }

        #region Notify
        /// <summary>
        /// The event is static, so handlers see every quick create form that gets opened; with no
        /// subscribers nothing happens.
        /// </summary>
        private static void NotifyItemFormLoaded(B1Form loadedForm)
        {
            if (FormItemLoadedEvent != null)
            {
                FormItemLoadedEvent(loadedForm);
            }
        }
        #endregion

        /// <summary>
        /// Contains form item unique identifiers of quick create item form.
        /// </summary>
        public struct EditText
        {
            /// <summary>
            /// The unique identifier for the item code text.
            /// </summary>
            public const string ItemCode = "BOY_23_13";
            /// <summary>
            /// The unique identifier for the bar code text.
            /// </summary>
            public const string BarCode = "BOY_23_14";
            /// <summary>
            /// The unique identifier for the item description text.
            /// </summary>
            public const string ItemDescription = "BOY_23_15";
            /// <summary>
            /// The unique identifier for the price text.
            /// </summary>
            public const string Price = "BOY_23_24";
        }

        /// <summary>
        /// Contains form item unique identifiers of quick create item form.
        /// </summary>
        private struct ComboBox
        {
            /// <summary>
            /// The unique identifier for the item group combo box.
            /// </summary>
            public const string ItemGroup = "BOY_23_16";
            /// <summary>
            /// The unique identifier for the currency combo box.
            /// </summary>
            public const string Currency = "BOY_23_27";
            /// <summary>
            /// The unique identifier for the price list combo box.
            /// </summary>
            public const string PriceList = "BOY_23_28";
        }

        /// <summary>
        /// Contains form item unique identifiers of quick create item form.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// The unique identifier for the add button.
            /// </summary>
            public const string Add = "BOY_23_17";
        }

        /// <summary>
        /// Contains form item unique identifiers of quick create item form.
        /// </summary>
        private struct CheckBox
        {
            /// <summary>
            /// The unique identifier for the inventory item check box.
            /// </summary>
            public const string InventoryItem = "BOY_23_18";
            /// <summary>
            /// The unique identifier for the sales item check box.
            /// </summary>
            public const string SalesItem = "BOY_23_19";
            /// <summary>
            /// The unique identifier for the purchase item check box.
            /// </summary>
            public const string PurchaseItem = "BOY_23_20";
        }

        /// <summary>
        /// Contains form item unique identifiers of quick create item form.
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// The unique identifier for the item code static text.
            /// </summary>
            public const string ItemCode = "BOY_23_10";
            /// <summary>
            /// The unique identifier for the bar code static text.
            /// </summary>
            public const string BarCode = "BOY_23_11";
            /// <summary>
            /// The unique identifier for the item description static text.
            /// </summary>
            public const string ItemDescription = "BOY_23_12";
            /// <summary>
            /// The unique identifier for the item group static text.
            /// </summary>
            public const string ItemGroup = "BOY_23_09";
            /// <summary>
            /// The unique identifier for the price list static text.
            /// </summary>
            public const string PriceList = "BOY_23_22";
            /// <summary>
            /// The unique identifier for the price static text.
            /// </summary>
            public const string Price = "BOY_23_23";
        }

        /// <summary>
        /// Contains data table unique identifiers of quick create item form.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// The unique identifier for the prices data table.
            /// </summary>
            public const string Prices = "BOY_23_21";

            /// <summary>
            /// Constains column unique identifiers of the Prices datatable.
            /// </summary>
            public struct Column
            {
                /// <summary>
                /// The unique identifier for the price list data table.
                /// </summary>
                public const string PriceList = "BOY_23_01";
                /// <summary>
                /// The unique identifier for the price data table.
                /// </summary>
                public const string Price = "BOY_23_02";
                /// <summary>
                /// The unique identifier for the currency data table.
                /// </summary>
                public const string Currency = "BOY_23_03";
            }
        }

        /// <summary>
        /// Contains user datasource unique identifiers of quick create item form.
        /// </summary>
        public struct Userdatasource
        {
            /// <summary>
            /// The unique identifier for the parent form uid user datasource.
            /// </summary>
            public const string ParentFormUid = "BOY_23_01";
            /// <summary>
            /// The unique identifier for the item code user datasource.
            /// </summary>
            public const string ItemCode = "BOY_23_02";
            /// <summary>
            /// The unique identifier for the bar code user datasource.
            /// </summary>
            public const string BarCode = "BOY_23_03";
            /// <summary>
            /// The unique identifier for the item description user datasource.
            /// </summary>
            public const string ItemDescription = "BOY_23_04";
            /// <summary>
            /// The unique identifier for the item group user datasource.
            /// </summary>
            public const string ItemGroup = "BOY_23_05";
            /// <summary>
            /// The unique identifier for the inventory item user datasource.
            /// </summary>
            public const string InventoryItem = "BOY_23_06";
            /// <summary>
            /// The unique identifier for the sales item user datasource.
            /// </summary>
            public const string SalesItem = "BOY_23_07";
            /// <summary>
            /// The unique identifier for the purchase item user datasource.
            /// </summary>
            public const string PurchaseItem = "BOY_23_08";
            /// <summary>
            /// The unique identifier for the price list user datasource.
            /// </summary>
            public const string PriceList = "BOY_23_29";
            /// <summary>
            /// The unique identifier for the price user datasource.
            /// </summary>
            public const string Price = "BOY_23_25";
            /// <summary>
            /// The unique identifier for the currency user datasource.
            /// </summary>
            public const string Currency = "BOY_23_26";

            /// <summary>
            /// The unique identifier for the item type user datasource.
            /// </summary>
            public const string ItemType = "BOY_23_30";
            /// <summary>
            /// The unique identifier for the shipping type user datasource.
            /// </summary>
            public const string ShippingType = "BOY_23_31";
            /// <summary>
            /// The unique identifier for the manufacturer user datasource.
            /// </summary>
            public const string Manufacturer = "BOY_23_32";
            /// <summary>
            /// The unique identifier for the default vendor user datasource.
            /// </summary>
            public const string DefaultVendor = "BOY_23_33";
            /// <summary>
            /// The unique identifier for the issue method user datasource.
            /// </summary>
            public const string IssueMethod = "BOY_23_34";
            /// <summary>
            /// The unique identifier for the purchase units of measure user datasource.
            /// </summary>
            public const string PurchaseUoM = "BOY_23_35";
            /// <summary>
            /// The unique identifier for the purchase packing units of measure user datasource.
            /// </summary>
            public const string PurchasePackingUoM = "BOY_23_36";
            /// <summary>
            /// The unique identifier for the purchase quantity per packing units of measure user datasource.
            /// </summary>
            public const string PurchaseQuantityPerPackingUom = "BOY_23_37";
            /// <summary>
            /// The unique identifier for the sales units of measure user datasource.
            /// </summary>
            public const string SalesUoM = "BOY_23_38";
            /// <summary>
            /// The unique identifier for the sales packing units of measure user datasource.
            /// </summary>
            public const string SalesPackingUoM = "BOY_23_39";
            /// <summary>
            /// The unique identifier for the sales quantity per packing units of measure user datasource.
            /// </summary>
            public const string SalesQuantityPerPackingUom = "BOY_23_40";
            /// <summary>
            /// The unique identifier for the inventory units of measure user datasource.
            /// </summary>
            public const string InventoryUoM = "BOY_23_41";
            /// <summary>
            /// The unique identifier for the required user datasource.
            /// </summary>
            public const string Required = "BOY_23_42";
            /// <summary>
            /// The unique identifier for the minimum user datasource.
            /// </summary>
            public const string Minimum = "BOY_23_43";
            /// <summary>
            /// The unique identifier for the maximum user datasource.
            /// </summary>
            public const string Maximum = "BOY_23_44";
            /// <summary>
            /// The unique identifier for the tax group purchasing user datasource.
            /// </summary>
            public const string TaxGroupPurchasing = "BOY_23_45";
            /// <summary>
            /// The unique identifier for the tax group sales user datasource.
            /// </summary>
            public const string TaxGroupSales = "BOY_23_46";
            /// <summary>
            /// The unique identifier for the customs group user datasource.
            /// </summary>
            public const string CustomsGroup = "BOY_23_47";
            /// <summary>
            /// The unique identifier for the fixed asset user datasource.
            /// </summary>
            public const string FixedAsset = "BOY_23_48";
            /// <summary>
            /// The unique identifier for the phantom item user datasource.
            /// </summary>
            public const string PhantomItem = "BOY_23_49";
            /// <summary>
            /// The unique identifier for the manage inventory by warehouse user datasource.
            /// </summary>
            public const string ManageInventoryByWh = "BOY_23_50";

            /// <summary>
            /// The unique identifier for the use additional data user datasource.
            /// </summary>
            public const string UseAdditionalData = "BOY_23_51";
        }
    }
}
