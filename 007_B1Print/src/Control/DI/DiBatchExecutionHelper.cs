/*
 * Sends the emails a batch run created, then runs its SQL actions and marks its documents as
 * printed, skipping both steps for any run whose email failed. Email errors come back keyed by run
 * GUID. Their values are appended to the caller's error list and their keys act as the skip
 * filter, so the emails must be sent before the other two steps.
 */
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;

namespace B1Print.Control.DI
{
    public static class DiBatchExecutionHelper
    {
        public static void SendEmailsAndExecuteSql(DiCreatedEmailController diCreatedEmailController, IEnumerable<MarkAsPrinted> markAsPrinted, List<ExecutionError> errorsDuringBatchRun, PostExecutionResult executionResult, string fromType, ExecutionSource executionSource, EventParameters eventParameters)
        {
            var returnedEmailErrors = diCreatedEmailController.SendEmails(executionResult.CreatedEmails, fromType, executionSource, eventParameters);
            errorsDuringBatchRun.AddRange(returnedEmailErrors.Select(executionError => executionError.Value));

            foreach (var sqlAction in executionResult.SqlActions)
            {
                if (returnedEmailErrors.Any(x => x.Key == sqlAction.RunGuid) == false)
                {
                    errorsDuringBatchRun.AddRange(SqlActionHelper.ExecuteSql(sqlAction));
                }
            }

            // A null markAsPrinted means no documents are marked.
            if (markAsPrinted != null)
            {
                foreach (var mark in markAsPrinted)
                {
                    if (returnedEmailErrors.Any(x => x.Key == mark.RunGuid) == false)
                    {
                        MarkAsPrintedController.MarkAsPrinted(mark.DocEntry, mark.Table);
                    }
                }
            }
        }
    }
}
