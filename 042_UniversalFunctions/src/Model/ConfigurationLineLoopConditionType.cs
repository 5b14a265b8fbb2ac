/*
 * NoCondition is 1, and SqlCondition follows implicitly as 2; zero is unnamed.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopConditionType
	{
		NoCondition = 1,
		SqlCondition
	}
}
