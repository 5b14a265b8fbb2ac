/*
 * Immutable line of an invoice template, as read from the template lines table.
 * DueInvoiceController creates one per joined row and adds it to its InvoiceTemplate.
 */
namespace RecurringInvoices.Model
{
    /// <summary>
    /// Model representing the invoice template form's lines
    /// </summary>
    internal class InvoiceTemplateLine
    {
        /// <summary>
        /// DueInvoiceController passes the values in exactly this order. Most arguments are
        /// strings, so reordering the parameters without updating that call compiles but mixes the
        /// fields.
        /// </summary>
        public InvoiceTemplateLine(double discountPercentage, string warehouse, string currency, int salesEmployeeCode, string project, string costingCode, string vatGroup, double unitPrice, double quantity, string description, string itemCode, string costingCode2, string costingCode3, string costingCode4, string costingCode5)
        {
            DiscountPercentage = discountPercentage;
            Warehouse = warehouse;
            Currency = currency;
            SalesEmployeeCode = salesEmployeeCode;
            Project = project;
            CostingCode = costingCode;
            VatGroup = vatGroup;
            UnitPrice = unitPrice;
            Quantity = quantity;
            Description = description;
            ItemCode = itemCode;
            CostingCode2 = costingCode2;
            CostingCode3 = costingCode3;
            CostingCode4 = costingCode4;
            CostingCode5 = costingCode5;
        }

        public double DiscountPercentage { get; private set; }
        public string Warehouse { get; private set; }
        public string Currency { get; private set; }
        public int SalesEmployeeCode { get; private set; }
        public string Project { get; private set; }
        /// <summary>
        /// Filled from the LineCostingCode alias; CostingCode2 to CostingCode5 come from the
        /// Dimension2 to Dimension5 aliases.
        /// </summary>
        public string CostingCode { get; private set; }
        public string VatGroup { get; private set; }
        public double UnitPrice { get; private set; }
        /// <summary>
        /// Quantity and UnitPrice are stored as read, with no rounding or validation.
        /// </summary>
        public double Quantity { get; private set; }
        public string Description { get; private set; }
        public string ItemCode { get; private set; }
        public string CostingCode2 { get; private set; }
        public string CostingCode3 { get; private set; }
        public string CostingCode4 { get; private set; }
        public string CostingCode5 { get; private set; }
    }
}
