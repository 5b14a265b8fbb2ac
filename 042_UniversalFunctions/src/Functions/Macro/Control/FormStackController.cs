/*
 * Steps macro form context back one level: the previous form becomes current, then the next form
 * popped from the stack becomes previous. Each step is skipped when there is nothing to take.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class FormStackController
    {
        public static void PopFormStack(IFunctionActivationArguments activationsArguments)
        {
            if (activationsArguments.PreviousForm != null)
            {
                activationsArguments.CurrentForm = activationsArguments.PreviousForm;
            }
            if (activationsArguments.FormStack.Count > 0)
            {
                activationsArguments.PreviousForm = activationsArguments.FormStack.Pop();
            }
        }
    }
}
