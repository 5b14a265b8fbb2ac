/*
 * Wires the Toolbox add-on's feature classes into the host add-on framework. The Module subclass
 * forwards each item, menu, form-data and right-click event to a fixed list of feature handlers.
 * It also declares the database tables and fields, the menu entry, the event filter, the feedback
 * report and the help text those features rely on. Every event handler first calls the base
 * implementation, then reads the configuration once and passes that same object to each feature,
 * most of which are created fresh for that one event. The right-click handler adds a configuration
 * menu entry for super users, and the menu handler opens the configuration form when that entry is
 * chosen.
 */
using System.Collections.Generic;
using System.Text;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Toolbox.Control;
using Toolbox.Functions;
using ChartOfAccountPrint = Toolbox.Functions.ChartOfAccountPrint;
using StringHelper = Elderix.Utilities.StringHelper;
using Translation = Toolbox.LRF.Translation;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace Toolbox
{
    /// <summary>
    /// Overrides the event and setup hooks of ModuleAdapter; the feature classes hold the
    /// behaviour, while this class only fans events out to them and declares their metadata.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Static, so one dictionary is shared by every Module instance; readonly fixes only the
        /// reference, so any code that reaches it can still add and remove entries.
        /// </summary>
        public static readonly Dictionary<string, string> AddressData = new Dictionary<string, string>();
        /// <summary>
        /// These static values persist between events until some code overwrites them, because each
        /// feature instance is discarded after a single event.
        /// </summary>
        public static bool PaymentTermsChanged;
        public static string PreviousBpType;
        /// <summary>
        /// Starts as an empty string rather than null, so reading it before any assignment does not
        /// yield a null reference.
        /// </summary>
        public static string NewCode = string.Empty;

        /// <summary>
        /// Hands the add-on data to the base class; the AddonData property used by every handler
        /// below is not declared here and comes from that base.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
        }

        #region Event Handlers

        /// <summary>
        /// Forwards an item event to each item-level feature in the order listed, so a feature
        /// further down sees the form after earlier features have handled the same event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Calling the base first keeps the framework's own handling of the event ahead of
            // every feature handler.
            base.EventItem(pVal, eventForm);

            // Fetched on each event instead of kept in a field, so each event works with whatever
            // GetConfiguration returns at that moment.
            var config = ConfigurationController.GetConfiguration();

            // Each feature is constructed for this event only, so it keeps no instance state from
            // one event to the next; anything that must survive has to live in static members,
            // such as the fields at the top of this class.
            new GoToLastLine().HandleItemEvent(pVal, eventForm, AddonData, config);
            new QueryGeneratorEnhancement().HandleItemEvent(pVal, eventForm, AddonData, config);

            // Flags, AutoCodes, StartInName and RemarksIcon also appear in other handlers, each
            // time as a separate new instance for that event type.
            new Flags().HandleItemEvent(pVal, eventForm, AddonData, config);
            new MessageBoxEnhancement().HandleItemEvent(pVal, eventForm, AddonData, config);

            new DefaultJournalSeries().HandleItemEvent(pVal, eventForm, AddonData, config);

            new LineSearch().HandleItemEvent(pVal, eventForm, AddonData, config);

            new OpenItemUpdate().HandleItemEvent(pVal, eventForm, AddonData, config);

            new PaymentSettings().HandleItemEvent(pVal, eventForm, AddonData, config);

            new AutoCodes().HandleItemEvent(pVal, eventForm, AddonData, config);

            new SalesToPurchaseDimensions().HandleItemEvent(pVal, eventForm, AddonData, config);

            new GoToNew().HandleItemEvent(pVal, eventForm, AddonData, config);

            new PasswordGenerator().HandleItemEvent(pVal, eventForm, AddonData, config);

            new ZipCodes().HandleItemEvent(pVal, eventForm, AddonData, config);

            new Email().HandleItemEvent(pVal, eventForm, AddonData, config);

            new Website().HandleItemEvent(pVal, eventForm, AddonData, config);

            new PaymentTermsUpdate().HandleItemEvent(pVal, eventForm, AddonData, config);

            new FederalTaxIdCheck().HandleItemEvent(pVal, eventForm, AddonData, config);

            new DefaultFolders().HandleItemEvent(pVal, eventForm, AddonData, config);

            new HideFromList().HandleItemEvent(pVal, eventForm, AddonData, config);

            new DocumentTransferWizard().HandleItemEvent(pVal, eventForm, AddonData, config);

            new MandatoryFields().HandleItemEvent(pVal, eventForm, AddonData, config);

            new RemarksIcon().HandleItemEvent(pVal, eventForm, AddonData, config);

            new StartInName().HandleItemEvent(pVal, eventForm, AddonData, config);            
        }

        /// <summary>
        /// Forwards menu clicks to the menu-aware features, then opens the configuration form for
        /// the menu IDs that the right-click handler adds to context menus.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var config = ConfigurationController.GetConfiguration();

            new ChartOfAccountPrint().HandleMenuEvent(pVal, eventForm, AddonData, config);
            new StartInName().HandleMenuEvent(pVal, eventForm, AddonData, config);
            new AddressCopySystem().HandleMenuEvent(pVal, eventForm, AddonData, config);
            new Flags().HandleMenuEvent(pVal, eventForm, AddonData, config);
            new AutoCodes().HandleMenuEvent(pVal, eventForm, AddonData, config);

            new RemarksIcon().HandleMenuEvent(pVal, eventForm, AddonData, config);

            // Unlike the other features here, DefaultJournalSeries is reached through a static
            // method and receives no add-on data.
            DefaultJournalSeries.HandleMenuEvent(pVal, eventForm, config);

            // Each BOY_TOOLBOX_CONFIG_* ID opens the configuration form with its own number: BP 1,
            // ITM 2, DOC 3, FI 4, PAY 5, EMP 6. The form opens only when BeforeAction is false, so
            // a click delivered in a before pass and an after pass opens it once, after the host
            // has handled the click.
            switch(pVal.MenuUID)
            {
                case "BOY_TOOLBOX_CONFIG_BP":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(1);
                    break;

                case "BOY_TOOLBOX_CONFIG_DOC":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(3);
                    break;

                case "BOY_TOOLBOX_CONFIG_EMP":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(6);
                    break;

                case "BOY_TOOLBOX_CONFIG_FI":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(4);
                    break;

                case "BOY_TOOLBOX_CONFIG_ITM":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(2);
                    break;

                case "BOY_TOOLBOX_CONFIG_PAY":
                    if(pVal.BeforeAction == false)
                        View.ConfigurationForm.OpenForm(5);
                    break;
            }
        }

        /// <summary>
        /// Forwards form data events to the features that react to them; GoToNew is called through
        /// a static method that receives only the event and the configuration.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            var config = ConfigurationController.GetConfiguration();

            new Flags().HandleFormDataEvent(pVal, eventForm, AddonData, config);
            new JournalRemarkSystem().HandleFormDataEvent(pVal, eventForm, AddonData, config);
            GoToNew.HandleFormDataEvent(pVal, config);
            new RemarksIcon().HandleFormDataEvent(pVal, eventForm, AddonData, config);
            new Email().HandleFormDataEvent(pVal, eventForm, AddonData, config);
            new Website().HandleFormDataEvent(pVal, eventForm, AddonData, config);
        }

        /// <summary>
        /// Adds a Toolbox configuration entry to the context menu of matching forms while that menu
        /// is open, and removes it again afterwards.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            var config = ConfigurationController.GetConfiguration();

            // Address copy handling runs for every user because it comes before the super user
            // check below.
            new AddressCopySystem().HandleRightClick(pVal, eventForm, AddonData, config);

            // Everything after this check concerns only the configuration menu entries, which are
            // limited to super users.
            if(UserInformation.CurrentUser.IsSuperUser == false)
                return;


            // The form type decides which menu ID is added, and that ID is what EventMenu maps to
            // a configuration page. The before pass adds the entry under the right-click parent
            // menu, and the after pass removes it, so the entry is not left behind for other
            // forms. Example: right-clicking a form of type 150 adds BOY_TOOLBOX_CONFIG_ITM, and
            // choosing it makes EventMenu call OpenForm(2).
            switch(eventForm.TypeEx)
            {
                case "134":
                    if(pVal.BeforeAction)
                    {
                        var menuItem = RightClickController.GetRightClickMenuItemParent();
                        // The icon path joins the add-on resource folder and a fixed file name;
                        // every case uses the same caption and icon and differs only in the menu
                        // ID.
                        menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_BP",
                            Translation.ToolboxConfiguration,
                            AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_BP");
                    break;

                case "150":
                    if(pVal.BeforeAction)
                    {
                        var menuItem = RightClickController.GetRightClickMenuItemParent();
                        menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_ITM",
                            Translation.ToolboxConfiguration,
                            AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_ITM");
                    break;

                // Four form types share one menu ID and therefore open the same configuration
                // page.
                case "170":
                case "426":
                case "146":
                case "196":
                    if(pVal.BeforeAction)
                    {
                        var menuItem = RightClickController.GetRightClickMenuItemParent();
                        menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_PAY",
                            Translation.ToolboxConfiguration,
                            AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_PAY");
                    break;

                case "60100":
                    if(pVal.BeforeAction)
                    {
                        var menuItem = RightClickController.GetRightClickMenuItemParent();
                        menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_EMP",
                            Translation.ToolboxConfiguration,
                            AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_EMP");
                    break;

                // These four form types likewise share a single menu ID.
                case "392":
                case "390":
                case "804":
                case "806":
                    if(pVal.BeforeAction)
                    {
                        var menuItem = RightClickController.GetRightClickMenuItemParent();
                        menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_FI",
                            Translation.ToolboxConfiguration,
                            AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_FI");
                    break;

                default:
                    // Form types not listed above fall through to this check, so sales and
                    // purchase document forms all share BOY_TOOLBOX_CONFIG_DOC; any other form
                    // gets no entry.
                    if(SBO.ID.FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                    {
                        if(pVal.BeforeAction)
                        {
                            var menuItem = RightClickController.GetRightClickMenuItemParent();
                            menuItem.AddMenuItem("BOY_TOOLBOX_CONFIG_DOC",
                                Translation.ToolboxConfiguration,
                                AddonData.GetAddonResourceFolder() + @"\toolbox.bmp");
                        }
                        else
                            B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_DOC");
                    }
                    break;
            }
        }

        #endregion

        #region Setup

        /// <summary>
        /// Creates the add-on's user tables; metadataChanges is passed by reference so that each
        /// Add can report a structural change back to the caller.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Create and/or update all necessay database items that the addon will use.
            // Use appropriate methods from Metadata to setup all kinds of database items
            // - Tables
            // - Fields
            // - UserDefinedObjects
            // - etc ...

            // metadataChanges will be set true for you to indicate structural changes to use (and indirect client)

            UserDefinedTables.Add("BOY_TOOLBOX_CONFIG", "Toolbox Config", BoUTBTableType.bott_NoObject,
                ref metadataChanges);
            // The two tables after the configuration table each get a single BOY_IGNORE field in
            // SetupFields, sized 15 and 20.
            UserDefinedTables.Add("BOY_TOOLBOX_ACBC", "Code Bp Config", BoUTBTableType.bott_NoObject,
                ref metadataChanges);
            UserDefinedTables.Add("BOY_TOOLBOX_ACIC", "Code Imd Config", BoUTBTableType.bott_NoObject,
                ref metadataChanges);
        }

        /// <summary>
        /// Adds the configuration columns, the BOY_IGNORE fields and the hide-from-list fields on
        /// standard tables. Most flags are one-character fields that default to N; the Y/N valid
        /// values defined first are attached only to the three BOY_TB_0 fields.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Create and/or update all necessay database items that the addon will use.
            // Use appropriate methods from Metadata to setup all kinds of database items
            // - Tables
            // - UserFields
            // - UserDefinedObjects
            // - etc ...

            // metadataChanges will be set true for you to indicate structural changes to use (and indirect client)

            var validValues = new UserDefinedFieldsValidValues
            {
                {"Y", SboTranslation.Yes},
                {"N", SboTranslation.No}
            };

            // The AddField calls on this object add columns to BOY_TOOLBOX_CONFIG, the table
            // created in SetupTables, so that table has to exist before these columns are added.
            var table = new UserDefinedTables("BOY_TOOLBOX_CONFIG");

            // Payments
            table.AddFieldAlphaRegular("BOY_OPEN", "Use 'Update Open items'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_BETM", "Use 'Payment Means In Config'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_UBET", "Use 'Payment Means Out Config'", 1, "N", false, ref metadataChanges);
            // The default tab fields are ten characters long with a default of 3, so the value is
            // stored as text rather than as a number.
            table.AddFieldAlphaRegular("BOY_BTAB", "Paym.Means In - Default Tab", 10, "3", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_UTAB", "Paym.Means Out - Default Tab", 10, "3", false, ref metadataChanges);
            // The account fields are fifteen characters long and are given no default value.
            table.AddFieldAlphaRegular("BOY_BACT", "Payment Means In - Account", 15, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_OACT", "Payment Means Out - Account", 15, ref metadataChanges);

            // Items and Employees
            table.AddFieldAlphaRegular("BOY_GTA", "Use 'Go-to new Item'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTAC", "Go-to new CTRL Item-trigger", 1, "N", false, ref metadataChanges);

            // Businesspartners
            table.AddFieldAlphaRegular("BOY_GTF", "Use 'Go-to new BP'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTFC", "Go-to new CTRL BP-trigger", 1, "N", false, ref metadataChanges);

            // Employees
            table.AddFieldAlphaRegular("BOY_GTE", "Use 'Go-to new Employee", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTEC", "Go-to new CTRL Emp-trigger", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_WEB", "Use 'Open website'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_ZIP", "Use 'Auto ZipCodes'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_AFP", "Use 'Auto BP Number'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_AART", "Use 'Auto Item Number'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_STP", "Use 'Sale To Purchase'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_PW", "Use 'Password Generator'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_ENT", "Use 'Alternative Enter'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_ENTJ", "Use 'Alt. Enter Journal'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_PWB", "Show 'Password Generator Btn'", 1, "N", false, ref metadataChanges);
            // This is the only numeric field on the table; it defaults to 6 and has a size of 11.
            table.AddFieldNumeric("BOY_PWL", "Password lenght", 11, "6", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_WEBB", "Show 'Website button'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_LINE", "Use 'line search'", 1, "N", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_DJES", "Use Default Journal Series", 1, "N", false, ref metadataChanges);
            // The series is kept as an eleven-character text field that defaults to -1.
            table.AddFieldAlphaRegular("BOY_JES", "Use Journal Series", 11, "-1", false, ref metadataChanges);

            // The single-letter defaults M and D, and W on the mandatory type fields further down,
            // are code values distinct from the Y/N flags.
            table.AddFieldAlphaRegular("BOY_DMF", "Default Mainmenu folder", 1, "M", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_DFF", "Default Formsetting folder", 1, "D", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_BPFL", "Use BP Flags", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_DOFL", "Use Document Flags", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_JR", "Use Journal Remark", 1, "N", true, ref metadataChanges);
            // The template allows 100 characters, although the help text below says a journal
            // remark holds at most 50. The extra room is for placeholders such as [CardName], and
            // the help text says a longer final remark is cut to 50 characters.
            table.AddFieldAlphaRegular("BOY_JRS", "Journal Remark Tempalte", 100, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_AD", "Address Copy System", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_COAP", "Chart of Account Print", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_EMB", "Email Button", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_UPT", "Update SO Payment Terms", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_VFC", "Valid Federal Tax Id Check", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_SINB", "Start in name (BP)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_SIDI", "Start in description (Item)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_SIND", "Start in name (Docs)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_SINK", "Start in name (Bank)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_ATSI", "Use automatic sum (In)", 1, "Y", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_ATSO", "Use automatic sum (Out)", 1, "Y", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_HIDB", "Hide From Lists (BP)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_SOBP", "Show Only Current User BP's", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_HIDI", "Hide From Lists (Items)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_HIDE", "Hide From Lists (Employee)", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTNP", "Use Go To New Purchase", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTNS", "Use Go To New Sales", 1, "N", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_UQE", "Use Query Enhancer", 1, "N", true, ref metadataChanges);
            // These two 254-character fields hold lists of form types for go-to-new sales and
            // purchase, with an empty default.
            table.AddFieldAlphaRegular("BOY_GTNSS", "List of FormTypes: Go To Sales", 254, "", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_GTNPS", "List of FormTypes: Go To Purc", 254, "", false, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_UMCP", "Use 'Man. Contact Per.'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_MCPT", "Man. Contact Per. Types", 1, "W", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_UMBT", "Use 'Mandatory Ship.'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_MBTT", "Mandatory Ship Types", 1, "W", true, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_UMST", "Use 'Mandatory Bill.'", 1, "N", false, ref metadataChanges);
            table.AddFieldAlphaRegular("BOY_MBST", "Mandatory Bill Types", 1, "W", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_UOCR", "Use open/close remarks", 1, "N", true, ref metadataChanges);

            table.AddFieldAlphaRegular("BOY_UAE", "Use Advanced Editor", 1, "N", true, ref metadataChanges);

            // These text fields hold SQL, one for each business partner kind and one for items;
            // AddFieldText takes no size or default.
            table.AddFieldText("BOY_SBPL", "SQL BP Lead", ref metadataChanges);
            table.AddFieldText("BOY_SBPC", "SQL BP Customer", ref metadataChanges);
            table.AddFieldText("BOY_SBPS", "SQL BP Supplier", ref metadataChanges);
            table.AddFieldText("BOY_SIM", "SQL Item", ref metadataChanges);

            // User Defined Fileds
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_ACBC", "BOY_IGNORE", "Ignore", 15, "", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_ACIC", "BOY_IGNORE", "Ignore", 20, "", false, ref metadataChanges);

            // OCRD, OITM and OHEM are the business partner, item and employee tables, and each
            // gets the same BOY_TB_0 Y/N field defaulting to N. ShortenString caps the translated
            // description at 30 characters, so a long translation stays within that length.
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_TB_0", StringHelper.ShortenString(Translation.HideFormList, 30),
                1, validValues, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OITM", "BOY_TB_0", StringHelper.ShortenString(Translation.HideFormList, 30), 1, validValues,
                "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OHEM", "BOY_TB_0", StringHelper.ShortenString(Translation.HideFormList, 30), 1, validValues,
                "N", true, ref metadataChanges);

            // Adds an eight-character field to OSLP, the sales employee table.
            UserDefinedFields.AddAlphaRegular("OSLP", "BOY_50_BRKO", "B1 Username", 8, ref metadataChanges);
        }

        /// <summary>
        /// Hooks AutoCodes into the two quick-create forms and sets the default startup folder.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            // Each handler is removed before it is added, so repeated calls to SetupData still
            // leave exactly one subscription. Removing a delegate that is not subscribed does
            // nothing, but without the removal a second call would make AutoCodes run twice for
            // one form load.
            QuickCreate.View.QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent -= AutoCodes.QuickCreateBusinessPartnerLoadedEvent;
            QuickCreate.View.QuickCreateItemForm.FormItemLoadedEvent -= AutoCodes.QuickCreateItemLoadedEvent;

            QuickCreate.View.QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent += AutoCodes.QuickCreateBusinessPartnerLoadedEvent;
            QuickCreate.View.QuickCreateItemForm.FormItemLoadedEvent += AutoCodes.QuickCreateItemLoadedEvent;

            // Called at setup time, so the startup folder is applied here rather than on each
            // event.
            DefaultFolders.SetDefaultStartupFolder();
        }

        /// <summary>
        /// Adds a BOY_TOOLBOX_CONFIG entry under the add-on's menu header, captioned with the
        /// translated configuration title.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_TOOLBOX_CONFIG", Translation.ToolboxConfiguration);
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Reset clears any filter an earlier call built, so each call rebuilds the filter from
            // scratch and entries do not pile up.
            EventFilter.Reset();

            // Added without any form types, unlike the entries below.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_TOOLBOX_CONFIG");
            // Item presses are limited to the configuration form, two BOY_ identifiers and three
            // numeric form types; those three numeric types also get form load below.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_TOOLBOX_CONFIG", "BOY_TOOLBOX_GOTOC", "BOY_ACCF", "65088", "60072", "60071");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_TOOLBOX_GOTOC", "BOY_ACCF");
            // Right-click events are admitted for the listed form types, which include the
            // document types that reach the default branch of EventRightClick.
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, 
                "134", // Business Partner
                "150", // Item
                "60100", // Employee Card
                "392",
                "390",
                "170",
                "426",
                "149", // Sales Quote
                "139", // Sales Order
                "140", // Delivery
                "180", // return
                "133", // A/R Invoice
                "60090",
                "65300",
                "65308",
                "179", // A/R Credit Memo
                "60091",
                "540000988",
                "142", // Purchase Order
                "143", // Goods receipt PO
                "182", // Goods return
                "141", // A/P Invoice
                "65301",
                "65309",
                "181", // A/P Credit Note
                "60092"
                );
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "65088", "60072", "60071");
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "60072");

            // Each feature then adds the events it needs and receives the configuration, so its
            // additions can depend on which options are switched on.
            var config = ConfigurationController.GetConfiguration();

            new AddressCopySystem().SetupEventFilter(EventFilter, config);
            new QueryGeneratorEnhancement().SetupEventFilter(EventFilter, config);
            new AutoCodes().SetupEventFilter(EventFilter, config);
            new ChartOfAccountPrint().SetupEventFilter(EventFilter, config);
            new DefaultFolders().SetupEventFilter(EventFilter, config);
            new DefaultJournalSeries().SetupEventFilter(EventFilter, config);
            new DocumentTransferWizard().SetupEventFilter(EventFilter, config);
            new Email().SetupEventFilter(EventFilter, config);
            new FederalTaxIdCheck().SetupEventFilter(EventFilter, config);
            new Flags().SetupEventFilter(EventFilter, config);
            new GoToLastLine().SetupEventFilter(EventFilter, config);
            new GoToNew().SetupEventFilter(EventFilter, config);
            new HideFromList().SetupEventFilter(EventFilter, config);
            new JournalRemarkSystem().SetupEventFilter(EventFilter, config);
            new LineSearch().SetupEventFilter(EventFilter, config);
            new MessageBoxEnhancement().SetupEventFilter(EventFilter, config);
            new OpenItemUpdate().SetupEventFilter(EventFilter, config);
            new PasswordGenerator().SetupEventFilter(EventFilter, config);
            new PaymentSettings().SetupEventFilter(EventFilter, config);
            new PaymentTermsUpdate().SetupEventFilter(EventFilter, config);
            new SalesToPurchaseDimensions().SetupEventFilter(EventFilter, config);
            new StartInName().SetupEventFilter(EventFilter, config);
            new Website().SetupEventFilter(EventFilter, config);
            new ZipCodes().SetupEventFilter(EventFilter, config);
            new RemarksIcon().SetupEventFilter(EventFilter, config);
            new MandatoryFields().SetupEventFilter(EventFilter, config);


            // Returns the EventFilter object inherited from the base class, now filled.
            return EventFilter;
        }

        /// <summary>
        /// Reports which Toolbox options are on: each entry pairs a fixed label with the matching
        /// value from the configuration read below.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // 1) First create a new FeedbackModule object. In this method you should return a filled FeedbackModule
            var feedback = new FeedbackModule("BOY_TOOLBOX", "Toolbox");

            // Read once, so every entry describes the same configuration object.
            var config = ConfigurationController.GetConfiguration();

            // 2) First add all entries available for different modes.
            // You need to return a proper bool value regarding these different modes.

            // BP
            feedback.AddEntry(new ModuleEntry("BP: Address Copy System", config.BusinessPartner.UseAddressCopySystem));
            feedback.AddEntry(new ModuleEntry("BP: Auto Codes", config.BusinessPartner.UseAutoCodes));
            feedback.AddEntry(new ModuleEntry("BP: Auto Zipcode", config.BusinessPartner.UseAutoZipCode));
            feedback.AddEntry(new ModuleEntry("BP: Email Button", config.BusinessPartner.UseEmailButton));
            feedback.AddEntry(new ModuleEntry("BP: Flags", config.BusinessPartner.UseFlags));
            feedback.AddEntry(new ModuleEntry("BP: Go To New", config.BusinessPartner.UseGoToNew));
            feedback.AddEntry(new ModuleEntry("BP: Hide From List", config.BusinessPartner.UseHideFromList));
            feedback.AddEntry(new ModuleEntry("BP: Mandatory Bill To", config.BusinessPartner.UseMandatoryBillTo));
            feedback.AddEntry(new ModuleEntry("BP: Mandatory Contact Person", config.BusinessPartner.UseMandatoryContactPerson));
            feedback.AddEntry(new ModuleEntry("BP: Mandatory Ship To", config.BusinessPartner.UseMandatoryShipTo));
            feedback.AddEntry(new ModuleEntry("BP: Website Button", config.BusinessPartner.UseOpenWebsite));
            feedback.AddEntry(new ModuleEntry("BP: Password Generator", config.BusinessPartner.UsePasswordGenerator));
            feedback.AddEntry(new ModuleEntry("BP: Show Only Current User BPs", config.BusinessPartner.UseShowOnlyCurrentUserBps));
            feedback.AddEntry(new ModuleEntry("BP: Start In Name", config.BusinessPartner.UseStartInName));
            feedback.AddEntry(new ModuleEntry("BP: Update Payment Terms", config.BusinessPartner.UseUpdatePaymentTerm));
            feedback.AddEntry(new ModuleEntry("BP: Federal TaxId Check", config.BusinessPartner.UseValidFederalTaxIdCheck));

            // Items
            feedback.AddEntry(new ModuleEntry("Items: Auto Codes", config.Items.UseAutoCodes));
            feedback.AddEntry(new ModuleEntry("Items: Go To New", config.Items.UseGoToNew));
            feedback.AddEntry(new ModuleEntry("Items: Hide From List", config.Items.UseHideFromList));
            feedback.AddEntry(new ModuleEntry("Items: Sales To Purchase Dimensions", config.Items.UseSaleToPurchaseDimensions));
            feedback.AddEntry(new ModuleEntry("Items: Start In Description", config.Items.UseStartInDescription));

            // Documents
            feedback.AddEntry(new ModuleEntry("Documents: Go To Last Line", config.Documents.UseEnterGoToLastLine));
            feedback.AddEntry(new ModuleEntry("Documents: Use Flags", config.Documents.UseFlags));
            feedback.AddEntry(new ModuleEntry("Documents: Go To New Purchase", config.Documents.UseGoToNewPurchase));
            feedback.AddEntry(new ModuleEntry("Documents: Go To New Sales", config.Documents.UseGoToNewSales));
            feedback.AddEntry(new ModuleEntry("Documents: Journal Remark System", config.Documents.UseJournalRemarksSystem));
            feedback.AddEntry(new ModuleEntry("Documents: Line Search", config.Documents.UseLineSearch));
            feedback.AddEntry(new ModuleEntry("Documents: Open Closing Remarks", config.Documents.UseOpenCloseRemarks));
            feedback.AddEntry(new ModuleEntry("Documents: Start In Name", config.Documents.UseStartInName));
            feedback.AddEntry(new ModuleEntry("Documents: Update Open Items", config.Documents.UseUpdateOpenItems));

            // Banking
            feedback.AddEntry(new ModuleEntry("Banking: Auto Sum In", config.Banking.UseAutomaticTransferSumIn));
            feedback.AddEntry(new ModuleEntry("Banking: Auto Sum Out", config.Banking.UseAutomaticTransferSumOut));
            feedback.AddEntry(new ModuleEntry("Banking: Payment Means In", config.Banking.UsePaymentMeansInConfig));
            feedback.AddEntry(new ModuleEntry("Banking: Payment Means Out", config.Banking.UsePaymentMeansOutConfig));
            feedback.AddEntry(new ModuleEntry("Banking: Start In Name", config.Banking.UseStartInName));

            // Financials
            feedback.AddEntry(new ModuleEntry("Financials: Chart Of Account Print", config.Financials.UseChartOfAccountPrint));
            feedback.AddEntry(new ModuleEntry("Financials: Default Journal Entry Series", config.Financials.UseDefaultJournalEntrySeries));
            feedback.AddEntry(new ModuleEntry("Financials: Go To Last Line", config.Financials.UseEnterGotoLastLine));

            // Human Ressource
            feedback.AddEntry(new ModuleEntry("HR: Go To New", config.HumanResources.UseGoToNew));
            feedback.AddEntry(new ModuleEntry("HR: Hide From List", config.HumanResources.UseHideFromList));

            // Usability
            feedback.AddEntry(new ModuleEntry("Usability: Advanced editor", config.Usability.UseAdvancedEditor));
            feedback.AddEntry(new ModuleEntry("Usability: Default Form Settings Folder", config.Usability.DefaultFormSettingsFolder));
            feedback.AddEntry(new ModuleEntry("Usability: Default Main Menu Folder", config.Usability.DefaultMainmenuFolder));
            feedback.AddEntry(new ModuleEntry("Usability: Query Generator Enhancer", config.Usability.UseQueryGeneratorEnhancer));

            // 3) return the FeedbackModule object
            return feedback;
        }

        /// <summary>
        /// Returns one help entry for the configuration form, holding a single item that explains
        /// the journal remark template placeholders.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var helpButtonEntry = new HelpButtonEntry("BOY_TOOLBOX_CONFIG");


            // AppendLine ends each line with a line break, and appending an empty string adds a
            // blank line, so the help text shows one placeholder per line with gaps between
            // sections.
            var sb = new StringBuilder();
            sb.AppendLine("The Journal Remark system allows you to override the default naming of the journal remarks for sales and purchase documents.");
            sb.AppendLine("");
            sb.AppendLine("Enter in a remark template in the toolbox configuration. You can use static text or one or more of these dynamic texts ");
            sb.AppendLine("");
            sb.AppendLine("[CardCode] = The code of the business partner of the document");
            sb.AppendLine("[CardName] = The name of the business partner of the document");
            sb.AppendLine("[Ref] = The customer/vendor reference of the document");
            sb.AppendLine("[DocNum] = The number of the document");
            sb.AppendLine("[DocDate] = The Posting date of the document");
            sb.AppendLine("[DueDate] = The Due date of the document");
            sb.AppendLine("[TaxDate] = The tax date (document date) of the document");
            sb.AppendLine("[PayRef] = The Payment Reference number of the document");
            sb.AppendLine("[Item] = The item code of the first line of the document");
            sb.AppendLine("[Description] = The item name of the first line of the document / The description of the first line of the document");
            sb.AppendLine("[Type] = The type of the document (Like A/R Invoice etc.)");
            sb.AppendLine("");
            sb.AppendLine("Please note:");
            sb.AppendLine("- That the remark is entered after adding the DOCUMENT and all previous remarks will be overwritten.");
            sb.AppendLine("- That the remark can be up to 50 chars. Configuration have up to 100 chars (50 char too big) in order to allow dynamic texts. If the final remark IS too long it will be shortened down to 50 chars.");
            sb.AppendLine("- That Documents created using the Document Generation Wizard or the Data Transfer Workbench will not be able to get the template from the Journal remark System");

            // The item gets the ID BOY_45, a caption, the built text, a web address and an empty
            // final argument, and is the only item in the entry.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_45", "Journal Remark System > Template", sb.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/toolbox/#c6693", string.Empty));
            return new List<HelpButtonEntry> { helpButtonEntry };
        }

        #endregion

    }
}
