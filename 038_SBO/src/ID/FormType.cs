/*
 * Collects form-type codes as string constants, grouped by nested structs that follow a menu-like
 * path such as Sales.Order or Administration.Setup.General.Users, together with helpers that use
 * them. IsSalesDocument and IsPurchaseDocument test a code against fixed sets of these constants,
 * IsSalesOrPurchaseDocument combines the two, and GetFromTable maps a table name to the code of
 * the form for that table. Comparison is exact string equality, so a code with other casing or
 * extra spaces matches nothing. Several groups repeat the same code, so a code alone does not
 * always show which group it came from.
 */
using SAPbouiCOM;

namespace SBO.ID
{
    /// <summary>
    /// Its members are all static, so they are used through the type name, as in
    /// FormType.Sales.Order.
    /// </summary>
    public abstract class FormType
    {
        
        /// <summary>
        /// Codes for forms outside any menu group; as const strings they are fixed at compile time
        /// and can serve as switch case labels, which is how the helpers below use the grouped
        /// ones.
        /// </summary>
        public const string SerialNumberSelection = "25";
        public const string BatchNumberSelection = "42";
        public const string FreightCharges = "3007";
        public const string Translations = "60422";
        public const string MessageBox = "0";
        public const string MainMenu = "169";
        public const string FormSettingsNormal = "998";
        public const string MessagesAndAlerts = "198";
        public const string PaymentMeansIn = "146";
        public const string PaymentMeansOut = "196";
        public const string Calendar = "40005";
        public const string DocumentTransferWizard = "425";
        public const string OpeningAndClosingRemarks = "60072";
        public const string ProcurementConfirmationWizard = "540010007";

        /// <summary>
        /// Nested structs here only group constants; they hold no instance data, and each constant
        /// is reached by its full path, as in FormType.Administration.ChooseCompany.
        /// </summary>
        public struct Administration
        {
            public const string ChooseCompany = "820";
            public const string ChooseCompanyNew = "70";
            public const string ChooseCompanyNewPostingPeriod = "636";
            public const string AlertManagement = "202";

            public struct SystemInitialization
            {
                public const string CompanyDetails = "136";
                public const string PrintPreferences = "183";
                /// <summary>
                /// Declared static rather than const, so unlike its neighbours it is a writable
                /// field read at run time and cannot be used as a switch case label.
                /// </summary>
                public static string PostingPeriods = "1596";

                public struct Authorisations
                {
                    public const string DataOwnershipAuthorisation = "60214";
                    public const string DataOwnershipExceptions = "60215";

                    public struct AdditionalAuthorizationCreator
                    {
                        public const string Header = "60750";
                        public const string AdditionalAuthorizationformId = "60751";
                    }

                    public struct GeneralAuthorisations
                    {
                        public const string Header = "951";
                        public const string EncryptionTable = "989";
                    }
                }

                public struct DocumentNumbering
                {
                    /// <summary>
                    /// Header has the same code as GeneralSettings.Header, so a form with this code
                    /// matches both names.
                    /// </summary>
                    public const string Header = "138";
                    public const string NameChange = "427";
                    public const string SeriesSetup = "185";
                }

                public struct DocumentSettings
                {
                    public const string Header = "228";
                }

                public struct GeneralSettings
                {
                    public const string Header = "138";
                }

                /// <summary>
                /// Selection-criteria forms and the forms they lead to carry separate, unrelated
                /// codes, so one cannot be derived from the other.
                /// </summary>
                public struct OpeningBalances
                {
                    public const string GlAccountsOpeningBalances = "168";
                    public const string GlAccountsOpeningBalancesSelectionCriteria = "923";
                    public const string BpOpeningBalances = "430";
                    public const string BpOpeningBalancesSelectionCriteria = "922";
                    public const string OpeningBalance1099SelectionCriteria = "3907";
                    public const string R1099OpeningBalance = "3908";
                }
            }

            public struct AddOns
            {
                public const string AddOnManager = "60059";

                public struct AddOnAdministration
                {
                    public const string Header = "60058";
                    public const string Registration = "60057";
                    public const string SendNotification = "10060554";
                }
            }

            public struct ApprovalProcedures
            {
                public const string ApprovalStages = "50101";
                public const string ApprovalTemplates = "50102";
                public const string ApprovalStatusReport = "50104";
                public const string ApprovalDecisionReport = "50107";
            }

