/*
 * Exercises the batch runner through the script fixture. A function is stored with Add, a batch
 * row pointing at it is inserted into @BOY_41_UFBATCHES, and the batch controller is refreshed so
 * the runner lists it. The runner forms are then driven with Run commands, whose returned text the
 * assertions read.
 */
using System.IO;
using System.Threading;
using Tests.UniversalFunctions.Script;
using Xunit;

namespace Tests.UniversalFunctions
{
    [Collection("UF script")]
    public class BatchTests
    {
        private readonly ScriptFixture _addon;

        public BatchTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void BatchRunnerListsTheKeysAndRunsTheExporter()
        {
            // The type 10 function's output path carries DOCKEY@, which is filled per key, so key
            // BR1 yields batch-BR1.txt.
            var exporter = _addon.Add(10, c =>
            {
                c.FileExporter.SaveFilePath = Path.Combine(_addon.Folder, "batch-DOCKEY@.txt");
                c.FileExporter.FileEncoding = "utf-8";
            });
            _addon.Value("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('BR1', 'Batch One', 'C'), ('BR2', 'Batch Two', 'C')");
            // The batch SQL lists the BR card codes in order; these are the keys the runner shows
            // and passes to the exporter.
            _addon.Value("INSERT INTO [@BOY_41_UFBATCHES] (Code, Name, U_BOY_UNI, U_BOY_SQL, U_BOY_ACTIVE, U_BOY_SHOWIF, U_BOY_LOGGING, U_BOY_USETTINGS) " +
                         "VALUES ('UFB-T1', 'Export BR', '" + exporter + "', 'SELECT CardCode FROM OCRD WHERE CardCode LIKE ''BR%'' ORDER BY CardCode', 'Y', 'Y', 'N', '0')");
            // Refresh is called after the SQL insert so that the runner's combo offers UFB-T1.
            global::UniversalFunctions.Control.UniversalFunctionBatchController.Refresh();

            _addon.Run("menu BOY_41_UFBRUNNER");
            _addon.Run("select BOY_41_BATCCRFROM BOY_CB1 UFB-T1");
            _addon.Run("click BOY_41_BATCCRFROM BOY_B1");
            var selection = _addon.Run("show BOY_41_BATCHRSFROM");
            Assert.Contains("BR1", selection);
            Assert.Contains("BR2", selection);

            _addon.Run("click BOY_41_BATCHRSFROM BOY_B1");
            _addon.Run("close BOY_41_BATCCRFROM");
            string result = "";
            // The result form appears only after the run, so the list of open forms is polled up
            // to 100 times, 100 ms apart.
            for (int i = 0; i < 100 && !result.Contains("BOY_41_BATCHRSERFROM"); i++)
            {
                Thread.Sleep(100);
                result = _addon.Run("forms");
            }
            Assert.Contains("BOY_41_BATCHRSERFROM", result);
            // If the file is missing, the failure message shows the result form's contents.
            Assert.True(File.Exists(Path.Combine(_addon.Folder, "batch-BR1.txt")), _addon.Run("show BOY_41_BATCHRSERFROM"));
            _addon.Run("close BOY_41_BATCHRSERFROM");
        }

        [Fact]
        public void BatchRunnerRefusesOtherFunctionTypes()
        {
            // A type 2 message function stands behind this batch, and selecting it must produce
            // the could-not-run answer.
            var message = _addon.Add(2, c => c.Message = new global::UniversalFunctions.Model.ConfigurationMessage("Not for batches", "MSG", false));
            _addon.Value("INSERT INTO [@BOY_41_UFBATCHES] (Code, Name, U_BOY_UNI, U_BOY_ACTIVE, U_BOY_SHOWIF, U_BOY_LOGGING, U_BOY_USETTINGS) " +
                         "VALUES ('UFB-T2', 'Message batch', '" + message + "', 'Y', 'Y', 'N', '0')");
            global::UniversalFunctions.Control.UniversalFunctionBatchController.Refresh();

            _addon.Run("menu BOY_41_UFBRUNNER");
            _addon.Run("select BOY_41_BATCCRFROM BOY_CB1 UFB-T2");
            Assert.Contains("Could not run the configuration", _addon.Run("click BOY_41_BATCCRFROM BOY_B1"));
            _addon.Run("close BOY_41_BATCCRFROM");
        }
    }
}
