/*
 * Gives named string constants for short database table codes. Tables that stand alone are
 * constants directly on Table, and nested structs group a document or entity's header code with
 * the codes of its child tables. Two static lookups turn a form type string or an object type
 * string into a header table code through exact string switches, and return null when nothing
 * matches. A third static method hands a table code to TableFields for its primary key. The
 * lookups return the same constants declared below, so editing a constant changes both direct
 * references and lookup results; no state is held, every field is const and every method is
 * static.
 */
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Serialization;


using System.Windows.Forms;

using SAPbobsCOM;

namespace SBO{
     namespace ID
     {
         //Simple alias to table name
         public struct Table
         {
             /// <summary>
             /// The constants from here down to BpCatalogNumbers sit directly on Table instead of
             /// inside a nested group. Each is a C# const, so its value is copied into every
             /// calling assembly at compile time. A changed value reaches code in other assemblies
             /// only after those assemblies are rebuilt, even though this one already carries the
             /// new string.
             /// </summary>
             public const string UserDefinedTables = "OUTB";
             public const string ExchangeRates = "ORTT";
             public const string AgentPerson = "OAGP";
             public const string AccountSegmentationCode = "OASG";
             public const string PostingPeriods = "OFRP";
             public const string Users = "OUSR";
             public const string UserDefaults = "OUDG";
             public const string ApprovalStages = "OWST";
             public const string ApprovalTemplates = "OWMT";
             public const string AdditionalAuthorizationCreator = "OUPT";
             public const string SalesEmployees = "OSLP";
             public const string Freight = "OEXD";
             public const string Territories = "OTER";
             public const string CommisionGroups = "OCOG";
             public const string PredefinedTexts = "OPDT";
             public const string Languages = "OLNG";
             /// <summary>
             /// GlAccounts is returned as is by both lookups, for form type 804 and object type 1,
             /// because there is no nested group with a Header field for it.
             /// </summary>
             public const string GlAccounts = "OACT";
             public const string GlAccountsDeterminations = "OACP";
             public const string Currencies = "OCRN";
             public const string Indexes = "OIDX";
             public const string ProjectCodes = "OPRJ";
             public const string PeriodIndicators = "OPID";
             public const string DoubtfulDebts = "ODOR";
             public const string WithholdingTax = "OWHT";
             public const string TaxDeclarationBoxes = "OBOX";
             public const string LandedCosts = "OALC";
             public const string Countries = "OCRY";
             public const string AddressFormats = "OADF";
             public const string BpGroups = "OCRG";
             public const string BpProperties = "OCQG";
             public const string BpPriorities = "OBPP";
             public const string DunningLevels = "ODUN";
             public const string PaymentBlocks = "OPYB";
             public const string CreditCards = "OCRC";
             public const string CreditCardPayments = "OCDT";
             public const string CreditCardPaymentMethods = "OCRP";
             public const string CreditVendors = "OPVL";
             public const string BankChargesAllocationCodes = "OBCA";
             public const string PaymentMethods = "OPYM";
             public const string Warehouses = "OWHS";
             public const string LenghtAndWidthUoM = "OLGT";
             public const string WeightUoM = "OWGT";
             public const string ShippingTypes = "OSHP";
             public const string Locations = "OLCT";
             public const string PackageTypes = "OPKG";
             public const string States = "OCST";
             public const string CustomsGroups = "OARG";
             public const string Manufactures = "OMRC";
             public const string InventoryCycles = "OCYC";
             public const string ItemGroups = "OITB";
             public const string ItemProperties = "OITG";
             public const string ActivityTypes = "OCLT";
             public const string ActivitySubjects = "OCLS";
             public const string ActivityMeetingLocations = "OCLO";
             public const string ActivityStatus = "OCLA";
             public const string SalesOpportunityReasons = "OOFR";
             public const string SalesOpportunityInterestLevel = "OOIR";
             public const string SalesOpportunityDefinitionInterest = "OOIN";
             public const string SalesOpportunityDefinitionSalesStages = "OOST";
             public const string SalesOpportunityPartners = "OPRT";
             public const string SalesOpportunityCompetitors = "OCMT";
             public const string SalesOpportunityRelationships = "OORL";
             public const string SalesOpportunityIndustries = "OOND";
             public const string SalesOpportunityInformationSource = "OOSR";
             public const string ServiceCallStatus = "OSCS";
             public const string ServiceCallOrigin = "OSCO";
             public const string ServiceCallProblemType = "OSCP";
             public const string ServiceCallCallType = "OSCT";
             public const string ServiceCallContractTemplates = "OCTT";
             public const string ServiceCallQueues = "OQUE";
             /// <summary>
             /// Returned directly by GetFromFormType for 60120 and by GetFromObjectType for 189,
             /// since this table has no nested group and no Header field of its own.
             /// </summary>
             public const string ServiceCallSolutionKnowledgeBase = "OSLT";
             /// <summary>
             /// Returned directly by both lookups, for form type 60150 and object type 176. Like
             /// the knowledge base constant above, it stands in for a Header field that no nested
             /// group provides.
             /// </summary>
             public const string ServiceCallCustomerEquipmentCard = "OINS";
             public const string EmployeeRoles = "OHTY";
             public const string EmployeeTeams = "OHTM";
             public const string EmployeePositions = "OHPS";
             /// <summary>
             /// Employee.Departments holds this same string. The same pairing holds for
             /// EmployeePositions with Employee.Position and for EmployeeStatus with
             /// Employee.Status, so either name gives an identical value and both must be edited
             /// together to stay equal.
             /// </summary>
             public const string EmployeeDepartments = "OUDP";
             public const string EmployeeBranches = "OUBR";
             public const string EmployeeStatus = "OHST";
             public const string EmployeeTerminationReasons = "OHTR";
             public const string EmployeeEducationTypes = "OHED";
             public const string Pricelists = "OPLN";
             public const string ProfitCenter = "OPRC";
             public const string Dimensions = "ODIM";
             public const string Indicator = "OIDC";
             public const string TransactionCodes = "OTRC";
             public const string UserQueries = "OUQR";
             public const string UserQueryGroups = "OQCN";
             public const string FormattedSearches = "CSHS";
             /// <summary>
             /// Activity is the code both lookups return for form type 651 and object type 33.
             /// Because it is a constant on Table itself, the switches refer to it by its bare name
             /// and not through a nested Header.
             /// </summary>
             public const string Activity = "OCLG";
             public const string JournalVoucherList = "OBDT";
             public const string JournalVoucherEntry = "OBTF";
             public const string FinancialReportTemplates = "OFRT";
             public const string BudgetScenario = "OBGS";
             public const string BudgetDistributionMethods = "OBGD";
             public const string CheckRegister = "OCHH";
             public const string CreditCardManagement = "OCRH";
             public const string PaymentDraft = "OPDF";
             public const string PostdatedDeposit = "ODPT";
             public const string ExternalBankStatementReceived = "OBNK";
             public const string ReconciliationHistory = "OMTH";
             public const string DiscountGroups = "OSPG";
             public const string AlternativeItems = "OALI";
             public const string BpCatalogNumbers = "OSCN";
 
