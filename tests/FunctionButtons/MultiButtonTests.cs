/*
 * Tests the multi-button editor BOY_99_MBC and how a saved multi-button behaves on a window.
 * NewMultiButton opens an empty editor, names it and adds the first line. Each line is then filled
 * with a caption in BOY_M1d and a function in BOY_M1b, and BOY_B1 adds further lines. A
 * multi-button is saved as a header with numbered lines, and a button configuration refers to it
 * by that header's code.
 */
using Xunit;
using static Tests.AddonFixture;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>Multi-buttons (form BOY_99_MBC): a drop-down button whose lines each run a function.</summary>
    [Collection("Addon")]
    public class MultiButtonTests : IClassFixture<FunctionButtonsData>
    {
        private static void NewMultiButton(string name)
        {
            CloseAll("BOY_99_MBC");
            // An empty code opens the editor for a new multi-button.
            global::FunctionButtons.View.MultiButtonForm.OpenForm(string.Empty);
            Run("set BOY_99_MBC BOY_E2 " + name);
            Run("click BOY_99_MBC BOY_B1");
        }

        [Fact]
        public void MultiButtonLineChosenOnTheWindowRunsItsFunction()
        {
            NewMultiButton("Documents");
            Run("set BOY_99_MBC BOY_M1 1 BOY_M1d Order");
            Run("select BOY_99_MBC BOY_M1 1 BOY_M1b 002");
            Run("click BOY_99_MBC BOY_B1");
            Run("set BOY_99_MBC BOY_M1 2 BOY_M1d Invoice");
            Run("select BOY_99_MBC BOY_M1 2 BOY_M1b 004");
            Run("click BOY_99_MBC 1");
            CloseAll("BOY_99_MBC");
            var code = AddonFixture.Value("SELECT Code FROM [@BOY_99_MBC] WHERE Name = 'Documents'");
            // Lines are numbered from 1 in the order they were added.
            Assert.Equal(new[] { "1|Order|002", "2|Invoice|004" }, AddonFixture.Rows($"SELECT LineId, U_BOY_CAP, U_BOY_TYPE FROM [@BOY_99_MBCL] WHERE Code = '{code}' ORDER BY LineId"));

            // The configured line carries the multi-button's code in its fourth part, so the
            // window shows a button combo instead of a plain button.
            Configure("179", "", "1", "Documents|042||" + code);
            AddonFixture.Sql("INSERT INTO ORIN (DocEntry, DocNum, CardCode) VALUES (1, 1, 'C1')");
            Run("open 179 1");
            Assert.Contains("BOY_99_1 buttoncombo", Run("show 179"));
            // Choosing Order runs function 002, which opens window 139 with partner C1 of the
            // opened record in item 4.
            Run("select 179 BOY_99_1 Order");
            Assert.Contains("4 edit = \"C1\"", Run("show 139"));
            CloseAll("139");
            CloseAll("179");
        }

        [Fact]
        public void ExportedMultiButtonIsImportedAgainUnderANewCode()
        {
            NewMultiButton("Pair");
            Run("set BOY_99_MBC BOY_M1 1 BOY_M1d Order");
            Run("select BOY_99_MBC BOY_M1 1 BOY_M1b 002");
            Run("click BOY_99_MBC 1");
            var code = AddonFixture.Value("SELECT Code FROM [@BOY_99_MBC] WHERE Name = 'Pair'");
            var export = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AddonFixture.Folder, "mbexport")).FullName;
            var import = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AddonFixture.Folder, "mbimport")).FullName;
            // Not in OK mode: the export of several opens at once.
            Assert.Contains("BOY_99_MBIE opened", AnswerDialog("click BOY_99_MBC BOY_B4", export));
            Run("answer 1");
            Assert.Contains("Export Complete", Run("click BOY_99_MBIE BOY_12"));
            // ExportAll joins the file name to the folder with a backslash.
            System.IO.File.Copy(export + "\\MultiButton - " + code + " - " + code + " (Pair).xml", System.IO.Path.Combine(import, "pair.xml"));

            Run("answer 2");
            AnswerDialog("click BOY_99_MBC BOY_B3", import);
            // The exported file is listed with the original code and name before it is imported.
            Assert.Contains("| N | " + code + " | Pair |", Run("show BOY_99_MBIE"));
            Run("click BOY_99_MBIE BOY_15");
            Run("answer 1");
            Assert.Contains("Import Complete", Run("click BOY_99_MBIE BOY_11"));
            // Two headers named Pair, each with its one line, show that the import added a copy
            // under a new code instead of replacing the original.
            Assert.Equal(new[] { "Order|002", "Order|002" }, AddonFixture.Rows("SELECT L.U_BOY_CAP, L.U_BOY_TYPE FROM [@BOY_99_MBC] H JOIN [@BOY_99_MBCL] L ON L.Code = H.Code WHERE H.Name = 'Pair'"));
            CloseAll("BOY_99_IRF");
            CloseAll("BOY_99_MBC");
        }

        [Fact]
        public void MultiButtonLineWithoutCaptionIsRefused()
        {
            NewMultiButton("No caption");
            Run("select BOY_99_MBC BOY_M1 1 BOY_M1b 002");

            // A line with a function but no caption makes the whole save fail, so no header is
            // written.
            Assert.Contains("All buttons needs to have a caption", Run("click BOY_99_MBC 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_99_MBC] WHERE Name = 'No caption'"));
            CloseAll("BOY_99_MBC");
        }

        [Fact]
        public void ChooserOfAConfigurationLineOffersANewMultiButton()
        {
            CloseAll("BOY_BUTTON_CONFIG");
            CloseAll("BOY_99_MBC");
            Run("menu BOY_BUTTONS_CONFIG");
            Run("click BOY_BUTTON_CONFIG BOY_B1");
            // NEW in the line's multi-button field makes the client open its chooser, and the
            // chooser gets a New button.
            Run("set BOY_BUTTON_CONFIG BOY_M1 1 BOY_M1mb NEW");
            // The client opens its choose-from-list window (form type 9999) here.
            Run("open 9999");
            Assert.Contains("BOY_99_1 button \"New", Run("show 9999"));

            Run("click 9999 BOY_99_1");
            var form = Run("show BOY_99_MBC");
            Assert.Contains("mode=add", form);
            // The new multi-button gets a generated code of MB- followed by three digits, and
            // clicking the New button closes the chooser window.
            Assert.Matches("BOY_E1 edit = \"MB-\\d{3}\"", form);
            Assert.DoesNotContain("9999", Run("forms"));
            CloseAll("BOY_99_MBC");
            CloseAll("BOY_BUTTON_CONFIG");
        }
    }
}
