/*
 * Opens the licence administration form while the status is the one left after the failed licence
 * check. It checks that the product is still offered and that the disabled field shows the
 * client's installation id. It then closes the form and restores Ok in a finally block.
 */
using SAPbouiCOM;
using SBOLicense;
using Xunit;

namespace Tests.SboQuariFen
{
    [Collection("Addon")]
    public class LicenseFormTests
    {
        [Fact]
        public void LicenceAdministrationShowsTheProductWhileNoServerAnswered()
        {
            AddonFixture.SetLicenseStatus(AddonFixture.StatusAfterCheck);
            try
            {
                Client.Execute("menu TORLAVIK_LICENSE");
                var shown = Client.Execute("show BOY_SBO_LICENSE");
                Assert.Contains("BOY_9 combobox = \"TORLAVIK\" (TORLAVIK=B1 Usability Package)", shown);
                Assert.Contains("BOY_47 edit (disabled) = \"" + Client.Application.Company.InstallationId + "\"", shown);
            }
            finally
            {
                Client.Execute("close BOY_SBO_LICENSE");
                AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
            }
        }
    }
}
