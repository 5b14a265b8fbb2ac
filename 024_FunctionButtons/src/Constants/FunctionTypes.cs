namespace FunctionButtons.Constants
{
    /// <summary>
    /// Function type codes stored in U_BOY_TYPE on each line. The values are persisted, so changing
    /// one breaks saved configurations. Each code must also be offered in the form's combo list to
    /// be selectable.
    /// </summary>
    public class FunctionTypes
    {
	    /// <summary>
		/// Opportunity
		/// </summary>
		public const string Opportunity = "033";
		/// <summary>
		/// Quotation
		/// </summary>
		public const string Quotation = "001";
		/// <summary>
		/// Order
		/// </summary>
		public const string Order = "002";
		/// <summary>
		/// Delivery
		/// </summary>
		public const string Delivery = "003";
		/// <summary>
		/// Return
		/// </summary>
		public const string Return = "012";
		/// <summary>
		/// AR Invoice
		/// </summary>
		public const string Invoice = "004";
		/// <summary>
		/// Credit Note
		/// </summary>
		public const string CreditNote = "005";
		/// <summary>
		/// Activity
		/// </summary>
		public const string Activity = "041";
		/// <summary>
		/// Incoming payment
		/// </summary>
		public const string IncomingPayment = "006";
		/// <summary>
		/// Outgoing payment
		/// </summary>
		public const string OutgoingPayment = "007";
		/// <summary>
		/// Service calls.
		/// </summary>
		public const string ServiceCall = "039";
		/// <summary>
		/// Posting periods
		/// </summary>
		public const string PostingPeriods = "009";
		/// <summary>
		/// Reconciliation
		/// </summary>
		public const string Reconciliation = "011";
		/// <summary>
		/// Goods Receipt
		/// </summary>
		public const string GoodsReceipt = "018";
		/// <summary>
		/// Goods issue
		/// </summary>
		public const string GoodsIssue = "019";
		/// <summary>
		/// Inventory Transfer
		/// </summary>
		public const string InventoryTransfer = "040";
		/// <summary>
		/// Last prices
		/// </summary>
		public const string LastPrices = "024";
		/// <summary>
		/// Special prices
		/// </summary>
		public const string SpecialPrices = "026";
		/// <summary>
		/// Discount Groups.
		/// </summary>
		public const string DiscountGroups = "027";
		/// <summary>
		/// Aging
		/// </summary>
		public const string Aging = "028";
		/// <summary>
		/// The universal function
		/// </summary>
		public const string UniversalFunction = "036";
		/// <summary>
		/// Do nothing. B1 validation
		/// </summary>
		public const string DoNothing = "037";
    }
}
