/*
 * Tests registration form BOY_38_TIMEREG: saving hours against a task, the checks for a missing
 * task and for zero hours, and approving and reverting a registration reached from the week view.
 */
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class RegistrationTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public RegistrationTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void RegistrationFormSavesHoursOfTheCurrentEmployee()
        {
            var task = TimeTaskData.Task(_addon, "Hotline", "C4");
            _addon.Run("menu BOY_38_TIME_SHORT");
            _addon.Run("set BOY_38_TIMEREG BOY_8 C4");
            _addon.Run("set BOY_38_TIMEREG BOY_12 " + task);
            _addon.Run("set BOY_38_TIMEREG BOY_11 3");

            Assert.Contains("[status Success]", _addon.Run("click BOY_38_TIMEREG 1"));
            // Both hours columns hold the 3 entered hours, employee key 1 is the current user, and
            // the row starts as not invoiced.
            Assert.Equal(new[] { "3|3|1|N" }, AddonFixture.Rows("SELECT U_BOY_HOURS, U_BOY_INV_HOURS, U_BOY_EMPFK, U_BOY_INV FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }

        [Fact]
        public void RegistrationNeedsATaskAndHours()
        {
            var task = TimeTaskData.Task(_addon, "Empty");
            _addon.Run("menu BOY_38_TIME_SHORT");

            // No task is set, so the task check fails first; once a task is set but no hours, the
            // hours check fails, and the count below shows no row was saved.
            Assert.Contains("No task has been selected", _addon.Run("click BOY_38_TIMEREG 1"));
            _addon.Run("set BOY_38_TIMEREG BOY_12 " + task);
            Assert.Contains("Hours must be greater than zero", _addon.Run("click BOY_38_TIMEREG 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }

        [Fact]
        public void GotoMenuApprovesAndRevertsARegistration()
        {
            var task = TimeTaskData.Task(_addon, "Approval");
            TimeTaskData.Registration(task, 2);
            var approved = "SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'";
            _addon.Run("menu BOY_38_WK_SH");
            var row = TimeTaskData.WeekRow(_addon, task);
            // Double-clicking the task's cell in today's column opens the registration made above,
            // which the right-click menus then act on.
            _addon.Run("doubleclick BOY_38_WEEK BOY_8 " + row + " " + TimeTaskData.TodayColumn);

            _addon.Run("rightclick BOY_38_TIMEREG");
            _addon.Run("menu BOY_38_APP_TR");
            // U_BOY_APP_EMP turns to Y on approval and back to N on revert.
            Assert.Equal("Y", AddonFixture.Value(approved));
            _addon.Run("rightclick BOY_38_TIMEREG");
            _addon.Run("menu BOY_38_REV_APP");
            Assert.Equal("N", AddonFixture.Value(approved));
        }
    }
}
