/*
 * Drives the letter merge configuration form BOY_20_LMC through Run and checks the template rows
 * in [@BOY_20_BFCFG] and the Setup row in [@BOY_20_BFCFGD]. The class shares the "Addon"
 * collection and LetterMergeData with the other letter merge suites, so each test closes its form
 * and puts back any template row it deletes.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>The configuration form: templates and activity defaults.</summary>
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<LetterMergeData>
    {
        /// <summary>
        /// Only T1 and T3 are read, so templates that other tests add don't change the comparison.
        /// </summary>
        private static string[] Templates()
        {
            return AddonFixture.Rows("SELECT Code, U_BOY_DESC, U_BOY_DEFA FROM [@BOY_20_BFCFG] WHERE Code IN ('T1', 'T3') ORDER BY Code");
        }

        [Fact]
        public void OneTemplateIsDefaultAndTheActivityDefaultsAreSaved()
        {
            Assert.Contains("BOY_20_LMC opened", Run("menu BOY_20_01"));
            // Setting row 3's description, selecting row 3 and clicking BOY_07 marks T3 as the
            // default. Saving with item 1 leaves a single Y, because T1 turns to N. E chosen in
            // BOY_21 is stored as U_BOY_A on the Setup row.
            Run("set BOY_20_LMC BOY_01 3 C5 Plain");
            Run("click BOY_20_LMC BOY_01 3");
            Run("click BOY_20_LMC BOY_07");
            Run("select BOY_20_LMC BOY_21 E");
            Run("click BOY_20_LMC 1");
            Assert.Equal(new[] { "T1|Letter|N", "T3|Plain|Y" }, Templates());
            Assert.Equal("E", AddonFixture.Value("SELECT U_BOY_A FROM [@BOY_20_BFCFGD] WHERE Code = 'Setup'"));

            // The letter becomes the default again.
            Run("click BOY_20_LMC BOY_01 1");
            Run("click BOY_20_LMC BOY_07");
            Run("click BOY_20_LMC 1");
            Assert.Equal(new[] { "T1|Letter|Y", "T3|Plain|N" }, Templates());
            Run("close BOY_20_LMC");
        }

        [Fact]
        public void AnAddedFileIsSavedAsATemplate()
        {
            Run("menu BOY_20_01");
            Run("set BOY_20_LMC BOY_05 " + TextFile);
            Run("click BOY_20_LMC BOY_03");
            Run("set BOY_20_LMC BOY_01 5 C5 Added");
            Run("click BOY_20_LMC 1");
            Assert.Equal(TextFile, AddonFixture.Value("SELECT U_BOY_PATH FROM [@BOY_20_BFCFG] WHERE U_BOY_DESC = 'Added'"));
            Run("close BOY_20_LMC");
        }

        [Fact]
        public void ATemplateNeedsAnExistingFileAndADescription()
        {
            Run("menu BOY_20_01");
            Run("set BOY_20_LMC BOY_05 /nowhere/b.doc");
            // Adding a path with BOY_03 checks that the file exists. Saving with item 1 then asks
            // for a description. The messages are matched exactly as the add-on prints them.
            Assert.Contains("b.doc The specified file does not exist", Run("click BOY_20_LMC BOY_03"));
            Run("set BOY_20_LMC BOY_05 " + Template);
            Run("click BOY_20_LMC BOY_03");
            Assert.Contains("An file description is required", Run("click BOY_20_LMC 1"));
            Run("close BOY_20_LMC");
        }

        [Fact]
        public void ATemplateRemovedMeanwhileLeavesTheOtherTemplatesAsTheyAre()
        {
            Run("menu BOY_20_01");
            // T2 is deleted straight from the table while the form is open. Saving must still
            // write T3's new description and leave T1 as it was.
            AddonFixture.Sql("DELETE FROM [@BOY_20_BFCFG] WHERE Code = 'T2'");
            try
            {
                Run("set BOY_20_LMC BOY_01 3 C5 Notes");
                Run("click BOY_20_LMC 1");
                Assert.Equal(new[] { "T1|Letter|" + Template, "T3|Notes|" + TextFile }, AddonFixture.Rows("SELECT Code, U_BOY_DESC, U_BOY_PATH FROM [@BOY_20_BFCFG] WHERE Code IN ('T1', 'T3') ORDER BY Code"));
            }
            finally
            {
                Run("close BOY_20_LMC");
                // T2 is put back and the controller's cache is refreshed, so later tests see the
                // same templates in the table and in the cache.
                AddonFixture.Sql("INSERT INTO [@BOY_20_BFCFG] (Code, Name, U_BOY_PATH, U_BOY_DESC, U_BOY_DEFA) VALUES ('T2', 'T2', '/nowhere/a.doc', 'Gone', 'N')");
                global::LetterMerge.Control.ConfigurationFileController.RefreshCache();
            }
        }
    }
}
