/*
 * Sets the current form's pane level from the macro argument, trimmed and parsed with
 * Convert.ToInt32, so " 2 " gives 2 and non-numeric text throws.
 */
using System;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class PanelevelController
    {
        public static void PanelevelCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            activationsArguments.CurrentForm.PaneLevel=Convert.ToInt32(arguments.Trim());
            
        }//End
    }//End
}//End
