/*
 * Fetches a document series list from the series service. GetInvoiceDocumentTypeParams requests a
 * DocumentTypeParams data interface and sets its Document code to "13". GetInvoiceSeriesCollection
 * passes that object to GetDocumentSeries.
 */
using RecurringInvoices.Model;

namespace RecurringInvoices.Controller
{
    internal static partial class DocumentSeriesController
    {
        internal static SAPbobsCOM.ISeriesCollection GetInvoiceSeriesCollection()
        {
            return GetSeriesService().GetDocumentSeries(GetInvoiceDocumentTypeParams());
        }

        private static SAPbobsCOM.DocumentTypeParams GetInvoiceDocumentTypeParams()
        {
            var documentTypeParams =
                (SAPbobsCOM.DocumentTypeParams)
                    GetSeriesService().GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
            documentTypeParams.Document = "13";
            return documentTypeParams;
        }
    }
}
