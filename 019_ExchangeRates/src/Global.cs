/*
 * Holds the string identifiers for the add-on's configuration table, its user fields and the extra
 * OCRN field. The configuration menu item reuses the table's UID, so the menu entry, the form and
 * its event filters share one identifier.
 */
namespace ExchangeRates
{
    public struct MenuItems
    {
        public const string Config = Tables.Config.Uid;
    }

    public struct Tables
    {
        public struct Config
        {
            public const string Uid = "BOY_EXCHANGE_CONFIG";
            public struct Fields
            {
                public const string Source = "BOY_SRC";
                public const string Rounding = "BOY_RND";
                public const string Interval = "BOY_INT";
                public const string FillMissingDays = "BOY_FM";
                public const string DeviationWarningPercentage = "BOY_DWP";
                public const string ProcentageFee = "BOY_PFEE";
                public const string DirectFee = "BOY_DFEE";
                public const string SetInFuture = "BOY_SIF";
                public const string ConfigurationId = "BOY_CONFID";
                public const string ServerUpdateAlways = "BOY_SUA";
            }
        }

        public struct Currencies
        {
            public struct Fields
            {
                /// <summary>
                /// Names the OCRN user field that supplies an ISO code when the standard ISOCurrCod
                /// column is empty.
                /// </summary>
                public const string B1UpExchangeCodes = "BOY_EXCODE";
            }
        }
    }
}
