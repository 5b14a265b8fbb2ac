using System;
using System.IO;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBOLicense;
using Tests.UniversalFunctions.Script;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Tests.UniversalFunctions
{
    /// <summary>
    /// The add-on started once more with the shared and Universal Functions modules, as Tests.Config.NextStart
    /// starts it: in an application domain of its own, on the same company database and user folder. The
    /// domain has its own copy of the assemblies, the add-on's folder: it gets the first start's install
    /// timestamp, so that the start finds the same installation and keeps the user's cached data.
    /// </summary>
    public sealed class NextStart : MarshalByRefObject
    {
        private Thread _thread;

        public static NextStart Create()
        {
            var domain = AppDomain.CreateDomain("next start", null, AppDomain.CurrentDomain.SetupInformation);
            var next = (NextStart)domain.CreateInstanceAndUnwrap(typeof(NextStart).Assembly.FullName, typeof(NextStart).FullName);
            next.Start(Addon.AddonData.AddonPath);
            return next;
        }

        private void Start(string firstAddonFolder)
        {
            File.Copy(Path.Combine(firstAddonFolder, "Timestamp.ini"), Path.Combine(Path.GetDirectoryName(typeof(NextStart).Assembly.Location), "Timestamp.ini"), true);
            Client.ReadStandardInput = false;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            var modules = new AddonModules { new global::Shared.Module(addonData), new global::UniversalFunctions.Module(addonData) };
            _thread = AddonFixture.Start(() => Addon.Start(addonData, modules));
            AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
        }

        public string Run(string line)
        {
            return Client.Execute(line);
        }

        /// <summary>Ends the message loop, so that the start returns before its domain unloads.</summary>
        public void Stop()
        {
            WinForms.Application.Exit();
            _thread.Join(TimeSpan.FromSeconds(20));
        }
    }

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

            var next = NextStart.Create();
            try
            {
                next.Run("menu BOY_41_UFBATCH");
                next.Run("menu 1282");
                next.Run("set BOY_41_BATCHCFFORM BOY_E6 " + message);
                var refused = next.Run("show BOY_41_BATCHCFFORM");
                next.Run("set BOY_41_BATCHCFFORM BOY_E6 " + exporter);
                var chosen = next.Run("show BOY_41_BATCHCFFORM");
                next.Run("close BOY_41_BATCHCFFORM");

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
