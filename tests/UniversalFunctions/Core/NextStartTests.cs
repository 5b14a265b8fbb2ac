/*
 * Checks that the batch configuration form, when a later start of the add-on builds it from the
 * layout cached by an earlier open, still accepts only exporter and importer functions in its
 * BOY_E6 field. The first session stores one exporter and one message function. The second
 * session, started with NextStart, offers both functions and shows which one the field keeps.
 */
using Tests.UniversalFunctions.Script;
using Xunit;

namespace Tests.UniversalFunctions
{
    [Collection("UF script")]
    public class NextStartTests
    {
        private readonly ScriptFixture _addon;

        public NextStartTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void TheBatchFormLoadedFromTheCacheAtTheNextStartChoosesOnlyExportersAndImporters()
        {
            var exporter = _addon.Add(10, c => c.FileExporter.FileEncoding = "utf-8");
            var message = _addon.Add(2, c => c.Message = new global::UniversalFunctions.Model.ConfigurationMessage("Not for batches", "MSG", false));
            // the first open keeps the form's layout in the user's cache, which the next start loads it from
            _addon.Run("menu BOY_41_UFBATCH");
            _addon.Run("close BOY_41_BATCHCFFORM");

            // This second start loads only the Shared and UniversalFunctions modules, and Stop in
            // the finally block ends it even when a step or an assertion throws.
            var next = NextStart.Create(typeof(global::Shared.Module), typeof(global::UniversalFunctions.Module));
            try
            {
                next.Run("menu BOY_41_UFBATCH");
                next.Run("menu 1282");
                next.Run("set BOY_41_BATCHCFFORM BOY_E6 " + message);
                var refused = next.Run("show BOY_41_BATCHCFFORM");
                next.Run("set BOY_41_BATCHCFFORM BOY_E6 " + exporter);
                var chosen = next.Run("show BOY_41_BATCHCFFORM");
                next.Run("close BOY_41_BATCHCFFORM");

                // The message function is refused, so the field stays empty, while the exporter's
                // code is kept.
                Assert.Contains("BOY_E6 edit = \"\"", refused);
                Assert.Contains("BOY_E6 edit = \"" + exporter + "\"", chosen);
            }
            finally
            {
                next.Stop();
            }
        }
    }
}
