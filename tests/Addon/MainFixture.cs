using System;
using System.IO;
using System.Reflection;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBOLicense;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// Starts the add-on once per test process the way the program does: 012's Main on a thread of
    /// its own (it blocks in the message loop), on a fresh company database, with the client reading
    /// no standard input. Once the licence check has completed (refused: no licence server here) the
    /// fixture keeps that status and sets the licence state to valid by its own call.
    /// </summary>
    public sealed class MainFixture : IDisposable
    {
        private readonly Thread _thread;

        public MainFixture()
        {
            Directory.CreateDirectory(AddonFixture.Folder);
            Environment.SetEnvironmentVariable("COMPANY_DB", Path.Combine(AddonFixture.Folder, "company.db"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(AddonFixture.Folder, "config"));
            Client.ReadStandardInput = false;

            var main = typeof(SBO.MainClass).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            _thread = AddonFixture.Start(() => main.Invoke(null, null));
            StatusAfterCheck = SBO.QuariFen.Addon.License.Status;
            AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
        }

        public SboLicenseStatus StatusAfterCheck { get; private set; }

        /// <summary>
        /// Ends the message loop, so that Main returns before the test process unloads (an abort
        /// of its thread would reach Main's error report, which ends the process).
        /// </summary>
        public void Dispose()
        {
            System.Windows.Forms.Application.Exit();
            _thread.Join(TimeSpan.FromSeconds(20));
        }

        public string Run(string line)
        {
            return Client.Execute(line);
        }
    }

    [CollectionDefinition("AddonMain")]
    public class AddonMainCollection : ICollectionFixture<MainFixture>
    {
    }
}
