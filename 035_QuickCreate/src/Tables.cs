namespace QuickCreate
{
    public struct Tables
    {
        public struct QuickCreateConfig
        {
            /// <summary>
            /// User table names are stored in the company database, so changing a value here means
            /// a new table and loses existing settings.
            /// </summary>
            public const string Uid = "BOY_23_QCCFG";

            public struct Fields
            {
                public const string UseQuickCreateItem = "BOY_UCCITM";
                public const string UseQuickCreateBp = "BOY_UCCBP";
                /// <summary>
                /// Controls whether a quick-created partner gets both a bill-to and a ship-to
                /// address.
                /// </summary>
                public const string UseQuickCreateBpBothBillToAndShipToAddress = "BOY_BP_UBTANDST";
            }
        }

        /// <summary>
        /// Stores customized user fields per form item, with their position on the quick create
        /// form.
        /// </summary>
        public struct QuickCreateCustomizedBpFields
        {
            public const string Uid = "BOY_23_QCCBF";

            public struct Fields
            {
                public const string ItemUid = "BOY_ITEMUID";
                public const string Position = "BOY_POSITION";
                public const string Udf = "BOY_UDF";
            }
        }

        /// <summary>
        /// Holds a hash of the stored form layout XML, kept per language and database.
        /// </summary>
        public struct QuickCreateXmlHash
        {
            public const string Uid = "BOY_23_QCXH";

            public struct Fields
            {

                public const string LanguageIdentifier = "BOY_XMLLI";
                public const string XmlHash = "BOY_XMLHASH";
                public const string DatabaseName = "BOY_DBNAME"; //since UDF tables are per company only, the actually xml hash should be the same among different databases. But just to be sure record the database to which it belongs.
            }
        }
    }
}
