namespace ExchangeRates.LRF {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ExchangeRates.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdditionalFeeDirect {
            get {
                return ResourceManager.GetString("AdditionalFeeDirect", resourceCulture);
            }
        }
        
        internal static string AdditionalFeePercentage {
            get {
                return ResourceManager.GetString("AdditionalFeePercentage", resourceCulture);
            }
        }
        
        internal static string AlwaysUpdateExchangeRates {
            get {
                return ResourceManager.GetString("AlwaysUpdateExchangeRates", resourceCulture);
            }
        }
        
        internal static string CouldNotSetCurrencyRates {
            get {
                return ResourceManager.GetString("CouldNotSetCurrencyRates", resourceCulture);
            }
        }
        
        internal static string CurrencyRatesConfiguration {
            get {
                return ResourceManager.GetString("CurrencyRatesConfiguration", resourceCulture);
            }
        }
        
        internal static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        internal static string DaysSetInTheFuture {
            get {
                return ResourceManager.GetString("DaysSetInTheFuture", resourceCulture);
            }
        }
        
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        internal static string ErrorEmail {
            get {
                return ResourceManager.GetString("ErrorEmail", resourceCulture);
            }
        }
        
        internal static string FillInIndicatedDaysBackIfMissing {
            get {
                return ResourceManager.GetString("FillInIndicatedDaysBackIfMissing", resourceCulture);
            }
        }
        
        internal static string IntervalOfCheck {
            get {
                return ResourceManager.GetString("IntervalOfCheck", resourceCulture);
            }
        }
        
        internal static string InvalidServerDayInTheMonth {
            get {
                return ResourceManager.GetString("InvalidServerDayInTheMonth", resourceCulture);
            }
        }
        
        internal static string InvalidServerRunTime {
            get {
                return ResourceManager.GetString("InvalidServerRunTime", resourceCulture);
            }
        }
        
        internal static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        internal static string OnlineExchangeRateConfiguration {
            get {
                return ResourceManager.GetString("OnlineExchangeRateConfiguration", resourceCulture);
            }
        }
        
        internal static string PleaseEnsureThatIsoCurrencyCodesAreSpecified {
            get {
                return ResourceManager.GetString("PleaseEnsureThatIsoCurrencyCodesAreSpecified", resourceCulture);
            }
        }
        
        internal static string PleaseProvideAnErrorEmail {
            get {
                return ResourceManager.GetString("PleaseProvideAnErrorEmail", resourceCulture);
            }
        }
        
        internal static string RatesForNotImportedDueToDeviations {
            get {
                return ResourceManager.GetString("RatesForNotImportedDueToDeviations", resourceCulture);
            }
        }
        
        internal static string RoundingOffDecimals {
            get {
                return ResourceManager.GetString("RoundingOffDecimals", resourceCulture);
            }
        }
        
        internal static string ServerDayInMonthToRun {
            get {
                return ResourceManager.GetString("ServerDayInMonthToRun", resourceCulture);
            }
        }
        
        internal static string ServerRunTime {
            get {
                return ResourceManager.GetString("ServerRunTime", resourceCulture);
            }
        }
        
        internal static string ServerSetup {
            get {
                return ResourceManager.GetString("ServerSetup", resourceCulture);
            }
        }
        
        internal static string SetRatesNow {
            get {
                return ResourceManager.GetString("SetRatesNow", resourceCulture);
            }
        }
        
        internal static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        internal static string SucessEmail {
            get {
                return ResourceManager.GetString("SucessEmail", resourceCulture);
            }
        }
        
        internal static string TheRateOfCurrencyDeviatesByTodayVsLastRateProceedAnyway {
            get {
                return ResourceManager.GetString("TheRateOfCurrencyDeviatesByTodayVsLastRateProceedAnyway", resourceCulture);
            }
        }
        
        internal static string WarnIfDeviationFromLastRateIsAbove {
            get {
                return ResourceManager.GetString("WarnIfDeviationFromLastRateIsAbove", resourceCulture);
            }
        }
    }
}
