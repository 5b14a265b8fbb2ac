// Stands in for an Exchange server reached through Exchange Web Services: the service only records where and as
// whom it would connect; its messages land in the mail drop folder (see MailDrop).
using System;
using System.Net;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2007_SP1,
        Exchange2010,
        Exchange2010_SP1
    }

    public class WebCredentials
    {
        public WebCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        internal string Username { get; private set; }
        internal string Password { get; private set; }
    }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
        }

        internal ExchangeVersion RequestedServerVersion { get; private set; }
        public WebCredentials Credentials { get; set; }
        public Uri Url { get; set; }
        public IWebProxy WebProxy { get; set; }
    }
}
