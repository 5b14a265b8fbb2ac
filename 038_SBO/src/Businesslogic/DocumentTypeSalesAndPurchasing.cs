/*
 * Sales and purchasing document kinds with explicit numbers. Sales kinds take 0 to 6 and
 * purchasing kinds take 8 to 13, so no member has the value 7.
 */
namespace SBO.Businesslogic
{
    public enum DocumentTypeSalesAndPurchasing
    {
        SalesQuotation = 0,
        SalesOrder = 1,
        SalesDelivery = 2,
        SalesReturn = 3,
        SalesDownPayment = 4,
        SalesInvoice = 5,
        SalesCreditMemo = 6,

        PurchaseOrder = 8,
        PurchaseGoodsReceiptPo = 9,
        PurchaseGoodsReturn = 10,
        PurchaseDownPayments = 11,
        PurchaseInvoice = 12,
        PurchaseCreditMemo = 13
    }
}
