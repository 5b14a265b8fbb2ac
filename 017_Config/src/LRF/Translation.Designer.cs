namespace Config.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Config.LRF.Translation", typeof(Translation).Assembly);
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
        ///   Looks up a localized string similar to A newer version of is in the database updating local version to match database version.
        /// </summary>
        internal static string ANewerVersionOfIsInTheDatabaseUpdatingLocalVersionToMatchDatabaseVersion {
            get {
                return ResourceManager.GetString("ANewerVersionOfIsInTheDatabaseUpdatingLocalVersionToMatchDatabaseVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A plugin have created new metadata and needs a restart of SAP business one.
        /// </summary>
        internal static string APluginHaveCreatedNewMetadataAndNeedsARestartOfSAPBusinessOne {
            get {
                return ResourceManager.GetString("APluginHaveCreatedNewMetadataAndNeedsARestartOfSAPBusinessOne", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A plugin is corrupt extracting a new version.
        /// </summary>
        internal static string APluginIsCorruptExtractingANewVersion {
            get {
                return ResourceManager.GetString("APluginIsCorruptExtractingANewVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About how our customers use B1 usability package participation in the UIP is voluntary and.
        /// </summary>
        internal static string AboutHowOurCustomersUseB1UsabilityPackageParticipationInTheUIPIsVoluntaryAnd {
            get {
                return ResourceManager.GetString("AboutHowOurCustomersUseB1UsabilityPackageParticipationInTheUIPIsVoluntaryAnd", resourceCulture);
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
        ///   Looks up a localized string similar to Account balance description.
        /// </summary>
        internal static string AccountBalanceDescription {
            get {
                return ResourceManager.GetString("AccountBalanceDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activate demo.
        /// </summary>
        internal static string ActivateDemo {
            get {
                return ResourceManager.GetString("ActivateDemo", resourceCulture);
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
        ///   Looks up a localized string similar to Add and edit menus description.
        /// </summary>
        internal static string AddAndEditMenusDescription {
            get {
                return ResourceManager.GetString("AddAndEditMenusDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add tab wizard.
        /// </summary>
        internal static string AddTabWizard {
            get {
                return ResourceManager.GetString("AddTabWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced database text 1.
        /// </summary>
        internal static string AdvancedDatabaseText1 {
            get {
                return ResourceManager.GetString("AdvancedDatabaseText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced database text 2.
        /// </summary>
        internal static string AdvancedDatabaseText2 {
            get {
                return ResourceManager.GetString("AdvancedDatabaseText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced settings.
        /// </summary>
        internal static string AdvancedSettings {
            get {
                return ResourceManager.GetString("AdvancedSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced settings subtitle.
        /// </summary>
        internal static string AdvancedSettingsSubtitle {
            get {
                return ResourceManager.GetString("AdvancedSettingsSubtitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to And.
        /// </summary>
        internal static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Archive.
        /// </summary>
        internal static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Archive complete.
        /// </summary>
        internal static string ArchiveComplete {
            get {
                return ResourceManager.GetString("ArchiveComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sur you want to remove the plugin from the database.
        /// </summary>
        internal static string AreYouSurYouWantToRemoveThePluginFromTheDatabase {
            get {
                return ResourceManager.GetString("AreYouSurYouWantToRemoveThePluginFromTheDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you dont wish to use the configuration wizard.
        /// </summary>
        internal static string AreYouSureYouDontWishToUseTheConfigurationWizard {
            get {
                return ResourceManager.GetString("AreYouSureYouDontWishToUseTheConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to cancel.
        /// </summary>
        internal static string AreYouSureYouWantToCancel {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToCancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to continue.
        /// </summary>
        internal static string AreYouSureYouWantToContinue {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToContinue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to activate your 20 day demo.
        /// </summary>
        internal static string AreYouSureYouWishToActivateYour20DayDemo {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToActivateYour20DayDemo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to archive the current eventlog.
        /// </summary>
        internal static string AreYouSureYouWishToArchiveTheCurrentEventlog {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToArchiveTheCurrentEventlog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to clear the current eventlog.
        /// </summary>
        internal static string AreYouSureYouWishToClearTheCurrentEventlog {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToClearTheCurrentEventlog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assign license.
        /// </summary>
        internal static string AssignLicense {
            get {
                return ResourceManager.GetString("AssignLicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Authorization manager.
        /// </summary>
        internal static string AuthorizationManager {
            get {
                return ResourceManager.GetString("AuthorizationManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Available plugins.
        /// </summary>
        internal static string AvailablePlugins {
            get {
                return ResourceManager.GetString("AvailablePlugins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 budget description.
        /// </summary>
        internal static string B1BudgetDescription {
            get {
                return ResourceManager.GetString("B1BudgetDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 document manager description.
        /// </summary>
        internal static string B1DocumentManagerDescription {
            get {
                return ResourceManager.GetString("B1DocumentManagerDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 mail chimp description.
        /// </summary>
        internal static string B1MailChimpDescription {
            get {
                return ResourceManager.GetString("B1MailChimpDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 print and delivery.
        /// </summary>
        internal static string B1PrintAndDelivery {
            get {
                return ResourceManager.GetString("B1PrintAndDelivery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 print and delivery description.
        /// </summary>
        internal static string B1PrintAndDeliveryDescription {
            get {
                return ResourceManager.GetString("B1PrintAndDeliveryDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 productivity config.
        /// </summary>
        internal static string B1ProductivityConfig {
            get {
                return ResourceManager.GetString("B1ProductivityConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 productivity package.
        /// </summary>
        internal static string B1ProductivityPackage {
            get {
                return ResourceManager.GetString("B1ProductivityPackage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 productivity package subtitle.
        /// </summary>
        internal static string B1ProductivityPackageSubtitle {
            get {
                return ResourceManager.GetString("B1ProductivityPackageSubtitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 search.
        /// </summary>
        internal static string B1Search {
            get {
                return ResourceManager.GetString("B1Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 search description.
        /// </summary>
        internal static string B1SearchDescription {
            get {
                return ResourceManager.GetString("B1SearchDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 search is not active.
        /// </summary>
        internal static string B1SearchIsNotActive {
            get {
                return ResourceManager.GetString("B1SearchIsNotActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 time task description.
        /// </summary>
        internal static string B1TimeTaskDescription {
            get {
                return ResourceManager.GetString("B1TimeTaskDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 UP host the plugin startup process so that multiple add ons are.
        /// </summary>
        internal static string B1UPHostThePluginStartupProcessSoThatMultipleAddOnsAre {
            get {
                return ResourceManager.GetString("B1UPHostThePluginStartupProcessSoThatMultipleAddOnsAre", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 usability config.
        /// </summary>
        internal static string B1UsabilityConfig {
            get {
                return ResourceManager.GetString("B1UsabilityConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 usability package.
        /// </summary>
        internal static string B1UsabilityPackage {
            get {
                return ResourceManager.GetString("B1UsabilityPackage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 usability package configuration wizard.
        /// </summary>
        internal static string B1UsabilityPackageConfigurationWizard {
            get {
                return ResourceManager.GetString("B1UsabilityPackageConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 usability package lite edition.
        /// </summary>
        internal static string B1UsabilityPackageLiteEdition_ {
            get {
                return ResourceManager.GetString("B1UsabilityPackageLiteEdition_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 validation system.
        /// </summary>
        internal static string B1ValidationSystem {
            get {
                return ResourceManager.GetString("B1ValidationSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 validation system description 1.
        /// </summary>
        internal static string B1ValidationSystemDescription1 {
            get {
                return ResourceManager.GetString("B1ValidationSystemDescription1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 validation system description 2.
        /// </summary>
        internal static string B1ValidationSystemDescription2 {
            get {
                return ResourceManager.GetString("B1ValidationSystemDescription2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B1 validation system is not active.
        /// </summary>
        internal static string B1ValidationSystemIsNotActive {
            get {
                return ResourceManager.GetString("B1ValidationSystemIsNotActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bank in.
        /// </summary>
        internal static string BankIn {
            get {
                return ResourceManager.GetString("BankIn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bank out.
        /// </summary>
        internal static string BankOut {
            get {
                return ResourceManager.GetString("BankOut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bp selection.
        /// </summary>
        internal static string BpSelection {
            get {
                return ResourceManager.GetString("BpSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Business partner master data manager.
        /// </summary>
        internal static string BusinessPartnerMasterDataManager {
            get {
                return ResourceManager.GetString("BusinessPartnerMasterDataManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Buy more users.
        /// </summary>
        internal static string BuyMoreUsers {
            get {
                return ResourceManager.GetString("BuyMoreUsers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Buy support hours.
        /// </summary>
        internal static string BuySupportHours {
            get {
                return ResourceManager.GetString("BuySupportHours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot import configuration as it require B1 up x and you only have B1 up y.
        /// </summary>
        internal static string CannotImportConfigurationAsItRequireB1UpXAndYouOnlyHaveB1UpY {
            get {
                return ResourceManager.GetString("CannotImportConfigurationAsItRequireB1UpXAndYouOnlyHaveB1UpY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot upgrade this may cause corrupted data as you are not running the newest version of the plugin.
        /// </summary>
        internal static string CannotUpgradeThisMayCauseCorruptedDataAsYouAreNotRunningTheNewestVersionOfThePlugin {
            get {
                return ResourceManager.GetString("CannotUpgradeThisMayCauseCorruptedDataAsYouAreNotRunningTheNewestVersionOfThePlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category configuration.
        /// </summary>
        internal static string CategoryConfiguration {
            get {
                return ResourceManager.GetString("CategoryConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category overview.
        /// </summary>
        internal static string CategoryOverview {
            get {
                return ResourceManager.GetString("CategoryOverview", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Changelog.
        /// </summary>
        internal static string Changelog {
            get {
                return ResourceManager.GetString("Changelog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check for update running latest.
        /// </summary>
        internal static string CheckForUpdateRunningLatest {
            get {
                return ResourceManager.GetString("CheckForUpdateRunningLatest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check for updates.
        /// </summary>
        internal static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose configuration package to import.
        /// </summary>
        internal static string ChooseConfigurationPackageToImport {
            get {
                return ResourceManager.GetString("ChooseConfigurationPackageToImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear complete.
        /// </summary>
        internal static string ClearComplete {
            get {
                return ResourceManager.GetString("ClearComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component allready have a license.
        /// </summary>
        internal static string ComponentAllreadyHaveALicense {
            get {
                return ResourceManager.GetString("ComponentAllreadyHaveALicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration complete.
        /// </summary>
        internal static string ConfigurationComplete {
            get {
                return ResourceManager.GetString("ConfigurationComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration file.
        /// </summary>
        internal static string ConfigurationFile {
            get {
                return ResourceManager.GetString("ConfigurationFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration overview.
        /// </summary>
        internal static string ConfigurationOverview {
            get {
                return ResourceManager.GetString("ConfigurationOverview", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration wizard.
        /// </summary>
        internal static string ConfigurationWizard {
            get {
                return ResourceManager.GetString("ConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Continued.
        /// </summary>
        internal static string Continued {
            get {
                return ResourceManager.GetString("Continued", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not activate license.
        /// </summary>
        internal static string CouldNotActivateLicense {
            get {
                return ResourceManager.GetString("CouldNotActivateLicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not extract plugin.
        /// </summary>
        internal static string CouldNotExtractPlugin {
            get {
                return ResourceManager.GetString("CouldNotExtractPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find cannot start plugin.
        /// </summary>
        internal static string CouldNotFindCannotStartPlugin {
            get {
                return ResourceManager.GetString("CouldNotFindCannotStartPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find the default configuration record please restart the add on to get it generated.
        /// </summary>
        internal static string CouldNotFindTheDefaultConfigurationRecordPleaseRestartTheAddOnToGetItGenerated {
            get {
                return ResourceManager.GetString("CouldNotFindTheDefaultConfigurationRecordPleaseRestartTheAddOnToGetItGenerated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not start as it is not compatiable wit this version of version required version.
        /// </summary>
        internal static string CouldNotStartAsItIsNotCompatiableWitThisVersionOfVersionRequiredVersion {
            get {
                return ResourceManager.GetString("CouldNotStartAsItIsNotCompatiableWitThisVersionOfVersionRequiredVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not start exe file for incompatible plugin as no ex file where found.
        /// </summary>
        internal static string CouldNotStartExeFileForIncompatiblePluginAsNoExFileWhereFound {
            get {
                return ResourceManager.GetString("CouldNotStartExeFileForIncompatiblePluginAsNoExFileWhereFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not unlock the files.
        /// </summary>
        internal static string CouldNotUnlockTheFiles {
            get {
                return ResourceManager.GetString("CouldNotUnlockTheFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creator.
        /// </summary>
        internal static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current configuration requires a restart of sap business one.
        /// </summary>
        internal static string CurrentConfigurationRequiresARestartOfSapBusinessOne {
            get {
                return ResourceManager.GetString("CurrentConfigurationRequiresARestartOfSapBusinessOne", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current user is not assigned a license.
        /// </summary>
        internal static string CurrentUserIsNotAssignedALicense {
            get {
                return ResourceManager.GetString("CurrentUserIsNotAssignedALicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        internal static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datacheck reset please restart the add on.
        /// </summary>
        internal static string DatacheckResetPleaseRestartTheAddOn {
            get {
                return ResourceManager.GetString("DatacheckResetPleaseRestartTheAddOn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datalauncher.
        /// </summary>
        internal static string Datalauncher {
            get {
                return ResourceManager.GetString("Datalauncher", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default data.
        /// </summary>
        internal static string DefaultData {
            get {
                return ResourceManager.GetString("DefaultData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default data description.
        /// </summary>
        internal static string DefaultDataDescription {
            get {
                return ResourceManager.GetString("DefaultDataDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Demo activated please update and assign users.
        /// </summary>
        internal static string DemoActivatedPleaseUpdateAndAssignUsers {
            get {
                return ResourceManager.GetString("DemoActivatedPleaseUpdateAndAssignUsers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Demo expired please contact your partner.
        /// </summary>
        internal static string DemoExpiredPleaseContactYourPartner {
            get {
                return ResourceManager.GetString("DemoExpiredPleaseContactYourPartner", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Demo expired please contact your partner for purchase.
        /// </summary>
        internal static string DemoExpiredPleaseContactYourPartnerForPurchase {
            get {
                return ResourceManager.GetString("DemoExpiredPleaseContactYourPartnerForPurchase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do not notify me again for this version.
        /// </summary>
        internal static string DoNotNotifyMeAgainForThisVersion {
            get {
                return ResourceManager.GetString("DoNotNotifyMeAgainForThisVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do not use this wizard.
        /// </summary>
        internal static string DoNotUseThisWizard {
            get {
                return ResourceManager.GetString("DoNotUseThisWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dot net snippet configuration.
        /// </summary>
        internal static string DotNetSnippetConfiguration {
            get {
                return ResourceManager.GetString("DotNetSnippetConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Download.
        /// </summary>
        internal static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E learning.
        /// </summary>
        internal static string ELearning {
            get {
                return ResourceManager.GetString("ELearning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Electronic manual.
        /// </summary>
        internal static string ElectronicManual {
            get {
                return ResourceManager.GetString("ElectronicManual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable advanced developemnt options.
        /// </summary>
        internal static string EnableAdvancedDevelopemntOptions {
            get {
                return ResourceManager.GetString("EnableAdvancedDevelopemntOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable update avaliable notification for.
        /// </summary>
        internal static string EnableUpdateAvaliableNotificationFor {
            get {
                return ResourceManager.GetString("EnableUpdateAvaliableNotificationFor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enhancement modules.
        /// </summary>
        internal static string EnhancementModules {
            get {
                return ResourceManager.GetString("EnhancementModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enhancement modules subtitle.
        /// </summary>
        internal static string EnhancementModulesSubtitle {
            get {
                return ResourceManager.GetString("EnhancementModulesSubtitle", resourceCulture);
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
        ///   Looks up a localized string similar to Error working with plugin.
        /// </summary>
        internal static string ErrorWorkingWithPlugin {
            get {
                return ResourceManager.GetString("ErrorWorkingWithPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event id.
        /// </summary>
        internal static string EventId {
            get {
                return ResourceManager.GetString("EventId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event log.
        /// </summary>
        internal static string EventLog {
            get {
                return ResourceManager.GetString("EventLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event log loaded.
        /// </summary>
        internal static string EventLogLoaded {
            get {
                return ResourceManager.GetString("EventLogLoaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exchange rates.
        /// </summary>
        internal static string ExchangeRates {
            get {
                return ResourceManager.GetString("ExchangeRates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exchange rates description.
        /// </summary>
        internal static string ExchangeRatesDescription {
            get {
                return ResourceManager.GetString("ExchangeRatesDescription", resourceCulture);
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
        ///   Looks up a localized string similar to Exe is locking cannot upgrade while files are locked close the process and continue upgrading.
        /// </summary>
        internal static string ExeIsLockingCannotUpgradeWhileFilesAreLockedCloseTheProcessAndContinueUpgrading {
            get {
                return ResourceManager.GetString("ExeIsLockingCannotUpgradeWhileFilesAreLockedCloseTheProcessAndContinueUpgrading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing menu.
        /// </summary>
        internal static string ExistingMenu {
            get {
                return ResourceManager.GetString("ExistingMenu", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extracting to user folder.
        /// </summary>
        internal static string ExtractingToUserFolder {
            get {
                return ResourceManager.GetString("ExtractingToUserFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Faq.
        /// </summary>
        internal static string Faq {
            get {
                return ResourceManager.GetString("Faq", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        internal static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to For this localization.
        /// </summary>
        internal static string ForThisLocalization {
            get {
                return ResourceManager.GetString("ForThisLocalization", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formsettings manager.
        /// </summary>
        internal static string FormsettingsManager {
            get {
                return ResourceManager.GetString("FormsettingsManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Forum.
        /// </summary>
        internal static string Forum {
            get {
                return ResourceManager.GetString("Forum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Frequently asked questions.
        /// </summary>
        internal static string FrequentlyAskedQuestions {
            get {
                return ResourceManager.GetString("FrequentlyAskedQuestions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function button description.
        /// </summary>
        internal static string FunctionButtonDescription {
            get {
                return ResourceManager.GetString("FunctionButtonDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function buttons.
        /// </summary>
        internal static string FunctionButtons {
            get {
                return ResourceManager.GetString("FunctionButtons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function buttons is not active.
        /// </summary>
        internal static string FunctionButtonsIsNotActive {
            get {
                return ResourceManager.GetString("FunctionButtonsIsNotActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get.
        /// </summary>
        internal static string Get {
            get {
                return ResourceManager.GetString("Get", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go to support forum.
        /// </summary>
        internal static string GoToSupportForum {
            get {
                return ResourceManager.GetString("GoToSupportForum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help file not found.
        /// </summary>
        internal static string HelpFileNotFound {
            get {
                return ResourceManager.GetString("HelpFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I would like to paticipate in the usability improvement program.
        /// </summary>
        internal static string IWouldLikeToPaticipateInTheUsabilityImprovementProgram {
            get {
                return ResourceManager.GetString("IWouldLikeToPaticipateInTheUsabilityImprovementProgram", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If the plugin continue to have problems you can disable it in the configuration.
        /// </summary>
        internal static string IfThePluginContinueToHaveProblemsYouCanDisableItInTheConfiguration {
            get {
                return ResourceManager.GetString("IfThePluginContinueToHaveProblemsYouCanDisableItInTheConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import selected configuration file this can take several minutes depending on package content.
        /// </summary>
        internal static string ImportSelectedConfigurationFileThisCanTakeSeveralMinutesDependingOnPackageContent {
            get {
                return ResourceManager.GetString("ImportSelectedConfigurationFileThisCanTakeSeveralMinutesDependingOnPackageContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import universal functions with new uids to ensure unique codes.
        /// </summary>
        internal static string ImportUniversalFunctionsWithNewUidsToEnsureUniqueCodes {
            get {
                return ResourceManager.GetString("ImportUniversalFunctionsWithNewUidsToEnsureUniqueCodes", resourceCulture);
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
        ///   Looks up a localized string similar to Item master data manager.
        /// </summary>
        internal static string ItemMasterDataManager {
            get {
                return ResourceManager.GetString("ItemMasterDataManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item placement tool.
        /// </summary>
        internal static string ItemPlacementTool {
            get {
                return ResourceManager.GetString("ItemPlacementTool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item placement tool description.
        /// </summary>
        internal static string ItemPlacementToolDescription {
            get {
                return ResourceManager.GetString("ItemPlacementToolDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item placement tool is not active.
        /// </summary>
        internal static string ItemPlacementToolIsNotActive {
            get {
                return ResourceManager.GetString("ItemPlacementToolIsNotActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Krak integration.
        /// </summary>
        internal static string KrakIntegration {
            get {
                return ResourceManager.GetString("KrakIntegration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Letter merge.
        /// </summary>
        internal static string LetterMerge {
            get {
                return ResourceManager.GetString("LetterMerge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Letter merge description.
        /// </summary>
        internal static string LetterMergeDescription {
            get {
                return ResourceManager.GetString("LetterMergeDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License status.
        /// </summary>
        internal static string LicenseStatus {
            get {
                return ResourceManager.GetString("LicenseStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License valid.
        /// </summary>
        internal static string LicenseValid {
            get {
                return ResourceManager.GetString("LicenseValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading eventlog please wait.
        /// </summary>
        internal static string LoadingEventlogPleaseWait {
            get {
                return ResourceManager.GetString("LoadingEventlogPleaseWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Localization modules.
        /// </summary>
        internal static string LocalizationModules {
            get {
                return ResourceManager.GetString("LocalizationModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main configuration.
        /// </summary>
        internal static string MainConfiguration {
            get {
                return ResourceManager.GetString("MainConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make items read only.
        /// </summary>
        internal static string MakeItemsReadOnly {
            get {
                return ResourceManager.GetString("MakeItemsReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make items read only description.
        /// </summary>
        internal static string MakeItemsReadOnlyDescription {
            get {
                return ResourceManager.GetString("MakeItemsReadOnlyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manage plugins.
        /// </summary>
        internal static string ManagePlugins {
            get {
                return ResourceManager.GetString("ManagePlugins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mandatory fields.
        /// </summary>
        internal static string MandatoryFields {
            get {
                return ResourceManager.GetString("MandatoryFields", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mandatory fields description.
        /// </summary>
        internal static string MandatoryFieldsDescription {
            get {
                return ResourceManager.GetString("MandatoryFieldsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mandatory fields is not active.
        /// </summary>
        internal static string MandatoryFieldsIsNotActive {
            get {
                return ResourceManager.GetString("MandatoryFieldsIsNotActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mass import.
        /// </summary>
        internal static string MassImport {
            get {
                return ResourceManager.GetString("MassImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mass import of B1 usability package configurations.
        /// </summary>
        internal static string MassImportOfB1UsabilityPackageConfigurations {
            get {
                return ResourceManager.GetString("MassImportOfB1UsabilityPackageConfigurations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mass merge.
        /// </summary>
        internal static string MassMerge {
            get {
                return ResourceManager.GetString("MassMerge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Master data manager.
        /// </summary>
        internal static string MasterDataManager {
            get {
                return ResourceManager.GetString("MasterDataManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Master data manager description 1.
        /// </summary>
        internal static string MasterDataManagerDescription1 {
            get {
                return ResourceManager.GetString("MasterDataManagerDescription1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Master data manager description 2.
        /// </summary>
        internal static string MasterDataManagerDescription2 {
            get {
                return ResourceManager.GetString("MasterDataManagerDescription2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Memory refresh interval.
        /// </summary>
        internal static string MemoryRefreshInterval {
            get {
                return ResourceManager.GetString("MemoryRefreshInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Merge.
        /// </summary>
        internal static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Meta data manager.
        /// </summary>
        internal static string MetaDataManager {
            get {
                return ResourceManager.GetString("MetaDataManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metadata fields.
        /// </summary>
        internal static string MetadataFields {
            get {
                return ResourceManager.GetString("MetadataFields", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metadata keys.
        /// </summary>
        internal static string MetadataKeys {
            get {
                return ResourceManager.GetString("MetadataKeys", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metadata tables.
        /// </summary>
        internal static string MetadataTables {
            get {
                return ResourceManager.GetString("MetadataTables", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metadata udo.
        /// </summary>
        internal static string MetadataUdo {
            get {
                return ResourceManager.GetString("MetadataUdo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Module.
        /// </summary>
        internal static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Module configuration.
        /// </summary>
        internal static string ModuleConfiguration {
            get {
                return ResourceManager.GetString("ModuleConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More information.
        /// </summary>
        internal static string MoreInformation {
            get {
                return ResourceManager.GetString("MoreInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multi button configuration.
        /// </summary>
        internal static string MultiButtonConfiguration {
            get {
                return ResourceManager.GetString("MultiButtonConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Navigate to the window right click and select make items read only.
        /// </summary>
        internal static string NavigateToTheWindowRightClickAndSelectMakeItemsReadOnly {
            get {
                return ResourceManager.GetString("NavigateToTheWindowRightClickAndSelectMakeItemsReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nb selected package contains metadata it is recommend that you only import while all other people are logged out.
        /// </summary>
        internal static string NbSelectedPackageContainsMetadataItIsRecommendThatYouOnlyImportWhileAllOtherPeopleAreLoggedOut {
            get {
                return ResourceManager.GetString("NbSelectedPackageContainsMetadataItIsRecommendThatYouOnlyImportWhileAllOtherPeopleAreLoggedOut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New menu.
        /// </summary>
        internal static string NewMenu {
            get {
                return ResourceManager.GetString("NewMenu", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New metadata was added by plugins.
        /// </summary>
        internal static string NewMetadataWasAddedByPlugins {
            get {
                return ResourceManager.GetString("NewMetadataWasAddedByPlugins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New update available for B1 UP version.
        /// </summary>
        internal static string NewUpdateAvailableForB1UPVersion {
            get {
                return ResourceManager.GetString("NewUpdateAvailableForB1UPVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        internal static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No configuration file selected.
        /// </summary>
        internal static string NoConfigurationFileSelected {
            get {
                return ResourceManager.GetString("NoConfigurationFileSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No email defined.
        /// </summary>
        internal static string NoEmailDefined {
            get {
                return ResourceManager.GetString("NoEmailDefined", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No longer required this gives better performance and faster startup.
        /// </summary>
        internal static string NoLongerRequiredThisGivesBetterPerformanceAndFasterStartup {
            get {
                return ResourceManager.GetString("NoLongerRequiredThisGivesBetterPerformanceAndFasterStartup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No parent license found.
        /// </summary>
        internal static string NoParentLicenseFound {
            get {
                return ResourceManager.GetString("NoParentLicenseFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No special local modules.
        /// </summary>
        internal static string NoSpecialLocalModules {
            get {
                return ResourceManager.GetString("NoSpecialLocalModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No website defined.
        /// </summary>
        internal static string NoWebsiteDefined {
            get {
                return ResourceManager.GetString("NoWebsiteDefined", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to On site development.
        /// </summary>
        internal static string OnSiteDevelopment {
            get {
                return ResourceManager.GetString("OnSiteDevelopment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to On site development subtitle.
        /// </summary>
        internal static string OnSiteDevelopmentSubtitle {
            get {
                return ResourceManager.GetString("OnSiteDevelopmentSubtitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Online support.
        /// </summary>
        internal static string OnlineSupport {
            get {
                return ResourceManager.GetString("OnlineSupport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open event log folder.
        /// </summary>
        internal static string OpenEventLogFolder {
            get {
                return ResourceManager.GetString("OpenEventLogFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Optional additional modules.
        /// </summary>
        internal static string OptionalAdditionalModules {
            get {
                return ResourceManager.GetString("OptionalAdditionalModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partner information text 1.
        /// </summary>
        internal static string PartnerInformationText1 {
            get {
                return ResourceManager.GetString("PartnerInformationText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partner information text 2.
        /// </summary>
        internal static string PartnerInformationText2 {
            get {
                return ResourceManager.GetString("PartnerInformationText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partner name.
        /// </summary>
        internal static string PartnerName {
            get {
                return ResourceManager.GetString("PartnerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pld extensions description.
        /// </summary>
        internal static string PldExtensionsDescription {
            get {
                return ResourceManager.GetString("PldExtensionsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please contac you SAP partner regarding the issue.
        /// </summary>
        internal static string PleaseContacYouSAPPartnerRegardingTheIssue {
            get {
                return ResourceManager.GetString("PleaseContacYouSAPPartnerRegardingTheIssue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please note that elderix ITAS does not provide support for plugin functionality.
        /// </summary>
        internal static string PleaseNoteThatElderixITASDoesNotProvideSupportForPluginFunctionality {
            get {
                return ResourceManager.GetString("PleaseNoteThatElderixITASDoesNotProvideSupportForPluginFunctionality", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please restart for the changes to take affect.
        /// </summary>
        internal static string PleaseRestartForTheChangesToTakeAffect {
            get {
                return ResourceManager.GetString("PleaseRestartForTheChangesToTakeAffect", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please restart for the plugin system to be activated.
        /// </summary>
        internal static string PleaseRestartForThePluginSystemToBeActivated {
            get {
                return ResourceManager.GetString("PleaseRestartForThePluginSystemToBeActivated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugin administration.
        /// </summary>
        internal static string PluginAdministration {
            get {
                return ResourceManager.GetString("PluginAdministration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugin name.
        /// </summary>
        internal static string PluginName {
            get {
                return ResourceManager.GetString("PluginName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugin provider.
        /// </summary>
        internal static string PluginProvider {
            get {
                return ResourceManager.GetString("PluginProvider", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugin removed from database.
        /// </summary>
        internal static string PluginRemovedFromDatabase {
            get {
                return ResourceManager.GetString("PluginRemovedFromDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugins.
        /// </summary>
        internal static string Plugins {
            get {
                return ResourceManager.GetString("Plugins", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plugins offer additional functionality written by elderix ITAS partners.
        /// </summary>
        internal static string PluginsOfferAdditionalFunctionalityWrittenByElderixITASPartners {
            get {
                return ResourceManager.GetString("PluginsOfferAdditionalFunctionalityWrittenByElderixITASPartners", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printable manual.
        /// </summary>
        internal static string PrintableManual {
            get {
                return ResourceManager.GetString("PrintableManual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Problem during activation of B1 productivity package modules.
        /// </summary>
        internal static string ProblemDuringActivationOfB1ProductivityPackageModules {
            get {
                return ResourceManager.GetString("ProblemDuringActivationOfB1ProductivityPackageModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product website.
        /// </summary>
        internal static string ProductWebsite {
            get {
                return ResourceManager.GetString("ProductWebsite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Productivity modules.
        /// </summary>
        internal static string ProductivityModules {
            get {
                return ResourceManager.GetString("ProductivityModules", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick and easy customization.
        /// </summary>
        internal static string QuickAndEasyCustomization {
            get {
                return ResourceManager.GetString("QuickAndEasyCustomization", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick create.
        /// </summary>
        internal static string QuickCreate {
            get {
                return ResourceManager.GetString("QuickCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick create business partner.
        /// </summary>
        internal static string QuickCreateBusinessPartner {
            get {
                return ResourceManager.GetString("QuickCreateBusinessPartner", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick create description.
        /// </summary>
        internal static string QuickCreateDescription {
            get {
                return ResourceManager.GetString("QuickCreateDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick create item.
        /// </summary>
        internal static string QuickCreateItem {
            get {
                return ResourceManager.GetString("QuickCreateItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quickand easy customization sub title.
        /// </summary>
        internal static string QuickandEasyCustomizationSubTitle {
            get {
                return ResourceManager.GetString("QuickandEasyCustomizationSubTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reccuring invoice description.
        /// </summary>
        internal static string ReccuringInvoiceDescription {
            get {
                return ResourceManager.GetString("ReccuringInvoiceDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurring invoices.
        /// </summary>
        internal static string RecurringInvoices {
            get {
                return ResourceManager.GetString("RecurringInvoices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Register plugin.
        /// </summary>
        internal static string RegisterPlugin {
            get {
                return ResourceManager.GetString("RegisterPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove plugin.
        /// </summary>
        internal static string RemovePlugin {
            get {
                return ResourceManager.GetString("RemovePlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove user settings from configurations.
        /// </summary>
        internal static string RemoveUserSettingsFromConfigurations {
            get {
                return ResourceManager.GetString("RemoveUserSettingsFromConfigurations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Request login.
        /// </summary>
        internal static string RequestLogin {
            get {
                return ResourceManager.GetString("RequestLogin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset data check confirm.
        /// </summary>
        internal static string ResetDataCheckConfirm {
            get {
                return ResourceManager.GetString("ResetDataCheckConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset datacheck.
        /// </summary>
        internal static string ResetDatacheck {
            get {
                return ResourceManager.GetString("ResetDatacheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset xml.
        /// </summary>
        internal static string ResetXml {
            get {
                return ResourceManager.GetString("ResetXml", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset xml confirm.
        /// </summary>
        internal static string ResetXmlConfirm {
            get {
                return ResourceManager.GetString("ResetXmlConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        internal static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scheduler.
        /// </summary>
        internal static string Scheduler {
            get {
                return ResourceManager.GetString("Scheduler", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to See event log for detailed error.
        /// </summary>
        internal static string SeeEventLogForDetailedError {
            get {
                return ResourceManager.GetString("SeeEventLogForDetailedError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select all with shortcut.
        /// </summary>
        internal static string SelectAllWithShortcut {
            get {
                return ResourceManager.GetString("SelectAllWithShortcut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select none with shortcut.
        /// </summary>
        internal static string SelectNoneWithShortcut {
            get {
                return ResourceManager.GetString("SelectNoneWithShortcut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set database information for crystal report integration.
        /// </summary>
        internal static string SetDatabaseInformationForCrystalReportIntegration {
            get {
                return ResourceManager.GetString("SetDatabaseInformationForCrystalReportIntegration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set database information with shortcut.
        /// </summary>
        internal static string SetDatabaseInformationWithShortcut {
            get {
                return ResourceManager.GetString("SetDatabaseInformationWithShortcut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set partner information for feedback and error reporting.
        /// </summary>
        internal static string SetPartnerInformationForFeedbackAndErrorReporting {
            get {
                return ResourceManager.GetString("SetPartnerInformationForFeedbackAndErrorReporting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Software update.
        /// </summary>
        internal static string SoftwareUpdate {
            get {
                return ResourceManager.GetString("SoftwareUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sorry version history file was not found.
        /// </summary>
        internal static string SorryVersionHistoryFileWasNotFound {
            get {
                return ResourceManager.GetString("SorryVersionHistoryFileWasNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sorry we encountered an issue running plugin.
        /// </summary>
        internal static string SorryWeEncounteredAnIssueRunningPlugin {
            get {
                return ResourceManager.GetString("SorryWeEncounteredAnIssueRunningPlugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        internal static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stack trace.
        /// </summary>
        internal static string StackTrace {
            get {
                return ResourceManager.GetString("StackTrace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Step x of y.
        /// </summary>
        internal static string StepXOfY {
            get {
                return ResourceManager.GetString("StepXOfY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Suggest a feature.
        /// </summary>
        internal static string SuggestAFeature {
            get {
                return ResourceManager.GetString("SuggestAFeature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tab control.
        /// </summary>
        internal static string TabControl {
            get {
                return ResourceManager.GetString("TabControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tab control description.
        /// </summary>
        internal static string TabControlDescription {
            get {
                return ResourceManager.GetString("TabControlDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Template system.
        /// </summary>
        internal static string TemplateSystem {
            get {
                return ResourceManager.GetString("TemplateSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Template system description.
        /// </summary>
        internal static string TemplateSystemDescription {
            get {
                return ResourceManager.GetString("TemplateSystemDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you.
        /// </summary>
        internal static string ThankYou {
            get {
                return ResourceManager.GetString("ThankYou", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you subtitle.
        /// </summary>
        internal static string ThankYouSubtitle {
            get {
                return ResourceManager.GetString("ThankYouSubtitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 1.
        /// </summary>
        internal static string ThankYouText1 {
            get {
                return ResourceManager.GetString("ThankYouText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 2.
        /// </summary>
        internal static string ThankYouText2 {
            get {
                return ResourceManager.GetString("ThankYouText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 3.
        /// </summary>
        internal static string ThankYouText3 {
            get {
                return ResourceManager.GetString("ThankYouText3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 4.
        /// </summary>
        internal static string ThankYouText4 {
            get {
                return ResourceManager.GetString("ThankYouText4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 5.
        /// </summary>
        internal static string ThankYouText5 {
            get {
                return ResourceManager.GetString("ThankYouText5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 6.
        /// </summary>
        internal static string ThankYouText6 {
            get {
                return ResourceManager.GetString("ThankYouText6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 7.
        /// </summary>
        internal static string ThankYouText7 {
            get {
                return ResourceManager.GetString("ThankYouText7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 8.
        /// </summary>
        internal static string ThankYouText8 {
            get {
                return ResourceManager.GetString("ThankYouText8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thank you text 9.
        /// </summary>
        internal static string ThankYouText9 {
            get {
                return ResourceManager.GetString("ThankYouText9", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The end results are software improvements to better meet the needs of our customers.
        /// </summary>
        internal static string TheEndResultsAreSoftwareImprovementsToBetterMeetTheNeedsOfOurCustomers {
            get {
                return ResourceManager.GetString("TheEndResultsAreSoftwareImprovementsToBetterMeetTheNeedsOfOurCustomers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The usability improvement program UIP is an anonymous program designed to collect information.
        /// </summary>
        internal static string TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedToCollectInformation {
            get {
                return ResourceManager.GetString("TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedToCollectInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This configuration canot be opened directly.
        /// </summary>
        internal static string ThisConfigurationCanotBeOpenedDirectly {
            get {
                return ResourceManager.GetString("ThisConfigurationCanotBeOpenedDirectly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This module is not active for your current license.
        /// </summary>
        internal static string ThisModuleIsNotActiveForYourCurrentLicense {
            get {
                return ResourceManager.GetString("ThisModuleIsNotActiveForYourCurrentLicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip doubleclick on a line to see details.
        /// </summary>
        internal static string TipDoubleclickOnALineToSeeDetails {
            get {
                return ResourceManager.GetString("TipDoubleclickOnALineToSeeDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tips select a row to change license information double click users cell to choose users.
        /// </summary>
        internal static string TipsSelectARowToChangeLicenseInformationDoubleClickUsersCellToChooseUsers {
            get {
                return ResourceManager.GetString("TipsSelectARowToChangeLicenseInformationDoubleClickUsersCellToChooseUsers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To disable this notification please navigate to the options tab in the B1 usability config.
        /// </summary>
        internal static string ToDisableThisNotificationPleaseNavigateToTheOptionsTabInTheB1UsabilityConfig {
            get {
                return ResourceManager.GetString("ToDisableThisNotificationPleaseNavigateToTheOptionsTabInTheB1UsabilityConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To learn more about plugins use the button on the right or contact your SAP partner.
        /// </summary>
        internal static string ToLearnMoreAboutPluginsUseTheButtonOnTheRightOrContactYourSAPPartner {
            get {
                return ResourceManager.GetString("ToLearnMoreAboutPluginsUseTheButtonOnTheRightOrContactYourSAPPartner", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To use the plugin system B1 UP needs access to the SQL database the user should have read write and create database permissions supply credentials now.
        /// </summary>
        internal static string ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow {
            get {
                return ResourceManager.GetString("ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Toolbox.
        /// </summary>
        internal static string Toolbox {
            get {
                return ResourceManager.GetString("Toolbox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Toolbox description.
        /// </summary>
        internal static string ToolboxDescription {
            get {
                return ResourceManager.GetString("ToolboxDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trace.
        /// </summary>
        internal static string Trace {
            get {
                return ResourceManager.GetString("Trace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Troubleshooting.
        /// </summary>
        internal static string Troubleshooting {
            get {
                return ResourceManager.GetString("Troubleshooting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Universal function tip 1.
        /// </summary>
        internal static string UniversalFunctionTip1 {
            get {
                return ResourceManager.GetString("UniversalFunctionTip1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Universal function tip 2.
        /// </summary>
        internal static string UniversalFunctionTip2 {
            get {
                return ResourceManager.GetString("UniversalFunctionTip2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Universal functions.
        /// </summary>
        internal static string UniversalFunctions {
            get {
                return ResourceManager.GetString("UniversalFunctions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown component.
        /// </summary>
        internal static string UnknownComponent {
            get {
                return ResourceManager.GetString("UnknownComponent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown reason.
        /// </summary>
        internal static string UnknownReason {
            get {
                return ResourceManager.GetString("UnknownReason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update notification text 1.
        /// </summary>
        internal static string UpdateNotificationText1 {
            get {
                return ResourceManager.GetString("UpdateNotificationText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update notification text 2.
        /// </summary>
        internal static string UpdateNotificationText2 {
            get {
                return ResourceManager.GetString("UpdateNotificationText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating configuration please wait.
        /// </summary>
        internal static string UpdatingConfigurationPleaseWait {
            get {
                return ResourceManager.GetString("UpdatingConfigurationPleaseWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating selection please wait.
        /// </summary>
        internal static string UpdatingSelectionPleaseWait {
            get {
                return ResourceManager.GetString("UpdatingSelectionPleaseWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use account balance.
        /// </summary>
        internal static string UseAccountBalance {
            get {
                return ResourceManager.GetString("UseAccountBalance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use add and edit menus.
        /// </summary>
        internal static string UseAddAndEditMenus {
            get {
                return ResourceManager.GetString("UseAddAndEditMenus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 budget.
        /// </summary>
        internal static string UseB1Budget {
            get {
                return ResourceManager.GetString("UseB1Budget", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 document manager.
        /// </summary>
        internal static string UseB1DocumentManager {
            get {
                return ResourceManager.GetString("UseB1DocumentManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 mail chimp.
        /// </summary>
        internal static string UseB1MailChimp {
            get {
                return ResourceManager.GetString("UseB1MailChimp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 print and delivery.
        /// </summary>
        internal static string UseB1PrintAndDelivery {
            get {
                return ResourceManager.GetString("UseB1PrintAndDelivery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 search.
        /// </summary>
        internal static string UseB1Search {
            get {
                return ResourceManager.GetString("UseB1Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 time task.
        /// </summary>
        internal static string UseB1TimeTask {
            get {
                return ResourceManager.GetString("UseB1TimeTask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use B1 validation system.
        /// </summary>
        internal static string UseB1ValidationSystem {
            get {
                return ResourceManager.GetString("UseB1ValidationSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use default data.
        /// </summary>
        internal static string UseDefaultData {
            get {
                return ResourceManager.GetString("UseDefaultData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use exchange rates.
        /// </summary>
        internal static string UseExchangeRates {
            get {
                return ResourceManager.GetString("UseExchangeRates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use functionbuttons.
        /// </summary>
        internal static string UseFunctionbuttons {
            get {
                return ResourceManager.GetString("UseFunctionbuttons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use incoming bank integration.
        /// </summary>
        internal static string UseIncomingBankIntegration {
            get {
                return ResourceManager.GetString("UseIncomingBankIntegration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use item placement tool.
        /// </summary>
        internal static string UseItemPlacementTool {
            get {
                return ResourceManager.GetString("UseItemPlacementTool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use krak integration.
        /// </summary>
        internal static string UseKrakIntegration {
            get {
                return ResourceManager.GetString("UseKrakIntegration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use letter merge.
        /// </summary>
        internal static string UseLetterMerge {
            get {
                return ResourceManager.GetString("UseLetterMerge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use make items read only.
        /// </summary>
        internal static string UseMakeItemsReadOnly {
            get {
                return ResourceManager.GetString("UseMakeItemsReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use mandatory fields.
        /// </summary>
        internal static string UseMandatoryFields {
            get {
                return ResourceManager.GetString("UseMandatoryFields", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use master data manager.
        /// </summary>
        internal static string UseMasterDataManager {
            get {
                return ResourceManager.GetString("UseMasterDataManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use outgoing bank integration.
        /// </summary>
        internal static string UseOutgoingBankIntegration {
            get {
                return ResourceManager.GetString("UseOutgoingBankIntegration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use pld extensions.
        /// </summary>
        internal static string UsePldExtensions {
            get {
                return ResourceManager.GetString("UsePldExtensions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use quick create.
        /// </summary>
        internal static string UseQuickCreate {
            get {
                return ResourceManager.GetString("UseQuickCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use recurring invoices.
        /// </summary>
        internal static string UseRecurringInvoices {
            get {
                return ResourceManager.GetString("UseRecurringInvoices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use tab control.
        /// </summary>
        internal static string UseTabControl {
            get {
                return ResourceManager.GetString("UseTabControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use template system.
        /// </summary>
        internal static string UseTemplateSystem {
            get {
                return ResourceManager.GetString("UseTemplateSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use toolbox.
        /// </summary>
        internal static string UseToolbox {
            get {
                return ResourceManager.GetString("UseToolbox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User group administration.
        /// </summary>
        internal static string UserGroupAdministration {
            get {
                return ResourceManager.GetString("UserGroupAdministration", resourceCulture);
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
        ///   Looks up a localized string similar to Users empty none.
        /// </summary>
        internal static string UsersEmptyNone {
            get {
                return ResourceManager.GetString("UsersEmptyNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VELREVIK does not exist no plugins will be loaded to activate the plugin system please open the plugin administration window.
        /// </summary>
        internal static string VELREVIKDoesNotExistNoPluginsWillBeLoadedToActivateThePluginSystemPleaseOpenThePluginAdministrationWindow {
            get {
                return ResourceManager.GetString("VELREVIKDoesNotExistNoPluginsWillBeLoadedToActivateThePluginSystemPleaseOpenThePluginAdministrationWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validation system.
        /// </summary>
        internal static string ValidationSystem {
            get {
                return ResourceManager.GetString("ValidationSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version history.
        /// </summary>
        internal static string VersionHistory {
            get {
                return ResourceManager.GetString("VersionHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning before advanced development.
        /// </summary>
        internal static string WarningBeforeAdvancedDevelopment {
            get {
                return ResourceManager.GetString("WarningBeforeAdvancedDevelopment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 1.
        /// </summary>
        internal static string WelcomeText1 {
            get {
                return ResourceManager.GetString("WelcomeText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 2.
        /// </summary>
        internal static string WelcomeText2 {
            get {
                return ResourceManager.GetString("WelcomeText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 3.
        /// </summary>
        internal static string WelcomeText3 {
            get {
                return ResourceManager.GetString("WelcomeText3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 4.
        /// </summary>
        internal static string WelcomeText4 {
            get {
                return ResourceManager.GetString("WelcomeText4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 5.
        /// </summary>
        internal static string WelcomeText5 {
            get {
                return ResourceManager.GetString("WelcomeText5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome text 6.
        /// </summary>
        internal static string WelcomeText6 {
            get {
                return ResourceManager.GetString("WelcomeText6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to the B1 usability package configuration wizard.
        /// </summary>
        internal static string WelcomeToTheB1UsabilityPackageConfigurationWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheB1UsabilityPackageConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Window.
        /// </summary>
        internal static string Window {
            get {
                return ResourceManager.GetString("Window", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Xml has been reset.
        /// </summary>
        internal static string XmlHasBeenReset {
            get {
                return ResourceManager.GetString("XmlHasBeenReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You tube channel.
        /// </summary>
        internal static string YouTubeChannel {
            get {
                return ResourceManager.GetString("YouTubeChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your current B1 up configuration is not compatible with this configuration file.
        /// </summary>
        internal static string YourCurrentB1UpConfigurationIsNotCompatibleWithThisConfigurationFile {
            get {
                return ResourceManager.GetString("YourCurrentB1UpConfigurationIsNotCompatibleWithThisConfigurationFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X 64.
        /// </summary>
        internal static string x64 {
            get {
                return ResourceManager.GetString("x64", resourceCulture);
            }
        }
    }
}
