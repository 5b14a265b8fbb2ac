/*
 * Holds the MailChimp API key, a secure-connection flag, the IMailChimp client used for every call
 * and a configuration id, each set once by the constructor and read-only afterwards.
 */
namespace B1MailChimp.Model
{
    public class Configuration
    {
        public string ApiKey { get; private set; }
        public bool SecureConnection { get; private set; }
        public IMailChimp Api { get; private set; }
        public string ConfigurationId { get; private set; }

        public Configuration(string apiKey, bool secureConnection, IMailChimp api, string configurationId)
        {
            ApiKey = apiKey;
            Api = api;
            SecureConnection = secureConnection;
            ConfigurationId = configurationId;
        }
    }
}
