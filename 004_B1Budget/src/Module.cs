/*
 * Declares the budget add-on's database metadata and UI wiring as overrides of the module base. It
 * registers four user tables, their fields, Y/N flags on five kinds of master data, a document
 * object for distribution methods, a Financials menu branch, a configuration entry and the event
 * filter. Each override calls the base first and then adds its own part. Every metadata call
 * receives the same ref flag, so one setup run records whether anything at all was created. After
 * the licence check, the menus built here are removed again, and removal mirrors the conditional
 * creation of the configuration header.
 */
using B1Budget.Control;
using B1Budget.LRF;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;
using UDF = SBO.DI.Metadata.UserDefinedFields;

namespace B1Budget
{
    /// <summary>
    /// Add-on module for budgets on customer groups, customers, item groups, items and G/L
    /// accounts: it registers the budget tables, fields and the distribution-method object, the
    /// menus, the permission tree and the event filter of its forms.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Public product identifier of the module; nothing in this class reads it.
        /// </summary>
        public const string ProductIdentifier = "BOY_BUDGET";

        /// <summary>
        /// The add-on data goes to the base; SetupMenuItems later reads its AddonMenuItemHeader as
        /// the anchor for the configuration entry.
        /// </summary>
        public Module(AddonData addonData) : base(addonData) {}

        #region PermissionTree
        public override void SetupUserPermissionTree()
        {
            // The base tree is set up before the budget's own permission tree is created.
            base.SetupUserPermissionTree();
            PermissionTreeController.CreatePermissionTree();
        }
        #endregion

