namespace B1MailChimp.LRF {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Translation() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("B1MailChimp.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add subscribers.
        /// </summary>
        internal static string AddSubscribers {
            get {
                return ResourceManager.GetString("AddSubscribers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        internal static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already doing syncronization.
        /// </summary>
        internal static string AlreadyDoingSyncronization {
            get {
                return ResourceManager.GetString("AlreadyDoingSyncronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Api key.
        /// </summary>
        internal static string ApiKey {
            get {
                return ResourceManager.GetString("ApiKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to synchronize.
        /// </summary>
        internal static string AreYouSureYouWantToSynchronize {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToSynchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to unsubscribe the selected contact person.
        /// </summary>
        internal static string AreYouSureYouWantToUnsubscribeTheSelectedContactPerson {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToUnsubscribeTheSelectedContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to B 1 mail chimp.
        /// </summary>
        internal static string B1MailChimp {
            get {
                return ResourceManager.GetString("B1MailChimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bill to.
        /// </summary>
        internal static string BillTo {
            get {
                return ResourceManager.GetString("BillTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bounce.
        /// </summary>
        internal static string Bounce {
            get {
                return ResourceManager.GetString("Bounce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bounce report.
        /// </summary>
        internal static string BounceReport {
            get {
                return ResourceManager.GetString("BounceReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cache cleared.
        /// </summary>
        internal static string CacheCleared {
            get {
                return ResourceManager.GetString("CacheCleared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear cache.
        /// </summary>
        internal static string ClearCache {
            get {
                return ResourceManager.GetString("ClearCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collecting data from mail chimp.
        /// </summary>
        internal static string CollectingDataFromMailChimp {
            get {
                return ResourceManager.GetString("CollectingDataFromMailChimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company.
        /// </summary>
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact is already a member of one or more lists.
        /// </summary>
        internal static string ContactIsAlreadyAMemberOfOneOrMoreLists {
            get {
                return ResourceManager.GetString("ContactIsAlreadyAMemberOfOneOrMoreLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not execute SQL.
        /// </summary>
        internal static string CouldNotExecuteSQL {
            get {
                return ResourceManager.GetString("CouldNotExecuteSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not update the contact person as the email does not exist in mail chimp.
        /// </summary>
        internal static string CouldNotUpdateTheContactPersonAsTheEmailDoesNotExistInMailChimp {
            get {
                return ResourceManager.GetString("CouldNotUpdateTheContactPersonAsTheEmailDoesNotExistInMailChimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        internal static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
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
        ///   Looks up a localized string similar to Error email.
        /// </summary>
        internal static string ErrorEmail {
            get {
                return ResourceManager.GetString("ErrorEmail", resourceCulture);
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
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        internal static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group selection.
        /// </summary>
        internal static string GroupSelection {
            get {
                return ResourceManager.GetString("GroupSelection", resourceCulture);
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
        ///   Looks up a localized string similar to Invalid configuration please make sure the API key is correct.
        /// </summary>
        internal static string InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect {
            get {
                return ResourceManager.GetString("InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid email text.
        /// </summary>
        internal static string InvalidEmailText {
            get {
                return ResourceManager.GetString("InvalidEmailText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid field name supplied.
        /// </summary>
        internal static string InvalidFieldNameSupplied {
            get {
                return ResourceManager.GetString("InvalidFieldNameSupplied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid server run time.
        /// </summary>
        internal static string InvalidServerRunTime {
            get {
                return ResourceManager.GetString("InvalidServerRunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lead.
        /// </summary>
        internal static string Lead {
            get {
                return ResourceManager.GetString("Lead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        internal static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mail chimp.
        /// </summary>
        internal static string MailChimp {
            get {
                return ResourceManager.GetString("MailChimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mail chimp configuration.
        /// </summary>
        internal static string MailChimpConfiguration {
            get {
                return ResourceManager.GetString("MailChimpConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mail chimp synchronization complete.
        /// </summary>
        internal static string MailChimpSynchronizationComplete {
            get {
                return ResourceManager.GetString("MailChimpSynchronizationComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mailchimp contact properties.
        /// </summary>
        internal static string MailchimpContactProperties {
            get {
                return ResourceManager.GetString("MailchimpContactProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member is not part of any list and cannot be unsubscribed.
        /// </summary>
        internal static string MemberIsNotPartOfAnyListAndCannotBeUnsubscribed {
            get {
                return ResourceManager.GetString("MemberIsNotPartOfAnyListAndCannotBeUnsubscribed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge name.
        /// </summary>
        internal static string MergeName {
            get {
                return ResourceManager.GetString("MergeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge tag mapping.
        /// </summary>
        internal static string MergeTagMapping {
            get {
                return ResourceManager.GetString("MergeTagMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing your list go to configuration and clear cache.
        /// </summary>
        internal static string MissingYourListGoToConfigurationAndClearCache {
            get {
                return ResourceManager.GetString("MissingYourListGoToConfigurationAndClearCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only avaliable in ok mode.
        /// </summary>
        internal static string OnlyAvaliableInOkMode {
            get {
                return ResourceManager.GetString("OnlyAvaliableInOkMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please input a email for the contact person.
        /// </summary>
        internal static string PleaseInputAEmailForTheContactPerson {
            get {
                return ResourceManager.GetString("PleaseInputAEmailForTheContactPerson", resourceCulture);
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
        ///   Looks up a localized string similar to Please select a list before adding.
        /// </summary>
        internal static string PleaseSelectAListBeforeAdding {
            get {
                return ResourceManager.GetString("PleaseSelectAListBeforeAdding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while collecting data from mailchimp.
        /// </summary>
        internal static string PleaseWaitWhileCollectingDataFromMailchimp {
            get {
                return ResourceManager.GetString("PleaseWaitWhileCollectingDataFromMailchimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while contacting mail chimp.
        /// </summary>
        internal static string PleaseWaitWhileContactingMailChimp {
            get {
                return ResourceManager.GetString("PleaseWaitWhileContactingMailChimp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while doing the synchronization.
        /// </summary>
        internal static string PleaseWaitWhileDoingTheSynchronization {
            get {
                return ResourceManager.GetString("PleaseWaitWhileDoingTheSynchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while generating report.
        /// </summary>
        internal static string PleaseWaitWhileGeneratingReport {
            get {
                return ResourceManager.GetString("PleaseWaitWhileGeneratingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while loading mail chimp data.
        /// </summary>
        internal static string PleaseWaitWhileLoadingMailChimpData {
            get {
                return ResourceManager.GetString("PleaseWaitWhileLoadingMailChimpData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties for selected contact person.
        /// </summary>
        internal static string PropertiesForSelectedContactPerson {
            get {
                return ResourceManager.GetString("PropertiesForSelectedContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties window is only available in ok mode.
        /// </summary>
        internal static string PropertiesWindowIsOnlyAvailableInOkMode {
            get {
                return ResourceManager.GetString("PropertiesWindowIsOnlyAvailableInOkMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raiting unknown.
        /// </summary>
        internal static string RaitingUnknown {
            get {
                return ResourceManager.GetString("RaitingUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reason.
        /// </summary>
        internal static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh completed.
        /// </summary>
        internal static string RefreshCompleted {
            get {
                return ResourceManager.GetString("RefreshCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports.
        /// </summary>
        internal static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL where.
        /// </summary>
        internal static string SQLWhere {
            get {
                return ResourceManager.GetString("SQLWhere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secure connection.
        /// </summary>
        internal static string SecureConnection {
            get {
                return ResourceManager.GetString("SecureConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select group.
        /// </summary>
        internal static string SelectGroup {
            get {
                return ResourceManager.GetString("SelectGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select groups.
        /// </summary>
        internal static string SelectGroups {
            get {
                return ResourceManager.GetString("SelectGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select list.
        /// </summary>
        internal static string SelectList {
            get {
                return ResourceManager.GetString("SelectList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select sub group.
        /// </summary>
        internal static string SelectSubGroup {
            get {
                return ResourceManager.GetString("SelectSubGroup", resourceCulture);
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
        ///   Looks up a localized string similar to Server setup.
        /// </summary>
        internal static string ServerSetup {
            get {
                return ResourceManager.GetString("ServerSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ship to.
        /// </summary>
        internal static string ShipTo {
            get {
                return ResourceManager.GetString("ShipTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simple.
        /// </summary>
        internal static string Simple {
            get {
                return ResourceManager.GetString("Simple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Statistics.
        /// </summary>
        internal static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sucess email.
        /// </summary>
        internal static string SucessEmail {
            get {
                return ResourceManager.GetString("SucessEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier.
        /// </summary>
        internal static string Supplier {
            get {
                return ResourceManager.GetString("Supplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync.
        /// </summary>
        internal static string Sync {
            get {
                return ResourceManager.GetString("Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync selected contact person.
        /// </summary>
        internal static string SyncSelectedContactPerson {
            get {
                return ResourceManager.GetString("SyncSelectedContactPerson", resourceCulture);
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
        ///   Looks up a localized string similar to Unsubscribe report.
        /// </summary>
        internal static string UnsubscribeReport {
            get {
                return ResourceManager.GetString("UnsubscribeReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsubscribed.
        /// </summary>
        internal static string Unsubscribed {
            get {
                return ResourceManager.GetString("Unsubscribed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated mailchimp with new info.
        /// </summary>
        internal static string UpdatedMailchimpWithNewInfo {
            get {
                return ResourceManager.GetString("UpdatedMailchimpWithNewInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating contact information please wait.
        /// </summary>
        internal static string UpdatingContactInformationPleaseWait {
            get {
                return ResourceManager.GetString("UpdatingContactInformationPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating mailchimp with new info please wait.
        /// </summary>
        internal static string UpdatingMailchimpWithNewInfoPleaseWait {
            get {
                return ResourceManager.GetString("UpdatingMailchimpWithNewInfoPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating SAP status.
        /// </summary>
        internal static string UpdatingSAPStatus {
            get {
                return ResourceManager.GetString("UpdatingSAPStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot reubscribe a contact person he or she will have to do it manually.
        /// </summary>
        internal static string YouCannotReubscribeAContactPersonHeOrSheWillHaveToDoItManually {
            get {
                return ResourceManager.GetString("YouCannotReubscribeAContactPersonHeOrSheWillHaveToDoItManually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You did not select a lis for one or more contact person.
        /// </summary>
        internal static string YouDidNotSelectALisForOneOrMoreContactPerson {
            get {
                return ResourceManager.GetString("YouDidNotSelectALisForOneOrMoreContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have unsaved changes.
        /// </summary>
        internal static string YouHaveUnsavedChanges {
            get {
                return ResourceManager.GetString("YouHaveUnsavedChanges", resourceCulture);
            }
        }
    }
}
