/*
 * Keeps per-product license data in the user tables @BOY_SBO_LICASSN (user assignments),
 * @BOY_SBO_LICDATA (encrypted license text with a last-update date) and @BOY_SBO_LICCONF (download
 * URL template), and talks to the license server. DownloadEncryptedLicense builds its request
 * through GetLicenseUrl, checks that the reply decrypts, and returns the still-encrypted text.
 * SaveEncryptedLicenseToDatabase stores that text and GetEncryptedLicenseFromDatabase reads it
 * back. ValidateLicense hands the assigned users and translated messages to
 * SBOLicense.LicenseController. AutoAssignLicenseToUserAndRevalidateLicense first gives the
 * current user a seat when one is free. All state lives in those tables; the class holds none
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using Connection = SBO.UI.Connection;

namespace SBO.QuariFen
{
    public static class LicenseChecker
    {
        private const string SetupCode = "setup";

        public static List<string> GetAssignedUsers(string productIdentifier)
        {
            B1Recordset.DoQuery("DELETE FROM [@BOY_SBO_LICASSN] WHERE U_BOY_USR IN (SELECT User_Code FROM OUSR WHERE GROUPS = 99)");
            
            var users = new List<string>();
            // Expands to SELECT U_BOY_USR FROM [@BOY_SBO_LICASSN] WHERE
            // U_BOY_ID=@ProductIdentifier; the product id is bound as a parameter, not formatted
            // into the text.
            string sql = string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2}=@ProductIdentifier", "BOY_USR", "BOY_SBO_LICASSN", "BOY_ID");
            var recordsetCommand = new B1RecordsetCommand(sql);
            recordsetCommand.AddParameter("@ProductIdentifier", productIdentifier, 254);
            B1Recordset recordset = recordsetCommand.Execute();
            while (!recordset.EoF)
            {
                users.Add(recordset.GetValueAsString("U_BOY_USR"));
                recordset.MoveNext();
            }
            GC.Collect(); 
            return users;
        }

        /// <summary>
        /// Counts the product's assignment rows and returns 0 when the recordset is empty. Unlike
        /// GetAssignedUsers it runs no delete first, so it counts whatever rows are present.
        /// </summary>
        public static int GetAssignedUsersCount(string productIdentifier)
        {
            int count = 0;

            string sql = string.Format("SELECT Count(*) FROM [@{0}] WHERE U_{1}=@ProductIdentifier", "BOY_SBO_LICASSN", "BOY_ID");
            var sqlCommand = new B1RecordsetCommand(sql);
            sqlCommand.AddParameter("@ProductIdentifier", productIdentifier, 254);
            B1Recordset result = sqlCommand.Execute();
            if (result.RecordCount > 0) count = Convert.ToInt32(result[0].Value);
            
            GC.Collect();
            return count;
        }

        /// <summary>
        /// Gives the current company user a seat only while the license allows more users than are
        /// assigned, then validates again. Example: with NumberOfUsers 5 and 4 assigned, the user
        /// is added and the license revalidated; with 5 assigned nothing happens, not even the
        /// second validation.
        /// </summary>
        public static void AutoAssignLicenseToUserAndRevalidateLicense(AddonData addonData, SBOLicense.License license)
        {
            var currentUsername = Connection.SboApplication.Company.UserName;

            string productIdentifier = addonData.ProductIdentifier;
            var assignedUsers = GetAssignedUsers(productIdentifier);

            if (license.NumberOfUsers > assignedUsers.Count)
            {
                // Add current user to assigned users in Setup
                Log.WriteDefaultLogEntry(string.Format("License check: Auto assigning '{0}' a license to '{1}'", currentUsername, productIdentifier), LogEntryType.Information);
                AutoAssignUserToValidUsers(currentUsername, productIdentifier);

                // Re-validate license
                ValidateLicense(addonData, license);
            }
        }

        /// <summary>
        /// Passes the assigned users, current user name, installation id, add-on version and
        /// product id to SBOLicense.LicenseController.ValidateLicense, together with a translated
        /// message for each failure case. The database-limit text is formatted with the add-on's
        /// display name first. What happens on an invalid license is decided inside
        /// LicenseController.
        /// </summary>
        public static void ValidateLicense(AddonData addonData, SBOLicense.License license)
        {
            List<string> assignedUsers = GetAssignedUsers(addonData.ProductIdentifier);
            SBOLicense.LicenseController.ValidateLicense(license, addonData.AssemblyVersion, addonData.ProductIdentifier, Connection.SboApplication.Company.UserName, Connection.SboApplication.Company.InstallationId, assignedUsers, QuariFen.LRF.SboTranslation.TooHighVersion, string.Format(QuariFen.LRF.SboTranslation.MaxNumberOfDatabasesExceeded, addonData.AddonHumanName), QuariFen.LRF.SboTranslation.LicenseIsOnlyValidFromTo, QuariFen.LRF.SboTranslation.UserNotAssignedLicense, QuariFen.LRF.SboTranslation.InvalidCustomerId, QuariFen.LRF.SboTranslation.InvalidProductId, QuariFen.LRF.SboTranslation.InvalidNumberOfAssignedUsers);
        }

        private static void AutoAssignUserToValidUsers(string username, string identifier)
        {
            var table = new B1UserTable("BOY_SBO_LICASSN");
            table["U_BOY_ID"].ValueAsString = identifier;
            table["U_BOY_USR"].ValueAsString = username;
            table.AddWithAutoCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Fetches the license text for this customer and product with a 30-second timeout, using
        /// the configured proxy when one exists. The body is trimmed and test-decrypted only to
        /// prove it is well formed; the encrypted text is what gets returned. A decrypt failure
        /// becomes a WebException starting with "Unexpected data: "; errors thrown by GetResponse
        /// itself reach the caller unchanged.
        /// </summary>
        public static string DownloadEncryptedLicense(string customerIdentifier, AddonData addonData)
        {
            var url = GetLicenseUrl(customerIdentifier, addonData);
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 30000;
            WebProxy proxy = Proxy.GetWebProxy();
            if (proxy != null) request.Proxy = proxy;
            
            var response = (HttpWebResponse)request.GetResponse();

            Stream remoteStream = response.GetResponseStream();
            var reader = new StreamReader(remoteStream);
            var encryptedLicense = reader.ReadToEnd().Trim();

            try
            {
                SBOLicense.LicenseController.Decrypt(encryptedLicense);
            }
            catch (Exception ex)
            {
                throw new WebException("Unexpected data: " + ex.Message);
            }
            finally
            {
                // Runs on success and on decrypt failure alike, closing the response, its stream
                // and the reader.
                response.Close();
                if (remoteStream != null) remoteStream.Close();
                reader.Close();
                GC.Collect();
            }
            
            return encryptedLicense;
        }

        private static string GetLicenseUrl(string customerIdentifier, AddonData addonData)
        {
            string licenseUrl;

            var table = new B1UserTable("BOY_SBO_LICCONF");
            if (table.GetByKey(SetupCode))
            {
                licenseUrl = table["U_BOY_URL"].ValueAsString;
            }
            else
            {
                licenseUrl = "http://license.vendor.example/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2";
                table.Code = SetupCode;
                table.Name = SetupCode;
                table["U_BOY_URL"].ValueAsString = licenseUrl;
                table.Add();
            }
            GC.Collect();

            // Replace substitutes every occurrence, so a template may use %1 or %2 more than once.
            licenseUrl = licenseUrl.Replace("%1", addonData.ProductIdentifier);
            licenseUrl = licenseUrl.Replace("%2", customerIdentifier);

            licenseUrl = licenseUrl + "&ProductVersion=" + addonData.AssemblyVersion;
            licenseUrl = licenseUrl + "&SapVersion=" + SboVersion.Raw;

            // Sent when the framework lookup throws or returns null.
            var dotNetVersion = "v0.0";
            try
            {
                string version = DotNetFrameworkVersion.GetHighestInstalledVersion();
                if(version != null) dotNetVersion = version;
            }
            catch { }

            licenseUrl = licenseUrl + "&DotNetFrameworkVersion=" + dotNetVersion;

            licenseUrl = licenseUrl + "&AssignedUsers=" + GetAssignedUsersCount(addonData.ProductIdentifier);
            licenseUrl = licenseUrl + "&DbName=" + Connection.SboApplication.Company.DatabaseName.Replace("&", "_").Replace("\"", "_").Replace("=", "_");
            
            // Stays false, and is sent as N, when the current user's cockpit flag cannot be read.
            bool hasCockpit = false; 
            try
            {
                hasCockpit = UserInformation.CurrentUser.HasCockpitEnabled;
            }
            catch { }
            licenseUrl = licenseUrl + "&SapCockpit=" + (hasCockpit ? "Y" : "N"); 
            return licenseUrl;
        }

        /// <summary>
        /// Upserts the product's license row by first looking up its Code. An empty result means
        /// there is no row, so a new one is inserted with a generated Code; otherwise that row is
        /// loaded and its data overwritten. Both branches stamp U_BOY_LASTU with today's date at
        /// midnight.
        /// </summary>
        internal static void SaveEncryptedLicenseToDatabase(string encryptedLicense, string productIdentifier)
        {
            var table = new B1UserTable("BOY_SBO_LICDATA");
            string sql = string.Format("SELECT Code FROM [@{0}] WHERE U_{1} = @ProductIdentifier", "BOY_SBO_LICDATA", "BOY_ID");
            var sqlCommand = new B1RecordsetCommand(sql);
            sqlCommand.AddParameter("@ProductIdentifier", productIdentifier, 254);
            string code = sqlCommand.ExecuteAndGetStringValue();

            if (code == string.Empty)
            {
                table["U_BOY_ID"].ValueAsString = productIdentifier;
                table["U_BOY_DAT"].ValueAsString = encryptedLicense;
                table["U_BOY_LASTU"].ValueAsDateTimeEx = DateTime.Today;
                table.AddWithAutoCode(true);
            }
            else
            {
                table.GetByKey(code);
                table["U_BOY_DAT"].ValueAsString = encryptedLicense;
                table["U_BOY_LASTU"].ValueAsDateTimeEx = DateTime.Today;
                table.Update();
            }
            GC.Collect();
        }

        /// <summary>
        /// Reads the U_BOY_LASTU date written by SaveEncryptedLicenseToDatabase for the product.
        /// </summary>
        internal static DateTime GetLastUpdatedFromServer(string productIdentifier)
        {
            var sql = string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2} = @ProductIdentifier", "BOY_LASTU", "BOY_SBO_LICDATA", "BOY_ID");
            var sqlCommand = new B1RecordsetCommand(sql);
            sqlCommand.AddParameter("@ProductIdentifier", productIdentifier, 254);
            return sqlCommand.ExecuteAndGetDateTimeValue();
        }

        /// <summary>
        /// Returns the stored encrypted license, or an empty string when there is none. On empty it
        /// calls SaveEncryptedLicenseToDatabase with an empty license. That creates the row if it
        /// is missing; if a row already exists with empty data, it rewrites the row and resets
        /// U_BOY_LASTU to today.
        /// </summary>
        internal static string GetEncryptedLicenseFromDatabase(string productIdentifier)
        {
            var sql = string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2} = @ProductIdentifier", "BOY_DAT", "BOY_SBO_LICDATA", "BOY_ID", productIdentifier);
            var sqlCommand = new B1RecordsetCommand(sql);
            sqlCommand.AddParameter("@ProductIdentifier", productIdentifier, 254);
            var license = sqlCommand.ExecuteAndGetStringValue();

            if (license == string.Empty)
                SaveEncryptedLicenseToDatabase(string.Empty, productIdentifier);

            return license;
        }

        /// <summary>
        /// Asks the license server to start a demo for one component, using a request built by
        /// LicenseController with the configured proxy. A numeric reply is cast straight to
        /// DemoActivationResult, even if no member has that value. Any other reply leaves the
        /// result as Unknown and is logged with the raw text. Addon.LicenseSystemCheck runs
        /// afterwards whatever the outcome.
        /// </summary>
        public static DemoActivationResult ActivateComponentDemo(string productIdentifier, string customerIdentifier, string componentIdentifier)
        {
            WebProxy proxy = Proxy.GetWebProxy();
            HttpWebRequest request = SBOLicense.LicenseController.GetActivateComponentRequest(productIdentifier, customerIdentifier, componentIdentifier, proxy);
            var response = (HttpWebResponse)request.GetResponse();

            var streamReader = new StreamReader(response.GetResponseStream());

            var result = streamReader.ReadToEnd().Trim();
            DemoActivationResult returnResult = DemoActivationResult.Unknown;

            int resultValue;
            if (Int32.TryParse(result, out resultValue))
            {
                returnResult = (DemoActivationResult) resultValue;
            }
            else
            {
                Log.WriteDefaultLogEntry("Error activating component-demo for component " + componentIdentifier + ". (" + result + ")");
            }

            // Update license status
            Addon.LicenseSystemCheck();

            return returnResult;
        }

        /// <summary>
        /// Maps each SBOLicense.SboLicenseStatus member to the Status member of the same name. A
        /// value outside the listed cases throws ArgumentOutOfRangeException, so a member added to
        /// the source enum needs a case here.
        /// </summary>
        public static Status ConvertSboLicenseStatus(SBOLicense.SboLicenseStatus status)
        {
            switch (status)
            {
                case SBOLicense.SboLicenseStatus.InvalidStructure:
                    return Status.InvalidStructure;
                case SBOLicense.SboLicenseStatus.UserNotAssignedLicense:
                    return Status.UserNotAssignedLicense;
                case SBOLicense.SboLicenseStatus.InvalidNumberOfAssignedUsers:
                    return Status.InvalidNumberOfAssignedUsers;
                case SBOLicense.SboLicenseStatus.InvalidProductId:
                    return Status.InvalidProductId;
                case SBOLicense.SboLicenseStatus.InvalidCustomerIdentifier:
                    return Status.InvalidCustomerIdentifier;
                case SBOLicense.SboLicenseStatus.LicenseExpired:
                    return Status.LicenseExpired;
                case SBOLicense.SboLicenseStatus.NotValid:
                    return Status.NotValid;
                case SBOLicense.SboLicenseStatus.Valid:
                    return Status.Valid;
                case SBOLicense.SboLicenseStatus.LicenseDoesNotExist:
                    return Status.LicenseDoesNotExist;
                case SBOLicense.SboLicenseStatus.Timeout:
                    return Status.Timeout;
                case SBOLicense.SboLicenseStatus.InvalidData:
                    return Status.InvalidData;
            }

            throw new ArgumentOutOfRangeException("status");
        }
    }
}
