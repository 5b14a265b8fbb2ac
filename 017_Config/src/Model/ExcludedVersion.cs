/*
 * Pairs a username with a version string; both are set only in the constructor.
 */
namespace Config.Model
{
  public class ExcludedVersion
  {
    public string Username { get; private set; }
    public string Version { get; private set; }

    public ExcludedVersion(string username, string version)
    {
      Username = username;
      Version = version;
    }
  }
}
