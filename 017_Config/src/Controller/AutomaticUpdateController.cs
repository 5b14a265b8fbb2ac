using System;
using System.Collections.Generic;
using System.Linq;
using Config.Model;
using Config.View;
using SBO.DI;
using SBO.Enviroment;
using SBO.QuariFen;
using Shared.Control;

namespace Config.Controller
{
    /// <summary>
    /// The update notice after the license check: the update window opens by itself for the
    /// notification users when the license names a newer released version, unless the user asked
    /// not to be told again about that version (@BOY_B1UP_AUE).
    /// </summary>
    public static class AutomaticUpdateController
    {
        public static void CheckForUpdates(AddonData addonData)
        {
            var licenseVersion = Addon.License.HighestVersionNotInBeta;
            if (licenseVersion == null || licenseVersion <= addonData.AssemblyVersion)
            {
                return;
            }

            var configuration = ConfigurationController.GetConfiguration();
            var username = UserInformation.CurrentUser.Username;
            if (string.IsNullOrEmpty(configuration.AutomaticUpdateUsers)
                || !UserController.IsRelevantForUser(username, configuration.AutomaticUpdateUsers, configuration.AutomaticUpdateUserSettings))
            {
                return;
            }

            if (GetExcludedVersions().Any(x => x.Username == username && x.Version == licenseVersion.ToString()))
            {
                return;
            }

            UpdateForm.OpenForm();
        }

        /// <summary>
        /// The current user is not told again about the newest released version.
        /// </summary>
        public static void AddExcludedVersion()
        {
            var ut = new B1UserTable(Tables.AutomaticUpdateExclude.Uid);
            ut["U_" + Tables.AutomaticUpdateExclude.Fields.Username].ValueAsString = UserInformation.CurrentUser.Username;
            ut["U_" + Tables.AutomaticUpdateExclude.Fields.Version].ValueAsString = Addon.License.HighestVersionNotInBeta.ToString();
            ut.AddWithAutoCode(true);
            GC.Collect();
        }

        private static List<ExcludedVersion> GetExcludedVersions()
        {
            var result = new List<ExcludedVersion>();
            var rs = new B1Recordset("SELECT U_BOY_USERNAME, U_BOY_VERSION FROM [@BOY_B1UP_AUE]");
            for (; !rs.EoF; rs.MoveNext())
            {
                result.Add(new ExcludedVersion(Convert.ToString(rs["U_BOY_USERNAME"].Value), Convert.ToString(rs["U_BOY_VERSION"].Value)));
            }

            return result;
        }
    }
}
