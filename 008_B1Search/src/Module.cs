/*
 * Wires the B1 Search add-on into the host framework by overriding ModuleAdapter hooks. It
 * declares the user-defined tables, fields and the customization UDO, adds and removes menu
 * entries, and registers which events reach it. At startup it opens the search toolbar form. On a
 * resize of form type 169 or on menu 1025 it re-attaches that form, choosing the cockpit or
 * standard layout from the current user's setting. It also reports usage counts kept by the search
 * forms, and supplies the help texts for the BOY_63_SC form. Most overrides call the base
 * implementation before doing their own work.
 */
using B1Search.Control;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SAPbobsCOM;
using SAPbouiCOM;
using B1Search.View;
using System.Collections.Generic;
using System.Linq;

namespace B1Search
{
    public class Module : ModuleAdapter
    {

        public Module(AddonData addonData)
            : base(addonData)
        {

        }

        /// <summary>
        /// Usage entries are only added once search customizations are cached. Before that, the
        /// module reports under its code with no entries. The customization count is a plain value,
        /// while the usage counters are summed.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            var tempFeedback = new FeedbackModule("BOY_63", "B1 Search");

            if (SearchCustomizationController.IsCached)
            {
                // Count() enumerates whatever GetCustomSearches returns at the moment feedback is
                // built.
                tempFeedback.AddEntry(new SBO.Feedback.Model.ModuleEntry("Search customization count", SearchOptionsController.GetCustomSearches().Count()));
                tempFeedback.AddEntry(new SBO.Feedback.Model.ModuleEntry("Web Searches count", WebSearchController.WebSearches, SBO.Feedback.Model.Operation.Sum));
                tempFeedback.AddEntry(new SBO.Feedback.Model.ModuleEntry("Searches count", SearchForm.FeedbackSearches, SBO.Feedback.Model.Operation.Sum));
                tempFeedback.AddEntry(new SBO.Feedback.Model.ModuleEntry("Link Button Click count", SearchForm.FeedbackLinkButtonClicks, SBO.Feedback.Model.Operation.Sum));
                tempFeedback.AddEntry(new SBO.Feedback.Model.ModuleEntry("Right Click count", SearchForm.FeedbackRightClicks, SBO.Feedback.Model.Operation.Sum));
            }

            return tempFeedback;
        }

        public override void SetupData()
        {
            base.SetupData();

            // Creation of the default search configuration is left to
            // SearchCustomizationController and runs after the base data setup.
            SearchCustomizationController.CreateDefaultConfiguration();
        }

