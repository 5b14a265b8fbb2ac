/*
 * Recognises the startup failure in which the SBO.DI.Connection type initializer threw a
 * FileNotFoundException, and answers it with a message box that names the add-on and asks for the
 * DI API to be installed or reinstalled.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    class KnownErrorTheTypeInitializerThrewAnExceptionNotFound : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnExceptionNotFound()
        {
            ErrorToLookFor = new List<string>()
                                 {   
                                     "The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.IO.FileNotFoundException",
                                 };

            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running (The type initializer for 'SBO.DI.Connection' threw an exception (FileNotFoundException)). This is most likely due to the DI-API is not installed or currupt. Please try to install/reinstall DI-API and try again?";
            // It reacts only to errors raised during startup.
            ErrorSourcesToReactTo = new List<ErrorSource>{ ErrorSource.Startup };
            Type = KnownErrorType.MessageBox;
        }
    }
}
