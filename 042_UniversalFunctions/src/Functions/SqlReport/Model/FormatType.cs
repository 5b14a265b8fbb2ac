/*
 * Two format choices fixed at 1 and 2, so zero is left unnamed.
 */
namespace UniversalFunctions.Functions.SqlReport.Model
{
	public enum FormatType
	{
		SqlBased = 1,
		TitleBased = 2
	}
}
