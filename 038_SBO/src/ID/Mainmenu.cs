/*
 * Menu identifiers kept as string constants and grouped in nested structs by area, so a caller
 * writes a dotted path such as Mainmenu.Sales.Invoice to get "2053". Most groups carry an _UID
 * constant for the group itself beside its entries. The class holds no state or behaviour, and
 * matching against these values is plain string comparison, not numeric comparison.
 */
namespace SBO.ID
{
    /// <summary>
    /// Abstract with a protected constructor, so it cannot be created directly. All members are
    /// nested types reached through the type name.
    /// </summary>
    public abstract class Mainmenu
    {
        protected Mainmenu()
        { }

        /// <summary>
        /// These structs only serve as namespaces. Their members are const or static, so an
        /// instance of any of them carries no data.
        /// </summary>
        public struct Inventory
        {
            /// <summary>
            /// Almost every group declares a member named _UID, and the qualifying path alone
            /// decides which one is meant. For example, Inventory._UID is "3072", while
            /// Inventory.InventoryReports._UID is "1760".
            /// </summary>
            public const string _UID = "3072";
            public const string ItemMasterData = "3073";

            public struct PickAndPack
            {
                /// <summary>
                /// These two are static fields rather than constants. They are read at run time,
                /// any code can reassign them, and unlike the rest they cannot appear in switch
                /// case labels or attribute arguments. The group has no _UID.
                /// </summary>
                public static string PickAndPackManager = "16641";
                public static string PickList = "16642";
            }

            public struct InventoryReports
            {
                public const string _UID = "1760";
                public const string LastPriceReport = "1713";
            }

            /// <summary>
            /// Entry values follow no numeric pattern from their group: this group's _UID is
            /// "43540", but its entries are "3078" to "3080". Code should not derive one from
            /// another.
            /// </summary>
            public struct InventoryTransactions
            {
                public const string _UID = "43540";
                public const string GoodsReceipt = "3078";
                public const string GoodsIssue = "3079";
                public const string InventoryTransfer = "3080";
            }

            /// <summary>
            /// Groups with a "Header" suffix have an entry of a similar name inside them, and the
            /// two hold different values: here the group is "43541" and PriceLists is "3076".
            /// </summary>
            public struct PriceListsHeader
            {
                public const string _UID = "43541";
                public const string PriceLists = "3076";

                /// <summary>
                /// Nesting goes three levels below Mainmenu here, so
                /// Mainmenu.Inventory.PriceListsHeader.SpecialPrices.DiscountGroups gives "11780".
                /// </summary>
                public struct SpecialPrices
                {
                    public const string _UID = "11776";
                    public const string SpecialPricesForBusinessPartners = "11777";
                    public const string DiscountGroups = "11780";
                }
            }
        }

        public struct Administration
        {
            public const string _UID = "3328";
            public const string ExchangeRatesAndIndexes = "3333";
            public const string AlertManagement = "3338";

            /// <summary>
            /// Add-on entries sit one level under Administration, so the full path is
            /// Mainmenu.Administration.AddOns.AddonManager.
            /// </summary>
            public struct AddOns
            {
                public const string _UID = "43523";
                public const string AddonManager = "8201";
                public const string AddonAdministration = "8202";
            }

            /// <summary>
            /// Setup holds only its own _UID and nested groups, with no entries of its own.
            /// </summary>
            public struct Setup
            {
                public const string _UID = "43525";

                /// <summary>
                /// This struct shares its name with the top-level Mainmenu.Financials. Inside Setup
                /// the short name refers to this one, so code elsewhere should write the full path
                /// to pick the intended group.
                /// </summary>
                public struct Financials
                {
                    public const string _UID = "43526";
                    public const string EditChartOfAccount = "4116";
                    public const string GlAccountDetermination = "8199";
                    public const string Currencies = "8450";
                    public const string Indexes = "8451";
                    public const string TransactionCodes = "8455";
                    public const string Projects = "8457";
                    public const string PeriodIndicators = "8210";
                    public const string DoubtFullDebts = "8464";

                    /// <summary>
                    /// A second Tax group exists under Financials.FinancialReports.Accounting with
                    /// different values: this one's _UID is "15616" and that one's is "43532".
                    /// </summary>
                    public struct Tax
                    {
                        public const string _UID = "15616";
                        public const string TaxGroups = "8458";
                        public const string WithholdingTax = "8463";
                        public const string TaxDeclartionBoxes = "8466";
                    }
                }
            }

