using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBOLicense.Model;

namespace SBOLicense
{
    /// <summary>
    /// A licence as LicenseController hands it out: read from the licence server's data, or one of
    /// the licences that stand for a failed or unfinished check. Only this assembly creates a
    /// licence or changes its values.
    /// </summary>
    public class License
    {
        internal License()
        {
            InvalidReasonText = string.Empty;
            Edition = string.Empty;
            DbValid = true;
            AdditionalData = new AdditionalData();
            Components = new Dictionary<string, LicenseComponent>();
        }

        public SboLicenseStatus Status { get; internal set; }
        public string InvalidReasonText { get; internal set; }
        /// <summary>
        /// Set while the licence stands in for a check that has not finished yet.
        /// </summary>
        public bool IsLicenseTemporary { get; internal set; }
        public string ProductIdentifier { get; internal set; }
        public string ProductName { get; internal set; }
        internal string CustomerIdentifier { get; set; }
        public string Edition { get; internal set; }
        public int NumberOfUsers { get; internal set; }
        public DateTime ValidFrom { get; internal set; }
        public DateTime ValidTo { get; internal set; }
        /// <summary>
        /// Highest version the licence covers (first three parts); null for no version limit.
        /// </summary>
        public Version Version { get; internal set; }
        public Version HighestVersionNotInBeta { get; internal set; }
        public AdditionalData AdditionalData { get; internal set; }
        public bool MaintenanceWarning { get; internal set; }
        /// <summary>
        /// False when the licence is used in more databases than it allows.
        /// </summary>
        public bool DbValid { get; internal set; }
        public Dictionary<string, LicenseComponent> Components { get; internal set; }
    }
}
