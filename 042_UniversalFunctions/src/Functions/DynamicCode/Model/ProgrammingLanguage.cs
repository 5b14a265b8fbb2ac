/*
 * Two languages, each tagged with a Description attribute that holds its display name.
 */
using System.ComponentModel;

namespace UniversalFunctions.Functions.DynamicCode.Model
{
	public enum ProgrammingLanguage
	{
		[Description("C#")] CSharp,
		[Description("Visual Basic")] VbNet
	}
}