            /// <summary>
            /// SystemInitialization mixes direct entries with two subgroups, Authorization and
            /// OpeningBalances, each with its own _UID.
            /// </summary>
            public struct SystemInitialization
            {
                public const string _UID = "8192";
                public const string CompanyDetails = "8193";
                public const string GeneralSettings = "8194";
                public const string DocumentNumbering = "8195";
                public const string DocumentSettings = "8196";
                public const string PrintPreferences = "8197";

                public struct Authorization
                {
                    public const string _UID = "43521";
                    public const string GeneralAuthorizations = "3332";
                    public const string AdditionalAuthorizationsCreator = "3342";
                    public const string DataOwnershipAuthorizations = "3340";
                    public const string DataOwnershipExceptions = "3341";
                }

                public struct OpeningBalances
                {
                    public const string _UID = "43522";
                    public const string GlAccountOpeningBalance = "8200";
                    public const string BusinessPartnerOpeningBalance = "2564";
                }
            }
        }

        /// <summary>
        /// Banking has no direct entries; every payment and reconciliation entry sits one level
        /// down in a subgroup.
        /// </summary>
        public struct Banking
        {
            public const string _UID = "43537";

            public struct BankStatementsAmdReconciliations
            {
                public const string _UID = "11008";
                public const string Reconciliation = "11010";
            }

            /// <summary>
            /// The group and its single entry differ by one: _UID "2816" and IncommingPayments
            /// "2817". The two are easy to swap, so pick them by name.
            /// </summary>
            public struct IncommingPaymentsHeader
            {
                public const string _UID = "2816";
                public const string IncommingPayments = "2817";
            }

            public struct OutgoingPaymentsHeader
            {
                public const string _UID = "43538";
                public const string OutgoingPayments = "2818";
            }
        }

        /// <summary>
        /// Reports for business partners are nested in BusinessPartnerReports rather than under the
        /// top-level Reports group.
        /// </summary>
        public struct BusinessPartners
        {
            public const string _UID = "43535";
            public const string BusinessPartnerMasterdata = "2561";
            public const string Activity = "2563";

            public struct BusinessPartnerReports
            {
                public const string _UID = "43536";
                public const string MyActivities = "10771";
                public const string ActivitiesOverview = "2565";
                public const string InactiveCustomers = "14338";
                public const string DunningHistoryReport = "2068";
            }
        }

        /// <summary>
        /// The top-level Financials group. Its JournalEntry is "1540", and its reports are four
        /// levels deep under FinancialReports.
        /// </summary>
        public struct Financials
        {
            public const string _UID = "1536";
            public const string JournalEntry = "1540";

            /// <summary>
            /// This group has no _UID and holds only CostCenters.
            /// </summary>
            public struct CostAccounting
            {
                public const string CostCenters = "1793";
            }

            /// <summary>
            /// FinancialReports holds only its _UID and four subgroups: Accounting, BudgetSetup,
            /// Comparison and Financial.
            /// </summary>
            public struct FinancialReports
            {
                public const string _UID = "43531";

                public struct Accounting
                {
                    public const string _UID = "13056";
                    public const string GlAccountsAndBusinessPartners = "13057";
                    public const string GeneralLedger = "13058";
                    public const string TransactionJournalReport = "1544";
                    public const string TransactionReportByProjects = "13064";
                    public const string DocumentJournal = "13065";

                    /// <summary>
                    /// The deepest nesting here:
                    /// Mainmenu.Financials.FinancialReports.Accounting.Aging.CustomersReceivablesAging
                    /// gives "4098".
                    /// </summary>
                    public struct Aging
                    {
                        public const string _UID = "4096";
                        public const string CustomersReceivablesAging = "4098";
                        public const string VendorLiabilityAging = "4099";
                    }

                    public struct Tax
                    {
                        public const string _UID = "43532";
                        public const string TaxReport = "13068";
                        public const string EuSalesReport = "13069";
                        public const string WithholdingTaxReport = "13074";
                        public const string TaxReconciliationReport = "13084";
                        public const string TaxDeclarationBoxReport = "13081";
                    }
                }

                public struct BudgetSetup
                {
                    public const string _UID = "10240";
                    public const string BudgetRapport = "4608";
                    public const string BalanceSheetBudgetRapport = "10241";
                    public const string TrailBalanceBudgetRapport = "10242";
                    public const string ProfitAndLossStatementBudgetReport = "10243";
                }

                public struct Comparison
                {
                    public const string _UID = "1648";
                    public const string BalanceSheetComparison = "1649";
                    public const string TrialBalanceComparison = "1650";
                    public const string ProfitAndLossStatementComparison = "1651";
                }

