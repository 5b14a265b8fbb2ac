/*
 * Carries the options of one mass delivery run as a single object. These run from the report event
 * and configuration through preview flags and document selection to internal number and date
 * ranges and the business partner filters.
 */
using System;

namespace B1Print.Model
{
    public class ExecuteMassDeliveryParams
    {
        /// <summary>
        /// Copies all 19 arguments unchanged. Ranges are stored as given, so a from value above its
        /// to value is not rejected here.
        /// </summary>
        public ExecuteMassDeliveryParams(ReportEvent reportEvent, ReportConfiguration reportConfiguration, bool openPreviewForm, bool previewOnly, string selectedDocument, bool includDocumentAlreadyHandled, bool includeDocumentsAlreadyPrinted, int internalNumberFrom, int internalNumberTo, bool openDocumentsOnly, DateTime fromDate, DateTime toDate, string bpFrom, string bpTo, int? bpGroup, string bpProperties, bool bpPropertiesIgnore, string bpPropertiesAndOr, bool bpIncludeBpsWithZeroBalance)
        {
            ReportEvent = reportEvent;
            ReportConfiguration = reportConfiguration;
            OpenPreviewForm = openPreviewForm;
            PreviewOnly = previewOnly;
            SelectedDocument = selectedDocument;
            IncludDocumentAlreadyHandled = includDocumentAlreadyHandled;
            IncludeDocumentsAlreadyPrinted = includeDocumentsAlreadyPrinted;
            InternalNumberFrom = internalNumberFrom;
            InternalNumberTo = internalNumberTo;
            OpenDocumentsOnly = openDocumentsOnly;
            FromDate = fromDate;
            ToDate = toDate;
            BpFrom = bpFrom;
            BpTo = bpTo;
            BpGroup = bpGroup;
            BpProperties = bpProperties;
            BpPropertiesIgnore = bpPropertiesIgnore;
            BpPropertiesAndOr = bpPropertiesAndOr;
            BpIncludeBpsWithZeroBalance = bpIncludeBpsWithZeroBalance;
        }

        #region Public Properties
        public ReportEvent ReportEvent { get; private set; }
        /// <summary>
        /// ReportConfiguration and BpIncludeBpsWithZeroBalance are the only properties with public
        /// setters; every other value is fixed after construction.
        /// </summary>
        public ReportConfiguration ReportConfiguration { get; set; }
        public bool OpenPreviewForm { get; private set; }
        public bool PreviewOnly { get; private set; }
        public string SelectedDocument { get; private set; }
        public bool IncludDocumentAlreadyHandled { get; private set; }

        public bool IncludeDocumentsAlreadyPrinted { get; private set; }
        public int InternalNumberFrom { get; private set; }

        public int InternalNumberTo { get; private set; }
        public bool OpenDocumentsOnly { get; private set; }
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }
        public string BpFrom { get; private set; }
        public string BpTo { get; private set; }
        /// <summary>
        /// Nullable, so a missing group is distinct from any group number.
        /// </summary>
        public int? BpGroup { get; private set; }
        /// <summary>
        /// BpProperties, BpPropertiesIgnore and BpPropertiesAndOr are stored as passed. The and/or
        /// choice is a string, not an enum, so its accepted values are not enforced here.
        /// </summary>
        public string BpProperties { get; private set; }
        public bool BpPropertiesIgnore { get; private set; }
        public string BpPropertiesAndOr { get; private set; }
        public bool BpIncludeBpsWithZeroBalance { get; set; }


        #endregion
    }
}
