/*
 * String constants for a permission tree: one root identifier and, nested under Sub, ten
 * identifiers for configuration, tasks, time registration, billing, the two setups and four
 * reports. Because they are const, their values are compiled into every caller, so changing one
 * means rebuilding each assembly that uses it.
 */
namespace B1TimeTask
{
    public class PermissionTreeStructure
    {
        public struct B1TimeTask
        {
            public const string Uid = "BOY_B1_TIME_TASK";

            public struct Sub
            {
                public const string Configuration = "BOY_B1TT_CONFIG";
                public const string Task = "BOY_B1TT_TASK";
                public const string TimeRegistration = "BOY_B1TT_TIME";
                public const string BillingForm = "BOY_B1TT_BILL";
                public const string TaskTypeSetup = "BOY_B1TT_TT";
                public const string WorkWeekSetup = "BOY_B1TT_WORK";
                public const string ReportMyRegistrations = "BOY_B1TT_REMYREG";
                public const string ReportMyTasks = "BOY_B1TT_REMYTAS";
                public const string ReportRegistrationsOverview = "BOY_B1TT_REREGOV";
                public const string ReportTaskOverview = "BOY_B1TT_RETASOV";
            }
        }
    }
}
