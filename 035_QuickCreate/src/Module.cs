/*
 * Hooks quick-create dialogs into the client's forms and declares the tables, fields, menu entry
 * and event filter they rely on. The ModuleAdapter setup overrides declare three user tables and
 * their fields, create default data, add the configuration menu entry and register key-down events
 * for a fixed list of form types. EventItem then reads the configuration on every item event. When
 * the key with character code 35 is pressed before the action and the form's code and name fields
 * are empty, it opens the business partner or item quick-create form, passing the event form's
 * UniqueID. Errors while opening are shown in the status bar and logged, not rethrown.
 */
using System;
using System.Linq;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using QuickCreate.View;
using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SAPbobsCOM;
using SAPbouiCOM;

namespace QuickCreate
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Usage counter that ReportFeedback sends as a summed entry; its partner field below is
        /// the item counterpart.
        /// </summary>
        internal static int FeedbackUseOfBusinessPartner;
        internal static int FeedbackUseOfItem;

        public Module(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Builds the usage report for module BOY_23. Entries are added only once
        /// BusinessPartnerFieldsController has cached its fields; before that the module goes out
        /// with no entries.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            var module = new FeedbackModule("BOY_23", "Quick Create");

            if (BusinessPartnerFieldsController.IsCached)
            {
                // Counts customized fields as those whose Position is not 999; with positions 1, 2
                // and 999 the entry is 2.
                module.AddEntry(new ModuleEntry(
                    "Business Partner Customizations",
                    BusinessPartnerFieldsController.GetBpFields().Where(c => c.Position != 999).Count(),
                    Operation.Set));
                module.AddEntry(new ModuleEntry("Use Of Business Partner", FeedbackUseOfBusinessPartner, Operation.Sum));
                module.AddEntry(new ModuleEntry("Use Of Item", FeedbackUseOfItem, Operation.Sum));
            }

            return module;
        }

        /// <summary>
        /// Decides whether the focused code or name field is empty enough to start quick create.
        /// Forms "134" and "150" first test the visible edit-text values; if neither test passes,
        /// the break falls through to the data-source test shared by all forms.
        /// </summary>
        private static bool ShouldReact(B1ItemEvent pVal, B1Form eventForm, string codeItemUid, string nameItemUid)
        {
            switch (pVal.FormTypeEx)
            {
                case "134":
                case "150":
                    // Case 1: the event is on the code field and both visible values are empty, so
                    // nothing has been typed yet.
                    if (pVal.ItemUID == codeItemUid && string.IsNullOrEmpty(eventForm.EditTexts[codeItemUid].ValueAsString) && string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].ValueAsString))
                    {
                        return true;
                    }

                    // Case 2: on the name field only the name must be empty, so a typed code with
                    // a blank name still triggers.
                    if (pVal.ItemUID == nameItemUid && string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].ValueAsString))
                    {
                        return true;
                    }

                    break;
            }

            // Fallback for every form type: the event must be on the code or name field and both
            // bound data-source values must be empty. On form "134", pressing the key in the code
            // field while the name shows text fails case 1, but can still return true here if both
            // data sources are empty.
            if (pVal.ItemUID == codeItemUid || pVal.ItemUID == nameItemUid)
            {
                if (string.IsNullOrEmpty(eventForm.EditTexts[codeItemUid].GetDataSourceValueAsString()) && string.IsNullOrEmpty(eventForm.EditTexts[nameItemUid].GetDataSourceValueAsString()))
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Base handling runs first. The configuration is fetched on each event, and a null
        /// configuration turns off both quick-create kinds. The business partner block and the item
        /// block are checked independently, so one event can reach both.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            var configuration = ConfigurationController.GetConfiguration();
            if (configuration == null)
            {
                return;
            }

            if (configuration.QuickCreateBp != null && configuration.QuickCreateBp.Use)
            {
                // Each form type maps to the UIDs of its code and name edit texts, the card type
                // the new partner defaults to, and which partner types the dialog may offer.
                switch (pVal.FormTypeEx)
                {
                    case "134":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "5",
                            "7",
                            BoCardTypes.cCustomer,
                            AllowedBusinessPartnerTypes.All);
                        break;

                    case "651":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "9",
                            "9",
                            BoCardTypes.cLid,
                            AllowedBusinessPartnerTypes.All);
                        break;

                    case "60110":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "14",
                            "79",
                            BoCardTypes.cCustomer,
                            AllowedBusinessPartnerTypes.OnlyCustomers);
                        break;

                    case "60150":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "48",
                            "49",
                            BoCardTypes.cCustomer,
                            AllowedBusinessPartnerTypes.OnlyCustomers);
                        break;

                    case "60126":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "2",
                            "4",
                            BoCardTypes.cCustomer,
                            AllowedBusinessPartnerTypes.OnlyCustomers);
                        break;

                    case "320":
                        OpenQuickCreateBusinessPartner(
                            pVal,
                            eventForm,
                            "9",
                            "11",
                            BoCardTypes.cCustomer,
                            AllowedBusinessPartnerTypes.LeadsAndCustomers);
                        break;

                    case "170":
                        // Option button "56" selected means customers; otherwise the dialog is
                        // limited to suppliers.
                        if (eventForm.OptionBtns["56"].Selected)
                        {
                            OpenQuickCreateBusinessPartner(
                                pVal,
                                eventForm,
                                "5",
                                "32",
                                BoCardTypes.cCustomer,
                                AllowedBusinessPartnerTypes.OnlyCustomers);
                        }
                        else
                        {
                            OpenQuickCreateBusinessPartner(
                                pVal,
                                eventForm,
                                "5",
                                "32",
                                BoCardTypes.cSupplier,
                                AllowedBusinessPartnerTypes.OnlySuppliers);
                        }
                        break;

                    case "426":
                        // Here the test is reversed: option button "57" selected means suppliers,
                        // anything else means customers.
                        if (eventForm.OptionBtns["57"].Selected)
                        {
                            OpenQuickCreateBusinessPartner(
                                pVal,
                                eventForm,
                                "5",
                                "32",
                                BoCardTypes.cSupplier,
                                AllowedBusinessPartnerTypes.OnlySuppliers);
                        }
                        else
                        {
                            OpenQuickCreateBusinessPartner(
                                pVal,
                                eventForm,
                                "5",
                                "32",
                                BoCardTypes.cCustomer,
                                AllowedBusinessPartnerTypes.OnlyCustomers);
                        }
                        break;

                    default:
                        // Form types without their own case fall through to the document checks,
                        // which all use code field "4" and name field "54".
                        if (pVal.IsFormTypeSalesDocument)
                        {
                            switch (pVal.FormTypeEx)
                            {
                                // Form types "149" and "139" also allow leads; every other sales
                                // document allows only customers.
                                case "149":
                                case "139":
                                    OpenQuickCreateBusinessPartner(
                                        pVal,
                                        eventForm,
                                        "4",
                                        "54",
                                        BoCardTypes.cCustomer,
                                        AllowedBusinessPartnerTypes.LeadsAndCustomers);
                                    break;

                                default:
                                    OpenQuickCreateBusinessPartner(
                                        pVal,
                                        eventForm,
                                        "4",
                                        "54",
                                        BoCardTypes.cCustomer,
                                        AllowedBusinessPartnerTypes.OnlyCustomers);
                                    break;
                            }
                        }
                        else if (pVal.IsFormTypePurchaseDocument)
                        {
                            OpenQuickCreateBusinessPartner(
                                pVal,
                                eventForm,
                                "4",
                                "54",
                                BoCardTypes.cSupplier,
                                AllowedBusinessPartnerTypes.OnlySuppliers);
                        }
                        break;
                }
            }

            if (configuration.QuickCreateItem != null && configuration.QuickCreateItem.Use)
            {
                switch (pVal.FormTypeEx)
                {
                    case "150":
                        // The item form uses the same key, add-mode and empty-field gate as the
                        // business partner path, on fields "5" and "7".
                        if (IsEndPressedInAddMode(pVal) && ShouldReact(pVal, eventForm, "5", "7"))
                        {
                            OpenQuickCreateItem(eventForm);
                        }
                        break;
                    default:
                        // In documents, the item dialog is opened from matrix "38", column "1".
                        // Unlike the business partner path, it also runs in OK and update mode, so
                        // lines can be added to documents that already exist.
                        if (pVal.IsFormTypePurchaseDocument || pVal.IsFormTypeSalesDocument)
                        {
                            if (pVal.IsFormModeAdd || pVal.IsFormModeOK || pVal.IsFormModeUpdate)
                            {
                                try
                                {
                                    // All five conditions are required: before the action, matrix
                                    // "38", a key-down event, column "1" and character code 35.
                                    if (pVal.BeforeAction && pVal.ItemUID == "38" && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.ColUID == "1" && pVal.CharPressed == 35)
                                    {
                                        OpenQuickQreateItemFromDocumentsMatrix(pVal, eventForm);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Notification.StatusbarError(string.Format("Error loading Quick Create Item ({0})", ex.Message), BoMessageTime.bmt_Medium);
                                    Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", ex));
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// GetLineData loads the event row into the matrix's data source before column "1" is read;
        /// without it the value would not reflect the pressed row. The form opens only for a row
        /// whose column "1" is empty, so a filled line is left alone.
        /// </summary>
        private static void OpenQuickQreateItemFromDocumentsMatrix(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["38"];
            matrix.GetLineData(pVal.Row);

            if (matrix.Columns["1"].GetDataSourceValueAsString() == string.Empty)
            {
                QuickCreateItemForm.OpenForm(eventForm.UniqueID);
            }
        }

        /// <summary>
        /// Opens the dialog only when IsEndPressedInAddMode and ShouldReact both pass for the given
        /// code and name UIDs. Opening errors are shown and logged instead of rethrown.
        /// </summary>
        private static void OpenQuickCreateBusinessPartner(B1ItemEvent pVal, B1Form eventForm, string bpCodeEditTextUid, string bpNameEditTextUid, BoCardTypes defaultCardType, AllowedBusinessPartnerTypes allowedBusinessPartnerTypes)
        {
            if (IsEndPressedInAddMode(pVal) && ShouldReact(pVal, eventForm, bpCodeEditTextUid, bpNameEditTextUid))
            {
                try
                {
                    QuickCreateBusinessPartnerForm.OpenForm(eventForm.UniqueID, defaultCardType, allowedBusinessPartnerTypes);
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(string.Format("Error loading Quick Create BP ({0})", ex.Message), BoMessageTime.bmt_Medium);
                    Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", ex));
                }
            }
        }

        /// <summary>
        /// Opens the item dialog with the event form's UniqueID; errors are handled the same way as
        /// for business partners.
        /// </summary>
        private static void OpenQuickCreateItem(B1Form eventForm)
        {
            try
            {
                QuickCreateItemForm.OpenForm(eventForm.UniqueID);
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(string.Format("Error loading Quick Create Item ({0})", ex.Message), BoMessageTime.bmt_Medium);
                Log.WriteDefaultLogEntry(string.Format("Error in quick create: {0}", ex));
            }
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The menu UID BOY_23_QCCONF is the one ConfigurationForm.EventMenu reacts to by
            // opening the configuration form.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_23_QCCONF", Translation.QuickCreateConfiguration);
        }

        public override void SetupData()
        {
            base.SetupData();

            // Default business partner field data is created first. GetConfiguration is then
            // called with its return value ignored.
            BusinessPartnerFieldsController.CreateDefaultData();
            ConfigurationController.GetConfiguration();
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Key-down is the only event type registered for the client's form types, so those
            // forms reach EventItem only through key presses. The list covers the form types
            // EventItem handles explicitly, plus document form types served by its default branch.
            base.EventFilter.Add(
                BoEventTypes.et_KEY_DOWN,
                new[]
                {
                    "134",
                    "651",
                    "60110",
                    "60126",
                    "60150",
                    "320",
                    "150",
                    "60091",
                    "65300",
                    "65308",
                    "140",
                    "139",
                    "180",
                    "179",
                    "149",
                    "133",
                    "60090",
                    "60092",
                    "65309",
                    "65301",
                    "141",
                    "540000988",
                    "142",
                    "181",
                    "182",
                    "143",
                    "170",
                    "426"
                }
            );

            // The remaining registrations cover the add-on's own forms: BOY_23_01, BOY_23_02,
            // BOY_23_BPCF and the configuration form.
            base.EventFilter.Add(
                BoEventTypes.et_COMBO_SELECT,
                new[]
                {
                    "BOY_23_01"
                }
            );

            // Item-pressed on ConfigurationForm.FormType is needed for ConfigurationForm to see
            // its OK button and the customize button.
            base.EventFilter.Add(
                BoEventTypes.et_ITEM_PRESSED,
                new[]
                {
                    "BOY_23_01",
                    "BOY_23_02",
                    ConfigurationForm.FormType,
                    "BOY_23_BPCF"
                }
            );

            base.EventFilter.Add(
                BoEventTypes.et_CLICK,
                new[]
                {
                    ConfigurationForm.FormType,
                    "BOY_23_BPCF"
                }
            );

            base.EventFilter.Add(
                BoEventTypes.et_VALIDATE,
                new[]
                {
                    "BOY_23_02"
                }
            );

            base.EventFilter.Add(
                BoEventTypes.et_RIGHT_CLICK,
                new[]
                {
                    "BOY_23_02",
                    "BOY_23_01"
                }
            );

            // A second combo-select registration, made through a separate Add call, covers
            // BOY_23_02.
            base.EventFilter.Add(
                BoEventTypes.et_COMBO_SELECT,
                new[]
                {
                    "BOY_23_02"
                }
            );


            return base.EventFilter;
        }

        /// <summary>
        /// Declares three tables without objects: one for configuration flags, one for business
        /// partner field customizations and one for XML hash rows. The ref flag lets each Add
        /// report metadata changes.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add(
                "BOY_23_QCCFG",
                "Quick Create configuration",
                BoUTBTableType.bott_NoObject,
                ref metadataChanges);

            UserDefinedTables.Add(
                "BOY_23_QCCBF",
                "Quick Create Cust. Bp Fields",
                BoUTBTableType.bott_NoObject,
                ref metadataChanges);

            UserDefinedTables.Add(
                "BOY_23_QCXH",
                "Quick Create XML hash",
                BoUTBTableType.bott_NoObject,
                ref metadataChanges);

        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // The configuration flags are one-character alpha fields. ConfigurationForm treats
            // only "Y" as on, so the defaults leave business partner and item quick create enabled
            // and the both-address option off.
            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCCFG",
                "BOY_UCCBP",
                "Use QC BP",
                1,
                "Y",
                false,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCCFG",
                "BOY_BP_UBTANDST",
                "Use QC BP - Both BT and ST",
                1,
                "N",
                true,
                ref metadataChanges);


            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCCFG",
                "BOY_UCCITM",
                "Use QC Item",
                1,
                "Y",
                false,
                ref metadataChanges);

            // Field customization rows hold an item UID of up to 10 characters, a numeric position
            // of size 3 and a field name of up to 20 characters. ReportFeedback counts only rows
            // whose Position is not 999.
            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCCBF",
                "BOY_ITEMUID",
                "Item Uid",
                10,
                string.Empty,
                false,
                ref metadataChanges);

            UserDefinedFields.AddNumeric(
                "BOY_23_QCCBF",
                "BOY_POSITION",
                "Position",
                3,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCCBF",
                "BOY_UDF",
                "Udf",
                20,
                string.Empty,
                false,
                ref metadataChanges);

            // XML hash columns hold a language of up to 3 characters and a database name and hash
            // of up to 254 each; these calls use the overload without a default value.
            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCXH",
                "BOY_XMLLI",
                "Language",
                3,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCXH", 
                "BOY_DBNAME",
                "Database Name",
                254,
                ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "BOY_23_QCXH", 
                "BOY_XMLHASH",
                "Xml Hash",
                254,
                ref metadataChanges);

        }

        /// <summary>
        /// All three conditions are required: the event is before the action, the form is in add
        /// mode and the character code is 35. The event type itself is not checked here.
        /// </summary>
        private static bool IsEndPressedInAddMode(B1ItemEvent pVal)
        {
            return pVal.BeforeAction && pVal.IsFormModeAdd && pVal.CharPressed == 35;
        }
    }
}
