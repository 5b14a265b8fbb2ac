/*
 * Single or batch export choice, fixed at 1 and 2, so zero is unnamed.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationFileExporterType
	{
		Single = 1,
		Batch = 2
	}
}
