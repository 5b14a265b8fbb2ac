/*
 * Describes known error conditions and the startup data cached for the add-on. KnownError is a
 * base record of what to match (message and stack-trace fragments), what to show, which error
 * sources apply, and an overridable SolutionAction whose default does nothing and reports success.
 * The single subclass handles a DI-API COM cast failure at startup, and its action renames a
 * temporary DLL folder. CachedStartupInformation holds localization, database, version, user and
 * installation values passed in through its constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SBO.Enviroment;
using SBO.Logging;

namespace SBO.QuariFen.Model
{
    public abstract class KnownError
    {
        /// <summary>
        /// This placeholder token is embedded in the subclass's TextToDisplay where the exception
        /// message belongs.
        /// </summary>
        internal const string ExceptionMessageKeyword = "#EXCEPTION_MESSAGE#";
        internal const string AddonHumanName = "#ADDON_NAME#";

        public List<string> ErrorToLookFor { get; protected set; }
        public List<string> StackTraceToLookFor { get; protected set; }
        public string TextToDisplay { get; protected set; }
        public KnownErrorType Type { get; protected set; }
        public string SolutionUrl { get; protected set; }
        public List<ErrorSource> ErrorSourcesToReactTo { get; protected set; }
        public string TextToDisplayAfterAction { get; protected set; }

        /// <summary>
        /// The base action performs nothing and returns true. Subclasses override it to attempt a
        /// remedy and return false on failure.
        /// </summary>
        public virtual bool SolutionAction()
        {
            return true;
        }
    }

    public class KnownErrorUnableToCastSapBobs : KnownError
    {
        public KnownErrorUnableToCastSapBobs()
        {
            // Only this one message fragment is matched; StackTraceToLookFor is left unset by this
            // subclass.
            ErrorToLookFor = new List<string> { "Unable to cast COM object to type 'SAPbobsCOM.CompanyClass' to interface type 'SAPbobsCOM.ICompany'" };
            // Addon.AddonData.AddonHumanName is read when the instance is constructed, so the
            // add-on name is fixed into the text at that moment.
            TextToDisplay = "Startup detected that it was unable to run '" + Addon.AddonData.AddonHumanName + "' due to a problem with the installed DI-API (" + ExceptionMessageKeyword + ")." + Environment.NewLine + Environment.NewLine + "Would you like the add-on to automatically try to fix this issue?";
            TextToDisplayAfterAction = "Error fix was tried. In order to continue, please restart the add-on. Should the error continue, then please check DI-API Installation (Install/Reinstall it) or contact your SAP partner";
            // The error is reacted to only when it comes from ErrorSource.Startup.
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            try
            {
                var obsoleteDllFolder = Path.GetTempPath() + "\\SM_OBS_DLL";
                // When the folder does not exist, nothing is moved and the method still returns
                // true.
                if (Directory.Exists(obsoleteDllFolder))
                {
                    // The folder is renamed, not deleted. The suffix is built from the current
                    // time with the format "yyyyMMdd_mm_ss".
                    Directory.Move(obsoleteDllFolder, obsoleteDllFolder + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: Resource Error: {0}", e), LogEntryType.Error);
                // Any exception from the path, existence check or move is logged as an error and
                // reported as failure.
                return false;
            }
            return true;
        }
    }

    public class CachedStartupInformation
    {
        /// <summary>
        /// AddonVersion, SapVersionRaw and SapVersionMajor have internal setters, so code in this
        /// assembly can update them after construction. The other four values stay as constructed.
        /// </summary>
        public CachedStartupInformation(string localization, string database, string addonVersion, int? sapVersionRaw, SboVersionMajor? sapVersionMajor, string userName, string installationId)
        {
            Localization = localization;
            Database = database;
            AddonVersion = addonVersion;
            SapVersionRaw = sapVersionRaw;
            SapVersionMajor = sapVersionMajor;
            UserName = userName;
            InstallationId = installationId;
        }

        public string Localization { get; private set; }
        public string Database { get; private set; }
        public string AddonVersion { get; internal set; }
        public int? SapVersionRaw { get; internal set; }
        public SboVersionMajor? SapVersionMajor { get; internal set; }
        public string UserName { get; private set; }
        public string InstallationId { get; private set; }
    }
}
