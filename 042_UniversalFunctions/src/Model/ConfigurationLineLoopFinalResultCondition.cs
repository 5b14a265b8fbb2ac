/*
 * Four execution conditions, running from DoNotExecute as 1 up to ExecuteIfConditionMet as 4.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopFinalResultCondition
	{
		DoNotExecute = 1,
		AlwaysExecute,
		ExecuteIfNotEmpty,
		ExecuteIfConditionMet
	}
}