        #region EventFilter
        /// <summary>
        /// Each list of form types limits that event to the module's own forms; a form that handles
        /// an event must be listed with it.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks carry no form-type list, because menu events such as the budget entry
            // menu arrive while no module form is active.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            // BOY_90_BF is the FormType of BudgetForm, which needs item presses for its OK button.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_90_BSF", "BOY_90_BUD_DIS", "BOY_90_BF", "BOY_90_BS", "BOY_90_BSD", "BOY_90_BUD_REPORT");
            // Clicks reach BudgetForm so that, in the before phase, it can cancel a click and
            // bring an open scenario window forward.
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_90_BSF", "BOY_90_BF", "BOY_90_BS", "BOY_90_BSD");
            EventFilter.Add(BoEventTypes.et_GOT_FOCUS, "BOY_90_BSF");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_90_BUD_DIS", "BOY_90_BS", "BOY_90_BSD");
            // Combo selections reach BudgetForm, whose budget combo switches the three filter
            // combos on or off.
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_90_BF", "BOY_90_BS", "BOY_90_BUD_REPORT");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_90_BS");
            EventFilter.Add(BoEventTypes.et_FORM_CLOSE, "BOY_90_BS", "BOY_90_BSD");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, "BOY_90_BUD_DIS");

            return EventFilter;
        }
        #endregion

        #region Tables
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Budgets, entries and entry months are plain tables with no object behind them; only
            // the distribution table below is of document type.
            UserDefinedTables.Add(Tables.Budget.Uid, "B1Budget: Budgets", BoUTBTableType.bott_NoObject, ref metadataChanges);
            // The distribution methods are documents of their own object, so they are numbered.
            UserDefinedTables.Add(Tables.BudgetDistribution.Uid, "B1Budget: Distribution", BoUTBTableType.bott_Document, ref metadataChanges);
            // Each budget entry row is split further into entry-month rows in the next table.
            UserDefinedTables.Add(Tables.BudgetEntry.Uid, "B1Budget: Entries", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add(Tables.BudgetEntryMonth.Uid, "B1Budget: Entry months", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }
        #endregion

        #region Fields
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // The year takes four digits and the start month two.
            UDF.AddNumeric(Tables.Budget.Uid, Tables.Budget.Fields.Year, "Year", 4, ref metadataChanges);
            UDF.AddNumeric(Tables.Budget.Uid, Tables.Budget.Fields.StartMonth, "Start month", 2, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.Budget.Uid, Tables.Budget.Fields.Comments, "Comments", 254, ref metadataChanges);
            // The number of a BudgetType.
            UDF.AddNumeric(Tables.Budget.Uid, Tables.Budget.Fields.BudgetType, "Budget type", 2, ref metadataChanges);
            // These are Y/N flags, N by default, one for each dimension a budget can be split by.
            UDF.AddAlphaRegular(Tables.Budget.Uid, Tables.Budget.Fields.UseSalesEmployee, "Use sales employee", 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.Budget.Uid, Tables.Budget.Fields.UseProject, "Use project", 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.Budget.Uid, Tables.Budget.Fields.UseProfitCenter, "Use profit center", 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);

            // A distribution method has a name of up to 100 characters, a total, and one quantity
            // field for each of the twelve months.
            UDF.AddAlphaRegular(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Name, "Name", 100, ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Total, "Total", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month1, "Month 1", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month2, "Month 2", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month3, "Month 3", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month4, "Month 4", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month5, "Month 5", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month6, "Month 6", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month7, "Month 7", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month8, "Month 8", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month9, "Month 9", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month10, "Month 10", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month11, "Month 11", ref metadataChanges);
            UDF.AddQuantity(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Month12, "Month 12", ref metadataChanges);
            // The Y/N Default flag of a method is N unless it is set.
            UDF.AddAlphaRegular(Tables.BudgetDistribution.Uid, Tables.BudgetDistribution.Fields.Default, "Default", 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);

            // The budget code has at most 8 characters; the data key holds any master-data code.
            UDF.AddAlphaRegular(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.BudgetFk, "Budget", 8, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.DataKey, "Data key", 100, ref metadataChanges);
            // Debit and credit are amount fields for the whole entry; the split by month is kept
            // in the entry-month table.
            UDF.AddSum(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.Debit, "Debit", ref metadataChanges);
            UDF.AddSum(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.Credit, "Credit", ref metadataChanges);
            // Holds the number of a distribution method as an 11-digit numeric.
            UDF.AddNumeric(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.DistributionMethod, "Distribution method", 11, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.Comments, "Comments", 254, ref metadataChanges);
            // -999 / "-999" stand for "all" where a budget is not split by the dimension.
            UDF.AddNumeric(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.SalesEmployee, "Sales employee", 11, ref metadataChanges);
            // Project and profit center are stored as codes of 20 and 8 characters, so the "-999"
            // marker fits in both.
            UDF.AddAlphaRegular(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.Project, "Project", 20, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.BudgetEntry.Uid, Tables.BudgetEntry.Fields.ProfitCenter, "Profit center", 8, ref metadataChanges);

            // Each month row refers to its entry by an 8-character key and carries a two-digit
            // month number, its own debit and credit, and a comment.
            UDF.AddAlphaRegular(Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.BudgetEntryFk, "Budget entry", 8, ref metadataChanges);
            UDF.AddNumeric(Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.Month, "Month", 2, ref metadataChanges);
            UDF.AddSum(Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.Debit, "Debit", ref metadataChanges);
            UDF.AddSum(Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.Credit, "Credit", ref metadataChanges);
            UDF.AddAlphaRegular(Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.Comments, "Comments", 254, ref metadataChanges);

            // Master data flagged here is listed for new budget lines.
            UDF.AddAlphaRegular(Tables.BusinessPartner.Uid, Tables.BusinessPartner.Fields.IncludeInBudget, Translation.IncludeInBudget, 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            // All five master-data flags share one translated label, one Y/N value list and the
            // default N.
            UDF.AddAlphaRegular(Tables.BusinessPartnerGroup.Uid, Tables.BusinessPartnerGroup.Fields.IncludeInBudget, Translation.IncludeInBudget, 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.GlAccount.Uid, Tables.GlAccount.Fields.IncludeInBudget, Translation.IncludeInBudget, 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.Item.Uid, Tables.Item.Fields.IncludeInBudget, Translation.IncludeInBudget, 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
            UDF.AddAlphaRegular(Tables.ItemGroup.Uid, Tables.ItemGroup.Fields.IncludeInBudget, Translation.IncludeInBudget, 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, ref metadataChanges);
        }
        #endregion

        #region Udo
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Search fields of the distribution object: DocNum is shown as the method and the Name
            // user field as its name. User fields are addressed with the U_ prefix in object
            // definitions.
            var searchFields = new UserDefinedObjectsSearchFields { { "DocNum", Translation.Method }, { "U_" + Tables.BudgetDistribution.Fields.Name, SboTranslation.Name } };
            // The object is registered on the distribution table, which was created as a document
            // table, so the two must keep the same type.
            UserDefinedObjects.AddDocumentUdo(Udo.BudgetDistribution, "B1Budget: Distribution", Tables.BudgetDistribution.Uid, false, false, true, false, false, searchFields, ref metadataChanges);
        }
        #endregion

        #region Menu
        public override void SetupMenuItems()
        {
            // The base menus come first, so AddonData.AddonMenuItemHeader is in place before the
            // configuration entry is added to it.
            base.SetupMenuItems();

            // Without a licensed module the configuration item hangs directly under the add-on
            // header; with one it goes under its own header.
            B1MenuItem configMenu = AddonData.AddonMenuItemHeader;
            if (ModuleLicenseCheck)
            {
                configMenu = configMenu.AddMenuHeader(MenuItems.B1BudgetConfigHeader, Translation.B1Budget);
            }
            // Whichever header was chosen above, the database-information entry is added under it.
            configMenu.AddMenuItem(MenuItems.SetDatabaseInformation, Translation.SetDatabaseInformation);

            // The working forms sit under a header in the Financials main menu, in the order
            // setup, distribution, entry, report.
            B1MenuItem budgetMenu = B1MenuItem.MainMenuSections.Financials.AddMenuHeader(MenuItems.BudgetMain, Translation.B1Budget);
            budgetMenu.AddMenuItem(MenuItems.BudgetSetup, Translation.BudgetSetup);
            budgetMenu.AddMenuItem(MenuItems.BudgetDistribution, Translation.BudgetDistribution);
            budgetMenu.AddMenuItem(MenuItems.BudgetEntry, Translation.BudgetEntry);
            budgetMenu.AddMenuItem(MenuItems.BudgetReport, Translation.BudgetReport);
        }

        /// <summary>
        /// Mirrors SetupMenuItems: the configuration header exists only with the licence check.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            if (ModuleLicenseCheck)
            {
                // This header exists only when the licence check created it, so the same condition
                // guards its removal.
                B1MenuItem.RemoveMenuItem(MenuItems.B1BudgetConfigHeader);
            }
            B1MenuItem.RemoveMenuItem(MenuItems.SetDatabaseInformation);
            // Only the BudgetMain header is removed; its four entries are not removed one by one.
            B1MenuItem.RemoveMenuItem(MenuItems.BudgetMain);
        }
        #endregion

        #region Events
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handles the menu event first.
            base.EventMenu(pVal, eventForm);

            // The report logs on to the company database with this information.
            if (pVal.MenuUID == MenuItems.SetDatabaseInformation && pVal.BeforeAction)
            {
                // Only the before phase opens the form, so each click opens it once rather than
                // once per phase.
                DatabaseInformationInternalForm.OpenForm();
            }
        }
        #endregion

        #region License
        public override void PostLicenseCheck(Status licenseStatus)
        {
            // The base licence handling runs before the module decides about its menus.
            base.PostLicenseCheck(licenseStatus);

            // Any status other than Valid removes the menus built during setup.
            if (licenseStatus != Status.Valid)
            {
                // The same RemoveMenuItems is used, so its licence check also decides whether the
                // configuration header is removed.
                RemoveMenuItems();
            }
        }
        #endregion
    }
}
