/*
 * Drives the configuration form through the client's text commands, then checks what it stored in
 * @BOY_ACCT_CONFIG and that the report form takes its defaults from there. A second test feeds
 * sizes outside their range to the form. All tests of the Addon collection share one fixture and
 * database, and xUnit runs them one after another.
 */
using Xunit;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<AccountBalanceFixture>
    {
        private readonly AccountBalanceFixture _addon;

        public ConfigurationTests(AccountBalanceFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void ConfigurationIsSavedAndDrivesTheReportForm()
        {
            _addon.Run("menu BOY_10_KONFIG");
            _addon.Run("set BOY_10_KU_CONFIG BOY_76 30");
            // The 30 typed into BOY_76 comes back as the report's BOY_37, and the two clicks make
            // both stored values FD, as the query below expects.
            _addon.Run("click BOY_10_KU_CONFIG BOY_30");
            _addon.Run("set BOY_10_KU_CONFIG BOY_60 20240115");
            _addon.Run("click BOY_10_KU_CONFIG BOY_33");
            _addon.Run("set BOY_10_KU_CONFIG BOY_61 20240215");
            Assert.Contains("Update complete", _addon.Run("click BOY_10_KU_CONFIG 1"));
            _addon.Run("close BOY_10_KU_CONFIG");

            Assert.Equal("30|FD|FD", string.Join("|", AccountBalanceFixture.Rows("SELECT U_BOY_ANTA, U_BOY_FDA1, U_BOY_FDA2 FROM [@BOY_ACCT_CONFIG] WHERE Code = 'Setup'")));
            _addon.CloseAll("BOY_10_KONTOUDTOG");
            _addon.Run("menu BOY_10_KONTOUDTOG1");
            var form = _addon.Run("show BOY_10_KONTOUDTOG");
            Assert.Contains("BOY_37 edit = \"30\"", form);
            Assert.Contains("BOY_8 edit = \"20240115\"", form);
            Assert.Contains("BOY_9 edit = \"20240215\"", form);
        }

        [Theory]
        [InlineData("BOY_62", "4")]   // address size 5-18
        [InlineData("BOY_64", "13")]  // header info size 5-12
        [InlineData("BOY_80", "100")] // lines from top 1-99
        [InlineData("BOY_62", "abc")] // not a whole number
        public void SizesOutsideTheirRangeAreRefused(string item, string value)
        {
            _addon.Run("menu BOY_10_KONFIG");
            // Every row is refused with the same range message; "abc" shows that a value which is
            // not a number fails that check too.
            Assert.Contains("has to be between", _addon.Run("set BOY_10_KU_CONFIG " + item + " " + value));
            _addon.Run("close BOY_10_KU_CONFIG");
        }
    }
}
