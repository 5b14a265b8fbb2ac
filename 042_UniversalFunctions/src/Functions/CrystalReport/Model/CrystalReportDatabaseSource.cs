/*
 * Three database source choices, numbered 0 to 2, with AsInReport as the default.
 */
namespace UniversalFunctions.Functions.CrystalReport.Model
{
	public enum CrystalReportDatabaseSource
	{
		AsInReport,
		ThisDatabase,
		ThisDatabaseCompatibleConnection
	}
}
