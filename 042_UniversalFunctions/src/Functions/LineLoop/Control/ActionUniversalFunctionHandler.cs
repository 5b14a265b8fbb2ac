/*
 * Runs the universal functions attached to a line loop action for one source row and one target
 * row. ExecuteUniversalFunctions uses the FirstPassMade flag on the action's function list to run
 * one extra function the first time. ExecuteNextUniversalFunction builds new activation arguments
 * for the next code, sets the event rows, runs the function and copies the form state back
 * afterwards.
 */
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.LineLoop.Control
{
    public static class ActionUniversalFunctionHandler
    {
        /// <summary>
        /// Even out which UF to execute and ensure it is executed one more time if it is supposed to run before target values
        /// </summary>
        /// <param name="activationsArguments"></param>
        /// <param name="lineLoopAction"></param>
        /// <param name="sourceRowCounter"></param>
        /// <param name="targetRowCounter"></param>
        /// <param name="configurationLineLoop"></param>
        public static void ExecuteUniversalFunctions(IFunctionActivationArguments activationsArguments, int sourceRowCounter, int targetRowCounter, ConfigurationLineLoopAction lineLoopAction, ConfigurationLineLoop configurationLineLoop)
        {
            //Execute before the "real" executions
            if (!lineLoopAction.UniversalFunctions.FirstPassMade)
            {
                ExecuteNextUniversalFunction(activationsArguments, sourceRowCounter, targetRowCounter, lineLoopAction, configurationLineLoop);
                // The flag is stored on the action's configuration object, so later calls with the
                // same action skip the extra run.
                lineLoopAction.UniversalFunctions.FirstPassMade = true;
            }

            ExecuteNextUniversalFunction(activationsArguments, sourceRowCounter, targetRowCounter, lineLoopAction, configurationLineLoop);
        }

        /// <summary>
        /// Execute the next Universal Function throughout the loop
        /// </summary>
        /// <param name="activationsArguments"></param>
        /// <param name="lineLoopAction"></param>
        /// <param name="sourceRowCounter"></param>
        /// <param name="targetRowCounter"></param>
        /// <param name="configurationLineLoop"></param>
        private static void ExecuteNextUniversalFunction(IFunctionActivationArguments activationsArguments, int sourceRowCounter, int targetRowCounter, ConfigurationLineLoopAction lineLoopAction, ConfigurationLineLoop configurationLineLoop)
        {
            if (lineLoopAction.UniversalFunctions.GetNextUniversalFunctionToExecute() != string.Empty)
            {
                // AddOnData, CommonEvent and the form fields are shared references, so the row
                // numbers set below also change the caller's CommonEvent.
                var copy = new FunctionActivationArguments(lineLoopAction.UniversalFunctions.GetNextUniversalFunctionToExecute())
                    {
                        AddOnData = activationsArguments.AddOnData,
                        CommonEvent = activationsArguments.CommonEvent,
                        PreviousForm = activationsArguments.PreviousForm,
                        CurrentForm = activationsArguments.CurrentForm,
                        FormStack = activationsArguments.FormStack
                    };

                // When there is no previous form, or the previous form is the current one, both
                // rows take the source counter; otherwise the target row takes the target counter.
                // With source 3 and target 7, a single form gets 3 and 3, while a switched form
                // gets 3 and 7.
                if (copy.PreviousForm == null || copy.PreviousForm.UniqueID == copy.CurrentForm.UniqueID)
                {
                    copy.CommonEvent.SourceRow  = sourceRowCounter;
                    copy.CommonEvent.TargetRow  = sourceRowCounter;
                }
                else
                {
                    copy.CommonEvent.SourceRow  = sourceRowCounter;
                    copy.CommonEvent.TargetRow  = targetRowCounter;
                }

                Module.ExecuteUniversalFunction(copy.Code, copy);

                // Carrying the forms back lets the next function in the loop continue on any form
                // this one opened or moved to.
                activationsArguments.PreviousForm   = copy.PreviousForm;
                activationsArguments.CurrentForm    = copy.CurrentForm;
                activationsArguments.FormStack      = copy.FormStack;
            }
        }
    }
}
