/*
 * Loads, caches and saves the add-on's settings, which live in a single row with code "Setup" in
 * the BOY_B1UP_CONFIG user table. GetConfiguration returns a static cached Configuration and reads
 * the row only on first use. UpdateConfiguration, UpdateVersionData and MarkWizardAsRun reload
 * that cache after writing, so later readers see the stored values. Each load also sets the
 * Activated flags on Module.SubModules from the row, so module state is global state that is
 * refreshed along with the cache. If the row is missing at load time, it is created with starting
 * values and read again.
 */
namespace Config.Controller
{
    using System;
    using System.Linq;
    using Model;
    using SBO.QuariFen;
    using Config.LRF;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.Logging;
    using SBO.UI;
    using Shared.Model;

    public abstract class ConfigurationController
    {
        /// <summary>
        /// Primary key of the one configuration row; every read and write here addresses this code.
        /// </summary>
        public const string DefaultConfigRecordCode = "Setup";
        private const string DefaultConfigRecordName = "Setup B1 Usability Package";
        /// <summary>
        /// Null until the first GetConfiguration or RefreshCache call, then replaced wholesale on
        /// each refresh, so a caller holding an older instance keeps its old values.
        /// </summary>
        private static Configuration _cachedConfiguration;

        public static Configuration GetConfiguration()
        {
            // Lazy load: the database is read only while the cache is null, and later calls return
            // the same instance until RefreshCache replaces it.
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            // Reads even when a cached value exists, and reapplies the module flags as a side
            // effect of GetFromDatabase.
            _cachedConfiguration = GetFromDatabase();
        }

        private static Configuration GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_B1UP_CONFIG");

            try
            {
                // If the row is missing, it is created with defaults and read again; if it still
                // cannot be found, an exception is thrown instead of returning a partial
                // Configuration.
                if (!ut.GetByKey(DefaultConfigRecordCode))
                {
                    CreateInitialConfiguration(Addon.AddonData, ut);
                    if (!ut.GetByKey(DefaultConfigRecordCode))
                    {
                        throw new Exception(Translation.CouldNotFindTheDefaultConfigurationRecordPleaseRestartTheAddOnToGetItGenerated);
                    }
                }

                // Runs before the result is built, so the module flags match the row being
                // returned.
                UpdateModulesUsage(ut);

                // Most flags are read with ValueAsBool, but U_BOY_WHBR, U_BOY_ADVDEV and
                // U_BOY_READONLY count as set only when the stored string is exactly "Y".
                // U_BOY_AUUS is read as an integer and cast to UserSetting.
                return new Configuration(ut["U_BOY_REF"].ValueAsInteger,
                    ut["U_BOY_ACCT"].ValueAsBool,
                    ut["U_BOY_AAEM"].ValueAsBool,
                    ut["U_BOY_B1SE"].ValueAsBool,
                    ut["U_BOY_BVAL"].ValueAsBool,
                    ut["U_BOY_BANK"].ValueAsBool,
                    ut["U_BOY_UBA"].ValueAsBool,
                    ut["U_BOY_DEF"].ValueAsBool,
                    ut["U_BOY_VEK"].ValueAsBool,
                    ut["U_BOY_FB"].ValueAsBool,
                    ut["U_BOY_IPT"].ValueAsBool,
                    ut["U_BOY_KRAK"].ValueAsBool,
                    ut["U_BOY_LETT"].ValueAsBool,
                    ut["U_BOY_MAN"].ValueAsBool,
                    ut["U_BOY_PLIE"].ValueAsBool,
                    ut["U_BOY_QC"].ValueAsBool,
                    ut["U_BOY_ABON"].ValueAsBool,
                    ut["U_BOY_TABCTRL"].ValueAsBool,
                    ut["U_BOY_TEMP"].ValueAsBool,
                    ut["U_BOY_TOOL"].ValueAsBool,
                    ut["U_BOY_B1PRINT"].ValueAsBool,
                    ut["U_BOY_B1DM"].ValueAsBool,
                    ut["U_BOY_MDM"].ValueAsBool,
                    ut["U_BOY_B1BUDGET"].ValueAsBool,
                    ut["U_BOY_B1UPVER"].ValueAsString,
                    ut["U_BOY_WHBR"].ValueAsString == "Y",
                    ut["U_BOY_ADVDEV"].ValueAsString == "Y",
                    ut["U_BOY_READONLY"].ValueAsString == "Y",
                    ut["U_BOY_AUU"].ValueAsString,
                    (UserSetting)ut["U_BOY_AUUS"].ValueAsInteger,
                    ut["U_BOY_B1CHIMP"].ValueAsBool,
                    ut["U_BOY_B1TT"].ValueAsBool);
            }
            finally
            {
                GC.Collect();
            }
        }

