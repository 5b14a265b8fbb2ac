/*
 * Thirteen comparison kinds numbered from 0, so LessThan is the default and Between is 12.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopFinalResultCompareType
	{
		LessThan,
		Equal,
		NotEqual,
		GreaterThan,
		LessThanOrEqual,
		GreaterThanOrEqual,
		Contains,
		NotContains,
		StartsWith,
		EndsWith,
		NotStartWith,
		NotEndsWith,
		Between
	}
}
