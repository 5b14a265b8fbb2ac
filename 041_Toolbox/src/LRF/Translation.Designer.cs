namespace Toolbox.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Toolbox.LRF.Translation", typeof(Translation).Assembly);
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
        ///   Looks up a localized string similar to A chart of account is already open please close it before printing a new.
        /// </summary>
        internal static string AChartOfAccountIsAlreadyOpenPleaseCloseItBeforePrintingANew {
            get {
                return ResourceManager.GetString("AChartOfAccountIsAlreadyOpenPleaseCloseItBeforePrintingANew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation of website ctrl dbl click.
        /// </summary>
        internal static string ActivationOfWebsiteCtrlDblClick {
            get {
                return ResourceManager.GetString("ActivationOfWebsiteCtrlDblClick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address export successfull.
        /// </summary>
        internal static string AddressExportSuccessfull {
            get {
                return ResourceManager.GetString("AddressExportSuccessfull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address import successful.
        /// </summary>
        internal static string AddressImportSuccessful {
            get {
                return ResourceManager.GetString("AddressImportSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced editor.
        /// </summary>
        internal static string AdvancedEditor {
            get {
                return ResourceManager.GetString("AdvancedEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sur you want to restore the original SQL for the selected tab.
        /// </summary>
        internal static string AreYouSurYouWantToRestoreTheOriginalSQLForTheSelectedTab {
            get {
                return ResourceManager.GetString("AreYouSurYouWantToRestoreTheOriginalSQLForTheSelectedTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto city names.
        /// </summary>
        internal static string AutoCityNames {
            get {
                return ResourceManager.GetString("AutoCityNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic numbers.
        /// </summary>
        internal static string AutomaticNumbers {
            get {
                return ResourceManager.GetString("AutomaticNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic numbers configuration.
        /// </summary>
        internal static string AutomaticNumbersConfiguration {
            get {
                return ResourceManager.GetString("AutomaticNumbersConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Banking with shortcut.
        /// </summary>
        internal static string BankingWithShortcut {
            get {
                return ResourceManager.GetString("BankingWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Business partners with shortcut.
        /// </summary>
        internal static string BusinessPartnersWithShortcut {
            get {
                return ResourceManager.GetString("BusinessPartnersWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cash.
        /// </summary>
        internal static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cash account.
        /// </summary>
        internal static string CashAccount {
            get {
                return ResourceManager.GetString("CashAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cash account short.
        /// </summary>
        internal static string CashAccountShort {
            get {
                return ResourceManager.GetString("CashAccountShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart of account.
        /// </summary>
        internal static string ChartOfAccount {
            get {
                return ResourceManager.GetString("ChartOfAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check.
        /// </summary>
        internal static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control account short.
        /// </summary>
        internal static string ControlAccountShort {
            get {
                return ResourceManager.GetString("ControlAccountShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not set next auto number.
        /// </summary>
        internal static string CouldNotSetNextAutoNumber {
            get {
                return ResourceManager.GetString("CouldNotSetNextAutoNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creditcard.
        /// </summary>
        internal static string Creditcard {
            get {
                return ResourceManager.GetString("Creditcard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl to activate.
        /// </summary>
        internal static string CtrlToActivate {
            get {
                return ResourceManager.GetString("CtrlToActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer SQL.
        /// </summary>
        internal static string CustomerSQL {
            get {
                return ResourceManager.GetString("CustomerSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default formsettings folder.
        /// </summary>
        internal static string DefaultFormsettingsFolder {
            get {
                return ResourceManager.GetString("DefaultFormsettingsFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default mainmenu folder.
        /// </summary>
        internal static string DefaultMainmenuFolder {
            get {
                return ResourceManager.GetString("DefaultMainmenuFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to continue.
        /// </summary>
        internal static string DoYouWantToContinue {
            get {
                return ResourceManager.GetString("DoYouWantToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents with shortcut.
        /// </summary>
        internal static string DocumentsWithShortcut {
            get {
                return ResourceManager.GetString("DocumentsWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and relate.
        /// </summary>
        internal static string DragAndRelate {
            get {
                return ResourceManager.GetString("DragAndRelate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter last line ctrl enter add.
        /// </summary>
        internal static string EnterLastLineCtrlEnterAdd {
            get {
                return ResourceManager.GetString("EnterLastLineCtrlEnterAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during update of configuration.
        /// </summary>
        internal static string ErrorDuringUpdateOfConfiguration {
            get {
                return ResourceManager.GetString("ErrorDuringUpdateOfConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export address.
        /// </summary>
        internal static string ExportAddress {
            get {
                return ResourceManager.GetString("ExportAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financials with shortcut.
        /// </summary>
        internal static string FinancialsWithShortcut {
            get {
                return ResourceManager.GetString("FinancialsWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate password.
        /// </summary>
        internal static string GeneratePassword {
            get {
                return ResourceManager.GetString("GeneratePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get units.
        /// </summary>
        internal static string GetUnits {
            get {
                return ResourceManager.GetString("GetUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gl account defined for incoming payment transfers was not found.
        /// </summary>
        internal static string GlAccountDefinedForIncomingPaymentTransfersWasNotFound {
            get {
                return ResourceManager.GetString("GlAccountDefinedForIncomingPaymentTransfersWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gl account defined for outgoing payment cash was not found.
        /// </summary>
        internal static string GlAccountDefinedForOutgoingPaymentCashWasNotFound {
            get {
                return ResourceManager.GetString("GlAccountDefinedForOutgoingPaymentCashWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to new.
        /// </summary>
        internal static string GoToNew {
            get {
                return ResourceManager.GetString("GoToNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to new purchase documents.
        /// </summary>
        internal static string GoToNewPurchaseDocuments {
            get {
                return ResourceManager.GetString("GoToNewPurchaseDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to new sales documents.
        /// </summary>
        internal static string GoToNewSalesDocuments {
            get {
                return ResourceManager.GetString("GoToNewSalesDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to website.
        /// </summary>
        internal static string GoToWebsite {
            get {
                return ResourceManager.GetString("GoToWebsite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide form list.
        /// </summary>
        internal static string HideFormList {
            get {
                return ResourceManager.GetString("HideFormList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Human resources with shortcut.
        /// </summary>
        internal static string HumanResourcesWithShortcut {
            get {
                return ResourceManager.GetString("HumanResourcesWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import address.
        /// </summary>
        internal static string ImportAddress {
            get {
                return ResourceManager.GetString("ImportAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item SQL.
        /// </summary>
        internal static string ItemSQL {
            get {
                return ResourceManager.GetString("ItemSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Items with shortcut.
        /// </summary>
        internal static string ItemsWithShortcut {
            get {
                return ResourceManager.GetString("ItemsWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lead SQL.
        /// </summary>
        internal static string LeadSQL {
            get {
                return ResourceManager.GetString("LeadSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line found on position.
        /// </summary>
        internal static string LineFoundOnPosition {
            get {
                return ResourceManager.GetString("LineFoundOnPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules.
        /// </summary>
        internal static string Modules {
            get {
                return ResourceManager.GetString("Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi.
        /// </summary>
        internal static string Multi {
            get {
                return ResourceManager.GetString("Multi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No bill to address was entered.
        /// </summary>
        internal static string NoBillToAddressWasEntered {
            get {
                return ResourceManager.GetString("NoBillToAddressWasEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No contact person was entered.
        /// </summary>
        internal static string NoContactPersonWasEntered {
            get {
                return ResourceManager.GetString("NoContactPersonWasEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No email entered.
        /// </summary>
        internal static string NoEmailEntered {
            get {
                return ResourceManager.GetString("NoEmailEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No journal remark was filled out are you sure you want to continue.
        /// </summary>
        internal static string NoJournalRemarkWasFilledOutAreYouSureYouWantToContinue {
            get {
                return ResourceManager.GetString("NoJournalRemarkWasFilledOutAreYouSureYouWantToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No line containing found.
        /// </summary>
        internal static string NoLineContainingFound {
            get {
                return ResourceManager.GetString("NoLineContainingFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ship to address was entered.
        /// </summary>
        internal static string NoShipToAddressWasEntered {
            get {
                return ResourceManager.GetString("NoShipToAddressWasEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No website entered.
        /// </summary>
        internal static string NoWebsiteEntered {
            get {
                return ResourceManager.GetString("NoWebsiteEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing was entered in the search field.
        /// </summary>
        internal static string NothingWasEnteredInTheSearchField {
            get {
                return ResourceManager.GetString("NothingWasEnteredInTheSearchField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open items update button.
        /// </summary>
        internal static string OpenItemsUpdateButton {
            get {
                return ResourceManager.GetString("OpenItemsUpdateButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password lenght.
        /// </summary>
        internal static string PasswordLenght {
            get {
                return ResourceManager.GetString("PasswordLenght", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment.
        /// </summary>
        internal static string Payment {
            get {
                return ResourceManager.GetString("Payment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment means config in.
        /// </summary>
        internal static string PaymentMeansConfigIn {
            get {
                return ResourceManager.GetString("PaymentMeansConfigIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment means config out.
        /// </summary>
        internal static string PaymentMeansConfigOut {
            get {
                return ResourceManager.GetString("PaymentMeansConfigOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment term has changed.
        /// </summary>
        internal static string PaymentTermHasChanged {
            get {
                return ResourceManager.GetString("PaymentTermHasChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while pdf is being generated.
        /// </summary>
        internal static string PleaseWaitWhilePdfIsBeingGenerated {
            get {
                return ResourceManager.GetString("PleaseWaitWhilePdfIsBeingGenerated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profitcenter short.
        /// </summary>
        internal static string ProfitcenterShort {
            get {
                return ResourceManager.GetString("ProfitcenterShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        internal static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row format.
        /// </summary>
        internal static string RowFormat {
            get {
                return ResourceManager.GetString("RowFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search field.
        /// </summary>
        internal static string SearchField {
            get {
                return ResourceManager.GetString("SearchField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search line.
        /// </summary>
        internal static string SearchLine {
            get {
                return ResourceManager.GetString("SearchLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching line.
        /// </summary>
        internal static string SearchingLine {
            get {
                return ResourceManager.GetString("SearchingLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select types.
        /// </summary>
        internal static string SelectTypes {
            get {
                return ResourceManager.GetString("SelectTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show button.
        /// </summary>
        internal static string ShowButton {
            get {
                return ResourceManager.GetString("ShowButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start in description.
        /// </summary>
        internal static string StartInDescription {
            get {
                return ResourceManager.GetString("StartInDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start in name.
        /// </summary>
        internal static string StartInName {
            get {
                return ResourceManager.GetString("StartInName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier SQL.
        /// </summary>
        internal static string SupplierSQL {
            get {
                return ResourceManager.GetString("SupplierSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table format.
        /// </summary>
        internal static string TableFormat {
            get {
                return ResourceManager.GetString("TableFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The city field must be active and visible in order for the automatic zipcodes to work.
        /// </summary>
        internal static string TheCityFieldMustBeActiveAndVisibleInOrderForTheAutomaticZipcodesToWork {
            get {
                return ResourceManager.GetString("TheCityFieldMustBeActiveAndVisibleInOrderForTheAutomaticZipcodesToWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The defined lenght of passwords is invalid chars.
        /// </summary>
        internal static string TheDefinedLenghtOfPasswordsIsInvalidChars {
            get {
                return ResourceManager.GetString("TheDefinedLenghtOfPasswordsIsInvalidChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The entered federal tax id was not recognised as valid continue anyway.
        /// </summary>
        internal static string TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway {
            get {
                return ResourceManager.GetString("TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolbox configuration.
        /// </summary>
        internal static string ToolboxConfiguration {
            get {
                return ResourceManager.GetString("ToolboxConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer.
        /// </summary>
        internal static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer account.
        /// </summary>
        internal static string TransferAccount {
            get {
                return ResourceManager.GetString("TransferAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer item dimensions.
        /// </summary>
        internal static string TransferItemDimensions {
            get {
                return ResourceManager.GetString("TransferItemDimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type e short.
        /// </summary>
        internal static string TypeEShort {
            get {
                return ResourceManager.GetString("TypeEShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type i short.
        /// </summary>
        internal static string TypeIShort {
            get {
                return ResourceManager.GetString("TypeIShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type n short.
        /// </summary>
        internal static string TypeNShort {
            get {
                return ResourceManager.GetString("TypeNShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to apply hide from list.
        /// </summary>
        internal static string UnableToApplyHideFromList {
            get {
                return ResourceManager.GetString("UnableToApplyHideFromList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update of sales orders is complete.
        /// </summary>
        internal static string UpdateOfSalesOrdersIsComplete {
            get {
                return ResourceManager.GetString("UpdateOfSalesOrdersIsComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating sales order please wait.
        /// </summary>
        internal static string UpdatingSalesOrderPleaseWait {
            get {
                return ResourceManager.GetString("UpdatingSalesOrderPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usability with shortcut.
        /// </summary>
        internal static string UsabilityWithShortcut {
            get {
                return ResourceManager.GetString("UsabilityWithShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use address copy system.
        /// </summary>
        internal static string UseAddressCopySystem {
            get {
                return ResourceManager.GetString("UseAddressCopySystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use advanced editor.
        /// </summary>
        internal static string UseAdvancedEditor {
            get {
                return ResourceManager.GetString("UseAdvancedEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use automatic transfer sum.
        /// </summary>
        internal static string UseAutomaticTransferSum {
            get {
                return ResourceManager.GetString("UseAutomaticTransferSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use chart of account print.
        /// </summary>
        internal static string UseChartOfAccountPrint {
            get {
                return ResourceManager.GetString("UseChartOfAccountPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default journal entry series.
        /// </summary>
        internal static string UseDefaultJournalEntrySeries {
            get {
                return ResourceManager.GetString("UseDefaultJournalEntrySeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use email button.
        /// </summary>
        internal static string UseEmailButton {
            get {
                return ResourceManager.GetString("UseEmailButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use flags.
        /// </summary>
        internal static string UseFlags {
            get {
                return ResourceManager.GetString("UseFlags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use hide from list system.
        /// </summary>
        internal static string UseHideFromListSystem {
            get {
                return ResourceManager.GetString("UseHideFromListSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use journal remark system.
        /// </summary>
        internal static string UseJournalRemarkSystem {
            get {
                return ResourceManager.GetString("UseJournalRemarkSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use line search.
        /// </summary>
        internal static string UseLineSearch {
            get {
                return ResourceManager.GetString("UseLineSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use mandatory bill to.
        /// </summary>
        internal static string UseMandatoryBillTo {
            get {
                return ResourceManager.GetString("UseMandatoryBillTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use mandatory contact person.
        /// </summary>
        internal static string UseMandatoryContactPerson {
            get {
                return ResourceManager.GetString("UseMandatoryContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use mandatory ship to.
        /// </summary>
        internal static string UseMandatoryShipTo {
            get {
                return ResourceManager.GetString("UseMandatoryShipTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use opening and closing remarks icon.
        /// </summary>
        internal static string UseOpeningAndClosingRemarksIcon {
            get {
                return ResourceManager.GetString("UseOpeningAndClosingRemarksIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use option to update payment terms on sales orders.
        /// </summary>
        internal static string UseOptionToUpdatePaymentTermsOnSalesOrders {
            get {
                return ResourceManager.GetString("UseOptionToUpdatePaymentTermsOnSalesOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use password generator.
        /// </summary>
        internal static string UsePasswordGenerator {
            get {
                return ResourceManager.GetString("UsePasswordGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use query enhancer.
        /// </summary>
        internal static string UseQueryEnhancer {
            get {
                return ResourceManager.GetString("UseQueryEnhancer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use show only current user bps system.
        /// </summary>
        internal static string UseShowOnlyCurrentUserBpsSystem {
            get {
                return ResourceManager.GetString("UseShowOnlyCurrentUserBpsSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use valid federal tax id check eu only.
        /// </summary>
        internal static string UseValidFederalTaxIdCheckEuOnly {
            get {
                return ResourceManager.GetString("UseValidFederalTaxIdCheckEuOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User menu.
        /// </summary>
        internal static string UserMenu {
            get {
                return ResourceManager.GetString("UserMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vat.
        /// </summary>
        internal static string Vat {
            get {
                return ResourceManager.GetString("Vat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write e mail.
        /// </summary>
        internal static string WriteEMail {
            get {
                return ResourceManager.GetString("WriteEMail", resourceCulture);
            }
        }
    }
}
