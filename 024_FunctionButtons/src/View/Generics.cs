/*
 * Defines the function codes stored in the Function fields of button and multi-button lines, plus
 * the AddTargetType enum.
 */
namespace FunctionButtons.View
{
    /// <summary>
    /// Codes are compared as exact strings, so "4" does not match "004". The numbers are not
    /// contiguous, and ReportFeedback has a display name for each of these 28 codes.
    /// </summary>
    public struct Functions
    {
        public const string FormattedSearch = "000";
        public const string Quotation = "001";
        public const string Order = "002";
        public const string Delivery = "003";
        public const string Invoice = "004";
        public const string CreditMemo = "005";
        public const string BankIn = "006";
        public const string BankOut = "007";
        public const string PostingPeriods = "009";
        public const string Reconciliation = "011";
        public const string Return = "012";
        public const string GoodsReceipt = "018";
        public const string GoodsIssue = "019";
        public const string LastPricesReport = "024";
        public const string UserdefinedMenu = "025";
        public const string SpecialPrices = "026";
        public const string DiscountGroups = "027";
        public const string Ageing = "028";
        public const string SalesOpportunity = "033";
        public const string DataLauncher = "034";
        public const string ExternalLauncher = "035";
        public const string UniversalFunction = "036";
        public const string DoNothing = "037";
        public const string UserQuery = "038";
        public const string ServiceCall = "039";
        public const string InventoryTransfer = "040";
        public const string Activity = "041";
        public const string MultiButton = "042";
    }

    /// <summary>
    /// Members start at 1, so default(AddTargetType), which is 0, matches neither member.
    /// </summary>
    public enum AddTargetType
    {
        UniversalFunction = 1,
        MultiButton = 2
    }
}
