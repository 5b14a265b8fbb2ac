namespace DefaultData.LRF {
    /// <summary>
    ///   Een sterk getypte resourceklasse voor het opzoeken van gelokaliseerde tekenreeksen enz.
    /// </summary>
    // Deze klasse is met behulp van de klasse StronglyTypedResourceBuilder
    // gegenereerd van StronglyTypedResourceBuilder.
    // Als u een lid wilt verwijderen, bewerkt u het .ResX-bestand en voert u vervolgens ResGen
    // opnieuw uit met de optie /str, of u maakt het VS-project opnieuw.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translation {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        /// <summary>
        ///   Retourneert de in de cache opgeslagen ResourceManager-instantie die wordt gebruikt door deze klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DefaultData.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overschrijft de CurrentUICulture-eigenschap van de huidige thread voor alle
        ///   resourceopzoekingen met behulp van deze sterk getypte resourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AreaOnlyCustomers {
            get {
                return ResourceManager.GetString("AreaOnlyCustomers", resourceCulture);
            }
        }
        
        internal static string AutoPressPopup {
            get {
                return ResourceManager.GetString("AutoPressPopup", resourceCulture);
            }
        }
        
        internal static string Backflush {
            get {
                return ResourceManager.GetString("Backflush", resourceCulture);
            }
        }
        
        internal static string BankAccount {
            get {
                return ResourceManager.GetString("BankAccount", resourceCulture);
            }
        }
        
        internal static string BankCode {
            get {
                return ResourceManager.GetString("BankCode", resourceCulture);
            }
        }
        
        internal static string BankCountryCode {
            get {
                return ResourceManager.GetString("BankCountryCode", resourceCulture);
            }
        }
        
        internal static string CustomsGroup {
            get {
                return ResourceManager.GetString("CustomsGroup", resourceCulture);
            }
        }
        
        internal static string DefaultDataConfiguration {
            get {
                return ResourceManager.GetString("DefaultDataConfiguration", resourceCulture);
            }
        }
        
        internal static string DefaultVendor {
            get {
                return ResourceManager.GetString("DefaultVendor", resourceCulture);
            }
        }
        
        internal static string ErrorPressingPopup {
            get {
                return ResourceManager.GetString("ErrorPressingPopup", resourceCulture);
            }
        }
        
        internal static string Exempt {
            get {
                return ResourceManager.GetString("Exempt", resourceCulture);
            }
        }
        
        internal static string FixedAsset {
            get {
                return ResourceManager.GetString("FixedAsset", resourceCulture);
            }
        }
        
        internal static string Holidays {
            get {
                return ResourceManager.GetString("Holidays", resourceCulture);
            }
        }
        
        internal static string InterestOnArrearsPercentage {
            get {
                return ResourceManager.GetString("InterestOnArrearsPercentage", resourceCulture);
            }
        }
        
        internal static string InventoryUom {
            get {
                return ResourceManager.GetString("InventoryUom", resourceCulture);
            }
        }
        
        internal static string IssueMethod {
            get {
                return ResourceManager.GetString("IssueMethod", resourceCulture);
            }
        }
        
        internal static string Labor {
            get {
                return ResourceManager.GetString("Labor", resourceCulture);
            }
        }
        
        internal static string Liable {
            get {
                return ResourceManager.GetString("Liable", resourceCulture);
            }
        }
        
        internal static string ManageInventoryByWarehouse {
            get {
                return ResourceManager.GetString("ManageInventoryByWarehouse", resourceCulture);
            }
        }
        
        internal static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        internal static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        internal static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        
        internal static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", resourceCulture);
            }
        }
        
        internal static string PackagingUomPurchasing {
            get {
                return ResourceManager.GetString("PackagingUomPurchasing", resourceCulture);
            }
        }
        
        internal static string PackagingUomSales {
            get {
                return ResourceManager.GetString("PackagingUomSales", resourceCulture);
            }
        }
        
        internal static string PhantomItem {
            get {
                return ResourceManager.GetString("PhantomItem", resourceCulture);
            }
        }
        
        internal static string PurchasingUom {
            get {
                return ResourceManager.GetString("PurchasingUom", resourceCulture);
            }
        }
        
        internal static string QuantityPerPackagingUom {
            get {
                return ResourceManager.GetString("QuantityPerPackagingUom", resourceCulture);
            }
        }
        
        internal static string Regular {
            get {
                return ResourceManager.GetString("Regular", resourceCulture);
            }
        }
        
        internal static string RequiredPurchasingUom {
            get {
                return ResourceManager.GetString("RequiredPurchasingUom", resourceCulture);
            }
        }
        
        internal static string SalesUnit {
            get {
                return ResourceManager.GetString("SalesUnit", resourceCulture);
            }
        }
        
        internal static string TaxGroupCustomer {
            get {
                return ResourceManager.GetString("TaxGroupCustomer", resourceCulture);
            }
        }
        
        internal static string TaxGroupPurchasing {
            get {
                return ResourceManager.GetString("TaxGroupPurchasing", resourceCulture);
            }
        }
        
        internal static string TaxGroupSales {
            get {
                return ResourceManager.GetString("TaxGroupSales", resourceCulture);
            }
        }
        
        internal static string TaxGroupVendor {
            get {
                return ResourceManager.GetString("TaxGroupVendor", resourceCulture);
            }
        }
        
        internal static string TaxTypeCustomer {
            get {
                return ResourceManager.GetString("TaxTypeCustomer", resourceCulture);
            }
        }
        
        internal static string TaxTypeVendor {
            get {
                return ResourceManager.GetString("TaxTypeVendor", resourceCulture);
            }
        }
        
        internal static string TotalDiscountCanNotBeHigherThan100Procentage {
            get {
                return ResourceManager.GetString("TotalDiscountCanNotBeHigherThan100Procentage", resourceCulture);
            }
        }
        
        internal static string TotalDiscountPercentage {
            get {
                return ResourceManager.GetString("TotalDiscountPercentage", resourceCulture);
            }
        }
        
        internal static string Travel {
            get {
                return ResourceManager.GetString("Travel", resourceCulture);
            }
        }
    }
}
