namespace TemplateSystem.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TemplateSystem.LRF.Translation", typeof(Translation).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting data please wait.
        /// </summary>
        internal static string CollectingDataPleaseWait {
            get {
                return ResourceManager.GetString("CollectingDataPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create template.
        /// </summary>
        internal static string CreateTemplate {
            get {
                return ResourceManager.GetString("CreateTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data for template.
        /// </summary>
        internal static string DataForTemplate {
            get {
                return ResourceManager.GetString("DataForTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error creating template.
        /// </summary>
        internal static string ErrorCreatingTemplate {
            get {
                return ResourceManager.GetString("ErrorCreatingTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get template.
        /// </summary>
        internal static string GetTemplate {
            get {
                return ResourceManager.GetString("GetTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gui item description.
        /// </summary>
        internal static string GuiItemDescription {
            get {
                return ResourceManager.GetString("GuiItemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No lines selected please select at least one line before saving.
        /// </summary>
        internal static string NoLinesSelectedPleaseSelectAtLeastOneLineBeforeSaving {
            get {
                return ResourceManager.GetString("NoLinesSelectedPleaseSelectAtLeastOneLineBeforeSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No templates exist for this form.
        /// </summary>
        internal static string NoTemplatesExistForThisForm {
            get {
                return ResourceManager.GetString("NoTemplatesExistForThisForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template saved.
        /// </summary>
        internal static string TemplateSaved {
            get {
                return ResourceManager.GetString("TemplateSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The template does not have a name.
        /// </summary>
        internal static string TheTemplateDoesNotHaveAName {
            get {
                return ResourceManager.GetString("TheTemplateDoesNotHaveAName", resourceCulture);
            }
        }
    }
}