             /// <summary>
             /// Maps a form type string to a header table code by exact, case-sensitive, ordinal
             /// comparison against the literals below. For example "139" returns
             /// Sales.Order.Header, which is "ORDR". Input with surrounding spaces, a leading zero
             /// such as "0133", or any value with no case falls to default and gives null. A null
             /// argument also reaches default and gives null rather than throwing. Callers must
             /// therefore check the result before building a query from it.
             /// </summary>
             public static string GetFromFormType(string formType)
             {
                 // Several form types share one result here. 133 and 60090 both give the sales
                 // invoice header, 721 and 65214 the goods receipt header, 720 and 65213 the goods
                 // issue header, and 392 and 390 the journal entry header.
                 switch (formType)
                 {
                     case "133":
                         return Sales.Invoice.Header;
                     // 60090 resolves to "OINV" just as 133 does, so the returned string alone
                     // does not tell the caller which of the two form types was passed.
                     case "60090":
                         return Sales.Invoice.Header;
                     case "179":
                         return Sales.CreditMemo.Header;
                     case "140":
                         return Sales.Delivery.Header;
                     case "180":
                         return Sales.Return.Header;
                     case "139":
                         return Sales.Order.Header;
                     case "149":
                         return Sales.Quotation.Header;
                     // 65308 and 65300 return Sales.DownPaymentInvoice.Header and
                     // Sales.DownPaymentRequest.Header. Both constants are "ODPI", so the two form
                     // types give the same string.
                     case "65308":
                         return Sales.DownPaymentInvoice.Header;
                     case "65300":
                         return Sales.DownPaymentRequest.Header;
                     // 60091 returns Sales.ReverseInvoice.Header, whose value is "OINV", the same
                     // as the plain sales invoice header reached through 133 and 60090.
                     case "60091":
                         return Sales.ReverseInvoice.Header;
                     case "141":
                         return Purchasing.Invoice.Header;
                     // 65309 and 65301 both end at "ODPO", because Purchasing.DownPaymentInvoice
                     // and Purchasing.DownPaymentRequest declare identical Header values.
                     case "65309":
                         return Purchasing.DownPaymentInvoice.Header;
                     case "65301":
                         return Purchasing.DownPaymentRequest.Header;
                     case "181":
                         return Purchasing.CreditMemo.Header;
                     case "143":
                         return Purchasing.GoodsReceiptPo.Header;
                     case "182":
                         return Purchasing.GoodsReturn.Header;
                     // Even a long literal like this one is matched as a plain string, so no
                     // numeric parsing or range check takes place and "0540000988" would not
                     // match.
                     case "540000988":
                         return Purchasing.Quotation.Header;
                     case "142":
                         return Purchasing.Order.Header;
                     // 60092 returns Purchasing.ReserveInvoice.Header, which is "OPCH", identical
                     // to the value 141 reaches through Purchasing.Invoice.Header.
                     case "60092":
                         return Purchasing.ReserveInvoice.Header;
                     // Stacked case labels with nothing between them share the return that
                     // follows. C# allows this fall-through only when the earlier label has an
                     // empty body, so adding a statement under 721 would need its own return.
                     case "721":
                     case "65214":
                         return GoodsReceipt.Header;
                     case "720":
                     case "65213":
                         return GoodsIssue.Header;
                     case "170":
                         return IncommingPayments.Header;
                     case "426":
                         return OutgoingPayments.Header;
                     case "134":
                         return BusinessPartner.Header;
                     // Branches like this one and those for 804, 60150 and 60120 return a constant
                     // declared on Table itself, not a nested Header field. Renaming that
                     // top-level constant therefore breaks these branches directly.
                     case "651":
                         return Activity;
                     case "392":
                     case "390":
                         return JournalEntry.Header;
                     case "804":
                         return GlAccounts;
                     case "60100":
                         return Employee.Header;
                     case "150":
                         return Items.Header;
                     // PickAndPack calls its header PickList rather than Header, so form type 85
                     // returns "OPKL" through that name.
                     case "85":
                         return PickAndPack.PickList;
                     case "940":
                         return InventoryTransfer.Header;
                     case "672":
                         return BillOfMaterials.Header;
                     case "65211":
                         return ProductionOrder.Header;
                     case "320":
                         return SalesOpportunity.Header;
                     case "60150":
                         return ServiceCallCustomerEquipmentCard;
                     case "60110":
                         return ServiceCall.Header;
                     case "60126":
                         return ServiceContracts.Header;
                     case "60120":
                         return ServiceCallSolutionKnowledgeBase;
                     // Any form type not listed above ends here, and so does a null or empty
                     // string. The caller receives null, not an exception.
                     default:
                         return null;
                 }
             }
 
             /// <summary>
             /// Passes the table code through unchanged to TableFields.GetPrimaryKeyFromTable and
             /// returns that method's answer as is. No checks are added here. If a caller chains
             /// this after GetFromFormType or GetFromObjectType, a null from those lookups reaches
             /// TableFields unfiltered, and what then happens depends entirely on that method.
             /// </summary>
             public static string GetPrimaryKeyUid(string table)
             {
                 return TableFields.GetPrimaryKeyFromTable(table);
             }
 
