/*
 * Contract whose one method takes activation arguments and returns nothing, so results must come
 * through side effects.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions
{
	public interface IFunction
	{
		void ActivateFunction(IFunctionActivationArguments activationsArguments);
	}
}
