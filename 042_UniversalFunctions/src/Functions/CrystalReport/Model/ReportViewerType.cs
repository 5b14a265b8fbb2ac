/*
 * Two viewer choices fixed at 1 and 2, so the default zero names neither.
 */
namespace UniversalFunctions.Functions.CrystalReport.Model
{
	public enum ReportViewerType
	{
		InternalViewer = 1,
		ExternalViewer = 2
	}
}