             /// <summary>
             /// Works like GetFromFormType but is keyed on object type strings, again with exact,
             /// case-sensitive matching. For example "17" returns Sales.Order.Header, "ORDR", the
             /// same code that form type "139" yields. Null, padded or unlisted input goes to
             /// default and gives null.
             /// </summary>
             public static string GetFromObjectType(string objectType)
             {
                 // Each case here has a single label, and there are 33 in all. The set of distinct
                 // table codes this switch can return is the same as the set GetFromFormType
                 // returns. Checked case by case, the four results found only in the form switch
                 // (sales and purchasing down payment requests, sales reverse invoice, purchasing
                 // reserve invoice) carry the same values as headers that appear here.
                 switch (objectType)
                 {
                     case "13":
                         return Sales.Invoice.Header;
                     case "14":
                         return Sales.CreditMemo.Header;
                     case "15":
                         return Sales.Delivery.Header;
                     case "16":
                         return Sales.Return.Header;
                     case "17":
                         return Sales.Order.Header;
                     case "23":
                         return Sales.Quotation.Header;
                     case "203":
                         return Sales.DownPaymentInvoice.Header;
                     case "18":
                         return Purchasing.Invoice.Header;
                     case "204":
                         return Purchasing.DownPaymentInvoice.Header;
                     case "19":
                         return Purchasing.CreditMemo.Header;
                     case "20":
                         return Purchasing.GoodsReceiptPo.Header;
                     case "21":
                         return Purchasing.GoodsReturn.Header;
                     // As in the form switch, this long literal is compared as text. "540000006"
                     // matches, but a numerically equal string with padding or a leading zero does
                     // not.
                     case "540000006":
                         return Purchasing.Quotation.Header;
                     case "22":
                         return Purchasing.Order.Header;
                     case "59":
                         return GoodsReceipt.Header;
                     case "60":
                         return GoodsIssue.Header;
                     case "24":
                         return IncommingPayments.Header;
                     case "46":
                         return OutgoingPayments.Header;
                     case "2":
                         return BusinessPartner.Header;
                     case "33":
                         return Activity;
                     // Object type 30 is the only route to "OJDT" in this switch, whereas the form
                     // switch reaches it from both 392 and 390.
                     case "30":
                         return JournalEntry.Header;
                     case "1":
                         return GlAccounts;
                     case "171":
                         return Employee.Header;
                     case "4":
                         return Items.Header;
                     case "156":
                         return PickAndPack.PickList;
                     case "67":
                         return InventoryTransfer.Header;
                     case "66":
                         return BillOfMaterials.Header;
                     case "202":
                         return ProductionOrder.Header;
                     case "97":
                         return SalesOpportunity.Header;
                     case "176":
                         return ServiceCallCustomerEquipmentCard;
                     case "191":
                         return ServiceCall.Header;
                     case "190":
                         return ServiceContracts.Header;
                     case "189":
                         return ServiceCallSolutionKnowledgeBase;
                     // Unlisted object types, an empty string and null all land here and produce
                     // null, so a caller that uses the result as a table name must handle that
                     // case.
                     default:
                         return null;
                 }
             }
 
             #region Tables Child Headers
 
             /// <summary>
             /// Nested structs such as this one act only as name groups. They have no instance
             /// fields, so an instance carries nothing, and members are read through the type path,
             /// for example Table.Administration.Header.
             /// </summary>
             public struct Administration
             {
                 public const string Header = "OADM";
                 public const string Addresses = "ADM1";
             }
 
             /// <summary>
             /// Holds exactly the same two values as UserAlerts further down, "OALT" and "ALT1".
             /// The two names are interchangeable as strings, and a change to one leaves the other
             /// pointing at the old table.
             /// </summary>
             public struct AlertsTemplate
             {
                 public const string Header = "OALT";
                 public const string Lines = "ALT1";
             }
 
             public struct Banks
             {
                 public const string Header = "ODSC";
                 public const string Accounts = "DSC1";
             }
 
             /// <summary>
             /// Unlike most groups this one has no Header field. Its three codes are named
             /// individually, and two of them, "OSRD" and "OIBT", are O-prefixed tables, not
             /// numbered children of one stem.
             /// </summary>
             public struct Batches
             {
                 public const string BatchesAndSerialNumbers = "OSRD";
                 public const string BatchNumbersForItems = "OIBT";
                 public const string BatchNumberTransactions = "IBT1";
             }
 
             /// <summary>
             /// Header "OITT" is what both lookups return for form type 672 and object type 66.
             /// Lines follows the usual stem-plus-number form as "ITT1".
             /// </summary>
             public struct BillOfMaterials
             {
                 public const string Header = "OITT";
                 public const string Lines = "ITT1";
             }
 
             public struct Budget
             {
                 public const string Header = "OBGT";
                 public const string Lines = "BGT1";
             }
 
             /// <summary>
             /// Header is what both lookups return for form type 134 and object type 2. Children
             /// CRD1 to CRD7 reuse the header's three-letter stem with a digit, while
             /// ContactPersons has its own O-prefixed code, "OCPR", instead of a CRD number.
             /// </summary>
             public struct BusinessPartner
             {
                 public const string Header = "OCRD";
                 public const string Addresses = "CRD1";
                 public const string PaymentMethods = "CRD2";
                 public const string ControlAccount = "CRD3";
                 public const string AllowedWTaxCodes = "CRD4";
                 public const string PaymentDates = "CRD5";
                 public const string PayerName = "CRD6";
                 public const string FiscalIDs = "CRD7";
                 public const string ContactPersons = "OCPR";
             }
 
             /// <summary>
             /// Printstatus takes suffix 2 after Lines; the draft variant below has only a header
             /// and lines.
             /// </summary>
             public struct ChecksForPayments
             {
                 public const string Header = "OCHO";
                 public const string Lines = "CHO1";
                 public const string Printstatus = "CHO2";
             }
 
             public struct ChecksForPaymentsDraft
             {
                 public const string Header = "OCHD";
                 public const string Lines = "CHD1";
             }
 
             /// <summary>
             /// Document groups like this one share a suffix scheme. The header is O plus a
             /// three-letter stem, and child tables are the stem plus a number, from 1 for Lines up
             /// to 14 for AssemblyRows. Suffix 13 never appears, and 11 (DrawnDownPayments) exists
             /// only in some groups. Here the stem is CIN, and 11 is present.
             /// </summary>
             public struct CorrectionInvoice
             {
                 public const string Header = "OCIN";
                 public const string Lines = "CIN1";
                 public const string FreightLines = "CIN2";
                 public const string Freight = "CIN3";
                 public const string TaxAmoutPerDocument = "CIN4";
                 public const string Tax = "CIN5";
                 public const string Installments = "CIN6";
                 public const string DeliveryPackages = "CIN7";
                 public const string ItemsInPackage = "CIN8";
                 public const string BaseDocuments = "CIN9";
                 public const string RowStructure = "CIN10";
                 public const string DrawnDownPayments = "CIN11";
                 public const string TaxExtension = "CIN12";
                 public const string AssemblyRows = "CIN14";
             }
 
             /// <summary>
             /// A two-table group: header "ODPS" and its single child "DPS1".
             /// </summary>
             public struct Deposit
             {
                 public const string Header = "ODPS";
                 public const string Lines = "DPS1";
             }
 
             /// <summary>
             /// Header "OOCR" has stem OCR, so its child is "OCR1", not "OOCR1". The stem drops the
             /// leading O even when the remainder itself begins with O.
             /// </summary>
             public struct DistributionRules
             {
                 public const string Header = "OOCR";
                 public const string DistributionRulesLines = "OCR1";
             }
 
             /// <summary>
             /// Header "ONNM" with Series as its only child, "NNM1", following the same O-plus-stem
             /// rule.
             /// </summary>
             public struct DucumentNumbering
             {
                 public const string Header = "ONNM";
                 public const string Series = "NNM1";
             }
 
             public struct DunningTerms
             {
                 public const string Header = "ODUT";
                 public const string Lines = "DUT1";
             }
 
