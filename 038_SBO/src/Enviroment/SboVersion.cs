/*
 * Reports the running SBO version and which API features it offers, all based on one integer read
 * from the Version column of CINF and cached in a static field. Raw queries the database only
 * while the cache holds -1, and ClearCache resets it so the next read queries again. Major maps
 * the leading decimal digits of Raw to an enum value, and each Is…Supported method compares Raw
 * with a fixed threshold, so once the value is cached the checks cost no further query.
 */
using System;

namespace SBO.Enviroment
{
    /// <summary>
    /// Contains version information from SBO 
    /// </summary>
    public static class SboVersion
    {
        /// <summary>
        /// Major number of SBO version
        /// </summary>
        public static SboVersionMajor Major
        {
            get
            {
                // Reading Raw once here keeps every prefix test below on the same value.
                int raw = Raw;
                // Matches the first three digits: for example, 881305 becomes "881" and yields
                // Sbo881. Raw needs at least three digits, since a shorter string makes Substring
                // throw.
                switch (raw.ToString().Substring(0, 3))
                {
                    case "670":
                        return SboVersionMajor.Sbo2004A;
                    case "730":
                        return SboVersionMajor.Sbo2004B;
                    case "770":
                        return SboVersionMajor.Sbo2004C;
                    case "680":

                        // For the 680 prefix the fourth digit splits the release: 6801… and 6802…
                        // give Sp0, and any other, such as 6803…, gives Sp1.
                        switch (raw.ToString().Substring(0, 4))
                        {
                            case "6801":
                            case "6802":
                                return SboVersionMajor.Sbo2005ASp0;
                            default:
                                return SboVersionMajor.Sbo2005ASp1;
                        }
                    case "740":
                        return SboVersionMajor.Sbo2005B;
                    case "800":

                        // Only a value starting with 8001 is Sbo2007A; any other 800 prefix gives
                        // Sbo2007ASp1.
                        switch (raw.ToString().Substring(0, 4))
                        {
                            case "8001":
                                return SboVersionMajor.Sbo2007A;
                            default:
                                return
                                    SboVersionMajor.Sbo2007ASp1;
                        }
                    case "860":
                        return SboVersionMajor.Sbo2007B;
                    case "880":
                        return SboVersionMajor.Sbo88;
                    case "881":
                        return SboVersionMajor.Sbo881;
                    case "882":
                        return SboVersionMajor.Sbo882;
                    case "900":
                        return SboVersionMajor.Sbo90;
                    // Any prefix not listed gives Unknown.
                    default:
                        return SboVersionMajor.Unknown;
                }
            }
        }

        /// <summary>
        /// Raw (not pretty) version number of SBO
        /// </summary>
        public static int Raw
        {
            get
            {
                // -1 marks an empty cache, so a query result of -1 would be fetched again on every
                // read.
                if (_rawCache != -1) return _rawCache;

                // Stores the query result so that later reads, including every feature check, skip
                // the database.
                _rawCache = SBO.DI.B1Recordset.GetIntegerValueFromSQL("SELECT Version FROM CINF");
                return _rawCache;
            }
        }

        /// <summary>
        /// Uses a strict comparison, unlike the other checks: at exactly 881305 this returns false
        /// while IsCellAndRowColoringSupported returns true.
        /// </summary>
        public static bool IsMultipleCostingCodesSupported()
        {
            return Raw > 881305;
        }

        public static bool IsMsSqlServer2008Supported()
        {
            return Raw >= 800181;
        }

        public static bool IsUdoDataAccessSupported()
        {
            return Raw >= 800181;
        }

        public static bool IsGridAndMatrixSortSupported()
        {
            return Raw >= 800234;
        }

        public static bool IsSapCockpitSupported()
        {
            return Raw >= 880230;
        }

        public static bool IsUiPasswordFieldSupported()
        {
            return Raw >= 880231;
        }

        public static bool IsCellAndRowColoringSupported()
        {
            return Raw >= 881305;
        }

        /// <summary>
        /// New methods to open a form was introduced in this version
        /// </summary>
        public static bool IsLinkButtonOpenFormSupported()
        {
            return Raw >= 880237;
        }

        public static bool IsEventFormVisibleSupported()
        {
            // Comparisons are numeric on the whole raw value, so 882072 passes this 882070
            // threshold but 882066 does not.
            return Raw >= 882070;
        }

        /// <summary>
        /// There was a new method in 8.82 SP01 PL07 to tell if in hosted envirement
        /// </summary>
        public static bool IsApplicationIsHostedEnvironmentSupported()
        {
            return Raw >= 882070;
        }

        /// <summary>
        /// From this version of the API you can create & install an adddon with no connection towards the database
        /// </summary>
        public static bool IsLightWeightDeploymentSupported()
        {
            return Raw >= 882072;
        }

        public static bool IsUdoEventSupported()
        {
            // Several checks share the 882066 threshold, so they all become true together at that
            // value.
            return Raw >= 882066;
        }

        public static bool IsServerInvokeEventSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFormattedSearchCompletedEventSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFolderAutoPaneSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsCommonSettingEnableArrowSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFormVisibleExSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFormMaxWidthSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFormMaxHeightSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsFormEnableFormattedSearchSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsLinkedButtonLinkedFormXmlPathSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsRowHeadersTitleObjectSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsSboGuiApiGetAppIdFromProcessIdSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsSboAppLinkPidSupported()
        {
            return Raw >= 882066;
        }

        public static bool IsMatrixClearRowDataSupported()
        {
            // Sits between the 882066 and 882070 thresholds, so 882068 or 882069 enables this
            // check but not IsEventFormVisibleSupported.
            return Raw >= 882068;
        }

        public static bool IsApplicationFocusRestoredSupported()
        {
            return Raw >= 882070;
        }

        public static bool IsUiCompanyGetExtensionSharedFolderExPathSupported()
        {
            return Raw >= 882072;
        }

        public static bool IsDunningWizardAutomaticPostingSupported()
        {
            // The threshold comes from the SboVersionRaw enum converted to int rather than from a
            // literal.
            return Raw >= Convert.ToInt32(SboVersionRaw.Sbo882Sp00Pl00);
        }

        public static bool IsPurchaseQuotationSupported()
        {
            return Raw >= 881305;
        }

        public static bool IsApplicationActivateToolbarSupported()
        {
            return Raw >= 881321;
        }

        public static bool IsApplicationRemoveWindowsMessageSupported()
        {
            return Raw >= 881321;
        }

        public static bool IsStatusBarSetSystemMessageSupported()
        {
            return Raw >= 881321;
        }

        /// <summary>
        /// Clear the cached version information
        /// </summary>
        public static void ClearCache()
        {
            // Resets to the -1 sentinel; the next Raw read, and with it Major and every check,
            // queries the database again.
            _rawCache = -1;
        }

        public static bool IsGridAndMatrixSumColumnSupported()
        {
            return Raw >= 881305;
        }

        public static bool IsMatrixLoadFromDataSourceExSupported()
        {
            return Raw >= 881317;
        }

        public static bool IsUiCompanyGetUserStorageSupported()
        {
            // This is the highest literal threshold in this class, so only values of 882073 and
            // above pass.
            return Raw >= 882073;
        }

        public static bool IsComboboxExpandTypeSupported()
        {
            return Raw >= 881316;
        }

        /// <summary>
        /// Starts at -1 so that the first Raw read queries the database.
        /// </summary>
        static int _rawCache = -1;
    }
}