            public struct ExchangeRatesAndIndexes
            {
                public const string Header = "866";
                public const string SetRateForSelectionCriteria = "8661";
            }

            public struct License
            {
                public const string LicenseAdministration = "60070";
                public const string AddOnIdentifierGenerator = "60021";
            }

            public struct Setup
            {
                public struct BusinessPartner
                {
                    public const string CustomerGroups = "174";
                }

                public struct Financials
                {
                    /// <summary>
                    /// Same pair of codes as FormType.Financials.EditChartOfAccounts, reached here
                    /// under the setup path.
                    /// </summary>
                    public const string EditChartOfAccountsSelectionCriteria = "751";
                    public const string EditChartOfAccounts = "750";
                    public const string GlAccountDetermination = "10000010";
                    public const string GlAccountDeterminationControlAccounts = "60200";
                    public const string AccountSegmentation = "64";
                    public const string Currencies = "148";
                    public const string TransactionCodes = "710";
                    public const string Projects = "711";
                    public const string PeriodIndicators = "65100";
                    public const string R1099Table = "779";
                    public const string DoubtfullDebts = "8018";

                    public struct TaxUs
                    {
                        public const string SalesTaxJuristrictionTypes = "713";
                        public const string SalesTaxJuristrictionsSelectionCriteria = "50";
                        public const string SalesTaxJuristrictions = "712";
                        public const string SalesTaxCodes = "51";
                    }
                }

                public struct General
                {
                    public const string PasswordAdministration = "12000005";
                    public const string Users = "20700";
                    public const string UserDefaults = "153";
                    public const string ChangePassword = "20701";
                    public const string SalesEmployee = "666";
                    public const string Territories = "20605";
                    public const string CommissionGroups = "664";
                    public const string PredefinedText = "60071";
                    public const string Languages = "60421";
                    public const string Freight = "890";
                }

                public struct Inventory
                {
                    public const string ItemGroups = "63";
                }
            }

            public struct Utilities
            {
                public const string UpdateControlReport = "5003";

                public struct CheckDocumentNumbering
                {
                    public const string SelectionCriteria = "520";
                    public const string Result = "530";
                }

                public struct PeriodEndClosing
                {
                    public const string SelectionCriteria = "60410";
                    public const string Result = "60414";
                    public const string Settings = "60411";
                }
            }
        }

        /// <summary>
        /// Groups reconciliation, printing and payment forms; only the two payment codes are
        /// returned by GetFromTable.
        /// </summary>
        public struct Banking
        {
            public struct BankStatementsAndReconciliations
            {
                public struct Reconciliation
                {
                    public const string SelectionCriteria = "386";
                }
            }

            /// <summary>
            /// Banking, Purchasing and Sales each define DocumentPrinting with the same two codes,
            /// so a print form's code does not show which of the three groups it belongs to.
            /// </summary>
            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            /// <summary>
            /// IncommingPayments and OutgoingPayments below are what GetFromTable returns for the
            /// incoming and outgoing payment tables.
            /// </summary>
            public struct IncommingPaymentsHeader
            {
                public const string IncommingPayments = "170";
            }

            public struct OutgoingPaymentsHeader
            {
                public const string OutgoingPayments = "426";
            }

            public struct PaymentSystem
            {
                public const string PaymentWizard = "504";
            }
        }

        public struct BusinessPartners
        {
            public const string BusinessPartnersMasterData = "134";
            public const string Activity = "651";
            public struct InternalReconciliations
            {
                public const string Reconciliation = "9459";
            }
        }

        /// <summary>
        /// Codes of choose-from-list forms, kept apart from the master-data forms of the same
        /// objects; BusinessPartner here is a different code from
        /// BusinessPartners.BusinessPartnersMasterData.
        /// </summary>
        public struct ChooseFromList
        {
            public const string Udo = "9999";
            public const string BusinessPartner = "10001";
            public const string Items = "10003";
            public const string DistributionRules = "10061";
        }

        /// <summary>
        /// JournalEntry and JournalEntryUs are two codes for journal entries; GetFromTable chooses
        /// between them by the company's localization.
        /// </summary>
        public struct Financials
        {
            public const string JournalEntry = "392";
            public const string JournalEntryUs = "390";
            public const string PostingTemplates = "800";
            public const string RecurringPostings = "670";

