/*
 * Toggles two settings on the recurring-invoice configuration form, saves them, and reads the
 * SETUP row of @BOY_ABON_CONFIG back as seven '|'-joined flags. The settings are toggled again and
 * saved before any assertion runs, so a failure still leaves the starting values for the other
 * tests.
 */
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class ConfigurationTests
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        private string[] Saved()
        {
            return AddonFixture.Rows("SELECT U_BOY_ODP, U_BOY_AID, U_BOY_SAD, U_BOY_UPDLD, U_BOY_UPDPAC, U_BOY_UPDSE, U_BOY_UPDVG FROM [@BOY_ABON_CONFIG] WHERE Code = 'SETUP'");
        }

        [Fact]
        public void SettingsAreSavedInTheConfigurationTable()
        {
            _addon.Run("menu BOY_ABON_CONFIG");
            _addon.Run("click BOY_ABON_CONFIG BOY_3");
            _addon.Run("click BOY_ABON_CONFIG BOY_7");
            _addon.Run("click BOY_ABON_CONFIG 1");
            var saved = Saved();
            // Back to the settings the other tests start from.
            _addon.Run("click BOY_ABON_CONFIG BOY_3");
            _addon.Run("click BOY_ABON_CONFIG BOY_7");
            _addon.Run("click BOY_ABON_CONFIG 1");
            _addon.CloseAll("BOY_ABON_CONFIG");

            // BOY_3 flipped the third flag, U_BOY_SAD, and BOY_7 flipped the seventh, U_BOY_UPDVG,
            // from the starting row asserted below.
            Assert.Equal(new[] { "Y|N|Y|Y|Y|Y|N" }, saved);
            Assert.Equal(new[] { "Y|N|N|Y|Y|Y|Y" }, Saved());
        }
    }
}
