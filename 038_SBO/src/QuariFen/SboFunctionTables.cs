/*
 * Gathers the table ids and field names that the add-on uses for its own tables. Each nested
 * struct holds only constants: Uid names the table, and the nested Fields struct names its
 * columns. EmployeeMasterData has no Uid and defines only field names. All ids and field names
 * share the BOY_ prefix.
 */
namespace SBO.QuariFen
{
    public struct SboFunctionTables
    {
        public struct AddonVersions
        {
            public const string Uid = "BOY_SBO_AVERSIONS";
            
            /// <summary>
            /// Major, Minor, Build and Revision split a version into four columns. EulaVersion
            /// reuses the same names and adds a user column.
            /// </summary>
            public struct Fields
            {
                public const string ProductIdentifier = "BOY_IDENTI";

                public const string Major = "BOY_MAJOR";

                public const string Minor = "BOY_MINOR";
                
                public const string Build = "BOY_BUILD";
                
                public const string Revision = "BOY_REVISION";
            }
        }

        public struct DatabaseInformation
        {
            public const string Uid = "BOY_SBO_DBINFO";

            public struct Fields
            {
                public const string UseIntegratedSecurity = "BOY_UIS";

                public const string DatabaseUsername = "BOY_DB_USER";

                public const string DatabasePassword = "BOY_DB_PASS";
            }
        }

        /// <summary>
        /// This struct has no Uid constant; only column names are defined here.
        /// </summary>
        public struct EmployeeMasterData
        {
            public struct Fields
            {
                public const string ElderixRemoteUser = "BOY_SBO_USER";

                public const string ElderixRemotePass = "BOY_SBO_PASS";

                public const string ElderixRemoteRole = "BOY_SBO_ROLE";
            }
        }

        /// <summary>
        /// The ProductIdentifier and version field names repeat those of AddonVersions, so the two
        /// tables share their column names.
        /// </summary>
        public struct EulaVersion
        {
            public const string Uid = "BOY_SBO_EULA";

            public struct Fields
            {
                public const string ProductIdentifier = "BOY_IDENTI";

                public const string User = "BOY_USER";

                public const string Major = "BOY_MAJOR";

                public const string Minor = "BOY_MINOR";

                public const string Build = "BOY_BUILD";

                public const string Revision = "BOY_REVISION";
            }
        }

        public struct Feedback
        {
            public const string Uid = "BOY_SBO_FEEDBACK";
            public struct Fields
            {
                public const string UseFeedback = "BOY_USE_FEEDBACK";
            }
        }

        public struct LicenseAssignments
        {
            public const string Uid = "BOY_SBO_LICASSN";

            public struct Fields
            {
                /// <summary>
                /// LicenseAssignments and LicenseEncryptedData both name their identifier column
                /// BOY_ID.
                /// </summary>
                public const string Identifier = "BOY_ID";

                public const string Username = "BOY_USR";
            }
        }

        public struct LicenseConfig
        {
            public const string Uid = "BOY_SBO_LICCONF";

            public struct Fields
            {
                public const string Url = "BOY_URL";
            }
        }

        public struct LicenseEncryptedData
        {
            public const string Uid = "BOY_SBO_LICDATA";

            public struct Fields
            {
                public const string Identifier = "BOY_ID";

                /// <summary>
                /// Data and LastUpdated sit beside the identifier in the same table.
                /// </summary>
                public const string Data = "BOY_DAT";

                public const string LastUpdated = "BOY_LASTU";
            }
        }

        public struct PartnerInformation
        {
            public const string Uid = "BOY_SBO_PARTNER";

            public struct Fields
            {
                public const string Email = "BOY_EMAIL";
            }
        }
    }
}
