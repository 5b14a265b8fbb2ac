/*
 * Builds and runs a modal setup form that edits one row of the user table @BOY_DEFAULT_CONFIG,
 * which holds a set of item and business-partner field values such as types, groups, units, tax
 * groups, price lists and bank data. OpenForm first calls ConfigController and gets the form from
 * DesignForm, which reuses a saved XML layout or builds and saves one. It then fills every combo
 * box with valid values, focuses the starting folder and finally queries the row whose Code is
 * "Setup". All controls are bound directly to the table's U_ fields, so the form's data source is
 * the shared state that the screen, the import/export buttons and UpdateConfig all read and write.
 * EventItem handles the update press, folder clicks, the vendor choose-from-list, discount
 * validation and the two file buttons. EventMenu opens the form when its menu entry fires.
 */
using System;
using System.Collections.Generic;
using DefaultData.Control;
using DefaultData.LRF;
using DefaultData.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.Enviroment;
using SBO.Logging;

namespace DefaultData.View
{
    /// <summary>
    /// Form adapter for this setup screen. The static methods build and open the form, and the two
    /// overrides receive the item and menu events routed to it through ModuleFormAdapter.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        #region Constructor

        /// <summary>
        /// Passes the add-on context straight to ModuleFormAdapter. The form itself is built by the
        /// static OpenForm, not by this constructor.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion

        #region Forms constants

        #region Form

        /// <summary>
        /// Used in three roles: as the layout key and form type in DesignForm, as the FormTypeEx
        /// filter in EventItem, and as the menu UID that EventMenu answers. Changing it changes all
        /// three at once.
        /// </summary>
        public const string FormType = "BOY_DEFAULT_CONFIG";

        #endregion

        #region Folders

        /// <summary>
        /// Folder item UIDs are this prefix plus "_" plus a Panelevel value, for example "BOY_36_2"
        /// for the business-partner folder. OpenForm and EventItem both rebuild the UID that way.
        /// </summary>
        private struct Folder
        {
            public const string FolderPrefix = "BOY_36";
        }

        /// <summary>
        /// Each value is both a pane level on the form and the numeric suffix of its folder UID, so
        /// the two uses have to stay equal.
        /// </summary>
        internal struct Panelevel
        {
            public const int Item = 1;
            /// <summary>
            /// The pane shown by the parameterless OpenForm.
            /// </summary>
            public const int BusinessPartner = 2;
        }

        #endregion

        #region Checkboxes

        private struct Checkbox
        {
            public const string ItemGroupAutoPress = "BOY_101";

            public const string ItemFixedAssetItem = "BOY_19";
            public const string ItemInventoryItem = "BOY_20";
            public const string ItemSalesItem = "BOY_21";
            public const string ItemPurchaseItem = "BOY_22";
            public const string ItemPhantomItem = "BOY_23";
            /// <summary>
            /// OpenForm's version check looks up this same UID with the string literal "BOY_24".
            /// Renaming this constant alone would therefore not move that check.
            /// </summary>
            public const string ItemManageByWarehouse = "BOY_24";
        }

        #endregion

        #region ChooseFromLists

        /// <summary>
        /// UID of the choose-from-list attached to the default-vendor edit text. EventItem matches
        /// it together with EditText.ItemDefaultVendor.
        /// </summary>
        private struct ChooseFromList
        {
            public const string DefaultVendor = "BOY_91";
        }

        #endregion

        #region Combobox

        /// <summary>
        /// UIDs of the combo boxes on both panes. OpenForm fills their valid values on every open,
        /// and DesignForm binds each one to a U_ field.
        /// </summary>
        private struct ComboBox
        {
            public const string ItemType = "BOY_12";
            public const string ItemIssueMethod = "BOY_13";
            public const string ItemManufacturer = "BOY_14";
            public const string ItemShipmentType = "BOY_15";
            public const string ItemCustomsGroup = "BOY_16";
            public const string ItemPurchaseTax = "BOY_17";
            public const string ItemSalesTax = "BOY_18";
            public const string BpType = "BOY_55";
            public const string BpGroupCustomer = "BOY_56";
            public const string BpGroupSupplier = "BOY_57";
            public const string BpCurrency = "BOY_58";
            public const string BpShipmentType = "BOY_59";
            public const string BpProject = "BOY_60";
            public const string BpTerritory = "BOY_61";
            public const string BpPricelistCustomer = "BOY_62";
            public const string BpPriceListSupplier = "BOY_95";
            public const string BpHoliday = "BOY_67";
            public const string BpTaxTypeCustomer = "BOY_71";
            public const string BpTaxGroupCustomer = "BOY_72";
            public const string BpTaxTypeSupplier = "BOY_93";
            public const string BpTaxGroupSupplier = "BOY_94";
            public const string BpLanguage = "BOY_100";
            public const string ItemGroup = "BOY_102";
        }

        #endregion

        #region EditText

        /// <summary>
        /// UIDs of the free-entry fields. ItemDefaultVendor is also the choose-from-list target,
        /// and BpDiscount is range-checked in EventItem.
        /// </summary>
        private struct EditText
        {
            public const string BpInterestOnArrears = "BOY_63";
            public const string BpDiscount = "BOY_64";
            public const string BpCreditLimit = "BOY_65";
            public const string BpCommitmentLevel = "BOY_66";
            public const string BpBankCountry = "BOY_68";
            public const string BpBankName = "BOY_69";
            public const string BpBankAccount = "BOY_70";
            public const string ItemDefaultVendor = "BOY_25";
            public const string ItemPurchaseUnit = "BOY_26";
            public const string ItemPackagePurchaseUnit = "BOY_27";
            public const string ItemPackagePurchaseQuantity = "BOY_28";
            public const string ItemSalesUnit = "BOY_29";
            public const string ItemPackageSalesUnit = "BOY_30";
            public const string ItemPackageSalesQuantity = "BOY_31";
            public const string ItemWarehouseUnit = "BOY_32";
            public const string ItemRequiredStock = "BOY_33";
            public const string ItemMinimumStock = "BOY_34";
            public const string ItemMaximumStock = "BOY_35";
        }

        #endregion

        #region Button

        /// <summary>
        /// UIDs of the two file buttons handled in EventItem. Export sits at the bottom right and
        /// Import is placed to its left.
        /// </summary>
        private struct Button
        {
            public const string Import = "BOY_97";
            public const string Export = "BOY_98";
        }

