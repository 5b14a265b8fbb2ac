using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using SBO.QuariFen;

namespace SBOLicense
{
    /// <summary>
    /// Creates, reads and checks licences. A licence is valid only as the licence server sends it:
    /// every licence made here stands for a failed or unfinished check, and the checks here only
    /// ever take validity away.
    /// </summary>
    public static class LicenseController
    {
        /// <summary>
        /// Base address of the licence server; the appSettings key "LicenseServerUrl" points it
        /// elsewhere.
        /// </summary>
        private static string LicenseServerUrl
        {
            get { return ConfigurationManager.AppSettings["LicenseServerUrl"] ?? "http://license.vendor.example/"; }
        }

        /// <summary>
        /// Stands in while the licence check runs. It grants nothing: until the server's licence
        /// has been read it counts as not answered (Timeout).
        /// </summary>
        public static License CreateTemporaryValidLicense(string productIdentifier, string productName)
        {
            var license = CreateLicense(SboLicenseStatus.Timeout, "License check has not finished", productIdentifier, productName);
            license.IsLicenseTemporary = true;
            return license;
        }

        public static License CreateNotValidLicense(string productIdentifier, string productName, string reason)
        {
            return CreateLicense(SboLicenseStatus.NotValid, reason, productIdentifier, productName);
        }

        public static License CreateLicenseDoesNotExistLicense(string productIdentifier, string productName, string reason)
        {
            return CreateLicense(SboLicenseStatus.LicenseDoesNotExist, reason, productIdentifier, productName);
        }

        public static License CreateTimeoutLicense(string productIdentifier, string productName, string reason)
        {
            return CreateLicense(SboLicenseStatus.Timeout, reason, productIdentifier, productName);
        }

        private static License CreateLicense(SboLicenseStatus status, string reason, string productIdentifier = null, string productName = null)
        {
            return new License { Status = status, InvalidReasonText = reason, ProductIdentifier = productIdentifier, ProductName = productName };
        }

        public static void SetLicenseAsTimedOut(License license)
        {
            license.Status = SboLicenseStatus.Timeout;
            license.IsLicenseTemporary = false;
            license.InvalidReasonText = "License check timed out";
        }

        public static void SetLicenseAsFailedByException(Exception exception, License license)
        {
            license.Status = SboLicenseStatus.NotValid;
            license.IsLicenseTemporary = false;
            license.InvalidReasonText = exception.Message;
        }

        /// <summary>
        /// An empty answer is the server's "no licence" and passes through as empty. The licence
        /// data itself is not read by this build, so any other data is refused.
        /// </summary>
        public static string Decrypt(string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
                return string.Empty;

            throw new FormatException("License data cannot be read");
        }

        /// <summary>
        /// Empty data gives an InvalidData licence with the first text; data that Decrypt refuses
        /// gives one with the parse-error text.
        /// </summary>
        public static License DecryptLicenseData(string encryptedData, out List<string> warnings, string licenseWasEmptyText,
                                                 string malformedXmlText, string notCorrectSchemaText, string parseErrorText)
        {
            warnings = new List<string>();
            if (string.IsNullOrEmpty(encryptedData))
                return CreateLicense(SboLicenseStatus.InvalidData, licenseWasEmptyText);

            try
            {
                Decrypt(encryptedData);
            }
            catch (FormatException exception)
            {
                warnings.Add(exception.Message);
            }
            return CreateLicense(SboLicenseStatus.InvalidData, parseErrorText);
        }

        /// <summary>
        /// Checks the licence against this installation, product, version, dates, databases and
        /// users; the first failed check sets the status and its text. A licence passing all
        /// checks keeps the status it was read with.
        /// </summary>
        public static void ValidateLicense(License license, Version assemblyVersion, string productIdentifier, string userName,
                                           string installationId, List<string> assignedUsers, string tooHighVersionText,
                                           string maxNumberOfDatabasesExceededText, string onlyValidFromToText,
                                           string userNotAssignedText, string invalidCustomerIdText, string invalidProductIdText,
                                           string invalidNumberOfAssignedUsersText)
        {
            var today = DateTime.Today;

            if (license.ProductIdentifier != productIdentifier)
                SetInvalid(license, SboLicenseStatus.InvalidProductId, invalidProductIdText);
            else if (license.CustomerIdentifier != installationId)
                SetInvalid(license, SboLicenseStatus.InvalidCustomerIdentifier, invalidCustomerIdText);
            else if (license.Version != null && new Version(assemblyVersion.ToString(3)) > new Version(license.Version.ToString(3)))
                SetInvalid(license, SboLicenseStatus.NotValid, tooHighVersionText);
            else if (today < license.ValidFrom || today >= license.ValidTo)
                SetInvalid(license, SboLicenseStatus.LicenseExpired,
                           string.Format(onlyValidFromToText, license.ValidFrom.ToShortDateString(), license.ValidTo.ToShortDateString()));
            else if (!license.DbValid)
                SetInvalid(license, SboLicenseStatus.NotValid, maxNumberOfDatabasesExceededText);
            else if (assignedUsers.Count > license.NumberOfUsers)
                SetInvalid(license, SboLicenseStatus.InvalidNumberOfAssignedUsers, invalidNumberOfAssignedUsersText);
            else if (!assignedUsers.Contains(userName))
                SetInvalid(license, SboLicenseStatus.UserNotAssignedLicense, userNotAssignedText);
        }

        private static void SetInvalid(License license, SboLicenseStatus status, string reason)
        {
            license.Status = status;
            license.InvalidReasonText = reason;
        }

        public static void ValidateComponent(LicenseComponent component, bool userHasLicense)
        {
            if (!userHasLicense)
                component.Status = SboLicenseStatus.UserNotAssignedLicense;
        }

        public static void SetComponentAsExpired(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.LicenseExpired;
        }

        public static void SetComponentAsInvalidumberOfAssigedUsers(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.InvalidNumberOfAssignedUsers;
        }

        /// <summary>
        /// A component is valid only inside a valid licence that lists it as valid.
        /// </summary>
        public static bool IsComponentValid(string componentIdentifier, License license)
        {
            LicenseComponent component;
            return license != null && license.Status == SboLicenseStatus.Ok &&
                   license.Components.TryGetValue(componentIdentifier, out component) &&
                   component.Status == SboLicenseStatus.Valid;
        }

        /// <summary>
        /// Request that asks the licence server to start a component demo; the caller reads the
        /// answer.
        /// </summary>
        public static HttpWebRequest GetActivateComponentRequest(string productIdentifier, string customerIdentifier,
                                                                 string componentIdentifier, WebProxy proxy)
        {
            var url = string.Format("{0}activatecomponentdemo?ProductIdentifier={1}&CustomerIdentifier={2}&ComponentIdentifier={3}",
                                    LicenseServerUrl, Uri.EscapeDataString(productIdentifier),
                                    Uri.EscapeDataString(customerIdentifier), Uri.EscapeDataString(componentIdentifier));
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 30000;
            if (proxy != null) request.Proxy = proxy;
            return request;
        }
    }
}
