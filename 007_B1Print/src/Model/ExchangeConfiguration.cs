/*
 * Holds the settings for one Exchange Web Services connection: its code and name, the service URL,
 * the server version and the account credentials, all set once in the constructor.
 */
using Microsoft.Exchange.WebServices.Data;

namespace B1Print.Model
{
	public class ExchangeConfiguration
	{
		public string Code { get; private set; }
		public string Name { get; private set; }
		public string Url { get; private set; }
		public ExchangeVersion ExchangeVersion { get; private set; }
		public string Username { get; private set; }
		public string Password { get; private set; }

		public ExchangeConfiguration(string code, string name, string url, ExchangeVersion exchangeVersion, string username, string password)
		{
			Code = code;
			Name = name;
			Url = url;
			ExchangeVersion = exchangeVersion;
			Username = username;
			Password = password;
		}
	}
}
