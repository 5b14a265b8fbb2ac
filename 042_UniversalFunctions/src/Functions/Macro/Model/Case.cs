/*
 * Three casing choices, numbered 0 to 2, with Uppercase as the default value.
 */
namespace UniversalFunctions.Functions.Macro.Model
{
	public enum Case
	{
		Uppercase,
		Lowercase,
		FirstCase
	}
}