            public struct ChartOfAccount
            {
                public const string Header = "804";
                public const string AccountDetails = "805";
            }

            /// <summary>
            /// Shares AccountDetails with ChartOfAccount, so only the Header code tells the two
            /// layouts apart.
            /// </summary>
            public struct ChartOfAccountSegmentated
            {
                public const string Header = "806";
                public const string AccountDetails = "805";
            }

            public struct CostAccounting
            {
                public const string CostCentersSetup = "810";
            }

            /// <summary>
            /// Same codes as Administration.Setup.Financials, where Result appears as
            /// EditChartOfAccounts.
            /// </summary>
            public struct EditChartOfAccounts
            {
                public const string Result = "750";
                public const string SelectionCriteria = "751";
            }

            public struct JournalVouchers
            {
                public const string Header = "229";
                public const string JournalVoucherEntry = "393";
            }
        }

        /// <summary>
        /// Only EmployeeMasterData is returned by GetFromTable; the other employee codes have no
        /// table mapping here.
        /// </summary>
        public struct HumanResources
        {
            public const string EmployeeMasterData = "60100";

            public const string EmployeeAbsenceinformation = "60101";
            public const string EmployeeEducation = "60102";
            public const string EmployeeReviews = "60103";
            public const string EmployeePreviousEmployment = "60104";
        }

        public struct Inventory
        {
            public const string ItemMasterData = "150";

            public struct InventoryReports
            {
                public const string LastPriceReport = "96";
            }

            public struct InventoryTransactions
            {
                public const string StockTransferRequest = "1250000940";
                public const string GoodsReceipt = "721";
                public const string GoodsIssue = "720";
                public const string StockTransfer = "940";
                public const string OpeningBalanceTrackingPosting = "907";
                public const string InventoryTracking = "840";
                public const string InventoryPosting = "902";
            }

            /// <summary>
            /// PickListDetails and PickListCreationWindow hold the same code, while GetFromTable
            /// returns PickList, a different code, for the pick list table.
            /// </summary>
            public struct PickAndPack
            {
                public const string PickListDetails = "60020";
                public const string PickAndPackManagerSelectionCriteria = "80";
                public const string PickAndPackManager = "81";
                public const string PickList = "85";
                public const string PickListCreationWindow = "60020";
            }

            public struct PriceListsHeader
            {
                public const string PriceLists = "155";

                public struct SpecialPrices
                {
                    public const string DiscountGroups = "958";
                    public const string SpecialPricesForBusinessPartner = "668";
                }
            }
        }

        public struct Mrp
        {
            public const string Forecasts = "65201";
            public const string MrpWizard = "65000";
        }

        public struct PrintLayoutDesigner
        {
            public const string DocumentProperties = "60401";
            public const string LayoutSelectionWindow = "60213";
            public const string Editor = "60500";
            public const string EditorFieldIndex = "60550";
            public const string EditorProperties = "60551";
        }

        public struct Production
        {
            public const string BillOfMaterials = "672";
            public const string ProductionOrder = "65211";
            public const string ReceiptFromProduction = "65214";
            public const string IssueForProduction = "65213";
        }

        /// <summary>
        /// Document forms of the purchasing flow; IsPurchaseDocument accepts every one of them
        /// except LandedCosts.
        /// </summary>
        public struct Purchasing
        {
            public const string Quotation = "540000988";
            public const string Order = "142";
            public const string GoodsReceiptPo = "143";
            public const string GoodsReturn = "182";
            public const string DownPaymentRequest = "65309";
            public const string DownPaymentInvoice = "65301";
            public const string Invoice = "141";
            public const string CreditMemo = "181";
            public const string ReserveInvoice = "60092";
            public const string LandedCosts = "992";

            #region "Reports"

            /// <summary>
            /// DocumentDraft and DocumentPrinting repeat the codes used under Sales, so these
            /// report forms match under either group.
            /// </summary>
            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }

            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            public struct PurchasingReports
            {
                public const string OpenItemsList = "152";

                public struct PurchaseAnalysis
                {
                    public const string SelectionCriteria = "870";
                }

                public struct VendorLiabilitiesAging
                {
                    public const string SelectionCriteria = "963";
                    public const string Result = "965";
                }
            }

