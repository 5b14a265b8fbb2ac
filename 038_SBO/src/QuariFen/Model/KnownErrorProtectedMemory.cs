/*
 * Known-error entry that matches the protected-memory exception text for every error source and
 * prompts the user. Its fix action renames a cache folder under the user's temp path, so that it
 * is no longer at its original path.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SBO.QuariFen.Model
{
  internal class KnownErrorProtectedMemory : KnownError
  {
    public KnownErrorProtectedMemory()
    {
      // The match text is the exact .NET message for an AccessViolationException.
      ErrorToLookFor = new List<string>() { "Attempted to read or write protected memory. This is often an indication that other memory is corrupt." };
      TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from working correctly (Attempted to read or write protected memory). Would you like the add-on to automatically try to fix this issue?";
      SolutionUrl = "http://service.example/support/troubleshooting/general_errors/#c1583";
      TextToDisplayAfterAction = "Error fix was tried. In order to continue, please restart the add-on. Should the error continue, then please contact your SAP partner";
      ErrorSourcesToReactTo = new List<ErrorSource>() { ErrorSource.All };
      Type = KnownErrorType.Prompt;
    }

    public override bool SolutionAction()
    {
      //Move the temp cache folder aside
      try
      {
        // The folder name is appended after an extra backslash to whatever GetTempPath returns.
        string folderPath = Path.GetTempPath() + "\\" + "SM_OBS_DLL";
        if (Directory.Exists(folderPath))
        {
          // The new name adds "_old_" and a stamp built from the date plus minutes and seconds, so
          // repeated fixes usually get distinct names.
          Directory.Move(folderPath, folderPath + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
        }
      }
      catch (Exception e)
      {
        Logging.Log.WriteDefaultLogEntry("Could not autofix known issue: Attempted to read or write protected memory: " + e, Logging.LogEntryType.Error);
        // False tells the caller the fix failed, after the cause has been logged as an error.
        return false;
      }

      return true;
    }
  }
}
