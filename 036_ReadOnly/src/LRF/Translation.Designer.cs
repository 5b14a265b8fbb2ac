namespace ReadOnly.LRF {
    using System;
    
    
    /// <summary>
    ///   En klasse med sprogressourcer osv.
    /// </summary>
    // Denne klasse blev genereret automatisk af klassen StronglyTypedResourceBuilder
    // via et værktøj som f.eks. ResGen eller Visual Studio.
    // For at tilføje eller fjerne et medlem skal du redigere .ResX-filen og derefter køre ResGen
    // igen med /str eller genopbygge dit VS-projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        /// <summary>
        ///   Returnerer ResourceManager-instansen, der bruges af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ReadOnly.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   For alle RessourceLookup sker der indsætning af den aktuelle tråd CurrentUICulture.
        ///   Denne bliver tilsidesat for alle ressource lookups, som bruger denne stærkt indtastede ressourceklasse.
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
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string AddMode {
            get {
                return ResourceManager.GetString("AddMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not lock the field with the item uid {0}.
        /// </summary>
        internal static string AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid {
            get {
                return ResourceManager.GetString("AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not make some items read-only because {0}.
        /// </summary>
        internal static string AnErrorOccuredDuringReadOnlyCouldNotLockItems {
            get {
                return ResourceManager.GetString("AnErrorOccuredDuringReadOnlyCouldNotLockItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting data, please wait....
        /// </summary>
        internal static string CollectingDataPleaseWait {
            get {
                return ResourceManager.GetString("CollectingDataPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude users.
        /// </summary>
        internal static string ExcludeUsers {
            get {
                return ResourceManager.GetString("ExcludeUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find.
        /// </summary>
        internal static string FindMode {
            get {
                return ResourceManager.GetString("FindMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include users.
        /// </summary>
        internal static string IncludeUsers {
            get {
                return ResourceManager.GetString("IncludeUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make items read-only.
        /// </summary>
        internal static string MakeItemsReadOnly {
            get {
                return ResourceManager.GetString("MakeItemsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        internal static string OkMode {
            get {
                return ResourceManager.GetString("OkMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the parent window ({0}) to enable read-only feature.
        /// </summary>
        internal static string PleaseCloseTheParentWindowToEnableReadOnly {
            get {
                return ResourceManager.GetString("PleaseCloseTheParentWindowToEnableReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Only Configuration.
        /// </summary>
        internal static string ReadOnlyConfiguration {
            get {
                return ResourceManager.GetString("ReadOnlyConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double-click on a Users-cell to Add or Remove users. You can click on the cell to use the keyboard..
        /// </summary>
        internal static string TipDoubleClickUsersCellToChooseUsers {
            get {
                return ResourceManager.GetString("TipDoubleClickUsersCellToChooseUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown description. See parent form..
        /// </summary>
        internal static string UnknownDescriptionSeeParentForm {
            get {
                return ResourceManager.GetString("UnknownDescriptionSeeParentForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating configuration....
        /// </summary>
        internal static string UpdatingConfiguration {
            get {
                return ResourceManager.GetString("UpdatingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User settings.
        /// </summary>
        internal static string UserSettings {
            get {
                return ResourceManager.GetString("UserSettings", resourceCulture);
            }
        }
    }
}
