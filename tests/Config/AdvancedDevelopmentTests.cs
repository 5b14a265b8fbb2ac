/*
 * Ticks BOY_14_4 on the configuration form, answers its warning with 1, ticks BOY_53 and saves
 * with item 1; the Setup row must then hold U_BOY_ADVDEV 'Y'.
 */
using Xunit;

namespace Tests.Config
{
    /// <summary>Advanced development is switched on in the configuration form after its warning.</summary>
    [Collection("Addon")]
    public class AdvancedDevelopmentTests
    {
        private readonly AddonFixture _addon;

        public AdvancedDevelopmentTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void AdvancedDevelopmentTickedAfterTheWarningIsSaved()
        {
            _addon.Run("menu BOY_B1UP_CONFIG");
            _addon.Run("click BOY_B1UP_CONFIG BOY_14_4");
            // The warning must be answered before BOY_53 can be ticked.
            _addon.Run("answer 1");
            _addon.Run("click BOY_B1UP_CONFIG BOY_53");
            _addon.Run("click BOY_B1UP_CONFIG 1");
            _addon.Run("close BOY_B1UP_CONFIG");

            Assert.Equal("Y", AddonFixture.Value("SELECT U_BOY_ADVDEV FROM [@BOY_B1UP_CONFIG] WHERE Code = 'Setup'"));
        }
    }
}
