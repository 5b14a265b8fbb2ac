/*
 * Checks that a menu click opens nothing while component BOY_38_B1TT is marked not valid. The
 * status is set back to valid in finally, so the shared fixture stays usable for later tests even
 * if the menu call throws.
 */
using SBOLicense;
using Xunit;

namespace Tests.B1TimeTask
{
    [Collection("Addon")]
    public class LicenceTests : IClassFixture<TimeTaskData>
    {
        private readonly AddonFixture _addon;

        public LicenceTests(AddonFixture addon)
        {
            _addon = addon;
            TimeTaskData.CloseForms(addon);
        }

        [Fact]
        public void MenusAreIgnoredWithoutValidLicenceComponent()
        {
            Assert.NotEqual(SboLicenseStatus.Ok, AddonFixture.StatusAfterCheck);
            AddonFixture.SetComponentStatus("BOY_38_B1TT", SboLicenseStatus.NotValid);
            try
            {
                _addon.Run("menu BOY_38_TASK");
            }
            finally
            {
                AddonFixture.SetComponentStatus("BOY_38_B1TT", SboLicenseStatus.Valid);
            }

            Assert.DoesNotContain("BOY_38_TASK", _addon.Run("forms"));
        }
    }
}