             /// <summary>
             /// Header "OHEM" is returned for form type 60100 and object type 171. Roles is
             /// declared first but holds "HEM6". Member order says nothing about the numeric
             /// suffix, so map by value, not by position.
             /// </summary>
             public struct Employee
             {
                 public const string Header = "OHEM";
                 public const string Roles = "HEM6";
                 public const string Absence = "HEM1";
                 public const string Education = "HEM2";
                 public const string Reviews = "HEM3";
                 public const string PreviousEmployment = "HEM4";
                 public const string DataOwnerShip = "HEM5";
 
                 /// <summary>
                 /// These three repeat top-level codes (EmployeeDepartments, EmployeePositions,
                 /// EmployeeStatus) and are not HEM-numbered children. Changing one without its
                 /// twin would make the two names disagree.
                 /// </summary>
                 public const string Departments = "OUDP";
                 public const string Position = "OHPS";
                 public const string Status = "OHST";
             }
 
             /// <summary>
             /// Header "OIGE" is returned for form types 720 and 65213 and object type 60. Like
             /// GoodsReceipt, this group has no DrawnDownPayments member, so its suffixes skip from
             /// 10 to 12.
             /// </summary>
             public struct GoodsIssue
             {
                 public const string Header = "OIGE";
                 public const string Lines = "IGE1";
                 public const string FreightLines = "IGE2";
                 public const string Freight = "IGE3";
                 public const string TaxAmoutPerDocument = "IGE4";
                 public const string Tax = "IGE5";
                 public const string Installments = "IGE6";
                 public const string DeliveryPackages = "IGE7";
                 public const string ItemsInPackage = "IGE8";
                 public const string BaseDocuments = "IGE9";
                 public const string RowStructure = "IGE10";
                 public const string TaxExtension = "IGE12";
                 public const string AssemblyRows = "IGE14";
             }
 
             /// <summary>
             /// Header "OIGN" is returned for form types 721 and 65214 and object type 59. Its
             /// children mirror GoodsIssue exactly, with the stem IGN in place of IGE.
             /// </summary>
             public struct GoodsReceipt
             {
                 public const string Header = "OIGN";
                 public const string Lines = "IGN1";
                 public const string FreightLines = "IGN2";
                 public const string Freight = "IGN3";
                 public const string TaxAmoutPerDocument = "IGN4";
                 public const string Tax = "IGN5";
                 public const string Installments = "IGN6";
                 public const string DeliveryPackages = "IGN7";
                 public const string ItemsInPackage = "IGN8";
                 public const string BaseDocuments = "IGN9";
                 public const string RowStructure = "IGN10";
                 public const string TaxExtension = "IGN12";
                 public const string AssemblyRows = "IGN14";
             }
 
             public struct Holidays
             {
                 public const string Header = "OHLD";
                 public const string HolidayLines = "HLD1";
             }
 
             /// <summary>
             /// The children run RCT1 to RCT4 and then jump to RCT6 and RCT7, so suffix 5 is never
             /// used. OutgoingPayments has the same layout on the VPM stem. The header "ORCT" is
             /// what form type 170 and object type 24 return.
             /// </summary>
             public struct IncommingPayments
             {
                 public const string Header = "ORCT";
                 public const string Checks = "RCT1";
                 public const string Invoices = "RCT2";
                 public const string CreditVouchers = "RCT3";
                 public const string Accounts = "RCT4";
                 public const string WTaxRows = "RCT6";
                 public const string TaxAmountPerDocument = "RCT7";
             }
 
             /// <summary>
             /// Three tables: header "OMRV" plus InformationArray and FifoRows on suffixes 1 and 2.
             /// </summary>
             public struct InventoryRevaluation
             {
                 public const string Header = "OMRV";
                 public const string InformationArray = "MRV1";
                 public const string FifoRows = "MRV2";
             }
 
             /// <summary>
             /// Header "OWTR" is returned for form type 940 and object type 67. This group carries
             /// the full document suffix set except 11.
             /// </summary>
             public struct InventoryTransfer
             {
                 public const string Header = "OWTR";
                 public const string Lines = "WTR1";
                 public const string FreightLines = "WTR2";
                 public const string Freight = "WTR3";
                 public const string TaxAmoutPerDocument = "WTR4";
                 public const string Tax = "WTR5";
                 public const string Installments = "WTR6";
                 public const string DeliveryPackages = "WTR7";
                 public const string ItemsInPackage = "WTR8";
                 public const string BaseDocuments = "WTR9";
                 public const string RowStructure = "WTR10";
                 public const string TaxExtension = "WTR12";
                 public const string AssemblyRows = "WTR14";
             }
 
             /// <summary>
             /// Header "OITM" is returned for form type 150 and object type 4. Warehouses is a
             /// separate O-prefixed table, "OITW", and CountAlert, "ITW1", is built on that table's
             /// stem rather than on ITM.
             /// </summary>
             public struct Items
             {
                 public const string Header = "OITM";
                 public const string Prices = "ITM1";
                 public const string Warehouses = "OITW";
                 public const string CountAlert = "ITW1";
             }
 
             /// <summary>
             /// Header "OJDT" is the single code both form types 392 and 390 and object type 30
             /// resolve to. Lines holds "JDT1".
             /// </summary>
             public struct JournalEntry
             {
                 public const string Header = "OJDT";
                 public const string Lines = "JDT1";
             }
 
             /// <summary>
             /// Header "OMSN" with three numbered children, WarehousesArray, RunResults and
             /// PeggingInformation, on suffixes 1 to 3.
             /// </summary>
             public struct MrpScenarios
             {
                 public const string Header = "OMSN";
                 public const string WarehousesArray = "MSN1";
                 public const string RunResults = "MSN2";
                 public const string PeggingInformation = "MSN3";
             }
 
             /// <summary>
             /// Header "OVPM" is returned for form type 426 and object type 46. The children skip
             /// suffix 5 exactly as IncommingPayments does.
             /// </summary>
             public struct OutgoingPayments
             {
                 public const string Header = "OVPM";
                 public const string Checks = "VPM1";
                 public const string Invoices = "VPM2";
                 public const string CreditVouchers = "VPM3";
                 public const string Accounts = "VPM4";
                 public const string WTaxRows = "VPM6";
                 public const string TaxAmountPerDocument = "VPM7";
             }
 
             public struct PaymentRunDefaults
             {
                 public const string Header = "OPYD";
                 public const string PaymentTermsAllowedInPaymentRun = "PYD1";
             }
 
             public struct PaymentTerms
             {
                 public const string Header = "OCTG";
                 public const string Installments = "CTG1";
             }
 
             public struct PaymentTermsCashDiscount
             {
                 public const string Header = "OCDC";
                 public const string Lines = "CDC1";
             }
 
             /// <summary>
             /// Lines1 to Lines5 map one to one onto PWZ1 to PWZ5. The digit in each member name
             /// equals the table suffix.
             /// </summary>
             public struct PaymentWizard
             {
                 public const string Header = "OPWZ";
                 public const string Lines1 = "PWZ1";
                 public const string Lines2 = "PWZ2";
                 public const string Lines3 = "PWZ3";
                 public const string Lines4 = "PWZ4";
                 public const string Lines5 = "PWZ5";
             }
 
