using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

using SAPbobsCOM;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    /// <summary>
    /// Draft stores the document as a draft instead of posting it.
    /// </summary>
    public enum B1DocumentGenerationType
    {
        Normal,
        Draft
    }

    /// <summary>
    /// Each value is the object type number used by the DI API and stored with the document, so
    /// these numbers must not be changed.
    /// </summary>
    public enum B1DocumentType
    {
        /// <summary>
        /// Sales Order
        /// </summary>
        SalesOrder = 17,

        /// <summary>
        /// Sales Quotation
        /// </summary>
        SalesQuotation = 23,

        /// <summary>
        /// Sales Delivery
        /// </summary>
        SalesDelivery = 15,

        /// <summary>
        /// Sales Return
        /// </summary>
        SalesReturn = 16,

        /// <summary>
        /// Sales Downpayment
        /// </summary>
        SalesDownpayment = 203,

        /// <summary>
        /// Sales Invoice
        /// </summary>
        SalesInvoice = 13,

        /// <summary>
        /// Sales Credit Memo
        /// </summary>
        SalesCreditMemo = 14,

        /// <summary>
        /// Purchase Quotation
        /// </summary>
        PurchaseQuotation = 540000006,

        /// <summary>
        /// Purchase Order
        /// </summary>
        PurchaseOrder = 22,

        /// <summary>
        /// Purchase Delivery
        /// </summary>
        PurchaseDelivery = 20,

        /// <summary>
        /// Purchase Return
        /// </summary>
        PurchaseReturn = 21,

        /// <summary>
        /// Purchase Downpayment
        /// </summary>
        PurchaseDownpayment = 204,

        /// <summary>
        /// Purchase Invoice
        /// </summary>
        PurchaseInvoice = 18,

        /// <summary>
        /// Purchase Credit Memo
        /// </summary>
        PurchaseCreditMemo = 19
    }
}
