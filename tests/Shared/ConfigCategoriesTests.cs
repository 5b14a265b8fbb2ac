/*
 * Tests the configuration categories form: a category typed and saved there is stored in
 * [@BOY_B1UP_CATE] and offered to other forms through the controller. The test subscribes to the
 * static OverviewFormOpenEvent to capture the category code passed when the click on BOY_B3 opens
 * the overview, and it removes the handler in finally. The valid values always include an empty
 * entry mapped to an empty text, alongside the saved code "FIN" mapped to "Finance".
 */
using Shared.Control;
using Shared.View;
using Xunit;

namespace Tests.Shared
{
    [Collection("Addon")]
    public class ConfigCategoriesTests
    {
        private readonly AddonFixture _addon;

        public ConfigCategoriesTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void CategorySavedInItsFormIsOfferedToOtherForms()
        {
            string overview = null;
            ConfigCategoriesForm.OverviewFormEvent handler = e => overview = e.OverviewCategoryCode;
            ConfigCategoriesForm.OverviewFormOpenEvent += handler;
            try
            {
                _addon.Run("menu BOY_B1UP_CONFIGCATE");
                _addon.Run("menu 1282");
                _addon.Run("set BOY_B1UP_CONFIGCATE BOY_E1 FIN");
                _addon.Run("set BOY_B1UP_CONFIGCATE BOY_E3 Finance");
                _addon.Run("set BOY_B1UP_CONFIGCATE BOY_E2 \"Finance set-ups\"");
                _addon.Run("click BOY_B1UP_CONFIGCATE BOY_B3");
                _addon.Run("click BOY_B1UP_CONFIGCATE 1");
                _addon.Run("close BOY_B1UP_CONFIGCATE");
            }
            finally
            {
                ConfigCategoriesForm.OverviewFormOpenEvent -= handler;
            }

            Assert.Equal("FIN", overview);
            Assert.Equal("Finance set-ups", AddonFixture.Value("SELECT U_BOY_DESCRIPTION FROM [@BOY_B1UP_CATE] WHERE Code = 'FIN'"));
            Assert.True(ConfigurationCategoriesController.DoesCategoryWithCodeExist("FIN"));
            var validValues = ConfigurationCategoriesController.GetCategoriesAsValidValues();
            Assert.Equal("", validValues[""]);
            Assert.Equal("Finance", validValues["FIN"]);
        }
    }
}
