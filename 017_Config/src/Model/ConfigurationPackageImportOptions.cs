/*
 * Holds two import switches, ClearUserSettings and AssignNewUfUids, set in the constructor and
 * read-only afterwards.
 */
namespace Config.Model
{
  public class ConfigurationPackageImportOptions
  {
    public ConfigurationPackageImportOptions(bool clearUserSettings, bool assignNewUfUids)
    {
      ClearUserSettings = clearUserSettings;
      AssignNewUfUids = assignNewUfUids;
    }

    public bool ClearUserSettings { get;  private set; }
    public bool AssignNewUfUids { get; private set; }
  }
}
