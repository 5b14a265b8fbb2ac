using SBO.UI;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ActivateController
    {
        /// <summary>
        /// Activate() tells the macro that a new window is now active; with a menu uid the menu is
        /// activated first, and "@name" finds the menu of a user table or of a default form. The
        /// active window becomes the current form and the current form the previous one; the old
        /// previous form goes on the form stack for PopFormStack.
        /// </summary>
        public static void ActivateCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            var menuUid = arguments.Trim();
            if (menuUid.StartsWith("@"))
            {
                var name = menuUid.Substring(1);
                menuUid = B1MenuItem.GetMenuUidFromUserdefinedTable(name) ?? B1MenuItem.GetMenuUidFromDefaultForm(name) ?? menuUid;
            }

            if (menuUid != string.Empty)
            {
                B1MenuItem.ActivateMenuItem(menuUid);
            }

            if (activationsArguments.PreviousForm != null)
            {
                activationsArguments.FormStack.Push(activationsArguments.PreviousForm);
            }

            activationsArguments.PreviousForm = activationsArguments.CurrentForm;
            activationsArguments.CurrentForm = B1Form.ActiveForm;
        }
    }
}