        public override void PostStartup()
        {
            base.PostStartup();

            // The toolbar form is opened for every user, cockpit or not; only the Window menu
            // entry depends on the cockpit setting.
            SearchToolbarForm.OpenForm();

            // Cockpit users lose the BOY_63_01 Window entry added in SetupMenuItems, so
            // EventMenu's BOY_63_01 case cannot be reached from that entry; RemoveMenuItems
            // removes the same UID again later.
            if (UserInformation.CurrentUser.HasCockpitEnabled)
            {
                B1MenuItem.RemoveMenuItem("BOY_63_01");
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            // The same metadataChanges flag is passed by reference through the base call and every
            // Add, so any of them can report that metadata was altered.
            base.SetupTables(ref metadataChanges);

            // BOY_63_0 and BOY_63_CONFIG are plain no-object tables. BOY_63_SCONFIG is master data
            // because SetupUDO registers it as a master-data UDO, so its table type has to stay
            // consistent with that registration.
            UserDefinedTables.Add("BOY_63_0", "B1 Search - Defaults", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_63_CONFIG", "B1 Search Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_63_SCONFIG", "B1 Search Customization", BoUTBTableType.bott_MasterData, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // BOY_63_0 gets an 8-character user code and single-character columns for each
            // searchable area, plus Also Closed and Only My Data. It also gets a From/To date pair
            // and a text column for custom searches.
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_USERCODE", "User Code", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ACTIVITIES", "Activities", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ALSOCLOSED", "Also Closed Data", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AP_DOCS", "A/P Documents", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AR_DOCS", "A/R Documents", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AP_DOCSL", "A/P Document Lines", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AR_DOCSL", "A/R Document Lines", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_BPS", "Business Partners", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_EMPLOYEES", "Employees", 1, ref metadataChanges);
            UserDefinedFields.AddDate("BOY_63_0", "BOY_63_FROM_DATE", "From Date", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_63_0", "BOY_63_TO_DATE", "To Date", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_INPAYMENTS", "Incoming Payments", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ITEMS", "Items", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ONLYMYDATA", "Only My Data", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_OUTPAYMENTS", "Outgoing Payments", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_PRODUCTION", "Production", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SALES_OPP", "Sales Opportunities", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SERVICE_CLS", "Service Calls", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SERCON", "Service Contract", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_CEC", "Customer Equipment Card", 1, ref metadataChanges);
            UserDefinedFields.AddText("BOY_63_0", "BOY_63_CUSTOMSE", "Custom searches", ref metadataChanges);

            // BOY_63_CONFIG has a single numeric column, the search result limit, declared with
            // size 4.
            UserDefinedFields.AddNumeric("BOY_63_CONFIG", "BOY_63_SRL", "Search Result Limit", 4, ref metadataChanges);

            // BOY_63_SCONFIG describes search customizations. Its columns hold remarks, group
            // name, search type, flags, the SQL, a result string, an 8-character universal
            // function code, an activator string, users and category. SQL and Users are text
            // columns, unlike the 254-character alpha columns.
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_RMKS", "Remarks", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_GNAME", "Group Name", 254, ref metadataChanges);
            // Search Type, Can Delete, Active and Usersettings use the longer overload, passing an
            // extra value ("999", "Y", "Y", "0") and a true argument.
            UserDefinedFields.AddNumeric("BOY_63_SCONFIG", "BOY_STYPE", "Search Type", 5, "999", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_CANDELETE", "Can Delete", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddText("BOY_63_SCONFIG", "BOY_SQL", "SQL", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_RESTRING", "Result string", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_UFUNCTION", "Universal function", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOU_ACSTRING", "Activator string", 254, ref metadataChanges);
            UserDefinedFields.AddText("BOY_63_SCONFIG", "BOY_USR", "Users", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_USRS", "Usersettings", 1, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_CATE", "Category", 30, ref metadataChanges);
        }

        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // The UDO's search fields are Code and Name, labeled with the translations from
            // SboTranslation.
            var tempSearchFields = new UserDefinedObjectsSearchFields { { "Code", SBO.QuariFen.LRF.SboTranslation.Code }, { "Name", SBO.QuariFen.LRF.SboTranslation.Name } };
            // Registers the BOY_63_SCONFIG table created in SetupTables as a master-data UDO of
            // the same name.
            UserDefinedObjects.AddMasterDataUdo("BOY_63_SCONFIG", "B1 Search Customization", "BOY_63_SCONFIG", false, true, false, tempSearchFields, ref metadataChanges);
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // BOY_63_01 is the menu UID that EventMenu opens the toolbar for, and the one
            // PostStartup and RemoveMenuItems remove; all of these must use the same UID.
            B1MenuItem.TopmenuSections.Window.AddMenuItem("BOY_63_01", "B1 &Search", 3);

            // The configuration entry is added under the add-on's own menu header, with a
            // translated label.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_63_CONFIG", LRF.Translation.B1SearchConfiguration);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            // Undoes the Window entry from SetupMenuItems and closes the toolbar form opened in
            // PostStartup or through the menu.
            B1MenuItem.RemoveMenuItem("BOY_63_01");
            SearchToolbarForm.CloseForm();
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only a successful resize of a visible, non-minimized form of type 169 re-attaches
            // the toolbar. This depends on SetupEventFilter registering et_FORM_RESIZE for 169.
            if (pVal.FormTypeEx == "169" && pVal.EventType == BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess && eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized)
            {
                // The cockpit and standard branches here match those in EventMenu's 1025 case, so
                // changes to one should be made to both.
                if (UserInformation.CurrentUser.HasCockpitEnabled)
                {
                    SearchToolbarForm.ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                }
                else
                {
                    SearchToolbarForm.ResizeAndAttachSmallSearchFormToMainMenu();
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_63_01":
                    // The toolbar opens on the before-action pass of BOY_63_01, whereas the 1025
                    // case below acts only after the action.
                    if (pVal.BeforeAction)
                    {
                        SearchToolbarForm.OpenForm();
                    }
                    break;
                // Menu 1025 triggers the same cockpit or standard re-attach as a resize of form
                // 169 in EventItem.
                case "1025":
                    if (!pVal.BeforeAction)
                    {
                        if (UserInformation.CurrentUser.HasCockpitEnabled)
                        {
                            SearchToolbarForm.ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                        }
                        else
                        {
                            SearchToolbarForm.ResizeAndAttachSmallSearchFormToMainMenu();
                        }
                    }
                    break;
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Event types are registered on the inherited EventFilter, each with the form types it
            // applies to. A new event or form handled by the add-on needs a matching entry here.
            // Menu clicks are added with an empty form list.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK, new string[] { });

            // BOY_63_02 is listed for resize as well, although EventItem in this class only acts
            // on 169.
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, new[] { "169", "BOY_63_02" });

            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "169", "BOY_63_01", "9999", "BOY_63_02", "BOY_63_03", "BOY_63_SC", "BOY_63_IEF" });

            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, new[] { "BOY_63_02" });

            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, new[] { "BOY_63_02", "BOY_63_01" });

            EventFilter.Add(BoEventTypes.et_CLICK, new[] { "BOY_63_02", "BOY_63_SC" });

            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, new[] { "169", "BOY_63_02", "BOY_63_01" });

            // Choose-from-list and the data add, update, delete and load events are registered
            // only for BOY_63_SC.
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, new[] { "BOY_63_SC" });

            EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, new[] { "BOY_63_SC" });

            EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, new[] { "BOY_63_SC" });

            EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, new[] { "BOY_63_SC" });

            EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, new[] { "BOY_63_SC" });

            // Form load is registered only for 9999.
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, new[] { "9999" });

            return EventFilter;
        }

        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // A single help entry covers the BOY_63_SC form; each item below is added to its
            // HelpButtonItems.
            var tempHelpButtons = new HelpButtonEntry("BOY_63_SC");

            var tempName = new System.Text.StringBuilder();
            // Each text is built with AppendLine, so it ends in a line break, and the empty
            // AppendLine calls insert blank lines.
            tempName.AppendLine(@"This is your name for the configuration for reference, this is also the name that will be shown in the search criteria and the single search option");

            // The arguments are a BOY_ key, a title, the text, a shared video link and an image
            // file name. The SQL and Universal Function items pass string.Empty for the image.
            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_5", @"Search Customization > Name", tempName.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", @"help_b1search_name.bmp"));

            var tempSearchGroupName = new System.Text.StringBuilder();
            tempSearchGroupName.AppendLine(@"This is the name that will be shown in the search result window (Type of search)");

            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_10", @"Search Customization > Group name", tempSearchGroupName.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", @"help_b1search_groupname.bmp"));

            var tempResultString = new System.Text.StringBuilder();
            tempResultString.AppendLine(@"This is the text that will be shown in the search result window. ");
            tempResultString.AppendLine();
            // {FieldName} is the syntax users are told to use in a result string for columns of
            // their SQL. If that syntax changes, this text must change with it.
            tempResultString.AppendLine("You can access fields from your SQL using {FieldName}.");

            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_18", @"Search Customization > Result String", tempResultString.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", @"help_b1search_resultstring.bmp"));

            var tempUf = new System.Text.StringBuilder();
            tempUf.AppendLine(@"The SQL to be executed.");
            tempUf.AppendLine();
            // {SearchTerm} is the placeholder users are told to put in their SQL. The example
            // wraps it in LIKE '%…%' so that any CardName containing the term matches.
            tempUf.AppendLine("The search term entered by the user can be accessed using {SearchTerm}");
            tempUf.AppendLine();
            tempUf.AppendLine("Example:");
            tempUf.AppendLine();
            tempUf.AppendLine("SELECT CardCode, CardName ");
            tempUf.AppendLine("FROM OCRD ");
            tempUf.AppendLine("WHERE CardName LIKE '%{SearchTerm}%'");

            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_15", @"Search Customization > SQL", tempUf.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", string.Empty));

            var tempUfField = new System.Text.StringBuilder();
            tempUfField.AppendLine(@"You can select a universal function to execute when the golden arrow is clicked in the search result window. See UF string for more help.");

            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_19", @"Search Customization > Universal Function", tempUfField.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", string.Empty));

            var tempUfString = new System.Text.StringBuilder();
            // Users are told the value passed to the universal function is read with
            // $[B1SRESULT.TYPE]; the example macro uses the STRING form.
            tempUfString.AppendLine(@"You can send a value from the SQL to the universal function and it can then be accessed using the special keyword $[B1SRESULT.TYPE] ex $[B1SRESULT.STRING]");
            tempUfString.AppendLine();
            tempUfString.AppendLine(@"Example:");
            tempUfString.AppendLine("If you in the SQL select a CardCode and you want the golden arrow to navigate to that Business Partner you:");
            tempUfString.AppendLine();
            tempUfString.AppendLine("1 - Write 'CardCode' in the UF String");
            tempUfString.AppendLine("2 - Call the following UF Macro");
            tempUfString.AppendLine();
            tempUfString.AppendLine("Activate(2561);");
            tempUfString.AppendLine("SET($[$5.0.0]|$[B1SRESULT.STRING]);");
            tempUfString.AppendLine("Click($[$1.0.0])");

            tempHelpButtons.HelpButtonItems.Add(new HelpButtonItem("BOY_24", @"Search Customization > UF String", tempUfString.ToString(), "http://www.youtube.com/watch?v=5Z18GoktbI8", @"help_b1search_ufString.bmp"));

            // The list returned holds only the one BOY_63_SC entry.
            var helpButtons = new List<HelpButtonEntry> { tempHelpButtons };

            return helpButtons;
        }
    }
}
