/*
 * This entry recognises a startup failure whose message contains the given type-initializer text
 * with a COM exception. It asks the user whether to open a troubleshooting web page and, if they
 * agree, opens it.
 */
using System.Collections.Generic;
using SBO.QuariFen.Control;
using SBO.Businesslogic;

namespace SBO.QuariFen.Model
{
    internal class KnownErrorTheTypeInitializerThrewAnExceptionComException : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnExceptionComException()
        {
            // This text is compared case-insensitively as a substring of the exception's Message.
            ErrorToLookFor = new List<string> { "The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.Runtime.InteropServices.COMException" };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running (The type initializer for 'SBO.DI.Connection' threw an exception (COM Exception)). This is likely due to a missing DI-API registration. Press yes to read more or no for a more detailed error message?";
            // Only exceptions reported with the Startup source trigger this entry.
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            // As a Prompt, SolutionAction runs only after the user answers yes.
            Type = KnownErrorType.Prompt;
        }               

        public override bool SolutionAction()
        {
            ExternalLauncher.Run("http://support.addon-vendor.example/support/troubleshooting/startup/#c1546");
            // Always reporting success means the error form is hidden once the page has been
            // launched.
            return true;
        }
    }
}