            #endregion
        }

        /// <summary>
        /// Document forms of the sales flow; IsSalesDocument accepts all of them except
        /// DocumentGenerationWizard, DunningWizard and LineDetailsWindow.
        /// </summary>
        public struct Sales
        {
            public const string Quotation = "149";
            public const string Order = "139";
            public const string Delivery = "140";
            public const string Return = "180";
            public const string DownPaymentRequest = "65308";
            public const string DownPaymentInvoice = "65300";
            public const string Invoice = "133";
            public const string InvoiceAndPayments = "60090";
            public const string CreditMemo = "179";
            public const string ReserveInvoice = "60091";
            public const string DocumentGenerationWizard = "953";
            public const string DunningWizard = "60014";
            public const string LineDetailsWindow = "65088";

            #region "Reports"

            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }

            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            public struct SalesReports
            {
                /// <summary>
                /// Same code as PurchasingReports.OpenItemsList.
                /// </summary>
                public const string OpenItemsList = "152";

                public struct Backorder
                {
                    public const string SelectionCriteria = "10065065";
                    public const string Result = "10065066";
                }

                public struct CustomerReceivablesAging
                {
                    public const string SelectionCriteria = "962";
                    public const string Result = "964";
                }

                public struct SalesAnalysis
                {
                    public const string SelectionCriteria = "857";
                }
            }

