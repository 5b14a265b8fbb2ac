using System;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI.Services
{
    /// <summary>
    /// B1 report services wrapper
    /// </summary>
    public class B1ReportService
    {
        /// <summary>
        /// Obtained once per instance from the connected company, so an instance is tied to the
        /// company session that was active when it was built.
        /// </summary>
        private readonly ReportLayoutsService _innerReportLayoutService;

        /// <summary>
        /// Constructor
        /// </summary>
        public B1ReportService()
        {
            // Requires Connection.SboCompany to be connected when the constructor runs, because
            // the business service is taken from its company service.
            var companyService = Connection.SboCompany.GetCompanyService();
            _innerReportLayoutService =
                (ReportLayoutsService)companyService.GetBusinessService(ServiceTypes.ReportLayoutsService);
            // Forces a collection right after getting the company service, whose reference is not
            // kept beyond this constructor.
            GC.Collect();
        }

        /// <summary>
        /// Returns a report layout
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        /// <param name="layoutCode">layout code</param>
        public ReportLayout GetReportLayout(string layoutCode)
        {
            // The parameter object must come from the service's own GetDataInterface rather than
            // being created directly, so it is bound to this service.
            var parameters = ((ReportLayoutParams)(_innerReportLayoutService.GetDataInterface(
                ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams)));
            parameters.LayoutCode = layoutCode;
            return _innerReportLayoutService.GetReportLayout(parameters);
        }

        /// <summary>
        /// Add a report layout
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        ///  <param name="reportLayout">reportLayout</param>
        public ReportLayoutParams AddReportLayout(ReportLayout reportLayout)
        {
            return _innerReportLayoutService.AddReportLayout(reportLayout);
        }

        /// <summary>
        /// Deletes a report layout
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        ///  <param name="layoutCode">layout code</param>
        public void DeleteReportLayout(string layoutCode)
        {
            // A fresh parameter object is made per call, and only LayoutCode is set before the
            // delete.
            ReportLayoutParams parameters = ((ReportLayoutParams)(_innerReportLayoutService.GetDataInterface
                                                                  (ReportLayoutsServiceDataInterfaces.
                                                                      rlsdiReportLayoutParams)));
            parameters.LayoutCode = layoutCode;
            _innerReportLayoutService.DeleteReportLayout(parameters);
        }

        /// <summary>
        /// Returns the default report layout
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        ///  <param name="cardCode">Customer or vendor code code</param>
        ///  <param name="reportCode">Report code</param>
        ///  <param name="userId">User ID</param>
        public ReportLayout GetDefaultReportLayout(string cardCode, string reportCode, int userId)
        {
            // Default layouts are looked up by the combination of business partner, report code
            // and user. The same three values, plus the layout, are used to set them in
            // SetDefaultReportLayout.
            ReportParams parameters = ((ReportParams)(_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportParams)));
            parameters.CardCode = cardCode;
            parameters.ReportCode = reportCode;
            parameters.UserID = userId;
            return _innerReportLayoutService.GetDefaultReportLayout(parameters);
        }

        /// <summary>
        /// Sets the default report layout
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        ///  <param name="cardCode">Customer or vendor code code</param>
        ///  <param name="reportCode">Report code</param>
        ///  <param name="userId">User ID</param>
        ///  <param name="layoutCode">LayoutCode</param>
        public void SetDefaultReportLayout(string cardCode, string reportCode, int userId, string layoutCode)
        {
            DefaultReportParams parameters = ((DefaultReportParams)(_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiDefaultReportParams)));
            parameters.CardCode = cardCode;
            parameters.LayoutCode = layoutCode;
            parameters.ReportCode = reportCode;
            parameters.UserID = userId;
            _innerReportLayoutService.SetDefaultReport(parameters);
        }

        /// <summary>
        /// Returns report layout from XLM string
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        ///  <param name="xmlString">XML string</param>
        public ReportLayout GetReportLayoutFromXmlString(string xmlString)
        {
            // The cast assumes the XML describes a ReportLayout. Another data interface type makes
            // the cast throw InvalidCastException.
            return (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLString(xmlString);
        }

        /// <summary>
        /// Returns report layout from XML file
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        /// <param name="fileName">filename</param>
        public ReportLayout GetReportLayoutFromXmlFile(string fileName)
        {
            return (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLFile(fileName);
        }

        /// <summary>
        /// Gets the inner ReportLayoutsService object
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        public ReportLayoutsService InnerReportLayoutsService
        {
            get { return _innerReportLayoutService; }
        }

        /// <summary>
        /// Gets report name
        /// </summary>
        /// <remarks>
        /// You should not use this if you are using the <see cref="B1CrystalReportViewer"/> component
        /// </remarks>
        /// <param name="type">Report code</param>
        /// <returns></returns>
        public static string GetReportName(string type)
        {
            // Single quotes are doubled so the code stays inside the SQL string literal, and null
            // is treated as empty, so a null type queries Code=''. For example, a'b becomes a''b.
            return B1Recordset.GetStringValueFromSQL("SELECT Name FROM RTYP WHERE Code='" + (type ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
