/*
 * Permission IDs as constants, nested so code reads them as PermissionTreeStructure.B1Print.Uid
 * and PermissionTreeStructure.B1Print.Sub members.
 */
namespace B1Print
{
    public struct PermissionTreeStructure
    {
        public struct B1Print
        {
            public const string Uid = "BOY_B1PRINT";

            public struct Sub
            {
                /// <summary>
                /// Same string as B1Print.Uid, so the parent and this child share one ID, while the
                /// other children each add a suffix.
                /// </summary>
                public const string CrystalReportDefinition = "BOY_B1PRINT";
                public const string ReportAction = "BOY_B1PRINT_RA";
                public const string ReportConfiguration = "BOY_B1PRINT_RC";
                public const string ReportSelection = "BOY_B1PRINT_RS";
                public const string ReportSelectionOrder = "BOY_B1PRINT_RSO";
                public const string AccountBalance = "BOY_B1PRINT_AB";
                public const string DeliveryLog = "BOY_B1PRINT_DL";
                public const string MassDeliveryConfiguration = "BOY_B1PRINT_MDC";
                public const string MassDeliver = "BOY_B1PRINT_MD";
                public const string Scheduler = "BOY_B1PRINT_SC";
            }
        }
    }
}
