using System;
using System.IO;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBOLicense;
using WinForms = System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// The add-on started once more with the given modules, as the fixture starts it, in an application domain of its own (the
    /// add-on and the client keep their state in static members): on the same company database, user folder and SQL server (the
    /// process's settings), with the licence state set by the test's own call once its check has completed. The domain has its
    /// own copy of the assemblies, the add-on's folder: it gets the first start's install timestamp, so that the start finds
    /// the same installation and keeps the user's cached data.
    /// </summary>
    public sealed class NextStart : MarshalByRefObject
    {
        private Thread _thread;

        public static NextStart Create(params Type[] modules)
        {
            var domain = AppDomain.CreateDomain("next start", null, AppDomain.CurrentDomain.SetupInformation);
            var next = (NextStart)domain.CreateInstanceAndUnwrap(typeof(NextStart).Assembly.FullName, typeof(NextStart).FullName);
            next.Start(Addon.AddonData.AddonPath, modules.Select(m => m.AssemblyQualifiedName).ToArray());
            return next;
        }

        private void Start(string firstAddonFolder, string[] modules)
        {
            File.Copy(Path.Combine(firstAddonFolder, "Timestamp.ini"), Path.Combine(Path.GetDirectoryName(typeof(NextStart).Assembly.Location), "Timestamp.ini"), true);
            Client.ReadStandardInput = false;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            var started = new AddonModules();
            foreach (var module in modules)
            {
                started.Add((IModule)Activator.CreateInstance(Type.GetType(module), addonData));
            }

            _thread = AddonFixture.Start(() => Addon.Start(addonData, started));
            AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
        }

        public string Run(string line)
        {
            return Client.Execute(line);
        }

        public void SetComponentStatus(string product, SboLicenseStatus status)
        {
            AddonFixture.SetComponentStatus(product, status);
        }

        /// <summary>Ends the message loop, so that the start returns before its domain unloads.</summary>
        public void Stop()
        {
            WinForms.Application.Exit();
            _thread.Join(TimeSpan.FromSeconds(20));
        }
    }
}
