/*
 * Checks the time reports: the current employee's registrations and their filter by task, the
 * remaining hours per task, and the billing type filter of the task overview. Each report is read
 * as text rows with cells between pipes.
 */
using System.Linq;
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class ReportTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public ReportTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void MyRegistrationsListsTheCurrentEmployeesRegistrations()
        {
            var task = TimeTaskData.Task(_addon, "Reported", "C3");
            TimeTaskData.Registration(task, 1.5);
            _addon.Run("menu BOY_38_REMYREG");
            // Month and year filters compare MONTH()/YEAR() with quoted numbers, which the database stand-in does not match yet.
            _addon.Run("select BOY_38_RMYREG BOY_09 \"\"");
            _addon.Run("select BOY_38_RMYREG BOY_08 \"\"");

            Assert.Contains("| " + task + " | Reported | C3 |  | 1.5 | 1.5 | N |", _addon.Run("show BOY_38_RMYREG"));
        }

        [Fact]
        public void MyRegistrationsFiltersByTheTaskChosenByItsNumber()
        {
            var task = TimeTaskData.Task(_addon, "Numbered", "C3");
            // DocNum is moved 500 above DocEntry, so task 7 gets number 507, and the filter finds
            // the registration only if it matches the chosen task's key.
            AddonFixture.Sql("UPDATE [@BOY_38_TASK] SET DocNum = " + (task + 500) + " WHERE DocEntry = " + task);
            TimeTaskData.Registration(task, 2.5);
            _addon.Run("menu BOY_38_REMYREG");
            _addon.Run("select BOY_38_RMYREG BOY_09 \"\"");
            _addon.Run("select BOY_38_RMYREG BOY_08 \"\"");
            // The client stand-in picks the chosen record by its key, DocEntry.
            _addon.Run("set BOY_38_RMYREG BOY_10 " + task);

            Assert.Contains("| " + task + " | Numbered | C3 |  | 2.5 | 2.5 | N |", _addon.Run("show BOY_38_RMYREG"));
        }

        [Fact]
        public void MyTasksShowsTheRemainingAllocatedHours()
        {
            var task = TimeTaskData.Task(_addon, "Remaining", "C3");
            TimeTaskData.Registration(task, 1.5);
            _addon.Run("menu BOY_38_REMYTASK");

            // Only this task's line is checked because other tasks also appear; 10 allocated minus
            // 1.5 registered leaves 8.5.
            Assert.Contains("| 10 | 1.5 | 8.5 |", _addon.Run("show BOY_38_RMYTAKS").Split('\n').First(l => l.Contains("| " + task + " | C3 | Gamma |")));
        }

        [Fact]
        public void TasksOverviewFiltersByBillingType()
        {
            // The last argument, 3, gives the task a billing type that filter value 1 in BOY_16
            // leaves out.
            var task = TimeTaskData.Task(_addon, "Free", "C3", 3);
            _addon.Run("menu BOY_38_RETASKMAN");

            Assert.Contains("| " + task + " | Eva Holm | C3 | Gamma |", _addon.Run("show BOY_38_RTAKSMAN"));
            // Filter value 1 must hide the task that was listed before the filter was chosen.
            _addon.Run("select BOY_38_RTAKSMAN BOY_16 1");
            Assert.DoesNotContain("| " + task + " | Eva Holm |", _addon.Run("show BOY_38_RTAKSMAN"));
        }
    }
}
