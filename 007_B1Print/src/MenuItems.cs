/*
 * Menu item unique IDs as string constants, one per menu or right-click entry. All values are
 * different and all start with BOY_85_.
 */
namespace B1Print
{
    public struct MenuItems
    {
        public const string B1PrintHeader = "BOY_85_RC_HEADER";
        public const string Wizard = "BOY_85_Wizard";
        public const string Configuration = "BOY_85_CONFIG";
        public const string RefreshCache = "BOY_85_REFRESH";
        public const string CrystalReportDefinition = "BOY_85_REPORT_DEF";
        public const string ReportAction = "BOY_85_REPORT_ACTION";
        public const string ReportConfiguration = "BOY_85_REPORT_CONFIG";
        public const string SetDatabaseInformation = "BOY_85_SET_DB_INFO";
        public const string BpSelection = "BOY_85_BP";
        public const string BpSelectionRightClick = "BOY_85_RC_BP";
        public const string BpAccountBalanceRightClick = "BOY_85_ABR";
        public const string DeliveryLogRightClick = "BOY_85_RC_DEL_LOG";
        public const string AccountBalance = "BOY_85_ACCTBAL";
        /// <summary>
        /// This value and the seven below end in an underscore, unlike the IDs above. No other
        /// value here begins with BOY_85_REP_; for example, BOY_85_REPPRINT_ differs right after
        /// REP.
        /// </summary>
        public const string ReportPrefix = "BOY_85_REP_";

        public const string ReportPrefixPrint = "BOY_85_REPPRINT_";
        public const string ReportPrefixPreview = "BOY_85_REPPREVIEW_";
        public const string ReportPrefixEmail = "BOY_85_REPEMAIL_";
        public const string ReportPrefixPdf = "BOY_85_REPPDF_";
        public const string ReportPrefixWord = "BOY_85_REPWORD_";
        public const string ReportPrefixExcel = "BOY_85_REPEXCEL_";
        public const string ReportPrefixEdit = "BOY_85_REPEDIT_";
        public const string B1PrintConfigHeader = "BOY_85_RC_CHEADER";
        public const string NoReportsFound = "BOY_85_NO_REPORT";
        /// <summary>
        /// These five mass delivery IDs are BOY_85_NO_CDP followed by nothing or by 1 to 4.
        /// CustomDocumentPrintingConfiguration adds CONFIG to the same stem.
        /// </summary>
        public const string MassDeliverySalesOpportunities = "BOY_85_NO_CDP";
        public const string MassDeliverySales = "BOY_85_NO_CDP1";
        public const string MassDeliveryPurchasing = "BOY_85_NO_CDP2";
        public const string MassDeliveryBanking = "BOY_85_NO_CDP3";
        public const string MassDeliveryService = "BOY_85_NO_CDP4";
        public const string CustomDocumentPrintingConfiguration = "BOY_85_NO_CDPCONFIG";
        public const string DeliveryLog = "BOY_85_DEL_LOG";
        public const string MassDeliveryRightClick = "BOY_85_MASS_DEL_R";
        public const string Schedules = "BOY_85_SCHEDULES";
        public const string SchedulesRightClick = "BOY_85_SCHEDULES_R";
        public const string MapFormForDynamicSyntax = "BOY_85_DYN_SYN_MAP";


    }
}