             /// <summary>
             /// This group has no Header field. PickList, "OPKL", plays that role in both lookups,
             /// for form type 85 and object type 156, and PickListLines is its "PKL1" child.
             /// </summary>
             public struct PickAndPack
             {
                 public const string PickList = "OPKL";
                 public const string PickListLines = "PKL1";
             }
 
             public struct PostingTemplates
             {
                 public const string Header = "OTRT";
                 public const string Lines = "TRT1";
             }
 
             public struct PrintPreferences
             {
                 public const string Header = "OADP";
                 public const string Lines = "ADP1";
             }
 
             /// <summary>
             /// Header "OWOR" is returned for form type 65211 and object type 202.
             /// </summary>
             public struct ProductionOrder
             {
                 public const string Header = "OWOR";
                 public const string Lines = "WOR1";
             }
 
 
             /// <summary>
             /// Groups purchasing documents. Names that also appear under Sales, namely CreditMemo,
             /// Invoice, Order, Quotation, Drafts, ExciseInvoice, DownPaymentInvoice and
             /// DownPaymentRequest, are distinct types here. Inside Table the lookups must
             /// therefore qualify them with Purchasing or Sales.
             /// </summary>
             public struct Purchasing
             {
                 /// <summary>
                 /// Stem CPI with the full suffix set including DrawnDownPayments (11). The
                 /// reversal group below uses stem CPV with the same members.
                 /// </summary>
                 public struct ApCorrectionInvoice
                 {
                     public const string Header = "OCPI";
                     public const string Lines = "CPI1";
                     public const string FreightLines = "CPI2";
                     public const string Freight = "CPI3";
                     public const string TaxAmoutPerDocument = "CPI4";
                     public const string Tax = "CPI5";
                     public const string Installments = "CPI6";
                     public const string DeliveryPackages = "CPI7";
                     public const string ItemsInPackage = "CPI8";
                     public const string BaseDocuments = "CPI9";
                     public const string RowStructure = "CPI10";
                     public const string DrawnDownPayments = "CPI11";
                     public const string TaxExtension = "CPI12";
                     public const string AssemblyRows = "CPI14";
                 }
 
                 public struct ApCorrectionInvoiceReversal
                 {
                     public const string Header = "OCPV";
                     public const string Lines = "CPV1";
                     public const string FreightLines = "CPV2";
                     public const string Freight = "CPV3";
                     public const string TaxAmoutPerDocument = "CPV4";
                     public const string Tax = "CPV5";
                     public const string Installments = "CPV6";
                     public const string DeliveryPackages = "CPV7";
                     public const string ItemsInPackage = "CPV8";
                     public const string BaseDocuments = "CPV9";
                     public const string RowStructure = "CPV10";
                     public const string DrawnDownPayments = "CPV11";
                     public const string TaxExtension = "CPV12";
                     public const string AssemblyRows = "CPV14";
                 }
 
                 /// <summary>
                 /// Header "ORPC" is returned for form type 181 and object type 19.
                 /// </summary>
                 public struct CreditMemo
                 {
                     public const string Header = "ORPC";
                     public const string Lines = "RPC1";
                     public const string FreightLines = "RPC2";
                     public const string Freight = "RPC3";
                     public const string TaxAmoutPerDocument = "RPC4";
                     public const string Tax = "RPC5";
                     public const string Installments = "RPC6";
                     public const string DeliveryPackages = "RPC7";
                     public const string ItemsInPackage = "RPC8";
                     public const string BaseDocuments = "RPC9";
                     public const string RowStructure = "RPC10";
                     public const string TaxExtension = "RPC12";
                     public const string AssemblyRows = "RPC14";
                 }
 
                 /// <summary>
                 /// DownPaymentInvoice and DownPaymentRequest below carry identical values, "ODPO"
                 /// and DPO1 to DPO14, and neither has a TaxExtension member. GetFromFormType thus
                 /// returns "ODPO" for both 65309 and 65301.
                 /// </summary>
                 public struct DownPaymentInvoice
                 {
                     public const string Header = "ODPO";
                     public const string Lines = "DPO1";
                     public const string FreightLines = "DPO2";
                     public const string Freight = "DPO3";
                     public const string TaxAmoutPerDocument = "DPO4";
                     public const string Tax = "DPO5";
                     public const string Installments = "DPO6";
                     public const string DeliveryPackages = "DPO7";
                     public const string ItemsInPackage = "DPO8";
                     public const string BaseDocuments = "DPO9";
                     public const string RowStructure = "DPO10";
                     public const string AssemblyRows = "DPO14";
                 }
 
                 /// <summary>
                 /// Every value here equals its namesake in DownPaymentInvoice above, so code
                 /// reading either group touches the same tables.
                 /// </summary>
                 public struct DownPaymentRequest
                 {
                     public const string Header = "ODPO";
                     public const string Lines = "DPO1";
                     public const string FreightLines = "DPO2";
                     public const string Freight = "DPO3";
                     public const string TaxAmoutPerDocument = "DPO4";
                     public const string Tax = "DPO5";
                     public const string Installments = "DPO6";
                     public const string DeliveryPackages = "DPO7";
                     public const string ItemsInPackage = "DPO8";
                     public const string BaseDocuments = "DPO9";
                     public const string RowStructure = "DPO10";
                     public const string AssemblyRows = "DPO14";
                 }
 
                 /// <summary>
                 /// Every value matches Sales.Drafts, so Purchasing.Drafts.Header and
                 /// Sales.Drafts.Header are the same string, "ODRF".
                 /// </summary>
                 public struct Drafts
                 {
                     public const string Header = "ODRF";
                     public const string Lines = "DRF1";
                     public const string FreightLines = "DRF2";
                     public const string Freight = "DRF3";
                     public const string TaxAmoutPerDocument = "DRF4";
                     public const string Tax = "DRF5";
                     public const string Installments = "DRF6";
                     public const string DeliveryPackages = "DRF7";
                     public const string ItemsInPackage = "DRF8";
                     public const string BaseDocuments = "DRF9";
                     public const string RowStructure = "DRF10";
                     public const string TaxExtension = "DRF12";
                     public const string AssemblyRows = "DRF14";
                 }
 
                 /// <summary>
                 /// Stem IEI, with DrawnDownPayments present. The sales excise invoice uses a
                 /// different stem, OEI, under header "OOEI".
                 /// </summary>
                 public struct ExciseInvoice
                 {
                     public const string Header = "OIEI";
                     public const string Lines = "IEI1";
                     public const string FreightLines = "IEI2";
                     public const string Freight = "IEI3";
                     public const string TaxAmoutPerDocument = "IEI4";
                     public const string Tax = "IEI5";
                     public const string Installments = "IEI6";
                     public const string DeliveryPackages = "IEI7";
                     public const string ItemsInPackage = "IEI8";
                     public const string BaseDocuments = "IEI9";
                     public const string RowStructure = "IEI10";
                     public const string DrawnDownPayments = "IEI11";
                     public const string TaxExtension = "IEI12";
                     public const string AssemblyRows = "IEI14";
                 }
 
