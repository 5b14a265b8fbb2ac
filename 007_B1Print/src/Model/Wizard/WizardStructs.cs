/*
 * Holds fixed string codes for Crystal report definitions and report actions as const fields
 * inside nested structs. They are compile-time constants, usable in switch cases and attribute
 * arguments. The structs hold no instance data.
 */
namespace B1Print.Model.Wizard
{
    public class WizardStructs
    {
        /// <summary>
        /// Fifteen definition codes numbered CR-D001 to CR-D015 without gaps, one per report area.
        /// </summary>
        public struct CrystalReportDefinitionCode
        {
            public const string SalesAndPurchase = "CR-D001";
            public const string AccountBalance = "CR-D002";
            public const string DunningReminder = "CR-D003";
            public const string Payments = "CR-D004";
            public const string Activity = "CR-D005";
            public const string Picklist = "CR-D006";
            public const string Bom = "CR-D007";
            public const string ProductionOrder = "CR-D008";
            public const string SalesOpportunity = "CR-D009";
            public const string ServiceCall = "CR-D010";
            public const string CustomerEquipmentCard = "CR-D011";
            public const string ServiceContract = "CR-D012";
            public const string SolutionKnowledgeBase = "CR-D013";
            public const string InventoryTransfer = "CR-D014";
            public const string InventoryGoodsIssueAndReceipt = "CR-D015";
        }

        /// <summary>
        /// Print and Show take D001 and D002. Each report area then has a Save and Email pair, in
        /// the same order as the definition codes, so definition n maps to RA-D(2n+1) and
        /// RA-D(2n+2). For example, AccountBalance is CR-D002, so its actions are RA-D005 and
        /// RA-D006. The last pair, for InventoryGoodsIssueAndReceipt, is RA-D031 and RA-D032.
        /// </summary>
        public struct ReportActionCode
        {
            /// <summary>
            /// Print and Show are not tied to one report area, unlike the pairs that follow.
            /// </summary>
            public const string Print = "RA-D001";
            public const string Show = "RA-D002";
            public const string SalesAndPurchaseSave = "RA-D003";
            public const string SalesAndPurchaseEmail = "RA-D004";
            public const string AccountBalanceSave = "RA-D005";
            public const string AccountBalanceEmail = "RA-D006";
            public const string DunningReminderSave = "RA-D007";
            public const string DunningReminderEmail = "RA-D008";
            public const string PaymentsSave = "RA-D009";
            public const string PaymentsEmail = "RA-D010";
            public const string ActivitySave = "RA-D011";
            public const string ActivityEmail = "RA-D012";
            public const string PicklistSave = "RA-D013";
            public const string PicklistEmail = "RA-D014";
            public const string BomSave = "RA-D015";
            public const string BomEmail = "RA-D016";
            public const string ProductionOrderSave = "RA-D017";
            public const string ProductionOrderEmail = "RA-D018";
            public const string SalesOpportunitySave = "RA-D019";
            public const string SalesOpportunityEmail = "RA-D020";
            public const string ServiceCallSave = "RA-D021";
            public const string ServiceCallEmail = "RA-D022";
            public const string CustomerEquipmentCardSave = "RA-D023";
            public const string CustomerEquipmentCardEmail = "RA-D024";
            public const string ServiceContractSave = "RA-D025";
            public const string ServiceContractEmail = "RA-D026";
            public const string SolutionKnowledgeBaseSave = "RA-D027";
            public const string SolutionKnowledgeBaseEmail = "RA-D028";
            public const string InventoryTransferSave = "RA-D029";
            public const string InventoryTransferEmail = "RA-D030";
            public const string InventoryGoodsIssueAndReceiptSave = "RA-D031";
            public const string InventoryGoodsIssueAndReceiptEmail = "RA-D032";
        }
    }
}
