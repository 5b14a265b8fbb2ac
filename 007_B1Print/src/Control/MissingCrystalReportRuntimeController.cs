using System;
using SBO.Businesslogic;
using SBO.UI;

using B1Print.LRF;
using B1Print.Model;

namespace B1Print.Control
{
    public static class MissingCrystalReportRuntimeController
    {
        /// <summary>
        /// Handle error when Crystal Runtime is missing, this method should be called in catch
        /// </summary>
        /// <param name="executionSource"></param>
        /// <param name="ex"></param>
        /// <returns>true if error should break (abort method)</returns>
        public static bool ErrorIsRegardingMissingCrystalRuntime(ExecutionSource executionSource, Exception ex)
        {
            // Prompts only when the call comes from a window; for other sources it returns false,
            // so the caller handles the error itself.
            if (executionSource == ExecutionSource.Window && ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS"))
            {
                if (Notification.Prompt(Translation.CrystalReportErrorMissingRuntime))
                {
                    ExternalLauncher.Run("http://www.reportvendor.example/sbo");
                }
                return true;
            }

            return false;
        }
    }
}
