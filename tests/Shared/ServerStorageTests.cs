/*
 * Exercises extended storage and schedules, which both need the server login to be entered with
 * SqlServer.EnterCredentials first. Extended storage runs a full cycle on the key returned by the
 * save: read, update, read again, delete, and then the key reads back as null. Schedules are
 * refused with a console message until the company is registered on the server. After that they
 * are inserted, listed and removed by their configuration id.
 */
using System;
using Shared.Control;
using Shared.Model;
using VELREVIK.Control;
using VELREVIK.Model;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// Schedules and extended storage live in the add-on's VELREVIK database on the SQL Server beside the
    /// company (the stand-in, tests/Common SqlServer), whose login the user types into the credentials form.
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
        public void ExtendedStorageKeepsAValueAndGivesItBack()
        {
            SqlServer.EnterCredentials();
            Assert.True(ExtendedStorageController.IsReadyForConnection());

            var key = ExtendedStorageController.SaveExtendedStorageValue("first");
            Assert.Equal("first", ExtendedStorageController.GetExtendedStorageByKey(key).Value);
            ExtendedStorageController.UpdateExtendedStorageValue(new ExtendedStorage(key, "second"));
            Assert.Equal("second", ExtendedStorageController.GetExtendedStorageByKey(key).Value);
            ExtendedStorageController.DeleteExtendedStorageValue(key);
            Assert.Null(ExtendedStorageController.GetExtendedStorageByKey(key));
        }

        [Fact]
        public void SchedulesWaitForTheCompanyOnTheServerThenAreSavedAndListed()
        {
            SqlServer.EnterCredentials();
            // VELREVIK as the server's service sets it up, before its configuration tool registers the company
            DatabaseController.ConnectToDatabase(new DatabaseInformation(SqlServer.User, SqlServer.Password, SqlServer.Name, false), false);
            bool ready = true;
            // IsReadyForSchedules reports missing credentials by writing to the console, so the
            // message is captured from standard output. ready starts true, so the false assertion
            // proves the call really ran.
            Assert.Contains("You have not provided credentials for this database on the server", Capture(() => ready = ScheduleController.IsReadyForSchedules()));
            Assert.False(ready);

            SqlServer.RegisterCompany();
            Assert.True(ScheduleController.IsReadyForSchedules());
            ScheduleController.InsertSchedule(new ScheduleModel(null, "Nightly", "UF", RecuringTypeEnum.Weekly, EndTypeEnum.EndBy, new DateTime(2030, 1, 1, 2, 30, 0), new DateTime(2030, 12, 31),
                0, false, true, false, false, false, false, false, 0, ScheduleController.GetCompanyId(), "ok@example.com", "error@example.com", "conf-1", @"\Components\UFFE\UFFE.exe"));
            var listed = Assert.Single(ScheduleController.GetSchedules());
            // The expected line joins the fields that must survive the round trip: Weekly and
            // EndBy read back as 4 and 2, the start keeps its hour and minutes, and Tuesday reads
            // back as true.
            Assert.Equal("Nightly|4|2|2030-01-01 02:30|True|error@example.com|conf-1",
                string.Join("|", listed.Name, (int)listed.RecuringType, (int)listed.EndType, listed.StartDate.ToString("yyyy-MM-dd HH:mm"), listed.Tuesday, listed.ErrorEmail, listed.ConfigurationId));

            // Schedules are removed by configuration id, and removing conf-1 must leave the list
            // empty.
            ScheduleController.Remove("conf-1");
            Assert.Empty(ScheduleController.GetSchedules());
        }

        /// <summary>
        /// Swaps Console.Out for a string writer while the action runs and restores the previous
        /// writer in finally, so a throwing action cannot leave later output going into this
        /// buffer.
        /// </summary>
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
