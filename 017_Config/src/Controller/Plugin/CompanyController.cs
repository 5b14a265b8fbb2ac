/*
 * Keeps the rows of the BOY_PLUGINS user table in a static list. GetPlugins loads that list on
 * first use, and UpdatePlugins rewrites the table and then clears the list.
 */
using System.Collections.Generic;
using SBO.DataAccess;
using SBO.DI;
using Config.Model;

namespace Config.Controller.Plugin
{
  public class CompanyController
  {
    private static List<CompanyPlugin> _companyPlugins;

    public static List<CompanyPlugin> GetPlugins()
    {
      // Reads the database once and returns the same list until ResetCache sets it back to null.
      return _companyPlugins ?? (_companyPlugins = GetFromDatabase());
    }

    private static List<CompanyPlugin> GetFromDatabase()
    {
      return DataLayer.ObjectGenerator<CompanyPlugin>.GetRecords();
    }

    public static void UpdatePlugins(List<CompanyPlugin> plugins)
    {
      // Deletes every row first, so afterwards the table holds exactly the passed plugins.
      DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}]", "BOY_PLUGINS"));
      
      foreach (var plugin in plugins)
      {
        B1UserTable.AddOrUpdateRecord(plugin);
      }
      // Clears the cache so the next GetPlugins call reloads what was just written.
      ResetCache();
    }

    public static void ResetCache()
    {
      _companyPlugins = null;
    }
  }
}
