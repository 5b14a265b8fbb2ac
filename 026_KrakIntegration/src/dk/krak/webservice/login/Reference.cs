/*
 * SOAP client for the directory's log-in service. GetTicket sends a username, password and product
 * id and returns the ticket string the service answers with. Ticket strings of this kind are what
 * the search clients take as their first argument. The endpoint comes from the settings when the
 * instance is created.
 */
namespace KrakIntegration.dk.krak.webservice.login {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// SOAP client of the directory's log-in service: a ticket for an account and product. Its
    /// address is the setting Krak_integration_dk_krak_webservice_login_TicketCentral.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TicketCentralSoap", Namespace="http://webservice.krak.dk/")]
    public partial class TicketCentral : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public TicketCentral() {
            // Read once per instance. Changing the setting afterwards does not move existing
            // clients.
            this.Url = global::KrakIntegration.Properties.Settings.Default.Krak_integration_dk_krak_webservice_login_TicketCentral;
        }
        
        /// <summary>
        /// Returns the first response element as the ticket string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservice.krak.dk/GetTicket", RequestNamespace="http://webservice.krak.dk/", ResponseNamespace="http://webservice.krak.dk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTicket(string username, string password, string productId) {
            // Credentials and product id go positionally, in the declared order.
            object[] results = this.Invoke("GetTicket", new object[] {
                        username,
                        password,
                        productId});
            return ((string)(results[0]));
        }
    }
}
