/*
 * Checks that functions written to a folder by ImportExportController come back under new codes,
 * and that unusable files are skipped. ConfigurationController.Refresh is called after storing so
 * that GetConfiguration finds the new code before the export.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tests.UniversalFunctions.Script;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace Tests.UniversalFunctions
{
    [Collection("UF script")]
    public class ImportExportTests
    {
        private readonly ScriptFixture _addon;

        public ImportExportTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void ExportedFunctionsImportUnderNewCodes()
        {
            var code = _addon.Add(2, c =>
            {
                c.Name = "Greeting/1";
                c.Message = new ConfigurationMessage("Hello", "SW", false);
            });
            var folder = Path.Combine(_addon.Folder, "export");
            ConfigurationController.Refresh();
            // The export names each file after the code and the name, with the slash in Greeting/1
            // written as an underscore.
            ImportExportController.ExportAll(folder, new[] { ConfigurationController.GetConfiguration(code) });
            Assert.True(File.Exists(Path.Combine(folder, "UniversalFunction - " + code + " - Greeting_1.xml")));

            var imported = ImportExportController.GetConfigurationsFromFolder(folder);
            // Every configuration read is marked true, so all of them are imported.
            // NewCodeMappings pairs each old code with the code it received.
            var result = ImportExportController.ImportAll(imported.ToDictionary(c => c, c => true));

            var newCode = result.NewCodeMappings.Single(m => m.Key == code).Value;
            // The import adds a copy rather than overwriting, so the name and message must match
            // while the code differs.
            Assert.NotEqual(code, newCode);
            var copy = ConfigurationController.GetConfiguration(newCode);
            Assert.Equal("Greeting/1", copy.Name);
            Assert.Equal("Hello", copy.Message.Message);
            Assert.Equal("SW", copy.Message.MessageType);
        }

        [Fact]
        public void FilesThatAreNoFunctionsAreSkipped()
        {
            var folder = Path.Combine(_addon.Folder, "mixed");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "notes.xml"), "<Notes/>");
            File.WriteAllText(Path.Combine(folder, "broken.xml"), "not xml");
            // A well-formed file of another kind and a file that is not XML both yield nothing,
            // without throwing.
            Assert.Empty(ImportExportController.GetConfigurationsFromFolder(folder));
        }
    }
}
