/*
 * Checks the week sheet. A registration of 2.5 hours against a task made by TimeTaskData.Task must
 * appear in the grid and be stored with U_BOY_APP_EMP set to N. The day's approve button must then
 * turn that flag to Y.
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
            // The returned key is the value stored in U_BOY_TASKFK, and it is shown in the grid
            // before the task name.
            var task = TimeTaskData.Task(_addon, "Week", "C5");
            _addon.Run("menu BOY_38_WK_SH");
            _addon.Run("set BOY_38_WEEK BOY_93e1 C5");
            _addon.Run("set BOY_38_WEEK BOY_93e3 " + task);
            _addon.Run("set BOY_38_WEEK BOY_93e6 2.5");
            _addon.Run("click BOY_38_WEEK BOY_93b1");

            // The grid row shows the task key and its name separated by a dash.
            Assert.Contains("| " + task + " - Week |", _addon.Run("show BOY_38_WEEK"));
            Assert.Equal("2.5|N", AddonFixture.Value("SELECT U_BOY_HOURS || '|' || U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
            // the approve buttons BOY_38 to BOY_44 stand for Monday to Sunday; the registration is today's
            _addon.Run("click BOY_38_WEEK BOY_" + (38 + ((int)System.DateTime.Today.DayOfWeek + 6) % 7));
            // The button is chosen from DayOfWeek, where Sunday is 0. The formula (n + 6) % 7 maps
            // Monday to 0 and Sunday to 6, so on a Wednesday (3) it gives 9 % 7 = 2, which is
            // BOY_40.
            Assert.Equal("Y", AddonFixture.Value("SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }
    }
}
