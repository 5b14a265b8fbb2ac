/*
 * Defines one known error. It is matched on the E_NOINTERFACE HRESULT text, applies only to the
 * Startup source, and is shown as a message box.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorENoInterface : KnownError
    {
        public KnownErrorENoInterface()
        {
            ErrorToLookFor = new List<string>
            {
                "HRESULT: 0x80004002 (E_NOINTERFACE)"
            };

            // Reads the static Addon.AddonData when the object is constructed, so that data must
            // be set before this class is instantiated.
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running (HRESULT: 0x80004002 (E_NOINTERFACE)). This is most likely due to the DI-API is not installed or currupt. Please try to install/reinstall DI-API and try again?";

            ErrorSourcesToReactTo = new List<ErrorSource>
            {
                ErrorSource.Startup
            };

            Type = KnownErrorType.MessageBox;
        }
    }
}
