/*
 * Calls the checkVat operation in document/literal wrapped style. The country code and the number
 * are sent, and the five elements of the response are copied back in order into the two ref
 * parameters and the three out parameters. The constructor takes the endpoint from application
 * settings. The completed-event-args classes keep the raw result array but expose no result
 * property.
 */
namespace Toolbox.eu.europa.ec {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP client of the EU VAT number service (checkVat). Its address is the setting
    /// B1UP_Toolbox_eu_europa_ec_checkVatService.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="checkVatBinding", Namespace="urn:ec.europa.eu:taxud:vies:services:checkVat")]
    public partial class checkVatService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public checkVatService() {
            this.Url = global::Toolbox.Properties.Settings.Default.B1UP_Toolbox_eu_europa_ec_checkVatService;
        }
        
        /// <summary>
        /// The SOAP action is empty, and requests and responses use the types namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:ec.europa.eu:taxud:vies:services:checkVat:types", ResponseNamespace="urn:ec.europa.eu:taxud:vies:services:checkVat:types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void checkVat(ref string countryCode, ref string vatNumber, out bool valid, out string requestDate, out string name) {
            // Only the two input values are sent; the out parameters have no request element.
            object[] results = this.Invoke("checkVat", new object[] {
                        countryCode,
                        vatNumber});
            // The caller's ref variables are overwritten with whatever the service returns in
            // those positions.
            countryCode = ((string)(results[0]));
            vatNumber = ((string)(results[1]));
            // Unboxing to bool throws NullReferenceException if that element is null.
            valid = ((bool)(results[2]));
            requestDate = ((string)(results[3]));
            name = ((string)(results[4]));
        }
    }
    
    /// <summary>
    /// Results of the service's asynchronous calls, one class per operation.
    /// </summary>
    public partial class checkVatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal checkVatCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }
    
    public partial class checkVatApproxCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal checkVatApproxCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
