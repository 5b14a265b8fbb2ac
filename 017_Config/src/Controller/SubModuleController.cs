/*
 * Prepares the add-on's activated sub-modules and checks them against the license. ReadySubModules
 * walks the activated modules through fixed phases: menu items, then tables, fields, keys and UDOs
 * (only when no data check file exists), then data. A flag shared through ref records whether
 * metadata changed, so that a restart can be requested. It then applies version-gated one-time
 * steps and records version data. A failure removes the data check file and retries the whole
 * sequence once, using a static flag to tell the first attempt from the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config.Controller.Plugin;
using Config.LRF;
using Config.Model;
using SBO.QuariFen;
using SBO.UI;
using AccountBalance;

namespace Config.Controller
{
    public static class SubModuleController
    {
        /// <summary>
        /// True while a failure may still be retried. It is set false just before the single retry
        /// and back to true after any successful run.
        /// </summary>
        private static bool _firstTrySetupData = true;

        public static void ReadySubModules(AddonData addonData, SubModuleCollection subModules, UpdateSource updateSource)
        {
            try
            {
                var configuration = ConfigurationController.GetConfiguration();

                // The bank sub-module's Activated flag is copied into the account balance module
                // before any setup runs. If this line throws, the catch below treats it like any
                // other failure.
                AccountBalance.Module.UseBankModule = subModules.GetByUid("BOY_BANK").Activated;

                //Set refresh interval from configuration
                Addon.MemoryRefreshInterval = configuration.RefreshInterval;

                foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                {
                    subModule.Module.SetupMenuItems();
                }

                var metadataChanged = false;
                Connection.SboApplication.MetadataAutoRefresh = false;

                // The data check file marks that metadata setup finished. While it exists, table,
                // field, key and UDO setup is skipped and only SetupData runs.
                if (!DataCheckFileController.ExistDataCheckFile(addonData))
                {
                    // Each phase runs for every activated sub-module before the next phase starts.
                    // Fields, keys and UDOs are therefore set up only after all modules' tables,
                    // and each call may set metadataChanged through the ref.
                    foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                    {
                        subModule.Module.SetupTables(ref metadataChanged);
                    }

                    foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                    {
                        subModule.Module.SetupFields(ref metadataChanged);
                    }

                    foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                    {
                        subModule.Module.SetupKeys(ref metadataChanged);
                    }

                    foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                    {
                        subModule.Module.SetupUDO(ref metadataChanged);
                    }

                    // Written only after all four phases succeed. A throw before this point leaves
                    // no file, so the next attempt repeats metadata setup.
                    DataCheckFileController.CreateDataCheckFile(addonData);
                }

                foreach (var subModule in subModules.Where(subModule => subModule.Activated))
                {
                    subModule.Module.SetupData();
                }

                Connection.SboApplication.MetadataAutoRefresh = true;

                // True if any phase of any module reported a change. For example, one new field in
                // one module is enough to trigger the restart flag, the log entry and the message.
                if (metadataChanged)
                {
                    Addon.RequiresRestart = true;
                    SBO.Logging.Log.WriteDefaultLogEntry("New metadata was added to the add-on by B1UP Config", SBO.Logging.LogEntryType.Information);
                    Notification.MessageBox(Translation.CurrentConfigurationRequiresARestartOfSapBusinessOne);
                }


                // Both steps compare the configuration's stored version, so they run before
                // UpdateVersionData is called.
                B1Up4110AddDefaultNotificationUsers(configuration);
                B1Up4210AskUserForFeedbackParticipation(configuration, updateSource);

                ConfigurationController.UpdateVersionData(configuration, addonData);

                // Restores the flag after a successful retry, so a later failure gets its own
                // retry.
                _firstTrySetupData = true;
            }
            catch (Exception error)
            {
                try
                {
                    GC.Collect();
                    // Removing the file makes the retry, and any later run, redo table, field, key
                    // and UDO setup. Errors in this cleanup are swallowed, so the original error
                    // decides what happens next.
                    DataCheckFileController.RemoveDataCheckFile(addonData);
                    if (_firstTrySetupData)
                    {
                        SBO.Logging.Log.WriteDefaultLogEntry(
                            "B1UP Config SetupData Error - First attempt: " + error,
                            SBO.Logging.LogEntryType.Error);
                    }
                }
                catch
                {
                }

                // On the first failure the whole method runs once more. If that retry fails, its
                // own catch sees the flag false and rethrows, and that exception leaves this call
                // as well.
                if (_firstTrySetupData)
                {
                    //Try one more time before failing
                    _firstTrySetupData = false;
                    ReadySubModules(addonData, subModules, updateSource);
                }
                else
                {
                    throw;
                }
            }
        }

        private static void B1Up4110AddDefaultNotificationUsers(Config.Model.Configuration configuration)
        {
            if (configuration.GetVersionObject() < new Version(4, 1, 1, 0))
            {
                SBO.DataAccess.DataLayer.ExecuteCommand("UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_AUU = 'manager' WHERE U_BOY_AUU IS NULL");
            }
        }

        private static void B1Up4210AskUserForFeedbackParticipation(Config.Model.Configuration configuration, UpdateSource updateSource)
        {
            if (updateSource == UpdateSource.Startup
                 && configuration.GetVersionObject() < new Version(4, 2, 1, 0)) //New version that activate functionality flow in the addon
            {
                //Show only if users already have used b1up
                if (configuration.WizardHaveBeenRun || configuration.HasActiveModules())
                {
                        Addon.ShowPaticipateFeedbackForm = true;
                }
            }

        }

        /// <summary>
        /// Only activated sub-modules that request a license check are processed. A product
        /// identifier absent from the license components is reported as NotInLicense; otherwise the
        /// component's status is converted and passed to the module.
        /// </summary>
        public static void ValidateSubModulesAgainstLicense(IEnumerable<SubModule> subModules)
        {
            foreach (var subModule in subModules)
            {
                if (subModule.Activated && subModule.Module.ModuleLicenseCheck)
                {
                    var sboLicenseStatus = Addon.License.Components.ContainsKey(subModule.Module.ModuleProductIdentifier)
                                         ? Addon.License.Components[subModule.Module.ModuleProductIdentifier].Status
                                         : SBOLicense.SboLicenseStatus.NotInLicense;

                    subModule.Module.PostLicenseCheck(LicenseChecker.ConvertSboLicenseStatus(sboLicenseStatus));
                }
            }
        }
    }
}
