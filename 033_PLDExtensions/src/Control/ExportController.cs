/*
 * Fetches the report layout stored under the given document code and writes it to the chosen file
 * as XML.
 */
using SBO.DI.Services;

namespace PLDExtensions.Control
{
    public static class ExportController
    {
        public static void Export(string docCode, string filename)
        {
            var service = new B1ReportService();
            var layout = service.GetReportLayout(docCode);
            layout.ToXMLFile(filename);
        }
    }
}
