/*
 * Adds a schedule through its form against a batch row written straight to the user table. It then
 * removes the schedule and checks that both the schedule's record and its timing, as listed by
 * ScheduleController, are gone. Credentials and the company's registration are set up first so the
 * module can reach the database holding the timings.
 */
using Shared.Control;
using Tests.UniversalFunctions.Script;
using Xunit;

namespace Tests.UniversalFunctions
{
    /// <summary>
    /// Removing a schedule (menu 1283): the module removes its timing from the add-on's VELREVIK database, the client
    /// removes the schedule's record.
    /// </summary>
    [Collection("UF script")]
    public class ScheduleRemovalTests
    {
        private readonly ScriptFixture _addon;

        public ScheduleRemovalTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void RemovingAScheduleRemovesItsRecordAndItsTiming()
        {
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            var exporter = _addon.Add(10, c => c.FileExporter.FileEncoding = "utf-8");
            // The batch row points at the exporter, and its Code UFB-R1 is the value the schedule
            // form's BOY_100 field is given.
            _addon.Sql("INSERT INTO [@BOY_41_UFBATCHES] (Code, Name, U_BOY_UNI, U_BOY_ACTIVE, U_BOY_SHOWIF, U_BOY_LOGGING, U_BOY_USETTINGS) VALUES ('UFB-R1', 'Cleanup', '" + exporter + "', 'Y', 'Y', 'N', '0')");
            _addon.Run("menu BOY_41_UFSCHEDULES");
            foreach (var command in new[] { "set BOY_30 Doomed", "set BOY_100 UFB-R1", "set BOY_82 error@example.com", "click 1", "menu 1281", "set BOY_30 Doomed", "click 1" })
            {
                // Menu commands pass through unchanged; every other command gets the form type
                // inserted after its verb, so "set BOY_30 Doomed" runs as "set BOY_41_UFSCHEDULE
                // BOY_30 Doomed".
                _addon.Run(command.StartsWith("menu") ? command : command.Insert(command.IndexOf(' '), " BOY_41_UFSCHEDULE"));
            }

            // The configuration ID ties the schedule record to its timing, and both checks look
            // the timing up by it.
            var configurationId = _addon.Value("SELECT U_BOY_CONFID FROM [@BOY_41_UFSCHEDULES] WHERE U_BOY_NAME = 'Doomed'");
            Assert.Contains(ScheduleController.GetSchedules(), s => s.ConfigurationId == configurationId);

            // the module's question, then the client's
            _addon.Run("answer 1");
            _addon.Run("answer 1");
            _addon.Run("menu 1283");
            _addon.Run("close BOY_41_UFSCHEDULE");

            Assert.Equal("0", _addon.Value("SELECT COUNT(*) FROM [@BOY_41_UFSCHEDULES] WHERE U_BOY_NAME = 'Doomed'"));
            Assert.DoesNotContain(ScheduleController.GetSchedules(), s => s.ConfigurationId == configurationId);
        }
    }
}
