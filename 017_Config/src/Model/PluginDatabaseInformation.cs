namespace Config.Model
{
  /// <summary>
  /// Connection settings for a plugin database; Timeout defaults to 30 when not given.
  /// </summary>
  public class PluginDatabaseInformation
  {
    public string Username { get; set; }
    public string Password { get; set; }
    public string ServerUrl { get; set; }
    public bool TrustedConnection { get; set; }
    public int Timeout { get; set; } 
    public PluginDatabaseInformation(string username, string password, string serverUrl, bool trustedConnection, int timeout = 30)
    {
      Username = username;
      Password = password;
      ServerUrl = serverUrl;
      TrustedConnection = trustedConnection;
      Timeout = timeout;
    }
  }
}
