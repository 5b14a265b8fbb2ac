/*
 * Makes synchronous SOAP calls to a remote licence service in RPC-encoded style. Each public
 * method packs its arguments, in declared order, into an object array, hands that array to the
 * base Invoke with the operation name, and casts the first returned element to a string. The
 * constructor reads the endpoint once from application settings. The event-args classes below
 * carry the raw result array of an asynchronous call, and their Result getter checks for an error
 * or a cancellation before it reads element zero.
 */
namespace SBO.com.elderix.it.license {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP client of the licence web service (customer registration, demo licences, countries and
    /// partners). Its address is the setting SBO_Functions_com_elderix_it_license_ElderixService.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ElderixServiceBinding", Namespace="urn:ElderixService")]
    public partial class ElderixService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ElderixService() {
            // Only the construction-time value comes from settings; assigning Url later redirects
            // just this instance.
            this.Url = global::SBO.Properties.Settings.Default.SBO_Functions_com_elderix_it_license_ElderixService;
        }
        
        /// <summary>
        /// The RPC method attribute sets both the SOAP action and the request and response
        /// namespaces, and the return attribute maps the response element named "return" onto the
        /// method's result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ElderixService#ws_addCustomerAndDemo", RequestNamespace="urn:ElderixService", ResponseNamespace="urn:ElderixService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string ws_addCustomerAndDemo(string customerIdentifier, string companyName, string contactName, string country, string address, string zipcode, string city, string email, string homepage, int reseller, string phone, string additionalInfo, string productIdentifier, int users) {
            // The order of the array must match the parameter order of the remote operation.
            // Swapping two values of the same type, such as reseller and users, would still
            // compile but would send each value to the other parameter.
            object[] results = this.Invoke("ws_addCustomerAndDemo", new object[] {
                        customerIdentifier, companyName, contactName, country, address, zipcode, city, email, homepage, reseller, phone, additionalInfo, productIdentifier, users});
            // Element zero is the "return" element; the cast throws InvalidCastException if the
            // service sends back something other than a string.
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ElderixService#ws_createDemo", RequestNamespace="urn:ElderixService", ResponseNamespace="urn:ElderixService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string ws_createDemo(string customerIdentifier, string productIdentifier, int days) {
            // The days count is sent as a plain int together with the two identifiers, in that
            // order.
            object[] results = this.Invoke("ws_createDemo", new object[] {
                        customerIdentifier, productIdentifier, days});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ElderixService#ws_getCustomerByCustomerIdentifier", RequestNamespace="urn:ElderixService", ResponseNamespace="urn:ElderixService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string ws_getCustomerByCustomerIdentifier(string customerIdentifier) {
            // Sends the customer identifier alone and returns the service's string reply
            // unchanged.
            object[] results = this.Invoke("ws_getCustomerByCustomerIdentifier", new object[] {
                        customerIdentifier});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ElderixService#ws_getCountries", RequestNamespace="urn:ElderixService", ResponseNamespace="urn:ElderixService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string ws_getCountries() {
            // The operation takes no arguments, but Invoke still needs an array, so an empty one
            // is passed.
            object[] results = this.Invoke("ws_getCountries", new object[0]);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ElderixService#ws_getPartners", RequestNamespace="urn:ElderixService", ResponseNamespace="urn:ElderixService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string ws_getPartners() {
            // Built the same way as ws_getCountries: no arguments, and the single string result is
            // returned as it arrives.
            object[] results = this.Invoke("ws_getPartners", new object[0]);
            return ((string)(results[0]));
        }
    }
    
    /// <summary>
    /// Results of the service's asynchronous calls, one class per operation.
    /// </summary>
    public partial class ws_addCustomerAndDemoCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The raw response array as handed over when the asynchronous call completes; Result reads
        /// only element zero.
        /// </summary>
        private readonly object[] results;
        
        internal ws_addCustomerAndDemoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                // RaiseExceptionIfNecessary throws an InvalidOperationException when the call was
                // cancelled and a TargetInvocationException that wraps the call's error when it
                // failed. Result therefore returns a value only for calls that succeeded.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class ws_createDemoCompletedEventArgs : AsyncCompletedEventArgs {
        private readonly object[] results;
        
        /// <summary>
        /// Same pattern as above: the constructor stores the array, and the base class keeps the
        /// error, the cancel flag and the user state.
        /// </summary>
        internal ws_createDemoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class ws_getCustomerByCustomerIdentifierCompletedEventArgs : AsyncCompletedEventArgs {
        private readonly object[] results;
        
        /// <summary>
        /// Holds the result of a customer lookup; Result follows the same check-then-cast order as
        /// the other classes.
        /// </summary>
        internal ws_getCustomerByCustomerIdentifierCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class ws_getCountriesCompletedEventArgs : AsyncCompletedEventArgs {
        private readonly object[] results;
        
        /// <summary>
        /// Country list result, read through the same guarded Result getter.
        /// </summary>
        internal ws_getCountriesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class ws_getPartnersCompletedEventArgs : AsyncCompletedEventArgs {
        private readonly object[] results;
        
        /// <summary>
        /// Partner list result; as with every class here, reading Result on a failed call throws
        /// instead of returning null.
        /// </summary>
        internal ws_getPartnersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
