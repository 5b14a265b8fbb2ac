/*
 * Holds the form type, category and user filter values that the overview form passes to the
 * overview data query. The values can't be changed after construction.
 */
namespace Config.Model
{
  internal class ConfigOverviewSearchModel
  {
    public string FormType { get; private set; }
    public string Category { get; private set; }
    public string User { get; private set; }

    public ConfigOverviewSearchModel(string formType, string category, string user)
    {
      FormType = formType;
      Category = category;
      User = user;
    }
  }
}
