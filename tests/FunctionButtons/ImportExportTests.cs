/*
 * Covers moving button configurations through XML files. Form BOY_99_IE exports one file per
 * configuration, and the import either reads a folder of such files or loads one file into the
 * configuration form. AnswerDialog supplies the folder or file the chooser asks for, and the
 * answer queued before a click settles the question that click raises. Imported configurations are
 * added beside the existing ones, so a form type can end up with two headers, which is why Code
 * takes the minimum.
 */
using System.IO;
using Xunit;
using static Tests.AddonFixture;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>Export and import of button configurations: several through form BOY_99_IE, one into the configuration form.</summary>
    [Collection("Addon")]
    public class ImportExportTests : IClassFixture<FunctionButtonsData>
    {
        private static string Folder(string name)
        {
            var folder = Path.Combine(AddonFixture.Folder, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Code(string formType)
        {
            // MIN returns a single code even when an import has left two configurations for the
            // form type.
            return AddonFixture.Value($"SELECT MIN(Code) FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '{formType}'");
        }

        private static string Count(string formType)
        {
            return AddonFixture.Value($"SELECT COUNT(*) FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '{formType}'");
        }

        /// <summary>ExportAll joins the file name to the folder with a backslash.</summary>
        private static string ExportedFile(string folder, string formType)
        {
            // The two spaces before the bracket are part of the exported name, and the path only
            // matches with them.
            return folder + "\\FunctionButton - " + Code(formType) + " -  (" + formType + ").xml";
        }

        [Fact]
        public void ExportedConfigurationsAreImportedAgainUnlessTheirFunctionsAreMissing()
        {
            Configure("143", "", "1", "Payment|007");
            Configure("181", "", "1", "Run|036|NO-SUCH");
            CloseAll("BOY_BUTTON_CONFIG");
            Run("menu BOY_BUTTONS_CONFIG");
            var export = Folder("export");
            // Export on a configuration not yet saved exports several.
            Assert.Contains("BOY_99_IE opened", AnswerDialog("click BOY_BUTTON_CONFIG BOY_36", export));
            // The answer is queued ahead of the export click so that its question is answered.
            Run("answer 1");
            Assert.Contains("Export Complete", Run("click BOY_99_IE BOY_12"));
            Assert.Contains("<Form>143</Form>", File.ReadAllText(ExportedFile(export, "143")));

            var import = Folder("import");
            File.Copy(ExportedFile(export, "143"), Path.Combine(import, "payment.xml"));
            File.Copy(ExportedFile(export, "181"), Path.Combine(import, "run.xml"));
            File.WriteAllText(Path.Combine(import, "other.xml"), "<Other/>");
            // Answer 2 at BOY_35 leads to the import of several files here, while the last test
            // answers 1 to load a single file into the form.
            Run("answer 2");
            AnswerDialog("click BOY_BUTTON_CONFIG BOY_35", import);
            var list = Run("show BOY_99_IE");
            // 143 is listed as importable, and 181 is marked N because its function code NO-SUCH
            // cannot be resolved; a file that is not a button configuration is not listed at all.
            Assert.Contains("| Y | 143 |", list);
            Assert.Contains("| N | 181 |  | One or more", list);
            Assert.DoesNotContain("other.xml", list);
            Run("answer 1");
            Assert.Contains("Import Complete", Run("click BOY_99_IE BOY_11"));
            // Each import adds a new header, so 143 now has two while the refused 181 keeps its
            // one.
            Assert.Equal("2", Count("143"));
            Assert.Equal("1", Count("181"));
            CloseAll("BOY_BUTTON_CONFIG");
        }

        [Fact]
        public void ExportAllOfTheDataMenuOpensTheExportOfSeveral()
        {
            Configure("143", "", "1", "Payment|007");
            CloseAll("BOY_BUTTON_CONFIG");
            // Opening by code puts the form in OK mode, and the data menu's Export All still opens
            // the form for exporting several.
            global::FunctionButtons.View.ConfigurationForm.OpenForm(Code("143"));
            Assert.Contains("mode=ok", Run("show BOY_BUTTON_CONFIG"));

            var output = AnswerDialog(() => RightClickAndChoose("", "BOY_BUTTONS_EXALL"), Folder("all"));
            Assert.StartsWith("Export All", output);
            Assert.Contains("BOY_99_IE opened", output);
            CloseAll("BOY_99_IE");
            CloseAll("BOY_BUTTON_CONFIG");
        }

        [Fact]
        public void ConfigurationFileIsImportedIntoTheFormAndSavedAsANewOne()
        {
            Configure("140", "", "1", "Invoice|004", "Returns|012");
            var folder = Folder("single");
            // The export is called directly for the 140 configuration, and the file is copied to a
            // plain name before the import picks it.
            global::FunctionButtons.Control.ImportExportController.ExportAll(folder, new[] { global::FunctionButtons.Control.ConfigurationController.GetConfigByFromType("140", "manager") });
            var file = Path.Combine(folder, "delivery.xml");
            File.Copy(ExportedFile(folder, "140"), file);
            CloseAll("BOY_BUTTON_CONFIG");
            Run("menu BOY_BUTTONS_CONFIG");

            Run("answer 1");
            AnswerDialog("click BOY_BUTTON_CONFIG BOY_35", file);
            var form = Run("show BOY_BUTTON_CONFIG");
            Assert.Contains("BOY_55 edit = \"140\"", form);
            Assert.Contains("| Returns | 012 |", form);
            Run("click BOY_BUTTON_CONFIG 1");
            // Saving the loaded form creates a second configuration for 140 rather than changing
            // the first.
            Assert.Equal("2", Count("140"));
            CloseAll("BOY_BUTTON_CONFIG");
        }
    }
}
