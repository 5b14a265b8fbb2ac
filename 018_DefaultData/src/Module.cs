/*
 * Plugs default-data behaviour into the add-on framework by overriding ModuleAdapter hooks. When a
 * business partner form (type 134, handled by BusinessPartnerController) or an item form (type
 * 150, handled by ItemController) is in add mode, defaults are applied on form load, after button
 * "1" is pressed, and after menu "1282". The defaults come from
 * ConfigController.GetConfiguration(), stored in the user table BOY_DEFAULT_CONFIG whose fields
 * SetupFields declares. Superusers get right-click entries that open ConfigurationForm, and the
 * quick-create forms get their user datasources prefilled through static events wired in
 * SetupData. ReportFeedback counts how many configured values differ from the field defaults.
 */
using System;
using DefaultData.Control;
using DefaultData.LRF;
using DefaultData.Model;
using DefaultData.View;
using QuickCreate.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using BoFormMode = SAPbouiCOM.BoFormMode;
using ConfigurationForm = DefaultData.View.ConfigurationForm;

namespace DefaultData
{
    /// <summary>
    /// Add-on module whose overrides are called by the framework. Only events passed by
    /// SetupEventFilter reach EventItem, EventMenu and EventRightClick.
    /// </summary>
    public class Module : ModuleAdapter
    {
        public Module(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Builds the feedback record for this module. The two counters are added only when
        /// ConfigController.IsCached is true; otherwise the module is returned with no entries.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            var module = new FeedbackModule("BOY_DEFAULT", "Default Data");

            if (ConfigController.IsCached)
            {
                module.AddEntry(new ModuleEntry("Business Partner Changes", GetBusinessPartnerChanges(), Operation.Sum));
                module.AddEntry(new ModuleEntry("Item Changes", GetItemChanges(), Operation.Sum));
            }

            return module;
        }

        /// <summary>
        /// Routes item events by form type. The base handler runs first, then the form-specific
        /// defaulting. Types 134 and 150 each react at two points: after form load in add mode, and
        /// after item "1" is pressed in add mode.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                // Business partner form: on load the controller gets false as its second argument,
                // and after pressing "1" it gets true. The same true value is used for menu "1282"
                // in EventMenu.
                case "134":
                    // Only the after phase (!BeforeAction) of a load is used, and only when the
                    // form opens in add mode, so existing records opened for viewing are not
                    // changed.
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction && pVal.IsFormModeAdd)
                    {
                        BusinessPartnerController.Apply(eventForm, false);
                    }

