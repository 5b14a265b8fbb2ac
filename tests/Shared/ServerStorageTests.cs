using SBO.UI;
using Shared.Control;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// Schedules and extended storage live in a SQL Server database beside the company; none runs
    /// here, so these jobs stop at their own check and tell the user what is missing.
    /// </summary>
    [Collection("Addon")]
    public class ServerStorageTests
    {
        private readonly AddonFixture _addon;

        public ServerStorageTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void SchedulesAreRefusedUntilTheServerCanBeReached()
        {
            Assert.Null(ScheduleController.GetSchedule(null));
            bool ready = true;
            var output = Capture(() => ready = ScheduleController.IsReadyForSchedules());

            Assert.False(ready);
            Assert.False(ScheduleController.CanConnect());
            Assert.Contains("You have not provided credentials for connecting to the SQL server", output);
        }

        [Fact]
        public void ExtendedStorageAsksForCredentialsUntilTheServerCanBeReached()
        {
            bool ready = true;
            var output = Capture(() => ready = ExtendedStorageController.IsReadyForConnection());

            Assert.False(ready);
            Assert.Contains("You have not provided credentials for connecting to the SQL server", output);
            Assert.True(B1Form.GetFormsOfType(SBO.QuariFen.View.DatabaseInformationInternalForm.FormType).Length > 0);
        }

        private string Capture(System.Action action)
        {
            var writer = new System.IO.StringWriter();
            var previous = System.Console.Out;
            System.Console.SetOut(writer);
            try { action(); } finally { System.Console.SetOut(previous); }
            return writer.ToString();
        }
    }
}
