/*
 * Registers this add-on module's database schema, upgrade steps, menu entry, event filter, usage
 * report and help texts with the host framework by overriding the ModuleAdapter hooks.
 * SetupTables, SetupFields and SetupUDO declare the user tables, their fields and the two
 * master-data objects, and each passes the same metadataChanges flag through every add call.
 * SetupEventFilter combines fixed form types with the form types the current user has
 * configurations for, so the resulting filter depends on stored configuration data. ReportFeedback
 * reads all configurations through ConfigurationController and counts their buttons per function
 * code, keeping the running totals in NameAndCount objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using SBO.Enviroment;
using SBO.QuariFen;
using System.Reflection;
using System.Windows.Forms;
using SBO.QuariFen.Control;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using System.Linq.Expressions;
using FunctionButtons.Model;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.View;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.DI;

namespace FunctionButtons
{
    /// <summary>
    /// The schema, upgrade and menu overrides call their base implementation before adding this
    /// module's own items; the filter, report and help overrides build their result without calling
    /// the base.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Hands the add-on data to the base adapter and keeps no state of its own.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
        }
        /// <summary>
        /// Declares seven user tables in three groups: the configuration header with its lines
        /// table, the multi-button header with its lines table, and three data launcher tables. The
        /// header and lines pairs are the tables that SetupUDO binds into master-data objects, so
        /// removing one here breaks the matching UDO.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add(TableNames.Configuration.Uid, "FunctionButtons", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
            // Declared as the master-data lines type so that SetupUDO can attach it as the child
            // of the header above; the multi-button pair follows the same pattern.
            UserDefinedTables.Add(TableNames.ConfigurationLine.Uid, "FunctionButtons Lines", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);

            UserDefinedTables.Add(TableNames.MultiButtonConfiguration.Uid, "MultiButton", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
            UserDefinedTables.Add(TableNames.MultiButtonConfigurationLine.Uid, "MultiButton Line", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);

            // The data launcher tables have no object type, so none of them is registered as a UDO
            // in SetupUDO.
            UserDefinedTables.Add(TableNames.DataLauncher.Uid, "Data launcher", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add(TableNames.DataLauncherFunctions.Uid, "Data Launcher Functions", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add(TableNames.DataLauncherAllocatedFunctions.Uid, "Data Launcher Allo. Func", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Adds the user fields to the tables declared in SetupTables, naming each table by its
        /// constant, so every field constant must belong to the table it is added to. The sizes
        /// given here cap what can be stored: for example, a form type holds up to 100 characters
        /// on the configuration header but 254 on the data launcher table.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Form and button dimensions are numeric fields of size 11.
            UserDefinedFields.AddNumeric(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.FormWidth,
                "Form Width",
                11,
                ref metadataChanges);

            UserDefinedFields.AddNumeric(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.FormHeight,
                "Form Height",
                11,
                ref metadataChanges);

            UserDefinedFields.AddNumeric(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.ButtonWidth,
                "Button Width",
                11,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.Description,
                "Description",
                50,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.Category,
                "Category",
                30,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.FormType,
                "Formtype Ex",
                100,
                ref metadataChanges);

            // Users is added as a text field with no length argument, unlike the sized alpha
            // fields around it.
            UserDefinedFields.AddText(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.Users,
                "Users",
                ref metadataChanges);

            // A one-character flag whose default is the text "0".
            UserDefinedFields.AddAlphaRegular(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.UserSettings,
                "Usersettings",
                1,
                0.ToString(),
                true,
                ref metadataChanges);

            // New rows get "Y" here unless a value is set.
            UserDefinedFields.AddAlphaRegular(TableNames.Configuration.Uid,
                TableNames.Configuration.Fields.Active,
                "Active",
                1,
                "Y",
                true,
                ref metadataChanges);

            // The button line uid is limited to 9 characters.
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.ButtonUid, "Uid", 9, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Caption, "Caption", 30, ref metadataChanges);
            // Find, Add and OK are one-character flags that default to "Y".
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Find, "Find", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Add, "Add", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Ok, "OK", 1, "Y", true, ref metadataChanges);
            // The default "000" is Functions.FormattedSearch, so a line saved without a function
            // is counted under Formatted Search in ReportFeedback.
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Function, "Function", 25, "000", true, ref metadataChanges);
            // Each of the three FMS target fields is limited to 10 characters.
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.FormattedSearchTarget, "FMS Target", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.FormattedSearchTargetColumn, "FMS Target Column", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.FormattedSearchTargetIdentifier, "FMS Target Identifier", 10, ref metadataChanges);
            // Arguments can hold up to 254 characters.
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Arguments, "Arguments", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.UniversalFunction, "Universal Function", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.MultiButton, "MultiButtion", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.ConfigurationLine.Uid, TableNames.ConfigurationLine.Fields.Category, "Category", 30, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(TableNames.MultiButtonConfigurationLine.Uid, TableNames.MultiButtonConfigurationLine.Fields.Caption, "Caption", 30, ref metadataChanges);
            // The default "036" is Functions.UniversalFunction, which differs from the "000"
            // default on configuration lines.
            UserDefinedFields.AddAlphaRegular(TableNames.MultiButtonConfigurationLine.Uid, TableNames.MultiButtonConfigurationLine.Fields.Function, "Function", 30, "036", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.MultiButtonConfigurationLine.Uid, TableNames.MultiButtonConfigurationLine.Fields.UniversalFunction, "Universal Function", 30, ref metadataChanges);

            // Data launcher functions keep File and Args as text fields, while the
            // allocated-functions table stores Function and Data as 8-character values.
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncherFunctions.Uid, TableNames.DataLauncherFunctions.Fields.Name, "Name", 50, ref metadataChanges);
            UserDefinedFields.AddText(TableNames.DataLauncherFunctions.Uid, TableNames.DataLauncherFunctions.Fields.File, "File", ref metadataChanges);
            UserDefinedFields.AddText(TableNames.DataLauncherFunctions.Uid, TableNames.DataLauncherFunctions.Fields.Args, "Args", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncher.Uid, TableNames.DataLauncher.Fields.FormType, "FormType", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncher.Uid, TableNames.DataLauncher.Fields.Key, "Object Key", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncher.Uid, TableNames.DataLauncher.Fields.Description, "Description", 254, ref metadataChanges);
            UserDefinedFields.AddText(TableNames.DataLauncher.Uid, TableNames.DataLauncher.Fields.Data, "Data", ref metadataChanges);
            // Sort is numeric and is given no explicit size, unlike the header dimensions above.
            UserDefinedFields.AddNumeric(TableNames.DataLauncher.Uid, TableNames.DataLauncher.Fields.Sort, "Sorting", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncherAllocatedFunctions.Uid, TableNames.DataLauncherAllocatedFunctions.Fields.Function, "Function", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(TableNames.DataLauncherAllocatedFunctions.Uid, TableNames.DataLauncherAllocatedFunctions.Fields.Data, "Data", 8, ref metadataChanges);
        }
        /// <summary>
        /// Registers two master-data UDOs. Each one uses a header table from SetupTables, has its
        /// lines table as the only child, and lists the fields offered for searching.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            UserDefinedObjectsSearchFields configurationExUdoSearchFields = new UserDefinedObjectsSearchFields();
            configurationExUdoSearchFields.Add("Code", "Code");
            // Search fields use the database column names, which are the field constants with a
            // "U_" prefix. These two literals correspond to
            // TableNames.Configuration.Fields.FormType and Description, so renaming those
            // constants means changing these strings as well.
            configurationExUdoSearchFields.Add("U_BOY_FTEX", "Formtype");
            configurationExUdoSearchFields.Add("U_BOY_DCR", "Description");
            UserDefinedObjectsLines configurationExUdoLines = new UserDefinedObjectsLines();
            configurationExUdoLines.Add(TableNames.ConfigurationLine.Uid);
            UserDefinedObjects.AddMasterDataUdo(Udo.ConfigurationEx, "FunctionButtons", TableNames.Configuration.Uid, false, true, false, configurationExUdoSearchFields, configurationExUdoLines, ref metadataChanges);


            UserDefinedObjectsSearchFields multiButtonUdoSearchFields = new UserDefinedObjectsSearchFields();
            multiButtonUdoSearchFields.Add("Code", "Code");
            multiButtonUdoSearchFields.Add("Name", "Name");
            UserDefinedObjectsLines multiButtonUdoLines = new UserDefinedObjectsLines();
            multiButtonUdoLines.Add(TableNames.MultiButtonConfigurationLine.Uid);
            // The multi-button UDO code is the same string as its header table uid, "BOY_99_MBC",
            // and that string also serves as a form type in SetupEventFilter.
            UserDefinedObjects.AddMasterDataUdo(Udo.MultiButtonConfiguration, "MultiButtons", TableNames.MultiButtonConfiguration.Uid, false, true, false, multiButtonUdoSearchFields, multiButtonUdoLines, ref metadataChanges);

        }

        /// <summary>
        /// Runs data migrations when the upgrade passes a version threshold. Each threshold is
        /// checked on its own, so an upgrade that crosses both runs both, with the settings
        /// conversion first and the header-to-lines conversion second.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
            {
                MigrationController.ConvertOldSettingsToUserSpecific();
            }

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 9, 9, 0)))
            {
                MigrationController.ConvertHeaderToLines();
            }
        }

        /// <summary>
        /// Builds the usage report: two configuration totals, followed by one entry per function
        /// code giving the number of buttons that use it across all configurations. The dictionary
        /// has one key for each of the 28 Functions constants. For example, configurations whose
        /// buttons are "004", "004", "036" and "004" give Invoice 3, Universal Function 1 and 0 for
        /// every other code. A button whose code is not a key in the dictionary is not counted
        /// anywhere.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // Every count starts at zero, and a function shows up in the report only if it is
            // listed here.
            Dictionary<string, NameAndCount> usageCount = new Dictionary<string, NameAndCount>{
                {Functions.FormattedSearch, new NameAndCount("Formatted Search", 0)},
                {Functions.UserdefinedMenu, new NameAndCount("User Defined Menu", 0)},
                {Functions.UserQuery, new NameAndCount("User Query", 0)},
                {Functions.SalesOpportunity, new NameAndCount("Sales Opportunity", 0)},
                {Functions.Quotation, new NameAndCount("Quotation", 0)},
                {Functions.Order, new NameAndCount("Order", 0)},
                {Functions.Delivery, new NameAndCount("Delivery Or Goods Receipt Po", 0)},
                {Functions.Return, new NameAndCount("Return", 0)},
                {Functions.Invoice, new NameAndCount("Invoice", 0)},
                {Functions.CreditMemo, new NameAndCount("Credit Note", 0)},
                {Functions.BankIn, new NameAndCount("Incoming Payment", 0)},
                {Functions.BankOut, new NameAndCount("Outgoing Payment", 0)},
                {Functions.ServiceCall, new NameAndCount("Service Call", 0)},
                {Functions.Activity, new NameAndCount("Activity", 0)},
                {Functions.PostingPeriods, new NameAndCount("Posting Periods", 0)},
                {Functions.Reconciliation, new NameAndCount("Reconciliation", 0)},
                {Functions.GoodsReceipt, new NameAndCount("Goods Receipt", 0)},
                {Functions.GoodsIssue, new NameAndCount("Goods Issue", 0)},
                {Functions.InventoryTransfer, new NameAndCount("Inventory Transfer", 0)},
                {Functions.LastPricesReport, new NameAndCount("Last Prices Report", 0)},
                {Functions.SpecialPrices, new NameAndCount("Special Prices", 0)},
                {Functions.DiscountGroups, new NameAndCount("Discount Groups", 0)},
                {Functions.Ageing, new NameAndCount("Aging", 0)},
                {Functions.DataLauncher, new NameAndCount("Data Launcher", 0)},
                {Functions.ExternalLauncher, new NameAndCount("External Launcher", 0)},
                {Functions.UniversalFunction, new NameAndCount("Universal Function", 0)},
                {Functions.MultiButton, new NameAndCount("Multi Button", 0)},
                {Functions.DoNothing, new NameAndCount("Do Nothing", 0)}
            };

            FeedbackModule feedbackModule = new FeedbackModule("BOY_99", "Function buttons");
            List<Configuration> configurations = ConfigurationController.GetConfigurations();
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configurations.Count, Operation.Overwrite));
            // Counts the configurations whose form type SystemFormController does not report as a
            // system form.
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configurations.Count(c => !SystemFormController.IsSystemForm(c.FormType)), Operation.Overwrite));
            foreach (Configuration configuration in configurations)
            {
                List<ConfigurationButton> buttons = configuration.Buttons;
                // Scans the button list once per dictionary key, so the work grows with
                // configurations times 28 times buttons, and each added key adds another full
                // pass.
                foreach (var type in usageCount)
                {
                    // NameAndCount is a class, so this updates the stored object through
                    // type.Value without modifying the dictionary during the enumeration.
                    type.Value.Count += buttons.Count(a => a.Function == type.Key);
                }
            }

            // Entries use the display names from the initializer and include codes whose count
            // stayed at zero.
            foreach (NameAndCount nameAndCount in usageCount.Values)
            {
                feedbackModule.AddEntry(new ModuleEntry(nameAndCount.Name, nameAndCount.Count, Operation.Overwrite));
            }

            return feedbackModule;
        }
        /// <summary>
        /// Adds the configuration menu entry under the add-on's menu header, using
        /// MenuItems.Configuration as its id and a translated caption.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            AddonData.AddonMenuItemHeader.AddMenuItem(MenuItems.Configuration, Translation.FunctionbuttonsConfiguration);
        }

        /// <summary>
        /// Rebuilds the filter from scratch on each call. Reset clears earlier entries, then fixed
        /// entries for the module's own forms are added, then entries for the form types the
        /// current user has configurations for. Apart from the fixed form types listed below, a
        /// form type gets load, press, combo and data-load events only when one of this user's
        /// configurations uses it.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();

            #region Menu events
            // No form type list is given here, unlike the entries below.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            #endregion

            #region Click events
            // The multi-button form is registered by its table uid, which is also its UDO code.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, new[] { "BOY_BUTTON_CONFIG", "BOY_BUTTON_DL", "BOY_BUTTON_DLF", TableNames.MultiButtonConfiguration.Uid });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, new[] { "BOY_BUTTON_DLF", "BOY_BUTTON_DLADD" });
            #endregion

            #region val enter events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_VALIDATE, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            #endregion

            #region choose from list events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            #endregion

            #region right clicks
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK, new[] { "BOY_BUTTON_CONFIG" });
            #endregion

            #region matrix link events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid, "BOY_99_IRF" });
            #endregion

            #region Item pressed events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, new[] { "BOY_BUTTON_CONFIG", "BOY_BUTTON_DL", "BOY_BUTTON_DLADD", "BOY_BUTTON_DLF", "9999", "BOY_99_IE", "BOY_99_MBIE", TableNames.MultiButtonConfiguration.Uid });
            #endregion

            #region form load events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, new[] { "9999" });
            #endregion

            #region form data events
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_DELETE, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD, new[] { "BOY_BUTTON_CONFIG", TableNames.MultiButtonConfiguration.Uid });
            #endregion

            #region Combo selection
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, new[] { "150" });
            #endregion

            // Super users also get right-click events with no form type list, in addition to the
            // configuration form entry above.
            if (UserInformation.CurrentUser.IsSuperUser)
            {
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK);
            }

            // The form types come from the configurations stored for the current username. An
            // empty list adds nothing, so a user without configurations gets only the fixed
            // entries.
            List<string> usedFormTypes = ConfigurationController.GetUsedFormTypes(UserInformation.CurrentUser.Username);
            if (usedFormTypes.Count > 0)
            {
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, usedFormTypes.ToArray());
                // FORM_VISIBLE is added only when the running client supports that event type, and
                // only for form types that start with "UDO" in any letter case. For example, used
                // types "ABC" and "udo_x" register the event just for "udo_x".
                if(SboVersion.IsEventFormVisibleSupported())
                {
                    EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_VISIBLE, usedFormTypes.Where(x => x.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }
            }
            return EventFilter;
        }

        /// <summary>
        /// Builds a single help entry for the configuration form type with three items. Form width
        /// and form height share one summary text, and the button width item passes an empty string
        /// as its last argument.
        /// </summary>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            HelpButtonEntry main = new HelpButtonEntry("BOY_BUTTON_CONFIG");

            StringBuilder formWidthSummary = new StringBuilder();
            formWidthSummary.AppendLine("These fields are only relevant for forms that are sizeable. ");
            formWidthSummary.AppendLine("They ensure function buttons to be shown properly. ");
            formWidthSummary.AppendLine("The most common forms automatically fill out these values.");
            formWidthSummary.AppendLine("Special Note: If you use Function Buttons and Item Placement Tool on the same form type, please clear the width and height of the Item Placement Tool configuration to allow the sizing for the buttons.");
            formWidthSummary.AppendLine();
            formWidthSummary.AppendLine("If you have issues with missing add/cancel buttons or buttons does not look right then please see the video below");

            // The width and height items both use the same StringBuilder text, so editing that
            // text changes both items.
            main.HelpButtonItems.Add(new HelpButtonItem("BOY_20",
                                                        "Form width",
                                                        formWidthSummary.ToString(),
                                                        "http://help.example/education/b1-usability-package/e-learning/function-buttons/",
                                                        "http://www.youtube.com/v/0jycXVWc71M")
                                    );
            main.HelpButtonItems.Add(new HelpButtonItem("BOY_34",
                                                        "Form height",
                                                        formWidthSummary.ToString(),
                                                        "http://help.example/education/b1-usability-package/e-learning/function-buttons/",
                                                        "http://www.youtube.com/v/0jycXVWc71M")
                                    );

            StringBuilder buttonWidthSummary = new StringBuilder();
            buttonWidthSummary.AppendLine("This is an optional field that allows you to specify the button width. ");
            buttonWidthSummary.AppendLine();
            buttonWidthSummary.AppendLine("If nothing is specified the button will use its default 100 pixel width.");
            main.HelpButtonItems.Add(new HelpButtonItem("BOY_21",
                                                        "Button width",
                                                        buttonWidthSummary.ToString(),
                                                        "http://help.example/education/b1-usability-package/e-learning/function-buttons/",
                                                        string.Empty)
                                    );

            return new List<HelpButtonEntry> { main };
        }
    }
    /// <summary>
    /// Pairs a display name with a running count for ReportFeedback. Name is fixed at construction,
    /// while Count stays settable so the report can add to it while looping over the dictionary.
    /// </summary>
    public class NameAndCount
    {
        public string Name
        {
            get; private set;
        }
        public int Count
        {
            get; set;
        }
        public NameAndCount(string name, int count)
        {
            Name = name;
            Count = count;
        }
    }
}
