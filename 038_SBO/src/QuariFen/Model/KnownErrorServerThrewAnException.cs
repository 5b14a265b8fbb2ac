/*
 * Defines two known errors that the add-on can recognise and offer to fix. Each constructor sets
 * the message texts to match, the prompt shown to the user, a help link, the text shown after the
 * fix, the error sources to react to, and the Prompt type. SolutionAction performs the fix. In
 * both cases it renames a folder under the user's temp path, if that folder exists, to a
 * timestamped name so it is no longer found under its old name. It returns false, with a logged
 * error, only if that rename throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SBO.Logging;

namespace SBO.QuariFen.Model
{
    public class KnownErrorServerThrewAnException : KnownError
    {
        public KnownErrorServerThrewAnException()
        {
            // Matched against incoming error text; this class reacts to a single phrase.
            ErrorToLookFor = new List<string> { "The server threw an exception" };

            TextToDisplay = string.Format("{0} has encountered a problem in your SAP Business One installation that prevent the add-on from running correctly (The server threw an exception). Would you like the add-on to try to automatically fix this issue?", Addon.AddonData.AddonHumanName);

            SolutionUrl = @"http://service.addon-vendor.example/support/troubleshooting/general_errors/";

            TextToDisplayAfterAction = string.Format("Error fix was successfull. In order to continue, please restart the add-on. Should the error continue, then please contact your SAP partner");

            // ErrorSource.All makes this error apply wherever it is raised, unlike the
            // startup-only error below.
            ErrorSourcesToReactTo = new List<ErrorSource>
                                        {
                                            ErrorSource.All
                                        };

            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            try
            {
                var tempFolder = Path.GetTempPath() + @"\SM_OBS_DLL";

                if (Directory.Exists(tempFolder))
                {
                    // The new name appends "_old_" and a timestamp from DateTime.Now. If a folder
                    // with that name already exists, Directory.Move throws, and the catch below
                    // reports failure.
                    Directory.Move(tempFolder,
                                   tempFolder + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: Server Threw an Exception: {0}", ex),
                                         LogEntryType.Error);
                return false;

            }

            // Also returns true when the folder does not exist, since there is then nothing to
            // move.
            return true;
        }
    }

	/// <summary>
	/// Same fix as the class above, but it matches only the type-initializer failure of
	/// SBO.DI.Connection and reacts only to the Startup source.
	/// </summary>
	internal class KnownErrorTheTypeInitializerThrewAnException : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnException()
        {
            // Two phrasings of the same message, English and a translated one, so the error is
            // caught whatever the language of the error text.
            ErrorToLookFor = new List<string>
                                 {
                                     "The type initializer for 'SBO.DI.Connection' threw an exception",
                                     "De type-initialisatiefunctie voor SBO.DI.Connection heeft een utzondering veroorzaakt"
                                 };

            TextToDisplay = string.Format("{0} has encountered a problem in your SAP Business One installation that prevent the add-on from running (The type initializer for 'SBO.DI.Connection' threw an exception). Would you like the add-on to automatically fix this issue?", Addon.AddonData.AddonHumanName);

            SolutionUrl = @"http://service.addon-vendor.example/support/troubleshooting/startup/";

            TextToDisplayAfterAction = string.Format("Error fix was successfull. In order to continue, please restart the add-on. Should the error continue, then please try to reinstall the DI-API on the machine.");

            ErrorSourcesToReactTo = new List<ErrorSource>
                                        {
                                            ErrorSource.Startup
                                        };

            Type = KnownErrorType.Prompt;
        }

        /// <summary>
        /// Identical to the folder rename above; only the logged message differs.
        /// </summary>
        public override bool SolutionAction()
        {
            try
            {
                var tempFolder = Path.GetTempPath() + @"\SM_OBS_DLL";

                if (Directory.Exists(tempFolder))
                {
                    Directory.Move(tempFolder,
                                   tempFolder + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: The type initializer for 'SBO.DI.Connection' threw an exception: {0}", ex),
                                         LogEntryType.Error);
                return false;

            }

            return true;
        }
    }
}
