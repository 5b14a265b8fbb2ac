/*
 * Names of the user tables and their columns that the add-on reads and writes. Each table struct
 * gives its id as Uid and its column names under Fields. Code using them puts "@" before a table
 * id and "U_" before a field name, as ImportExportController does.
 */
namespace B1Search
{
    public struct Tables
    {
        public struct Configuration
        {
            public struct Fields
            {
                public const string SearchResultLimit = "BOY_63_SRL";
            }

            /// <summary>
            /// Same string as MenuItems.Configuration.
            /// </summary>
            public const string Uid = "BOY_63_CONFIG";
        }

        public struct SearchCustomization
        {
            /// <summary>
            /// A new field here needs its own mapping in GetFormData, SetFormData, AddUdoObject,
            /// GetXmlData and SetXmlData before it is carried through import and export.
            /// </summary>
            public struct Fields
            {
                public const string Remarks = "BOY_RMKS";
                public const string Category = "BOY_CATE";
                public const string GroupName = "BOY_GNAME";
                public const string SearchType = "BOY_STYPE";
                public const string CanDelete = "BOY_CANDELETE";
                public const string Active = "BOY_ACTIVE";
                public const string Sql = "BOY_SQL";
                public const string ResultString = "BOY_RESTRING";
                public const string UniversalFunction = "BOY_UFUNCTION";
                public const string ActivatorString = "BOU_ACSTRING";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
            }

            public const string Uid = "BOY_63_SCONFIG";
        }

        public struct DefaultUserSearch
        {
            /// <summary>
            /// One column per search kind, next to user, date range and flag columns. The names
            /// must match the database columns, so renaming one here breaks the match with existing
            /// data.
            /// </summary>
            public struct Fields
            {
                public const string CustomerEquipmentCard = "BOY_63_CEC";
                public const string ServiceContract = "BOY_63_SERCON";
                public const string UserCode = "BOY_63_USERCODE";
                public const string OnlyMyData = "BOY_63_ONLYMYDATA";
                public const string AlsoClosedData = "BOY_63_ALSOCLOSED";
                public const string FromDate = "BOY_63_FROM_DATE";
                public const string ToDate = "BOY_63_TO_DATE";
                public const string BusinessPartners = "BOY_63_BPS";
                public const string Items = "BOY_63_ITEMS";
                public const string Employees = "BOY_63_EMPLOYEES";
                public const string Production = "BOY_63_PRODUCTION";
                public const string ArDocuments = "BOY_63_AR_DOCS";
                public const string ApDocuments = "BOY_63_AP_DOCS";
                public const string ArDocumentLines = "BOY_63_AR_DOCSL";
                public const string ApDocumentLines = "BOY_63_AP_DOCSL";
                public const string SalesOpportunities = "BOY_63_SALES_OPP";
                public const string ServiceCalls = "BOY_63_SERVICE_CLS";
                public const string Activities = "BOY_63_ACTIVITIES";
                public const string IncomingPayments = "BOY_63_INPAYMENTS";
                public const string OutgoingPayments = "BOY_63_OUTPAYMENTS";
                public const string CustomSearches = "BOY_63_CUSTOMSE";
            }

            public const string Uid = "BOY_63_0";
        }

    }
}
