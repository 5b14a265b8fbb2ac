/*
 * Wires the master data manager into the add-on framework by registering its menu group, event
 * filter, two user-defined tables with their fields, and default form type data. It also reports
 * static usage counters as feedback. The sentinels -999 and "X" mean "do not change this field" to
 * the settings objects and option setters. The shared helpers put these sentinels in front of a
 * combo box's values as a "do not change" entry and select it. The class also provides a helper
 * that toggles a grid's Y/N column.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SAPbouiCOM;
using MasterDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using MasterDataManager.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Integer sentinel for "do not change this field": setters compare integer options against
        /// it and skip the field on a match, and combo boxes store it as the text "-999".
        /// </summary>
        public const int IgnoreValueInteger = -999;

        /// <summary>
        /// String sentinel with the same meaning; any real setting equal to "X" is skipped as well.
        /// </summary>
        public const string IgnoreValueString = "X";

        /// <summary>
        /// Static usage counters that ReportFeedback reports with Operation.Count; they start at
        /// zero and this class never changes them.
        /// </summary>
        internal static int FeedbackUsageOfBusinessPartnerManager;
        internal static int FeedbackUsageOfItemManager;
        internal static int FeedbackUsageOfMetadataImport;
        internal static int FeedbackUsageOfMetadataExport;
        internal static int FeedbackUsageOfFormFromFolder;
        internal static int FeedbackUsageOfFormFromUser;
        internal static int FeedbackUsageOfFormToFolder;
        internal static int FeedbackUsageOfFormToUser;
        internal static int FeedbackUsageOfAuthorizationFromFolder;
        internal static int FeedbackUsageOfAuthorizationFromUser;
        internal static int FeedbackUsageOfAuthorizationToFolder;
        internal static int FeedbackUsageOfAuthorizationToUser;

        public Module(AddonData addonData) : base(addonData)
        {
        }

        public override FeedbackModule ReportFeedback()
        {
            // One entry per counter in a fixed order; the int values are read at call time, so
            // each report shows the counts reached so far.
            FeedbackModule feedback = new FeedbackModule("BOY_81", "Master data manager");
            feedback.AddEntry(new ModuleEntry("Usage Of Business Partner Manager", FeedbackUsageOfBusinessPartnerManager, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Item Manager", FeedbackUsageOfItemManager, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Metadata Import", FeedbackUsageOfMetadataImport, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Metadata Export", FeedbackUsageOfMetadataExport, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Formsettings From Folder", FeedbackUsageOfFormFromFolder, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Formsettings From User", FeedbackUsageOfFormFromUser, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Formsettings To Folder", FeedbackUsageOfFormToFolder, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Formsettings To User", FeedbackUsageOfFormToUser, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Authorization From Folder", FeedbackUsageOfAuthorizationFromFolder, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Authorization From User", FeedbackUsageOfAuthorizationFromUser, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Authorization To Folder", FeedbackUsageOfAuthorizationToFolder, Operation.Count));
            feedback.AddEntry(new ModuleEntry("Usage Of Authorization To User", FeedbackUsageOfAuthorizationToUser, Operation.Count));

            return feedback;
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // All five items hang under the "BOY_81_UTIL" header, which is the only ID
            // RemoveMenuItems removes.
            B1MenuItem menu = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_81_UTIL", Translation.MasterDataManager);
            menu.AddMenuItem("BOY_81_BPMDM", Translation.BusinessPartnerMasterDataManager);
            menu.AddMenuItem("BOY_81_ITMMDM", Translation.ItemMasterDataManager);
            menu.AddMenuItem("BOY_81_MDM", Translation.MetadataManager);
            menu.AddMenuItem("BOY_81_FSM", Translation.FormSettingsManager);
            menu.AddMenuItem("BOY_81_AM", Translation.FormAuthorizationManagerTitle);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            B1MenuItem.RemoveMenuItem("BOY_81_UTIL");
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Runs only after the menu action; the switch has a single case, so BOY_81_MDM is the
            // only menu ID handled here.
            if (!pVal.BeforeAction)
            {
                switch (pVal.MenuUID)
                {
                    case "BOY_81_MDM":
                        // Three-button prompt with Import as the default button; the returned
                        // button picks the form to open.
                        MessageBoxButton buttonClicked = Notification.Prompt(Translation.PleaseSelectIfYouWantToImportOrExport,
                                                                             SboTranslation.Import, SboTranslation.Export,
                                                                             SboTranslation.Cancel,
                                                                             MessageBoxButton.First);
                        // Cancel, the third button, matches no case, so no form opens.
                        switch (buttonClicked)
                        {
                            case MessageBoxButton.First:
                                MetadataManagerImportForm.OpenForm();
                                break;
                            case MessageBoxButton.Second:
                                MetadataManagerExportForm.OpenForm();
                                break;
                        }
                        break;
                }
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are not narrowed, but the other event types are limited to the IDs
            // listed with them.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED,
                            "BOY_81_FSM",
                            "BOY_81_AM",
                            "BOY_81_BPMDM",
                            "BOY_81_ITMMDM",
                            "BOY_81_MDMFE",
                            "BOY_81_MDMFIR",
                            "BOY_81_MDMFI");
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT,
                            "BOY_81_FSM",
                            "BOY_81_AM",
                            "BOY_81_BPMDM",
                            "BOY_81_ITMMDM");
            // Validate events only for the two master data manager IDs, and click events only for
            // BOY_81_MDMFE.
            EventFilter.Add(BoEventTypes.et_VALIDATE,
                            "BOY_81_BPMDM",
                            "BOY_81_ITMMDM");
            EventFilter.Add(BoEventTypes.et_CLICK,
                            "BOY_81_MDMFE");
            return EventFilter;
        }

        public override void SetupData()
        {
            FormTypeController.SetupDefaultFormTypes();
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Two no-object tables, one for form types and one for conditions; the ref flag is
            // passed through so the caller learns whether metadata changed.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_81_FORMTYPES", "B1UP Manager: FormTypes", BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_81_CONDITION", "B1UP Manager: Conditions", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_FORMTYPES", "BOY_FORM", "FormType", 20, ref metadataChanges);

            // Keys are the numeric values of FormTypeCategory as strings, so a stored category
            // converts back to the enum.
            UserDefinedFieldsValidValues validValues = new UserDefinedFieldsValidValues
            {
                {Convert.ToInt32(FormTypeCategory.Administration).ToString(), "Administration"},
                {Convert.ToInt32(FormTypeCategory.Banking).ToString(), "Banking"},
                {Convert.ToInt32(FormTypeCategory.BusinessPartners).ToString(), "Business Partner"},
                {Convert.ToInt32(FormTypeCategory.Financials).ToString(), "Financials"},
                {Convert.ToInt32(FormTypeCategory.HumanResources).ToString(), "Human Resources"},
                {Convert.ToInt32(FormTypeCategory.Inventory).ToString(), "Inventory"},
                {Convert.ToInt32(FormTypeCategory.Mrp).ToString(), "MRP"},
                {Convert.ToInt32(FormTypeCategory.Production).ToString(), "Production"},
                {Convert.ToInt32(FormTypeCategory.PurchasingAp).ToString(), "Purchasing A/P"},
                {Convert.ToInt32(FormTypeCategory.SalesAr).ToString(), "Sales A/R"},
                {Convert.ToInt32(FormTypeCategory.SalesOpportunities).ToString(), "Sales Opportunities"},
                {Convert.ToInt32(FormTypeCategory.Service).ToString(), "Service"},
                {Convert.ToInt32(FormTypeCategory.Other).ToString(), "Other"}
            };
            // Numeric category field of size 11, restricted to those values and defaulting to
            // Other.
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_81_FORMTYPES", "BOY_CAT", "Category", 11, validValues, Convert.ToInt32(FormTypeCategory.Other).ToString(), true, ref metadataChanges);

            // Condition table fields; BOY_CONDITION holds up to 254 characters.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_NAME", "Name", 100, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_TYPE", "ObjectType", 20, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_CONDITION", "Condition", 254, ref metadataChanges);
        }
        #region Helper methods to make life easier
        /// <summary>
        /// Toggles a Y/N column by rewriting the data table's XML. If any row holds Y, every Y in
        /// that column becomes N; otherwise every N becomes Y. Example: rows Y, N, N all end as N,
        /// and a second call makes all three Y.
        /// </summary>
        public static void HandleSelectAll(B1Form eventForm, B1Grid grid, string colUid)
        {
            // Freezes the form while the whole table is reloaded; the UnFreeze below has to run
            // for it to redraw.
            eventForm.Freeze();

            B1DataTable data = grid.DataTable;
            string xml = data.SerializeAsXml(BoDataTableXmlSelect.dxs_DataOnly);
            // Matching on the column ID together with the value limits the replacement to cells of
            // colUid.
            string selectedForXml = "<ColumnUid>" + colUid + "</ColumnUid><Value>Y</Value>";
            string notSelectedForXml = "<ColumnUid>" + colUid + "</ColumnUid><Value>N</Value>";
            if (xml.Contains(selectedForXml))
            {
                Notification.StatusbarWarning(Translation.DeselectingData);
                xml = xml.Replace(selectedForXml, notSelectedForXml);
            }
            else
            {
                Notification.StatusbarWarning(Translation.SelectingData);
                xml = xml.Replace(notSelectedForXml, selectedForXml);
            }
            // Loads the edited XML back as data only, replacing all rows in one step.
            data.LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, xml);

            eventForm.UnFreeze();
            Notification.StatusbarClear();
        }

        public static void PopulateComboBoxAsInteger(B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription)
        {
            // The ignore entry is stored as "-999", so picking it maps back to IgnoreValueInteger.
            PopulateComboBox(f, uid, dataToFillIn, IgnoreValueInteger.ToString(), onlyShowDescription);
        }

        public static void PopulateComboBoxAsString(B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription)
        {
            PopulateComboBox(f, uid, dataToFillIn, IgnoreValueString, onlyShowDescription);
        }

        public static void PopulateComboBoxSpecialIgnoreYesNo(B1Form f, string uid)
        {
            // Fixed three-choice list keyed by -999 and the numeric BoYesNoEnum values, so the
            // selection can be cast to BoYesNoEnum or compared with the sentinel.
            Dictionary<string, string> validValues = new Dictionary<string, string>
            {
                { IgnoreValueInteger.ToString(), Translation.DoNotChangeThisField },
                { Convert.ToInt32(BoYesNoEnum.tYES).ToString(), Translation.YesChecked },
                { Convert.ToInt32(BoYesNoEnum.tNO).ToString(), Translation.NoUnchecked }
            };
            B1ComboBox cbx = f.ComboBoxes[uid];
            cbx.ExpandType = BoExpandType.et_DescriptionOnly;
            cbx.SetValidValues(validValues);
            // The combo starts on the ignore choice, so a field the user never touches stays
            // unchanged.
            cbx.SetDatasourceValue(IgnoreValueInteger);
        }

        /// <summary>
        /// Shared by the integer and string wrappers, which differ only in the ignore value passed
        /// in.
        /// </summary>
        private static void PopulateComboBox(B1Form f, string uid, Dictionary<string, string> dataToFillIn, string ignoreValue, bool onlyShowDescription)
        {
            B1ComboBox cbx = f.ComboBoxes[uid];
            if (onlyShowDescription)
            {
                cbx.ExpandType = BoExpandType.et_DescriptionOnly;
            }

            // The ignore entry goes in front, so "do not change" is listed first and can be
            // selected below.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(ignoreValue, Translation.DoNotChangeThisField), ref dataToFillIn);
            cbx.SetValidValues(dataToFillIn);
            cbx.SetDatasourceValue(ignoreValue);
        }
        #endregion
    }
}
