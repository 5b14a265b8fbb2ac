// Part of the DI API stand-in: the business objects the add-on only loads by key, each over its table
// in the company database (the tables the add-on's own SQL names; an object without one finds nothing).
namespace SAPbobsCOM
{
    internal class KeyedObject : BusinessObject,
        AccountSegmentationCategories, AccountSegmentations, ActivityLocations, ActivityStatus, ActivityTypes,
        AdditionalExpenses, AlternateCatNum, BankPages, Banks, BillOfExchangeTransaction,
        BPPriorities, Budget, BudgetDistribution, BudgetScenarios, BusinessPlaces, ChartOfAccounts,
        ChecksforPayment, ChooseFromList, ClosingDateProcedure, CommissionGroups, ContractTemplates,
        CreditCardPayments, CreditCards, CreditPaymentMethods, Currencies, CustomerEquipmentCards,
        CustomsGroups, DeductionTaxGroups, DeductionTaxHierarchies, DunningLetters, DynamicSystemStrings,
        EmployeesInfo, FactoringIndicators, FormattedSearches, Forms1099, HouseBankAccounts, Industries,
        LengthMeasures, LocalEra, Manufacturers, MaterialRevaluation,
        NotaFiscalCFOP, NotaFiscalCST, NotaFiscalUsage, PackagesTypes, PaymentRunExport, PaymentTermsTypes,
        PickLists, PriceLists, ProductTrees, QueryCategories, Queue, Relationships, SalesForecast,
        SalesOpportunities, SalesPersons, SalesStages, SalesTaxAuthorities, SalesTaxAuthoritiesTypes,
        SalesTaxCodes, ServiceCalls, ServiceContracts, ShippingTypes, SpecialPrices, StockTaking,
        StockTransfer, Teams, Territories, UserDefaultGroups, UserLanguages, UserQueries,
        Users, VatGroups, InventoryCycles, ItemProperties, KnowledgeBaseSolutions,
        LandedCostsCodes, WarehouseLocations, WeightMeasures, WithholdingTaxCodes,
        WizardPaymentMethods, WorkOrders
    {
        // The real DI API objects come from Company.GetBusinessObject given an object type, and
        // have no public constructor taking a table name and key columns; in this stub each one is
        // built directly over its table and key columns instead.
        public KeyedObject(CompanyClass company, string table, params string[] keys) : base(company, table, keys) { }

        public bool GetByKey(int a) { return Load(a); }
        public bool GetByKey(string a) { return Load(a); }
        public bool GetByKey(int a, string b) { return Load(a, b); }
        public bool GetByKey(string a, int b) { return Load(a, b); }
        public bool GetByKey(int a, int b) { return Load(a, b); }
        public bool GetByKey(string a, string b) { return Load(a, b); }
        public bool GetByKey(string a, string b, string c) { return Load(a, b, c); }
    }
}