            #endregion
        }

        public struct SalesOpportunities
        {
            public const string SalesOpportunity = "320";
        }

        /// <summary>
        /// GetFromTable returns each of these four service codes for its own table.
        /// </summary>
        public struct Service
        {
            public const string ServiceCall = "60110";
            public const string CustomerEquipmentCard = "60150";
            public const string ServiceContract = "60126";
            public const string SolutionsKnowledgeBase = "60120";
        }

        /// <summary>
        /// Repeats the four codes of the top-level PrintLayoutDesigner under longer names.
        /// </summary>
        public struct Tools
        {
            public struct PrintLayoutDesigner
            {
                public const string PrintLayoutDesignerEditor = "60500";
                public const string PrintLayoutDesignerIndex = "60550";
                public const string PrintLayoutDesignerItemProperties = "60551";
                public const string PrintLayoutDesignerDocumentProperties = "60401";
            }

            public struct Queries
            {
                public const string QueryGenerator = "115";
            }
        }

        /// <summary>
        /// Returns true only for the listed purchasing document constants plus one literal code
        /// that has no named constant; null, an empty string or any other value falls through to
        /// false. Because case labels must be constants, only const fields can appear here.
        /// Example: "142" (Purchasing.Order) gives true, while "992" (LandedCosts) gives false.
        /// </summary>
        public static bool IsPurchaseDocument(string formType)
        {
            switch (formType)
            {
                case FormType.Purchasing.Quotation:
                case FormType.Purchasing.Order:
                case FormType.Purchasing.GoodsReceiptPo:
                case FormType.Purchasing.DownPaymentRequest:
                case FormType.Purchasing.DownPaymentInvoice:
                case FormType.Purchasing.Invoice:
                case FormType.Purchasing.CreditMemo:
                case FormType.Purchasing.GoodsReturn:
                case FormType.Purchasing.ReserveInvoice:
                // Literal code accepted alongside the named ones; FormType defines no constant for
                // it.
                case "65306":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as IsPurchaseDocument, over the sales document constants and five literal
        /// codes. InvoiceAndPayments counts as a sales document, while the two wizards and the line
        /// details window do not. Example: "133" (Sales.Invoice) gives true and "953"
        /// (DocumentGenerationWizard) gives false. The sales and purchasing sets share no code, so
        /// at most one of the two methods returns true for a given input.
        /// </summary>
        public static bool IsSalesDocument(string formType)
        {
            switch (formType)
            {
                case FormType.Sales.Quotation:
                case FormType.Sales.Order:
                case FormType.Sales.Delivery:
                case FormType.Sales.Return:
                case FormType.Sales.DownPaymentRequest:
                case FormType.Sales.DownPaymentInvoice:
                case FormType.Sales.Invoice:
                case FormType.Sales.InvoiceAndPayments:
                case FormType.Sales.CreditMemo:
                case FormType.Sales.ReserveInvoice:
                case "65302":
                case "65303":
                case "65304":
                case "65305":
                case "65307":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tests sales first and stops on a match; since the two sets are disjoint, the order only
        /// decides whether the second lookup runs, never the result.
        /// </summary>
        public static bool IsSalesOrPurchaseDocument(string formType)
        {
            return IsSalesDocument(formType) || IsPurchaseDocument(formType);
        }

        /// <summary>
        /// Maps a table name to the form-type code for its records, returning the same constants
        /// the classification methods use, so a result can be passed straight to IsSalesDocument or
        /// IsPurchaseDocument. Matching is exact and case-sensitive; an unlisted name, an empty
        /// string or null reaches default and yields null, which callers must handle. Example:
        /// "OINV" returns "133", and IsSalesDocument("133") is true.
        /// </summary>
        public static string GetFromTable(string table)
        {
            switch (table)
            {
                case "ORIN":
                    return FormType.Sales.CreditMemo;
                case "ODLN":
                    return FormType.Sales.Delivery;
                case "ODPI":
                    return FormType.Sales.DownPaymentInvoice;
                case "OINV":
                    return FormType.Sales.Invoice;
                case "ORDR":
                    return FormType.Sales.Order;
                case "OQUT":
                    return FormType.Sales.Quotation;
                case "ORDN":
                    return FormType.Sales.Return;
                case "ORCT":
                    return FormType.Banking.IncommingPaymentsHeader.IncommingPayments;
                case "OVPM":
                    return FormType.Banking.OutgoingPaymentsHeader.OutgoingPayments;
                case "OCLG":
                    return FormType.BusinessPartners.Activity;
                case "OCRD":
                    return FormType.BusinessPartners.BusinessPartnersMasterData;
                case "OJDT":
                    // This is the only case that reads live state: it gets the localization
                    // through SBO.UI.Connection, so its result can change with the company. A
                    // value of exactly "US" gives "390" (JournalEntryUs), and any other value
                    // gives "392".
                    if(SBO.UI.Connection.SboApplication.Company.Localization == "US")
                        return FormType.Financials.JournalEntryUs;
                    else
                        return FormType.Financials.JournalEntry;
                case "ORCR":
                    return FormType.Financials.RecurringPostings;
                case "OBTF":
                    return FormType.Financials.JournalVouchers.JournalVoucherEntry;
                case "OHEM":
                    return FormType.HumanResources.EmployeeMasterData;
                case "OITM":
                    return FormType.Inventory.ItemMasterData;
                case "OIGE":
                    return FormType.Inventory.InventoryTransactions.GoodsIssue;
                case "OIGN":
                    return FormType.Inventory.InventoryTransactions.GoodsReceipt;
                case "OWTR":
                    return FormType.Inventory.InventoryTransactions.StockTransfer;
                case "OPKL":
                    return FormType.Inventory.PickAndPack.PickList;
                case "OWOR":
                    return FormType.Production.ProductionOrder;
                case "ORPC":
                    return FormType.Purchasing.CreditMemo;
                case "ODPO":
                    return FormType.Purchasing.DownPaymentInvoice;
                case "OPDN":
                    return FormType.Purchasing.GoodsReceiptPo;
                case "ORPD":
                    return FormType.Purchasing.GoodsReturn;
                case "OPCH":
                    return FormType.Purchasing.Invoice;
                case "OPOR":
                    return FormType.Purchasing.Order;
                case "OPQT":
                    return FormType.Purchasing.Quotation;
                case "OOPR":
                    return FormType.SalesOpportunities.SalesOpportunity;
                case "OSCL":
                    return FormType.Service.ServiceCall;
                case "OCTR":
                    return FormType.Service.ServiceContract;
                case "OSLT":
                    return FormType.Service.SolutionsKnowledgeBase;
                case "OINS":
                    return FormType.Service.CustomerEquipmentCard;
                case "OITT":
                    return FormType.Production.BillOfMaterials;
                // Reached by every table name not listed above; many FormType codes, such as the
                // setup and report forms, have no table mapping here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Protected together with the abstract modifier, so FormType cannot be created directly
        /// but a derived class can still be declared; it holds no instance state for such a class
        /// to use.
        /// </summary>
        protected FormType()
        {
        }
    }
}
