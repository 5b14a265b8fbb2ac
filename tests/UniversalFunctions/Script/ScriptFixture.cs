using System;
using System.IO;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.QuariFen;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

[assembly: Tests.AddonModule(typeof(Shared.Module), "UniversalFunctions")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "UniversalFunctions")]

namespace Tests.UniversalFunctions.Script
{
    /// <summary>
    /// The add-on (tests/Common) with the shared and the Universal Functions modules; what the
    /// client shows is captured. Functions
    /// are stored through the module's own UDO code and run through its public run API.
    /// </summary>
    public sealed class ScriptFixture
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "uf-script-" + Guid.NewGuid().ToString("N"));
        public AddonData AddonData { get { return Addon.AddonData; } }
        public readonly StringWriter Console = new StringWriter();

        public ScriptFixture()
        {
            Directory.CreateDirectory(Folder);
            System.Console.SetOut(Console);
            new AddonFixture();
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
