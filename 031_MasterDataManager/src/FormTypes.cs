/*
 * Holds string constants for form type identifiers by module, for two user tables and their
 * columns, and for menu item identifiers. The nested structs have no instance members and serve
 * only as namespaces, so a value is reached by its full path, such as
 * FormSettingFormTypes.Sales.SalesOrder. Because these are const, their values are copied into
 * calling code at compile time, so callers in other assemblies must be rebuilt after a value
 * changes.
 */
namespace MasterDataManager 
{
    /// <summary>
    /// Identifiers are kept as strings, not numbers, so they are compared as text. The same action
    /// name can carry different values in different modules: Purchasing.GoodsReceipt is "143" while
    /// StockManagement.StockTransactions.GoodsReceipt is "721". Always use the full path.
    /// </summary>
    public struct FormSettingFormTypes
    {
        public struct Banking
        {
            public struct BankStatementsAndReconciliations
            {
                public const string CheckAndRestorePreviousReconciliations= "841";
                public const string ProcessExternalBankStatement= "385";
            }

            /// <summary>
            /// The trailing underscore is needed because C# forbids a member with the same name as
            /// its enclosing type, and this struct holds a constant named Deposit. The same applies
            /// to IncommingPayments_, OutgoingPayments_ and PriceLists_.
            /// </summary>
            public struct Deposit_
            {
                public const string Deposit= "606";
                public const string PostdatedChequeDeposit= "612";
                public const string PostdatedCreditVoucherDeposit= "614";
            }

            public struct IncommingPayments_
            {
                public const string IncommingPayments= "170";
                public const string PaymentsDraftsReport= "655";
            }

            public struct OutgoingPayments_
            {
                public const string CheckForPayment= "854";
                public const string ChequesForPaymentDrafts= "850";
                public const string OutgoingPayments= "426";
            }

        }

        public struct BusinessPartners
        {
            public const string BpMasterData= "134";
        }

        public struct Financials
        {
            public const string JournalEntry= "392";
            public const string JournalEntryUs= "390";
            public const string JournalVouchers= "229";
            public const string RecurringPostings= "670";
            public const string ReverseTransactions= "75";
            public const string TransactionTemplates= "800";
        }

        public struct Mrp
        {
            public const string Forecasts= "65201";
        }

        public struct Production
        {
            public const string BillOfMaterials= "672";
            public const string IssueForProduction= "65213";
            public const string ProductionOrder= "65211";
            public const string ReceiptFromProduction= "65214";
        }

        public struct Purchasing
        {
            public const string ApCreditNote= "181";
            public const string ApDownPaymentInvoice= "65301";
            public const string ApDownPaymentRequest= "65309";
            public const string ApInvoice= "141";
            public const string ApReverseInvoice= "60092";
            public const string GoodsReceipt= "143";
            public const string GoodsReturn= "182";
            public const string LandedCosts= "992";
            public const string PurchaseOrder= "142";
        }

        public struct Sales
        {
            public const string ArCreditNote= "179";
            public const string ArDownPaymentInvoice= "65300";
            public const string ArDownPaymentRequest= "65308";
            public const string ArInvoice= "133";
            public const string ArInvoicePayment= "60090";
            public const string ArReserveInvoice= "60091";
            public const string Delivery= "140";
            public const string Return= "180";
            public const string SalesOrder= "139";
            public const string SalesQuotation= "149";
        }

        public struct SalesOpportunities
        {
            public const string SalesOpportunity= "320";
        }

        public struct StockManagement
        {
            public const string ItemMasterData= "150";
            /// <summary>
            /// This struct sits beside the ItemMasterData constant, so StockManagement holds both
            /// direct constants and further groupings.
            /// </summary>
            public struct PickAndPack
            {
                public const string PickAndPackManager= "81";
                public const string PickList= "85";
            }

            public struct PriceLists_
            {
                public const string PriceLists= "155";
            }

            public struct StockTransactions
            {
                public const string GoodsIssue= "720";
                public const string GoodsReceipt= "721";
                public const string StockReevaluation= "70001";
                public const string StockTransfer= "940";
            }

        }

    }

    /// <summary>
    /// Each table struct pairs the table identifier in Uid with a nested Columns struct of that
    /// table's column names. Code therefore reaches a column as, for example,
    /// Tables.Conditions.Columns.Name.
    /// </summary>
    public struct Tables
    {
        public struct Conditions
        {
            public const string Uid = "BOY_81_CONDITION";
            public struct Columns
            {
                public const string Name = "BOY_NAME";
                public const string Type = "BOY_TYPE";
                public const string Condition = "BOY_CONDITION";
            }
        }

        public struct FormTypes
        {
            public const string Uid = "BOY_81_FORMTYPES";
            public struct Columns
            {
                /// <summary>
                /// Referenced under this exact spelling, so renaming it means changing every
                /// caller.
                /// </summary>
                public const string Catagory = "BOY_CAT";
                public const string FormType = "BOY_FORM";
            }
        }
    }

    /// <summary>
    /// Each value here differs from the others, and all of them share the BOY_81_ prefix that the
    /// table identifiers above also use.
    /// </summary>
    public struct MenuItems
    {
        public const string MasterDataManager = "BOY_81_UTIL";
        public const string FormSettingManager = "BOY_81_FSM";
        public const string AuthorizationManager = "BOY_81_AM";
        public const string BpMasterDataManager = "BOY_81_BPMDM";
        public const string ItemMasterDataManager = "BOY_81_ITMMDM";
        public const string MetaDataManager = "BOY_81_MDM";
    }
}