                /// <summary>
                /// Financial inside FinancialReports is a separate group from the outer Financials
                /// despite the similar name; BalanceSheet is reached only through the full path and
                /// gives "9729".
                /// </summary>
                public struct Financial
                {
                    public const string _UID = "9728";
                    public const string BalanceSheet = "9729";
                    public const string TrialBalance = "9730";
                    public const string ProfitAndLossStatement = "9731";
                    public const string CashFlow = "4101";
                }
            }
        }

        public struct HumanResources
        {
            public const string _UID = "43544";
            public const string EmployeeMasterData = "3590";

            public struct HumanResourcesReports
            {
                public const string _UID = "16128";
                public const string EmployeeList = "7694";
                public const string AbsenceReport = "7696";
                public const string PhoneBook = "7695";
            }
        }

        /// <summary>
        /// Mrp has no subgroups; its three entries sit directly beside its _UID.
        /// </summary>
        public struct Mrp
        {
            public const string _UID = "43543";
            public const string Forecasts = "4360";
            public const string MrpWizard = "4361";
            public const string OrderRecommendationReport = "4368";
        }

        /// <summary>
        /// Here _UID comes after the entries. Declaration order has no effect on const values.
        /// </summary>
        public struct Production
        {
            public const string ProductionOrder = "4369";
            public const string BillOfMaterials = "4353";
            public const string IssueForProduction = "4371";
            public const string ReceiptForProduction = "4370";
            public const string _UID = "4352";
        }

        /// <summary>
        /// Purchasing and Sales declare members with the same names but different values, for
        /// example Purchasing.Invoice "2308" against Sales.Invoice "2053". The group name is always
        /// needed.
        /// </summary>
        public struct Purchasing
        {
            public const string _UID = "2304";
            public const string Quotation = "39698";
            public const string Order = "2305";
            public const string GoodsReceiptPo = "2306";
            public const string GoodsReturn = "2307";
            public const string DownPaymentRequest = "2330";
            public const string DownPaymentInvoice = "2317";
            public const string Invoice = "2308";
            public const string CreditMemo = "2309";
            public const string ReserveInvoice = "2314";
            public const string LandedCosts = "2310";
            public const string DocumentDraft = "2313";
            public const string DocumentPrinting = "2312";

            public struct PurchasingReports
            {
                public const string _UID = "43534";
                public const string PurchaseAnalysis = "12802";
                public const string OpenItemsList = "1547";
            }
        }

        /// <summary>
        /// Reports holds only its _UID, with no entries.
        /// </summary>
        public struct Reports
        {
            public const string _UID = "43545";
        }

        public struct Sales
        {
            public const string _UID = "2048";
            public const string DocumentPrinting = "2058";
            public const string Quotation = "2049";
            public const string Invoice = "2053";
            public const string Order = "2050";
            public const string Delivery = "2051";
            public const string CreditMemo = "2055";
            public const string Return = "2052";
            public const string DownPaymentRequest = "2079";
            public const string DownPaymentInvoice = "2071";
            public const string DunningWizard = "2063";
        }

        public struct SalesOpportunities
        {
            public const string _UID = "2560";
            public const string SalesOpportunity = "2566";

            /// <summary>
            /// This group's report entries are listed out of numeric order, so look each one up by
            /// name rather than by position.
            /// </summary>
            public struct SalesOpportunitiesreports
            {
                public const string _UID = "43533";
                public const string OpportunitiesForecastReport = "2578";
                public const string OpportunitiesForecastOverTimeReport = "2580";
                public const string OpportunitiesStatisticsReport = "2579";
                public const string OpportunitiesReport = "2577";
                public const string StageAnalysis = "2568";
                public const string InformationSourceDistributionOverTimeReport = "2574";
                public const string WonOpportunitiesReport = "2569";
                public const string LostOpportunitiesReport = "2573";
                public const string MyOpenOpportunitiesReport = "2575";
                public const string MyClosedOpportunitiesReport = "2576";
                public const string OpportunitiesPipeline = "2570";
            }
        }

        /// <summary>
        /// Service lists _UID between its entries; as with Production, the position does not
        /// matter.
        /// </summary>
        public struct Service
        {
            public const string KnowledgeBase = "3589";
            public const string ServiceContract = "3585";
            public const string _UID = "3584";
            public const string ServiceCall = "3587";
            public const string CustomerEquipmentCard = "3591";
        }
    }
}
