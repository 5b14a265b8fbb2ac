/*
 * Holds the folder settings as a single row with code Setup in user table BOY_95_CONFIG and caches
 * them as one FolderConfig. GetConfiguration loads the row on first use, creating it when absent,
 * and afterwards returns the cached object. UpdateConfiguration validates the new settings, writes
 * the four fields to the existing row and reloads the cache, so callers see the stored values
 * rather than the object they passed. IsConfigurationValid is the stricter public check, which
 * also demands at least one active root.
 */
using System;
using System.IO;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.DI;

namespace B1DocumentManager.Control
{
    public static class FolderConfigurationController
    {
        #region Constants

        /// <summary>
        /// Primary key of the only configuration row; reading and updating both look the row up by
        /// this code.
        /// </summary>
        internal const string DefaultCode = "Setup";
        private const string DefaultName = "Setup";

        #endregion
        #region Private folderConfigurationController Fields

        /// <summary>
        /// Null until GetConfiguration or a successful update loads the row.
        /// </summary>
        private static FolderConfig _cachedFolderConfig;
        #endregion

        #region Public folderConfigurationController properties

        public static bool IsCached
        {
            get
            {
                return !(_cachedFolderConfig == null);
            }
        }

        #endregion

        #region Public folderConfigurationController methods

        /// <summary>
        /// Gets this instance.
        /// </summary>
        /// <returns></returns>
        public static FolderConfig GetConfiguration()
        {
            // The null-coalescing assignment loads the row once; later calls return the same
            // instance until Refresh replaces it.
            return _cachedFolderConfig ?? (_cachedFolderConfig = GetFromDatabase());
        }

        /// <summary>
        /// Refreshes the folder configuration as list.
        /// </summary>
        private static void Refresh()
        {
            _cachedFolderConfig = GetFromDatabase();
        }
        #endregion

        #region Update

        /// <summary>
        /// Updates the specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public static ConfigurationValidationResult UpdateConfiguration(FolderConfig configuration)
        {
            var result = ValidateConfiguration(configuration);
            // When validation fails, nothing is written and the cache stays as it was; the result
            // with its error messages is returned either way.
            if (result.Success)
            {
                var userTable = new B1UserTable("BOY_95_CONFIG");

                // The row should already exist, because GetFromDatabase creates it on first read;
                // if it is missing, the update throws instead of creating it.
                if (userTable.GetByKey(DefaultCode))
                {
                    userTable["U_BOY_BP_ACT"].ValueAsBool = configuration.BpActive;
                    userTable["U_BOY_ITM_ACT"].ValueAsBool = configuration.ItemsActive;
                    userTable["U_BOY_BP_ROOT"].ValueAsString = configuration.BpRootFolder;
                    userTable["U_BOY_ITM_ROOT"].ValueAsString = configuration.ItemsRootFolder;

                    if (!userTable.Update())
                    {
                        throw new Exception(String.Format("Unable to update config: {0}", GetLastError.ErrorNumberAndDescription));
                    }
                }
                else
                {
                    throw new Exception("Unable to find config - please restart add-on");
                }

                GC.Collect();

                // Reloads from the table so the cache holds the values as stored.
                Refresh();
            }

            return result;
        }
        #endregion

        #region DataTable

        /// <summary>
        /// Creates the default config.
        /// </summary>
        /// <param name="ut">The ut. </param>
        private static void CreateDefaultConfig(B1UserTable ut)
        {
            // Only Code and Name are set, so the folder and active fields start with whatever
            // defaults the user table gives them.
            ut.Code = DefaultCode;
            ut.Name = DefaultName;

            if (!ut.Add())
            {
                throw new Exception(String.Format("Unable to add default config: {0}", GetLastError.ErrorNumberAndDescription));
            }

            GC.Collect();
        }

        #endregion
        #region Private folderConfigurationController methods

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <param name="folderConfig">The folder config.</param>
        /// <returns></returns>
        private static ConfigurationValidationResult ValidateConfiguration(FolderConfig folderConfig)
        {
            var result = new ConfigurationValidationResult();

            // A root folder is checked only when it is active, so an inactive entry may point to a
            // missing or empty path. Unlike IsConfigurationValid, this check lets both roots be
            // inactive, so a save with everything turned off passes.
            if (!Directory.Exists(folderConfig.BpRootFolder) && folderConfig.BpActive)
            {
                result.AddErrorMessage(Translation.BusinessPartnerRootFolderDoesNotExist);
            }

            if (!Directory.Exists(folderConfig.ItemsRootFolder) && folderConfig.ItemsActive)
            {
                result.AddErrorMessage(Translation.ItemsRootFolderDoesNotExist);
            }

            return result;
        }

        public static ConfigurationValidationResult IsConfigurationValid(FolderConfig folderConfig)
        {
            var result = new ConfigurationValidationResult();

            if (!Directory.Exists(folderConfig.BpRootFolder) && folderConfig.BpActive)
            {
                result.AddErrorMessage(Translation.BusinessPartnerRootFolderDoesNotExist);
            }

            if (!Directory.Exists(folderConfig.ItemsRootFolder) && folderConfig.ItemsActive)
            {
                result.AddErrorMessage(Translation.ItemsRootFolderDoesNotExist);
            }

            // Example: with both flags false, only this message is added whatever the paths are,
            // because the existence checks above skip inactive roots.
            if (!folderConfig.BpActive && !folderConfig.ItemsActive)
            {
                result.AddErrorMessage(Translation.NoRootFoldersAreActive);
            }

            return result;
        }

        /// <summary>
        /// Gets from database.
        /// </summary>
        /// <returns></returns>
        private static FolderConfig GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_95_CONFIG");
            try
            {
                // If the row does not exist yet, it is added with defaults and then looked up
                // again, so the user table is positioned on the new row before its fields are
                // read.
                if (!ut.GetByKey(DefaultCode))
                {
                    CreateDefaultConfig(ut);

                    if (!ut.GetByKey(DefaultCode))
                    {
                        throw new Exception("Unable to find config - please restart add-on");
                    }
                }

                var bpRootFolder = ut["U_BOY_BP_ROOT"].ValueAsString;
                var itmRootFolder = ut["U_BOY_ITM_ROOT"].ValueAsString;
                var bpIsActive = ut["U_BOY_BP_ACT"].ValueAsBool;
                var itemsIsActive = ut["U_BOY_ITM_ACT"].ValueAsBool;

                var conf = new FolderConfig(bpRootFolder, itmRootFolder, bpIsActive, itemsIsActive);
                return conf;
            }
            finally
            {
                GC.Collect();
            }
        }
        #endregion
    }
}
