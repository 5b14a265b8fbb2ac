namespace KrakIntegration.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://basicservices.webservice.krak.dk/companysearch.asmx")]
        public string Krak_integration_dk_krak_webservice_basicservices_CompanySearch {
            get {
                return ((string)(this["Krak_integration_dk_krak_webservice_basicservices_CompanySearch"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://login.webservice.krak.dk/ticketcentral.asmx")]
        public string Krak_integration_dk_krak_webservice_login_TicketCentral {
            get {
                return ((string)(this["Krak_integration_dk_krak_webservice_login_TicketCentral"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://basicservices.webservice.krak.dk/mapping.asmx")]
        public string Krak_integration_dk_krak_webservice_basicservices1_Mapping {
            get {
                return ((string)(this["Krak_integration_dk_krak_webservice_basicservices1_Mapping"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://basicservices.webservice.krak.dk/telesearch.asmx")]
        public string Krak_integration_dk_krak_webservice_basicservices2_TeleSearch {
            get {
                return ((string)(this["Krak_integration_dk_krak_webservice_basicservices2_TeleSearch"]));
            }
        }
    }
}
