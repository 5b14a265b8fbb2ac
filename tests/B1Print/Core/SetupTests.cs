/*
 * Checks the add-on's setup. The startup wizard must copy Documents.rpt to the shared folder and
 * create the default SALES configuration and its actions. The settings form must save the shared
 * folder, and the refresh must load it back. External launches must honour the status of the
 * BOY_PRINT component.
 */
using System.IO;
using SBO.UI;
using SBOLicense;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Model;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class SetupTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public SetupTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void StartupWizardCopiesReportsAndCreatesDefaults()
        {
            Assert.True(File.Exists(Path.Combine(B1PrintData.SharedFolder, "Documents.rpt")));
            // The category, type and active flag are joined by '|'. This test only checks the type
            // as stored.
            Assert.Equal(new[] { "SALES|00000006|Y" }, AddonFixture.Rows("SELECT U_BOY_CATEGORY, U_BOY_TYPE, U_BOY_ACTIVE FROM [@BOY_85_REP_CONFIG] WHERE U_BOY_CATEGORY = 'SALES'"));
            // The default line for configuration 1 must link the report with its print, preview,
            // email and PDF actions in that column order.
            Assert.Equal(new[] { "CR-D001|RA-D001|RA-D002|RA-D004|RA-D003" }, AddonFixture.Rows("SELECT U_BOY_CRYSTAL, U_BOY_PRINT, U_BOY_PREVIEW, U_BOY_EMAIL, U_BOY_PDF FROM [@BOY_85_REP_CONFIGL] WHERE DocEntry = 1"));
        }

        [Fact]
        public void SettingsFormSavesBaseConfigurationAndRefreshReloads()
        {
            // A folder other than the default is used, so the saved value can be told apart from
            // the default.
            var folder = Path.Combine(AddonFixture.Folder, "shared2");
            _addon.Run("menu BOY_85_CONFIG");
            _addon.Run("set BOY_85_CONFIG BOY_7 " + folder);
            _addon.Run("click BOY_85_CONFIG 1");
            Assert.Equal(folder, AddonFixture.Value("SELECT U_BOY_SHAREDIR FROM [@BOY_85_BASECONFIG]"));
            Assert.Contains("Refresh of cache completed", _addon.Run("menu BOY_85_REFRESH"));
            _addon.Run("menu BOY_85_CONFIG");
            // After the refresh, the reopened form must show the new folder in quotes as its field
            // value.
            Assert.Contains("\"" + folder + "\"", _addon.Run("show BOY_85_CONFIG"));
        }

        [Fact]
        public void LicenceCheckRefusesAndExternalLaunchNeedsValidComponent()
        {
            Assert.NotEqual(SboLicenseStatus.Ok, AddonFixture.StatusAfterCheck);
            _addon.Run("open 133 1");
            // The arguments carry the open invoice form as the current form for the launch
            // command.
            var arguments = new FunctionActivationArguments("BOY") { CurrentForm = B1Form.GetFirstFormOfType("133") };
            File.Delete(B1PrintData.InvoicePdf);
            AddonFixture.SetComponentStatus("BOY_PRINT", SboLicenseStatus.NotValid);
            B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryCommand(arguments, "1|PDF");
            // The status is set back to Valid before the assert, so a failed assert cannot leave
            // the component invalid for other tests.
            AddonFixture.SetComponentStatus("BOY_PRINT", SboLicenseStatus.Valid);
            // With the component not valid the launch writes no PDF. The same call after restoring
            // the status must write it.
            Assert.False(File.Exists(B1PrintData.InvoicePdf));
            B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryCommand(arguments, "1|PDF");
            Assert.True(File.Exists(B1PrintData.InvoicePdf));
        }
    }
}
