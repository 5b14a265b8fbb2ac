/*
 * Reads and writes the stored EULA acceptance version for each add-on in the user table
 * BOY_SBO_EULA through the DI layer. ShouldShowEula loads the row for the running add-on and
 * compares its version. GetEulaVersionFromDatabase returns either the stored row or a zero version
 * with a null Code. UpdateEulaVersion uses that Code to choose between updating the existing row
 * and inserting a new one.
 */
using System;
using System.Text;
using SBO.QuariFen.Model;
using SBO.DI;

namespace SBO.QuariFen.Control
{
    public class EulaVersionController
    {
        public static bool ShouldShowEula(Version versionToShow)
        {
            var eulaFromDatabase = GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier);
            return eulaFromDatabase.Version < versionToShow;
        }

        /// <summary>
        /// Gets the EULA version.
        /// </summary>
        /// <param name="productIdentifier">The product identifier.</param>
        /// <returns></returns>
        public static EulaVersion GetEulaVersionFromDatabase(string productIdentifier)
        {
            // Column and table names are fixed strings put in through format placeholders; only
            // the product identifier goes in as a query parameter.
            var strSql = new StringBuilder();
            strSql.AppendFormat("SELECT ");
            strSql.AppendFormat("T0.Code, ");
            strSql.AppendFormat("T0.U_{0}, ", "BOY_USER");
            strSql.AppendFormat("T0.U_{0}, ", "BOY_MAJOR");
            strSql.AppendFormat("T0.U_{0}, ", "BOY_MINOR");
            strSql.AppendFormat("T0.U_{0}, ", "BOY_BUILD");
            strSql.AppendFormat("T0.U_{0} ", "BOY_REVISION");
            strSql.AppendFormat("FROM [@{0}] T0 ", "BOY_SBO_EULA");
            strSql.AppendFormat("WHERE T0.U_{0} = @ProductIdentifier", "BOY_IDENTI");

            var comm = new B1RecordsetCommand(strSql);
            comm.AddParameter("@ProductIdentifier", productIdentifier, 254);

            var result = comm.Execute();

            // Only the current record is read, so if several rows share the identifier, the first
            // one returned is used.
            if (result.RecordCount != 0)
            {
                var code = result.GetValueAsString("Code");
                var user = result.GetValueAsInteger("U_BOY_USER");

                var major = result.GetValueAsInteger("U_BOY_MAJOR");
                var minor = result.GetValueAsInteger("U_BOY_MINOR");
                var build = result.GetValueAsInteger("U_BOY_BUILD");
                var revision = result.GetValueAsInteger("U_BOY_REVISION");

                return new EulaVersion(code, productIdentifier, user, new Version(major, minor, build, revision));
            }

            // A null Code marks that no row exists, and UpdateEulaVersion then inserts a new row.
            return new EulaVersion(null, productIdentifier, 0, new Version(0, 0, 0, 0));
        }

        /// <summary>
        /// Inserts or updates the EULA version of any given addon
        /// </summary>
        /// <param name="eulaVersion">The EULA version.</param>
        public static void UpdateEulaVersion(EulaVersion eulaVersion)
        {
            // A null argument is ignored without error.
            if (eulaVersion != null)
            {
                var eulaUserTable = new B1UserTable("BOY_SBO_EULA");
                if (!string.IsNullOrEmpty(eulaVersion.Code))
                {
                    // If the Code no longer matches any row, nothing is written and no error is
                    // raised.
                    if (eulaUserTable.GetByKey(eulaVersion.Code))
                    {
                        eulaUserTable["U_BOY_MAJOR"].ValueAsInteger = eulaVersion.Version.Major;
                        eulaUserTable["U_BOY_MINOR"].ValueAsInteger = eulaVersion.Version.Minor;
                        eulaUserTable["U_BOY_BUILD"].ValueAsInteger = eulaVersion.Version.Build;
                        eulaUserTable["U_BOY_REVISION"].ValueAsInteger = eulaVersion.Version.Revision;
                        eulaUserTable["U_BOY_USER"].ValueAsInteger = eulaVersion.User;
                        // On failure the message includes the DI error number and description.
                        if (!eulaUserTable.Update())
                        {
                            throw new Exception(string.Format("Could not update the EULA version for: {0} : {1}", eulaVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                        }
                    }
                }
                else
                {
                    // The insert path also writes the product identifier, which the update path
                    // leaves unchanged. The new row's key comes from AddWithAutoCode.
                    eulaUserTable["U_BOY_MAJOR"].ValueAsInteger = eulaVersion.Version.Major;
                    eulaUserTable["U_BOY_MINOR"].ValueAsInteger = eulaVersion.Version.Minor;
                    eulaUserTable["U_BOY_BUILD"].ValueAsInteger = eulaVersion.Version.Build;
                    eulaUserTable["U_BOY_REVISION"].ValueAsInteger = eulaVersion.Version.Revision;
                    eulaUserTable["U_BOY_IDENTI"].ValueAsString = eulaVersion.ProductIdentifier;
                    eulaUserTable["U_BOY_USER"].ValueAsInteger = eulaVersion.User;
                    if (!eulaUserTable.AddWithAutoCode(true))
                    {
                        throw new Exception(string.Format("Could not add the EULA version for: {0} : {1}", eulaVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }
        }
    }
}
