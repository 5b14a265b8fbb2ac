/*
 * Read-only record of one user's environment details, such as user code, runtime and OS version
 * strings, resolution, language and two flags.
 */
namespace SBO.Feedback.Model
{
  // ReSharper disable UnusedAutoPropertyAccessor.Local
  internal class User
  {
    internal string UserCode { get; private set; }
    internal string DotNetVersionNumber { get; private set; }
    internal string OsVersionNumber { get; private set; }
    internal bool CockPit { get; private set; }
    internal string Resolution { get; private set; }
    internal string Language { get; private set; }
    internal bool SuperUser { get; private set; }

    /// <summary>
    /// Every property has a private setter, so a User never changes after it is built.
    /// </summary>
    public User(string userCode, string dotNetVersionNumber, string osVersionNumber, bool cockPit, string resolution, string language, bool superUser)
    {
      UserCode = userCode;
      DotNetVersionNumber = dotNetVersionNumber;
      OsVersionNumber = osVersionNumber;
      CockPit = cockPit;
      Resolution = resolution;
      Language = language;
      SuperUser = superUser;
    }
  }
}
