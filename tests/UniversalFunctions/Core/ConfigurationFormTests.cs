using SBO.UI;
using Tests.UniversalFunctions.Script;
using Xunit;

namespace Tests.UniversalFunctions
{
    /// <summary>
    /// The configuration, batch and schedule forms. The first two are forms of user-defined
    /// objects: the client gives such forms the object's tables as data sources, which the client
    /// stand-in does not do yet, so their tests wait for it.
    /// </summary>
    [Collection("UF script")]
    public class ConfigurationFormTests
    {
        private readonly ScriptFixture _addon;

        public ConfigurationFormTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void FunctionAddedInTheFormRuns()
        {
            _addon.Run("menu BOY_41_FUNCTIONS");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_41_Config BOY_6 \"Form message\"");
            _addon.Run("select BOY_41_Config BOY_8 00000002");
            _addon.Run("select BOY_41_Config BOY_13 SS");
            _addon.Run("set BOY_41_Config BOY_12 \"Hello from the form\"");
            _addon.Run("click BOY_41_Config 1");
            var code = _addon.Value("SELECT Code FROM [@BOY_41_FUNCTIONS] WHERE Name = 'Form message'");

            Assert.StartsWith("UF-", code);
            _addon.Run("menu 2561");
            Assert.Contains("[status Success] Hello from the form", _addon.Activate(B1Form.ActiveForm, code));
        }

        [Fact]
        public void BatchAddedInTheFormGetsTheNextCode()
        {
            var exporter = _addon.Add(10, c => c.FileExporter.FileEncoding = "utf-8");
            _addon.Run("menu BOY_41_UFBATCH");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E2 Nightly");
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E6 " + exporter);
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E4 \"SELECT CardCode FROM OCRD\"");
            _addon.Run("click BOY_41_BATCHCFFORM 1");

            Assert.Equal(exporter, _addon.Value("SELECT U_BOY_UNI FROM [@BOY_41_UFBATCHES] WHERE Name = 'Nightly'"));
            Assert.StartsWith("UFB-", _addon.Value("SELECT Code FROM [@BOY_41_UFBATCHES] WHERE Name = 'Nightly'"));
        }

        [Fact]
        public void SchedulesAreRefusedWithoutTheSchedulerServer()
        {
            var output = _addon.Run("menu BOY_41_UFSCHEDULES");
            Assert.Contains("You have not provided credentials for connecting to the SQL server", output);
            Assert.DoesNotContain("BOY_41_UFSCHEDULE", _addon.Run("forms"));
        }
    }
}
