/*
 * Seven result actions: Append is 1 and the rest follow on, so Count is 7.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopActionFinalResultType
	{
		Append = 1,
		IgnoreIfPreviousValue,
		Overwrite,
		Sum,
		Min,
		Max,
		Count
	}
}
