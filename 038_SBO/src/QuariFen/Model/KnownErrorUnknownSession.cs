/*
 * Describes how the add-on recognises and reports the license-server "Unknown session" failure.
 * Errors matching one of the listed localised messages for code 100000004 are shown to the user in
 * a message box, with advice to restart the client.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;

namespace SBO.QuariFen.Model
{
    public class KnownErrorUnknownSession : KnownError
    {
        public KnownErrorUnknownSession()
        {
            ErrorToLookFor = new List<string>
            {
                // English
                "100000004 - Unknown session",
                // Dutch
                "100000004 - Onbekende sessie",
                // Norway
                "100000004 - Nezn", 
                // Denmark
                "100000004 - Ukendt session",
                // Germany
                "100000004 - Unbekannte Sitzung",
            };
            // The add-on's display name is read once, when the instance is built, and the
            // #EXCEPTION_MESSAGE# token is kept literally in the text.
            TextToDisplay = "Startup detected that it was unable to run '"+Addon.AddonData.AddonHumanName+"' (Unknown session)." + Environment.NewLine + 
                            "This of often an error that follows after another startup error and user has tried to restart the add-on directly from the client. " +
                            "The problem lies in the SAP License server is not ready for a new connection. " +
                            "Please shut down the SAP Business One Client and start it again. " +
                            "If there is any errors prior to this please contact your SAP Partner with that error. " + Environment.NewLine
                             + "(#EXCEPTION_MESSAGE#)";

            // This entry handles only errors raised at startup.
            ErrorSourcesToReactTo = new List<ErrorSource>
            {
                ErrorSource.Startup
            };

            Type = KnownErrorType.MessageBox;
        }
    }
}
