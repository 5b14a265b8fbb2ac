/*
 * Loads and caches the single default-data configuration row, keyed by "Setup", from the
 * BOY_DEFAULT_CONFIG user table, adding a row of empty defaults when none exists. GetConfiguration
 * reads the database only while the static cache is empty. UpdateConfiguration writes a Config
 * back to that row and, on success, makes it the cached object, so later reads return it without
 * rereading.
 */
namespace DefaultData.Control
{
    using System;

    using DefaultData.Model;

    using SBO.DataAccess;
    using SBO.DI;

    public static class ConfigController
    {
        /// <summary>
        /// Primary key of the one configuration row; reading, updating and creating all use it.
        /// </summary>
        private const string Code = "Setup";

        /// <summary>
        /// Shared by every caller in the process; null until a read or an update succeeds.
        /// </summary>
        private static Config _cachedConfig;

        public static bool IsCached
        {
            get
            {
                return _cachedConfig != null;
            }
        }

        public static Config GetConfiguration()
        {
            // The cache is filled only on the first successful call; if GetFromDatabase throws,
            // the cache stays null and the next call tries the database again.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static Config GetFromDatabase()
        {
            B1UserTable ut = new B1UserTable("BOY_DEFAULT_CONFIG");
            // When the row is missing, a default row is added and the lookup is repeated; the
            // second GetByKey both loads the new row into ut and turns a failed insert into the
            // exception below.
            if (ut.GetByKey(Code) == false)
            {
                CreateDefaultConfiguration(ut);

                if (ut.GetByKey(Code) == false)
                {
                    throw new Exception("Error reading Default data Config. Make sure a record with Code='" + Code + "' is present");
                }
            }

            ConfigBusinessPartner configBp = ut.GenerateObject<ConfigBusinessPartner>();
            // TerritoryDescription has no table column, so it is looked up separately; single
            // quotes in the territory code are doubled to keep it inside the quoted SQL literal.
            if (!string.IsNullOrEmpty(configBp.Territory))
            {
                configBp.TerritoryDescription = DataLayer.GetValueAsString(string.Format("SELECT descript FROM OTER WHERE territryID='{0}'", configBp.Territory.Replace("'", "''")));
            }

            ConfigItem configItem = ut.GenerateObject<ConfigItem>();

            GC.Collect();
            return new Config(configItem, configBp);
        }

        public static void UpdateConfiguration(Config config)
        {
            B1UserTable ut = new B1UserTable("BOY_DEFAULT_CONFIG");
            // Unlike GetFromDatabase, this path never creates the row; it must already exist.
            if (ut.GetByKey(Code))
            {
                ut.FillFromObject(config.Item);
                ut.FillFromObject(config.BusinessPartner);

                if (!ut.Update())
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }

                // The cache changes only after Update succeeds, so a failed write keeps the old
                // cached values.
                _cachedConfig = config;
            }
            else
            {
                throw new Exception("Error reading Config. Make sure a record with Code='" + Code + "' is present");
            }

            GC.Collect();
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            ut.Code = Code;
            ut.Name = "Default Data Config";
            ut.FillFromObject(ConfigBusinessPartner.GetEmptyObject());
            ut.FillFromObject(ConfigItem.GetEmptyObject());
            ut.Add();

            GC.Collect();
        }
    }
}