        #endregion

        #region StaticText

        /// <summary>
        /// UIDs of the labels. They carry no data binding and appear only as the left-hand partner
        /// of each field in the PlaceItems calls.
        /// </summary>
        private struct StaticText
        {
            public const String BpType = "BOY_90";
            public const String BpGroupCustomer = "BOY_74";
            public const String BpGroupSupplier = "BOY_75";
            public const string BpCurrency = "BOY_76";
            public const string BpShipmentType = "BOY_73";
            public const string BpProject = "BOY_77";
            public const string BpTerritory = "BOY_78";
            public const string BpInterestOnArrays = "BOY_79";
            public const string BpPricelistCustomer = "BOY_80";
            public const string BpPriceListSupplier = "BOY_96";
            public const string BpDiscount = "BOY_81";
            public const string BpCreditLimit = "BOY_82";
            public const string BpCommitmentLevel = "BOY_83";
            public const string BpHoliday = "BOY_84";
            public const string BpBankCountry = "BOY_85";
            public const string BpBankName = "BOY_86";
            public const string BpBankAccount = "BOY_87";
            public const string BpTaxTypeCustomer = "BOY_88";
            public const string BpTaxGroupCustomer = "BOY_89";
            public const string BpTaxTypeSupplier = "BOY_91";
            public const string BpTaxGroupSupplier = "BOY_92";
            public const string BpLanguage = "BOY_99";
            public const string ItemDefaultVendor = "BOY_1";
            public const string ItemPurchaseUnit = "BOY_2";
            public const string ItemPackagePurchaseUnit = "BOY_3";
            public const string ItemPackagePurchaseQuantity = "BOY_4";
            public const string ItemSalesUnit = "BOY_5";
            public const string ItemPackageSaleUnit = "BOY_6";
            public const string ItemPackageSalesQuantity = "BOY_7";
            public const string ItemWarehouseUnit = "BOY_8";
            public const string ItemRequiredStock = "BOY_9";
            public const string ItemMinimumStock = "BOY_10";
            public const string ItemMaximumStock = "BOY_11";
            public const string ItemType = "BOY_37";
            public const string ItemIssueMethod = "BOY_38";
            public const string ItemManufacturer = "BOY_39";
            public const string ItemShipmentType = "BOY_40";
            public const string ItemCustomsGroup = "BOY_41";
            public const string ItemPurchaseTax = "BOY_42";
            public const string ItemSalesTax = "BOY_43";
            public const string ItemGroup = "BOY_103";
        }

        #endregion

        #endregion

        #region Create form

        /// <summary>
        /// Opens on the business-partner pane.
        /// </summary>
        public static void OpenForm()
        {
            OpenForm(Panelevel.BusinessPartner);
        }

