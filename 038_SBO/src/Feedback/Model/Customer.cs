/*
 * Read-only snapshot of a customer installation's version data and database type, set once through
 * the constructor.
 */
using SBO.Enviroment;
using SBOLicense;

namespace SBO.Feedback.Model
{
  // ReSharper disable UnusedAutoPropertyAccessor.Local
  internal class Customer
  {
    /// <summary>
    /// Both version values are nullable, so a customer can be recorded with an unknown version.
    /// </summary>
    internal int? SboVersionRaw { get; private set; }
    internal SboVersionMajor? SboVersionMajor { get; private set; }
    internal string DatabaseType { get; private set; }

    public Customer(SboVersionMajor? sboVersionMajor, int? sboVersionRaw, string databaseType)
    {
      SboVersionMajor = sboVersionMajor;
      SboVersionRaw = sboVersionRaw;
      DatabaseType = databaseType;
    }
  }
}
