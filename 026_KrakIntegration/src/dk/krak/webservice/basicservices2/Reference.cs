/*
 * SOAP client for the directory's phone subscriber search. It takes a ticket plus name, phone and
 * postal code, without a CVR criterion. It returns the Listing type imported from the company
 * search namespace, so subscriber hits can be handled exactly like company hits.
 */
namespace KrakIntegration.dk.krak.webservice.basicservices2 {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using KrakIntegration.dk.krak.webservice.basicservices;
    
    
    /// <summary>
    /// SOAP client of the directory's phone subscriber search (private persons). Its address is the
    /// setting Krak_integration_dk_krak_webservice_basicservices2_TeleSearch.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TeleSearchSoap", Namespace="http://webservice.krak.dk/")]
    public partial class TeleSearch : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public TeleSearch() {
            // The address comes from the settings when the instance is created.
            this.Url = global::KrakIntegration.Properties.Settings.Default.Krak_integration_dk_krak_webservice_basicservices2_TeleSearch;
        }
        
        /// <summary>Subscribers that match every criterion given (empty ones are left out).</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservice.krak.dk/SearchSubscribers", RequestNamespace="http://webservice.krak.dk/", ResponseNamespace="http://webservice.krak.dk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Listing[] SearchSubscribers(string ticket, string name, string phone, string postalCode) {
            // Values are passed by position, in the order of the parameter list.
            object[] results = this.Invoke("SearchSubscribers", new object[] {
                        ticket,
                        name,
                        phone,
                        postalCode});
            // The first result element is deserialized as an array of Listing.
            return ((Listing[])(results[0]));
        }
    }
}
