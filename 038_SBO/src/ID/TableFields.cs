/*
 * Holds database column names as string constants, grouped by business object in nested structs,
 * so code can refer to constants instead of literals. GetPrimaryKeyFromTable maps a table code to
 * the column that identifies its rows and returns one of these constants. The structs hold only
 * constants and carry no instance state.
 */
namespace SBO.ID
{
    // ReSharper disable UnusedMember.Global
    public struct TableFields
    {
        #region Constants

        /// <summary>
        /// Gets the name of the Primary key for the specified table (returns NULL if not defined in this structure).
        /// </summary>
        /// <param name="table">Table from which to retrieve the Primary key.</param>
        /// <returns>Name of the Primary key</returns>
        public static string GetPrimaryKeyFromTable(string table)
        {
            // The switch compares strings exactly, so matching is case-sensitive: "OINV" returns
            // "DocEntry", but "oinv" falls to the default.
            switch (table)
            {
                // All seventeen table codes in this group return Documents.DocEntry, whose value
                // is "DocEntry".
                case "OINV":
                case "ORIN":
                case "ODLN":
                case "ORDN":
                case "ORDR":
                case "OQUT":
                case "ODPI":
                case "OPCH":
                case "ODPO":
                case "ORPC":
                case "OPDN":
                case "ORPD":
                case "OPQT":
                case "OPOR":
                case "OIGN":
                case "OIGE":
                case "OWTR":
                    return Documents.DocEntry;
                // IncomingPayment.DocEntry and OutgoingPayment.DocEntry also hold "DocEntry";
                // these cases differ from the group above only in which struct they reference.
                case "ORCT":
                    return IncomingPayment.DocEntry;
                case "OVPM":
                    return OutgoingPayment.DocEntry;
                case "OCRD":
                    return BusinessPartner.CardCode;
                case "OCLG":
                    return Activity.ActivityId;
                case "OJDT":
                    return JournalEntry.TransId;
                case "OACT":
                    return GlAccounts.AccountCode;
                case "OHEM":
                    return Employee.EmployeeId;
                case "OITM":
                    return Items.ItemCode;
                case "OPKL":
                    return PickList.PickListId;
                case "OITT":
                    return BillOfMaterials.Code;
                case "OWOR":
                    return ProductionOrder.DocEntry;
                case "OOPR":
                    return SalesOpportunities.OpportunityId;
                case "OINS":
                    return CustomerEquipmentCard.EquipmentCardId;
                case "OSCL":
                    return ServiceCall.CallId;
                case "OCTR":
                    return ServiceContract.ContractId;
                case "OSLT":
                    return SolutionKnowledgeBase.Number;
                // Any table not listed, including null, returns null, so callers must check the
                // result before using it as a column name.
                default:
                    return null;
            }
        }

        #endregion

        #region Local class structures

        /// <summary>
        /// Each struct below groups the column names of one business object. A constant's name can
        /// differ from its value, as EquipmentCardId does from "insID".
        /// </summary>
        public struct Activity
        {
            public const string ActivityId = "ClgCode";
        }

        public struct BillOfMaterials
        {
            public const string Code = "Code";
        }

        public struct BusinessPartner
        {
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
        }

        public struct BusinessPartnerGroups
        {
            public const string GroupCode = "GroupCode";
            public const string GroupName = "GroupName";
        }

        public struct CustomerEquipmentCard
        {
            public const string EquipmentCardId = "insID";
        }

        /// <summary>
        /// Column names for document rows: PriceBeforeDiscount is "PriceBefDi", while
        /// PriceAfterDiscount is plain "Price".
        /// </summary>
        public struct DocumentLines
        {
            public const string LineNum = "LineNum";
            public const string ShipDate = "ShipDate";
            public const string LineStatus = "LineStatus";
            public const string Quantity = "Quantity";
            public const string Currency = "Currency";
            public const string PriceBeforeDiscount = "PriceBefDi";
            public const string PriceAfterDiscount = "Price";
            public const string DiscountPercentage = "DiscPrcnt";
            public const string ItemCode = "ItemCode";
            public const string Description = "Dscription";
        }

        /// <summary>
        /// Header columns of the document tables; DocEntry here is what GetPrimaryKeyFromTable
        /// returns for the document group.
        /// </summary>
        public struct Documents
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string CustomerReferenceNumber = "NumAtCard";
            public const string ContactPersonCode = "CntctCode";
        }

        public struct Employee
        {
            public const string EmployeeId = "empID";
        }

        public struct GlAccounts
        {
            public const string AccountCode = "AcctCode";
            public const string AccountName = "AcctName";
        }

        public struct IncomingPayment
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string ContactPersonCode = "CntctCode";
        }

        /// <summary>
        /// One nested struct per inventory document. Their DocEntry values equal
        /// Documents.DocEntry, which is what GetPrimaryKeyFromTable returns for OIGN, OIGE and
        /// OWTR.
        /// </summary>
        public struct InventoryTransaction
        {
            public struct GoodsIssue
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }

            public struct GoodsReceipt
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }

            public struct InventoryTransfer
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }
        }

        /// <summary>
        /// ItemGroups and BusinessPartnerGroups have no case in GetPrimaryKeyFromTable, so their
        /// tables get null there.
        /// </summary>
        public struct ItemGroups
        {
            public const string ItemGroupCode = "ItmsGrpCod";
            public const string ItemGroupName = "ItmsGrpNam";
        }

        public struct Items
        {
            public const string ItemCode = "ItemCode";
            public const string ItemName = "ItemName";
        }

        public struct JournalEntry
        {
            public const string TransId = "TransId";
        }

        public struct OutgoingPayment
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string ContactPersonCode = "CntctCode";
        }

        /// <summary>
        /// The key column here is "AbsEntry" rather than DocEntry, and GetPrimaryKeyFromTable
        /// returns it for OPKL.
        /// </summary>
        public struct PickList
        {
            public const string PickListId = "AbsEntry";
        }

        public struct ProductionOrder
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
        }

        public struct SalesOpportunities
        {
            public const string OpportunityId = "OpprId";
        }

        /// <summary>
        /// Values keep their exact casing, such as "callID" and "empID", because they are returned
        /// unchanged.
        /// </summary>
        public struct ServiceCall
        {
            public const string CallId = "callID";
        }

        public struct ServiceContract
        {
            public const string ContractId = "ContractId";
        }

        public struct SolutionKnowledgeBase
        {
            public const string Number = "SltCode";
        }
        #endregion
    }
}
