/*
 * Value type choices: String is 1 and Numeric is 2, so zero is unnamed.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopFinalResultCompareValueType
	{
		String = 1,
		Numeric = 2
	}
}
