using SBO.QuariFen.Model;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Captures what the UI connection tells about the client at startup, so error and feedback
    /// reports can name it even when the client is gone. The versions need DI and are filled in
    /// later by Addon.
    /// </summary>
    internal static class CachedStartupInformationController
    {
        internal static CachedStartupInformation CacheStartupInformation()
        {
            var company = (SAPbouiCOM.ICompany)UI.Connection.SboApplication.Company;
            return new CachedStartupInformation(company.Localization, company.DatabaseName, null, null, null, company.UserName, company.InstallationId);
        }
    }
}
