/*
 * Dispatches macro function calls by name to public static methods declared on FunctionsAvaliable.
 * The map from name to delegate is built by reflection on the first call. Each later call passes
 * the activation arguments and the parameters, as an array, to the matching delegate.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using System.Reflection;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers {
    static class FunctionCaller {

        private static Dictionary<string, FunctionCallDelegate> _fcallMap;

        /// <summary>
        /// DeclaredOnly leaves out static methods inherited from base types.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
        public static Value GetValueOfFcall(IFunctionActivationArguments activationArguments, string def, List<Value> parms) {
            if (_fcallMap == null) { LoadFunctionDefinitions(); }

            FunctionCallDelegate func;
            _fcallMap.TryGetValue(def, out func);

            // An unknown function name yields null rather than an exception.
            if (func == null) {
                return null;
            }
            return func(activationArguments, parms.ToArray());
        }

        private static void LoadFunctionDefinitions() {
            Type delegateType = typeof (FunctionCallDelegate);
            _fcallMap = new Dictionary<string, FunctionCallDelegate>();
            try {
                var methods = typeof (FunctionsAvaliable).GetMethods(Flags);

                foreach (MethodInfo x in methods) {
                    // Each method must fit FunctionCallDelegate. A mismatch throws, which stops
                    // the loop and leaves only the methods mapped so far. Methods sharing a name
                    // overwrite each other, so the last one wins.
                    _fcallMap[x.Name] = (FunctionCallDelegate) Delegate.CreateDelegate(delegateType, x);
                }
            }
            catch (Exception e) {
                // The map is no longer null after a failure, so loading is not retried.
                Notification.StatusbarError("Macro: Exception when creating functions: " + e);
            }
        }
    }
}
