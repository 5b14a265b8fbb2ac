/*
 * Checks the configuration's server schedule. Credentials are entered and the company is
 * registered first, then the schedule is enabled and given a run time of 4:15 and an error
 * address. The first test saves, closes and reopens the form to see that the values are read back,
 * then switches the schedule off and expects the server to hold none. The second test checks that
 * the stored schedule runs daily at 04:15. Both tests end with the schedule switched off, so no
 * schedule is left for other tests.
 */
using System.Linq;
using Shared.Control;
using Shared.Model;
using Xunit;

namespace Tests.B1MailChimp
{
    /// <summary>The configuration's server schedule, kept in the add-on's VELREVIK database on the SQL Server beside the company.</summary>
    [Collection("Addon")]
    public class ServerScheduleTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public ServerScheduleTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
        }

        [Fact]
        public void ServerScheduleIsSavedOnTheServerAndShownAgain()
        {
            // Without the credentials and the registered company there is no server to keep the
            // schedule on, so these calls come before the form is opened.
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("click BOY_18_CONF BOY_14");
            // BOY_07 takes the hour and BOY_08 the minute of the run time.
            _addon.Run("set BOY_18_CONF BOY_07 4");
            _addon.Run("set BOY_18_CONF BOY_08 15");
            _addon.Run("set BOY_18_CONF BOY_10 error@example.com");
            _addon.Run("click BOY_18_CONF 1");
            // Closing and reopening makes the form load its values again, so the asserts below
            // check stored values, not what was just typed.
            _addon.Run("close BOY_18_CONF");

            // the run time is kept on the server only, under the schedule id of the setup row
            _addon.Run("menu BOY_18_CONFIG");
            var form = _addon.Run("show BOY_18_CONF");
            Assert.Contains("BOY_14 checkbox \"Enabled\" [x]", form);
            Assert.Contains("BOY_07 edit = \"4\"", form);
            Assert.Contains("BOY_08 edit = \"15\"", form);

            // switched off, the schedule is removed from the server
            _addon.Run("click BOY_18_CONF BOY_14");
            _addon.Run("click BOY_18_CONF 1");
            // Clicking BOY_14 again clears the checkbox, and saving then removes the schedule.
            Assert.Empty(ScheduleController.GetSchedules());
        }

        [Fact]
        public void ServerScheduleRunsOnceADayAtTheRunTime()
        {
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("click BOY_18_CONF BOY_14");
            _addon.Run("set BOY_18_CONF BOY_07 4");
            _addon.Run("set BOY_18_CONF BOY_08 15");
            _addon.Run("set BOY_18_CONF BOY_10 error@example.com");
            _addon.Run("click BOY_18_CONF 1");

            // Single fails if saving created no schedule or more than one.
            var schedule = ScheduleController.GetSchedules().Single();
            Assert.Equal(RecuringTypeEnum.Daily, schedule.RecuringType);
            // The hour 4 and minute 15 set above come back as "04:15".
            Assert.Equal("04:15", schedule.StartDate.ToString("HH:mm"));
            // Switching the schedule off and saving leaves the server empty for the next test.
            _addon.Run("click BOY_18_CONF BOY_14");
            _addon.Run("click BOY_18_CONF 1");
        }
    }
}