                 /// <summary>
                 /// Header "OPDN" is returned for form type 143 and object type 20.
                 /// </summary>
                 public struct GoodsReceiptPo
                 {
                     public const string Header = "OPDN";
                     public const string Lines = "PDN1";
                     public const string FreightLines = "PDN2";
                     public const string Freight = "PDN3";
                     public const string TaxAmoutPerDocument = "PDN4";
                     public const string Tax = "PDN5";
                     public const string Installments = "PDN6";
                     public const string DeliveryPackages = "PDN7";
                     public const string ItemsInPackage = "PDN8";
                     public const string BaseDocuments = "PDN9";
                     public const string RowStructure = "PDN10";
                     public const string TaxExtension = "PDN12";
                     public const string AssemblyRows = "PDN14";
                 }
 
                 /// <summary>
                 /// Header "ORPD" is returned for form type 182 and object type 21.
                 /// </summary>
                 public struct GoodsReturn
                 {
                     public const string Header = "ORPD";
                     public const string Lines = "RPD1";
                     public const string FreightLines = "RPD2";
                     public const string Freight = "RPD3";
                     public const string TaxAmoutPerDocument = "RPD4";
                     public const string Tax = "RPD5";
                     public const string Installments = "RPD6";
                     public const string DeliveryPackages = "RPD7";
                     public const string ItemsInPackage = "RPD8";
                     public const string BaseDocuments = "RPD9";
                     public const string RowStructure = "RPD10";
                     public const string TaxExtension = "RPD12";
                     public const string AssemblyRows = "RPD14";
                 }
 
                 /// <summary>
                 /// Header "OPCH" is returned for form type 141 and object type 18. ReserveInvoice
                 /// below repeats every value of this group.
                 /// </summary>
                 public struct Invoice
                 {
                     public const string Header = "OPCH";
                     public const string Lines = "PCH1";
                     public const string FreightLines = "PCH2";
                     public const string Freight = "PCH3";
                     public const string TaxAmoutPerDocument = "PCH4";
                     public const string Tax = "PCH5";
                     public const string Installments = "PCH6";
                     public const string DeliveryPackages = "PCH7";
                     public const string ItemsInPackage = "PCH8";
                     public const string BaseDocuments = "PCH9";
                     public const string RowStructure = "PCH10";
                     public const string TaxExtension = "PCH12";
                     public const string AssemblyRows = "PCH14";
                 }
 
                 /// <summary>
                 /// The header here is "OIPF", while the top-level LandedCosts constant is "OALC".
                 /// The two names differ slightly but point to different tables. Costs sits on
                 /// suffix 2 next to Lines.
                 /// </summary>
                 public struct LandedCost
                 {
                     public const string Header = "OIPF";
                     public const string Lines = "IPF1";
                     public const string Costs = "IPF2";
                 }
 
                 /// <summary>
                 /// Header "OPOR" is returned for form type 142 and object type 22.
                 /// </summary>
                 public struct Order
                 {
                     public const string Header = "OPOR";
                     public const string Lines = "POR1";
                     public const string FreightLines = "POR2";
                     public const string Freight = "POR3";
                     public const string TaxAmoutPerDocument = "POR4";
                     public const string Tax = "POR5";
                     public const string Installments = "POR6";
                     public const string DeliveryPackages = "POR7";
                     public const string ItemsInPackage = "POR8";
                     public const string BaseDocuments = "POR9";
                     public const string RowStructure = "POR10";
                     public const string TaxExtension = "POR12";
                     public const string AssemblyRows = "POR14";
                 }
 
                 /// <summary>
                 /// Header "OPQT" is returned for form type 540000988 and object type 540000006,
                 /// the two longest literals in the lookups.
                 /// </summary>
                 public struct Quotation
                 {
                     public const string Header = "OPQT";
                     public const string Lines = "PQT1";
                     public const string FreightLines = "PQT2";
                     public const string Freight = "PQT3";
                     public const string TaxAmoutPerDocument = "PQT4";
                     public const string Tax = "PQT5";
                     public const string Installments = "PQT6";
                     public const string DeliveryPackages = "PQT7";
                     public const string ItemsInPackage = "PQT8";
                     public const string BaseDocuments = "PQT9";
                     public const string RowStructure = "PQT10";
                     public const string TaxExtension = "PQT12";
                     public const string AssemblyRows = "PQT14";
                 }
 
                 /// <summary>
                 /// Every value here equals Purchasing.Invoice, so form type 60092 yields "OPCH"
                 /// just as 141 does.
                 /// </summary>
                 public struct ReserveInvoice
                 {
                     public const string Header = "OPCH";
                     public const string Lines = "PCH1";
                     public const string FreightLines = "PCH2";
                     public const string Freight = "PCH3";
                     public const string TaxAmoutPerDocument = "PCH4";
                     public const string Tax = "PCH5";
                     public const string Installments = "PCH6";
                     public const string DeliveryPackages = "PCH7";
                     public const string ItemsInPackage = "PCH8";
                     public const string BaseDocuments = "PCH9";
                     public const string RowStructure = "PCH10";
                     public const string TaxExtension = "PCH12";
                     public const string AssemblyRows = "PCH14";
                 }
             }
 
             /// <summary>
             /// Header "ORCR" with one child, "RCR1".
             /// </summary>
             public struct RecurringPostings
             {
                 public const string Header = "ORCR";
                 public const string Lines = "RCR1";
             }
 
             /// <summary>
             /// Groups sales documents, parallel to Purchasing. Most lookup results point into this
             /// struct, and several of its groups share values with each other.
             /// </summary>
             public struct Sales
             {
                 /// <summary>
                 /// Stem CSI with DrawnDownPayments present. The reversal group below mirrors it on
                 /// stem CSV.
                 /// </summary>
                 public struct ArCorrectionInvoice
                 {
                     public const string Header = "OCSI";
                     public const string Lines = "CSI1";
                     public const string FreightLines = "CSI2";
                     public const string Freight = "CSI3";
                     public const string TaxAmoutPerDocument = "CSI4";
                     public const string Tax = "CSI5";
                     public const string Installments = "CSI6";
                     public const string DeliveryPackages = "CSI7";
                     public const string ItemsInPackage = "CSI8";
                     public const string BaseDocuments = "CSI9";
                     public const string RowStructure = "CSI10";
                     public const string DrawnDownPayments = "CSI11";
                     public const string TaxExtension = "CSI12";
                     public const string AssemblyRows = "CSI14";
                 }
 
