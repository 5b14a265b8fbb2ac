// Stand-in for the DI API's tax report interfaces that the first commit's coclasses (020_SAPbobsCOM/src)
// implement. Nothing in the add-on calls them; they carry no members beyond the coclasses' own.
namespace SAPbobsCOM
{
    public interface ITaxReportBusinessPartners { }
    public interface TaxReportBusinessPartners : ITaxReportBusinessPartners { }
    public interface TaxReportBusinessPartner { }
    public interface ITaxReportDocument { }
    public interface TaxReportDocument : ITaxReportDocument { }
    public interface TaxReportDocuments : ITaxReportDocuments { }
    public interface TaxReportFilter : ITaxReportFilter { }
    public interface TaxReportFilterParams : ITaxReportFilterParams { }
    public interface TaxReportFiltersParams : ITaxReportFiltersParams { }
    public interface TaxReportGroup : ITaxReportGroup { }
    public interface TaxReportGroups : ITaxReportGroups { }
    public interface TaxReportSeries : ITaxReportSeries { }
    public interface TaxReportSeriesCollection : ITaxReportSeriesCollection { }
    public interface TaxWebSiteParams : ITaxWebSiteParams { }
}