        /// <summary>
        /// startPanelevel must be one of the Panelevel values, because it is turned into a folder
        /// UID. Any other number looks up a folder that DesignForm does not create.
        /// </summary>
        public static void OpenForm(int startPanelevel)
        {
            // Runs before the form exists, and no result of this call is kept here. The values
            // shown on screen come from the data-source query at the end of this method.
            ConfigController.GetConfiguration();
            // This is either a form restored from the saved layout or a freshly built one. All
            // steps below run in both cases, so valid values are refreshed on each open.
            var oForm = DesignForm();

            try
            {
                // Freezing holds back redraws while many valid-value lists are loaded. The finally
                // block unfreezes the form even if a lookup throws.
                oForm.Freeze();
                oForm.AddEnviromentInformationToTitle();

                #region Default folder

                // With the default call this is "BOY_36" + "_" + 2 = "BOY_36_2", the
                // business-partner folder.
                var defFolder = oForm.Folders[Folder.FolderPrefix + "_" + startPanelevel];
                // Focusing selects the starting tab. Later tab switches are handled in EventItem,
                // which sets PaneLevel itself.
                defFolder.Focus();

                #endregion

                #region FOLDER ITEM

                #region AR

                var cmbArt = oForm.ComboBoxes[ComboBox.ItemType];
                // et_DescriptionOnly shows only the translated text in the drop-down, while the
                // bound field stores the key.
                cmbArt.ExpandType = BoExpandType.et_DescriptionOnly;
                // Item type stores a one-letter code (I, L or T) in U_BOY_ART, and UpdateConfig
                // passes that letter on as a string. No blank entry is offered here.
                cmbArt.SetValidValues(new Dictionary<string, string>
                                            	{
                                            	    {"I", Translation.Regular},
                                            	    {"L", Translation.Labor},
                                            	    {"T", Translation.Travel}
                                            	});

                #endregion

                #region ShippingType

                var shippingTypeDV = ValidValuesHelper.Common.ShippingTypes;
                // A blank entry keyed "0" is put in front, so choosing blank stores "0" and
                // UpdateConfig reads shipment type 0. This one list, extended once, feeds both the
                // item and the business-partner shipment combos below.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref shippingTypeDV);

                //Shipment type item
                var cmbShip = oForm.ComboBoxes[ComboBox.ItemShipmentType];
                cmbShip.ExpandType = BoExpandType.et_DescriptionOnly;
                // The item combo and the business-partner combo get the same dictionary instance,
                // so both show identical choices including the blank "0" entry.
                cmbShip.SetValidValues(shippingTypeDV);

                //Shipment type BP
                var cmbBpShip = oForm.ComboBoxes[ComboBox.BpShipmentType];
                cmbBpShip.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbBpShip.SetValidValues(shippingTypeDV);

                #endregion

                #region Taxgroups

                var taxGroupPurchaseDV = ValidValuesHelper.Common.TaxGroupsPurchase;
                // Purchase tax groups get a blank entry with an empty key, so UpdateConfig reads a
                // cleared choice as an empty string. The list serves both the item purchase tax
                // and the supplier tax group.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taxGroupPurchaseDV);

                var cmbPurTax = oForm.ComboBoxes[ComboBox.ItemPurchaseTax];
                cmbPurTax.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbPurTax.SetValidValues(taxGroupPurchaseDV);

                // The supplier tax group on the business-partner pane reuses the item's purchase
                // list, blank entry included.
                var cmbBpPurTax = oForm.ComboBoxes[ComboBox.BpTaxGroupSupplier];
                cmbBpPurTax.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbBpPurTax.SetValidValues(taxGroupPurchaseDV);

                var taxGroupSaleDV = ValidValuesHelper.Common.TaxGroupsSales;
                // Sales tax groups follow the same pattern with an empty blank key. The list is
                // shared by the item sales tax and the customer tax group combos.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taxGroupSaleDV);

                var cmbSalTax = oForm.ComboBoxes[ComboBox.ItemSalesTax];
                cmbSalTax.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbSalTax.SetValidValues(taxGroupSaleDV);

                var cmbBpSalTax = oForm.ComboBoxes[ComboBox.BpTaxGroupCustomer];
                cmbBpSalTax.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbBpSalTax.SetValidValues(taxGroupSaleDV);

                #endregion

                #region Manufacturers

                // No blank entry is added for manufacturers, so the combo offers exactly what
                // Common.Manufacturers returns. UpdateConfig reads the chosen key as an integer.
                var manDV = ValidValuesHelper.Common.Manufacturers;

                var cmbMan = oForm.ComboBoxes[ComboBox.ItemManufacturer];
                cmbMan.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbMan.SetValidValues(manDV);

                #endregion

                #region CustomsGroups

                // Customs groups likewise get no blank entry, and their key is read as an integer
                // in UpdateConfig.
                var customsGroupDV = ValidValuesHelper.Common.CustomsGroups;

                var cmbCus = oForm.ComboBoxes[ComboBox.ItemCustomsGroup];
                cmbCus.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbCus.SetValidValues(customsGroupDV);

                #endregion

                #region ItemGroups

                var itemGroupDV = ValidValuesHelper.Common.ItemGroups;
                // Item groups use "-1" for the blank entry. Picking it makes UpdateConfig read
                // itemGroup as -1 rather than 0.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref itemGroupDV);

                var cmbItemGroup = oForm.ComboBoxes[ComboBox.ItemGroup];
                cmbItemGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbItemGroup.SetValidValues(itemGroupDV);

                #endregion

                #region IssueMethod

                var cmbIm = oForm.ComboBoxes[ComboBox.ItemIssueMethod];
                cmbIm.ExpandType = BoExpandType.et_DescriptionOnly;
                // Issue method stores B or M in U_BOY_ISM and shows the translated names. Like
                // item type, it has no blank choice.
                cmbIm.SetValidValues(new Dictionary<string, string>
                                           {
                                               {"B",Translation.Backflush},
                                               {"M",Translation.Manual}
                                           });

                #endregion

                #endregion

                #region FOLDER BP

                #region CustomerGroups

                var customerGroupDV = ValidValuesHelper.Common.BpCustomerGroups;
                // Customer groups use "0" as the blank key, which UpdateConfig reads as
                // groupCustomer 0.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref customerGroupDV);

                var bpCustomerGroup = oForm.ComboBoxes[ComboBox.BpGroupCustomer];
                bpCustomerGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                bpCustomerGroup.SetValidValues(customerGroupDV);

                #endregion

                #region SuppliersGroup

                var supplierGroupDV = ValidValuesHelper.Common.BpSupplierGroups;
                // Supplier groups use the same "0" blank key, which is read as groupSupplier 0.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref supplierGroupDV);

                var bpSupplierGroup = oForm.ComboBoxes[ComboBox.BpGroupSupplier];
                bpSupplierGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                bpSupplierGroup.SetValidValues(supplierGroupDV);

                #endregion

                #region Holidays

                var holidays = ValidValuesHelper.Common.Holidays;
                // Holidays get an empty blank key, and their value stays a string in UpdateConfig.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref holidays);
                var bpCmbHol = oForm.ComboBoxes[ComboBox.BpHoliday];
                bpCmbHol.ExpandType = BoExpandType.et_DescriptionOnly;
                bpCmbHol.SetValidValues(holidays);

                #endregion

                #region BpTaxTypes

                // One dictionary serves both tax-type combos: empty, Y, N and E. Each code is
                // stored as is in U_BOY_FPMT or U_BOY_FPMTL and passed on as a string.
                var taxType = new Dictionary<string, string>
                                           {
                                               {string.Empty, string.Empty},
                                               { "Y", Translation.Liable},
                                               {"N",Translation.Exempt},
                                               {"E",SBO.QuariFen.LRF.SboTranslation.Eu}
                                           };

                var bpTaxTypeCustomer = oForm.ComboBoxes[ComboBox.BpTaxTypeCustomer];
                bpTaxTypeCustomer.ExpandType = BoExpandType.et_DescriptionOnly;
                bpTaxTypeCustomer.SetValidValues(taxType);
                
                var bpTaxTypeSupplier = oForm.ComboBoxes[ComboBox.BpTaxTypeSupplier];
                bpTaxTypeSupplier.ExpandType = BoExpandType.et_DescriptionOnly;
                bpTaxTypeSupplier.SetValidValues(taxType);

                #endregion

                #region Territory

                // Territories are passed straight in with no blank entry. UpdateConfig reads the
                // code as a string and sends an empty territory description.
                var CmbTer = oForm.ComboBoxes[ComboBox.BpTerritory];
                CmbTer.ExpandType = BoExpandType.et_DescriptionOnly;
                CmbTer.SetValidValues(ValidValuesHelper.Common.Territories);

                #endregion

                #region Pricelist

                var pricelistDV = ValidValuesHelper.Common.Pricelists;
                // Price lists use "0" as the blank key. The customer and supplier price-list
                // combos share this list, and a blank choice reaches UpdateConfig as price list 0.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref pricelistDV);

                //PriceList Customers
                var cmbBpPl = oForm.ComboBoxes[ComboBox.BpPricelistCustomer];
                cmbBpPl.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbBpPl.SetValidValues(pricelistDV);

                // Pricelist Suppliers
                var cmbBpPlSup = oForm.ComboBoxes[ComboBox.BpPriceListSupplier];
                cmbBpPlSup.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbBpPlSup.SetValidValues(pricelistDV);

                #endregion

                #region Project

                var projectDV = ValidValuesHelper.Common.Projects;
                // Projects use an empty blank key, and the chosen code is passed on as a string.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref projectDV);

                var bpCmbProj = oForm.ComboBoxes[ComboBox.BpProject];
                bpCmbProj.SetValidValues(projectDV);

                #endregion

                #region BPTypes

                var bpTypeCmb = oForm.ComboBoxes[ComboBox.BpType];
                bpTypeCmb.ExpandType = BoExpandType.et_DescriptionOnly;
                // Business-partner type stores C, S or L in U_BOY_FPT. No blank entry is offered,
                // so a chosen value is always one of the three codes.
                bpTypeCmb.SetValidValues(new Dictionary<string, string>
                                             {
                                                 {"C",SBO.QuariFen.LRF.SboTranslation.Customer},
                                                 {"S",SBO.QuariFen.LRF.SboTranslation.Supplier},
                                                 {"L",SBO.QuariFen.LRF.SboTranslation.Lead}
                                             });

                #endregion

                #region Currencies

                var currencyDV = ValidValuesHelper.Common.Currencies;
                // Currencies use an empty blank key, and the code stays a string in UpdateConfig.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref currencyDV);

                var bpCmbCur = oForm.ComboBoxes[ComboBox.BpCurrency];
                bpCmbCur.SetValidValues(currencyDV);

                #endregion

                #region Languages

                var languageDV = ValidValuesHelper.Common.Languages;
                // Languages use "-1" as the blank key, which matches the integer read of
                // U_BOY_BPLANG in UpdateConfig.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref languageDV);

                var cmbLang = oForm.ComboBoxes[ComboBox.BpLanguage];
                cmbLang.ExpandType = BoExpandType.et_DescriptionOnly;
                cmbLang.SetValidValues(languageDV);

                #endregion

                #endregion

                #region SBO version

                // At or above this version value, the check box is moved off screen rather than
                // removed.
                if (SboVersion.Raw >= 881305)
                {
                    // "BOY_24" is the same UID as Checkbox.ItemManageByWarehouse. Because it stays
                    // on the form and bound to U_BOY_MBWH, UpdateConfig still reads it.
                    var cb = oForm.CheckBoxes["BOY_24"];
                    cb.MoveOffScreen();
                }

                #endregion
            }
            finally
            {
                // Runs whether or not the setup above threw, so the form is never left frozen. An
                // exception still propagates to the caller after this block.
                oForm.UnFreeze();
            }
            // Loads the row whose Code is "Setup" into the bound data source, after the combos
            // already have their valid values. Because it sits outside the try, it is skipped when
            // setup throws.
            oForm.DBDatasources["@BOY_DEFAULT_CONFIG"].Query(new B1Conditions("Code", "Setup"));

        }

