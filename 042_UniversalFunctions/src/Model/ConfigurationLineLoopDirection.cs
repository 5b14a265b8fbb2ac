/*
 * FirstToLast is 1, and LastToFirst follows implicitly as 2; zero is unnamed.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationLineLoopDirection
	{
		FirstToLast = 1,
		LastToFirst
	}
}
