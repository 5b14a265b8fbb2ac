namespace ItemPlacementTool.LRF {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ItemPlacementTool.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        ///   Looks up a localized string similar to Above.
        /// </summary>
        internal static string Above {
            get {
                return ResourceManager.GetString("Above", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add this UDF onto the main window.
        /// </summary>
        internal static string AddThisUdfOntoTheMainWindow {
            get {
                return ResourceManager.GetString("AddThisUdfOntoTheMainWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this IPT configuration?.
        /// </summary>
        internal static string AreYouSureYouWantToDeleteThisItemPlacementToolSetting {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteThisItemPlacementToolSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below.
        /// </summary>
        internal static string Below {
            get {
                return ResourceManager.GetString("Below", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Buttons only.
        /// </summary>
        internal static string ButtonsOnly {
            get {
                return ResourceManager.GetString("ButtonsOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting data - please wait.
        /// </summary>
        internal static string CollectingDataPleaseWait {
            get {
                return ResourceManager.GetString("CollectingDataPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to import selected IPT configurations.
        /// </summary>
        internal static string CouldNotImportConfiguration {
            get {
                return ResourceManager.GetString("CouldNotImportConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define new.
        /// </summary>
        internal static string DefineNew {
            get {
                return ResourceManager.GetString("DefineNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Development mode.
        /// </summary>
        internal static string DevelopmentMode {
            get {
                return ResourceManager.GetString("DevelopmentMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you wish to place above or below the linked field?.
        /// </summary>
        internal static string DoYouWishToPlaceDataAboveOrBelowAField {
            get {
                return ResourceManager.GetString("DoYouWishToPlaceDataAboveOrBelowAField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string EditAdd {
            get {
                return ResourceManager.GetString("EditAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find.
        /// </summary>
        internal static string EditFind {
            get {
                return ResourceManager.GetString("EditFind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Item Placement Tool configuration.
        /// </summary>
        internal static string EditItemPlacementToolConfiguration {
            get {
                return ResourceManager.GetString("EditItemPlacementToolConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string EditOk {
            get {
                return ResourceManager.GetString("EditOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to import all selected IPT configurations. Do you wish to continue anyway?.
        /// </summary>
        internal static string ErrorDuringImportOfIptContinueImport {
            get {
                return ResourceManager.GetString("ErrorDuringImportOfIptContinueImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while deuplicating data.
        /// </summary>
        internal static string ErrorWhileDuplicatingData {
            get {
                return ResourceManager.GetString("ErrorWhileDuplicatingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From pane.
        /// </summary>
        internal static string FromPane {
            get {
                return ResourceManager.GetString("FromPane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Golden arrow.
        /// </summary>
        internal static string GoldenArrow {
            get {
                return ResourceManager.GetString("GoldenArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide this item.
        /// </summary>
        internal static string HideThisItem {
            get {
                return ResourceManager.GetString("HideThisItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include universal function.
        /// </summary>
        internal static string IncludeUniversalFunction {
            get {
                return ResourceManager.GetString("IncludeUniversalFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item height.
        /// </summary>
        internal static string ItemHeight {
            get {
                return ResourceManager.GetString("ItemHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item left.
        /// </summary>
        internal static string ItemLeft {
            get {
                return ResourceManager.GetString("ItemLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Placement Tool configuration.
        /// </summary>
        internal static string ItemPlacementToolConfiguration {
            get {
                return ResourceManager.GetString("ItemPlacementToolConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Placement Tool has now to the best of it&apos;s knowledge placed/hidden the item..
        /// </summary>
        internal static string ItemPlacementToolHasNowToTheBestOfItsKnowledgePlacedHiddenTheItem {
            get {
                return ResourceManager.GetString("ItemPlacementToolHasNowToTheBestOfItsKnowledgePlacedHiddenTheItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item top.
        /// </summary>
        internal static string ItemTop {
            get {
                return ResourceManager.GetString("ItemTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item width.
        /// </summary>
        internal static string ItemWidth {
            get {
                return ResourceManager.GetString("ItemWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label width.
        /// </summary>
        internal static string LabelWidth {
            get {
                return ResourceManager.GetString("LabelWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link to.
        /// </summary>
        internal static string LinkTo {
            get {
                return ResourceManager.GetString("LinkTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move this item to this location.
        /// </summary>
        internal static string MoveThisItem {
            get {
                return ResourceManager.GetString("MoveThisItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New (Ctrl+P).
        /// </summary>
        internal static string NewWithShortcut {
            get {
                return ResourceManager.GetString("NewWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No configurations selected.
        /// </summary>
        internal static string NoConfigurationsSelected {
            get {
                return ResourceManager.GetString("NoConfigurationsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No form type was provided in configuration..
        /// </summary>
        internal static string NoFormtypeWasProvidedInTheConfigurationPleaseSpecifyTheFormtype {
            get {
                return ResourceManager.GetString("NoFormtypeWasProvidedInTheConfigurationPleaseSpecifyTheFormtype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more errors occurred during work setup of the Item Placement Tool. Check your settings..
        /// </summary>
        internal static string OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings {
            get {
                return ResourceManager.GetString("OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override description.
        /// </summary>
        internal static string OverrideDescription {
            get {
                return ResourceManager.GetString("OverrideDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes has now possibly been placed/hidden.
        ///Please be aware that minor adjustments often are needed on the dialog..
        /// </summary>
        internal static string PleaseBeAwareThatMinorAdjustmentsOftenAreNeeded {
            get {
                return ResourceManager.GetString("PleaseBeAwareThatMinorAdjustmentsOftenAreNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready to place data. Press the label you wish to place data above/below.
        /// </summary>
        internal static string ReadyToPlaceDataPressTheLabelYouWishToPlaceTheDataAboveBelow {
            get {
                return ResourceManager.GetString("ReadyToPlaceDataPressTheLabelYouWishToPlaceTheDataAboveBelow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Render code.
        /// </summary>
        internal static string RenderCode {
            get {
                return ResourceManager.GetString("RenderCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Render mode.
        /// </summary>
        internal static string RenderMode {
            get {
                return ResourceManager.GetString("RenderMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Render XML.
        /// </summary>
        internal static string RenderXml {
            get {
                return ResourceManager.GetString("RenderXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This form already has a configuration. Maybe you would like to edit that configuration instead?.
        /// </summary>
        internal static string SameConfigWarning {
            get {
                return ResourceManager.GetString("SameConfigWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save the configuration and reopen the window you changed data on.
        /// </summary>
        internal static string SaveTheConfigurationAndReopenTheWindowYouChangedDataOn {
            get {
                return ResourceManager.GetString("SaveTheConfigurationAndReopenTheWindowYouChangedDataOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System item lines.
        /// </summary>
        internal static string SystemItemLines {
            get {
                return ResourceManager.GetString("SystemItemLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The UDF line with item UID &apos;{0}&apos; failed to validate. The table and/or the field was not provided..
        /// </summary>
        internal static string TheUDFLineWithItemUidFailedToValidateUnknownField {
            get {
                return ResourceManager.GetString("TheUDFLineWithItemUidFailedToValidateUnknownField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To pane.
        /// </summary>
        internal static string ToPane {
            get {
                return ResourceManager.GetString("ToPane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDF item lines.
        /// </summary>
        internal static string UdfItemLines {
            get {
                return ResourceManager.GetString("UdfItemLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal function &apos;{0}&apos; does not exist.
        /// </summary>
        internal static string UniversalFunctionDoesNotExist {
            get {
                return ResourceManager.GetString("UniversalFunctionDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal Function is missing.
        /// </summary>
        internal static string UniversalFunctionIsMissing {
            get {
                return ResourceManager.GetString("UniversalFunctionIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use description as form title.
        /// </summary>
        internal static string UseDescriptionAsFormTitle {
            get {
                return ResourceManager.GetString("UseDescriptionAsFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can only place something above/below labels.
        /// </summary>
        internal static string YouCanOnlyPlaceSomethingAboveOrBelowLabels {
            get {
                return ResourceManager.GetString("YouCanOnlyPlaceSomethingAboveOrBelowLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t import while being in update mode.
        /// </summary>
        internal static string YouCantImportWhileBeingInUpdateMode {
            get {
                return ResourceManager.GetString("YouCantImportWhileBeingInUpdateMode", resourceCulture);
            }
        }
    }
}
