/*
 * Maps one row of the @BOY_PLUGINS user table to properties. The B1Table attribute names the table
 * and each B1Field attribute names a column. CompanyController reads these records through
 * ObjectGenerator and writes them back one by one with AddOrUpdateRecord.
 */
using SBO;
using Shared.Model;

namespace Config.Model
{
  [B1Table("@BOY_PLUGINS")]
  public class CompanyPlugin: IB1Object
  {
    public CompanyPlugin(string code, string name, string pluginIdentifier, string users, UserSetting userSetting)
    {
      Code = code;
      Name = name;
      PluginIdentifier = pluginIdentifier;
      Users = users;
      UserSettings = userSetting;
    }

    public CompanyPlugin()
    {
    }

    /// <summary>
    /// Code and Name use the table's built-in column names; the other fields use U_BOY_ column
    /// names.
    /// </summary>
    [B1Field("Code")]
    public string Code { get; set; }

    [B1Field("Name")]
    public string Name { get; set; }

    [B1Field("U_BOY_PID")]
    public string PluginIdentifier { get; set; }
    
    [B1Field("U_BOY_USER")]
    public string Users { get; set; }
    
    [B1Field("U_BOY_USERSET")]
    public UserSetting UserSettings { get; set; }
  }
}
