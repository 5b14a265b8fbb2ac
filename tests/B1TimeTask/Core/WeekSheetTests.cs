/*
 * Drives the time-registration add-on through client commands and checks its tables with SQL. One
 * test enters hours on the week sheet and approves that day. The other makes the favourites form
 * fail to save and checks that the stored favourite survives. xUnit builds a new instance for each
 * test, so TimeTaskData.CloseForms runs in the constructor before every test.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class WeekSheetTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public WeekSheetTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void WeekSheetAddsARegistrationAndApprovesTheDay()
        {
            var task = TimeTaskData.Task(_addon, "Week", "C5");
            _addon.Run("menu BOY_38_WK_SH");
            _addon.Run("set BOY_38_WEEK BOY_93e1 C5");
            _addon.Run("set BOY_38_WEEK BOY_93e3 " + task);
            _addon.Run("set BOY_38_WEEK BOY_93e6 2.5");
            _addon.Run("click BOY_38_WEEK BOY_93b1");

            Assert.Contains("| " + task + " - Week |", _addon.Run("show BOY_38_WEEK"));
            // After the add, the task's row holds 2.5 hours and an employee approval flag of N;
            // the approve click below must turn that flag to Y.
            Assert.Equal("2.5|N", AddonFixture.Value("SELECT U_BOY_HOURS || '|' || U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
            // the approve buttons BOY_38 to BOY_44 stand for Monday to Sunday; the registration is today's
            _addon.Run("click BOY_38_WEEK BOY_" + (38 + ((int)System.DateTime.Today.DayOfWeek + 6) % 7));
            // DayOfWeek counts Sunday as 0, so the shift (n + 6) % 7 in the click above gives
            // Monday 0 and Sunday 6: a Wednesday (3) clicks BOY_40 and a Sunday (0) clicks BOY_44.
            Assert.Equal("Y", AddonFixture.Value("SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }

        [Fact]
        public void FavoritesThatCannotBeSavedAreReportedAndTheStoredOnesKept()
        {
            var task = TimeTaskData.Task(_addon, "Favorite");
            // a stored favorite of employee 1 without a record name, which the table does not take back
            AddonFixture.Sql("INSERT INTO [@BOY_38_FAV] (Code, Name, U_BOY_EMP, U_BOY_TASK, U_BOY_NAME) VALUES ('F1', '', 1, '" + task + "', 'Favorite')");
            _addon.Run("menu BOY_38_WK_SH");
            _addon.Run("click BOY_38_WEEK BOY_93b3");
            _addon.Run("click BOY_38_MYFAV BOY_B1");
            _addon.Run("set BOY_38_MYFAV BOY_M1 2 BOY_M1b " + task);

            Assert.Contains("[status Error] Error updating favorites", _addon.Run("click BOY_38_MYFAV 1"));
            // Only F1 remains for employee 1: the failed update neither removed the stored
            // favourite nor added the one entered in row 2.
            Assert.Equal("F1", AddonFixture.Value("SELECT group_concat(Code) FROM [@BOY_38_FAV] WHERE U_BOY_EMP = 1"));
        }
    }
}
