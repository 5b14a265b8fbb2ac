/*
 * Runs a macro's SQL text as a command after replacing form-data keywords, in SQL output style,
 * with values from the activating form and its target row.
 */
using SBO.Businesslogic;
using SBO.DataAccess;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ExecuteSqlController
    {
        public static void ExecuteSql(IFunctionActivationArguments activationsArguments, string arguments) {
            arguments = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, arguments, DynamicItemDataOutputStyle.SqlStyle, activationsArguments.CommonEvent.FormDataObjectKey);

            DataLayer.ExecuteCommand(arguments);
        }
    }
}
