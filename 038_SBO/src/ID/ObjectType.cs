namespace SBO.ID
{
    /// <summary>
    /// This class contains object type values
    /// </summary>
    public abstract class ObjectType
    {
        /// <summary>
        /// Fake value used for opening balance transaction
        /// </summary>
        public const string OpeningBalance = "-2";

        /// <summary>
        /// Fake value used for closing balance transaction
        /// </summary>
        public const string ClosingBalance = "-3";

        /// <summary>
        /// None
        /// </summary>
        public const string None = "-1";

        /// <summary>
        /// User defined object (UDO)
        /// </summary>
        public const string UserDefinedObject = "0";

        /// <summary>
        /// General account
        /// </summary>
        public const string GlAccounts = "1";

        /// <summary>
        /// Business partner
        /// </summary>
        public const string BusinessPartner = "2";

        /// <summary>
        /// Item card
        /// </summary>
        public const string Items = "4";

        /// <summary>
        /// Sales employee
        /// </summary>
        public const string SalesEmployee = "53";

        /// <summary>
        /// Transaction template
        /// </summary>
        public const string TransactionTemplates = "55";

        /// <summary>
        /// Journal entry
        /// </summary>
        public const string JournalEntry = "30";

        /// <summary>
        /// Production loads
        /// </summary>
        public const string LoadingFactors = "62";

        /// <summary>
        /// Recurring transaction
        /// </summary>
        public const string RecurringTransactions = "34";

        /// <summary>
        /// Bill of materials
        /// </summary>
        public const string ProductTree = "66";

        /// <summary>
        /// Check for payment
        /// </summary>
        public const string CheckForPayment = "57";

        /// <summary>
        /// Payment terms
        /// </summary>
        public const string PaymentTermsTypes = "40";

        /// <summary>
        /// Deposit
        /// </summary>
        public const string Deposit = "25";

        /// <summary>
        /// Pre-dated deposit
        /// </summary>
        public const string PreDatedDeposit = "76";

        /// <summary>
        /// Warehouse
        /// </summary>
        public const string Warehouse = "64";

        /// <summary>
        /// Import file
        /// </summary>
        public const string ImportFile = "69";

        /// <summary>
        /// Budget scenario
        /// </summary>
        public const string BudgetSystem = "78";

        /// <summary>
        /// VAT groups
        /// </summary>
        public const string SalesTaxCodes = "128";

        /// <summary>
        /// External application
        /// </summary>
        public const string RunExternalApplications = "86";

        /// <summary>
        /// Payment methods
        /// </summary>
        public const string DueDates = "71";

        /// <summary>
        /// Default setting
        /// </summary>
        public const string UserDefaults = "93";

        /// <summary>
        /// Fiscal year
        /// </summary>
        public const string FinancePeriod = "111";

        /// <summary>
        /// Sales opportunity
        /// </summary>
        public const string SalesOpportunity = "97";

        /// <summary>
        /// Approval stage
        /// </summary>
        public const string ConfirmationLevel = "120";

        /// <summary>
        /// Approval template
        /// </summary>
        public const string ConfirmationTemplates = "121";

        /// <summary>
        /// Approval requests
        /// </summary>
        public const string ConfirmationDocuments = "122";

        /// <summary>
        /// Drafts
        /// </summary>
        public const string Drafts = "112";

        /// <summary>
        /// Stock out
        /// </summary>
        public const string GoodsIssue = "60";

        /// <summary>
        /// Stock in
        /// </summary>
        public const string GoodsReceipt = "59";

        /// <summary>
        /// Projects
        /// </summary>
        public const string ProjectCodes = "63";

        /// <summary>
        /// Contact person
        /// </summary>
        public const string ContactWithCustAndVend = "33";

        /// <summary>
        /// Mobility - journal voucher
        /// </summary>
        public const string JournalVoucher = "28";

        /// <summary>
        /// Profit center
        /// </summary>
        public const string ProfitCenter = "61";

        /// <summary>
        /// Distribution rule
        /// </summary>
        public const string DistributionRules = "62";

        /// <summary>
        /// Outgoing payment
        /// </summary>
        /// <remarks>
        /// This is identical to VendorPayment
        /// </remarks>
        public const string OutgoingPayment = "46";

        /// <summary>
        /// Vendor payment
        /// </summary>
        /// <remarks>
        /// This is identical to OutgoingPayment
        /// </remarks>
        public const string VendorPayment = "46";

        /// <summary>
        /// Receipt
        /// </summary>
        /// <remarks>
        /// This is identical to IncomingPayment
        /// </remarks>
        public const string Receipt = "24";

        /// <summary>
        /// Incoming payment
        /// </summary>
        /// <remarks>
        /// This is identical to Receipt
        /// </remarks>
        public const string IncomingPayment = "24";

        /// <summary>
        /// Sales quotation
        /// </summary>
        public const string Quotation = "23";

        /// <summary>
        /// Sales order
        /// </summary>
        public const string Order = "17";

        /// <summary>
        /// Delivery
        /// </summary>
        public const string DeliveryNotes = "15";

        /// <summary>
        /// Returns
        /// </summary>
        public const string DeliveryNoteReturns = "16";

        /// <summary>
        /// Sales invoice
        /// </summary>
        public const string Invoice = "13";

        /// <summary>
        /// Sales credit note
        /// </summary>
        public const string CreditMemo = "14";

        /// <summary>
        /// Credit note
        /// </summary>
        public const string InvoiceCreditMemo = "14";

        /// <summary>
        /// Purchase quotation
        /// </summary>
        public const string PurchaseQuotation = "540000006";

        /// <summary>
        /// Purchase order
        /// </summary>
        public const string PurchaseOrder = "22";

        /// <summary>
        /// Goods receipt PO
        /// </summary>
        public const string GoodsReceiptPo = "20";

        /// <summary>
        /// Goods return
        /// </summary>
        public const string GoodsReturns = "21";

        /// <summary>
        /// A supplier invoice
        /// </summary>
        public const string PurchaseInvoice = "18";

        /// <summary>
        /// Purchase credit note
        /// </summary>
        /// <remarks>
        /// For SBO 8.81 and newer use the PurchaseCreditMemo const
        /// </remarks>
        [System.Obsolete]
        public const string PurchaseInvoiceCreditMemo = "19";

        /// <summary>
        /// Purchase credit note
        /// </summary>
        /// <remarks>
        /// For SBO 8.8 and older use the PurchaseInvoiceCreditMemo const 
        /// </remarks>
        public const string PurchaseCreditMemo = "19";

        /// <summary>
        /// A/R correction invoice
        /// </summary>
        public const string CorrectionInvoice = "132";

        /// <summary>
        /// Internal warehouse transfer
        /// </summary>
        public const string StockTransfers = "67";

        /// <summary>
        /// WIP
        /// </summary>
        public const string WorkInstructions = "68";

        /// <summary>
        /// Alert template
        /// </summary>
        public const string AlertsTemplate = "80";

        /// <summary>
        /// Group pricing
        /// </summary>
        public const string SpecialPricesForGroups = "85";

        /// <summary>
        /// Catalog number
        /// </summary>
        public const string CustomerVendorCatalogNumber = "73";

        /// <summary>
        /// Sales price
        /// </summary>
        public const string SpecialPrices = "7";

        /// <summary>
        /// Serial number
        /// </summary>
        public const string SerialNumbersForItems = "94";

        /// <summary>
        /// Batch number
        /// </summary>
        public const string ItemBatchNumber = "106";

        /// <summary>
        /// User-defined responses
        /// </summary>
        public const string UserValidValues = "110";

        /// <summary>
        /// User-defined categories for displaying data
        /// </summary>
        public const string UserDisplayCategories = "114";

        /// <summary>
        /// Address format
        /// </summary>
        public const string AddressFormats = "113";

        /// <summary>
        /// Fiscal identifier
        /// </summary>
        public const string Indicator = "138";

        /// <summary>
        /// Cash discount terms
        /// </summary>
        public const string CashDiscount = "133";

        /// <summary>
        /// Delivery details
        /// </summary>
        public const string DeliveryTypes = "49";

        /// <summary>
        /// Tax group
        /// </summary>
        public const string VatGroup = "5";

        /// <summary>
        /// Tax indicator
        /// </summary>
        public const string VatIndicator = "135";

        /// <summary>
        /// Shipping notice
        /// </summary>
        public const string GoodsShipment = "139";

        /// <summary>
        /// Additional cost type
        /// </summary>
        public const string Expensesdefinition = "125";

        /// <summary>
        /// Credit card
        /// </summary>
        public const string CreditCards = "36";

        /// <summary>
        /// Central bank indicator
        /// </summary>
        public const string CentralBankIndicator = "161";

        /// <summary>
        /// Bank code
        /// </summary>
        public const string BpBankAccount = "187";

        /// <summary>
        /// Discount code
        /// </summary>
        public const string DiscountCodes = "3";

        /// <summary>
        /// Payment blocking reason
        /// </summary>
        public const string PaymentBlock = "159";

        /// <summary>
        /// Sales agent
        /// </summary>
        public const string AgentPerson = "177";

        /// <summary>
        /// Interval segment
        /// </summary>
        public const string PeriodIndicator = "184";

        /// <summary>
        /// Holiday
        /// </summary>
        public const string HolidaysTable = "186";

        /// <summary>
        /// Employee
        /// </summary>
        public const string Employee = "171";

        /// <summary>
        /// Predefined text
        /// </summary>
        public const string PredefinedText = "215";

        /// <summary>
        /// Territory
        /// </summary>
        public const string Territory = "200";

        /// <summary>
        /// Users
        /// </summary>
        public const string User = "12";

        /// <summary>
        /// Production order
        /// </summary>
        public const string ProductionOrder = "202";

        /// <summary>
        /// Bill of exchange
        /// </summary>
        public const string BillOfExchange = "181";

        /// <summary>
        /// Bill of exchange transaction
        /// </summary>
        public const string BillOfExchangeTransaction = "182";

        /// <summary>
        /// Address format
        /// </summary>
        public const string AdressFormat = "131";

        /// <summary>
        /// Account segmentation code
        /// </summary>
        public const string AccountsegmentationCode = "143";

        /// <summary>
        /// Electronic reporting format
        /// </summary>
        public const string FileFormat = "183";

        /// <summary>
        /// Stock revaluation
        /// </summary>
        public const string StockRevaluation = "162";

        /// <summary>
        /// Delivery list
        /// </summary>
        public const string PickList = "156";

        /// <summary>
        /// Dunning terms
        /// </summary>
        public const string DunningTerms = "196";

        /// <summary>
        /// Service contract
        /// </summary>
        public const string ServiceContract = "190";

        /// <summary>
        /// Service contract template
        /// </summary>
        public const string ContractTemplate = "170";

        /// <summary>
        /// Installed base
        /// </summary>
        public const string InstallBase = "176";

        /// <summary>
        /// Service call
        /// </summary>
        public const string ServiceCall = "191";

        /// <summary>
        /// Service call solution
        /// </summary>
        public const string ServiceCallSolution = "189";

        /// <summary>
        /// Item group
        /// </summary>
        public const string ItemGroups = "52";

        /// <summary>
        /// Package type
        /// </summary>
        public const string PackageType = "206";

        /// <summary>
        /// Sales forecast
        /// </summary>
        public const string SalesForecast = "198";

        /// <summary>
        /// Payment method
        /// </summary>
        public const string PaymentMethod = "147";

        /// <summary>
        /// Withholding tax type
        /// </summary>
        public const string WithHoldingTax = "178";

        /// <summary>
        /// Returns the object type from a specific form type
        /// </summary>
        /// <param name="formType">form type</param>
        /// <returns>string</returns>
        public static string GetFromFormType(string formType)
        {
            // Maps a form type to its object type. Some cases are written with constants of this
            // class, and those match by the constant's string value, not by its meaning. For
            // example, case CashDiscount matches form type "133" and returns Invoice, and case
            // GoodsShipment matches "139" and returns Order. Renaming or changing such a constant
            // changes which form type is matched.
            switch (formType)
            {
                // Every branch returns one of this class's codes, or a bare "203"/"204" string,
                // and any unlisted form type returns null, so callers must handle null.
                case "179":
                    return CreditMemo;
                case "140":
                    return DeliveryNotes;
                // Both form types give "203", the same value as Sales.DownPayment, and it is
                // written as a literal because the outer class has no constant for it.
                case "65300":
                case "65308":
                    return "203";
                case CashDiscount:
                case "60090":
                case "60091":
                    return Invoice;
                case GoodsShipment:
                    return Order;
                case "149":
                    return Quotation;
                case "180":
                    return DeliveryNoteReturns;
                // ContractTemplate is "170", so form type "170" resolves to Receipt, which is
                // "24", the same code as IncomingPayment.
                case ContractTemplate:
                    return Receipt;
                case "426":
                    // VendorPayment and OutgoingPayment share "46", so the returned value does not
                    // tell which name was meant.
                    return VendorPayment;
                case "651":
                    return ContactWithCustAndVend;
                case "134":
                    return BusinessPartner;
                // Two form types lead to JournalEntry, so this mapping is not one-to-one and
                // cannot be inverted.
                case "392":
                case "390":
                    return JournalEntry;
                case "670":
                    return RecurringTransactions;
                case "393":
                    return JournalVoucher;
                case "60100":
                    return Employee;
                case "150":
                    return Items;
                case "720":
                    return GoodsIssue;
                case "721":
                    return GoodsReceipt;
                case "940":
                    return StockTransfers;
                // SpecialPricesForGroups is "85", so form type "85" and "60020" both give PickList
                // ("156").
                case "60020":
                case SpecialPricesForGroups:
                    return PickList;
                case "65211":
                    return ProductionOrder;
                // BillOfExchange is "181", so form type "181" returns "19" through the obsolete
                // PurchaseInvoiceCreditMemo name. It is the same value as PurchaseCreditMemo.
                case BillOfExchange:
                    return PurchaseInvoiceCreditMemo;
                // Both form types give "204", the same value as Purchase.DownPayment.
                case "65301":
                case "65309":
                    return "204";
                // AccountsegmentationCode is "143", so form type "143" returns GoodsReceiptPo
                // ("20").
                case AccountsegmentationCode:
                    return GoodsReceiptPo;
                // BillOfExchangeTransaction is "182", so form type "182" returns GoodsReturns
                // ("21").
                case BillOfExchangeTransaction:
                    return GoodsReturns;
                case "141":
                case "60092":
                    return PurchaseInvoice;
                // The purchase quotation code "540000006" has a different length and range from
                // the other document codes, so checks on length or number size must not assume
                // short codes.
                case "540000988":
                    return PurchaseQuotation;
                case "142":
                    return PurchaseOrder;
                case "320":
                    return SalesOpportunity;
                case "60110":
                    return ServiceCall;
                case "60126":
                    return ServiceContract;
                case "60120":
                    return ServiceCallSolution;
                case "60150":
                    return InstallBase;
                case "672":
                    return ProductTree;
                default:
                    return null;
            }

        }

        /// <summary>
        /// Returns the object type from a specific form table
        /// </summary>
        /// <param name="table">form table</param>
        /// <returns>string</returns>
        public static string GetFromTable(string table)
        {
            // Maps a header table name to its object type with an exact, case-sensitive match.
            // Names in lowercase or with spaces around them fall through and return null.
            switch (table)
            {
                case "ORIN":
                    return CreditMemo;
                case "ODLN":
                    return DeliveryNotes;
                // "ODPI" and "ODPO" return the literal down payment codes "203" and "204",
                // matching Sales.DownPayment and Purchase.DownPayment.
                case "ODPI":
                    return "203";
                case "OINV":
                    return Invoice;
                case "ORDR":
                    return Order;
                case "OQUT":
                    return Quotation;
                case "ORDN":
                    return DeliveryNoteReturns;
                case "ORCT":
                    return Receipt;
                case "OVPM":
                    return VendorPayment;
                case "OCLG":
                    return ContactWithCustAndVend;
                case "OCRD":
                    return BusinessPartner;
                case "OJDT":
                    return JournalEntry;
                case "ORCR":
                    return RecurringTransactions;
                case "OBTF":
                    return JournalVoucher;
                case "OHEM":
                    return Employee;
                case "OITM":
                    return Items;
                case "OIGE":
                    return GoodsIssue;
                case "OIGN":
                    return GoodsReceipt;
                case "OWTR":
                    return StockTransfers;
                case "OPKL":
                    return PickList;
                case "OWOR":
                    return ProductionOrder;
                // Returns "19" through the obsolete name. The value is the same as
                // PurchaseCreditMemo, so callers comparing against either name get the same
                // result.
                case "ORPC":
                    return PurchaseInvoiceCreditMemo;
                case "ODPO":
                    return "204";
                case "OPDN":
                    return GoodsReceiptPo;
                case "ORPD":
                    return GoodsReturns;
                case "OPCH":
                    return PurchaseInvoice;
                case "OPOR":
                    return PurchaseOrder;
                case "OPQT":
                    return PurchaseQuotation;
                case "OOPR":
                    return SalesOpportunity;
                case "OSCL":
                    return ServiceCall;
                case "OCTR":
                    return ServiceContract;
                case "OINS":
                    return InstallBase;
                case "OSLT":
                    return ServiceCallSolution;
                case "OITT":
                    return ProductTree;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Determines if an object type is a purchase document
        /// </summary>
        /// <param name="objectType">object type</param>
        /// <returns>bool</returns>
        public static bool IsPurchaseDocument(string objectType)
        {
            // The purchase set is the seven codes of the nested Purchase struct, with "204" as a
            // literal and "19" through the obsolete name. Null or unknown codes return false.
            switch (objectType)
            {
                case "204":
                case PurchaseInvoice:
                case PurchaseOrder:
                case PurchaseInvoiceCreditMemo:
                case GoodsReturns:
                case GoodsReceiptPo:
                case PurchaseQuotation:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if an object type is a sales document
        /// </summary>
        /// <param name="objectType">object type</param>
        /// <returns>bool</returns>
        public static bool IsSalesDocument(string objectType)
        {
            // The sales set is the seven codes of the nested Sales struct, with "203" as a
            // literal. It does not overlap the purchase set, so at most one of the two checks is
            // true.
            switch (objectType)
            {
                case "203":
                case DeliveryNotes:
                case Order:
                case DeliveryNoteReturns:
                case CreditMemo:
                case Quotation:
                case Invoice:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if an object type is a sales or purchase document
        /// </summary>
        /// <param name="objectType">object type</param>
        /// <returns>bool</returns>
        public static bool IsSalesOrPurchaseDocument(string objectType)
        {
            // True for exactly the fourteen down payment and marketing document codes of the Sales
            // and Purchase structs. Payments, drafts and journal entries give false.
            return IsSalesDocument(objectType) || IsPurchaseDocument(objectType);
        }

        /// <summary>
        /// Purchase documents
        /// </summary>
        public struct Purchase
        {
            /// <summary>
            /// Purchase quotation
            /// </summary>
            public const string Quotation = "540000006";

            /// <summary>
            /// Purchase order
            /// </summary>
            public const string Order = "22";

            /// <summary>
            /// Goods return
            /// </summary>
            public const string Returns = "21";

            /// <summary>
            /// Goods receipt PO
            /// </summary>
            public const string GoodsReceiptPo = "20";

            /// <summary>
            /// A/P invoice
            /// </summary>
            public const string Invoice = "18";

            /// <summary>
            /// A/P credit memo
            /// </summary>
            public const string CreditMemo = "19";

            /// <summary>
            /// AP down payment
            /// </summary>
            public const string DownPayment = "204";
        }
        /// <summary>
        /// Sales and marketing documents
        /// </summary>
        public struct Sales
        {
            /// <summary>
            /// Sales quotation
            /// </summary>
            public const string Quotation = "23";

            /// <summary>
            /// Sales order
            /// </summary>
            public const string Order = "17";

            /// <summary>
            /// Returns
            /// </summary>
            public const string Returns = "16";

            /// <summary>
            /// Delivery
            /// </summary>
            public const string Delivery = "15";

            /// <summary>
            /// AR invoice
            /// </summary>
            public const string Invoice = "13";

            /// <summary>
            /// AR credit memo
            /// </summary>
            public const string CreditMemo = "14";

            /// <summary>
            /// AR down payment
            /// </summary>
            public const string DownPayment = "203";
        }
    }
}