                 public struct ArCorrectionInvoiceReversal
                 {
                     public const string Header = "OCSV";
                     public const string Lines = "CSV1";
                     public const string FreightLines = "CSV2";
                     public const string Freight = "CSV3";
                     public const string TaxAmoutPerDocument = "CSV4";
                     public const string Tax = "CSV5";
                     public const string Installments = "CSV6";
                     public const string DeliveryPackages = "CSV7";
                     public const string ItemsInPackage = "CSV8";
                     public const string BaseDocuments = "CSV9";
                     public const string RowStructure = "CSV10";
                     public const string DrawnDownPayments = "CSV11";
                     public const string TaxExtension = "CSV12";
                     public const string AssemblyRows = "CSV14";
                 }
 
                 /// <summary>
                 /// Header "ORIN" is returned for form type 179 and object type 14.
                 /// </summary>
                 public struct CreditMemo
                 {
                     public const string Header = "ORIN";
                     public const string Lines = "RIN1";
                     public const string FreightLines = "RIN2";
                     public const string Freight = "RIN3";
                     public const string TaxAmoutPerDocument = "RIN4";
                     public const string Tax = "RIN5";
                     public const string Installments = "RIN6";
                     public const string DeliveryPackages = "RIN7";
                     public const string ItemsInPackage = "RIN8";
                     public const string BaseDocuments = "RIN9";
                     public const string RowStructure = "RIN10";
                     public const string TaxExtension = "RIN12";
                     public const string AssemblyRows = "RIN14";
                 }
 
                 /// <summary>
                 /// Header "ODLN" is returned for form type 140 and object type 15.
                 /// </summary>
                 public struct Delivery
                 {
                     public const string Header = "ODLN";
                     public const string Lines = "DLN1";
                     public const string FreightLines = "DLN2";
                     public const string Freight = "DLN3";
                     public const string TaxAmoutPerDocument = "DLN4";
                     public const string Tax = "DLN5";
                     public const string Installments = "DLN6";
                     public const string DeliveryPackages = "DLN7";
                     public const string ItemsInPackage = "DLN8";
                     public const string BaseDocuments = "DLN9";
                     public const string RowStructure = "DLN10";
                     public const string TaxExtension = "DLN12";
                     public const string AssemblyRows = "DLN14";
                 }
                  
                 /// <summary>
                 /// Not a document-suffix group: header "ODGP" with three numbered children for the
                 /// customer list and the selection and consolidation options.
                 /// </summary>
                 public struct DocumentGenerationWizard
                 {
                     public const string Header = "ODGP";
                     public const string CustomerList = "DGP1";
                     public const string ExpandedSelectionCriteria = "DGP2";
                     public const string ExpandedConsolidationOptions = "DGP3";
                 }
 
                 /// <summary>
                 /// Header "ODPI" is what both 65308 and 65300 produce in GetFromFormType, and what
                 /// object type 203 produces. This group has TaxExtension, "DPI12", while
                 /// DownPaymentRequest below does not, although the rest of their values match.
                 /// </summary>
                 public struct DownPaymentInvoice
                 {
                     public const string Header = "ODPI";
                     public const string Lines = "DPI1";
                     public const string FreightLines = "DPI2";
                     public const string Freight = "DPI3";
                     public const string TaxAmoutPerDocument = "DPI4";
                     public const string Tax = "DPI5";
                     public const string Installments = "DPI6";
                     public const string DeliveryPackages = "DPI7";
                     public const string ItemsInPackage = "DPI8";
                     public const string BaseDocuments = "DPI9";
                     public const string RowStructure = "DPI10";
                     public const string TaxExtension = "DPI12";
                     public const string AssemblyRows = "DPI14";
                 }
 
                 /// <summary>
                 /// Same header and children as DownPaymentInvoice minus TaxExtension, so reading
                 /// TaxExtension through this name does not compile.
                 /// </summary>
                 public struct DownPaymentRequest
                 {
                     public const string Header = "ODPI";
                     public const string Lines = "DPI1";
                     public const string FreightLines = "DPI2";
                     public const string Freight = "DPI3";
                     public const string TaxAmoutPerDocument = "DPI4";
                     public const string Tax = "DPI5";
                     public const string Installments = "DPI6";
                     public const string DeliveryPackages = "DPI7";
                     public const string ItemsInPackage = "DPI8";
                     public const string BaseDocuments = "DPI9";
                     public const string RowStructure = "DPI10";
                     public const string AssemblyRows = "DPI14";
                 }
 
                 /// <summary>
                 /// Identical values to Purchasing.Drafts. Either path yields "ODRF" and the DRF
                 /// children.
                 /// </summary>
                 public struct Drafts
                 {
                     public const string Header = "ODRF";
                     public const string Lines = "DRF1";
                     public const string FreightLines = "DRF2";
                     public const string Freight = "DRF3";
                     public const string TaxAmoutPerDocument = "DRF4";
                     public const string Tax = "DRF5";
                     public const string Installments = "DRF6";
                     public const string DeliveryPackages = "DRF7";
                     public const string ItemsInPackage = "DRF8";
                     public const string BaseDocuments = "DRF9";
                     public const string RowStructure = "DRF10";
                     public const string TaxExtension = "DRF12";
                     public const string AssemblyRows = "DRF14";
                 }
 
                 /// <summary>
                 /// Header "ODWZ" with BpFilter and InvoiceFilter on suffixes 1 and 2.
                 /// </summary>
                 public struct DunningWizard
                 {
                     public const string Header = "ODWZ";
                     public const string BpFilter = "DWZ1";
                     public const string InvoiceFilter = "DWZ2";
                 }
 
                 /// <summary>
                 /// Header "OOEI" is O plus the stem OEI, so the children read "OEI1" and onward.
                 /// </summary>
                 public struct ExciseInvoice
                 {
                     public const string Header = "OOEI";
                     public const string Lines = "OEI1";
                     public const string FreightLines = "OEI2";
                     public const string Freight = "OEI3";
                     public const string TaxAmoutPerDocument = "OEI4";
                     public const string Tax = "OEI5";
                     public const string Installments = "OEI6";
                     public const string DeliveryPackages = "OEI7";
                     public const string ItemsInPackage = "OEI8";
                     public const string BaseDocuments = "OEI9";
                     public const string RowStructure = "OEI10";
                     public const string DrawnDownPayments = "OEI11";
                     public const string TaxExtension = "OEI12";
                     public const string AssemblyRows = "OEI14";
                 }
 
