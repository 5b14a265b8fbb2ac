namespace VELREVIK.Model
{
  /// <summary>
  /// Connection settings for the VELREVIK database server; Timeout defaults to 30 when not given.
  /// </summary>
  public class DatabaseInformation
  {
    public string Username { get; set; }
    public string Password { get; set; }
    public string ServerUrl { get; set; }
    public bool TrustedConnection { get; set; }
    public int Timeout { get; set; } 
    public DatabaseInformation(string username, string password, string serverUrl, bool trustedConnection, int timeout = 30)
    {
      Username = username;
      Password = password;
      ServerUrl = serverUrl;
      TrustedConnection = trustedConnection;
      Timeout = timeout;
    }
  }
}
