// Part of the DI API stand-in: the members of the interfaces that the first commit's COM coclasses
// (020_SAPbobsCOM/src) implement and do not declare themselves. The coclasses are never created here.
using System;

namespace SAPbobsCOM
{
    public partial class ItemGroupsClass
    {
        /// <summary>
        /// These members carry no DispId attribute, unlike the ones the type library importer
        /// generates for the DI API coclasses, so none of them is bound to a COM dispatch ID.
        /// </summary>
        public virtual extern string CostAccount { get; set; }
        public virtual extern string DecreaseGLAccount { get; set; }
        public virtual extern string DecreasingAccount { get; set; }
        public virtual extern string EUExpensesAccount { get; set; }
        public virtual extern string EURevenuesAccount { get; set; }
        public virtual extern string ExchangeRateDifferencesAccount { get; set; }
        public virtual extern string ExpenseClearingAct { get; set; }
        public virtual extern string ExpensesAccount { get; set; }
        public virtual extern string ForeignExpensesAccount { get; set; }
        public virtual extern string ForeignRevenuesAccount { get; set; }
        public virtual extern string GoodsClearingAccount { get; set; }
        public virtual extern string GroupName { get; set; }
        public virtual extern string IncreaseGLAccount { get; set; }
        public virtual extern string IncreasingAccount { get; set; }
        public virtual extern string InventoryAccount { get; set; }
        public virtual extern int Number { get; }
        public virtual extern string PriceDifferencesAccount { get; set; }
        public virtual extern string ReturningAccount { get; set; }
        public virtual extern string RevenuesAccount { get; set; }
        public virtual extern string TransfersAccount { get; set; }
        public virtual extern string VarianceAccount { get; set; }
        public virtual extern string WIPMaterialAccount { get; set; }
        public virtual extern string WIPMaterialVarianceAccount { get; set; }
    }

    public partial class ItemWarehouseInfoClass
    {
        public virtual extern double Committed { get; set; }
        public virtual extern string CostAccount { get; set; }
        public virtual extern string DecreasingAccount { get; set; }
        public virtual extern string EUExpensesAccount { get; set; }
        public virtual extern string EURevenuesAccount { get; set; }
        public virtual extern string ExpenseClearingAct { get; set; }
        public virtual extern string ExpensesAccount { get; set; }
        public virtual extern string ForeignExpensAcc { get; set; }
        public virtual extern string ForeignRevenueAcc { get; set; }
        public virtual extern double InStock { get; set; }
        public virtual extern string IncreasingAccount { get; set; }
        public virtual extern string InventoryAccount { get; set; }
        public virtual extern double Ordered { get; set; }
        public virtual extern string PriceDifferenceAcc { get; set; }
        public virtual extern string ReturningAccount { get; set; }
        public virtual extern string RevenuesAccount { get; set; }
        public virtual extern string TransferAccount { get; set; }
        public virtual extern string VarienceAccount { get; set; }
        public virtual extern string WarehouseCode { get; set; }
        public virtual extern int Count { get; }
    }

