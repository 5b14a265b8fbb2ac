/*
 * Keeps the read-only configurations in a static cache that is loaded from the database on first
 * use. It answers lookups by form type, item and user against that cache and writes edits back.
 * UpdateConfiguration turns the rows edited for one form type into a batch of remove, update and
 * add-or-update operations and runs it. It then reloads the cache and sets up the add-on's event
 * filter again, so later lookups see the new state. Whether an entry applies to a user is decided
 * by UserController from the entry's user list and setting.
 */
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Model;
using SBO;
using SBO.QuariFen;
using static SBO.DataAccess.DataLayer;
using SBO.DI;
using Shared.Control;

namespace ReadOnly.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// Null until the first read; every caller shares the same list, so the objects
        /// GetConfigurations returns are the ones UpdateConfiguration edits in place.
        /// </summary>
        private static List<Config> _cachedConfig;

        public static List<Config> GetConfigurations()
        {
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static List<Config> GetFromDatabase()
        {
            return ObjectGenerator<Config>.GetRecords();
        }

        private static void Refresh()
        {
            _cachedConfig = GetFromDatabase();
        }

        public static void UpdateConfiguration(List<ConfigViewModel> configViewModels, string formType)
        {
            var filteredConfigs = GetConfigurations().Where(x => x.FormType == formType).ToList();
            var operations = new Dictionary<IB1Object, B1UserTableBatchController.ExecutionDatabaseOperation>();

            // A stored config of this form type with no submitted row for its item is removed;
            // because the configuration form submits only rows with a mode ticked, unticking all
            // modes deletes the entry.
            foreach (var config in filteredConfigs)
            {
                if (configViewModels.All(x => x.ItemUid != config.ItemUid))
                {
                    operations.Add(config, B1UserTableBatchController.ExecutionDatabaseOperation.Remove);
                }
            }
            foreach (var configViewModel in configViewModels)
            {
                // Matching is by item uid within the form type; if two submitted rows share the
                // uid of an existing config, the second Add throws on the duplicate dictionary
                // key.
                var existingConfig = filteredConfigs.FirstOrDefault(x => x.ItemUid == configViewModel.ItemUid);

                if (existingConfig != null)
                {
                    existingConfig.FindMode = configViewModel.FindMode;
                    existingConfig.OkMode = configViewModel.OkMode;
                    existingConfig.AddMode = configViewModel.AddMode;
                    existingConfig.Users = configViewModel.Users;
                    existingConfig.UserSetting = configViewModel.UserSetting;
                    existingConfig.Category = configViewModel.Category;
                    operations.Add(existingConfig, B1UserTableBatchController.ExecutionDatabaseOperation.Update);
                }
                else
                {
                    operations.Add(new Config(configViewModel.ItemUid, formType, configViewModel.AddMode, configViewModel.OkMode, configViewModel.FindMode, configViewModel.Users, configViewModel.UserSetting, configViewModel.Category), B1UserTableBatchController.ExecutionDatabaseOperation.AddOrUpdate);
                }
            }
            var controller = new B1UserTableBatchController();
            controller.ExecuteDatabaseOperation(operations, true, true, true, false);
            // The cache is reloaded only after the batch has run, and the event filter is set up
            // only after that.
            Refresh();
            Addon.SetupEventFilter();
        }

        public static List<string> GetUsedFormTypes(string user)
        {
            var formTypes = new List<string>();
            foreach (var configuration in GetConfigurations())
            {
                // A form type already collected is skipped, so each appears once; a type is added
                // as soon as any one of its configs applies to the user.
                if (!formTypes.Contains(configuration.FormType))
                {
                    if (UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting))
                    {
                        formTypes.Add(configuration.FormType);
                    }
                }
            }
            return formTypes;
        }

        public static Config GetConfigByFromType(string formType, string itemUid, string user)
        {
            // Returns null when no config matches form type, item uid and user.
            return GetConfigurations().FirstOrDefault(configuration => configuration.FormType == formType && configuration.ItemUid == itemUid && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
        }

        public static List<Config> GetConfigByFromType(string formType, string user)
        {
            return GetConfigurations().FindAll(configuration => configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting));
        }
    }
}
