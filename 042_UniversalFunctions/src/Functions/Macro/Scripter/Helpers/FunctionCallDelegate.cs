/*
 * Signature for callables that receive activation arguments plus any number of Value arguments and
 * return a Value.
 */
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
	internal delegate Value FunctionCallDelegate(IFunctionActivationArguments activationArguments,
		params Value[] args);
}