                 /// <summary>
                 /// Header "OINV" is returned for form types 133, 60090 and 60091 and for object
                 /// type 13. This group has DrawnDownPayments, "INV11", unlike Order or Delivery.
                 /// </summary>
                 public struct Invoice
                 {
                     public const string Header = "OINV";
                     public const string Lines = "INV1";
                     public const string FreightLines = "INV2";
                     public const string Freight = "INV3";
                     public const string TaxAmoutPerDocument = "INV4";
                     public const string Tax = "INV5";
                     public const string Installments = "INV6";
                     public const string DeliveryPackages = "INV7";
                     public const string ItemsInPackage = "INV8";
                     public const string BaseDocuments = "INV9";
                     public const string RowStructure = "INV10";
                     public const string DrawnDownPayments = "INV11";
                     public const string TaxExtension = "INV12";
                     public const string AssemblyRows = "INV14";
                 }
 
                 /// <summary>
                 /// Header "ORDR" is returned for form type 139 and object type 17.
                 /// </summary>
                 public struct Order
                 {
                     public const string Header = "ORDR";
                     public const string Lines = "RDR1";
                     public const string FreightLines = "RDR2";
                     public const string Freight = "RDR3";
                     public const string TaxAmoutPerDocument = "RDR4";
                     public const string Tax = "RDR5";
                     public const string Installments = "RDR6";
                     public const string DeliveryPackages = "RDR7";
                     public const string ItemsInPackage = "RDR8";
                     public const string BaseDocuments = "RDR9";
                     public const string RowStructure = "RDR10";
                     public const string TaxExtension = "RDR12";
                     public const string AssemblyRows = "RDR14";
                 }
 
                 /// <summary>
                 /// Header "OQUT" is returned for form type 149 and object type 23.
                 /// </summary>
                 public struct Quotation
                 {
                     public const string Header = "OQUT";
                     public const string Lines = "QUT1";
                     public const string FreightLines = "QUT2";
                     public const string Freight = "QUT3";
                     public const string TaxAmoutPerDocument = "QUT4";
                     public const string Tax = "QUT5";
                     public const string Installments = "QUT6";
                     public const string DeliveryPackages = "QUT7";
                     public const string ItemsInPackage = "QUT8";
                     public const string BaseDocuments = "QUT9";
                     public const string RowStructure = "QUT10";
                     public const string TaxExtension = "QUT12";
                     public const string AssemblyRows = "QUT14";
                 }
 
                 /// <summary>
                 /// Header "ORDN" is returned for form type 180 and object type 16.
                 /// </summary>
                 public struct Return
                 {
                     public const string Header = "ORDN";
                     public const string Lines = "RDN1";
                     public const string FreightLines = "RDN2";
                     public const string Freight = "RDN3";
                     public const string TaxAmoutPerDocument = "RDN4";
                     public const string Tax = "RDN5";
                     public const string Installments = "RDN6";
                     public const string DeliveryPackages = "RDN7";
                     public const string ItemsInPackage = "RDN8";
                     public const string BaseDocuments = "RDN9";
                     public const string RowStructure = "RDN10";
                     public const string TaxExtension = "RDN12";
                     public const string AssemblyRows = "RDN14";
                 }
 
                 /// <summary>
                 /// Every value equals Sales.Invoice, DrawnDownPayments included, so form type
                 /// 60091 gives "OINV".
                 /// </summary>
                 public struct ReverseInvoice
                 {
                     public const string Header = "OINV";
                     public const string Lines = "INV1";
                     public const string FreightLines = "INV2";
                     public const string Freight = "INV3";
                     public const string TaxAmoutPerDocument = "INV4";
                     public const string Tax = "INV5";
                     public const string Installments = "INV6";
                     public const string DeliveryPackages = "INV7";
                     public const string ItemsInPackage = "INV8";
                     public const string BaseDocuments = "INV9";
                     public const string RowStructure = "INV10";
                     public const string DrawnDownPayments = "INV11";
                     public const string TaxExtension = "INV12";
                     public const string AssemblyRows = "INV14";
                 }
             }
 
             /// <summary>
             /// Header "OFCT" with one child, "FCT1".
             /// </summary>
             public struct SalesForcast
             {
                 public const string Header = "OFCT";
                 public const string Lines = "FCT1";
             }
 
             /// <summary>
             /// Header "OOPR" is returned for form type 320 and object type 97. Stages through
             /// Reasons take OPR1 to OPR5 in declaration order.
             /// </summary>
             public struct SalesOpportunity
             {
                 public const string Header = "OOPR";
                 public const string Stages = "OPR1";
                 public const string Partners = "OPR2";
                 public const string Competitors = "OPR3";
                 public const string Interests = "OPR4";
                 public const string Reasons = "OPR5";
             }
 
             /// <summary>
             /// No Header field. Both codes are O-prefixed tables, not numbered children.
             /// </summary>
             public struct SerialNumbersManagement
             {
                 public const string SerialNumbers = "OSRL";
                 public const string SerialNumbersForItems = "OSRI";
             }
 
             /// <summary>
             /// Header "OSCL" is returned for form type 60110 and object type 191. Its five
             /// children run SCL1 to SCL5 in declaration order.
             /// </summary>
             public struct ServiceCall
             {
                 public const string Header = "OSCL";
                 public const string Lines = "SCL1";
                 public const string InventoryExpenses = "SCL2";
                 public const string TravelLaborExpenses = "SCL3";
                 public const string ExpenseDocuments = "SCL4";
                 public const string Activities = "SCL5";
             }
 
             /// <summary>
             /// Header "OCTR" is returned for form type 60126 and object type 190.
             /// </summary>
             public struct ServiceContracts
             {
                 public const string Header = "OCTR";
                 public const string ItemLines = "CTR1";
             }
 
             /// <summary>
             /// DateArea and QuantityAre take suffixes 1 and 2 under header "OSPP".
             /// </summary>
             public struct SpecialPrices
             {
                 public const string Header = "OSPP";
                 public const string DateArea = "SPP1";
                 public const string QuantityAre = "SPP2";
             }
 
             public struct TaxGroups
             {
                 public const string Header = "OVTG";
                 public const string Definitions = "VTG1";
             }
 
             /// <summary>
             /// Definitions here is "OSTA", an O-prefixed table, unlike TaxGroups where Definitions
             /// is the numbered child "VTG1".
             /// </summary>
             public struct TaxGroupsUs
             {
                 public const string Header = "OSTC";
                 public const string Definitions = "OSTA";
             }
 
             /// <summary>
             /// Same two values as AlertsTemplate, so UserAlerts.Header and AlertsTemplate.Header
             /// compare equal.
             /// </summary>
             public struct UserAlerts
             {
                 public const string Header = "OALT";
                 public const string Lines = "ALT1";
             }
 
             /// <summary>
             /// The header "CUFD" does not start with O, and its child "UFD1" uses the three
             /// letters after the first. The O-plus-stem rule of the document groups does not apply
             /// here.
             /// </summary>
             public struct UserDefinedFields
             {
                 public const string Header = "CUFD";
                 public const string ValidValues = "UFD1";
             }
 
             #endregion
         }
     }
}
