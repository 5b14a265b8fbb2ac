using System;
using System.Text;
using SBO.QuariFen.Model;
using SBO.DI;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// The <see cref="AddonVersionController"/> controls the version of the addon in the database 
    /// and can help decide whether upgrade logic should be performed.
    /// </summary>
    /// <example>
    /// <code lang="CS">
    /// AddonVersionController.ShouldDoUpgradeLogic(addonVersion, new Version(1, 1, 0, 2), new Version(1, 1, 0, 3));
    /// </code>
    /// </example>
    public class AddonVersionController
    {
        /// <summary>
        /// Bare UDF names. The U_ aliases below are the names used in SQL and on user table fields,
        /// for example "U_BOY_MAJOR".
        /// </summary>
        private const string VersionMajorUdfColumn = "BOY_MAJOR";
        private const string VersionMinorUdfColumn = "BOY_MINOR";
        private const string VersionBuildUdfColumn = "BOY_BUILD";
        private const string VersionRevisionUdfColumn = "BOY_REVISION";
        private const string VersionProductUdfColumn = "BOY_IDENTI";
        private const string VersionUsertableName = "BOY_SBO_AVERSIONS";
        private const string VersionMajorUdfColumnAlias = "U_" + VersionMajorUdfColumn + "";
        private const string VersionMinorUdfColumnAlias = "U_" + VersionMinorUdfColumn + "";
        private const string VersionBuildUdfColumnAlias = "U_" + VersionBuildUdfColumn + "";
        private const string VersionRevisionUdfColumnAlias = "U_" + VersionRevisionUdfColumn + "";
        private const string VersionProductUdfColumnAlias = "U_" + VersionProductUdfColumn + "";

        internal static AddonVersion GetAddonVersionFromDatabase(string productIdentifier)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.Code, ");
            sql.AppendFormat("T0.{0}, ", VersionMajorUdfColumnAlias);
            sql.AppendFormat("T0.{0}, ", VersionMinorUdfColumnAlias);
            sql.AppendFormat("T0.{0}, ", VersionBuildUdfColumnAlias);
            sql.AppendFormat("T0.{0} ", VersionRevisionUdfColumnAlias);
            // User tables are queried with an @ prefix, giving [@BOY_SBO_AVERSIONS].
            sql.AppendFormat("FROM [@{0}] T0 ", VersionUsertableName);
            sql.AppendFormat("WHERE T0.{0} = @ProductIdentifier", VersionProductUdfColumnAlias);
            
            var rs = new B1RecordsetCommand(sql);
            // The product identifier is bound as a parameter with size 254 rather than
            // concatenated into the SQL.
            rs.AddParameter("@ProductIdentifier", productIdentifier, 254);
            var recordset = rs.Execute();
            
            // Only the current row is read, even if more rows share the product identifier.
            if (recordset.RecordCount != 0)
            {
                var code = recordset.GetValueAsString("Code");
                var major = recordset.GetValueAsInteger(VersionMajorUdfColumnAlias);
                var minor = recordset.GetValueAsInteger(VersionMinorUdfColumnAlias);
                var build = recordset.GetValueAsInteger(VersionBuildUdfColumnAlias);
                var revision = recordset.GetValueAsInteger(VersionRevisionUdfColumnAlias);
                return new AddonVersion(code, productIdentifier, new Version(major, minor, build, revision));
            }
            return new AddonVersion(null, productIdentifier, new Version(0, 0, 0, 0));
        }

        /// <summary>
        /// Null input is ignored. With a Code the existing row is updated; without one a new row is
        /// added. Failures throw with the DI error number and description.
        /// </summary>
        internal static void UpdateAddonVersion(AddonVersion addonVersion)
        {
            if(addonVersion != null)
            {
                var usertable = new B1UserTable(VersionUsertableName);
                if(!String.IsNullOrEmpty(addonVersion.Code))
                {
                    // If no row has this Code, nothing is written and no error is raised.
                    if(usertable.GetByKey(addonVersion.Code))
                    {
                        usertable[VersionMajorUdfColumnAlias].ValueAsInteger = addonVersion.Version.Major;
                        usertable[VersionMinorUdfColumnAlias].ValueAsInteger = addonVersion.Version.Minor;
                        usertable[VersionBuildUdfColumnAlias].ValueAsInteger = addonVersion.Version.Build;
                        usertable[VersionRevisionUdfColumnAlias].ValueAsInteger = addonVersion.Version.Revision;
                        if(!usertable.Update()) {throw new Exception(String.Format("Could not update the addon version for: {0} : {1}",addonVersion.ProductIdentifier,GetLastError.ErrorNumberAndDescription));}
                    }
                }
                else
                {
                    usertable[VersionMajorUdfColumnAlias].ValueAsInteger = addonVersion.Version.Major;
                    usertable[VersionMinorUdfColumnAlias].ValueAsInteger = addonVersion.Version.Minor;
                    usertable[VersionBuildUdfColumnAlias].ValueAsInteger = addonVersion.Version.Build;
                    usertable[VersionRevisionUdfColumnAlias].ValueAsInteger = addonVersion.Version.Revision;
                    // The product identifier is written only on insert; an update never changes
                    // it.
                    usertable[VersionProductUdfColumnAlias].ValueAsString = addonVersion.ProductIdentifier;
                    if(!usertable.AddWithAutoCode(true)) { throw new Exception(String.Format("Could not add the addon version for: {0} : {1}", addonVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription)); }
                }
            }
        }


        /// <summary>
        /// Checks whether Upgrade Logic should be performed.
        /// The rules for returning true(so that upgrade logic should be performed), is that the running version is equal to or higher, 
        /// that the version to check for and that the database version is lower than the version that should be checked for
        /// </summary>
        /// <param name="previousVersion">The version found in the addon version table</param>
        /// <param name="runningVersion">The version that should be running</param>
        /// <param name="versionToDoUpgradeFor">The version to check for an upgrade</param>
        /// <returns>Whether to perform the Upgrade Logic</returns>
        public static bool ShouldDoUpgradeLogic(Version previousVersion, Version runningVersion, Version versionToDoUpgradeFor)
        {
            return (previousVersion < versionToDoUpgradeFor && runningVersion >= versionToDoUpgradeFor);
        }
    }
}
