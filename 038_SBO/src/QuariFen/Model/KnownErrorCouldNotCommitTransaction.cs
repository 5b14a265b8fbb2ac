/*
 * Describes one recognized error, identified by the -1116 commit-failure text and handled only at
 * startup. It is shown as a prompt naming the add-on, and its solution action opens an explanatory
 * document.
 */
using System.Collections.Generic;
using SBO.Businesslogic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorCouldNotCommitTransaction : KnownError
    {
        public KnownErrorCouldNotCommitTransaction()
        {
            ErrorToLookFor = new List<string> { "-1116 - Could not commit transaction" };
            // The text is built once, at construction, so the add-on name is read from
            // Addon.AddonData at that moment.
            TextToDisplay = "The Add-on '" + Addon.AddonData.AddonHumanName + "' detected a known issue (#EXCEPTION_MESSAGE#)." + System.Environment.NewLine +
                            "This error is most likely due to an incorrect usage of the SAP SBO_SP_TransactionNotification Stored Procedure. " + System.Environment.NewLine +
                            "Press the 'Yes' button to get more information on this issue, or press 'No' to get the detailed error and contact your SAP Partner with the shown error. ";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

        /// <summary>
        /// Opens the explanatory document through ExternalLauncher and always reports success by
        /// returning true.
        /// </summary>
        public override bool SolutionAction()
        {
            ExternalLauncher.Run("http://service.vendor.example/fileadmin/user_upload/documents/support/SBO_SP_TransactionNotification_Problem.pdf");
            return true;
        }
    }
}
