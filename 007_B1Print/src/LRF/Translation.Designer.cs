namespace B1Print.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("B1Print.LRF.Translation", typeof(Translation).Assembly);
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
        ///   Looks up a localized string similar to Account balance.
        /// </summary>
        internal static string AccountBalance {
            get {
                return ResourceManager.GetString("AccountBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account balance preview.
        /// </summary>
        internal static string AccountBalancePreview {
            get {
                return ResourceManager.GetString("AccountBalancePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account balance sorting method.
        /// </summary>
        internal static string AccountBalanceSortingMethod {
            get {
                return ResourceManager.GetString("AccountBalanceSortingMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        internal static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity.
        /// </summary>
        internal static string Activity {
            get {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add and manage selection type.
        /// </summary>
        internal static string AddAndManageSelectionType {
            get {
                return ResourceManager.GetString("AddAndManageSelectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Addbutton.
        /// </summary>
        internal static string Addbutton {
            get {
                return ResourceManager.GetString("Addbutton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional attachments.
        /// </summary>
        internal static string AdditionalAttachments {
            get {
                return ResourceManager.GetString("AdditionalAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All lines need a crystal report.
        /// </summary>
        internal static string AllLinesNeedACrystalReport {
            get {
                return ResourceManager.GetString("AllLinesNeedACrystalReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All lines need an action.
        /// </summary>
        internal static string AllLinesNeedAnAction {
            get {
                return ResourceManager.GetString("AllLinesNeedAnAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow the user to select a different report configuration when running mass delivery.
        /// </summary>
        internal static string AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery {
            get {
                return ResourceManager.GetString("AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove.
        /// </summary>
        internal static string AreYouSureYouWantToRemove {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to apply the wizards data.
        /// </summary>
        internal static string AreYouSureYouWishToApplyTheWizardsData {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToApplyTheWizardsData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to cancel the wizard.
        /// </summary>
        internal static string AreYouSureYouWishToCancelTheWizard {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToCancelTheWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to refresh cache.
        /// </summary>
        internal static string AreYouSureYouWishToRefreshCache {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToRefreshCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to remove the selected configuration.
        /// </summary>
        internal static string AreYouSureYouWishToRemoveTheSelectedConfiguration {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToRemoveTheSelectedConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assembly.
        /// </summary>
        internal static string Assembly {
            get {
                return ResourceManager.GetString("Assembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign new code.
        /// </summary>
        internal static string AssignNewCode {
            get {
                return ResourceManager.GetString("AssignNewCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one direct emailrecipients are missing an email.
        /// </summary>
        internal static string AtLeastOneDirectEmailrecipientsAreMissingAnEmail {
            get {
                return ResourceManager.GetString("AtLeastOneDirectEmailrecipientsAreMissingAnEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one email category is missing a selection.
        /// </summary>
        internal static string AtLeastOneEmailCategoryIsMissingASelection {
            get {
                return ResourceManager.GetString("AtLeastOneEmailCategoryIsMissingASelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one recipient is needed.
        /// </summary>
        internal static string AtLeastOneRecipientIsNeeded {
            get {
                return ResourceManager.GetString("AtLeastOneRecipientIsNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one report is needed.
        /// </summary>
        internal static string AtLeastOneReportIsNeeded {
            get {
                return ResourceManager.GetString("AtLeastOneReportIsNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least two sub actions are needed.
        /// </summary>
        internal static string AtLeastTwoSubActionsAreNeeded {
            get {
                return ResourceManager.GetString("AtLeastTwoSubActionsAreNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment template.
        /// </summary>
        internal static string AttachmentTemplate {
            get {
                return ResourceManager.GetString("AttachmentTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment template is missing.
        /// </summary>
        internal static string AttachmentTemplateIsMissing {
            get {
                return ResourceManager.GetString("AttachmentTemplateIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment type.
        /// </summary>
        internal static string AttachmentType {
            get {
                return ResourceManager.GetString("AttachmentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B1 Print.
        /// </summary>
        internal static string B1Print {
            get {
                return ResourceManager.GetString("B1Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B1 Print and Delivery.
        /// </summary>
        internal static string B1PrintAndDelivery {
            get {
                return ResourceManager.GetString("B1PrintAndDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B1 Print and Delivery cannot handle dunning wizards that are not executed yet.
        /// </summary>
        internal static string B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet {
            get {
                return ResourceManager.GetString("B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B1 Print report selection.
        /// </summary>
        internal static string B1PrintReportSelection {
            get {
                return ResourceManager.GetString("B1PrintReportSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B1 Print startup wizard.
        /// </summary>
        internal static string B1PrintStartupWizard {
            get {
                return ResourceManager.GetString("B1PrintStartupWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Banking.
        /// </summary>
        internal static string Banking {
            get {
                return ResourceManager.GetString("Banking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bill of materials.
        /// </summary>
        internal static string BillOfMaterials {
            get {
                return ResourceManager.GetString("BillOfMaterials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bo m type.
        /// </summary>
        internal static string BoMType {
            get {
                return ResourceManager.GetString("BoMType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body.
        /// </summary>
        internal static string Body {
            get {
                return ResourceManager.GetString("Body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body is missing.
        /// </summary>
        internal static string BodyIsMissing {
            get {
                return ResourceManager.GetString("BodyIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bp default contact person.
        /// </summary>
        internal static string BpDefaultContactPerson {
            get {
                return ResourceManager.GetString("BpDefaultContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bp header.
        /// </summary>
        internal static string BpHeader {
            get {
                return ResourceManager.GetString("BpHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Business partners.
        /// </summary>
        internal static string BusinessPartners {
            get {
                return ResourceManager.GetString("BusinessPartners", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By balance asc.
        /// </summary>
        internal static string ByBalanceAsc {
            get {
                return ResourceManager.GetString("ByBalanceAsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By balance desc.
        /// </summary>
        internal static string ByBalanceDesc {
            get {
                return ResourceManager.GetString("ByBalanceDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By card code asc.
        /// </summary>
        internal static string ByCardCodeAsc {
            get {
                return ResourceManager.GetString("ByCardCodeAsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By card code desc.
        /// </summary>
        internal static string ByCardCodeDesc {
            get {
                return ResourceManager.GetString("ByCardCodeDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By card name asc.
        /// </summary>
        internal static string ByCardNameAsc {
            get {
                return ResourceManager.GetString("ByCardNameAsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By card name desc.
        /// </summary>
        internal static string ByCardNameDesc {
            get {
                return ResourceManager.GetString("ByCardNameDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot execute B1 print and delivery in add or update mode.
        /// </summary>
        internal static string CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode {
            get {
                return ResourceManager.GetString("CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can't delete line since it is in use in the following report actions: {0}.
        /// </summary>
        internal static string CantDeleteLineSinceItIsInUseInTheFollowingReportActions {
            get {
                return ResourceManager.GetString("CantDeleteLineSinceItIsInUseInTheFollowingReportActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Card code.
        /// </summary>
        internal static string CardCode {
            get {
                return ResourceManager.GetString("CardCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category other.
        /// </summary>
        internal static string CategoryOther {
            get {
                return ResourceManager.GetString("CategoryOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category purchase.
        /// </summary>
        internal static string CategoryPurchase {
            get {
                return ResourceManager.GetString("CategoryPurchase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category sales.
        /// </summary>
        internal static string CategorySales {
            get {
                return ResourceManager.GetString("CategorySales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category service.
        /// </summary>
        internal static string CategoryService {
            get {
                return ResourceManager.GetString("CategoryService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked.
        /// </summary>
        internal static string Checked {
            get {
                return ResourceManager.GetString("Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear selection.
        /// </summary>
        internal static string ClearSelection {
            get {
                return ResourceManager.GetString("ClearSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client delivery method.
        /// </summary>
        internal static string ClientDeliveryMethod {
            get {
                return ResourceManager.GetString("ClientDeliveryMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closed.
        /// </summary>
        internal static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code name and document type need to be filled.
        /// </summary>
        internal static string CodeNameAndDocumentTypeNeedToBeFilled {
            get {
                return ResourceManager.GetString("CodeNameAndDocumentTypeNeedToBeFilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consolidation bp default contactperson.
        /// </summary>
        internal static string ConsolidationBpDefaultContactperson {
            get {
                return ResourceManager.GetString("ConsolidationBpDefaultContactperson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consolidation bp email category.
        /// </summary>
        internal static string ConsolidationBpEmailCategory {
            get {
                return ResourceManager.GetString("ConsolidationBpEmailCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consolidation bp header.
        /// </summary>
        internal static string ConsolidationBpHeader {
            get {
                return ResourceManager.GetString("ConsolidationBpHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact code.
        /// </summary>
        internal static string ContactCode {
            get {
                return ResourceManager.GetString("ContactCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not save during close since data is not valid.
        /// </summary>
        internal static string CouldNotSaveDuringCloseSinceDataIsNotValid {
            get {
                return ResourceManager.GetString("CouldNotSaveDuringCloseSinceDataIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not send email: .
        /// </summary>
        internal static string CouldNotSendEmail {
            get {
                return ResourceManager.GetString("CouldNotSendEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not update bp selection since no bp code was entered.
        /// </summary>
        internal static string CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered {
            get {
                return ResourceManager.GetString("CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating email.
        /// </summary>
        internal static string CreatingEmail {
            get {
                return ResourceManager.GetString("CreatingEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crystal report definition.
        /// </summary>
        internal static string CrystalReportDefinition {
            get {
                return ResourceManager.GetString("CrystalReportDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crystal report error missing runtime.
        /// </summary>
        internal static string CrystalReportErrorMissingRuntime {
            get {
                return ResourceManager.GetString("CrystalReportErrorMissingRuntime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer equipment card.
        /// </summary>
        internal static string CustomerEquipmentCard {
            get {
                return ResourceManager.GetString("CustomerEquipmentCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily.
        /// </summary>
        internal static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the month.
        /// </summary>
        internal static string DayOfTheMonth {
            get {
                return ResourceManager.GetString("DayOfTheMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default account balance action.
        /// </summary>
        internal static string DefaultAccountBalanceAction {
            get {
                return ResourceManager.GetString("DefaultAccountBalanceAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default add action.
        /// </summary>
        internal static string DefaultAddAction {
            get {
                return ResourceManager.GetString("DefaultAddAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default BP selection.
        /// </summary>
        internal static string DefaultBPSelection {
            get {
                return ResourceManager.GetString("DefaultBPSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default dunning wizard action.
        /// </summary>
        internal static string DefaultDunningWizardAction {
            get {
                return ResourceManager.GetString("DefaultDunningWizardAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default mass delivery action.
        /// </summary>
        internal static string DefaultMassDeliveryAction {
            get {
                return ResourceManager.GetString("DefaultMassDeliveryAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default printer.
        /// </summary>
        internal static string DefaultPrinter {
            get {
                return ResourceManager.GetString("DefaultPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery log.
        /// </summary>
        internal static string DeliveryLog {
            get {
                return ResourceManager.GetString("DeliveryLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Di field info.
        /// </summary>
        internal static string DiFieldInfo {
            get {
                return ResourceManager.GetString("DiFieldInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Did you know that you can run these on a schedule.
        /// </summary>
        internal static string DidYouKnowThatYouCanRunTheseOnASchedule {
            get {
                return ResourceManager.GetString("DidYouKnowThatYouCanRunTheseOnASchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct email.
        /// </summary>
        internal static string DirectEmail {
            get {
                return ResourceManager.GetString("DirectEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display business partner with zero balance.
        /// </summary>
        internal static string DisplayBusinessPartnerWithZeroBalance {
            get {
                return ResourceManager.GetString("DisplayBusinessPartnerWithZeroBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displaying report.
        /// </summary>
        internal static string DisplayingReport {
            get {
                return ResourceManager.GetString("DisplayingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not react to adding documents.
        /// </summary>
        internal static string DoNotReactToAddingDocuments {
            get {
                return ResourceManager.GetString("DoNotReactToAddingDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not use wizard.
        /// </summary>
        internal static string DoNotUseWizard {
            get {
                return ResourceManager.GetString("DoNotUseWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do nothing.
        /// </summary>
        internal static string DoNothing {
            get {
                return ResourceManager.GetString("DoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Doc key.
        /// </summary>
        internal static string DocKey {
            get {
                return ResourceManager.GetString("DocKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document no.
        /// </summary>
        internal static string DocumentNo {
            get {
                return ResourceManager.GetString("DocumentNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document printing.
        /// </summary>
        internal static string DocumentPrinting {
            get {
                return ResourceManager.GetString("DocumentPrinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document type.
        /// </summary>
        internal static string DocumentType {
            get {
                return ResourceManager.GetString("DocumentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        internal static string Domain {
            get {
                return ResourceManager.GetString("Domain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double click a cell to select a file.
        /// </summary>
        internal static string DoubleClickACellToSelectAFile {
            get {
                return ResourceManager.GetString("DoubleClickACellToSelectAFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due date.
        /// </summary>
        internal static string DueDate {
            get {
                return ResourceManager.GetString("DueDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dunning wizard.
        /// </summary>
        internal static string DunningWizard {
            get {
                return ResourceManager.GetString("DunningWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate names.
        /// </summary>
        internal static string DuplicateNames {
            get {
                return ResourceManager.GetString("DuplicateNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor.
        /// </summary>
        internal static string Editor {
            get {
                return ResourceManager.GetString("Editor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email bcc.
        /// </summary>
        internal static string EmailBcc {
            get {
                return ResourceManager.GetString("EmailBcc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email button.
        /// </summary>
        internal static string EmailButton {
            get {
                return ResourceManager.GetString("EmailButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email category.
        /// </summary>
        internal static string EmailCategory {
            get {
                return ResourceManager.GetString("EmailCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email cc.
        /// </summary>
        internal static string EmailCc {
            get {
                return ResourceManager.GetString("EmailCc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email completed.
        /// </summary>
        internal static string EmailCompleted {
            get {
                return ResourceManager.GetString("EmailCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email report.
        /// </summary>
        internal static string EmailReport {
            get {
                return ResourceManager.GetString("EmailReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email to.
        /// </summary>
        internal static string EmailTo {
            get {
                return ResourceManager.GetString("EmailTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email to cc bcc.
        /// </summary>
        internal static string EmailToCcBcc {
            get {
                return ResourceManager.GetString("EmailToCcBcc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email to use.
        /// </summary>
        internal static string EmailToUse {
            get {
                return ResourceManager.GetString("EmailToUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Emailing.
        /// </summary>
        internal static string Emailing {
            get {
                return ResourceManager.GetString("Emailing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End by.
        /// </summary>
        internal static string EndBy {
            get {
                return ResourceManager.GetString("EndBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error corrupted outlook.
        /// </summary>
        internal static string ErrorCorruptedOutlook {
            get {
                return ResourceManager.GetString("ErrorCorruptedOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during email please check error window.
        /// </summary>
        internal static string ErrorDuringEmailPleaseCheckErrorWindow {
            get {
                return ResourceManager.GetString("ErrorDuringEmailPleaseCheckErrorWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during execution.
        /// </summary>
        internal static string ErrorDuringExecution {
            get {
                return ResourceManager.GetString("ErrorDuringExecution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during import of {0}: {1}{2}Continue import?.
        /// </summary>
        internal static string ErrorDuringImportOf {
            get {
                return ResourceManager.GetString("ErrorDuringImportOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during import of action {0}: {1}{2}Continue import?.
        /// </summary>
        internal static string ErrorDuringImportOfActionContinueImport {
            get {
                return ResourceManager.GetString("ErrorDuringImportOfActionContinueImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during validation.
        /// </summary>
        internal static string ErrorDuringValidation {
            get {
                return ResourceManager.GetString("ErrorDuringValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error email.
        /// </summary>
        internal static string ErrorEmail {
            get {
                return ResourceManager.GetString("ErrorEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error missing dot net integration.
        /// </summary>
        internal static string ErrorMissingDotNetIntegration {
            get {
                return ResourceManager.GetString("ErrorMissingDotNetIntegration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error running wizard: {0}.
        /// </summary>
        internal static string ErrorRunningWizard {
            get {
                return ResourceManager.GetString("ErrorRunningWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error the form that opened the window has been closed.
        /// </summary>
        internal static string ErrorTheFormThatOpenedTheWindowHasBeenClosed {
            get {
                return ResourceManager.GetString("ErrorTheFormThatOpenedTheWindowHasBeenClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error updating selection order.
        /// </summary>
        internal static string ErrorUpdatingSelectionOrder {
            get {
                return ResourceManager.GetString("ErrorUpdatingSelectionOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel.
        /// </summary>
        internal static string Excel {
            get {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel button.
        /// </summary>
        internal static string ExcelButton {
            get {
                return ResourceManager.GetString("ExcelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange.
        /// </summary>
        internal static string Exchange {
            get {
                return ResourceManager.GetString("Exchange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange 2007 SP1.
        /// </summary>
        internal static string Exchange2007SP1 {
            get {
                return ResourceManager.GetString("Exchange2007SP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange 2010.
        /// </summary>
        internal static string Exchange2010 {
            get {
                return ResourceManager.GetString("Exchange2010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange 2010 SP1.
        /// </summary>
        internal static string Exchange2010SP1 {
            get {
                return ResourceManager.GetString("Exchange2010SP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange config is missing.
        /// </summary>
        internal static string ExchangeConfigIsMissing {
            get {
                return ResourceManager.GetString("ExchangeConfigIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange config was not found.
        /// </summary>
        internal static string ExchangeConfigWasNotFound {
            get {
                return ResourceManager.GetString("ExchangeConfigWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange version.
        /// </summary>
        internal static string ExchangeVersion {
            get {
                return ResourceManager.GetString("ExchangeVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute and.
        /// </summary>
        internal static string Execute_and {
            get {
                return ResourceManager.GetString("Execute_and", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed.
        /// </summary>
        internal static string Executed {
            get {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed and emailed.
        /// </summary>
        internal static string ExecutedAndEmailed {
            get {
                return ResourceManager.GetString("ExecutedAndEmailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed and print previewed.
        /// </summary>
        internal static string ExecutedAndPrintPreviewed {
            get {
                return ResourceManager.GetString("ExecutedAndPrintPreviewed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed and printed.
        /// </summary>
        internal static string ExecutedAndPrinted {
            get {
                return ResourceManager.GetString("ExecutedAndPrinted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed and printed wizard.
        /// </summary>
        internal static string ExecutedAndPrintedWizard {
            get {
                return ResourceManager.GetString("ExecutedAndPrintedWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executed and saved.
        /// </summary>
        internal static string ExecutedAndSaved {
            get {
                return ResourceManager.GetString("ExecutedAndSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File template.
        /// </summary>
        internal static string FileTemplate {
            get {
                return ResourceManager.GetString("FileTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File template is missing.
        /// </summary>
        internal static string FileTemplateIsMissing {
            get {
                return ResourceManager.GetString("FileTemplateIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File type.
        /// </summary>
        internal static string FileType {
            get {
                return ResourceManager.GetString("FileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        internal static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Form type.
        /// </summary>
        internal static string FormType {
            get {
                return ResourceManager.GetString("FormType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Friday.
        /// </summary>
        internal static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From email.
        /// </summary>
        internal static string FromEmail {
            get {
                return ResourceManager.GetString("FromEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generation complete.
        /// </summary>
        internal static string GenerationComplete {
            get {
                return ResourceManager.GetString("GenerationComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Getting report to use.
        /// </summary>
        internal static string GettingReportToUse {
            get {
                return ResourceManager.GetString("GettingReportToUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Golden arrow not enabled for internal documents.
        /// </summary>
        internal static string GoldenArrowNotEnabledForInternalDocuments {
            get {
                return ResourceManager.GetString("GoldenArrowNotEnabledForInternalDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group emails.
        /// </summary>
        internal static string GroupEmails {
            get {
                return ResourceManager.GetString("GroupEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help not found.
        /// </summary>
        internal static string HelpNotFound {
            get {
                return ResourceManager.GetString("HelpNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hourly.
        /// </summary>
        internal static string Hourly {
            get {
                return ResourceManager.GetString("Hourly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Html.
        /// </summary>
        internal static string Html {
            get {
                return ResourceManager.GetString("Html", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore properties.
        /// </summary>
        internal static string IgnoreProperties {
            get {
                return ResourceManager.GetString("IgnoreProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import language data file.
        /// </summary>
        internal static string ImportLanguageDataFile {
            get {
                return ResourceManager.GetString("ImportLanguageDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import selected configurations ({0})?.
        /// </summary>
        internal static string ImportSelectedConfigurations {
            get {
                return ResourceManager.GetString("ImportSelectedConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include business partners with zero balance.
        /// </summary>
        internal static string IncludeBusinessPartnersWithZeroBalance {
            get {
                return ResourceManager.GetString("IncludeBusinessPartnersWithZeroBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include documents already handled by B1 print delivery.
        /// </summary>
        internal static string IncludeDocumentsAlreadyHandledByB1PrintDelivery {
            get {
                return ResourceManager.GetString("IncludeDocumentsAlreadyHandledByB1PrintDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include documents already printed.
        /// </summary>
        internal static string IncludeDocumentsAlreadyPrinted {
            get {
                return ResourceManager.GetString("IncludeDocumentsAlreadyPrinted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incomming payments.
        /// </summary>
        internal static string IncommingPayments {
            get {
                return ResourceManager.GetString("IncommingPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect number of copies.
        /// </summary>
        internal static string IncorrectNumberOfCopies {
            get {
                return ResourceManager.GetString("IncorrectNumberOfCopies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        internal static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal number from.
        /// </summary>
        internal static string InternalNumberFrom {
            get {
                return ResourceManager.GetString("InternalNumberFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal print.
        /// </summary>
        internal static string InternalPrint {
            get {
                return ResourceManager.GetString("InternalPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval in hours.
        /// </summary>
        internal static string IntervalInHours {
            get {
                return ResourceManager.GetString("IntervalInHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval in minutes.
        /// </summary>
        internal static string IntervalInMinutes {
            get {
                return ResourceManager.GetString("IntervalInMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid hourly interval.
        /// </summary>
        internal static string InvalidHourlyInterval {
            get {
                return ResourceManager.GetString("InvalidHourlyInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid minutely interval cannot be less than 5 minutes.
        /// </summary>
        internal static string InvalidMinutelyIntervalCannotBeLessThan5Minutes {
            get {
                return ResourceManager.GetString("InvalidMinutelyIntervalCannotBeLessThan5Minutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid server day in the month.
        /// </summary>
        internal static string InvalidServerDayInTheMonth {
            get {
                return ResourceManager.GetString("InvalidServerDayInTheMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid server start time.
        /// </summary>
        internal static string InvalidServerStartTime {
            get {
                return ResourceManager.GetString("InvalidServerStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory.
        /// </summary>
        internal static string Inventory {
            get {
                return ResourceManager.GetString("Inventory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not allowed to have same type sub action as parent action.
        /// </summary>
        internal static string ItIsNotAllowedToHaveSameTypeSubActionAsParentAction {
            get {
                return ResourceManager.GetString("ItIsNotAllowedToHaveSameTypeSubActionAsParentAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language id.
        /// </summary>
        internal static string LanguageId {
            get {
                return ResourceManager.GetString("LanguageId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        internal static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of report actions.
        /// </summary>
        internal static string ListOfReportActions {
            get {
                return ResourceManager.GetString("ListOfReportActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage exchange server.
        /// </summary>
        internal static string ManageExchangeServer {
            get {
                return ResourceManager.GetString("ManageExchangeServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage smtp.
        /// </summary>
        internal static string ManageSmtp {
            get {
                return ResourceManager.GetString("ManageSmtp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map form for dynamic syntax.
        /// </summary>
        internal static string MapFormForDynamicSyntax {
            get {
                return ResourceManager.GetString("MapFormForDynamicSyntax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping done ({0}).
        /// </summary>
        internal static string MappingDone {
            get {
                return ResourceManager.GetString("MappingDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark documents as printed.
        /// </summary>
        internal static string MarkDocumentsAsPrinted {
            get {
                return ResourceManager.GetString("MarkDocumentsAsPrinted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass delivery.
        /// </summary>
        internal static string MassDelivery {
            get {
                return ResourceManager.GetString("MassDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass delivery configuration.
        /// </summary>
        internal static string MassDeliveryConfiguration {
            get {
                return ResourceManager.GetString("MassDeliveryConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass delivery in use by report configuration {0}.
        /// </summary>
        internal static string MassDeliveryInUse {
            get {
                return ResourceManager.GetString("MassDeliveryInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass delivery preview.
        /// </summary>
        internal static string MassDeliveryPreview {
            get {
                return ResourceManager.GetString("MassDeliveryPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutely.
        /// </summary>
        internal static string Minutely {
            get {
                return ResourceManager.GetString("Minutely", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monday.
        /// </summary>
        internal static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monthly.
        /// </summary>
        internal static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple actions.
        /// </summary>
        internal static string MultipleActions {
            get {
                return ResourceManager.GetString("MultipleActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name is missing.
        /// </summary>
        internal static string NameIsMissing {
            get {
                return ResourceManager.GetString("NameIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No attachment.
        /// </summary>
        internal static string NoAttachment {
            get {
                return ResourceManager.GetString("NoAttachment", resourceCulture);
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
        ///   Looks up a localized string similar to No end date.
        /// </summary>
        internal static string NoEndDate {
            get {
                return ResourceManager.GetString("NoEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No extra options.
        /// </summary>
        internal static string NoExtraOptions {
            get {
                return ResourceManager.GetString("NoExtraOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No reports found.
        /// </summary>
        internal static string NoReportsFound {
            get {
                return ResourceManager.GetString("NoReportsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selection order present please create.
        /// </summary>
        internal static string NoSelectionOrderPresentPleaseCreate {
            get {
                return ResourceManager.GetString("NoSelectionOrderPresentPleaseCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No shared folder defined.
        /// </summary>
        internal static string NoSharedFolderDefined {
            get {
                return ResourceManager.GetString("NoSharedFolderDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None of the properties.
        /// </summary>
        internal static string NoneOfTheProperties {
            get {
                return ResourceManager.GetString("NoneOfTheProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not checked.
        /// </summary>
        internal static string NotChecked {
            get {
                return ResourceManager.GetString("NotChecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of errors occured: {0}.
        /// </summary>
        internal static string NumberOfErrorsOccured {
            get {
                return ResourceManager.GetString("NumberOfErrorsOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more actions does not exists.
        /// </summary>
        internal static string OneOrMoreActionsDoesNotExists {
            get {
                return ResourceManager.GetString("OneOrMoreActionsDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more rows are missing a type.
        /// </summary>
        internal static string OneOrMoreRowsAreMissingAType {
            get {
                return ResourceManager.GetString("OneOrMoreRowsAreMissingAType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more type are used more than once.
        /// </summary>
        internal static string OneOrMoreTypeAreUsedMoreThanOnce {
            get {
                return ResourceManager.GetString("OneOrMoreTypeAreUsedMoreThanOnce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more udf types are missing an udf uid.
        /// </summary>
        internal static string OneOrMoreUdfTypesAreMissingAnUdfUid {
            get {
                return ResourceManager.GetString("OneOrMoreUdfTypesAreMissingAnUdfUid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open file after generation.
        /// </summary>
        internal static string OpenFileAfterGeneration {
            get {
                return ResourceManager.GetString("OpenFileAfterGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open only.
        /// </summary>
        internal static string OpenOnly {
            get {
                return ResourceManager.GetString("OpenOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opportunity name.
        /// </summary>
        internal static string OpportunityName {
            get {
                return ResourceManager.GetString("OpportunityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order by condition.
        /// </summary>
        internal static string OrderByCondition {
            get {
                return ResourceManager.GetString("OrderByCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original window was closed so unable to email.
        /// </summary>
        internal static string OriginalWindowWasClosedSoUnableToEmail {
            get {
                return ResourceManager.GetString("OriginalWindowWasClosedSoUnableToEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outgoing payments.
        /// </summary>
        internal static string OutgoingPayments {
            get {
                return ResourceManager.GetString("OutgoingPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outlook.
        /// </summary>
        internal static string Outlook {
            get {
                return ResourceManager.GetString("Outlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PLD.
        /// </summary>
        internal static string PLD {
            get {
                return ResourceManager.GetString("PLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent window was closed.
        /// </summary>
        internal static string ParentWindowWasClosed {
            get {
                return ResourceManager.GetString("ParentWindowWasClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially delivered.
        /// </summary>
        internal static string PartiallyDelivered {
            get {
                return ResourceManager.GetString("PartiallyDelivered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially executed.
        /// </summary>
        internal static string PartiallyExecuted {
            get {
                return ResourceManager.GetString("PartiallyExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially picked.
        /// </summary>
        internal static string PartiallyPicked {
            get {
                return ResourceManager.GetString("PartiallyPicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path to file.
        /// </summary>
        internal static string PathToFile {
            get {
                return ResourceManager.GetString("PathToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payments.
        /// </summary>
        internal static string Payments {
            get {
                return ResourceManager.GetString("Payments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pdf.
        /// </summary>
        internal static string Pdf {
            get {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pdf button.
        /// </summary>
        internal static string PdfButton {
            get {
                return ResourceManager.GetString("PdfButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picked.
        /// </summary>
        internal static string Picked {
            get {
                return ResourceManager.GetString("Picked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picker.
        /// </summary>
        internal static string Picker {
            get {
                return ResourceManager.GetString("Picker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picklist.
        /// </summary>
        internal static string Picklist {
            get {
                return ResourceManager.GetString("Picklist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plain text.
        /// </summary>
        internal static string PlainText {
            get {
                return ResourceManager.GetString("PlainText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please check database information before proceeding.
        /// </summary>
        internal static string PleaseCheckDatabaseInformationBeforeProceeding {
            get {
                return ResourceManager.GetString("PleaseCheckDatabaseInformationBeforeProceeding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please input a name.
        /// </summary>
        internal static string PleaseInputAName {
            get {
                return ResourceManager.GetString("PleaseInputAName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please input a to date.
        /// </summary>
        internal static string PleaseInputAToDate {
            get {
                return ResourceManager.GetString("PleaseInputAToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide a start date.
        /// </summary>
        internal static string PleaseProvideAStartDate {
            get {
                return ResourceManager.GetString("PleaseProvideAStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide an email.
        /// </summary>
        internal static string PleaseProvideAnEmail {
            get {
                return ResourceManager.GetString("PleaseProvideAnEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide an error email.
        /// </summary>
        internal static string PleaseProvideAnErrorEmail {
            get {
                return ResourceManager.GetString("PleaseProvideAnErrorEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide end date.
        /// </summary>
        internal static string PleaseProvideEndDate {
            get {
                return ResourceManager.GetString("PleaseProvideEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide server run time.
        /// </summary>
        internal static string PleaseProvideServerRunTime {
            get {
                return ResourceManager.GetString("PleaseProvideServerRunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a report configuration.
        /// </summary>
        internal static string PleaseSelectAReportConfiguration {
            get {
                return ResourceManager.GetString("PleaseSelectAReportConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a row.
        /// </summary>
        internal static string PleaseSelectARow {
            get {
                return ResourceManager.GetString("PleaseSelectARow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select document and action.
        /// </summary>
        internal static string PleaseSelectDocumentAndAction {
            get {
                return ResourceManager.GetString("PleaseSelectDocumentAndAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        internal static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posting date.
        /// </summary>
        internal static string PostingDate {
            get {
                return ResourceManager.GetString("PostingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posting date from.
        /// </summary>
        internal static string PostingDateFrom {
            get {
                return ResourceManager.GetString("PostingDateFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing SQL.
        /// </summary>
        internal static string PreparingSQL {
            get {
                return ResourceManager.GetString("PreparingSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        internal static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview before execution.
        /// </summary>
        internal static string PreviewBeforeExecution {
            get {
                return ResourceManager.GetString("PreviewBeforeExecution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print button.
        /// </summary>
        internal static string PrintButton {
            get {
                return ResourceManager.GetString("PrintButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print preview.
        /// </summary>
        internal static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print preview button.
        /// </summary>
        internal static string PrintPreviewButton {
            get {
                return ResourceManager.GetString("PrintPreviewButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print report.
        /// </summary>
        internal static string PrintReport {
            get {
                return ResourceManager.GetString("PrintReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printed on printer {0}, copies {1}.
        /// </summary>
        internal static string PrintedOnPrinterCopies {
            get {
                return ResourceManager.GetString("PrintedOnPrinterCopies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing complete.
        /// </summary>
        internal static string PrintingComplete {
            get {
                return ResourceManager.GetString("PrintingComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing report.
        /// </summary>
        internal static string PrintingReport {
            get {
                return ResourceManager.GetString("PrintingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Production.
        /// </summary>
        internal static string Production {
            get {
                return ResourceManager.GetString("Production", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Production order.
        /// </summary>
        internal static string ProductionOrder {
            get {
                return ResourceManager.GetString("ProductionOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchasing AP.
        /// </summary>
        internal static string PurchasingAP {
            get {
                return ResourceManager.GetString("PurchasingAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range of recurrence.
        /// </summary>
        internal static string RangeOfRecurrence {
            get {
                return ResourceManager.GetString("RangeOfRecurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipients.
        /// </summary>
        internal static string Recipients {
            get {
                return ResourceManager.GetString("Recipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recommended wizard.
        /// </summary>
        internal static string RecommendedWizard {
            get {
                return ResourceManager.GetString("RecommendedWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recurrence pattern.
        /// </summary>
        internal static string RecurrencePattern {
            get {
                return ResourceManager.GetString("RecurrencePattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh cache.
        /// </summary>
        internal static string RefreshCache {
            get {
                return ResourceManager.GetString("RefreshCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh of cache completed.
        /// </summary>
        internal static string RefreshOfCacheCompleted {
            get {
                return ResourceManager.GetString("RefreshOfCacheCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Released.
        /// </summary>
        internal static string Released {
            get {
                return ResourceManager.GetString("Released", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Released only.
        /// </summary>
        internal static string ReleasedOnly {
            get {
                return ResourceManager.GetString("ReleasedOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        internal static string Remarks {
            get {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report action.
        /// </summary>
        internal static string ReportAction {
            get {
                return ResourceManager.GetString("ReportAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report action with this code allready exist.
        /// </summary>
        internal static string ReportActionWithThisCodeAllreadyExist {
            get {
                return ResourceManager.GetString("ReportActionWithThisCodeAllreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report configuration.
        /// </summary>
        internal static string ReportConfiguration {
            get {
                return ResourceManager.GetString("ReportConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report selection.
        /// </summary>
        internal static string ReportSelection {
            get {
                return ResourceManager.GetString("ReportSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report selection order manager.
        /// </summary>
        internal static string ReportSelectionOrderManager {
            get {
                return ResourceManager.GetString("ReportSelectionOrderManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rtf.
        /// </summary>
        internal static string Rtf {
            get {
                return ResourceManager.GetString("Rtf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL.
        /// </summary>
        internal static string SQL {
            get {
                return ResourceManager.GetString("SQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL action.
        /// </summary>
        internal static string SQLAction {
            get {
                return ResourceManager.GetString("SQLAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL is missing.
        /// </summary>
        internal static string SQLIsMissing {
            get {
                return ResourceManager.GetString("SQLIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSL.
        /// </summary>
        internal static string SSL {
            get {
                return ResourceManager.GetString("SSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales.
        /// </summary>
        internal static string Sales {
            get {
                return ResourceManager.GetString("Sales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales AR.
        /// </summary>
        internal static string SalesAR {
            get {
                return ResourceManager.GetString("SalesAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales opportunities.
        /// </summary>
        internal static string SalesOpportunities {
            get {
                return ResourceManager.GetString("SalesOpportunities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales opportunity.
        /// </summary>
        internal static string SalesOpportunity {
            get {
                return ResourceManager.GetString("SalesOpportunity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saturday.
        /// </summary>
        internal static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as draft.
        /// </summary>
        internal static string SaveAsDraft {
            get {
                return ResourceManager.GetString("SaveAsDraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as file.
        /// </summary>
        internal static string SaveAsFile {
            get {
                return ResourceManager.GetString("SaveAsFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save report.
        /// </summary>
        internal static string SaveReport {
            get {
                return ResourceManager.GetString("SaveReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved parameters.
        /// </summary>
        internal static string SavedParameters {
            get {
                return ResourceManager.GetString("SavedParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving report.
        /// </summary>
        internal static string SavingReport {
            get {
                return ResourceManager.GetString("SavingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule.
        /// </summary>
        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule could not be found in database you need to re enter the schedule information.
        /// </summary>
        internal static string ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation {
            get {
                return ResourceManager.GetString("ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedules.
        /// </summary>
        internal static string Schedules {
            get {
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select document.
        /// </summary>
        internal static string SelectDocument {
            get {
                return ResourceManager.GetString("SelectDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select mas delivery.
        /// </summary>
        internal static string SelectMasDelivery {
            get {
                return ResourceManager.GetString("SelectMasDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select printer.
        /// </summary>
        internal static string SelectPrinter {
            get {
                return ResourceManager.GetString("SelectPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select report action.
        /// </summary>
        internal static string SelectReportAction {
            get {
                return ResourceManager.GetString("SelectReportAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select report configuration.
        /// </summary>
        internal static string SelectReportConfiguration {
            get {
                return ResourceManager.GetString("SelectReportConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected contact person.
        /// </summary>
        internal static string SelectedContactPerson {
            get {
                return ResourceManager.GetString("SelectedContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection type.
        /// </summary>
        internal static string SelectionType {
            get {
                return ResourceManager.GetString("SelectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send email.
        /// </summary>
        internal static string SendEmail {
            get {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send test email to.
        /// </summary>
        internal static string SendTestEmailTo {
            get {
                return ResourceManager.GetString("SendTestEmailTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        internal static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server delivery method.
        /// </summary>
        internal static string ServerDeliveryMethod {
            get {
                return ResourceManager.GetString("ServerDeliveryMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server run time.
        /// </summary>
        internal static string ServerRunTime {
            get {
                return ResourceManager.GetString("ServerRunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server start time.
        /// </summary>
        internal static string ServerStartTime {
            get {
                return ResourceManager.GetString("ServerStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service.
        /// </summary>
        internal static string Service {
            get {
                return ResourceManager.GetString("Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service call.
        /// </summary>
        internal static string ServiceCall {
            get {
                return ResourceManager.GetString("ServiceCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service contract.
        /// </summary>
        internal static string ServiceContract {
            get {
                return ResourceManager.GetString("ServiceContract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set database information.
        /// </summary>
        internal static string SetDatabaseInformation {
            get {
                return ResourceManager.GetString("SetDatabaseInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared folder.
        /// </summary>
        internal static string SharedFolder {
            get {
                return ResourceManager.GetString("SharedFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared folder is not valid.
        /// </summary>
        internal static string SharedFolderIsNotValid {
            get {
                return ResourceManager.GetString("SharedFolderIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared folder location.
        /// </summary>
        internal static string SharedFolderLocation {
            get {
                return ResourceManager.GetString("SharedFolderLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show as a option in the mass delivery form.
        /// </summary>
        internal static string ShowAsAOptionInTheMassDeliveryForm {
            get {
                return ResourceManager.GetString("ShowAsAOptionInTheMassDeliveryForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show deliveries.
        /// </summary>
        internal static string ShowDeliveries {
            get {
                return ResourceManager.GetString("ShowDeliveries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in external viewer.
        /// </summary>
        internal static string ShowInExternalViewer {
            get {
                return ResourceManager.GetString("ShowInExternalViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in internal viewer.
        /// </summary>
        internal static string ShowInInternalViewer {
            get {
                return ResourceManager.GetString("ShowInInternalViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show report.
        /// </summary>
        internal static string ShowReport {
            get {
                return ResourceManager.GetString("ShowReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smtp.
        /// </summary>
        internal static string Smtp {
            get {
                return ResourceManager.GetString("Smtp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smtp config is missing.
        /// </summary>
        internal static string SmtpConfigIsMissing {
            get {
                return ResourceManager.GetString("SmtpConfigIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smtp config was not found.
        /// </summary>
        internal static string SmtpConfigWasNotFound {
            get {
                return ResourceManager.GetString("SmtpConfigWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solution.
        /// </summary>
        internal static string Solution {
            get {
                return ResourceManager.GetString("Solution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solutions knowledge base.
        /// </summary>
        internal static string SolutionsKnowledgeBase {
            get {
                return ResourceManager.GetString("SolutionsKnowledgeBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start date.
        /// </summary>
        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting mapping.
        /// </summary>
        internal static string StartingMapping {
            get {
                return ResourceManager.GetString("StartingMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Startup wizard welcome 1.
        /// </summary>
        internal static string StartupWizardWelcome1 {
            get {
                return ResourceManager.GetString("StartupWizardWelcome1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Startup wizard welcome 2.
        /// </summary>
        internal static string StartupWizardWelcome2 {
            get {
                return ResourceManager.GetString("StartupWizardWelcome2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sub actions.
        /// </summary>
        internal static string SubActions {
            get {
                return ResourceManager.GetString("SubActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject.
        /// </summary>
        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject body and attachment by pressing the small globe in the field.
        /// </summary>
        internal static string SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField {
            get {
                return ResourceManager.GetString("SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject is missing.
        /// </summary>
        internal static string SubjectIsMissing {
            get {
                return ResourceManager.GetString("SubjectIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success email.
        /// </summary>
        internal static string SuccessEmail {
            get {
                return ResourceManager.GetString("SuccessEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sunday.
        /// </summary>
        internal static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symptom.
        /// </summary>
        internal static string Symptom {
            get {
                return ResourceManager.GetString("Symptom", resourceCulture);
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
        ///   Looks up a localized string similar to Template.
        /// </summary>
        internal static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test SMTP.
        /// </summary>
        internal static string TestSMTP {
            get {
                return ResourceManager.GetString("TestSMTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test selected SMTP.
        /// </summary>
        internal static string TestSelectedSMTP {
            get {
                return ResourceManager.GetString("TestSelectedSMTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom mass delivery does not exist: {0}.
        /// </summary>
        internal static string TheCustomMassDeliveryDoesNotExist {
            get {
                return ResourceManager.GetString("TheCustomMassDeliveryDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom mass delivery is already in use.
        /// </summary>
        internal static string TheCustomMassDeliveryIsAlreadyInUse {
            get {
                return ResourceManager.GetString("TheCustomMassDeliveryIsAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following data is missing.
        /// </summary>
        internal static string TheFollowingDataIsMissing {
            get {
                return ResourceManager.GetString("TheFollowingDataIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The language data file you selected for import is invalid.
        /// </summary>
        internal static string TheLanguageDataFileYouSelectedForImportIsInvalid {
            get {
                return ResourceManager.GetString("TheLanguageDataFileYouSelectedForImportIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no mass delivery configurations of type custom.
        /// </summary>
        internal static string ThereAreNoMassDeliveryConfigurationsOfTypeCustom {
            get {
                return ResourceManager.GetString("ThereAreNoMassDeliveryConfigurationsOfTypeCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no active B1 print delivery report configurations for this type please create a configuration.
        /// </summary>
        internal static string ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration {
            get {
                return ResourceManager.GetString("ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This configuration is used by a schedule with the name {0}. The configuration cannot be deleted until it is no longer in use.
        /// </summary>
        internal static string ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse {
            get {
                return ResourceManager.GetString("ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will also remove any layout selections.
        /// </summary>
        internal static string ThisWillAlsoRemoveAnyLayoutSelections {
            get {
                return ResourceManager.GetString("ThisWillAlsoRemoveAnyLayoutSelections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thursday.
        /// </summary>
        internal static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip if multi language support is activate it is possible to translate.
        /// </summary>
        internal static string TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate {
            get {
                return ResourceManager.GetString("TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tip if no printer is selected the default printer will be used.
        /// </summary>
        internal static string TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed {
            get {
                return ResourceManager.GetString("TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To date.
        /// </summary>
        internal static string ToDate {
            get {
                return ResourceManager.GetString("ToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To {0}, subject {1}, attachments {2}.
        /// </summary>
        internal static string ToSubjectAttachments {
            get {
                return ResourceManager.GetString("ToSubjectAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total LC.
        /// </summary>
        internal static string TotalLC {
            get {
                return ResourceManager.GetString("TotalLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        internal static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Udf uid.
        /// </summary>
        internal static string UdfUid {
            get {
                return ResourceManager.GetString("UdfUid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Udf value.
        /// </summary>
        internal static string UdfValue {
            get {
                return ResourceManager.GetString("UdfValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ui item info.
        /// </summary>
        internal static string UiItemInfo {
            get {
                return ResourceManager.GetString("UiItemInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to remove since it is in use.
        /// </summary>
        internal static string UnableToRemoveSinceItIsInUse {
            get {
                return ResourceManager.GetString("UnableToRemoveSinceItIsInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update data before proceeding.
        /// </summary>
        internal static string UpdateDataBeforeProceeding {
            get {
                return ResourceManager.GetString("UpdateDataBeforeProceeding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use authentication.
        /// </summary>
        internal static string UseAuthentication {
            get {
                return ResourceManager.GetString("UseAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use delivery log.
        /// </summary>
        internal static string UseDeliveryLog {
            get {
                return ResourceManager.GetString("UseDeliveryLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use printer dialog.
        /// </summary>
        internal static string UsePrinterDialog {
            get {
                return ResourceManager.GetString("UsePrinterDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User canceled printer selection aborting printing.
        /// </summary>
        internal static string UserCanceledPrinterSelectionAbortingPrinting {
            get {
                return ResourceManager.GetString("UserCanceledPrinterSelectionAbortingPrinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewer type.
        /// </summary>
        internal static string ViewerType {
            get {
                return ResourceManager.GetString("ViewerType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wednesday.
        /// </summary>
        internal static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly.
        /// </summary>
        internal static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the B1 print and delivery wizard.
        /// </summary>
        internal static string WelcomeToTheB1PrintAndDeliveryWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheB1PrintAndDeliveryWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where condition.
        /// </summary>
        internal static string WhereCondition {
            get {
                return ResourceManager.GetString("WhereCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Which layout designer would you like to open.
        /// </summary>
        internal static string WhichLayoutDesignerWouldYouLikeToOpen {
            get {
                return ResourceManager.GetString("WhichLayoutDesignerWouldYouLikeToOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With fallback.
        /// </summary>
        internal static string WithFallback {
            get {
                return ResourceManager.GetString("WithFallback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wizard completed please verify configurations.
        /// </summary>
        internal static string WizardCompletedPleaseVerifyConfigurations {
            get {
                return ResourceManager.GetString("WizardCompletedPleaseVerifyConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Word.
        /// </summary>
        internal static string Word {
            get {
                return ResourceManager.GetString("Word", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Word button.
        /// </summary>
        internal static string WordButton {
            get {
                return ResourceManager.GetString("WordButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not allowed to manage selection type while in update mode.
        /// </summary>
        internal static string YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode {
            get {
                return ResourceManager.GetString("YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are trying to import a language data file of type {0}. Please select a valid language data file for the {1}.
        /// </summary>
        internal static string YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe {
            get {
                return ResourceManager.GetString("YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot close this window while executing batch run.
        /// </summary>
        internal static string YouCannotCloseThisWindowWhileExecutingBatchRun {
            get {
                return ResourceManager.GetString("YouCannotCloseThisWindowWhileExecutingBatchRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot remove report config while a selection is open.
        /// </summary>
        internal static string YouCannotRemoveReportConfigWhileASelectionIsOpen {
            get {
                return ResourceManager.GetString("YouCannotRemoveReportConfigWhileASelectionIsOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot select a udf uid for a type that is not UDF.
        /// </summary>
        internal static string YouCannotSelectAUdfUidForATypeThatIsNotUDF {
            get {
                return ResourceManager.GetString("YouCannotSelectAUdfUidForATypeThatIsNotUDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot start another batch while previous is running.
        /// </summary>
        internal static string YouCannotStartAnotherBatchWhilePreviousIsRunning {
            get {
                return ResourceManager.GetString("YouCannotStartAnotherBatchWhilePreviousIsRunning", resourceCulture);
            }
        }
        
    }
}
