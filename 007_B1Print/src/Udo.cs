/*
 * String codes, one per constant; MassDelivery holds BOY_85_CUSTOMPRINT.
 */
namespace B1Print
{
    public struct Udo
    {
        public const string ReportConfiguration = "BOY_85_REPORTCONFIG";
        public const string CrystalReportDefinition = "BOY_85_REPORTDEF";
        public const string ReportAction = "BOY_85_REPORTACTION";
        public const string MassDelivery = "BOY_85_CUSTOMPRINT";
        public const string Schedule = "BOY_85_SCHEDULE";
    }
}
