/*
 * Pairs numeric permission identifiers, held as strings, with readable names in both directions.
 * The constants let calling code name an identifier at compile time, so a misspelt member fails
 * the build instead of failing at runtime. GetAsList goes the other way, turning an identifier
 * back into display text, and builds a fresh dictionary on every call. Nothing is cached or shared
 * between calls, so there is no state and no required call order. Nothing in the code ties the two
 * halves together, and a constant's name and its dictionary text do not always match.
 */
using System.Collections.Generic;

namespace SBO.ID {
    /// <summary>
    /// Acts as a holder for names only: every member is a const or a static method, so callers
    /// write SystemPermissionId.AccountBalances and never need an instance. The struct declares no
    /// instance fields, so an instance, such as default(SystemPermissionId), carries no data.
    /// </summary>
    public struct SystemPermissionId {
        /// <summary>
        /// Each identifier is a string, not an int, so comparisons are textual: "142" matches only
        /// those exact characters, and "0142" or " 142" would not. Because these are const, their
        /// values are copied into every assembly compiled against them, so a changed value reaches
        /// those callers only after they are rebuilt.
        /// </summary>
        public const string General = "142";
        public const string SendMessage = "203";
        /// <summary>
        /// Values are not in numeric order, and sorting them as strings gives a different order
        /// from sorting them as numbers. "1", "10", "105" and "12" sort in that order, because the
        /// comparison runs character by character and '0' sorts below '2'. Code that needs numeric
        /// order must parse first; every value shown is a plain run of digits, so int.Parse accepts
        /// each one.
        /// </summary>
        public const string PrintLayoutDesign = "69";
        public const string ChangeDefaultReport = "177";
        public const string QueryPrintLayout = "279";
        public const string FormSettings = "158";
        public const string EditDocumentTables = "241";
        /// <summary>
        /// Names keep the lowercase joining words ("to", "of", "and") exactly as GetAsList's text
        /// does, so entries such as this one and EditChartofAccounts read the same in both places.
        /// </summary>
        public const string AccesstoConfidentialAccounts = "105";
        public const string AccountBalances = "151";
        /// <summary>
        /// Constants write abbreviations in Pascal case (Bp, Ms), while GetAsList spells the same
        /// entries "BPBalances" and "ExporttoMSWord". Code that turns a constant's name into its
        /// display text, or the reverse, cannot count on a character-for-character match.
        /// </summary>
        public const string BpBalances = "154";
        public const string ExportToMsWord = "179";
        public const string LaunchApplication = "160";
        public const string DragAndRelate = "247";
        public const string ChangeLog = "352";
        public const string OrganizeUserMenu = "382";
        /// <summary>
        /// Related entries sometimes sit next to each other in number, as 275 and 276 do here. The
        /// code sets no rule that links meaning to numeric ranges, so each value should be treated
        /// as an opaque key.
        /// </summary>
        public const string CancelDocument= "275";
        public const string CloseDocument = "276";
        public const string ExtensionTools = "271";
        public const string DefineFormattedSearch = "270";
        public const string ManageUserFields = "261";
        /// <summary>
        /// GetAsList also maps the key "327" to the text "ExecuteCommands", and no constant in this
        /// struct has that key. A search from the text back to an identifier can therefore find
        /// either "195" or "327", depending on which entry the enumeration reaches first.
        /// </summary>
        public const string ExecuteCommands = "195";
        public const string UserDefinedObjectRegistration = "500";
        /// <summary>
        /// The single-digit identifiers here ("1", "6", "3", "9", "2") are stored without padding,
        /// and GetAsList keys them the same way. A constant can therefore index the dictionary
        /// directly: GetAsList()[Administration] yields "Administration".
        /// </summary>
        public const string Administration = "1";
        public const string DefineForeignCurrencyExchangeRates = "6";
        public const string SystemInitialization = "3";
        public const string CompanyDetails = "9";
        public const string GeneralSettings = "10";
        public const string PostingPeriod = "274";
        public const string DocumentNumbering = "12";
        public const string DocumentSettings = "2";
        public const string PrintPreferences = "20";
        public const string DefineDocuments = "524";
        public const string DefineSeries = "525";
        public const string OpeningBalances = "421";
        public const string GlAccountsOpeningBalance = "23";
        public const string BusinessPartnersOpeningBalance = "74";
        /// <summary>
        /// A C# identifier cannot start with a digit, so this constant moves the number to the end,
        /// while GetAsList keeps it at the front as "1099OpeningBalance". The same swap applies to
        /// Editing1099, Report1099, Report347 and Report349, whose texts are "1099Editing",
        /// "1099Report", "347Report" and "349Report".
        /// </summary>
        public const string OpeningBalance1099 = "370";
        public const string Series = "217";
        public const string SeriesLock = "233";
        /// <summary>
        /// The ten series group identifiers run consecutively from "218" to "227", right after
        /// Series at "217", so group N has the number 217 + N: group 4 gives 221 and group 10 gives
        /// 227. The formula works only on parsed integers; as string constants, each group must
        /// still be named one by one.
        /// </summary>
        public const string SeriesGroupNo1 = "218";
        public const string SeriesGroupNo2 = "219";
        public const string SeriesGroupNo3 = "220";
        public const string SeriesGroupNo4 = "221";
        public const string SeriesGroupNo5 = "222";
        public const string SeriesGroupNo6 = "223";
        public const string SeriesGroupNo7 = "224";
        public const string SeriesGroupNo8 = "225";
        public const string SeriesGroupNo9 = "226";
        public const string SeriesGroupNo10 = "227";
        public const string Definitions = "4";
        /// <summary>
        /// GetAsList labels "423" as "General", the same text it gives "142" (the General
        /// constant). Keys are unique but texts are not, so display text alone cannot identify a
        /// single permission.
        /// </summary>
        public const string GeneralSetup = "423";
        public const string DefineUsers = "24";
        public const string DefineSalesEmployee = "28";
        public const string DefineTerritories = "517";
        public const string DefineCommissionGroups = "29";
        public const string DefinePredefinedText = "526";
        /// <summary>
        /// The text "Financials" also belongs to "13", whose constant here is FinancialsSetup. A
        /// constant's name and the dictionary text can therefore point at different keys, and a
        /// lookup should always go by the identifier.
        /// </summary>
        public const string Financials = "424";
        public const string EditChartofAccounts = "282";
        /// <summary>
        /// The casing split again: Gl here, "GLAccountDetermination" in GetAsList. An ordinal,
        /// case-sensitive comparison of the two strings returns false, so any matching between
        /// names and texts needs StringComparison.OrdinalIgnoreCase at the least.
        /// </summary>
        public const string GlAccountDetermination = "21";
        public const string DefineAccountSegmentation = "367";
        public const string DefineCurrencies = "25";
        public const string DefineIndexes = "144";
        public const string DefineTransactionCodes = "168";
        public const string DefineProjects = "59";
        public const string DefinePeriodIndicators = "528";
        /// <summary>
        /// A digit inside an identifier is allowed, so this entry reads "Define1099Table" both as a
        /// constant and as GetAsList's text, unlike the 1099 entries whose digits come first.
        /// </summary>
        public const string Define1099Table = "369";
        public const string DefineDoubtfulDebts = "455";
        /// <summary>
        /// GetAsList also labels "438", whose constant is TaxSetup, as "Tax". The two permissions
        /// can only be told apart by key.
        /// </summary>
        public const string Tax = "426";
        public const string DefineSalesTaxJurisdictions = "296";
        public const string DefineTaxTypes = "498";
        public const string DefineSalesTaxCodes = "295";
        public const string DefineTaxCodes = "499";
        public const string DefineTaxGroups = "231";
        public const string DefineWithholdingTax = "464";
        public const string DefineTaxDeclarationBoxes = "527";
        public const string SalesOpportunities = "427";
        public const string DefineSalesStages = "215";
        public const string DefinePartners = "465";
        public const string DefineCompetitors = "466";
        public const string DefineRelationships = "523";
        public const string Purchasing = "428";
        public const string DefineLandedCosts = "183";
        /// <summary>
        /// This "71" and BusinessPartnersHeader "38" both display as "BusinessPartners". Texts
        /// repeat like this, so inverting GetAsList with ToDictionary keyed on the text throws
        /// ArgumentException at the first repeated text. An inverse map has to group several keys
        /// under one text.
        /// </summary>
        public const string BusinessPartners = "71";
        public const string DefineCountries = "320";
        public const string DefineAddressFormats = "328";
        public const string DefineCustomerGroups = "85";
        public const string DefineVendorGroups = "86";
        public const string DefineBusinessPartnerProperties = "87";
        public const string DefineBusinessPartnerPriorities = "371";
        public const string DefineDunningLevels = "372";
        public const string DefineDunningTerms = "502";
        public const string DefinePaymentTerms = "26";
        public const string DefineCashDiscount = "321";
        public const string DefineLatePaymentFees = "430";
        public const string DefinePaymentBlocks = "373";
        public const string DefineAgents = "459";
        /// <summary>
        /// The dictionary text for "42" is "Banking", the same text it gives "39", whose constant
        /// is Banking. The constant names differ, but the display texts collide.
        /// </summary>
        public const string BankingSetup = "42";
        public const string DefineBanks = "152";
        public const string DefineCreditCards = "27";
        public const string DefineCreditCardPayment = "44";
        public const string DefineCreditCardPaymentMethods = "58";
        public const string DefineCreditVendors = "277";
        public const string DefineInterestRates = "243";
        public const string DefinePaymentMethods = "364";
        public const string DefineItemGroups = "146";
        public const string DefineItemProperties = "147";
        public const string DefineWarehouses = "30";
        public const string DefineLengthandWidthUoM = "184";
        public const string DefineWeightUoM = "185";
        public const string DefineCustomsGroups = "186";
        public const string DefineManufacturers = "188";
        public const string DefineShippingTypes = "187";
        public const string DefineLocations = "356";
        public const string DefineInventoryCycles = "357";
        public const string DefinePackageTypes = "529";
        public const string Service = "429";
        public const string ContractTemplates = "403";
        public const string DefineQueues = "518";
        public const string ImportExportData = "431";
        public const string DataImport = "8";
        public const string DataExport = "432";
        public const string Utilities = "7";
        public const string PeriodEndClosing = "280";
        public const string YearTransfer = "35";
        public const string UpdateControlReport = "383";
        public const string CheckDocumentNumbering = "119";
        public const string CheckFolioNumbering = "482";
        /// <summary>
        /// The restore entries share no numeric block: "172", "180", "169", "33" and on up to "530"
        /// are scattered. A range check cannot select them, so code has to test each named
        /// constant.
        /// </summary>
        public const string Restore = "172";
        public const string RestoreWizard = "180";
        public const string RestoreChartofAccounts = "169";
        public const string RestoreGlAccountandBusinessPartnerBalances = "33";
        public const string RestoreItemBalances = "127";
        public const string RestoreNumberingFile = "171";
        public const string RestoreOpenCheckBalances = "173";
        public const string RestoreCosting = "174";
        public const string RestoreBudgetBalances = "190";
        public const string RestoreBudgetScenarios = "332";
        public const string RestoreBatchAccumulators = "333";
        public const string RestoreSystemReports = "530";
        public const string ApprovalProcedures = "285";
        public const string DefineApprovalStages= "286";
        public const string DefineApprovalTemplates = "287";
        public const string ApprovalStatusReport = "288";
        public const string AlertsManagement = "204";
        public const string FinancialsSetup = "13";
        public const string ChartofAccounts = "15";
        public const string AccountCodeGenerator = "381";
        public const string JournalEntry = "16";
        public const string UpdatePostingData = "355";
        public const string ConfirmEntrywithMultipleCurrencies = "140";
        public const string ConfirmUnbalancedFcEntry = "141";
        public const string ConfirmLinePostingDateEditing = "149";
        public const string AllowRowDocDateEditing = "354";
        public const string ConfirmScEditing = "145";
        public const string JournalVouchers = "17";
        public const string PostingTemplates = "46";
        public const string RecurringPostings = "47";
        public const string ReverseTransactions = "384";
        public const string ExchangeRateDifferences = "49";
        public const string ConversionDifferences = "76";
        public const string Editing1099 = "374";
        public const string FinancialReportTemplates = "253";
        public const string Budget = "197";
        public const string BudgetScenarios = "228";
        public const string ImportBudgetScenarios = "216";
        public const string DefineBudgetDistributionMethods = "198";
        public const string DefineBudget = "199";
        public const string ConfirmBudgetDeviation = "201";
        public const string CostAccounting = "422";
        public const string DefineProfitCenters = "18";
        public const string DefineDistributionRules = "19";
        public const string TableofProfitCentersandDistributionRules = "329";
        public const string ProfitCenterReport = "43";
        public const string Revaluation = "478";
        public const string GlAccountsRevaluation = "479";
        public const string CostofSaleRevaluation = "480";
        public const string NegativeQuantity = "481";
        public const string FinancialReports = "433";
        public const string Accounting = "112";
        public const string GlAccountsandBusinessPartners = "121";
        public const string GenerlaLedger = "122";
        public const string Aging = "437";
        public const string CustomerReceivablesAging = "108";
        public const string VendorLiabilitiesAging = "109";
        public const string TransactionJournalReport = "48";
        public const string TransactionReportbyProjects = "229";
        public const string DocumentJournal = "334";
        public const string Report1099 = "368";
        public const string TaxSetup = "438";
        /// <summary>
        /// The suffixes 1, 2 and 3 exist only in the constant names. GetAsList gives "360", "291"
        /// and "331" the same text, "TaxReport", so the number is the only thing that separates
        /// them.
        /// </summary>
        public const string TaxReport1 = "360";
        public const string TaxReport2 = "291";
        public const string InputTaxReport = "292";
        public const string OutgoingTaxReport = "293";
        public const string TaxReporting = "123";
        public const string TaxSummaryReport = "461";
        public const string SalesJournal = "298";
        public const string AdvancesonCorporateIncomeTaxonSalesReport= "124";
        public const string WithholdingTaxReport = "125";
        public const string TaxReport3 = "331";
        public const string EuSalesReport = "335";
        /// <summary>
        /// The doubled "Report" appears only in this constant's name. GetAsList gives "460" the
        /// text "WithholdingTaxReport", the same text as "125", the WithholdingTaxReport constant.
        /// </summary>
        public const string WithholdingTaxReportReport = "460";
        public const string Report347 = "456";
        public const string Report349 = "457";
        public const string TaxReconciliationReport = "520";
        public const string VatRefundReport = "471";
        public const string AppendixOandP = "492";
        public const string DeferredSalesandPurchaseLedger = "493";
        public const string AnnualSalesList = "494";
        public const string TaxDeclarationBoxReport = "490";
        public const string StampTaxReport = "495";
        /// <summary>
        /// The text "Financial" for "170" differs from "Financials" (used for "424" and "13") by
        /// one trailing letter. Prefix or contains matching on display text would mix them up; an
        /// exact comparison keeps them apart.
        /// </summary>
        public const string Financial = "170";
        public const string BalanceSheet = "51";
        public const string TrialBalance = "50";
        public const string ProfitandLossStatement = "52";
        public const string CashFlow = "110";
        public const string CashReport = "299";
        public const string Comparison = "106";
        public const string BalanceSheetComparison = "206";
        public const string TrialBalanceComparison = "189";
        public const string ProfitandLossStatementComparison = "193";
        /// <summary>
        /// GetAsList shows this "234" as "Budget", the text it also gives Budget "197". Only the
        /// constant's name carries the Header suffix.
        /// </summary>
        public const string BudgetHeader = "234";
        public const string BudgetReport = "200";
        public const string BalanceSheetBudgetReport = "235";
        public const string TrialBalanceBudgetReport = "236";
        public const string ProfitandLossStatementBudgetReport = "237";
        /// <summary>
        /// This "31" displays as "SalesOpportunities", the same text as SalesOpportunities "427".
        /// </summary>
        public const string SalesOpportunitiesHeader = "31";
        public const string SalesOpportinity = "255";
        public const string Reports = "470";
        public const string ManagementReports = "519";
        public const string GeneralReports = "257";
        public const string StatusReport = "258";
        public const string OpportunitiesPipeline = "259";
        public const string DynamicOpportunityAnalysis = "278";
        public const string OpportunityList = "281";
        public const string SalesAr = "36";
        public const string SalesQuotation = "53";
        public const string SalesOrder = "54";
        public const string PurchaseOrderConfirmation = "375";
        public const string Delivery = "55";
        public const string Returns = "56";
        public const string ArDownPaymentRequest = "515";
        public const string ArDownPaymentInvoice = "506";
        public const string ArInvoice = "57";
        /// <summary>
        /// GetAsList labels "462" as "ARInvoice+Payment". A plus sign cannot appear in an
        /// identifier, so the constant drops it, and nameof on this member could not produce that
        /// text.
        /// </summary>
        public const string ArInvoicePayment = "462";
        public const string CorrectionInvoice = "301";
        public const string ArCreditMemo = "60";
        public const string ArReserveInvoice = "463";
        public const string ArInvoiceExempt = "484";
        public const string ArDebitMemo = "485";
        public const string ArBill = "486";
        public const string ArExemptBill = "487";
        public const string ArExportInvoice = "489";
        public const string AutomaticSummaryWizard = "178";
        public const string RetailerChainStores = "202";
        public const string DefineRetailStores = "207";
        public const string UpdateDeliveryNotes = "208";
        public const string DeliverySummaryReport = "209";
        public const string InvoicesSummaryReports = "210";
        public const string ExportGeneralDataFile = "211";
        public const string DocumentDrafts = "254";
        public const string DocumentPrinting = "62";
        public const string FolioNumberAssignment = "483";
        public const string DunningWizard = "503";
        public const string ExecuteaDunningRun = "504";
        public const string SalesReport = "454";
        public const string SalesAnalysis = "148";
        public const string ChangingLineAmounts = "81";
        public const string ChangeSalesEmployee = "238";
        public const string SalesEmployeeUpdate = "240";
        public const string ConfirmCreditLineDeviation = "157";
        public const string ConfirmDebtLineDeviation = "150";
        public const string ConfirmStockLimitDeviation = "159";
        public const string PartialDelivery = "192";
        public const string DocumentConfirmation = "191";
        public const string EST = "232";
        public const string ZeroAmountDocuments = "294";
        public const string AllowtoChangeReconciliationAccounts = "300";
        public const string GrossProfit = "153";
        public const string ChangeTaxPercent = "317";
        public const string PurchasingAp = "37";
        public const string PurchaseOrder = "63";
        public const string SplitPurchaseOrder = "378";
        public const string GoodsReceiptPo = "64";
        public const string GoodsReturn = "65";
        public const string ApDownPaymentRequest = "516";
        public const string ApDownPaymentInvoice = "507";
        public const string ApInvoice = "66";
        public const string ApCreditMemo = "67";
        public const string ApDebitMemo = "488";
        public const string ApReserveInvoice = "441";
        public const string LandedCosts = "182";
        public const string TaxChanges = "248";
        public const string ChangeTaxAmountDistribution = "377";
        public const string PurchasingReports = "468";
        public const string PurchaseAnalysis = "213";
        public const string BusinessPartnersHeader = "38";
        public const string AddingBusinessPartner = "302";
        public const string AddingCustomerVendorMasterData = "303";
        public const string AddingLeadBp = "304";
        public const string BusinesPartnerMasterData = "70";
        public const string SalesOrderBalance = "156";
        public const string DeliveryBalance = "155";
        /// <summary>
        /// GetAsList displays this "239" as "ChangeSalesEmployee", the same text as
        /// ChangeSalesEmployee "238". The BusinessPartner prefix exists only in the constant's
        /// name.
        /// </summary>
        public const string BusinessPartnerChangeSalesEmployee = "239";
        /// <summary>
        /// "Active" is the dictionary text for both this "249" and ItemMasterDataActive "251". The
        /// neighbouring hold entries stay distinct: "250" is "SetonHold" and "252" is
        /// "SetasOnHold".
        /// </summary>
        public const string Active = "249";
        public const string SetonHold = "250";
        public const string Activity = "72";
        public const string BusinessPartnerReports = "425";
        public const string ActivitiesOverview = "176";
        public const string InactiveCustomers = "132";
        public const string DunningHistoryReport = "505";
        public const string Banking = "39";
        public const string IncomingPayments = "439";
        public const string IncomingPayment = "75";
        public const string CashReceipt = "242";
        public const string CheckFund = "80";
        public const string CreditCardManagement = "194";
        public const string CreditCardSummary = "246";
        public const string InterestReport = "244";
        public const string Deposits = "32";
        public const string Deposit = "78";
        public const string PostdatedCheckDeposit = "79";
        public const string PostdatedCreditVoucherDeposit = "45";
        /// <summary>
        /// "434" and OutgoingPayments "77" both display as "OutgoingPayments". The Header suffix is
        /// again only in the constant's name.
        /// </summary>
        public const string OutgoingPaymentsHeader = "434";
        public const string OutgoingPayments = "77";
        public const string ChecksforPayment = "73";
        public const string VoidingChecksforPayment = "386";
        public const string PaymentDraftsReport = "376";
        public const string ChecksforPaymentDrafts = "290";
        public const string UnapprovedOutgoingPaymentsReport = "245";
        public const string BillofExchange = "448";
        public const string BillofExchangeManagement = "449";
        public const string BillofExchangeTransactions = "450";
        public const string Print = "451";
        public const string Thisbillofexchangehasalreadybeenprinted = "452";
        public const string BillofExchangeFund = "453";
        public const string PaymentSystem = "363";
        public const string PaymentWizard = "366";
        public const string Executed = "501";
        public const string DefinePaymentRunDefaults = "365";
        public const string BankStatementsandReconciliation = "120";
        public const string ProcessExternalBankStatement = "82";
        public const string Reconciliation = "83";
        public const string LinkInvoicestoPayments = "361";
        public const string ManagePreviousReconciliations = "84";
        public const string CheckandRestoreFormerReconciliations = "181";
        public const string Inventory = "40";
        public const string ItemMasterData = "88";
        public const string ItemMasterDataActive = "251";
        public const string SetasOnHold = "252";
        public const string CostingMethod = "491";
        public const string ItemManagement = "467";
        public const string SerialNumbers = "262";
        public const string SerialNumbersManagement = "263";
        public const string SerialNumberDetails = "264";
        public const string Batches = "266";
        /// <summary>
        /// A new constant needs a matching pair in GetAsList whose key is not already present. The
        /// initializer there throws on a repeated key when the method runs, not when the code
        /// compiles.
        /// </summary>
        public const string LockPeriod = "564";

