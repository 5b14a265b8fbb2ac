namespace RecurringInvoices.Controller
{
    internal static partial class DocumentSeriesController
    {
        /// <summary>
        /// The company's series service, which holds the numbering series of each document type.
        /// </summary>
        private static SAPbobsCOM.SeriesService GetSeriesService()
        {
            return (SAPbobsCOM.SeriesService)SBO.DI.Connection.SboCompany.GetCompanyService().GetBusinessService(SAPbobsCOM.ServiceTypes.SeriesService);
        }
    }
}