        private static void UpdateModulesUsage(B1UserTable ut)
        {
            // Copies each ordinary submodule's flag from the column named "U_" plus its Uid; for
            // example, Uid BOY_QC reads U_BOY_QC. Special modules and plugins keep their current
            // flags.
            foreach (var submodule in Module.SubModules.Where(x => !x.SpecialModule && !x.IsPlugin))
            {
                submodule.Activated = ut["U_" + submodule.Uid].ValueAsBool;
            }

            // The "X_BOY_UNI " submodule (its Uid includes the trailing space) follows these five:
            // it is activated if at least one of them is, so BOY_IPT alone turns it on, and it is
            // deactivated when all five are off.
            if (Module.SubModules.GetByUid("BOY_FB").Activated ||
                Module.SubModules.GetByUid("BOY_BVAL").Activated ||
                Module.SubModules.GetByUid("BOY_IPT").Activated ||
                Module.SubModules.GetByUid("BOY_AAEM").Activated ||
                Module.SubModules.GetByUid("BOY_B1SE").Activated)
            {
                Module.SubModules.GetByUid("X_BOY_UNI ").Activated = true;
            }
            else
            {
                Module.SubModules.GetByUid("X_BOY_UNI ").Activated = false;
            }
        }

        /// <summary>
        /// Writes every field of the given Configuration into the existing row and returns the
        /// result of Update. Returns false without writing when the row is absent. U_BOY_WHBR is
        /// not written here, so the wizard flag survives saves.
        /// </summary>
        public static bool UpdateConfiguration(Configuration configuration)
        {
            var ut = new B1UserTable("BOY_B1UP_CONFIG");

            try
            {
                if (ut.GetByKey(DefaultConfigRecordCode))
                {
                    ut["U_BOY_DEF"].ValueAsBool = configuration.UseDefaultData;
                    ut["U_BOY_FB"].ValueAsBool = configuration.UseFunctionButtons;
                    ut["U_BOY_IPT"].ValueAsBool = configuration.UseItemPlacementTool;
                    ut["U_BOY_MAN"].ValueAsBool = configuration.UseMandatoryFields;
                    ut["U_BOY_TOOL"].ValueAsBool = configuration.UseToolbox;
                    ut["U_BOY_VEK"].ValueAsBool = configuration.UseExchangeRates;
                    ut["U_BOY_ACCT"].ValueAsBool = configuration.UseAccountBalance;
                    ut["U_BOY_ABON"].ValueAsBool = configuration.UseRecurringInvoice;
                    ut["U_BOY_BANK"].ValueAsBool = configuration.UseBankIn;
                    ut["U_BOY_UBA"].ValueAsBool = configuration.UseBankOut;
                    ut["U_BOY_LETT"].ValueAsBool = configuration.UseLettermerge;
                    ut["U_BOY_TEMP"].ValueAsBool = configuration.UseTemplateSystem;
                    ut["U_BOY_PLIE"].ValueAsBool = configuration.UsePldExtensions;
                    ut["U_BOY_QC"].ValueAsBool = configuration.UseQuickCreate;
                    ut["U_BOY_KRAK"].ValueAsBool = configuration.UseKrakIntegration;
                    ut["U_BOY_BVAL"].ValueAsBool = configuration.UseB1ValidationSystem;
                    ut["U_BOY_TABCTRL"].ValueAsBool = configuration.UseTabControl;
                    ut["U_BOY_AAEM"].ValueAsBool = configuration.UseAddAndEditMenus;
                    ut["U_BOY_B1SE"].ValueAsBool = configuration.UseB1Search;
                    ut["U_BOY_B1PRINT"].ValueAsBool = configuration.UseB1PrintAndDelivery;
                    ut["U_BOY_B1DM"].ValueAsBool = configuration.UseB1DocumentManager;
                    ut["U_BOY_MDM"].ValueAsBool = configuration.UseMasterDataManager;
                    ut["U_BOY_B1BUDGET"].ValueAsBool = configuration.UseB1Budget;
                    ut["U_BOY_REF"].ValueAsInteger = configuration.RefreshInterval;
                    ut["U_BOY_B1UPVER"].ValueAsString = configuration.Version;
                    ut["U_BOY_ADVDEV"].ValueAsBool = configuration.UseAdvancedDevelopment;
                    ut["U_BOY_READONLY"].ValueAsBool = configuration.UseMakeItemsReadOnly;
                    ut["U_BOY_AUU"].ValueAsString = configuration.AutomaticUpdateUsers;
                    ut["U_BOY_B1CHIMP"].ValueAsBool = configuration.UseB1MailChimp;
                    ut["U_BOY_B1TT"].ValueAsBool = configuration.UseB1TimeTask;
                    // The enum is stored as its integer in text form; a setting with value 2
                    // becomes "2", which the loader reads back with ValueAsInteger.
                    ut["U_BOY_AUUS"].ValueAsString = Convert.ToString((int)configuration.AutomaticUpdateUserSettings);

                    return ut.Update();
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // The reload sits in finally, so it runs even when the row is absent or Update
                // throws. If the row was absent, this reload creates it with defaults.
                GC.Collect();
                RefreshCache(); // So changes to the configuration is refreshed as well
            }
        }

        /// <summary>
        /// Adds a new row through the given table object with refresh interval 10, the running
        /// assembly's version and "manager" in U_BOY_AUU; no other columns are set here. The caller
        /// reads the row again afterwards, as GetFromDatabase does.
        /// </summary>
        public static void CreateInitialConfiguration(AddonData addonData, B1UserTable ut)
        {
            ut.Code = DefaultConfigRecordCode;
            ut.Name = DefaultConfigRecordName;
            ut["U_BOY_REF"].ValueAsInteger = 10;
            ut["U_BOY_B1UPVER"].ValueAsString = addonData.AssemblyVersion.ToString();
            ut["U_BOY_AUU"].ValueAsString = "manager";
            ut.Add();

            GC.Collect();
        }

        public static void UpdateVersionData(Configuration configuration, AddonData addonData)
        {
            if (addonData.AssemblyVersion > configuration.GetVersionObject())
            {
                var ut = new B1UserTable("BOY_B1UP_CONFIG");
                if (ut.GetByKey(DefaultConfigRecordCode))
                {
                    ut["U_BOY_B1UPVER"].ValueAsString = addonData.AssemblyVersion.ToString();
                    ut.Update();
                }
                GC.Collect();
                RefreshCache(); // So changes to the configuration is refreshed as well
            }
        }

        public static void MarkWizardAsRun()
        {
            // Sets the wizard flag with a direct SQL update rather than the user table object,
            // then reloads, so GetConfiguration reports it through the "Y" comparison in
            // GetFromDatabase.
            DataLayer.ExecuteCommand($"UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_WHBR='Y' WHERE Code = '{DefaultConfigRecordCode}'");
            RefreshCache();
        }
    }
}
