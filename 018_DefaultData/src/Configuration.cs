/*
 * Defines the string keys for a default configuration as compile-time constants, grouped under
 * nested structs that act only as namespaces and are never instantiated. Tables.Configuration.Uid
 * names the configuration as a whole and also supplies MenuItems.Config, so the menu entry and the
 * configuration share one identifier. Because they are const, the values are copied into every
 * assembly that references them, so changing one requires rebuilding those callers.
 */
namespace DefaultData
{
    /// <summary>
    /// Has no fields or methods of its own, so it serves only as the outer qualifier in paths such
    /// as Tables.Configuration.Fields.ItemType.
    /// </summary>
    public struct Tables
    {
        #region Variables
        #endregion

        #region Enumerations
        #endregion

        #region Methods
        public struct Configuration
        {
            #region Variables
            /// <summary>
            /// MenuItems.Config is assigned from this constant, so changing it also renames that
            /// menu entry.
            /// </summary>
            public const string Uid = "BOY_DEFAULT_CONFIG";
            #endregion

            #region Enumerations
            /// <summary>
            /// Holds 48 keys whose values are all distinct and all start with "BOY_". A new key
            /// should not reuse an existing string, or two names would refer to the same key.
            /// </summary>
            public struct Fields
            {
                #region Variables
                /// <summary>
                /// The Item* constants form one group, and each value uses a short suffix after the
                /// shared prefix.
                /// </summary>
                public const string ItemFixedAssetItem = "BOY_FIX";
                public const string ItemInventoryItem = "BOY_INV";
                public const string ItemSalesItem = "BOY_SAL";
                public const string ItemPurchaseItem = "BOY_PUR";
                public const string ItemType = "BOY_ART";
                public const string ItemPhantomItem = "BOY_PHA";
                public const string ItemIssueMethod = "BOY_ISM";
                public const string ItemManufacturer = "BOY_MAN";
                public const string ItemShipmentType = "BOY_SHP";
                public const string ItemDefaultVendor = "BOY_VEN";
                public const string ItemPurchaseUnit = "BOY_PU";
                public const string ItemPackagePurchaseUnit = "BOY_PPU";
                public const string ItemPackagePurchaseQuantity = "BOY_PPQ";
                public const string ItemCustomsGroup = "BOY_CUST";
                public const string ItemPurchaseTax = "BOY_PTAX";
                public const string ItemSalesUnit = "BOY_SU";
                public const string ItemPackageSalesUnit = "BOY_PSU";
                public const string ItemPackageSalesQuantity = "BOY_PSQ";
                public const string ItemSalesTax = "BOY_STAX";
                public const string ItemWarehouseUnit = "BOY_WHU";
                public const string ItemManageByWarehouse = "BOY_MBWH";
                public const string ItemRequiredStock = "BOY_REQ";
                public const string ItemMinimumStock = "BOY_MIN";
                public const string ItemMaximumStock = "BOY_MAX";
                public const string ItemGroupAutoPress = "BOY_IGAP";
                public const string ItemGroup = "BOY_GROUP";
                /// <summary>
                /// From here on, the Bp* constants form a second group, most of whose values begin
                /// with "BOY_FP". Several values are prefixes of others, such as "BOY_FPPL" and
                /// "BOY_FPPLS", so they must be compared whole.
                /// </summary>
                public const string BpType = "BOY_FPT";
                public const string BpGroupCustomer = "BOY_FPGC";
                public const string BpGroupSupplier = "BOY_FPSC";
                public const string BpCurrency = "BOY_FPV";
                public const string BpShipmentType = "BOY_FPFA";
                public const string BpProject = "BOY_FPPR";
                public const string BpTerritory = "BOY_FPOM";
                public const string BpInterestOnArrears = "BOY_FPRG";
                public const string BpPricelistCustomer = "BOY_FPPL";
                public const string BpPricelistSupplier = "BOY_FPPLS";
                public const string BpDiscount = "BOY_FPSR";
                public const string BpCreditLimit = "BOY_FPKM";
                public const string BpCommitmentLevel = "BOY_FPFM";
                public const string BpHolidays = "BOY_FPHE";
                public const string BpBankCountry = "BOY_FPBL";
                public const string BpBankName = "BOY_FPBB";
                public const string BpBankAccount = "BOY_FPBK";
                public const string BpTaxTypeCustomer = "BOY_FPMT";
                public const string BpTaxGroupCustomer = "BOY_FPMG";
                public const string BpTaxTypeSupplier = "BOY_FPMTL";
                public const string BpTaxGroupSupplier = "BOY_FPMGL";
                public const string BpLanguage = "BOY_BPLANG";
                #endregion
            }

            #endregion

            #region Methods
            #endregion
        }
        #endregion
    }
}