    public partial class ItemsClass
    {
        public virtual extern BoYesNoEnum AssetItem { get; set; }
        public virtual extern string BarCode { get; set; }
        public virtual extern BoInventorySystem CostAccountingMethod { get; set; }
        public virtual extern string DefaultWarehouse { get; set; }
        public virtual extern string ForeignName { get; set; }
        public virtual extern BoYesNoEnum Frozen { get; set; }
        public virtual extern DateTime FrozenFrom { get; set; }
        public virtual extern string FrozenRemarks { get; set; }
        public virtual extern DateTime FrozenTo { get; set; }
        public virtual extern BoGLMethods GLMethod { get; set; }
        public virtual extern BoYesNoEnum InventoryItem { get; set; }
        public virtual extern string InventoryUOM { get; set; }
        public virtual extern BoYesNoEnum IsPhantom { get; set; }
        public virtual extern BoIssueMethod IssueMethod { get; set; }
        public virtual extern string ItemCode { get; set; }
        public virtual extern string ItemName { get; set; }
        public virtual extern ItemTypeEnum ItemType { get; set; }
        public virtual extern int ItemsGroupCode { get; set; }
        public virtual extern string Mainsupplier { get; set; }
        public virtual extern BoYesNoEnum ManageBatchNumbers { get; set; }
        public virtual extern BoYesNoEnum ManageSerialNumbers { get; set; }
        public virtual extern BoYesNoEnum ManageSerialNumbersOnReleaseOnly { get; set; }
        public virtual extern BoYesNoEnum ManageStockByWarehouse { get; set; }
        public virtual extern int Manufacturer { get; set; }
        public virtual extern double MaxInventory { get; set; }
        public virtual extern double MinInventory { get; set; }
        public virtual extern string Picture { get; set; }
        public virtual extern BoYesNoEnum PurchaseItem { get; set; }
        public virtual extern BoYesNoEnum SalesItem { get; set; }
        public virtual extern int ShipType { get; set; }
        public virtual extern BoYesNoEnum Valid { get; set; }
        public virtual extern DateTime ValidFrom { get; set; }
        public virtual extern string ValidRemarks { get; set; }
        public virtual extern DateTime ValidTo { get; set; }
        public virtual extern double DesiredInventory { get; set; }
        public virtual extern double OrderMultiple { get; set; }
        public virtual extern double MinOrderQuantity { get; set; }
        public virtual extern int LeadTime { get; set; }
        public virtual extern string OrderIntervals { get; set; }
        public virtual extern BoPlanningSystem PlanningSystem { get; set; }
        public virtual extern BoProcurementMethod ProcurementMethod { get; set; }
        public virtual extern int CustomsGroupCode { get; set; }
        public virtual extern string PurchaseVATGroup { get; set; }
        public virtual extern string PurchasePackagingUnit { get; set; }
        public virtual extern string PurchaseUnit { get; set; }
        public virtual extern double PurchaseFactor1 { get; set; }
        public virtual extern double PurchaseFactor2 { get; set; }
        public virtual extern double PurchaseFactor3 { get; set; }
        public virtual extern double PurchaseFactor4 { get; set; }
        public virtual extern string SalesUnit { get; set; }
        public virtual extern string SalesPackagingUnit { get; set; }
        public virtual extern string SalesVATGroup { get; set; }
        public virtual extern double SalesFactor1 { get; set; }
        public virtual extern double SalesFactor2 { get; set; }
        public virtual extern double SalesFactor3 { get; set; }
        public virtual extern double SalesFactor4 { get; set; }
        public virtual extern double PurchaseQtyPerPackUnit { get; set; }
        public virtual extern double SalesQtyPerPackUnit { get; set; }
        public virtual extern ItemWarehouseInfo WhsInfo { get; }
        public virtual extern Items_Prices PriceList { get; }
        public virtual extern DataBrowser Browser { get; }
        public virtual extern PropertyFlags Properties { get; }
        public virtual extern UserFields UserFields { get; }
    }

    public partial class Items_PricesClass
    {
        public virtual extern string Currency { get; set; }
        public virtual extern double Price { get; set; }
        public virtual extern int PriceList { get; set; }
        public virtual extern int Count { get; }
    }

    public partial class WarehousesClass
    {
        public virtual extern string CostOfGoodsSold { get; set; }
        public virtual extern string DecreaseGLAccount { get; set; }
        public virtual extern string DecreasingAccount { get; set; }
        public virtual extern string EUExpensesAccount { get; set; }
        public virtual extern string EURevenuesAccount { get; set; }
        public virtual extern string ExchangeRateDifferencesAccount { get; set; }
        public virtual extern string ExpenseAccount { get; set; }
        public virtual extern string ExpensesClearingAccount { get; set; }
        public virtual extern string ForeignExpensesAccount { get; set; }
        public virtual extern string ForeignRevenuesAcc { get; set; }
        public virtual extern string GoodsClearingAcc { get; set; }
        public virtual extern string IncreaseGLAccount { get; set; }
        public virtual extern string IncreasingAcc { get; set; }
        public virtual extern string PriceDifferencesAccount { get; set; }
        public virtual extern string ReturningAccount { get; set; }
        public virtual extern string RevenuesAccount { get; set; }
        public virtual extern string StockAccount { get; set; }
        public virtual extern string TransfersAcc { get; set; }
        public virtual extern string VarianceAccount { get; set; }
        public virtual extern string WIPMaterialAccount { get; set; }
        public virtual extern string WIPMaterialVarianceAccount { get; set; }
        public virtual extern string WarehouseCode { get; set; }
        public virtual extern string WarehouseName { get; set; }
    }
}
