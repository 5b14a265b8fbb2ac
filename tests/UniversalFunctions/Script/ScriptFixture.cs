using System;
using System.IO;
using System.Threading;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.QuariFen;
using SBO.UI;
using SBOLicense;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace Tests.UniversalFunctions.Script
{
    /// <summary>
    /// Starts the add-on once with the shared and the Universal Functions modules on the client and
    /// company database stand-ins, then sets the licence state to valid by its own call. Functions
    /// are stored through the module's own UDO code and run through its public run API.
    /// </summary>
    public sealed class ScriptFixture
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "uf-script-" + Guid.NewGuid().ToString("N"));
        public readonly AddonData AddonData = new AddonData("TORLAVIK", "Add-on", true, true);
        public readonly StringWriter Console = new StringWriter();

        public ScriptFixture()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("COMPANY_DB", Path.Combine(Folder, "company.db"));
            Client.ReadStandardInput = false;
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            System.Console.SetOut(Console);
            // User code is compiled against the add-on's assemblies under their installed names.
            foreach (var name in new[] { "SAPbobsCOM:Interop.SAPbobsCOM", "SAPbouiCOM:Interop.SAPbouiCOM", "SBO:SBO_Functions" })
                File.Copy(name.Split(':')[0] + ".dll", name.Split(':')[1] + ".dll", true);
            var modules = new AddonModules { new global::Shared.Module(AddonData), new global::UniversalFunctions.Module(AddonData) };
            // The licence check ends with its own message boxes; the tests start once it has finished.
            var checkDone = new ManualResetEventSlim();
            Addon.LicenseCheckCompleted += e => checkDone.Set();
            var thread = new Thread(() => Addon.Start(AddonData, modules)) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            checkDone.Wait(TimeSpan.FromSeconds(60));
            Assert.True(Addon.License != null && !Addon.License.IsLicenseTemporary, Console.ToString());
            typeof(License).GetProperty("Status").SetValue(Addon.License, SboLicenseStatus.Ok);
        }

        public string Run(string line)
        {
            return Client.Execute(line);
        }

        /// <summary>Stores a function of the given type through the module's UDO code and returns its code.</summary>
        public string Add(int type, Action<Configuration> fill)
        {
            var configuration = Configuration.CreateEmptyInstance();
            configuration.Code = ConfigurationController.GetNextCode();
            configuration.Name = "Script test " + configuration.Code;
            configuration.Function = global::UniversalFunctions.Module.GetPaneLevelAsString(type);
            fill(configuration);
            UdoController.AddUdoObject(configuration, false);
            ConfigurationController.Refresh();
            return configuration.Code;
        }

        /// <summary>Runs a function on a form the way other parts do; returns what the client showed meanwhile.</summary>
        public string Activate(B1Form form, string code)
        {
            int start = Console.GetStringBuilder().Length;
            global::UniversalFunctions.Module.ActivateUniversalFunction(AddonData, form, code);
            return Console.GetStringBuilder().ToString(start, Console.GetStringBuilder().Length - start);
        }

        public string Value(string sql)
        {
            return DataLayer.GetValueAsString(sql);
        }

        public void Sql(string sql)
        {
            DataLayer.ExecuteCommand(sql);
        }

        /// <summary>Full path of an assembly beside the tests, for the reference lists of user code.</summary>
        public string Dll(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");
        }
    }

    [CollectionDefinition("UF script")]
    public class ScriptCollection : ICollectionFixture<ScriptFixture>
    {
    }
}
