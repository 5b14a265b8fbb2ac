/*
 * Compares the running add-on's assembly version with the highest non-beta version the license
 * reports. A newer licensed version opens the update form, while an equal or older one shows a
 * message that the latest version is running. When the license reports no version, the license
 * system address is opened in an external launcher instead.
 */
using LRF = Config.LRF;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using Config.View;

namespace Config.Controller
{
    public abstract class CheckForUpdateController
    {
        private const string UrlToLicenseSystem = "http://license.vendor.example";

        public static void CheckForUpdates(AddonData addonData)
        {
            var currentVersion = addonData.AssemblyVersion;
            
            var licenseVersion = Addon.License.HighestVersionNotInBeta;
            
            if (licenseVersion != null)
            {
                if (licenseVersion > currentVersion)
                {
                    // An update is not offered over a modal form, and in that case no message is
                    // shown either.
                    if (!B1Form.ActiveForm.Modal)
                    {
                        UpdateForm.OpenForm();
                    }
                }
                else
                {
                    Notification.MessageBox(string.Format(LRF.Translation.CheckForUpdateRunningLatest, addonData.AddonHumanName));
                }
            }   
            else
            {
                ExternalLauncher.Run(UrlToLicenseSystem);
            }
        }
    }
}
