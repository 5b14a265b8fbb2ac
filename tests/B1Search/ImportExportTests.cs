/*
 * Exports a custom search as XML to a folder through form BOY_63_IEF, deletes its row, and imports
 * it again from a folder that also holds an unrelated XML file. Folder prompts are answered by
 * AnswerDialog, and each "answer" command is given before the click it replies to.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>Custom searches exported to XML files in a folder (form BOY_63_IEF) and imported from them.</summary>
    [Collection("Addon")]
    public class ImportExportTests : IClassFixture<SearchData>
    {
        private static void OpenCustomization()
        {
            CloseAll("BOY_63_SC");
            CloseAll("BOY_63_IEF");
            Run("menu BOY_63_CONFIG");
            Run("click BOY_63_03 BOY_2");
            // The configuration form is closed once it has opened BOY_63_SC, so only the
            // customization form stays open.
            CloseAll("BOY_63_03");
        }

        [Fact]
        public void CustomSearchesAreExportedToAFolderAndImportedAgain()
        {
            var code = CustomSearch("Exported", "SELECT CardCode FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'", "{CardCode}");
            var folder = Folder("export");
            OpenCustomization();
            // Export on a search not loaded exports several; the form asks for the folder.
            Assert.Contains("BOY_63_IEF opened", AddonFixture.AnswerDialog("click BOY_63_SC BOY_8", folder));
            Run("answer 1");
            Assert.Contains("Export Complete", Run("click BOY_63_IEF BOY_12"));
            // The exported file is found by the search code in its name and must hold a
            // SearchCustomization element.
            var file = Directory.GetFiles(folder).Single(f => f.Contains(code));
            Assert.Contains("<SearchCustomization>", File.ReadAllText(file));

            var import = Folder("import");
            File.Copy(file, Path.Combine(import, "exported.xml"));
            // A file with a different root element is added, so the list can show that only search
            // exports are offered.
            File.WriteAllText(Path.Combine(import, "other.xml"), "<Other/>");
            // Deleting the row makes the import create it again, which is then checked by name
            // rather than by the old code.
            AddonFixture.Sql($"DELETE FROM [@BOY_63_SCONFIG] WHERE Code = '{code}'");
            OpenCustomization();
            Run("answer 2");
            Assert.Contains("BOY_63_IEF opened", AddonFixture.AnswerDialog("click BOY_63_SC BOY_7", import));
            var list = Run("show BOY_63_IEF");
            Assert.Contains("Exported", list);
            Assert.DoesNotContain("other.xml", list);
            Run("answer 1");
            Assert.Contains("Import Complete", Run("click BOY_63_IEF BOY_11"));
            Assert.Equal("SELECT CardCode FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'", AddonFixture.Value("SELECT U_BOY_SQL FROM [@BOY_63_SCONFIG] WHERE Name = 'Exported'"));
            CloseAll("BOY_63_SC");
        }
    }
}
