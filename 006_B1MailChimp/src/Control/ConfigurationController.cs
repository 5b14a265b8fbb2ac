/*
 * Loads the MailChimp settings from the "Setup" row of the BOY_18_CONFIG user table, builds an
 * XML-RPC proxy for the API from them, and keeps the result in a static cache until RefreshCache
 * clears it. GetConfiguration fills the cache on first use through GetFromDatabase, which creates
 * the row if it is missing. UpdateConfiguration writes the row back and, only when the update
 * succeeds, clears this cache and CacheController's caches so the next read rebuilds from the
 * stored values. The endpoint URL comes from the data-center part of the API key, and an
 * environment setting can override it.
 */
using System;
using CookComputing.XmlRpc;
using B1MailChimp.LRF;
using SBO.DI;
using SBO.UI;
using B1MailChimp.Model;
using B1MailChimp.Control;

namespace B1MailChimp.Control
{
    public static class ConfigurationController
    {
        /// <summary>
        /// Null means not loaded yet. The cache is shared by all callers and has no locking.
        /// </summary>
        private static Configuration _cachedConfiguration;
        
        public static Configuration GetConfiguration()
        {
            // The first call loads and stores the configuration. Later calls return that same
            // instance until RefreshCache resets the field to null.
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            _cachedConfiguration = null;
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            // Only Code and Name are set here, so the user-defined fields keep their defaults,
            // such as "N" for BOY_18_SECURE from Module.SetupFields.
            ut.Code = "Setup";
            ut.Name = "MailChimp Config";
            ut.Add();
            GC.Collect();
        }

        private static Configuration GetFromDatabase()
        {
            var uht = new B1UserTable("BOY_18_CONFIG");
            try
            {
                // A missing row is created and read again. A second miss throws, so callers get an
                // exception rather than an empty configuration.
                if(!uht.GetByKey("Setup"))
                {
                    CreateDefaultConfiguration(uht);
                    if(!uht.GetByKey("Setup"))
                        throw new Exception("Error reading mailchimp config. Make sure a record with Code='Setup is present'");
                }
                var secureConnection = uht["U_BOY_18_SECURE"].ValueAsBool;
                var apiKey = uht["U_BOY_18_APIKEY"].ValueAsString;
                var confId = uht["U_BOY_18_CONFID"].ValueAsString;
                var xmlRpcApi = XmlRpcProxyGen.Create<IMailChimp>();
                xmlRpcApi.UserAgent = "B1UP";
                // Five minutes is 300000 milliseconds.
                xmlRpcApi.Timeout = Convert.ToInt32(TimeSpan.FromMinutes(5).TotalMilliseconds);
                try
                {
                    // BuildUrl throws ArgumentException when the key has no data-center part. In
                    // that case the configuration has an empty ApiKey, SecureConnection false and
                    // a null Api, but it keeps the stored ConfigurationId.
                    xmlRpcApi.Url = BuildUrl(apiKey, secureConnection);
                }
                catch(ArgumentException)
                {
                    return new Configuration(string.Empty, false, null, confId);
                }
                return new Configuration(apiKey, secureConnection, xmlRpcApi, confId);
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void UpdateConfiguration(Configuration config)
        {
            var uht = new B1UserTable("BOY_18_CONFIG");
            // Without a Setup row, nothing is written and no message is shown.
            if(uht.GetByKey("Setup"))
            {
                uht["U_BOY_18_APIKEY"].ValueAsString = config.ApiKey;
                uht["U_BOY_18_SECURE"].ValueAsBool = config.SecureConnection;
                uht["U_BOY_18_CONFID"].ValueAsString = config.ConfigurationId;
                // The caches are cleared only after a successful Update, so a failed write leaves
                // the earlier cached values in use.
                if(uht.Update())
                {
                    RefreshCache();
                    CacheController.ClearAllCache();
                }
                else
                    Notification.StatusbarError(string.Format(Translation.ErrorDuringUpdateOfConfiguration,
                                                              "BOY_18_CONFIG"));
            }
        }

        private static string BuildUrl(string apiKey, bool secure)
        {
            var dataCenter = string.Empty;

            var position = 0;
            // The key is split on '-'. For "abc123-us5", apiKey becomes "abc123" and dataCenter
            // becomes "us5". Parts after the second are ignored. A key with no dash leaves
            // dataCenter empty, which leads to the ArgumentException below.
            var keys = apiKey.Split('-');
            foreach (var each in keys)
            {
                if(position == 0)
                    apiKey = each;
                if(position == 1)
                    dataCenter = each;
                position++;
            }

            if(string.IsNullOrEmpty(apiKey) || string.IsNullOrEmpty(dataCenter))
            {
                throw new ArgumentException();
            }
            
            var prot = secure ? "https://" : "http://";
            // The host is the data-center part followed by the fixed API host, with version path
            // 1.3. The secure flag chooses between https and http.
            return ServiceAddress(string.Format("{0}{1}{2}", prot, dataCenter, ".api.mailchimp.com/1.3/"));
        }

        /// <summary>
        /// The setting MAILCHIMP_API_URL (environment variable), when set, replaces the scheme and host of
        /// the service address, e.g. http://127.0.0.1:8080 reaches a service on this machine.
        /// </summary>
        private static string ServiceAddress(string url)
        {
            var serviceUrl = Environment.GetEnvironmentVariable("MAILCHIMP_API_URL");
            // Only the path and query of the built URL are kept and appended to the override. A
            // trailing slash on the override is trimmed so that the joined result has a single
            // slash before the path.
            return string.IsNullOrEmpty(serviceUrl) ? url : serviceUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        public static bool IsServerComponentEnabled()
        {
            // Any exception, including one from GetConfiguration, gives false. The result is true
            // only when all three checks pass and a schedule exists for the configured
            // ConfigurationId.
            try
            {
                if (Shared.Control.ScheduleController.CanConnect() && Shared.Control.ScheduleController.DoesVelreVikExist() && Shared.Control.ScheduleController.HasProvidedCredentialsForDatabase())
                    return Shared.Control.ScheduleController.GetSchedule(GetConfiguration().ConfigurationId) != null;
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
            return false;
        }


    }
}