                    // IsItemPressed with EventState.After fires once the add has been processed,
                    // so the form is reset to the defaults for the next entry.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                    {
                        BusinessPartnerController.Apply(eventForm, true);
                    }

                    break;

                // Item form: the same two triggers as the business partner case, but
                // ItemController.Apply takes no flag.
                case "150":
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction && pVal.IsFormModeAdd)
                    {
                        ItemController.Apply(eventForm);
                    }

                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                    {
                        ItemController.Apply(eventForm);
                    }

                    break;

                // Form type "0" is passed to ItemController.HandlePopupEvent on loading. Any
                // exception is contained here so that a failure does not escape the event handler.
                case "0":
                    if (pVal.IsFormLoading())
                    {
                        try
                        {
                            ItemController.HandlePopupEvent(eventForm);
                        }
                        catch (Exception ex)
                        {
                            // The translated text is a format string with one placeholder. The log
                            // gets the whole exception (its ToString output), while the status bar
                            // shows only ex.Message.
                            var message = Translation.ErrorPressingPopup;
                            
                            Log.WriteDefaultLogEntry(string.Format(message, ex), LogEntryType.Error);
                            Notification.StatusbarError(string.Format(message, ex.Message));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles menu clicks, acting only in the after phase. Menu "1282" reapplies defaults to
        /// the active item or business partner form. The two custom UIDs open the configuration
        /// form on the matching panel.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "1282":
                    // The check is on eventForm.TypeEx, not on the menu, so "1282" affects only
                    // forms of type 150 or 134; other forms pass through untouched.
                    if (!pVal.BeforeAction && eventForm.TypeEx == "150")
                    {
                        ItemController.Apply(eventForm);
                        // Update is called after Apply so the form refreshes to show the values
                        // just written.
                        eventForm.Update();
                    }

                    if (!pVal.BeforeAction && eventForm.TypeEx == "134")
                    {
                        BusinessPartnerController.Apply(eventForm, true);
                        eventForm.Update();
                    }

                    break;

                // These UIDs are the ones EventRightClick adds to the context menu of the business
                // partner and item forms.
                case "BOY_DEFAULT_CONFIG_BP":
                    if (!pVal.BeforeAction)
                    {
                        ConfigurationForm.OpenForm(ConfigurationForm.Panelevel.BusinessPartner);
                    }

                    break;

                case "BOY_DEFAULT_CONFIG_ITM":
                    if (!pVal.BeforeAction)
                    {
                        ConfigurationForm.OpenForm(ConfigurationForm.Panelevel.Item);
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds a "configure defaults" entry to the context menu of forms 134 and 150, but only for
        /// superusers. Other users never see or trigger the entry.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (UserInformation.CurrentUser.IsSuperUser)
            {
                switch (eventForm.TypeEx)
                {
                    case "134":
                        // The entry is added in the before phase and removed again in the after
                        // phase, so each right click adds it afresh under the parent that
                        // RightClickController returns.
                        if (pVal.BeforeAction)
                        {
                            var parent = Shared.Control.RightClickController.GetRightClickMenuItemParent();
                            // The menu UID must match the case label in EventMenu; the icon is
                            // loaded from the add-on resource folder.
                            parent.AddMenuItem("BOY_DEFAULT_CONFIG_BP", Translation.DefaultDataConfiguration, AddonData.GetAddonResourceFolder() + @"\default_data.bmp");
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_DEFAULT_CONFIG_BP");
                        }
                        break;

                    case "150":
                        if (pVal.BeforeAction)
                        {
                            var parent = Shared.Control.RightClickController.GetRightClickMenuItemParent();
                            parent.AddMenuItem("BOY_DEFAULT_CONFIG_ITM", Translation.DefaultDataConfiguration, AddonData.GetAddonResourceFolder() + @"\default_data.bmp");
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_DEFAULT_CONFIG_ITM");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Registers the user table that holds the default configuration. metadataChanges is passed
        /// by ref through the base call and the Add call so the framework can tell whether metadata
        /// was altered.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // bott_NoObject makes this a plain table that is not bound to a UDO. Every field in
            // SetupFields is created on this table.
            UserDefinedTables.Add("BOY_DEFAULT_CONFIG", "Default Data Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Declares one column for each configurable default, items first, then business partners.
        /// The default values given here ("N", "Y", "I", "B", "-1", "C", "0") are the same
        /// baselines that GetItemChanges and GetBusinessPartnerChanges compare against, so changing
        /// one here without changing the other skews the feedback counts.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Item
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FIX", "Item Fixed Asset", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_INV", "Item Inventory Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_SAL", "Item Sales Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PUR", "Item Purchase Item", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_ART", "Item Type", 1, "I", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PHA", "Item Phantom Item", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_ISM", "Item Issue Method", 1, "B", true, ref metadataChanges);
            // Numeric code fields use "-1" or "0" as their default value. The counters treat that
            // value as "not configured".
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_MAN", "Item Manufacturer", 11, "-1", true, ref metadataChanges);
            // No default value is passed for shipping type; GetItemChanges treats 0 as the
            // baseline.
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_SHP", "Item Shipping Type", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_VEN", "Item Default Vendor", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PU", "Item Purchase Unit", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PPU", "Item Packing Purchase Unit", 8, ref metadataChanges);
            // Quantity fields take no length or default; the counters treat 0 as unchanged.
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_PPQ", "Item Packing Purchase Quantity", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_CUST", "Item Customs Group", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_GROUP", "Item Group", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_IGAP", "Item Group Auto", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PTAX", "Item Purchase Tax", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_SU", "Item Sales Unit", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_PSU", "Item Packing Sales Unit", 8, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_PSQ", "Item Packing Sales Quantity", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_STAX", "Item Sales Tax", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_WHU", "Item Inventory Unit", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_MBWH", "Item Manage by Warehouse", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_REQ", "Item Required Stock", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_MIN", "Item Minimum Stock", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_MAX", "Item Maximum Stock", ref metadataChanges);

            // Business Partner
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPT", "BP Type", 1, "C", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPGC", "BP Customer Group", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPSC", "BP Supplier Group", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPV", "BP Currency", 3, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPFA", "BP Shipment type", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPPR", "BP Project", 8, ref metadataChanges);
            // Territory is declared with length 201.
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPOM", "BP Territory", 201, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_FPRG", "BP Interes on Arraes", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPPL", "BP Customer Pricelist", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_FPPLS", "BP Supplier Pricelist", 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_FPSR", "BP Discount", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_FPKM", "BP Credit Limit", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_DEFAULT_CONFIG", "BOY_FPFM", "BP Commitment Level", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPHE", "BP Holiday", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBL", "BP Bank Country", 3, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBB", "BP Bank Name", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPBK", "BP Bank Account", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMT", "BP Tax Type Customer", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMG", "BP Tax Group Customer", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMTL", "BP Tax Type Supplier", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_DEFAULT_CONFIG", "BOY_FPMGL", "BP Tax Group Supplier", 8, ref metadataChanges);
            // The language field has length 10, default "-1", and false in the flag position where
            // the other fields with defaults pass true.
            UserDefinedFields.AddNumeric("BOY_DEFAULT_CONFIG", "BOY_BPLANG", "BP Language", 10, "-1", false, ref metadataChanges);
        }

        /// <summary>
        /// Hooks the quick-create business partner and item forms to this module's prefill handlers
        /// after the base data setup.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            // Removing a handler before adding it is a no-op when it is not yet attached. This
            // stops repeated SetupData calls from subscribing the same static handler twice, which
            // would make it run more than once per load.
            QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent -= ModuleFormBusinessPartnerLoadedEvent;
            QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent += ModuleFormBusinessPartnerLoadedEvent;

            QuickCreateItemForm.FormItemLoadedEvent -= ModuleFormItemLoadedEvent;
            QuickCreateItemForm.FormItemLoadedEvent += ModuleFormItemLoadedEvent;
        }

        /// <summary>
        /// Prefills a quick-create business partner form from the configuration. The group source
        /// depends on the card type: customers and leads (cLid) take GroupCustomer, suppliers take
        /// GroupSupplier. Any other value throws ArgumentOutOfRangeException before any datasource
        /// is written.
        /// </summary>
        private static void ModuleFormBusinessPartnerLoadedEvent(B1Form loadedForm, BoCardTypes defaultCardType)
        {
            var businessPartner = ConfigController.GetConfiguration().BusinessPartner;

            int groupSalesPurchase;

            switch (defaultCardType)
            {
                case BoCardTypes.cCustomer:
                case BoCardTypes.cLid:
                    groupSalesPurchase = businessPartner.GroupCustomer;
                    break;

                case BoCardTypes.cSupplier:
                    groupSalesPurchase = businessPartner.GroupSupplier;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("defaultCardType");
            }

            // A group of 0 means unset, so the form keeps whatever group it already had. For
            // example, GroupSupplier = 0 with cSupplier leaves BOY_23_11U unchanged, while
            // GroupSupplier = 104 writes 104.
            if (groupSalesPurchase != 0)
            {
                loadedForm.UserDatasources["BOY_23_11U"].ValueAsInteger = groupSalesPurchase;
            }
            // BOY_23_60 is set to "Y" unconditionally. All later fields are copied as they are,
            // including empty strings and zeros, unlike the group.
            loadedForm.UserDatasources["BOY_23_60"].ValueAsString = "Y";
            loadedForm.UserDatasources["BOY_23_64U"].ValueAsString = businessPartner.Currency;
            loadedForm.UserDatasources["BOY_23_70U"].ValueAsInteger = businessPartner.ShipmentType;
            loadedForm.UserDatasources["BOY_23_71U"].ValueAsString = businessPartner.Project;
            loadedForm.UserDatasources["BOY_23_47"].ValueAsString = businessPartner.TaxTypeCustomer;
            loadedForm.UserDatasources["BOY_23_48"].ValueAsString = businessPartner.TaxGroupCustomer;
            loadedForm.UserDatasources["BOY_23_49"].ValueAsString = businessPartner.TaxTypeSupplier;
            loadedForm.UserDatasources["BOY_23_50"].ValueAsString = businessPartner.TaxGroupSupplier;
            loadedForm.UserDatasources["BOY_23_51U"].ValueAsInteger = businessPartner.PricelistCustomer;
            loadedForm.UserDatasources["BOY_23_52"].ValueAsInteger = businessPartner.PricelistSupplier;
            loadedForm.UserDatasources["BOY_23_53"].ValueAsDouble = businessPartner.InterestOnArrears;
            loadedForm.UserDatasources["BOY_23_54U"].ValueAsDouble = businessPartner.Discount;
            loadedForm.UserDatasources["BOY_23_55U"].ValueAsDouble = businessPartner.CreditLimit;
            loadedForm.UserDatasources["BOY_23_56"].ValueAsDouble = businessPartner.CommitmentLevel;
            loadedForm.UserDatasources["BOY_23_57"].ValueAsString = businessPartner.BankCountry;
            loadedForm.UserDatasources["BOY_23_58"].ValueAsString = businessPartner.BankName;
            loadedForm.UserDatasources["BOY_23_59"].ValueAsString = businessPartner.BankAccount;
        }

        /// <summary>
        /// Prefills a quick-create item form from the configuration. Boolean settings become "Y" or
        /// "N" strings, numeric codes and quantities are written with their typed setters, and
        /// BOY_23_51 is always set to "Y". Nothing is skipped for unset values, so empty strings, 0
        /// and -1 are written too.
        /// </summary>
        private static void ModuleFormItemLoadedEvent(B1Form loadedForm)
        {
            var item = ConfigController.GetConfiguration().Item;

            loadedForm.UserDatasources["BOY_23_06"].ValueAsString = item.InventoryItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_07"].ValueAsString = item.SalesItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_08"].ValueAsString = item.PurchaseItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_51"].ValueAsString = "Y";
            loadedForm.UserDatasources["BOY_23_30"].ValueAsString = item.Type;
            loadedForm.UserDatasources["BOY_23_31"].ValueAsInteger = item.ShipmentType;
            loadedForm.UserDatasources["BOY_23_32"].ValueAsInteger = item.Manufacturer;
            loadedForm.UserDatasources["BOY_23_33"].ValueAsString = item.DefaultVendor;
            loadedForm.UserDatasources["BOY_23_34"].ValueAsString = item.IssueMethod;
            loadedForm.UserDatasources["BOY_23_35"].ValueAsString = item.PurchaseUnit;
            loadedForm.UserDatasources["BOY_23_36"].ValueAsString = item.PackagePurchaseUnit;
            loadedForm.UserDatasources["BOY_23_37"].ValueAsDouble = item.PackagePurchaseQuantity;
            loadedForm.UserDatasources["BOY_23_38"].ValueAsString = item.SalesUnit;
            loadedForm.UserDatasources["BOY_23_39"].ValueAsString = item.PackageSalesUnit;
            loadedForm.UserDatasources["BOY_23_40"].ValueAsDouble = item.PackageSalesQuantity;
            loadedForm.UserDatasources["BOY_23_41"].ValueAsString = item.WarehouseUnit;
            loadedForm.UserDatasources["BOY_23_42"].ValueAsDouble = item.RequiredStock;
            loadedForm.UserDatasources["BOY_23_43"].ValueAsDouble = item.MinimumStock;
            loadedForm.UserDatasources["BOY_23_44"].ValueAsDouble = item.MaximumStock;
            loadedForm.UserDatasources["BOY_23_45"].ValueAsString = item.PurchaseTax;
            loadedForm.UserDatasources["BOY_23_46"].ValueAsString = item.SalesTax;
            // Some datasource names here, BOY_23_47 to BOY_23_50, are also written by the business
            // partner handler. They are separate forms, so the same names hold different meanings:
            // customs group and Y/N flags here, tax and pricelist values there.
            loadedForm.UserDatasources["BOY_23_47"].ValueAsInteger = item.CustomsGroup;
            loadedForm.UserDatasources["BOY_23_48"].ValueAsString = item.FixedAssetItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_49"].ValueAsString = item.PhantomItem ? "Y" : "N";
            loadedForm.UserDatasources["BOY_23_50"].ValueAsString = item.ManageByWarehouse ? "Y" : "N";
        }

        /// <summary>
        /// Adds the module's entry under the add-on's menu header with UID BOY_DEFAULT_CONFIG after
        /// the base menus are set up.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_DEFAULT_CONFIG", Translation.DefaultDataConfiguration);
        }

        /// <summary>
        /// Limits which events the framework forwards. Menu clicks arrive from everywhere. Item
        /// presses, choose-from-list and validate arrive from BOY_DEFAULT_CONFIG, and item presses
        /// also from 134 and 150. Right clicks come from 134 and 150, and form loads from 134, 0
        /// and 150. A new form type handled above must also be added here, or its events never
        /// arrive.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_DEFAULT_CONFIG", "134", "150");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_DEFAULT_CONFIG");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_DEFAULT_CONFIG");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "134", "150");
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "134", "0", "150");

            return EventFilter;
        }

        /// <summary>
        /// Counts how many item settings differ from their field defaults. Each check adds one, so
        /// the result ranges from 0 to 24. Example: InventoryItem false, Manufacturer 5 and
        /// everything else at its default gives 2. An IssueMethod of "M" with a non-empty SalesTax
        /// gives another 2, for a total of 4.
        /// </summary>
        private static int GetItemChanges()
        {
            var configItem = ConfigController.GetConfiguration().Item;

            var itemChanges = 0;

            // Boolean flags are counted against the "Y"/"N" defaults from SetupFields: fixed
            // asset, phantom and manage-by-warehouse count when true, while inventory, sales and
            // purchase count when false.
            if (configItem.FixedAssetItem) itemChanges++;
            if (!configItem.InventoryItem) itemChanges++;
            if (!configItem.SalesItem) itemChanges++;
            if (!configItem.PurchaseItem) itemChanges++;
            // Type and IssueMethod are compared case-sensitively with "I" and "B"; a null value
            // also counts as a change because it is not equal to the literal.
            if (configItem.Type != "I") itemChanges++;
            if (configItem.PhantomItem) itemChanges++;
            if (configItem.IssueMethod != "B") itemChanges++;
            // Manufacturer and CustomsGroup use -1 as unset, while ShipmentType and quantities use
            // 0; strings count when they are neither null nor empty.
            if (configItem.Manufacturer != -1) itemChanges++;
            if (configItem.ShipmentType != 0) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.DefaultVendor)) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.PurchaseUnit)) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.PackagePurchaseUnit)) itemChanges++;
            // Quantities are compared exactly with 0, so even a tiny non-zero value such as 0.001
            // counts as one change.
            if (configItem.PackagePurchaseQuantity != 0) itemChanges++;
            if (configItem.CustomsGroup != -1) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.PurchaseTax)) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.SalesUnit)) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.PackageSalesUnit)) itemChanges++;
            if (configItem.PackageSalesQuantity != 0) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.SalesTax)) itemChanges++;
            if (!string.IsNullOrEmpty(configItem.WarehouseUnit)) itemChanges++;
            if (configItem.ManageByWarehouse) itemChanges++;
            if (configItem.RequiredStock != 0) itemChanges++;
            if (configItem.MinimumStock != 0) itemChanges++;
            if (configItem.MaximumStock != 0) itemChanges++;

            return itemChanges;
        }

        /// <summary>
        /// Counts how many business partner settings differ from their defaults, one point per
        /// check, so the result ranges from 0 to 22. Example: Type "S", a currency of "EUR" and a
        /// credit limit of 5000 give 3.
        /// </summary>
        private static int GetBusinessPartnerChanges()
        {
            var configBusinessPartner = ConfigController.GetConfiguration().BusinessPartner;

            var businessPartnerChanges = 0;

            // Type counts when it is anything other than "C", including null or an empty string.
            if (configBusinessPartner.Type != "C") businessPartnerChanges++;
            if (configBusinessPartner.GroupCustomer != 0) businessPartnerChanges++;
            if (configBusinessPartner.GroupSupplier != 0) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.Currency)) businessPartnerChanges++;
            if (configBusinessPartner.ShipmentType != 0) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.Project)) businessPartnerChanges++;
            // Territory and TerritoryDescription are counted separately, so a territory set
            // together with its description adds 2.
            if (!string.IsNullOrEmpty(configBusinessPartner.Territory)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.TerritoryDescription)) businessPartnerChanges++;
            // Numeric values count when they are non-zero, including negative values such as a
            // discount of -5.
            if (configBusinessPartner.InterestOnArrears != 0) businessPartnerChanges++;
            if (configBusinessPartner.PricelistCustomer != 0) businessPartnerChanges++;
            if (configBusinessPartner.PricelistSupplier != 0) businessPartnerChanges++;
            if (configBusinessPartner.Discount != 0) businessPartnerChanges++;
            if (configBusinessPartner.CreditLimit != 0) businessPartnerChanges++;
            if (configBusinessPartner.CommitmentLevel != 0) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.Holidays)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.BankCountry)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.BankName)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.BankAccount)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.TaxTypeCustomer)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.TaxGroupCustomer)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.TaxTypeSupplier)) businessPartnerChanges++;
            if (!string.IsNullOrEmpty(configBusinessPartner.TaxGroupSupplier)) businessPartnerChanges++;

            return businessPartnerChanges;
        }
    }
}