       /// <summary>
       /// Builds and returns a new dictionary from identifier to display text on each call, so
       /// every caller owns its copy. Adding or removing entries affects no other caller, and
       /// nothing carries over to the next call. The cost is rebuilding several hundred entries
       /// each time, so a caller doing many lookups should keep the result rather than call this
       /// method in a loop.
       /// </summary>
       public static Dictionary<string, string> GetAsList()
        {
            // The collection initializer calls Add once per pair, in order, and Add throws
            // ArgumentException on a repeated key, so each key below may appear only once. The
            // default string comparer is ordinal and case-sensitive. For example, results["151"]
            // gives "AccountBalances"; results["999"] throws KeyNotFoundException, while
            // TryGetValue("999", out var name) returns false and leaves name null.
            Dictionary<string, string> results = new Dictionary<string, string>()
            {
                {"142","General"},
                {"203","SendMessage"},
                {"69","PrintLayoutDesign"},
                {"177","ChangeDefaultReport"},
                {"279","QueryPrintLayout"},
                {"158","DocumentSettings"},
                {"241","EditDocumentTables"},
                {"105","AccesstoConfidentialAccounts"},
                {"151","AccountBalances"},
                {"154","BPBalances"},
                {"179","ExporttoMSWord"},
                {"160","LaunchApplication"},
                {"247","DragAndRelate"},
                {"352","ChangeLog"},
                {"382","OrganizeUserMenu"},
                {"275","CancelDocument"},
                {"276","CloseDocument"},
                {"271","ExtensionTools"},
                {"270","DefineFormattedSearch"},
                {"261","ManageUserFields"},
                {"195","ExecuteCommands"},
                {"500","UserDefinedObjectRegistration"},
                {"1","Administration"},
                {"6","DefineForeignCurrencyExchangeRates"},
                {"3","SystemInitialization"},
                {"9","CompanyDetails"},
                {"10","GeneralSettings"},
                {"274","PostingPeriod"},
                {"12","DocumentNumbering"},
                {"2","DocumentSettings"},
                {"20","PrintPreferences"},
                {"524","DefineDocuments"},
                {"525","DefineSeries"},
                {"421","OpeningBalances"},
                {"23","GLAccountsOpeningBalance"},
                {"74","BusinessPartnersOpeningBalance"},
                {"370","1099OpeningBalance"},
                {"217","Series"},
                {"233","SeriesLock"},
                {"218","SeriesGroupNo1"},
                {"219","SeriesGroupNo2"},
                {"220","SeriesGroupNo3"},
                {"221","SeriesGroupNo4"},
                {"222","SeriesGroupNo5"},
                {"223","SeriesGroupNo6"},
                {"224","SeriesGroupNo7"},
                {"225","SeriesGroupNo8"},
                {"226","SeriesGroupNo9"},
                {"227","SeriesGroupNo10"},
                {"4","Definitions"},
                {"423","General"},
                {"24","DefineUsers"},
                {"28","DefineSalesEmployee"},
                {"517","DefineTerritories"},
                {"29","DefineCommissionGroups"},
                {"526","DefinePredefinedText"},
                {"424","Financials"},
                {"282","EditChartofAccounts"},
                {"21","GLAccountDetermination"},
                {"367","DefineAccountSegmentation"},
                {"25","DefineCurrencies"},
                {"144","DefineIndexes"},
                {"168","DefineTransactionCodes"},
                {"59","DefineProjects"},
                {"528","DefinePeriodIndicators"},
                {"369","Define1099Table"},
                {"455","DefineDoubtfulDebts"},
                {"426","Tax"},
                {"296","DefineSalesTaxJurisdictions"},
                {"498","DefineTaxTypes"},
                {"295","DefineSalesTaxCodes"},
                {"499","DefineTaxCodes"},
                {"231","DefineTaxGroups"},
                {"464","DefineWithholdingTax"},
                {"527","DefineTaxDeclarationBoxes"},
                {"427","SalesOpportunities"},
                {"215","DefineSalesStages"},
                {"465","DefinePartners"},
                {"466","DefineCompetitors"},
                {"523","DefineRelationships"},
                {"428","Purchasing"},
                {"183","DefineLandedCosts"},
                {"71","BusinessPartners"},
                {"320","DefineCountries"},
                {"328","DefineAddressFormats"},
                {"85","DefineCustomerGroups"},
                {"86","DefineVendorGroups"},
                {"87","DefineBusinessPartnerProperties"},
                {"371","DefineBusinessPartnerPriorities"},
                {"372","DefineDunningLevels"},
                {"502","DefineDunningTerms"},
                {"26","DefinePaymentTerms"},
                {"321","DefineCashDiscount"},
                {"430","DefineLatePaymentFees"},
                {"373","DefinePaymentBlocks"},
                {"459","DefineAgents"},
                {"42","Banking"},
                {"152","DefineBanks"},
                {"27","DefineCreditCards"},
                {"44","DefineCreditCardPayment"},
                {"58","DefineCreditCardPaymentMethods"},
                {"277","DefineCreditVendors"},
                {"243","DefineInterestRates"},
                {"364","DefinePaymentMethods"},
                {"146","DefineItemGroups"},
                {"147","DefineItemProperties"},
                {"30","DefineWarehouses"},
                {"184","DefineLengthandWidthUoM"},
                {"185","DefineWeightUoM"},
                {"186","DefineCustomsGroups"},
                {"188","DefineManufacturers"},
                {"187","DefineShippingTypes"},
                {"356","DefineLocations"},
                {"357","DefineInventoryCycles"},
                {"529","DefinePackageTypes"},
                {"429","Service"},
                {"403","ContractTemplates"},
                {"518","DefineQueues"},
                {"431","ImportExportData"},
                {"8","DataImport"},
                {"432","DataExport"},
                {"7","Utilities"},
                {"280","PeriodEndClosing"},
                {"35","YearTransfer"},
                {"327","ExecuteCommands"},
                {"383","UpdateControlReport"},
                {"119","CheckDocumentNumbering"},
                {"482","CheckFolioNumbering"},
                {"172","Restore"},
                {"180","RestoreWizard"},
                {"169","RestoreChartofAccounts"},
                {"33","RestoreGLAccountandBusinessPartnerBalances"},
                {"127","RestoreItemBalances"},
                {"171","RestoreNumberingFile"},
                {"173","RestoreOpenCheckBalances"},
                {"174","RestoreCosting"},
                {"190","RestoreBudgetBalances"},
                {"332","RestoreBudgetScenarios"},
                {"333","RestoreBatchAccumulators"},
                {"530","RestoreSystemReports"},
                {"285","ApprovalProcedures"},
                {"286","DefineApprovalStages"},
                {"287","DefineApprovalTemplates"},
                {"288","ApprovalStatusReport"},
                {"204","AlertsManagement"},
                {"13","Financials"},
                {"15","ChartofAccounts"},
                {"381","AccountCodeGenerator"},
                {"16","JournalEntry"},
                {"355","UpdatePostingData"},
                {"140","ConfirmEntrywithMultipleCurrencies"},
                {"141","ConfirmUnbalancedFCEntry"},
                {"149","ConfirmLinePostingDateEditing"},
                {"354","AllowRowDocDateEditing"},
                {"145","ConfirmSCEditing"},
                {"17","JournalVouchers"},
                {"46","PostingTemplates"},
                {"47","RecurringPostings"},
                {"384","ReverseTransactions"},
                {"49","ExchangeRateDifferences"},
                {"76","ConversionDifferences"},
                {"374","1099Editing"},
                {"253","FinancialReportTemplates"},
                {"197","Budget"},
                {"228","BudgetScenarios"},
                {"216","ImportBudgetScenarios"},
                {"198","DefineBudgetDistributionMethods"},
                {"199","DefineBudget"},
                {"201","ConfirmBudgetDeviation"},
                {"422","CostAccounting"},
                {"18","DefineProfitCenters"},
                {"19","DefineDistributionRules"},
                {"329","TableofProfitCentersandDistributionRules"},
                {"43","ProfitCenterReport"},
                {"478","Revaluation"},
                {"479","GLAccountsRevaluation"},
                {"480","CostofSaleRevaluation"},
                {"481","NegativeQuantity"},
                {"433","FinancialReports"},
                {"112","Accounting"},
                {"121","GLAccountsandBusinessPartners"},
                {"122","GenerlaLedger"},
                {"437","Aging"},
                {"108","CustomerReceivablesAging"},
                {"109","VendorLiabilitiesAging"},
                {"48","TransactionJournalReport"},
                {"229","TransactionReportbyProjects"},
                {"334","DocumentJournal"},
                {"368","1099Report"},
                {"438","Tax"},
                {"360","TaxReport"},
                {"291","TaxReport"},
                {"292","InputTaxReport"},
                {"293","OutgoingTaxReport"},
                {"123","TaxReporting"},
                {"461","TaxSummaryReport"},
                {"298","SalesJournal"},
                {"124","AdvancesonCorporateIncomeTaxonSalesReport"},
                {"125","WithholdingTaxReport"},
                {"331","TaxReport"},
                {"335","EUSalesReport"},
                {"460","WithholdingTaxReport"},
                {"456","347Report"},
                {"457","349Report"},
                {"520","TaxReconciliationReport"},
                {"471","VATRefundReport"},
                {"492","AppendixOandP"},
                {"493","DeferredSalesandPurchaseLedger"},
                {"494","AnnualSalesList"},
                {"490","TaxDeclarationBoxReport"},
                {"495","StampTaxReport"},
                {"170","Financial"},
                {"51","BalanceSheet"},
                {"50","TrialBalance"},
                {"52","ProfitandLossStatement"},
                {"110","CashFlow"},
                {"299","CashReport"},
                {"106","Comparison"},
                {"206","BalanceSheetComparison"},
                {"189","TrialBalanceComparison"},
                {"193","ProfitandLossStatementComparison"},
                {"234","Budget"},
                {"200","BudgetReport"},
                {"235","BalanceSheetBudgetReport"},
                {"236","TrialBalanceBudgetReport"},
                {"237","ProfitandLossStatementBudgetReport"},
                {"31","SalesOpportunities"},
                {"255","SalesOpportinity"},
                {"470","Reports"},
                {"519","ManagementReports"},
                {"257","GeneralReports"},
                {"258","StatusReport"},
                {"259","OpportunitiesPipeline"},
                {"278","DynamicOpportunityAnalysis"},
                {"281","OpportunityList"},
                {"36","SalesAR"},
                {"53","SalesQuotation"},
                {"54","SalesOrder"},
                {"375","PurchaseOrderConfirmation"},
                {"55","Delivery"},
                {"56","Returns"},
                {"515","ARDownPaymentRequest"},
                {"506","ARDownPaymentInvoice"},
                {"57","ARInvoice"},
                {"462","ARInvoice+Payment"},
                {"301","CorrectionInvoice"},
                {"60","ARCreditMemo"},
                {"463","ARReserveInvoice"},
                {"484","ARInvoiceExempt"},
                {"485","ARDebitMemo"},
                {"486","ARBill"},
                {"487","ARExemptBill"},
                {"489","ARExportInvoice"},
                {"178","AutomaticSummaryWizard"},
                {"202","RetailerChainStores"},
                {"207","DefineRetailStores"},
                {"208","UpdateDeliveryNotes"},
                {"209","DeliverySummaryReport"},
                {"210","InvoicesSummaryReports"},
                {"211","ExportGeneralDataFile"},
                {"254","DocumentDrafts"},
                {"62","DocumentPrinting"},
                {"483","FolioNumberAssignment"},
                {"503","DunningWizard"},
                {"504","ExecuteaDunningRun"},
                {"454","SalesReport"},
                {"148","SalesAnalysis"},
                {"81","ChangingLineAmounts"},
                {"238","ChangeSalesEmployee"},
                {"240","SalesEmployeeUpdate"},
                {"157","ConfirmCreditLineDeviation"},
                {"150","ConfirmDebtLineDeviation"},
                {"159","ConfirmStockLimitDeviation"},
                {"192","PartialDelivery"},
                {"191","DocumentConfirmation"},
                {"232","EST"},
                {"294","ZeroAmountDocuments"},
                {"300","AllowtoChangeReconciliationAccounts"},
                {"153","GrossProfit"},
                {"317","ChangeTaxPercent"},
                {"37","PurchasingAP"},
                {"63","PurchaseOrder"},
                {"378","SplitPurchaseOrder"},
                {"64","GoodsReceiptPO"},
                {"65","GoodsReturn"},
                {"516","APDownPaymentRequest"},
                {"507","APDownPaymentInvoice"},
                {"66","APInvoice"},
                {"67","APCreditMemo"},
                {"488","APDebitMemo"},
                {"441","APReserveInvoice"},
                {"182","LandedCosts"},
                {"248","TaxChanges"},
                {"377","ChangeTaxAmountDistribution"},
                {"468","PurchasingReports"},
                {"213","PurchaseAnalysis"},
                {"38","BusinessPartners"},
                {"302","AddingBusinessPartner"},
                {"303","AddingCustomerVendorMasterData"},
                {"304","AddingLeadBP"},
                {"70","BusinesPartnerMasterData"},
                {"156","SalesOrderBalance"},
                {"155","DeliveryBalance"},
                {"239","ChangeSalesEmployee"},
                {"249","Active"},
                {"250","SetonHold"},
                {"72","Activity"},
                {"425","BusinessPartnerReports"},
                {"176","ActivitiesOverview"},
                {"132","InactiveCustomers"},
                {"505","DunningHistoryReport"},
                {"39","Banking"},
                {"439","IncomingPayments"},
                {"75","IncomingPayment"},
                {"242","CashReceipt"},
                {"80","CheckFund"},
                {"194","CreditCardManagement"},
                {"246","CreditCardSummary"},
                {"244","InterestReport"},
                {"32","Deposits"},
                {"78","Deposit"},
                {"79","PostdatedCheckDeposit"},
                {"45","PostdatedCreditVoucherDeposit"},
                {"434","OutgoingPayments"},
                {"77","OutgoingPayments"},
                {"73","ChecksforPayment"},
                {"386","VoidingChecksforPayment"},
                {"376","PaymentDraftsReport"},
                {"290","ChecksforPaymentDrafts"},
                {"245","UnapprovedOutgoingPaymentsReport"},
                {"448","BillofExchange"},
                {"449","BillofExchangeManagement"},
                {"450","BillofExchangeTransactions"},
                {"451","Print"},
                {"452","Thisbillofexchangehasalreadybeenprinted"},
                {"453","BillofExchangeFund"},
                {"363","PaymentSystem"},
                {"366","PaymentWizard"},
                {"501","Executed"},
                {"365","DefinePaymentRunDefaults"},
                {"120","BankStatementsandReconciliation"},
                {"82","ProcessExternalBankStatement"},
                {"83","Reconciliation"},
                {"361","LinkInvoicestoPayments"},
                {"84","ManagePreviousReconciliations"},
                {"181","CheckandRestoreFormerReconciliations"},
                {"40","Inventory"},
                {"88","ItemMasterData"},
                {"251","Active"},
                {"252","SetasOnHold"},
                {"491","CostingMethod"},
                {"467","ItemManagement"},
                {"262","SerialNumbers"},
                {"263","SerialNumbersManagement"},
                {"264","SerialNumberDetails"},
                {"266","Batches"},
                {"564","LockPeriod"}
            };

            // The caller receives the dictionary itself, not a read-only wrapper, and may change
            // it freely. A Dictionary does not guarantee its enumeration order, so a caller that
            // wants the entries in a set order, such as by numeric key, must sort them, for
            // example by int.Parse of each key.
            return results;
        }
    }
}
