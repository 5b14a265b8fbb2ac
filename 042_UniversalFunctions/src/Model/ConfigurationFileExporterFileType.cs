/*
 * Xml is 1 and Custom is 3, so no member has the value 2.
 */
namespace UniversalFunctions.Model
{
	public enum ConfigurationFileExporterFileType
	{
		Xml = 1,
		Custom = 3
	}
}
