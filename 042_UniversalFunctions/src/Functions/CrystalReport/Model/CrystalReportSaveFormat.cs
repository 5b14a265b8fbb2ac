/*
 * Four save formats, numbered 0 to 3, with Pdf as the default value.
 */
namespace UniversalFunctions.Functions.CrystalReport.Model
{
	public enum CrystalReportSaveFormat
	{
		Pdf,
		Excel,
		Word,
		Rtf
	}
}
