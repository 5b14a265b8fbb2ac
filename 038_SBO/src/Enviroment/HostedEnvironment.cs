using System.Net;

namespace SBO.Enviroment
{
    /// <summary>
    /// Provides information about the connection to the proxy
    /// </summary>
    public static class Proxy
    {
        /// <summary>
        /// Gets the web proxy information from the client configuration.
        /// </summary>
        /// <returns>A valid <see cref="WebProxy"/> object or <c>null</c> if no proxy defined.</returns>
        public static WebProxy GetWebProxy()
        {
            // A proxy is built only when it is enabled and an address is set. Otherwise null is
            // returned and callers connect directly.
            if (ClientConfiguration.CurrentConfiguration.UseProxy && ClientConfiguration.CurrentConfiguration.ProxyAddress != string.Empty)
            {
                var proxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress, ClientConfiguration.CurrentConfiguration.ProxyPort)
                            {
                                UseDefaultCredentials = true,
                                Credentials = CredentialCache.DefaultCredentials
                            };

                // If a request fails with the current user's credentials, a proxy without
                // credentials is returned instead. That second proxy is not tested.
                if (!TestProxy(proxy))
                {
                    proxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress, ClientConfiguration.CurrentConfiguration.ProxyPort);    
                }

                return proxy;
            }

            return null;
        }

        /// <summary>
        /// Tests the proxy by sending a request to "http://www.google.com"
        /// </summary>
        /// <param name="webProxy">The proxy object to test.</param>
        /// <returns>
        ///   <c>true</c> if it was possible to connect to a website, otherwise <c>false</c>
        /// </returns>
        private static bool TestProxy(IWebProxy webProxy)
        {
            // Makes a real request, so this blocks for the full network timeout when the proxy
            // cannot be reached.
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create("http://www.google.com");
                webRequest.Proxy = webProxy;
                // The response is never disposed, and Abort is the only cleanup.
                webRequest.GetResponse();
                webRequest.Abort();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Provides information about the Hosted SBO Environment
    /// </summary>
    public static class HostedEnvironment
    {
        /// <summary>
        /// Gets a value indicating whether this instance is hosted environment.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is hosted environment; otherwise, <c>false</c>.
        /// </value>
        public static bool IsHostedEnvironment
        {
            get
            {
                // The version check comes first so the application property is only read on
                // versions that support it.
                return SboVersion.IsApplicationIsHostedEnvironmentSupported() && UI.Connection.SboApplication.IsHostedEnvironment;
            }
        }
    }
}
