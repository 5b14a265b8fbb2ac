namespace AddAndEditMenus.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AddAndEditMenus.LRF.Translation", typeof(Translation).Assembly);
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
        ///   Looks up a localized string similar to Add and edit menus.
        /// </summary>
        internal static string AddAndEditMenus {
            get {
                return ResourceManager.GetString("AddAndEditMenus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new menus with shortcut.
        /// </summary>
        internal static string AddNewMenusWithShortcut {
            get {
                return ResourceManager.GetString("AddNewMenusWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add with shortcut.
        /// </summary>
        internal static string AddWithShortcut {
            get {
                return ResourceManager.GetString("AddWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common menuitems.
        /// </summary>
        internal static string CommonMenuitems {
            get {
                return ResourceManager.GetString("CommonMenuitems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not delete table rows.
        /// </summary>
        internal static string CouldNotDeleteTableRows {
            get {
                return ResourceManager.GetString("CouldNotDeleteTableRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not import configuration.
        /// </summary>
        internal static string CouldNotImportConfiguration {
            get {
                return ResourceManager.GetString("CouldNotImportConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not update table rows.
        /// </summary>
        internal static string CouldNotUpdateTableRows {
            get {
                return ResourceManager.GetString("CouldNotUpdateTableRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Does not exits in this database please check your configuration after the import.
        /// </summary>
        internal static string DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport {
            get {
                return ResourceManager.GetString("DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit existing menus with shortcut.
        /// </summary>
        internal static string EditExistingMenusWithShortcut {
            get {
                return ResourceManager.GetString("EditExistingMenusWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entered menu uid was not currently found.
        /// </summary>
        internal static string EnteredMenuUidWasNotCurrentlyFound {
            get {
                return ResourceManager.GetString("EnteredMenuUidWasNotCurrentlyFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error executing universal function {0} from add and edit menu with menu uid {1}. Please check your configuration.
        /// </summary>
        internal static string ErrorExecutingUniversalFunctionFromAddAndEditMenuWithMenuUidPleaseCheckYourConfiguration {
            get {
                return ResourceManager.GetString("ErrorExecutingUniversalFunctionFromAddAndEditMenuWithMenuUidPleaseCheckYourConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error parsing xml file.
        /// </summary>
        internal static string ErrorParsingXmlFile {
            get {
                return ResourceManager.GetString("ErrorParsingXmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error setting data.
        /// </summary>
        internal static string ErrorSettingData {
            get {
                return ResourceManager.GetString("ErrorSettingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude.
        /// </summary>
        internal static string Exclude {
            get {
                return ResourceManager.GetString("Exclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function.
        /// </summary>
        internal static string Function {
            get {
                return ResourceManager.GetString("Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image path.
        /// </summary>
        internal static string ImagePath {
            get {
                return ResourceManager.GetString("ImagePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menuitem was not found are you sure you entered a correct menu UID.
        /// </summary>
        internal static string MenuitemWasNotFoundAreYouSureYouEnteredACorrectMenuUID {
            get {
                return ResourceManager.GetString("MenuitemWasNotFoundAreYouSureYouEnteredACorrectMenuUID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing mandatory field.
        /// </summary>
        internal static string MissingMandatoryField {
            get {
                return ResourceManager.GetString("MissingMandatoryField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New title.
        /// </summary>
        internal static string NewTitle {
            get {
                return ResourceManager.GetString("NewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New with shortcut.
        /// </summary>
        internal static string NewWithShortcut {
            get {
                return ResourceManager.GetString("NewWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No row was selected.
        /// </summary>
        internal static string NoRowWasSelected {
            get {
                return ResourceManager.GetString("NoRowWasSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original title.
        /// </summary>
        internal static string OriginalTitle {
            get {
                return ResourceManager.GetString("OriginalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent menu uid.
        /// </summary>
        internal static string ParentMenuUid {
            get {
                return ResourceManager.GetString("ParentMenuUid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent warning: {0} continue anyway.
        /// </summary>
        internal static string ParentWarningContinueAnyway {
            get {
                return ResourceManager.GetString("ParentWarningContinueAnyway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        internal static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove with shortcut.
        /// </summary>
        internal static string RemoveWithShortcut {
            get {
                return ResourceManager.GetString("RemoveWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting a menu uid with a number may result in a error messages from SAP due to a SAP bug.
        /// </summary>
        internal static string StartingAMenuUidWithANumberMayResultInAErrorMessagesFromSAPDueToASAPBug {
            get {
                return ResourceManager.GetString("StartingAMenuUidWithANumberMayResultInAErrorMessagesFromSAPDueToASAPBug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following menu UID is illegal.
        /// </summary>
        internal static string TheFollowingMenuUIDIsIllegal {
            get {
                return ResourceManager.GetString("TheFollowingMenuUIDIsIllegal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no configuration to export.
        /// </summary>
        internal static string ThereIsNoConfigurationToExport {
            get {
                return ResourceManager.GetString("ThereIsNoConfigurationToExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip double click image path cell to choose an image.
        /// </summary>
        internal static string TipDoubleClickImagePathCellToChooseAnImage {
            get {
                return ResourceManager.GetString("TipDoubleClickImagePathCellToChooseAnImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip double click menu uid cell to choose menu uid.
        /// </summary>
        internal static string TipDoubleClickMenuUidCellToChooseMenuUid {
            get {
                return ResourceManager.GetString("TipDoubleClickMenuUidCellToChooseMenuUid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip double click parent menu uid cell to choose a parent.
        /// </summary>
        internal static string TipDoubleClickParentMenuUidCellToChooseAParent {
            get {
                return ResourceManager.GetString("TipDoubleClickParentMenuUidCellToChooseAParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip double click users cell to choose users.
        /// </summary>
        internal static string TipDoubleClickUsersCellToChooseUsers {
            get {
                return ResourceManager.GetString("TipDoubleClickUsersCellToChooseUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal function.
        /// </summary>
        internal static string UniversalFunction {
            get {
                return ResourceManager.GetString("UniversalFunction", resourceCulture);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Xml file does not appear to be a valid add and edit menus configuration.
        /// </summary>
        internal static string XmlFileDoesNotAppearToBeAValidAddAndEditMenusConfiguration {
            get {
                return ResourceManager.GetString("XmlFileDoesNotAppearToBeAValidAddAndEditMenusConfiguration", resourceCulture);
            }
        }
    }
}
