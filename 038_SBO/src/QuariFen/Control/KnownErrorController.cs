/*
 * Sorts an exception into a known error or not and reacts to it. The public entry point first
 * tests the built-in list of known errors, then the online list only when nothing matched. Each
 * entry matches on its message or stack-trace fragments and on the error source. The entry's type
 * then decides whether to run its solution action, ask the user first, or just hide the error
 * form. The returned result tells the caller whether the error was known, its solution URL, and
 * whether the normal error form should still be shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SBO.QuariFen.Model;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    public static class KnownErrorController
    {
        #region Public methods
        internal static KnownErrorResult CheckForKnownErrors(Exception exception, ErrorSource errorSource)
        {
            // A fresh list is built on every call, so no state is carried between checks.
            var errors = CreateKnownErrors();
            var result = CheckForKnownErrors(exception, errorSource, errors);
            if(!result.WasKnownError)
            {
                // The online list is fetched only when no local entry matched. Its result fully
                // replaces the local one.
                result = CheckForKnownErrors(exception, errorSource, KnownErrorOnlineController.GetKnownErrorsOnline());
            }
            return result;
        }
        #endregion

        #region Private methods

        private static KnownErrorResult CheckForKnownErrors(Exception exception, ErrorSource errorSource, IEnumerable<KnownError> knownErrors)
        {
            // Returned unchanged when no entry matches, including when the list is empty.
            KnownErrorResult result = new KnownErrorResult(false, true, string.Empty);
            // The loop does not stop at the first match. Every matching entry is handled, and a
            // later match overwrites the SolutionUrl set by an earlier one.
            foreach (KnownError knownError in knownErrors)
            {              
                if ((IsExceptionMessageKnown(knownError, exception) || IsStackTraceKnown(knownError, exception)) && ShouldActToErrorSource(knownError, errorSource))
                {
                    result.SolutionUrl = knownError.SolutionUrl;
                    // Set before any action runs. A declined prompt or a failed solution still
                    // counts as a known error, but the error form stays visible.
                    result.WasKnownError = true;
                    switch (knownError.Type)
                    {
                        case KnownErrorType.StatusbarError:
                        case KnownErrorType.MessageBox:
                        case KnownErrorType.StatusbarWarning:
                            ExecuteKnownError(knownError, result, exception, knownError.TextToDisplay);
                            break;
                        case KnownErrorType.Prompt:
                            // The solution only runs if the user accepts the prompt. The follow-up
                            // message then uses TextToDisplayAfterAction rather than
                            // TextToDisplay.
                            if (Notification.Prompt(FormatTextToDisplay(knownError.TextToDisplay, exception)))
                            {
                                ExecuteKnownError(knownError, result, exception, knownError.TextToDisplayAfterAction);
                            }
                            break;
                        case KnownErrorType.Ignore:
                            // Ignore hides the error form without calling SolutionAction.
                            result.ShouldDisplayErrorForm = false;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }                
            }
            return result;
        }

        private static bool ShouldActToErrorSource(KnownError knownError, ErrorSource errorSource)
        {
            // An entry listing ErrorSource.All matches every source. An empty list matches none.
            return knownError.ErrorSourcesToReactTo.Any(source => source == errorSource || source == ErrorSource.All);
        }

        private static bool IsExceptionMessageKnown(KnownError knownError, Exception exception)
        {
            // This is a case-insensitive substring test on the top-level Message only. For
            // example, the entry "invalid form" matches the message "Form - Invalid Form".
            return knownError.ErrorToLookFor.Any(error => exception.Message.ToUpperInvariant().Contains(error.ToUpperInvariant()));
        }

        private static bool IsStackTraceKnown(KnownError knownError, Exception exception)
        {
            if (knownError.StackTraceToLookFor != null)
            {
                // All whitespace is removed from the full ToString output. Each
                // StackTraceToLookFor entry is therefore matched, without whitespace, as a
                // fragment of that text.
                var stackTrace = Regex.Replace(exception.ToString(), @"\s", "").ToUpperInvariant();

                // Entries are only upper-cased, not stripped of whitespace, so they must be
                // written without spaces to match.
                return knownError.StackTraceToLookFor.Any(s => stackTrace.Contains(s.ToUpperInvariant()));
            }
            return false;
        }

        private static void ExecuteKnownError(KnownError knownError, KnownErrorResult result, Exception exception, string textToDisplayAfterAction)
        {
            if (textToDisplayAfterAction == null){textToDisplayAfterAction = String.Empty;}

            string textToDisplayText = FormatTextToDisplay(textToDisplayAfterAction, exception);

            // An exception thrown by SolutionAction is treated the same as a false return.
            var wasSolutionApplied = false;
            try
            {
                wasSolutionApplied = knownError.SolutionAction();
            }
            catch
            {
                wasSolutionApplied = false;
            }
            if (!wasSolutionApplied)
            {
                // On failure the error form is left enabled and the prepared text is not shown.
                Notification.MessageBox("Unable to fix known error. showing the original exception");
                return;
            }
            // Only a successful solution suppresses the error form.
            result.ShouldDisplayErrorForm = false;
            if (!String.IsNullOrEmpty(textToDisplayText))
            {
                switch (knownError.Type)
                {
                    case KnownErrorType.StatusbarError:
                        Notification.StatusbarError(textToDisplayText);
                        break;
                    case KnownErrorType.StatusbarWarning:
                        Notification.StatusbarWarning(textToDisplayText);
                        break;
                    case KnownErrorType.MessageBox:
                    case KnownErrorType.Prompt:
                        // A Prompt entry reports its after-action text in a message box.
                        Notification.MessageBox(textToDisplayText);
                        break;
                    case KnownErrorType.Ignore:
                    default: break;
                }
            }

        }

        private static string FormatTextToDisplay(string textToDisplay, Exception exception)
        {
            // This fills the #EXCEPTION_MESSAGE# and #ADDON_NAME# placeholders. For example,
            // "#ADDON_NAME# failed: #EXCEPTION_MESSAGE#" becomes the add-on name followed by the
            // exception's message.
            return textToDisplay.Replace(@"#EXCEPTION_MESSAGE#", exception.Message).Replace(@"#ADDON_NAME#", Addon.AddonData.AddonHumanName);
        }
        
        private static IEnumerable<KnownError> CreateKnownErrors()
        {
            // Order matters, because when several entries match, the last one's SolutionUrl is
            // kept.
            var errors = new List<KnownError>
            {
                new KnownErrorInvalidForm(),
                new KnownErrorResourceError(),
                new KnownErrorRefCountForThisObjectIsHigherThenZero(),
                new KnownErrorUnknownSession(),
                new KnownErrorMenuAlreadyExist(),
                new KnownErrorServerThrewAnException(),
                new KnownErrorErrorExtractingDllFromCab(),
                new KnownErrorENoInterface(),
                new KnownErrorTheTypeInitializerThrewAnExceptionNotFound(),
                new KnownErrorTheTypeInitializerThrewAnExceptionComException(),
                new KnownErrorTheTypeInitializerThrewAnException(),
                new KnownErrorProtectedMemory(),
                new KnownErrorSapLicenseError(),
                new KnownErrorUnableToCastSapBobs(),
                new KnownErrorCouldNotCommitTransaction(),
            };
            return errors;
        }
        #endregion

    }
}
