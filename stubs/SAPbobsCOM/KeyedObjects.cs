// Stand-in for the DI API's business object interfaces that the add-on only loads by key
// (SBO.DI.B1BusinessObjects): each is served by BusinessObject with the client's table behind it.
namespace SAPbobsCOM
{
    /// <summary>
    /// Each interface here declares only GetByKey (Currencies and EmployeesInfo also Update and
    /// UserFields). The DI API objects of the same names also expose their data properties and
    /// further methods, so code built against this stub can call nothing else on them.
    /// </summary>
    public interface AccountSegmentationCategories { bool GetByKey(int a, string b); }
    public interface AccountSegmentations { bool GetByKey(int a); }
    public interface ActivityLocations { bool GetByKey(int a); }
    public interface ActivityStatus { bool GetByKey(int a); }
    public interface ActivityTypes { bool GetByKey(int a); }
    public interface AdditionalExpenses { bool GetByKey(int a); }
    public interface AlternateCatNum { bool GetByKey(string a, string b, string c); }
    public interface BankPages { bool GetByKey(string a, int b); }
    public interface Banks { bool GetByKey(int a); }
    public interface BillOfExchangeTransaction { bool GetByKey(int a); }
    public interface BPPriorities { bool GetByKey(int a); }
    public interface Budget { bool GetByKey(int a); }
    public interface BudgetDistribution { bool GetByKey(int a); }
    public interface BudgetScenarios { bool GetByKey(int a); }
    public interface BusinessPlaces { bool GetByKey(int a); }
    public interface ChartOfAccounts { bool GetByKey(string a); }
    public interface ChecksforPayment { bool GetByKey(int a); }
    public interface ChooseFromList { bool GetByKey(string a); }
    public interface ClosingDateProcedure { bool GetByKey(int a); }
    public interface CommissionGroups { bool GetByKey(int a); }
    public interface ContractTemplates { bool GetByKey(string a); }
    public interface CreditCardPayments { bool GetByKey(string a); }
    public interface CreditCards { bool GetByKey(int a); }
    public interface CreditPaymentMethods { bool GetByKey(int a); }
    public interface Currencies { bool GetByKey(string a); int Update(); UserFields UserFields { get; } }
    public interface CustomerEquipmentCards { bool GetByKey(int a); }
    public interface CustomsGroups { bool GetByKey(int a); }
    public interface DeductionTaxGroups { bool GetByKey(int a); }
    public interface DeductionTaxHierarchies { bool GetByKey(int a); }
    public interface DunningLetters { bool GetByKey(int a); }
    public interface DynamicSystemStrings { bool GetByKey(string a, string b, string c); }
    public interface EmployeesInfo { bool GetByKey(int a); int Update(); UserFields UserFields { get; } }
    public interface FactoringIndicators { bool GetByKey(string a); }
    public interface FormattedSearches { bool GetByKey(int a); }
    public interface Forms1099 { bool GetByKey(int a); }
    public interface HouseBankAccounts { bool GetByKey(int a); }
    public interface Industries { bool GetByKey(int a); }
    public interface LengthMeasures { bool GetByKey(int a); }
    public interface LocalEra { bool GetByKey(string a); }
    public interface Manufacturers { bool GetByKey(int a); }
    public interface MaterialRevaluation { bool GetByKey(int a); }
    public interface NotaFiscalCFOP { bool GetByKey(int a); }
    public interface NotaFiscalCST { bool GetByKey(int a); }
    public interface NotaFiscalUsage { bool GetByKey(int a); }
    public interface PackagesTypes { bool GetByKey(int a); }
    public interface PaymentRunExport { bool GetByKey(int a); }
    public interface PaymentTermsTypes { bool GetByKey(int a); }
    public interface PickLists { bool GetByKey(int a); }
    public interface PriceLists { bool GetByKey(string a); }
    public interface ProductTrees { bool GetByKey(string a); }
    public interface QueryCategories { bool GetByKey(int a); }
    public interface Queue { bool GetByKey(string a); }
    public interface Relationships { bool GetByKey(int a); }
    public interface SalesForecast { bool GetByKey(int a); }
    public interface SalesOpportunities { bool GetByKey(int a); }
    public interface SalesPersons { bool GetByKey(int a); }
    public interface SalesStages { bool GetByKey(int a); }
    public interface SalesTaxAuthorities { bool GetByKey(string a, int b); }
    public interface SalesTaxAuthoritiesTypes { bool GetByKey(int a); }
    public interface SalesTaxCodes { bool GetByKey(string a); }
    public interface ServiceCalls { bool GetByKey(int a); }
    public interface ServiceContracts { bool GetByKey(int a); }
    public interface ShippingTypes { bool GetByKey(int a); }
    public interface SpecialPrices { bool GetByKey(string a, string b); }
    public interface StockTaking { bool GetByKey(string a, string b); }
    public interface StockTransfer { bool GetByKey(int a); }
    public interface Teams { bool GetByKey(int a); }
    public interface Territories { bool GetByKey(int a); }
    public interface UserDefaultGroups { bool GetByKey(string a); }
    public interface UserLanguages { bool GetByKey(int a); }
    public interface UserQueries { bool GetByKey(int a, int b); }
    public interface Users { bool GetByKey(int a); }
    public interface VatGroups { bool GetByKey(string a); }
}
