/*
 * Walks through the data launcher as the scripted client sees it. A button with function 034 on a
 * saved partner record opens the launcher; a launch function is defined, then a data line is added
 * and launched. The stored line keeps the placeholder [$7] as typed, and the placeholder is
 * replaced by the window's item 7 only when the line is started. $data in the function's arguments
 * then takes that result. The second test checks the two refusals.
 */
using Xunit;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>The data launcher (function 034, form BOY_BUTTON_DL): per-record data lines started with a launch function.</summary>
    [Collection("Addon")]
    public class DataLauncherTests : IClassFixture<FunctionButtonsData>
    {
        [Fact]
        public void DataLineIsStartedWithItsFunctionAndTheWindowsData()
        {
            var script = Launcher("launch", out var output);
            Configure("134", "", "1", "Launch|034");
            Run("open 134 C1");
            Assert.Contains("BOY_BUTTON_DL opened", Run("click 134 BOY_99_1"));

            // A launch function: program and arguments, "$data" standing for the line's data.
            Run("click BOY_BUTTON_DL BOY_10");
            Run("click BOY_BUTTON_DLF BOY_1");
            Run("set BOY_BUTTON_DLF BOY_3 1 BOY_3c Notes");
            Run("set BOY_BUTTON_DLF BOY_3 1 BOY_3d " + script);
            Run("set BOY_BUTTON_DLF BOY_3 1 BOY_3e \"--file $data\"");
            Run("click BOY_BUTTON_DLF 1");
            CloseAll("BOY_BUTTON_DLF");
            // A data line of the partner, linked to the function; [$7] is the window's item 7 (name).
            Run("click BOY_BUTTON_DL BOY_4");
            Run("set BOY_BUTTON_DLADD BOY_11 Contract");
            Run("set BOY_BUTTON_DLADD BOY_12 contract-[$7].pdf");
            Run("click BOY_BUTTON_DLADD BOY_16 0 Check");
            Run("click BOY_BUTTON_DLADD BOY_4");
            // Type 134 and key C1 tie the line to this window's record, and the data column keeps
            // [$7] unresolved.
            Assert.Equal("134|C1|Contract|contract-[$7].pdf|1", string.Join("|", AddonFixture.Rows("SELECT U_BOY_TYPE, U_BOY_KEY, U_BOY_DESC, U_BOY_DATA, U_BOY_SORT FROM [@BOY_BUTTONS_DL]")));

            Run("click BOY_BUTTON_DL BOY_16 0");
            Assert.Contains("BOY_13 combobox = \"00000000\" (00000000=Notes)", Run("show BOY_BUTTON_DL"));
            Run("click BOY_BUTTON_DL BOY_9");
            // Item 7 of record C1 holds Alfa, so contract-[$7].pdf becomes contract-Alfa.pdf and
            // fills $data in --file $data.
            Assert.Equal("--file contract-Alfa.pdf\n", Launched(output));
            CloseAll("BOY_BUTTON_DL");
            CloseAll("134");
        }

        [Fact]
        public void DataLauncherNeedsASavedRecordOfASupportedWindow()
        {
            Configure("134", "", "1", "Launch|034");
            Run("open 134");
            Run("menu 1282");
            Assert.Contains("needs to be in Ok mode", Run("click 134 BOY_99_1"));
            CloseAll("134");

            Configure("139", "", "1", "Launch|034");
            AddonFixture.Sql("INSERT INTO ORDR (DocEntry, DocNum, CardCode) VALUES (7, 7, 'C1')");
            Run("open 139 7");
            Assert.Contains("Not yet supported for this data type", Run("click 139 BOY_99_1"));
            CloseAll("139");
            // Neither refusal may leave a launcher form open.
            Assert.DoesNotContain("BOY_BUTTON_DL", Run("forms"));
        }
    }
}
