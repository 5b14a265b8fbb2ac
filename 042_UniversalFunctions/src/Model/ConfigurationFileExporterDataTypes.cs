/*
 * Data type choices 1 to 3; only CSharp has a Description, and it reads C#.
 */
using System.ComponentModel;

namespace UniversalFunctions.Model
{
	public enum ConfigurationFileExporterDataTypes
	{
		SQL = 1,
		
		[Description("C#")]
		CSharp = 2,

		Both = 3
	}
}
