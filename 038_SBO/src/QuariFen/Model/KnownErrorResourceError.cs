/*
 * Defines a known error matched by the text "Resource error" from every error source, handled as a
 * prompt that offers an automatic fix. The prompt text includes the add-on's name and
 * ExceptionMessageKeyword. SolutionAction renames a folder under the temp path and reports through
 * its return value whether that worked, logging any exception instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SBO.Logging;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// The client's "Resource error" comes from a damaged temp DLL folder; the fix moves that folder
    /// aside so the client rebuilds it.
    /// </summary>
    internal class KnownErrorResourceError : KnownError
    {
        public KnownErrorResourceError()
        {
            ErrorToLookFor = new List<string> { "Resource error" };
            TextToDisplay = "'" + Addon.AddonData.AddonHumanName + "' has encountered a resource error in your SAP Business One installation (" + ExceptionMessageKeyword + ")." + Environment.NewLine + Environment.NewLine + "Would you like the add-on to automatically try to fix this issue?";
            TextToDisplayAfterAction = "Error fix was tried. In order to continue, please restart the add-on. Should the error continue, then please contact your SAP partner";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            try
            {
                var obsoleteDllFolder = Path.GetTempPath() + "\\SM_OBS_DLL";
                if (Directory.Exists(obsoleteDllFolder))
                {
                    // The new name appends "_old_" and a time stamp in the format shown; if a
                    // folder of that name already exists, Move throws and the catch returns false.
                    Directory.Move(obsoleteDllFolder, obsoleteDllFolder + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: Resource Error: {0}", e), LogEntryType.Error);
                return false;
            }
            // Also true when the folder does not exist and nothing was moved.
            return true;
        }
    }
}
