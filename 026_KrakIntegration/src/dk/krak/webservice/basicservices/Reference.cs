/*
 * SOAP client for the directory's company search, plus the Listing type that every directory entry
 * is deserialized into. SearchCompanies sends a ticket and four criteria as a wrapped
 * document/literal request and returns the response as an array of Listing. Listing is shared with
 * the subscriber search client, so hits from both searches have one shape.
 */
namespace KrakIntegration.dk.krak.webservice.basicservices {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP client of the directory's company search. Its address is the setting
    /// Krak_integration_dk_krak_webservice_basicservices_CompanySearch.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CompanySearchSoap", Namespace="http://webservice.krak.dk/")]
    public partial class CompanySearch : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public CompanySearch() {
            // The address is read from the settings in the constructor, so a changed setting only
            // affects instances created afterwards.
            this.Url = global::KrakIntegration.Properties.Settings.Default.Krak_integration_dk_krak_webservice_basicservices_CompanySearch;
        }
        
        /// <summary>Companies that match every criterion given (empty ones are left out).</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservice.krak.dk/SearchCompanies", RequestNamespace="http://webservice.krak.dk/", ResponseNamespace="http://webservice.krak.dk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Listing[] SearchCompanies(string ticket, string name, string phone, string cvrNumber, string postalCode) {
            // Invoke matches the values by position to the service method's parameters, so their
            // order must stay as declared.
            object[] results = this.Invoke("SearchCompanies", new object[] {
                        ticket,
                        name,
                        phone,
                        cvrNumber,
                        postalCode});
            // The first result element is the method's return value.
            return ((Listing[])(results[0]));
        }
    }
    
    /// <summary>
    /// One entry of the directory.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.krak.dk/")]
    public partial class Listing {
        /// <summary>
        /// Every field is text, including CvrNumber. Any numeric form of the CVR number is produced
        /// outside this type.
        /// </summary>
        public string KrakUid;
        public string Name;
        public string Address;
        public string Street;
        public string StreetNumber;
        public string Place;
        public string PostalCode;
        public string City;
        public string Phone;
        public string CellPhone;
        public string CvrNumber;
        public string Url;
        public string Email;
    }
}
