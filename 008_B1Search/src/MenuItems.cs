/*
 * String identifiers for the add-on's menu entries: a configuration entry, the main search entry,
 * a right-click configuration entry, and right-click actions grouped by the kind of record found.
 * Every value shares the BOY_63_ prefix, and as constants they are compiled into the code that
 * uses them.
 */
namespace B1Search
{
    /// <summary>
    /// Every value here is distinct. The numbered suffixes run from 01 to 33 with each used once,
    /// so the next unused number is 34.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Same string as Tables.Configuration.Uid.
        /// </summary>
        public const string Configuration = "BOY_63_CONFIG";
        public const string B1Search = "BOY_63_01";
        public const string ConfigurationViaRightClick = "BOY_63_CONFIGR";
        /// <summary>
        /// Nested by record type. Several groups have their own OpenBusinessPartner with a
        /// different id, so the enclosing group picks which one is meant.
        /// </summary>
        public struct RightClickSearch
        {
            /// <summary>
            /// Numbering does not follow the order of the members; OpenBusinessPartner is 16 and
            /// NewPurchaseQuotation is 33, so an id can't be derived from position.
            /// </summary>
            public struct BusinessPartner
            {
                public const string OpenBusinessPartner = "BOY_63_16";
                public const string NewActivity = "BOY_63_02";
                public const string NewServiceCall = "BOY_63_03";
                public const string NewArInvoice = "BOY_63_04";
                public const string NewApInvoice = "BOY_63_05";
                public const string NewSalesQuotation = "BOY_63_06";
                public const string NewSalesOrder = "BOY_63_07";
                public const string NewPurchaseOrder = "BOY_63_08";
                public const string NewDelivery = "BOY_63_09";
                public const string NewGoodsReceiptPo = "BOY_63_10";
                public const string NewArCreditMemo = "BOY_63_11";
                public const string NewApCreditMemo = "BOY_63_12";
                public const string NewOutgoingPayment = "BOY_63_13";
                public const string NewIngoingPayment = "BOY_63_14";
                public const string NewSalesOpportunity = "BOY_63_15";
                public const string NewPurchaseQuotation = "BOY_63_33";
            }
    
            public struct Activity
            {
                public const string OpenActivity = "BOY_63_18";
                public const string OpenBusinessPartner = "BOY_63_17";
            }
    
            public struct Item
            {
                public const string OpenItem = "BOY_63_19";
            }
    
            public struct SalesOpportunity
            {
                public const string OpenSalesOpportunity = "BOY_63_20";
                public const string OpenBusinessPartner = "BOY_63_21";
            }
    
            public struct IncomingPayment
            {
                public const string OpenIncomingPayment = "BOY_63_22";
                public const string OpenBusinessPartner = "BOY_63_23";
            }
    
            public struct OutgoingPayment
            {
                public const string OpenOutgoingPayment = "BOY_63_24";
                public const string OpenBusinessPartner = "BOY_63_25";
            }
    
            public struct Production
            {
                public const string OpenProductionOrder = "BOY_63_26";
                public const string OpenItem = "BOY_63_27";
            }
    
            public struct ServiceCall
            {
                public const string OpenServiceCall = "BOY_63_28";
                public const string OpenBusinessPartner = "BOY_63_29";
            }
    
            public struct Employee
            {
                public const string OpenEmployee = "BOY_63_30";
            }
            public struct Document
            {
                public const string OpenDocument = "BOY_63_31";
                public const string OpenBusinessPartner = "BOY_63_32";
            }
        }
    }
}
