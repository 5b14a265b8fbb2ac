/*
 * Thin wrapper that hands record queries for the type parameter to the data-layer provider given
 * at construction. Each of the three query methods first runs DataLayer.ProviderGuard on that
 * provider and then forwards its arguments unchanged.
 */
using System.Collections.Generic;

namespace SBO.DataAccess
{
  /// <summary>
  /// The new() constraint lets the provider create instances of the record type itself.
  /// </summary>
  public class DataLayerInstanceObjectGenerator<T> where T : IB1Object, new()
  {
    private readonly IDataLayerProvider _provider;

    public DataLayerInstanceObjectGenerator(IDataLayerProvider provider)
    {
      _provider = provider;
    }

    #region IB1ObjectGenerator members

    public List<T> GetRecordsFromQuery(string commandText)
    {
      // The guard runs on every call, so a provider passed in the constructor is checked when
      // used, not when stored.
      DataLayer.ProviderGuard(_provider);

      return _provider.ObjectGeneratorGetRecordsFromQuery<T>(commandText);
    }

    public List<T> GetRecords()
    {
      DataLayer.ProviderGuard(_provider);

      return _provider.ObjectGeneratorGetRecords<T>();
    }

    public List<T> GetRecords(string whereCondition)
    {
      DataLayer.ProviderGuard(_provider);

      return _provider.ObjectGeneratorGetRecords<T>(whereCondition);
    }

    #endregion
  }
}
