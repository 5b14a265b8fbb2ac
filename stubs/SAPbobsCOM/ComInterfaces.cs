// Stand-in for the DI API interfaces that the first commit's coclasses (020_SAPbobsCOM/src) implement.
// Each pair is "IX" (the members) and "X" (the type callers name); the stand-in's own classes serve them.
using System;

namespace SAPbobsCOM
{
    public interface IInventoryCycles { bool GetByKey(int lCode); }
    public interface InventoryCycles : IInventoryCycles { }
    public interface IItemGroups
    {
        string CostAccount { get; set; }
        string DecreaseGLAccount { get; set; }
        string DecreasingAccount { get; set; }
        string EUExpensesAccount { get; set; }
        string EURevenuesAccount { get; set; }
        string ExchangeRateDifferencesAccount { get; set; }
        string ExpenseClearingAct { get; set; }
        string ExpensesAccount { get; set; }
        string ForeignExpensesAccount { get; set; }
        string ForeignRevenuesAccount { get; set; }
        string GoodsClearingAccount { get; set; }
        string GroupName { get; set; }
        string IncreaseGLAccount { get; set; }
        string IncreasingAccount { get; set; }
        string InventoryAccount { get; set; }
        int Number { get; }
        string PriceDifferencesAccount { get; set; }
        string ReturningAccount { get; set; }
        string RevenuesAccount { get; set; }
        string TransfersAccount { get; set; }
        string VarianceAccount { get; set; }
        string WIPMaterialAccount { get; set; }
        string WIPMaterialVarianceAccount { get; set; }
        bool GetByKey(int GroupCode);
    }
    public interface ItemGroups : IItemGroups { }
    public interface IItemProperties { bool GetByKey(int lGroupCode); }
    public interface ItemProperties : IItemProperties { }
    public interface IItemWarehouseInfo
    {
        double Committed { get; set; }
        string CostAccount { get; set; }
        string DecreasingAccount { get; set; }
        string EUExpensesAccount { get; set; }
        string EURevenuesAccount { get; set; }
        string ExpenseClearingAct { get; set; }
        string ExpensesAccount { get; set; }
        string ForeignExpensAcc { get; set; }
        string ForeignRevenueAcc { get; set; }
        double InStock { get; set; }
        string IncreasingAccount { get; set; }
        string InventoryAccount { get; set; }
        double Ordered { get; set; }
        string PriceDifferenceAcc { get; set; }
        string ReturningAccount { get; set; }
        string RevenuesAccount { get; set; }
        string TransferAccount { get; set; }
        string VarienceAccount { get; set; }
        string WarehouseCode { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }
    public interface ItemWarehouseInfo : IItemWarehouseInfo { }
    /// <summary>
    /// The DI API's Items interface declares many more members than this one does, so code that
    /// uses a member not listed here will not compile against this stub.
    /// </summary>
    public interface IItems
    {
        BoYesNoEnum AssetItem { get; set; }
        string BarCode { get; set; }
        BoInventorySystem CostAccountingMethod { get; set; }
        string DefaultWarehouse { get; set; }
        string ForeignName { get; set; }
        BoYesNoEnum Frozen { get; set; }
        DateTime FrozenFrom { get; set; }
        string FrozenRemarks { get; set; }
        DateTime FrozenTo { get; set; }
        BoGLMethods GLMethod { get; set; }
        BoYesNoEnum InventoryItem { get; set; }
        string InventoryUOM { get; set; }
        BoYesNoEnum IsPhantom { get; set; }
        BoIssueMethod IssueMethod { get; set; }
        string ItemCode { get; set; }
        string ItemName { get; set; }
        ItemTypeEnum ItemType { get; set; }
        int ItemsGroupCode { get; set; }
        string Mainsupplier { get; set; }
        BoYesNoEnum ManageBatchNumbers { get; set; }
        BoYesNoEnum ManageSerialNumbers { get; set; }
        BoYesNoEnum ManageSerialNumbersOnReleaseOnly { get; set; }
        BoYesNoEnum ManageStockByWarehouse { get; set; }
        int Manufacturer { get; set; }
        double MaxInventory { get; set; }
        double MinInventory { get; set; }
        string Picture { get; set; }
        BoYesNoEnum PurchaseItem { get; set; }
        BoYesNoEnum SalesItem { get; set; }
        int ShipType { get; set; }
        BoYesNoEnum Valid { get; set; }
        DateTime ValidFrom { get; set; }
        string ValidRemarks { get; set; }
        DateTime ValidTo { get; set; }
        double DesiredInventory { get; set; }
        double OrderMultiple { get; set; }
        double MinOrderQuantity { get; set; }
        int LeadTime { get; set; }
        string OrderIntervals { get; set; }
        BoPlanningSystem PlanningSystem { get; set; }
        BoProcurementMethod ProcurementMethod { get; set; }
        int CustomsGroupCode { get; set; }
        string PurchaseVATGroup { get; set; }
        string PurchasePackagingUnit { get; set; }
        string PurchaseUnit { get; set; }
        double PurchaseFactor1 { get; set; }
        double PurchaseFactor2 { get; set; }
        double PurchaseFactor3 { get; set; }
        double PurchaseFactor4 { get; set; }
        string SalesUnit { get; set; }
        string SalesPackagingUnit { get; set; }
        string SalesVATGroup { get; set; }
        double SalesFactor1 { get; set; }
        double SalesFactor2 { get; set; }
        double SalesFactor3 { get; set; }
        double SalesFactor4 { get; set; }
        double PurchaseQtyPerPackUnit { get; set; }
        double SalesQtyPerPackUnit { get; set; }
        ItemWarehouseInfo WhsInfo { get; }
        Items_Prices PriceList { get; }
        DataBrowser Browser { get; }
        PropertyFlags Properties { get; }
        UserFields UserFields { get; }
        int Add();
        bool GetByKey(string ItemCode);
        int Update();
        int Remove();
        string GetAsXML();
    }
    public interface Items : IItems { }
    public interface IItems_PreferredVendors { void SetCurrentLine(int LineNum); }
    public interface Items_PreferredVendors : IItems_PreferredVendors { }
    public interface IItems_Prices
    {
        string Currency { get; set; }
        double Price { get; set; }
        int PriceList { get; set; }
        int Count { get; }
        void SetCurrentLine(int LineNum);
    }
    public interface Items_Prices : IItems_Prices { }
    public interface IJournalEntries { int Add(); bool GetByKey(int JdtNum); }
    public interface JournalEntries : IJournalEntries { }
    public interface IJournalEntries_Lines { void SetCurrentLine(int LineNum); void Add(); }
    public interface JournalEntries_Lines : IJournalEntries_Lines { }
    public interface IJournalVouchers { int Add(); }
    public interface JournalVouchers : IJournalVouchers { }
    public interface IKnowledgeBaseSolutions { bool GetByKey(int SolutionCode); }
    public interface KnowledgeBaseSolutions : IKnowledgeBaseSolutions { }
    public interface ILandedCostsCodes { bool GetByKey(string bstrCode); }
    public interface LandedCostsCodes : ILandedCostsCodes { }
    public interface ILayer { }
    public interface Layer : ILayer { }
    public interface ILayers { }
    public interface Layers : ILayers { }
    public interface ILegalData { }
    public interface LegalData : ILegalData { }
    public interface IWarehouseLocations { bool GetByKey(int lCode); }
    public interface WarehouseLocations : IWarehouseLocations { }
    public interface IWarehouses
    {
        string CostOfGoodsSold { get; set; }
        string DecreaseGLAccount { get; set; }
        string DecreasingAccount { get; set; }
        string EUExpensesAccount { get; set; }
        string EURevenuesAccount { get; set; }
        string ExchangeRateDifferencesAccount { get; set; }
        string ExpenseAccount { get; set; }
        string ExpensesClearingAccount { get; set; }
        string ForeignExpensesAccount { get; set; }
        string ForeignRevenuesAcc { get; set; }
        string GoodsClearingAcc { get; set; }
        string IncreaseGLAccount { get; set; }
        string IncreasingAcc { get; set; }
        string PriceDifferencesAccount { get; set; }
        string ReturningAccount { get; set; }
        string RevenuesAccount { get; set; }
        string StockAccount { get; set; }
        string TransfersAcc { get; set; }
        string VarianceAccount { get; set; }
        string WIPMaterialAccount { get; set; }
        string WIPMaterialVarianceAccount { get; set; }
        string WarehouseCode { get; set; }
        string WarehouseName { get; set; }
        bool GetByKey(string WhsCode);
    }
    public interface Warehouses : IWarehouses { }
    public interface IWeightMeasures { bool GetByKey(int lUnitCode); }
    public interface WeightMeasures : IWeightMeasures { }
    public interface IWithholdingTaxCodes { bool GetByKey(string bstrWtCode); }
    public interface WithholdingTaxCodes : IWithholdingTaxCodes { }
    public interface IWithholdingTaxCodes_Lines { }
    public interface WithholdingTaxCodes_Lines : IWithholdingTaxCodes_Lines { }
    /// <summary>
    /// This is empty here, while the DI API's WithholdingTaxData exposes properties such as WTCode,
    /// so code that reads them will not compile against this stub.
    /// </summary>
    public interface IWithholdingTaxData { }
    public interface WithholdingTaxData : IWithholdingTaxData { }
    public interface IWithholdingTaxLines { }
    public interface WithholdingTaxLines : IWithholdingTaxLines { }
    public interface IWizardPaymentMethods { bool GetByKey(string bstrCode); }
    public interface WizardPaymentMethods : IWizardPaymentMethods { }
    public interface IWorkOrder_Lines { }
    public interface WorkOrder_Lines : IWorkOrder_Lines { }
    public interface IWorkOrders { bool GetByKey(int WkoKey); }
    public interface WorkOrders : IWorkOrders { }
}
