/*
 * Connects the document manager to the add-on host by overriding the ModuleAdapter hooks. It
 * declares the user tables and their fields, the menu entries, the event filter and the permission
 * tree. It also reports cached configuration as feedback and reacts to right-click, menu and
 * license events. Most overrides run the base implementation first. ModuleLicenseCheck decides
 * whether the menu entries sit under their own header, and RemoveMenuItems follows the same rule
 * when PostLicenseCheck drops the menus. The static HandleNotification turns notification events
 * into status bar messages.
 */
using System;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using Elderix.Utilities;
using Elderix.Utilities.EventHelper;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using UDF = SBO.DI.Metadata.UserDefinedFields;

namespace B1DocumentManager
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Passed to FeedbackModule so the entries built in ReportFeedback are filed under this
        /// module.
        /// </summary>
        public const string ProductIdentifier = "BOY_95_B1DM";

        public Module(AddonData addonData) : base(addonData) {}

        /// <summary>
        /// Builds the feedback report from cached controller data only. Each section is added only
        /// when its controller reports IsCached, so an uncached controller adds no entries rather
        /// than being loaded here.
        /// </summary>
        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            var module = new FeedbackModule(ProductIdentifier, "B1 Document Manager");

            if (FolderConfigurationController.IsCached)
            {
                var folderConfig = FolderConfigurationController.GetConfiguration();
                module.AddEntry(new ModuleEntry("BP Use", folderConfig.BpActive));
                module.AddEntry(new ModuleEntry("Item Use", folderConfig.ItemsActive));
                module.AddEntry(new ModuleEntry("BP Keywords", KeywordController.GetKeywords(RootType.BusinessPartner, true).Count, Operation.Set));
                module.AddEntry(new ModuleEntry("Item Keywords", KeywordController.GetKeywords(RootType.Items, true).Count, Operation.Set));
            }

            if (CategoryController.IsCached)
            {
                // ToList takes one snapshot that both counts below filter by RootType. A category
                // of any other type is counted in neither entry.
                var allCategorys = CategoryController.GetAllCategorysAsList().ToList();
                module.AddEntry(new ModuleEntry("BP Categories", allCategorys.Where(c => c.Type == RootType.BusinessPartner).Count(), Operation.Set));
                module.AddEntry(new ModuleEntry("Item Categories", allCategorys.Where(c => c.Type == RootType.Items).Count(), Operation.Set));
            }

            if (DefaultConfigurationController.IsCached)
            {
                var defaultConfig = DefaultConfigurationController.GetDefaultConfig();

                module.AddEntry(new ModuleEntry("Attach Create As Copy", defaultConfig.AttachCreateAsCopy));
                module.AddEntry(new ModuleEntry("Search In Files", defaultConfig.SearchInFiles));
                module.AddEntry(new ModuleEntry("Search In Documents", defaultConfig.SearchInDocuments));
                module.AddEntry(new ModuleEntry("Include Closed And Frozen Data", defaultConfig.IncludeClosedAndFrozenData));
                module.AddEntry(new ModuleEntry("Current User Data Only", defaultConfig.CurrentUseDataOnly));
            }

            return module;
        }

        #region PermissionTree
        /// <summary>
        /// The base tree is set up before the controller adds this module's permissions to it.
        /// </summary>
        public override void SetupUserPermissionTree()
        {
            base.SetupUserPermissionTree();
            PermissionTreeController.CreatePermissionTree();
        }
        #endregion

        #region EventFilter

        /// <summary>
        /// The filter is filled directly, without a base call, and returned for the host to use.
        /// Each Add names an event type, optionally followed by a list of identifiers for that
        /// event.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {

            // Menu click and right click are added without a list because EventMenu and
            // EventRightClick decide for themselves which forms they act on.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_95_KEYS", "BOY_TEMPL", "BOY_ATTACH", "BOY_95_SEARCH", "BOY_95_CCF");
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_95_CONFIG", "BOY_95_KEYS", "BOY_95_SEARCH", "BOY_95_KWF", "BOY_TEMPL", "BOY_ATTACH", "BOY_95_SISFF", "BOY_95_DEFAULT", "BOY_95_CCF");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK);
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_95_SEARCH", "BOY_95_KEYS", "BOY_TEMPL", "BOY_95_CCF");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_95_SEARCH", "BOY_95_KWF", "BOY_ATTACH");
            EventFilter.Add(BoEventTypes.et_GOT_FOCUS, "BOY_95_SEARCH", "BOY_95_KWF", "BOY_ATTACH");
            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_95_SEARCH");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_ATTACH", "BOY_95_SEARCH", "BOY_95_CCF");

            return EventFilter;
        }
        #endregion

        #region Tables
        /// <summary>
        /// Every table is created as bott_NoObject. The ref flag is passed through each call so the
        /// caller can tell whether any metadata was changed.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add("BOY_95_CONFIG", "B1DM: Folder Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_95_KEYS", "B1DM: Keyword Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_95_TEMPL", "B1DM:Template Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_95_SEARCHBO", "B1DM: Searchable objects", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_95_DEFAULTS", "B1DM: Defaults", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_95_CATC", "B1DM: Cate. Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        #endregion

        #region Fields
        /// <summary>
        /// Each field names one of the tables created in SetupTables, so that method has to run
        /// before this one.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            UDF.AddAlphaRegular("BOY_95_CONFIG", "BOY_BP_ACT", "BP Active", 1, ref metadataChanges);
            UDF.AddText("BOY_95_CONFIG", "BOY_BP_ROOT", "BP root folder", ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_CONFIG", "BOY_ITM_ACT", "Items Active", 1, ref metadataChanges);
            UDF.AddText("BOY_95_CONFIG", "BOY_ITM_ROOT", "Items root folder", ref metadataChanges);

            UDF.AddAlphaRegular("BOY_95_CATC", "BOY_DESC", "Description", 50, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_CATC", "BOY_FNAME", "Folder Name", 100, ref metadataChanges);
            UDF.AddNumeric("BOY_95_CATC", "BOY_TYPE", "Type", 1, ref metadataChanges);

            UDF.AddAlphaRegular("BOY_95_KEYS", "BOY_KEYWORD", "Keyword", 5, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_KEYS", "BOY_ROOT", "Root type", 8, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_KEYS", "BOY_DEF_VAL", "Default value", 254, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_KEYS", "BOY_DESC", "Description", 100, ref metadataChanges);
            UDF.AddNumeric("BOY_95_KEYS", "BOY_KEYTYPE", "KeywordType", 11, ref metadataChanges);
            UDF.AddText("BOY_95_KEYS", "BOY_V_VAL", "Valid values", ref metadataChanges);
            // This longer overload adds a default value and a flag. The keyword favourite field
            // passes false, while every field of BOY_95_DEFAULTS below passes true.
            UDF.AddAlphaRegular("BOY_95_KEYS", "BOY_FAV", "Favorite", 1, "N", false, ref metadataChanges);
                   
            UDF.AddAlphaRegular("BOY_95_TEMPL", "BOY_DEF", "Default", 1, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_TEMPL", "BOY_NAME", "Template name", 100, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_TEMPL", "BOY_PATH", "File path", 254, ref metadataChanges);
            UDF.AddNumeric("BOY_95_TEMPL", "BOY_ROOT", "Root type", 11, ref metadataChanges);

            UDF.AddAlphaRegular("BOY_95_SEARCHBO", "BOY_OBJTYPE", "ObjectType", 20, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_SEARCHBO", "BOY_USER", "User", 8, ref metadataChanges);

            // One column per default setting. These settings are reported by ReportFeedback
            // through DefaultConfigurationController.
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_CAC", "Attach Create as Copy", 1, "Y", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_SID", "Search in Documents", 1, "Y", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_SIF", "Search in Files", 1, "Y", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_DCBP", "Def. Business Partner", 8, "-999B", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_DCI", "Def. Items", 8, "-999I", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_ICAFD", "Include closed data", 1, "N", true, ref metadataChanges);
            UDF.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_CUDO", "Current userdata only", 1, "N", true, ref metadataChanges);
        }
        #endregion

        #region Menu
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // New entries start under the add-on's own menu header.
            B1MenuItem menuItem = AddonData.AddonMenuItemHeader;

            // When ModuleLicenseCheck is set, menuItem is replaced by a new BOY_95_00 header, so
            // the five entries below are nested one level deeper. Otherwise they sit directly
            // under the add-on header.
            if (ModuleLicenseCheck)
            {
                menuItem = menuItem.AddMenuHeader("BOY_95_00", Translation.B1DocumentManager);
            }
            
            menuItem.AddMenuItem("BOY_95_09", Translation.DefaultsConfiguration);
            menuItem.AddMenuItem("BOY_95_01", Translation.AdministerFolders);
            menuItem.AddMenuItem("BOY_95_10", Translation.AdministerCategories);
            menuItem.AddMenuItem("BOY_95_02", Translation.AdministerKeywords);
            menuItem.AddMenuItem("BOY_95_08", Translation.AdministerTemplates);
        }

        /// <summary>
        /// Removes entries by ID, so their order here does not have to match SetupMenuItems. The
        /// BOY_95_00 header is removed under the same ModuleLicenseCheck condition that created it.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            if (ModuleLicenseCheck)
            {
                B1MenuItem.RemoveMenuItem("BOY_95_00");
            }

            B1MenuItem.RemoveMenuItem("BOY_95_09");
            B1MenuItem.RemoveMenuItem("BOY_95_01");
            B1MenuItem.RemoveMenuItem("BOY_95_02");
            B1MenuItem.RemoveMenuItem("BOY_95_08");
            B1MenuItem.RemoveMenuItem("BOY_95_10");
        }

        #endregion

        #region Events
        /// <summary>
        /// Only forms that FormDataController accepts get the two document entries. They are added
        /// in the before-action pass and removed in the after-action pass, so they do not stay in
        /// the Data menu once the right click is done.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (FormDataController.IsFormThatCanBeSearchedAndAttachedOn(eventForm))
            {
                if (pVal.BeforeAction)
                {
                    // Icons are loaded from the add-on's resource folder by file name.
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_05", Translation.AttachDocument, AddonData.GetAddonResourceFolder() + "\\attach_documents.bmp");
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_03", Translation.SearchDocuments, AddonData.GetAddonResourceFolder() + "\\search_documents.bmp");
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_95_05");
                    B1MenuItem.RemoveMenuItem("BOY_95_03");
                }
            }
        }

        /// <summary>
        /// After the base handling, only menu UID "275" is acted on, and it is routed to
        /// context-sensitive help. Every other menu ID is left to the base class.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "275":
                    HelpController.ActivateContextSensitiveHelp(AddonData, pVal, eventForm);
                    break;
            }
        }
        #endregion

        #region License
        public override void PostLicenseCheck(Status licenseStatus)
        {
            // Base license handling runs before the menus are checked.
            base.PostLicenseCheck(licenseStatus);

            // Any status other than Valid removes the menus built during setup.
            if (licenseStatus != Status.Valid)
            {
                RemoveMenuItems();
            }
        }
        #endregion

        /// <summary>
        /// Static, with the sender and args signature of an event handler, so it can be attached to
        /// a notifying source without a Module instance. Each NotificationType maps to the status
        /// bar call of the matching kind.
        /// </summary>
        public static void HandleNotification(object sender, NotifyEventArgs args)
        {
            switch (args.Type)
            {
                case NotificationType.Error:
                    Notification.StatusbarError(args.Message);
                    break;
                case NotificationType.Warning:
                    Notification.StatusbarWarning(args.Message);
                    break;
                case NotificationType.Success:
                    Notification.StatusbarSuccess(args.Message);
                    break;
                case NotificationType.Clear:
                    Notification.StatusbarClear();
                    break;
                // The search library reports its progress as information.
                case NotificationType.Information:
                    // smt_None shows the message as a plain status text rather than as a warning,
                    // error or success.
                    Notification.Statusbar(args.Message, BoStatusBarMessageType.smt_None);
                    break;
                default:
                    // A NotificationType not listed above throws, and the exception reaches
                    // whatever raised the notification.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
