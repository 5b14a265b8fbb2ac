/*
 * Stores File Importer functions (type 11) whose C# code is kept apart from the configuration,
 * then runs the importer's server entry. It checks the result for each file and the folder each
 * file ends up in. Each test gets its own work, done, failed and log folders under a random root,
 * so files from one test never reach another.
 */
using System;
using System.IO;
using System.Linq;
using Elderix.Utilities.FileHandler.Model;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.Model;
using Xunit;

namespace Tests.UniversalFunctions.Script
{
    [Collection("UF script")]
    public class FileImporterTests
    {
        /// <summary>
        /// Returns success for a file whose text starts with OK, and an error with the message "not
        /// OK" for any other file.
        /// </summary>
        private const string Importer =
            "using System.IO;\nusing UniversalFunctions.Public.FileImporter;\nusing Elderix.Utilities.FileHandler.Model;\n" +
            "public class Importer : IImporter {\n" +
            "  public FileHandlerResultEntry Import(FileHandlerParameters parameters) {\n" +
            "    return File.ReadAllText(parameters.File).StartsWith(\"OK\") ? new FileHandlerResultEntry(FileHandlerResultStatus.Success)\n" +
            "      : new FileHandlerResultEntry(FileHandlerResultStatus.Error, \"not OK\", null);\n  }\n}\n";

        private readonly ScriptFixture _addon;

        public FileImporterTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// xUnit builds a new instance for every test, so each test draws its own root.
        /// </summary>
        private readonly string _root = "import-" + Guid.NewGuid().ToString("N");

        private string Folder(string name)
        {
            return Path.Combine(_addon.Folder, _root, name);
        }

        /// <summary>
        /// A File Importer stored through the module's UDO code, which keeps its code in extended storage on
        /// the SQL Server beside the company.
        /// </summary>
        private string ImportFunction(string references = null, string importer = Importer)
        {
            // Only the work folder is created here; the tests expect the function itself to move
            // files into done and failed.
            Directory.CreateDirectory(Folder("work"));
            SqlServer.EnterCredentials();
            // The folders are given in the order work, done, failed, log, with the *.txt mask. The
            // references default to System.dll plus the UniversalFunctions and Elderix.Utilities
            // assemblies the importer source uses. The code itself goes in through
            // TemporaryImportExportCodeStorage.
            return _addon.Add(11, c => c.FileImporter = new ConfigurationFileImporter(string.Empty, Folder("work"), Folder("done"), Folder("failed"), Folder("log"), "*.txt",
                references ?? "System.dll;" + _addon.Dll("UniversalFunctions") + ";" + _addon.Dll("Elderix.Utilities")) { TemporaryImportExportCodeStorage = importer });
        }

        private FileHandlerResult Import(string code)
        {
            return new global::UniversalFunctions.Functions.FileImporter.Function().ActivateFunctionServer(code, false);
        }

        [Fact]
        public void FileImporterRunsItsCodeOnEachFileAndMovesTheFile()
        {
            var code = ImportFunction();
            File.WriteAllText(Path.Combine(Folder("work"), "a.txt"), "OK 1");
            File.WriteAllText(Path.Combine(Folder("work"), "b.txt"), "bad");
            File.WriteAllText(Path.Combine(Folder("work"), "c.csv"), "other");

            var result = Import(code).FileHandlerResultCollection;

            // c.csv does not match *.txt, so only a.txt and b.txt are handled, in that order: the
            // first starts with OK and succeeds, the second fails.
            Assert.Equal(new[] { "a.txt:Success", "b.txt:Error" }, result.Select(r => r.TargetKey + ":" + r.FileHandlerResultStatus));
            Assert.True(File.Exists(Path.Combine(Folder("done"), "a.txt")));
            Assert.True(File.Exists(Path.Combine(Folder("failed"), "b.txt")));
            // The skipped file stays in work.
            Assert.Equal(new[] { "c.csv" }, Directory.GetFiles(Folder("work")).Select(Path.GetFileName));
        }

        [Fact]
        public void TheEditorsTemplateCompilesWithItsDefaultReferencesAndImportsAFile()
        {
            var code = ImportFunction(CSharpImportTemplateController.GetDefaultReferences(), CSharpImportTemplateController.GetImportTemplate());
            File.WriteAllText(Path.Combine(Folder("work"), "e.txt"), "OK 3");

            // the template's code ends on its error result
            var entry = Assert.Single(Import(code).FileHandlerResultCollection);

            // The template's own error message is returned, and the file goes to failed like any
            // other error.
            Assert.Equal("Some error message", entry.Message);
            Assert.True(File.Exists(Path.Combine(Folder("failed"), "e.txt")));
        }

        [Fact]
        public void WithoutItsStoredCodeTheImporterTouchesNoFile()
        {
            var code = ImportFunction();
            // Removes the stored code by the GUID the configuration keeps for it, and leaves the
            // configuration itself in place.
            ExtendedStorageController.DeleteExtendedStorageValue(ConfigurationController.GetConfiguration(code).FileImporter.GuidOfCSharpCode);
            File.WriteAllText(Path.Combine(Folder("work"), "d.txt"), "OK 2");

            var entry = Assert.Single(Import(code).FileHandlerResultCollection);

            Assert.Equal(FileHandlerResultStatus.Error, entry.FileHandlerResultStatus);
            Assert.Contains("You do not have any code", entry.Exception.Message);
            // With no code, the run reports an error but leaves the file in work rather than
            // moving it to failed.
            Assert.True(File.Exists(Path.Combine(Folder("work"), "d.txt")));
        }
    }
}
