/*
 * Builds a map from script function names to delegates by reflecting over FunctionsAvaliable, then
 * uses it to check whether a name is a function and to invoke it. The map is built lazily on first
 * use by either public entry point, and later calls share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniversalFunctions.Model;


namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    /// <summary>
    /// Main FileExporterScripter logic. It recognizes and invokes a function call.
    /// </summary>
    internal static class FunctionCaller
    {
        /// <summary>
        /// Only public static methods declared directly on FunctionsAvaliable are picked up;
        /// inherited and instance methods are ignored.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static;
        private static Dictionary<string, FunctionCallDelegate> _fcallMap;

        /// <summary>
        /// Calls a function based on its string representation
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="parms"></param>
        /// <returns></returns>
        public static FileExporterValue GetValueOfFcall(string functionName, List<FileExporterValue> parms)
        {
            var map = GetFunctionBindings();

            if (map != null)
            {
                FunctionCallDelegate @delegate;
                // This lookup is case-sensitive, unlike IsVariableAFunction, and an unknown name
                // makes the method return null.
                map.TryGetValue(functionName, out @delegate);

                if (@delegate == null)
                {
                    return null;
                }

                return @delegate(parms.ToArray());
            }
            return null;
        }

        public static bool IsVariableAFunction(string variable)
        {
            var functions = GetFunctionBindings();

            // Both sides are upper-cased with the invariant culture, so "sum" and "SUM" both match
            // a method named Sum.
            return functions.Any(functions1 => functions1.Key.ToUpperInvariant() == variable.ToUpperInvariant());
        }
        
        public static Dictionary<string, FunctionCallDelegate> GetFunctionBindings()
        {
            // After the first load _fcallMap is non-null, even when empty, so later calls reuse it
            // instead of reflecting again.
            if (_fcallMap == null)
            {
                LoadFunctionDefinitions();
            }
            return _fcallMap;
        }

        private static void LoadFunctionDefinitions()
        {
            var delegateType = typeof (FunctionCallDelegate);
            _fcallMap = new Dictionary<string, FunctionCallDelegate>();
            try
            {
                MethodInfo[] methods = typeof (FunctionsAvaliable).GetMethods(Flags);
                

                foreach (MethodInfo method in methods)
                {
                    // Overloads that share a name overwrite each other here. A method whose
                    // signature does not fit FunctionCallDelegate makes CreateDelegate throw,
                    // which ends the loop with only the earlier methods bound.
                    _fcallMap[method.Name] =
                        (FunctionCallDelegate) Delegate.CreateDelegate(delegateType, method, true);
                }
            }
            catch
            {
               
            }
        }

    }

}
