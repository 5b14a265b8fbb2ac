/*
 * Looks up universal function configurations by code and runs one universal function from inside
 * another. Every lookup goes through ConfigurationController.GetConfiguration. GetSqlValuesToSet
 * turns a "SQL:" value into the result of its query. UniversalFunctionCommand uses it to resolve a
 * code, runs that function on cloned arguments, then copies the form state back into the caller's
 * arguments.
 */
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.View;
using UniversalFunctions.Model;

namespace UniversalFunctions.Control
{
    public static class UniversalFunctionController
    {
        public static bool ExistUniversalFunction(string universalFunction)
        {
            // Only the empty string is answered without a lookup; null is passed on to
            // GetConfiguration.
            if (universalFunction == string.Empty)
            {
                return false;
            }

            return ConfigurationController.GetConfiguration(universalFunction) != null;
        }

        public static Model.Configuration GetConfiguration(string universalFunction)
        {
            if (universalFunction == string.Empty)
            {
                return null;
            }

            return ConfigurationController.GetConfiguration(universalFunction);
        }

        public static string GetUniversalFunctionType(string universalFunctionToActivate)
        {
            Model.Configuration configuration = ConfigurationController.GetConfiguration(universalFunctionToActivate);
            if (configuration == null)
            {
                return null;
            }

            return configuration.Function;
        }

        public static string GetSqlValuesToSet(B1Form eventForm, int row, string valueToSet, IFunctionActivationArguments activationArguments)
        {
            // The prefix test ignores case, so "sql:" counts too. The four prefix characters are
            // dropped, form keywords for the given row are filled in, and the query's value
            // replaces the text. For example "SQL:SELECT 1" returns the result of running "SELECT
            // 1", while any other text comes back unchanged.
            if (valueToSet.ToUpperInvariant().StartsWith("SQL:"))
            {
                valueToSet = DataLayer.GetValueAsString(DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, valueToSet.Substring(4), activationArguments.CommonEvent.FormDataObjectKey));
            }
            return valueToSet;
        }

        /// <summary>
        /// Macro command UF(code): runs another universal function on the macro's forms and event;
        /// a "SQL:" argument is run first and its value is the code. Forms the function moved to
        /// stay current for the rest of the macro.
        /// </summary>
        public static void UniversalFunctionCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            string code = GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, arguments, activationArguments);
            IFunctionActivationArguments copy = activationArguments.Clone(code);

            Module.ExecuteUniversalFunction(code, copy);

            // Only these three fields are copied back; any other state the called function changed
            // stays with the copy.
            activationArguments.PreviousForm = copy.PreviousForm;
            activationArguments.CurrentForm = copy.CurrentForm;
            activationArguments.FormStack = copy.FormStack;
        }
    }
}
