/*
 * Drives the BOY_DEFAULT_CONFIG window directly. The tests check that its values are saved to the
 * Setup row of [@BOY_DEFAULT_CONFIG], that a discount over 100 is refused when entered, and that
 * the right-click entries on windows 134 and 150 open it on their own pane.
 */
using Xunit;

namespace Tests.DefaultData
{
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        [Fact]
        public void ConfigurationIsSavedToTheSetupRow()
        {
            // The menu output and the show output are joined, so pane=2 may appear in either one.
            // Opened from the main menu, the window shows pane 2.
            Assert.Contains("pane=2", _addon.Run("menu BOY_DEFAULT_CONFIG") + _addon.Run("show BOY_DEFAULT_CONFIG"));
            _addon.Run("close BOY_DEFAULT_CONFIG");

            // 7.5 is read back as 7.5, so the discount column keeps decimals. Only the row whose
            // Code is Setup is read.
            _addon.Configure("select BOY_55 S", "select BOY_57 101", "set BOY_64 7.5", "click BOY_36_1", "set BOY_28 12", "set BOY_31 6", "set BOY_21 N");

            Assert.Equal(new[] { "S|101|7.5|12|6|N" }, AddonFixture.Rows("SELECT U_BOY_FPT, U_BOY_FPSC, U_BOY_FPSR, U_BOY_PPQ, U_BOY_PSQ, U_BOY_SAL FROM [@BOY_DEFAULT_CONFIG] WHERE Code = 'Setup'"));
        }

        [Fact]
        public void DiscountAbove100IsRefused()
        {
            _addon.Run("menu BOY_DEFAULT_CONFIG");
            // The refusal text is part of the output of the set itself, not of a later save.
            Assert.Contains("Total discount can not be higher than 100%", _addon.Run("set BOY_DEFAULT_CONFIG BOY_64 150"));
            _addon.Run("close BOY_DEFAULT_CONFIG");
        }

        [Theory]
        [InlineData("134", "BOY_DEFAULT_CONFIG_BP", "pane=2")]
        [InlineData("150", "BOY_DEFAULT_CONFIG_ITM", "pane=1")]
        public void RightClickOpensTheConfigurationOnTheFormsPane(string formType, string menu, string pane)
        {
            _addon.Run("open " + formType);
            // Choosing the entry must not print an [error]. The show that follows reports which
            // pane the window opened on.
            Assert.DoesNotContain("[error]", _addon.RightClickAndChoose(menu));
            Assert.Contains(pane, _addon.Run("show BOY_DEFAULT_CONFIG"));
            _addon.Run("close BOY_DEFAULT_CONFIG");
            _addon.CloseAll(formType);
        }
    }
}
