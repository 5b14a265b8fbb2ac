/*
 * Implements the form-level macro commands: setting the current form's title after expanding SQL
 * values and dynamic keywords in the argument text, and closing the current or the previous form.
 * After a close, the activation arguments point at whichever form is active.
 */
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class FormController
    {
        #region Methods

        /// <summary>
        /// Sets the Form title with the specified arguments.
        /// </summary>
        /// <param name="activationArguments"> </param>
        /// <param name="arguments">Arguments containing the New Title.</param>
        public static void SetFormTitleCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            //Check for query values
            arguments = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, arguments, activationArguments);


            //Check for dynamic key words
            arguments = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, arguments, DynamicItemDataOutputStyle.RawStyle, activationArguments.CommonEvent.FormDataObjectKey);

            //Set Title
            activationArguments.CurrentForm.Title = arguments;
        }

        /// <summary>
        /// Closes the current form, then points both PreviousForm and CurrentForm at whatever
        /// B1Form.ActiveForm reports after the close. Later commands in the same activation
        /// therefore act on that form.
        /// </summary>
        public static void CloseCommand(IFunctionActivationArguments activationsArguments)
        {
            activationsArguments.CurrentForm.Close();
            B1Form form = B1Form.ActiveForm;
            activationsArguments.PreviousForm = form;
            activationsArguments.CurrentForm = form;
        }

        public static void CloseParentCommand(IFunctionActivationArguments activationsArguments)
        {
            // When a previous form is recorded, it is closed and cleared and CurrentForm is left
            // untouched. A second call then finds PreviousForm null and falls through to
            // CloseCommand.
            if (activationsArguments.PreviousForm != null)
            {
                activationsArguments.PreviousForm.Close();
                activationsArguments.PreviousForm = null;
            }
            else
            {
                CloseCommand(activationsArguments);
            }
        }

        #endregion
    }
}
