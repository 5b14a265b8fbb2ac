/*
 * Six report event kinds fixed at 1 through 6, so no member is zero.
 */
namespace UniversalFunctions.Functions.Macro.Model
{
	public enum B1PrintAndDeliverReportEvent
	{
		PrintButton = 1,
		PrintPreviewButton = 2,
		AddDocument = 3,
		EmailButton = 4,
		PdfButton = 5,
		DocumentPrinting = 6
	}
}