        private static B1Form DesignForm()
        {
            var oForm = B1Form.GetFromXml(FormType);
            // Everything inside this block runs only when no saved layout was found. The
            // saved-layout path returns the form untouched.
            if (oForm == null)
            {
                // The form is modal and 550 by 440, titled from
                // Translation.DefaultDataConfiguration. OpenForm later appends environment
                // information to this title.
                oForm = new B1Form(Translation.DefaultDataConfiguration, FormType, BoFormBorderStyle.fbs_Modal, 550, 440, true);
                // The list is filtered with BpOnlySuppliers and is attached to the default-vendor
                // edit text further down, which takes the CardCode of the chosen row.
                oForm.ChooseFromLists.Add(ChooseFromList.DefaultVendor, "2", false, B1Conditions.CommonConditions.BpOnlySuppliers);
                // The single data source that every control binds to. OpenForm queries it, and
                // UpdateConfig reads from it.
                oForm.DBDatasources.Add("@BOY_DEFAULT_CONFIG");

                #region Folders

                // Creates both folders from the prefix and the Panelevel keys, with the
                // business-partner folder listed first. The rest of the class finds them by the
                // prefix_key UID.
                oForm.Folders.AddRangeEx(Folder.FolderPrefix, new Dictionary<int, string>
                                                                                {
                                                                                    {Panelevel.BusinessPartner, SboTranslation.BusinessPartners},
                                                                                    {Panelevel.Item, SboTranslation.Items}
                                                                                }, 525, 340, 5, 5);

                #endregion

                #region FOLDER ITEM

                #region Checkboxes

                // Width shared by all seven item check boxes.
                const int CheckBoxWidthColForm = 160;

                // Each check box binds to its own U_ field. UpdateConfig turns six of them into
                // booleans by comparing with "Y".
                var fixedAsset = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemFixedAssetItem, Translation.FixedAsset, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FIX", width: CheckBoxWidthColForm);
                var checkboxMbwh = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemManageByWarehouse, Translation.ManageInventoryByWarehouse, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_MBWH", width: CheckBoxWidthColForm);
                var cbPurchaseItem = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemPurchaseItem, SboTranslation.PurchaseItem, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PUR", width: CheckBoxWidthColForm);
                var cbInventoryItem = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemInventoryItem, SboTranslation.InventoryItem, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_INV", width: CheckBoxWidthColForm);
                var chkPhantomItem = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemPhantomItem, Translation.PhantomItem, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PHA", width: CheckBoxWidthColForm);
                var cbSalesItem = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemSalesItem, SboTranslation.SalesItem, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_SAL", width: CheckBoxWidthColForm);
                // Bound to U_BOY_IGAP, which UpdateConfig reads with GetValueAsBoolean instead of
                // the "Y" comparison used for the others. It is placed beside the item-group combo
                // rather than in the check-box column.
                var cbIGAP = oForm.CheckBoxes.AddToPane(Panelevel.Item, Checkbox.ItemGroupAutoPress, Translation.AutoPressPopup, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_IGAP", width: CheckBoxWidthColForm);

                #endregion Checkboxes

                #region Fields

                // This width is also used for all item edit texts, not only the combos.
                const int ComboBoxWidthColForm = 120;

                #region Item type

                var cmbArt = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemType, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_ART", width: ComboBoxWidthColForm);

                #endregion Item type

                #region Shipment Type

                var cmbSha = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemShipmentType, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_SHP", width: ComboBoxWidthColForm);

                #endregion Shipment Type

                #region Manufacturer

                var cmbMan = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemManufacturer, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_MAN", width: ComboBoxWidthColForm);

                #endregion Manufacturer

                #region Default vendor

                // Bound to U_BOY_VEN. Besides typing, it is filled from the supplier
                // choose-from-list handled in EventItem.
                var txtDefaultVendor = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemDefaultVendor, Translation.DefaultVendor, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_VEN", width: ComboBoxWidthColForm);
                // CardCode is the column of the chosen row that goes into this field.
                txtDefaultVendor.SetChooseFromList(ChooseFromList.DefaultVendor, "CardCode");
                #endregion Default vendor

                #region Issue method

                var cmbIm = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemIssueMethod, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_ISM", width: ComboBoxWidthColForm);

                #endregion Issue method

                #region Purchasing UoM

                var txtPurchaseUnit = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemPurchaseUnit, Translation.PurchasingUom, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PU", width: ComboBoxWidthColForm);

                #endregion Purchasing UoM

                #region PUoM - package

                var txtPackagePurchaseUnit = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemPackagePurchaseUnit, Translation.PackagingUomPurchasing, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PPU", width: ComboBoxWidthColForm);

                #endregion PUoM - package

                #region PUoM - qty

                // The two package quantities and the three stock levels on this pane are read as
                // doubles in UpdateConfig, while the unit names stay strings.
                var txtPackagePurchaseQty = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemPackagePurchaseQuantity, Translation.QuantityPerPackagingUom, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PPQ", width: ComboBoxWidthColForm);

                #endregion PUoM - qty

                #region SUoM

                var txtSalesUnit = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemSalesUnit, Translation.SalesUnit, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_SU", width: ComboBoxWidthColForm);

                #endregion SUoM

                #region SUoM - package

                var txtPackageSalesUnit = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemPackageSalesUnit, Translation.PackagingUomSales, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PSU", width: ComboBoxWidthColForm);

                #endregion SUoM - package

                #region SUoM -qty

                var txtPackageSalesQty = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemPackageSalesQuantity, Translation.QuantityPerPackagingUom, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PSQ", width: ComboBoxWidthColForm);

                #endregion SUoM -qty

                #region IUoM

                var txtWarehouseUnit = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemWarehouseUnit, Translation.InventoryUom, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_WHU", width: ComboBoxWidthColForm);

                #endregion IUoM

                #region Req. stock

                var txtRequiredStock = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemRequiredStock, Translation.RequiredPurchasingUom, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_REQ", width: ComboBoxWidthColForm);

                #endregion Req. stock

                #region Min. stock

                var txtMinStock = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemMinimumStock, Translation.Minimum, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_MIN", width: ComboBoxWidthColForm);

                #endregion Min. stock

                #region Max. stock

                var txtMaxStock = oForm.EditTexts.AddToPane(Panelevel.Item, EditText.ItemMaximumStock, Translation.Maximum, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_MAX", width: ComboBoxWidthColForm);

                #endregion Max. stock

                #region PTax - Purchase tax

                var cmbPur = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemPurchaseTax, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_PTAX", width: ComboBoxWidthColForm);

                #endregion PTax - Purchase tax

                #region STax - Sales tax

                var cmbSal = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemSalesTax, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_STAX", width: ComboBoxWidthColForm);

                #endregion STax - Sales tax

                #region Cst - customs group

                var cmbCus = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemCustomsGroup, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_CUST", width: ComboBoxWidthColForm);

                #endregion Cst - customs group

                #region Item group

                // Bound to U_BOY_GROUP, whose blank entry "-1" is added in OpenForm.
                var cmbIg = oForm.ComboBoxes.AddToPane(Panelevel.Item, ComboBox.ItemGroup, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_GROUP", width: ComboBoxWidthColForm);
                #endregion Item group

                #endregion Fields

                #region Item Static text

                // Label width, reused for the business-partner labels further down.
                const int StaticTextWidthColForm = 185;
                var statItemtype = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemType, SboTranslation.ItemType, width: StaticTextWidthColForm);
                var statInvUom = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemWarehouseUnit, Translation.InventoryUom, width: StaticTextWidthColForm);
                var puomPackage = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPackagePurchaseUnit, Translation.PackagingUomPurchasing, width: StaticTextWidthColForm);
                var suomPackage = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPackageSaleUnit, Translation.PackagingUomSales, width: StaticTextWidthColForm);
                var statShipmentType = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemShipmentType, SboTranslation.ShippingType, width: StaticTextWidthColForm);
                var statPurchaseUom = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPurchaseUnit, Translation.PurchasingUom, width: StaticTextWidthColForm);
                var maxStock = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemMaximumStock, Translation.Maximum, width: StaticTextWidthColForm);
                var minStock = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemMinimumStock, Translation.Minimum, width: StaticTextWidthColForm);
                var statTaxPur = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPurchaseTax, Translation.TaxGroupPurchasing, width: StaticTextWidthColForm);
                var statTaxSal = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemSalesTax, Translation.TaxGroupSales, width: StaticTextWidthColForm);
                var puomQty = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPackagePurchaseQuantity, Translation.QuantityPerPackagingUom, width: StaticTextWidthColForm);
                var suomQty = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemPackageSalesQuantity, Translation.QuantityPerPackagingUom, width: StaticTextWidthColForm);
                var statManufacturer = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemManufacturer, Translation.Manufacturer, width: StaticTextWidthColForm);
                var reqStock = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemRequiredStock, Translation.RequiredPurchasingUom, width: StaticTextWidthColForm);
                var suom = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemSalesUnit, Translation.SalesUnit, width: StaticTextWidthColForm);
                var defVendor = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemDefaultVendor, Translation.DefaultVendor, width: StaticTextWidthColForm);
                var statCustomsGroup = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemCustomsGroup, Translation.CustomsGroup, width: StaticTextWidthColForm);
                var statItemGroup = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemGroup, SboTranslation.ItemGroup, width: StaticTextWidthColForm);
                var statItemissue = oForm.StaticTexts.AddToPane(Panelevel.Item, StaticText.ItemIssueMethod, Translation.IssueMethod, width: StaticTextWidthColForm);

                #endregion Item Static text

                #region Place items

                //Static texts and fields in two columns
                statItemtype.Move(10, 30);
                // Arguments alternate label, field for nineteen pairs. Removing one half of a pair
                // shifts every later label next to the wrong field, so pairs are edited together.
                oForm.PlaceItems(2, true, statItemtype, cmbArt, statShipmentType, cmbSha, statManufacturer, cmbMan, defVendor, txtDefaultVendor,
                                 statItemissue, cmbIm, statPurchaseUom, txtPurchaseUnit, puomPackage, txtPackagePurchaseUnit, puomQty, txtPackagePurchaseQty,
                                 suom, txtSalesUnit, suomPackage, txtPackageSalesUnit, suomQty, txtPackageSalesQty, statInvUom, txtWarehouseUnit,
                                 reqStock, txtRequiredStock, minStock, txtMinStock, maxStock, txtMaxStock, statTaxPur, cmbPur, statTaxSal, cmbSal,
                                 statCustomsGroup, cmbCus, statItemGroup, cmbIg);

                //Checkboxes to the right of the fields
                cbInventoryItem.PlaceRightTo(cmbArt);
                // A single column of six check boxes, starting from cbInventoryItem, which was
                // placed to the right of the item-type combo just before.
                oForm.PlaceItems(1, false, cbInventoryItem, cbSalesItem, cbPurchaseItem, fixedAsset, chkPhantomItem, checkboxMbwh);
                // The auto-press check box sits beside the item-group combo, away from the other
                // six.
                cbIGAP.PlaceRightTo(cmbIg);

                #endregion Place items

                #endregion FOLDER ITEM

                #region FOLDER BP

                #region Comboboxes

                // Width for every business-partner combo and edit text.
                const int columnSpan2FolderBP = 160;
                // The U_BOY_FP… field names used here are repeated in UpdateConfig. Each name must
                // match in both places, or UpdateConfig reads a field other than the one the user
                // edited.
                var cmbBpType = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpType, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPT", width: columnSpan2FolderBP);
                var cmbBpGroupCus = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpGroupCustomer, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPGC", width: columnSpan2FolderBP);
                var cmbBpGroupSup = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpGroupSupplier, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPSC", width: columnSpan2FolderBP);
                var cmbBpCur = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpCurrency, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPV", width: columnSpan2FolderBP);
                var cmbBpShip = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpShipmentType, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPFA", width: columnSpan2FolderBP);
                var cmbBpTerritory = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpTerritory, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPOM", width: columnSpan2FolderBP);
                var cmbBpPro = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpProject, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPPR", width: columnSpan2FolderBP);
                var cmbBpHoliday = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpHoliday, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPHE", width: columnSpan2FolderBP);
                var taxTypeCustCombobox = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpTaxTypeCustomer, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPMT", width: columnSpan2FolderBP);
                var cmbTaxGroupSales = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpTaxGroupCustomer, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPMG", width: columnSpan2FolderBP);
                var taxTypeSupCombobox = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpTaxTypeSupplier, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPMTL", width: columnSpan2FolderBP);
                var cmbTaxGroupPurchasing = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpTaxGroupSupplier, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPMGL", width: columnSpan2FolderBP);
                var cmbBpPl = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpPricelistCustomer, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPPL", width: columnSpan2FolderBP);
                var cmbBpPlSup = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpPriceListSupplier, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPPLS", width: columnSpan2FolderBP);
                // Bound to U_BOY_BPLANG and read as an integer, matching the "-1" blank key added
                // in OpenForm.
                var cmbLang = oForm.ComboBoxes.AddToPane(Panelevel.BusinessPartner, ComboBox.BpLanguage, true, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_BPLANG", width: columnSpan2FolderBP);

                #endregion Comboboxes

                #region EditTexts

                // Interest on arrears, discount, credit limit and commitment level are read as
                // doubles in UpdateConfig, while the three bank fields stay strings.
                var txtBpGa = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpInterestOnArrears, Translation.InterestOnArrearsPercentage, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPRG", width: columnSpan2FolderBP);
                // This discount field is the one EventItem validates against the 100 limit.
                var txtBpBo = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpDiscount, Translation.TotalDiscountPercentage, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPSR", width: columnSpan2FolderBP);
                var txtBpKm = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpCreditLimit, SboTranslation.CreditLimit, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPKM", width: columnSpan2FolderBP);
                var txtBpFm = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpCommitmentLevel, SboTranslation.CommitmentLimit, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPFM", width: columnSpan2FolderBP);
                var txtBpBlt = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpBankCountry, Translation.BankCountryCode, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPBL", width: columnSpan2FolderBP);
                var txtBpBb = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpBankName, Translation.BankCode, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPBB", width: columnSpan2FolderBP);
                var txtBpBk = oForm.EditTexts.AddToPane(Panelevel.BusinessPartner, EditText.BpBankAccount, Translation.BankAccount, table: "@BOY_DEFAULT_CONFIG", field: "U_BOY_FPBK", width: columnSpan2FolderBP);

                #endregion EditTexts

                #region Static texts

                // These labels reuse StaticTextWidthColForm from the item pane, so both panes have
                // the same label column width.
                var bpStatBb = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpBankName, Translation.BankCode, width: StaticTextWidthColForm);
                var bpStatBk = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpBankAccount, Translation.BankAccount, width: StaticTextWidthColForm);
                var bpStatBl = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpBankCountry, Translation.BankCountryCode, width: StaticTextWidthColForm);
                var statBpShipmentType = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpShipmentType, SboTranslation.ShippingType, width: StaticTextWidthColForm);
                var bpStatCo = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpGroupCustomer, SboTranslation.CustomerGroup, width: StaticTextWidthColForm);
                var bpStatCu = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpGroupSupplier, SboTranslation.SupplierGroup, width: StaticTextWidthColForm);
                var bpStatHol = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpHoliday, Translation.Holidays, width: StaticTextWidthColForm);
                var bpStatFm = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpCommitmentLevel, SboTranslation.CommitmentLimit, width: StaticTextWidthColForm);
                var bpStatkm = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpCreditLimit, SboTranslation.CreditLimit, width: StaticTextWidthColForm);
                var statBpSalTaxGrp = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpTaxGroupCustomer, Translation.TaxGroupCustomer, width: StaticTextWidthColForm);
                var taxTypeCust = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpTaxTypeCustomer, Translation.TaxTypeCustomer, width: StaticTextWidthColForm);
                var statBpPurTaxGrp = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpTaxGroupSupplier, Translation.TaxGroupVendor, width: StaticTextWidthColForm);
                var taxTypeSupp = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpTaxTypeSupplier, Translation.TaxTypeVendor, width: StaticTextWidthColForm);
                var bpStatTer = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpTerritory, Translation.AreaOnlyCustomers, width: StaticTextWidthColForm);
                // The two price-list labels are built by joining two translations with " - ": the
                // price-list text followed by the customer or supplier text.
                var bpStatPrC = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpPricelistCustomer, SboTranslation.PriceList + " - " + SboTranslation.Customer, width: StaticTextWidthColForm);
                var bpStatPrSup = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpPriceListSupplier, SboTranslation.PriceList + " - " + SboTranslation.Supplier, width: StaticTextWidthColForm);
                var bpStatPro = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpProject, SboTranslation.Project, width: StaticTextWidthColForm);
                var bpStatGa = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpInterestOnArrays, Translation.InterestOnArrearsPercentage, width: StaticTextWidthColForm);
                var bpStatBo = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpDiscount, Translation.TotalDiscountPercentage, width: StaticTextWidthColForm);
                var statBpType = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpType, SboTranslation.BpType, width: StaticTextWidthColForm);
                var bpStatCy = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpCurrency, SboTranslation.Currency, width: StaticTextWidthColForm);
                var statBpLang = oForm.StaticTexts.AddToPane(Panelevel.BusinessPartner, StaticText.BpLanguage, SboTranslation.Language, width: StaticTextWidthColForm);

                #endregion Static texts

                #region Place items

                //Static texts and fields in two columns
                statBpType.Move(10, 30);
                // Same two-column label/field layout as the item pane, here with twenty-two pairs:
                // fifteen combos followed by seven edit texts.
                oForm.PlaceItems(2, true, statBpType, cmbBpType, bpStatCo, cmbBpGroupCus, bpStatCu, cmbBpGroupSup, bpStatCy, cmbBpCur,
                                 statBpLang, cmbLang, statBpShipmentType, cmbBpShip, bpStatTer, cmbBpTerritory, bpStatPro, cmbBpPro,
                                 bpStatHol, cmbBpHoliday, taxTypeCust, taxTypeCustCombobox, statBpSalTaxGrp, cmbTaxGroupSales,
                                 taxTypeSupp, taxTypeSupCombobox, statBpPurTaxGrp, cmbTaxGroupPurchasing, bpStatPrC, cmbBpPl,
                                 bpStatPrSup, cmbBpPlSup, bpStatGa, txtBpGa, bpStatBo, txtBpBo, bpStatkm, txtBpKm, bpStatFm, txtBpFm,
                                 bpStatBl, txtBpBlt, bpStatBb, txtBpBb, bpStatBk, txtBpBk);

                #endregion Place items

                #endregion FOLDER BP

                #region Buttons

                var btnImport = oForm.Buttons.Add(Button.Import, SboTranslation.Import);
                // Export is added first at the bottom right, so Import can be positioned against
                // it by UID on the next line.
                oForm.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                // Import ends up directly to the left of Export.
                btnImport.PlaceLeftTo(Button.Export);

                #endregion Buttons

                oForm.AddSupportForHebrewLanguage();
                // Only reached on the build path. The saved layout is what GetFromXml looks up by
                // FormType at the top of this method.
                oForm.SaveToXML();
            }

            return oForm;
        }

        #endregion

        #region FormEvent

        /// <summary>
        /// Handles item events for this form after the base class has seen them. Each check below
        /// is evaluated independently, and events from other forms pass through with only base
        /// handling.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // "1" is the form's standard OK/Update button. Requiring update mode and the after
                // state means UpdateConfig runs only after the form has handled its own save in
                // update mode.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
                {
                    UpdateConfig(eventForm);
                }

                // Folder presses set PaneLevel directly, using the same prefix_level UID that
                // OpenForm builds.
                if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + Panelevel.Item, EventState.After))
                {
                    eventForm.PaneLevel = Panelevel.Item;
                }

                if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + Panelevel.BusinessPartner, EventState.After))
                {
                    eventForm.PaneLevel = Panelevel.BusinessPartner;
                }

                if (pVal.IsChooseFromList(EditText.ItemDefaultVendor, ChooseFromList.DefaultVendor))
                {
                    // Only the CardCode column of the chosen row is taken.
                    var cardcode = pVal.SelectedObjects.GetValueAsString("CardCode");
                    // Written to the data source rather than to the control's text, so the bound
                    // U_BOY_VEN value is what UpdateConfig later reads.
                    eventForm.EditTexts[EditText.ItemDefaultVendor].SetDatasourceValue(cardcode);
                    // From OK mode the form is switched to update mode, which the press of "1"
                    // requires before UpdateConfig runs. Other modes are left as they are.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }

                if (pVal.IsValidate(EditText.BpDiscount))
                {
                    // Read from the bound data source as a double.
                    var totalDiscount = eventForm.EditTexts[EditText.BpDiscount].GetDataSourceValueAsDouble();
                    // Only values above 100 are refused: 100 passes and 100.5 does not.
                    if (totalDiscount > 100)
                    {
                        Notification.StatusbarError(Translation.TotalDiscountCanNotBeHigherThan100Procentage);
                        // Setting BubbleEvent to false stops the validation, so the entered value
                        // is not accepted until it is corrected.
                        pVal.BubbleEvent = false;
                    }
                }

                if (pVal.IsItemPressed(Button.Export))
                {
                    try
                    {
                        // The user picks the target path. An empty or null result means no file
                        // was chosen, so nothing is exported and no message is shown.
                        var selFile = SaveFileDialog.ChooseFile();
                        if (!string.IsNullOrEmpty(selFile))
                        {
                            // A new controller is created per click. It is given the form and the
                            // chosen path, in that order.
                            var cc = new ImportExportController();
                            cc.ExportToXml(eventForm, selFile);
                            Notification.StatusbarSuccess("Export complete");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one from the dialog, ends in a message box with
                        // the exception text. Nothing is rethrown, so the form stays open.
                        Notification.MessageBox("Error during export (" + ex.Message + ")");
                    }

                }
                if (pVal.IsItemPressed(Button.Import))
                {
                    try
                    {
                        // An empty or null path again means the user chose no file, and the import
                        // is skipped.
                        var selFile = OpenFileDialog.ChooseFile();
                        if (!string.IsNullOrEmpty(selFile))
                        {
                            var cc = new ImportExportController();
                            // Unlike ExportToXml, this call takes the path first and the form
                            // second.
                            cc.ImportFromXml(selFile, eventForm);
                            Notification.StatusbarSuccess("Import complete");
                            // Switching from OK to update mode lets the next press of "1" run
                            // UpdateConfig with whatever the import left in the form.
                            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                            {
                                eventForm.SwitchToUpdate();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are reported the same way as for export and are not rethrown.
                        Notification.MessageBox("Error during import (" + ex.Message + ")");
                    }

                }
            }
        }

        /// <summary>
        /// Answers the menu entry whose UID equals FormType by opening the form in the before
        /// phase, on the business-partner pane.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // A switch with a single case. Other menu UIDs receive only the base handling above.
            switch (pVal.MenuUID)
            {
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #region User methods

        /// <summary>
        /// Builds a Config from the current data-source row and hands it to
        /// ConfigController.UpdateConfiguration. Each U_ name read here must match the binding made
        /// in DesignForm.
        /// </summary>
        private static void UpdateConfig(B1Form eventForm)
        {
            try
            {
                var dbDs = eventForm.DBDatasources["@BOY_DEFAULT_CONFIG"];

                // Check-box fields count as true only when the value is exactly "Y"; any other
                // text, including empty, gives false. Type and issue method pass through as string
                // codes and group-like keys as integers. For example, a blank item-group choice
                // stores "-1" and arrives here as itemGroup -1.
                var item = new ConfigItem(
                    fixedAssetItem: dbDs.GetValueAsString("U_BOY_FIX") == "Y",
                    inventoryItem: dbDs.GetValueAsString("U_BOY_INV") == "Y",
                    salesItem: dbDs.GetValueAsString("U_BOY_SAL") == "Y",
                    purchaseItem: dbDs.GetValueAsString("U_BOY_PUR") == "Y",
                    type: dbDs.GetValueAsString("U_BOY_ART"),
                    phantomItem: dbDs.GetValueAsString("U_BOY_PHA") == "Y",
                    issueMethod: dbDs.GetValueAsString("U_BOY_ISM"),
                    manufacturer: dbDs.GetValueAsInteger("U_BOY_MAN"),
                    shipmentType: dbDs.GetValueAsInteger("U_BOY_SHP"),
                    defaultVendor: dbDs.GetValueAsString("U_BOY_VEN"),
                    purchaseUnit: dbDs.GetValueAsString("U_BOY_PU"),
                    packagePurchaseUnit: dbDs.GetValueAsString("U_BOY_PPU"),
                    packagePurchaseQuantity: dbDs.GetValueAsDouble("U_BOY_PPQ"),
                    customsGroup: dbDs.GetValueAsInteger("U_BOY_CUST"),
                    purchaseTax: dbDs.GetValueAsString("U_BOY_PTAX"),
                    salesUnit: dbDs.GetValueAsString("U_BOY_SU"),
                    packageSalesUnit: dbDs.GetValueAsString("U_BOY_PSU"),
                    packageSalesQuantity: dbDs.GetValueAsDouble("U_BOY_PSQ"),
                    salesTax: dbDs.GetValueAsString("U_BOY_STAX"),
                    warehouseUnit: dbDs.GetValueAsString("U_BOY_WHU"),
                    manageByWarehouse: dbDs.GetValueAsString("U_BOY_MBWH") == "Y",
                    requiredStock: dbDs.GetValueAsDouble("U_BOY_REQ"),
                    minimumStock: dbDs.GetValueAsDouble("U_BOY_MIN"),
                    maximumStock: dbDs.GetValueAsDouble("U_BOY_MAX"),
                    itemGroup: dbDs.GetValueAsInteger("U_BOY_GROUP"),
                    itemGroupAutoPressPopup: dbDs.GetValueAsBoolean("U_BOY_IGAP")
                );

                // Shipment type, groups, price lists and language are read as integers, matching
                // the "0" and "-1" blank keys added in OpenForm. Tax groups, tax types, holidays,
                // project and currency stay strings, with empty meaning blank. Territory
                // description is not on the form and is passed as empty.
                var businesspartner = new ConfigBusinessPartner(
                    type:dbDs.GetValueAsString("U_BOY_FPT"),
                    groupCustomer:dbDs.GetValueAsInteger("U_BOY_FPGC"),
                    groupSupplier:dbDs.GetValueAsInteger("U_BOY_FPSC"),
                    currency:dbDs.GetValueAsString("U_BOY_FPV"),
                    shipmentType:dbDs.GetValueAsInteger("U_BOY_FPFA"),
                    project: dbDs.GetValueAsString("U_BOY_FPPR"),
                    territory: dbDs.GetValueAsString("U_BOY_FPOM"),
                    territoryDescription: string.Empty,
                    interestOnArrears: dbDs.GetValueAsDouble("U_BOY_FPRG"),
                    pricelistCustomer: dbDs.GetValueAsInteger("U_BOY_FPPL"),
                    pricelistSupplier:dbDs.GetValueAsInteger("U_BOY_FPPLS"),
                    discount: dbDs.GetValueAsDouble("U_BOY_FPSR"),
                    creditLimit: dbDs.GetValueAsDouble("U_BOY_FPKM"),
                    commitmentLevel: dbDs.GetValueAsDouble("U_BOY_FPFM"),
                    holidays: dbDs.GetValueAsString("U_BOY_FPHE"),
                    bankCountry: dbDs.GetValueAsString("U_BOY_FPBL"),
                    bankName: dbDs.GetValueAsString("U_BOY_FPBB"),
                    bankAccount: dbDs.GetValueAsString("U_BOY_FPBK"),
                    taxTypeCustomer: dbDs.GetValueAsString("U_BOY_FPMT"),
                    taxGroupCustomer: dbDs.GetValueAsString("U_BOY_FPMG"),
                    taxTypeSupplier: dbDs.GetValueAsString("U_BOY_FPMTL"),
                    taxGroupSupplier: dbDs.GetValueAsString("U_BOY_FPMGL"),
                    languageCode: dbDs.GetValueAsInteger("U_BOY_BPLANG"));

                // The item part and the business-partner part are combined so both are stored in
                // one call.
                var config = new Config(item, businesspartner);

                ConfigController.UpdateConfiguration(config);
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, and only its message appears in the status
                // bar. Nothing is rethrown, so EventItem continues normally after a failed update.
                Log.WriteDefaultLogEntry("Error updating Default data Config. " + ex);
                Notification.StatusbarError("Error updating Default data Config. " + ex.Message);
            }
        }

        #endregion

        #endregion
    }
}
