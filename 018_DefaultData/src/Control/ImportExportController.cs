/*
 * Moves the default-data configuration between an open form and an XML file. Export reads the
 * business-partner and item halves of the form's current record into a Config and writes each
 * field as a child element of a BOY_B1_DEFAULTDATA root. Import starts from empty defaults,
 * overwrites each field whose element it finds, checks coded values against lookup tables and
 * reports unknown ones in one message box, then fills the form's @BOY_DEFAULT_CONFIG data source.
 * Reader and writer share the element names in XmlStructure, which is what lets an exported file
 * be read back.
 */
namespace DefaultData.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    using DefaultData.LRF;
    using DefaultData.Model;

    using SBO.QuariFen.LRF;
    using static SBO.Businesslogic.ValidValuesHelper;
    using SBO.DataAccess;
    using SBO.DI;
    using static SBO.DI.B1BusinessObjects;
    using SBO.UI;
    using SBO.UI.FormItems;

    internal class ImportExportController
    {
        /// <summary>
        /// Element names of the XML format. Renaming a constant changes the format in both
        /// directions, and older files then lose that field on import without an error, because
        /// unmatched elements are ignored.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// Import searches for this name anywhere in the document, not only as the document
            /// element, and reads the first match.
            /// </summary>
            public const string Root = "BOY_B1_DEFAULTDATA";

            public const string BpGroupSupplier = "BpGroupSupplier";
            public const string BpHolidays = "BpHolidays";
            public const string BpGroupCustomer = "BpGroupCustomer";
            public const string BpInterestOnArrears = "BpInterestOnArrears";

            public const string ItemCustomsGroup = "ItemCustomsGroup";
            public const string BpPricelistCustomer = "BpPricelistCustomer";
            public const string BpType = "BpType";
            public const string BpLanguage = "BpLanguage";
            public const string BpTaxGroupCustomer = "BpTaxGroupCustomer";
            public const string BpTaxGroupSupplier = "BpTaxGroupSupplier";
            public const string BpPricelistSupplier = "BpPricelistSupplier";
            public const string BpProject = "BpProject";
            public const string BpShipmentType = "BpShipmentType";
            public const string ItemDefaultVendor = "ItemDefaultVendor";
            public const string ItemFixedAssetItem = "ItemFixedAssetItem";
            public const string BpTaxTypeCustomer = "BpTaxTypeCustomer";
            public const string BpTaxTypeSupplier = "BpTaxTypeSupplier";
            public const string BpTerritory = "BpTerritory";

            public const string ItemRequiredStock = "ItemRequiredStock";
            public const string ItemShipmentType = "ItemShipmentType";
            public const string ItemSalesUnit = "ItemSalesUnit";
            public const string ItemType = "ItemType";
            public const string ItemSalesItem = "ItemSalesItem";
            public const string ItemSalesTax = "ItemSalesTax";
            public const string ItemPhantomItem = "ItemPhantomItem";
            public const string ItemPackageSalesUnit = "ItemPackageSalesUnit";
            public const string ItemPurchaseUnit = "ItemPurchaseUnit";
            public const string ItemPurchaseItem = "ItemPurchaseItem";
            public const string ItemPurchaseTax = "ItemPurchaseTax";
            /// <summary>
            /// The element text is shorter than the constant name; files carry
            /// "ItemPackagePurchaseQuant", so this string has to stay as it is for existing files
            /// to import.
            /// </summary>
            public const string ItemPackagePurchaseQuantity = "ItemPackagePurchaseQuant";
            public const string ItemInventoryItem = "ItemInventoryItem";
            public const string ItemPackagePurchaseUnit = "ItemPackagePurchaseUnit";
            public const string ItemPackageSalesQuantity = "ItemPackageSalesQuantity";
            public const string ItemIssueMethod = "ItemIssueMethod";
            public const string ItemManageByWarehouse = "ItemManageByWarehouse";
            public const string ItemManufacturer = "ItemManufacturer";
            public const string ItemMaximumStock = "ItemMaximumStock";
            public const string ItemMinimumStock = "ItemMinimumStock";
            public const string ItemGroup = "ItemGroup";
            public const string ItemGroupAutopress = "ItemGroupAutopress";

            public const string BpBankAccount = "BpBankAccount";
            public const string BpBankName = "BpBankName";
            public const string BpBankCountry = "BpBankCountry";
            public const string BpCommitmentLevel = "BpCommitmentLevel";
            public const string BpCurrency = "BpCurrency";
            public const string BpCreditLimit = "BpCreditLimit";
            public const string BpDiscount = "BpDiscount";

            public const string ItemWarehouseUnit = "ItemWarehouseUnit";
        }

        /// <summary>
        /// Both halves come from the current record of the same form, each generated for its own
        /// type.
        /// </summary>
        private Config GetFormData(B1Form eventForm)
        {
            ConfigItem configItem = B1DBDatasource.ObjectGenerator<ConfigItem>.GetCurrentRecord(eventForm);
            ConfigBusinessPartner configBp = B1DBDatasource.ObjectGenerator<ConfigBusinessPartner>.GetCurrentRecord(eventForm);
            return new Config(configItem, configBp);
        }

        /// <summary>
        /// Any failure, from validation or from filling the data source, is rethrown with its
        /// message wrapped as "Error setting data (...)".
        /// </summary>
        private void SetFormData(B1Form eventForm, Config config)
        {
            try
            {
                // Validation only shows a message box and returns; it does not stop the import, so
                // the form is filled even when some values are unknown.
                this.ValidateValidValues(config);

                // Both halves write into this one data source, business partner first and item
                // second; the key must match the data source name on the form.
                B1DBDatasource ds = eventForm.DBDatasources["@BOY_DEFAULT_CONFIG"];
                ds.FillFromObject(config.BusinessPartner);
                ds.FillFromObject(config.Item);
                eventForm.Update();
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Collects the message of every failed check rather than stopping at the first, so the
        /// user sees all unknown codes in one box.
        /// </summary>
        private void ValidateValidValues(Config config)
        {
            string errorMsg = string.Empty;

            // Integer codes become invariant-culture strings so they can be looked up among the
            // string keys; a code of 0 counts as unset and passes.
            errorMsg += ImportExportController.CheckValueExist(Common.BpGroups, config.BusinessPartner.GroupCustomer.ToString(CultureInfo.InvariantCulture), SboTranslation.BpGroup);
            errorMsg += ImportExportController.CheckValueExist(Common.BpSupplierGroups, config.BusinessPartner.GroupSupplier.ToString(CultureInfo.InvariantCulture), SboTranslation.SupplierGroup);
            errorMsg += ImportExportController.CheckValueExist(Common.Currencies, config.BusinessPartner.Currency, SboTranslation.Currency);
            errorMsg += ImportExportController.CheckValueExist(Common.ShippingTypes, config.BusinessPartner.ShipmentType.ToString(CultureInfo.InvariantCulture), SboTranslation.ShippingType);

            // Territory is checked through Territories instead of a dictionary. A non-numeric
            // territory makes Convert.ToInt32 throw, which SetFormData wraps as "Error setting
            // data", and the form is then not filled.
            if (!string.IsNullOrEmpty(config.BusinessPartner.Territory) && !Territories.Exist(Convert.ToInt32(config.BusinessPartner.Territory)))
            {
                errorMsg += string.Format("{0} value does not exist {1}", Translation.AreaOnlyCustomers, Environment.NewLine);
            }

            errorMsg += ImportExportController.CheckValueExist(Common.Projects, config.BusinessPartner.Project, SboTranslation.Project);
            errorMsg += ImportExportController.CheckValueExist(Common.Holidays, config.BusinessPartner.Holidays, Translation.Holidays);

            // Only the keys matter to CheckValueExist, so the allowed tax types are "Y", "N" and
            // "E". Empty values are skipped before the lookup.
            Dictionary<string, string> taxTypes = new Dictionary<string, string>()
                                                      {
                                                          { string.Empty, string.Empty }, 
                                                          { "Y", Translation.Liable }, 
                                                          { "N", Translation.Exempt },
                                                          { "E", SboTranslation.Eu }
                                                      };

            errorMsg += ImportExportController.CheckValueExist(taxTypes, config.BusinessPartner.TaxTypeCustomer, Translation.TaxTypeCustomer);
            errorMsg += ImportExportController.CheckValueExist(taxTypes, config.BusinessPartner.TaxTypeSupplier, Translation.TaxTypeVendor);
            errorMsg += ImportExportController.CheckValueExist(Common.TaxGroupsSales, config.BusinessPartner.TaxGroupCustomer, Translation.TaxGroupCustomer);
            errorMsg += ImportExportController.CheckValueExist(Common.TaxGroupsPurchase, config.BusinessPartner.TaxGroupSupplier, Translation.TaxGroupVendor);
            // Customer and supplier use the same price-list table; only the label in the message
            // differs.
            errorMsg += ImportExportController.CheckValueExist(Common.Pricelists, config.BusinessPartner.PricelistCustomer.ToString(CultureInfo.InvariantCulture), string.Format("{0} - {1}", SboTranslation.PriceList, SboTranslation.Customer));
            errorMsg += ImportExportController.CheckValueExist(Common.Pricelists, config.BusinessPartner.PricelistSupplier.ToString(CultureInfo.InvariantCulture), string.Format("{0} - {1}", SboTranslation.PriceList, SboTranslation.Supplier));

            // The item shipment type is checked against the same shipping-type table as the
            // business-partner one.
            errorMsg += ImportExportController.CheckValueExist(Common.ShippingTypes, config.Item.ShipmentType.ToString(CultureInfo.InvariantCulture), SboTranslation.ShippingType);
            errorMsg += ImportExportController.CheckValueExist(Common.Manufacturers, config.Item.Manufacturer.ToString(CultureInfo.InvariantCulture), Translation.Manufacturer);
            errorMsg += ImportExportController.CheckValueExist(Common.TaxGroupsSales, config.Item.SalesTax, Translation.TaxGroupSales);
            errorMsg += ImportExportController.CheckValueExist(Common.TaxGroupsPurchase, config.Item.PurchaseTax, Translation.TaxGroupPurchasing);
            errorMsg += ImportExportController.CheckValueExist(Common.CustomsGroups, config.Item.CustomsGroup.ToString(CultureInfo.InvariantCulture), Translation.CustomsGroup);
            // Checked only when positive, because the empty default is -1 and CheckValueExist
            // skips only empty, "0" and "0.0"; without this guard -1 would be reported as unknown.
            if (config.BusinessPartner.LanguageCode > 0)
            {
                errorMsg += ImportExportController.CheckValueExist(Common.Languages, config.BusinessPartner.LanguageCode.ToString(CultureInfo.InvariantCulture), SboTranslation.Language);   
            }
            errorMsg += ImportExportController.CheckValueExist(Common.ItemGroups, config.Item.ItemGroup.ToString(CultureInfo.InvariantCulture), SboTranslation.ItemGroup);

            // An empty message means every check passed, and nothing is shown.
            if (!string.IsNullOrEmpty(errorMsg))
            {
                Notification.MessageBox(errorMsg);
            }
        }

        /// <summary>
        /// Returns a one-line error when a value is set but is not a key of validValues, and an
        /// empty string otherwise. Empty, "0" and "0.0" count as unset and always pass. Example:
        /// value "7" with keys {"1","2"} and name "Currency" gives "Currency value does not exist "
        /// plus a newline, while value "0" gives an empty string whatever the keys. Keys are
        /// matched with the dictionary's own comparer.
        /// </summary>
        private static string CheckValueExist(Dictionary<string, string> validValues, string value, string name)
        {
            if (!string.IsNullOrEmpty(value) && value != "0" && value != "0.0" && validValues.ContainsKey(value) == false)
            {
                return string.Format("{0} value does not exist {1}", name, Environment.NewLine);
            }

            return string.Empty;
        }

        /// <summary>
        /// Each field with no element in the file keeps its value from the empty objects, so a
        /// partial file still yields a complete Config. Any exception inside, including an
        /// unparsable number or a missing root, reaches the caller as "Error parsing XML File
        /// (...)".
        /// </summary>
        private Config GetXmlData(string path)
        {
            Config config = new Config(ConfigItem.GetEmptyObject(), ConfigBusinessPartner.GetEmptyObject());

            try
            {
                // Load File
                XmlDataDocument xmlDoc = new XmlDataDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched while it loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(path);
                // GetElementsByTagName searches the whole tree, so the root may also sit inside
                // another wrapper element.
                if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count != 0)
                {
                    XmlNode xmlNodeRoot = xmlDoc.GetElementsByTagName(XmlStructure.Root)[0];

                    // Parse
                    for (int i = 0; i < xmlNodeRoot.ChildNodes.Count; i++)
                    {
                        // InnerText joins all text inside the element. An empty element gives an
                        // empty string, which the Convert calls reject for numeric fields, so the
                        // whole import fails.
                        string testNodeValue = xmlNodeRoot.ChildNodes[i].InnerText;
                        switch (xmlNodeRoot.ChildNodes[i].Name)
                        {
                            case XmlStructure.BpBankAccount:
                                config.BusinessPartner.BankAccount = testNodeValue;
                                break;
                            case XmlStructure.BpBankCountry:
                                config.BusinessPartner.BankCountry = testNodeValue;
                                break;
                            case XmlStructure.BpBankName:
                                config.BusinessPartner.BankName = testNodeValue;
                                break;
                            case XmlStructure.BpCommitmentLevel:
                                // Doubles are parsed with the invariant culture to match the
                                // writer, so "1234.5" reads as 1234.5 whatever the machine's
                                // locale.
                                config.BusinessPartner.CommitmentLevel = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpCreditLimit:
                                config.BusinessPartner.CreditLimit = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpCurrency:
                                config.BusinessPartner.Currency = testNodeValue;
                                break;
                            case XmlStructure.BpDiscount:
                                config.BusinessPartner.Discount = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpGroupCustomer:
                                config.BusinessPartner.GroupCustomer = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpGroupSupplier:
                                config.BusinessPartner.GroupSupplier = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpHolidays:
                                config.BusinessPartner.Holidays = testNodeValue;
                                break;
                            case XmlStructure.BpInterestOnArrears:
                                config.BusinessPartner.InterestOnArrears = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpPricelistCustomer:
                                config.BusinessPartner.PricelistCustomer = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpPricelistSupplier:
                                config.BusinessPartner.PricelistSupplier = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpProject:
                                config.BusinessPartner.Project = testNodeValue;
                                break;
                            case XmlStructure.BpShipmentType:
                                config.BusinessPartner.ShipmentType = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpTaxGroupCustomer:
                                config.BusinessPartner.TaxGroupCustomer = testNodeValue;
                                break;
                            case XmlStructure.BpTaxGroupSupplier:
                                config.BusinessPartner.TaxGroupSupplier = testNodeValue;
                                break;
                            case XmlStructure.BpTaxTypeCustomer:
                                config.BusinessPartner.TaxTypeCustomer = testNodeValue;
                                break;
                            case XmlStructure.BpTaxTypeSupplier:
                                config.BusinessPartner.TaxTypeSupplier = testNodeValue;
                                break;
                            case XmlStructure.BpTerritory:
                                config.BusinessPartner.Territory = testNodeValue;
                                break;
                            case XmlStructure.BpType:
                                config.BusinessPartner.Type = testNodeValue;
                                break;

                            case XmlStructure.BpLanguage:
                                config.BusinessPartner.LanguageCode = Convert.ToInt32(testNodeValue);
                                break;

                            case XmlStructure.ItemCustomsGroup:
                                config.Item.CustomsGroup = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemDefaultVendor:
                                config.Item.DefaultVendor = testNodeValue;
                                break;
                            case XmlStructure.ItemFixedAssetItem:
                                // A flag is true only for the exact text "Y"; "N", "y", an empty
                                // string or anything else gives false.
                                config.Item.FixedAssetItem = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemInventoryItem:
                                config.Item.InventoryItem = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemIssueMethod:
                                config.Item.IssueMethod = testNodeValue;
                                break;
                            case XmlStructure.ItemManageByWarehouse:
                                config.Item.ManageByWarehouse = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemManufacturer:
                                config.Item.Manufacturer = Convert.ToInt32(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemMaximumStock:
                                config.Item.MaximumStock = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemMinimumStock:
                                config.Item.MinimumStock = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackagePurchaseQuantity:
                                config.Item.PackagePurchaseQuantity = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackagePurchaseUnit:
                                config.Item.PackagePurchaseUnit = testNodeValue;
                                break;
                            case XmlStructure.ItemPackageSalesQuantity:
                                config.Item.PackageSalesQuantity = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackageSalesUnit:
                                config.Item.PackageSalesUnit = testNodeValue;
                                break;
                            case XmlStructure.ItemPhantomItem:
                                config.Item.PhantomItem = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemPurchaseItem:
                                config.Item.PurchaseItem = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemPurchaseTax:
                                config.Item.PurchaseTax = testNodeValue;
                                break;
                            case XmlStructure.ItemPurchaseUnit:
                                config.Item.PurchaseUnit = testNodeValue;
                                break;
                            case XmlStructure.ItemRequiredStock:
                                config.Item.RequiredStock = Convert.ToDouble(testNodeValue, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemSalesItem:
                                config.Item.SalesItem = testNodeValue == "Y";
                                break;
                            case XmlStructure.ItemSalesTax:
                                config.Item.SalesTax = testNodeValue;
                                break;
                            case XmlStructure.ItemSalesUnit:
                                config.Item.SalesUnit = testNodeValue;
                                break;
                            case XmlStructure.ItemShipmentType:
                                config.Item.ShipmentType = Convert.ToInt32(testNodeValue);
                                break;
                            case XmlStructure.ItemType:
                                config.Item.Type = testNodeValue;
                                break;
                            case XmlStructure.ItemWarehouseUnit:
                                config.Item.WarehouseUnit = testNodeValue;
                                break;
                            case XmlStructure.ItemGroup:
                                config.Item.ItemGroup = Convert.ToInt32(testNodeValue);
                                break;
                            case XmlStructure.ItemGroupAutopress:
                                config.Item.ItemGroupAutoPressPopup = testNodeValue == "Y";
                                break;
                            // Unknown element names are skipped. When an element repeats, the
                            // later one wins, because each case simply overwrites the field.
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Thrown inside the try, so the caller sees it wrapped as "Error parsing XML
                    // File (XML File does not appear ...)".
                    throw new Exception("XML File does not appear to be a valid Default Data Configuration");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }

            return config;
        }

        /// <summary>
        /// Writes every stored field as an element, in this fixed order. TerritoryDescription has
        /// no element, so it is neither exported nor imported. Text is encoded with
        /// Encoding.Default, so non-ASCII characters depend on the machine's code page.
        /// </summary>
        private void SetXmlData(string path, Config config)
        {
            // An existing file at path is replaced.
            XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.Default) { Formatting = Formatting.Indented };

            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);

            writer.WriteElementString(XmlStructure.BpBankAccount, config.BusinessPartner.BankAccount);
            writer.WriteElementString(XmlStructure.BpBankCountry, config.BusinessPartner.BankCountry);
            writer.WriteElementString(XmlStructure.BpBankName, config.BusinessPartner.BankName);
            // Numbers are written in the invariant culture to match the invariant parse on import:
            // 1234.5 is written "1234.5", never "1234,5".
            writer.WriteElementString(XmlStructure.BpCommitmentLevel, config.BusinessPartner.CommitmentLevel.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpCreditLimit, config.BusinessPartner.CreditLimit.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpCurrency, config.BusinessPartner.Currency);
            writer.WriteElementString(XmlStructure.BpDiscount, config.BusinessPartner.Discount.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpGroupCustomer, config.BusinessPartner.GroupCustomer.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpGroupSupplier, config.BusinessPartner.GroupSupplier.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpHolidays, config.BusinessPartner.Holidays);
            writer.WriteElementString(XmlStructure.BpInterestOnArrears, config.BusinessPartner.InterestOnArrears.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpPricelistCustomer, config.BusinessPartner.PricelistCustomer.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpPricelistSupplier, config.BusinessPartner.PricelistSupplier.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpProject, config.BusinessPartner.Project);
            writer.WriteElementString(XmlStructure.BpShipmentType, config.BusinessPartner.ShipmentType.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.BpTaxGroupCustomer, config.BusinessPartner.TaxGroupCustomer);
            writer.WriteElementString(XmlStructure.BpTaxGroupSupplier, config.BusinessPartner.TaxGroupSupplier);
            writer.WriteElementString(XmlStructure.BpTaxTypeCustomer, config.BusinessPartner.TaxTypeCustomer);
            writer.WriteElementString(XmlStructure.BpTaxTypeSupplier, config.BusinessPartner.TaxTypeSupplier);
            // The stored territory code is written, not its description.
            writer.WriteElementString(XmlStructure.BpTerritory, config.BusinessPartner.Territory);
            writer.WriteElementString(XmlStructure.BpType, config.BusinessPartner.Type);
            // The default -1 is written as "-1" and reads back unchanged.
            writer.WriteElementString(XmlStructure.BpLanguage, config.BusinessPartner.LanguageCode.ToString(CultureInfo.InvariantCulture));

            writer.WriteElementString(XmlStructure.ItemCustomsGroup, config.Item.CustomsGroup.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemDefaultVendor, config.Item.DefaultVendor);
            // Flags are written as "Y" or "N", and the reader turns only "Y" back into true.
            writer.WriteElementString(XmlStructure.ItemFixedAssetItem, config.Item.FixedAssetItem ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemInventoryItem, config.Item.InventoryItem ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemIssueMethod, config.Item.IssueMethod);
            writer.WriteElementString(XmlStructure.ItemManageByWarehouse, config.Item.ManageByWarehouse ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemManufacturer, config.Item.Manufacturer.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemMaximumStock, config.Item.MaximumStock.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemMinimumStock, config.Item.MinimumStock.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemPackagePurchaseQuantity, config.Item.PackagePurchaseQuantity.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemPackagePurchaseUnit, config.Item.PackagePurchaseUnit);
            writer.WriteElementString(XmlStructure.ItemPackageSalesQuantity, config.Item.PackageSalesQuantity.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemPackageSalesUnit, config.Item.PackageSalesUnit);
            writer.WriteElementString(XmlStructure.ItemPhantomItem, config.Item.PhantomItem ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemPurchaseItem, config.Item.PurchaseItem ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemPurchaseTax, config.Item.PurchaseTax);
            writer.WriteElementString(XmlStructure.ItemPurchaseUnit, config.Item.PurchaseUnit);
            writer.WriteElementString(XmlStructure.ItemRequiredStock, config.Item.RequiredStock.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemSalesItem, config.Item.SalesItem ? "Y" : "N");
            writer.WriteElementString(XmlStructure.ItemSalesTax, config.Item.SalesTax);
            writer.WriteElementString(XmlStructure.ItemSalesUnit, config.Item.SalesUnit);
            writer.WriteElementString(XmlStructure.ItemShipmentType, config.Item.ShipmentType.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemType, config.Item.Type);
            writer.WriteElementString(XmlStructure.ItemWarehouseUnit, config.Item.WarehouseUnit);
            writer.WriteElementString(XmlStructure.ItemGroup, config.Item.ItemGroup.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.ItemGroupAutopress, config.Item.ItemGroupAutoPressPopup ? "Y" : "N");

            // WriteEndDocument closes the root element that is still open before the output is
            // flushed and the file closed.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Form to file: the form's current values are saved without any validation.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            Config config = this.GetFormData(eventForm);
            this.SetXmlData(path, config);
        }

        /// <summary>
        /// File to form: a parse error stops the import before the form is touched, while unknown
        /// coded values are only reported and the form is still filled.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm)
        {
            Config config = this.GetXmlData(path);
            this.SetFormData(eventForm, config);
        }
    }
}
