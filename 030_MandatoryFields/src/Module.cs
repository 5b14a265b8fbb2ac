/*
 * Plugs the mandatory-fields feature into the add-on framework. It declares the header and lines
 * tables, their fields and the master-data UDO, and registers the config menu item, the help text
 * and the event filter. SetupEventFilter adds form-level events only for the form types of active
 * configurations that apply to the current user, so the configurations decide which events reach
 * the handlers. Item and external events colour mandatory fields when a form loads or a UDO form
 * becomes visible. Item and form-data events run the mandatory checks, and right-click offers
 * making a field mandatory on the fly. EventUpgrade may run the form-type migration, depending on
 * the version comparison.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MandatoryFields.Control;
using MandatoryFields.Model;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using BoEventTypes = SAPbouiCOM.BoEventTypes;

namespace MandatoryFields {
    #region Module

    public class Module : ModuleAdapter {
        /// <summary>
        /// This is one flag for the whole module, shared by every UDO form. It flips on each
        /// qualifying UDO visible event, and it starts true, so the first event of each pair is
        /// skipped and the second one colours the form.
        /// </summary>
        private bool _firstEvent = true;

        public Module(AddonData addonData) : base(addonData) { }


        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);

            String formTypeEx = pVal.FormTypeEx;

            //We do not do anything on these forms, as it seems they lock self ability to check the same row loads twice

            if (formTypeEx == "0" || formTypeEx == "169" || formTypeEx == "198")
                return;

            // System forms that are not UDO forms are coloured after their load event. Add-on
            // forms are coloured in EventExternal instead.
            if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.AfterAction) && B1Form.IsSystemForm(formTypeEx, eventForm)) {
            MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, formTypeEx);
            } else if (pVal.FormTypeEx.StartsWith("UDO") && (pVal.IsUdoFormVisible(EventState.BeforeAction) || pVal.IsUdoFormVisible(EventState.AfterAction))) {

                // The skipped event returns before CheckMandatoryFields, so no check runs for that
                // event either.
                if (_firstEvent) {
                    _firstEvent = false;
                    return;
                }

                _firstEvent = true;
                MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, formTypeEx);
            }
        
            //Handles checks
            MandatoryFieldCheckController.CheckMandatoryFields(pVal, eventForm);
        }

        /// <summary>
        /// Builds usage statistics from all stored configurations, whether active or not.
        /// </summary>
        public override FeedbackModule ReportFeedback() {
            FeedbackModule toReturn = new FeedbackModule("BOY_MANDATORY", "Mandatory Fields");

            MandatoryFieldConfigurationCollection configurations = ConfigurationController.GetConfigurations();

            int warningOnlyCount = configurations.Count(c => c.WarningOnly);
            // A default Color has an ARGB value of 0. Any configuration whose MarkWithColor is not
            // 0 counts as using colour.
            int usingColorCount = configurations.Count(c => c.MarkWithColor != new Color().ToArgb());
            int avgLines = 0;
            int maxLines = 0;

            // This guard keeps Average and Max off an empty list, where they would throw. The
            // average still includes configurations with zero lines. For example, line counts 2, 0
            // and 5 give 2.33, which Convert.ToInt32 rounds to 2, and the maximum is 5.
            if (configurations.Any(c => c.MandatoryFields.Count != 0)) {
                avgLines = Convert.ToInt32(configurations.Average(c => c.MandatoryFields.Count()));
                maxLines = configurations.Max(x => x.MandatoryFields.Count);
            }

            toReturn.AddEntry(new ModuleEntry("Number of configurations", configurations.Count()));
            // Counts configurations whose form type SystemFormController does not treat as a
            // system form.
            toReturn.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configurations.Count(c => !SystemFormController.IsSystemForm(c.FormType))));
            toReturn.AddEntry(new ModuleEntry("Average Lines", avgLines));
            toReturn.AddEntry(new ModuleEntry("Max Lines", maxLines));
            toReturn.AddEntry(new ModuleEntry("Warning Only Count", warningOnlyCount));
            toReturn.AddEntry(new ModuleEntry("Using Color Count", usingColorCount));

            return toReturn;
        }

        /// <summary>
        /// Add-on forms get their colouring here when they report being loaded, because EventItem
        /// colours only system forms on load.
        /// </summary>
        public override void EventExternal(ExternalEvent pVal, SBO.UI.B1Form eventForm) {
            base.EventExternal(pVal, eventForm);

            String formTypeEx = eventForm.TypeEx;

            if (pVal.EventType == ExternalEventType.AddonFormLoaded && !B1Form.IsSystemForm(formTypeEx, eventForm))
                MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, formTypeEx);
        }

        /// <summary>
        /// The filter subscribes right-click on all forms only for superusers, so other users get
        /// this option only on the config form.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, SBO.UI.B1Form eventForm) {
            base.EventRightClick(pVal, eventForm);

            RightClickOnTheFlyController.ShowMakeMandatoryOnTheFlyOption(pVal, eventForm, base.AddonData);
        }

        public override void EventFormData(B1FormDataEvent pVal, SBO.UI.B1Form eventForm) {
            base.EventFormData(pVal, eventForm);

            // Form type 60110 is left out entirely; every other form type falls through to the
            // check.
            switch (pVal.FormTypeEx) {
                case "60110":
                    return; //return without doing anything;
            }


            // The check runs only in the before-action phase of add and update, which comes ahead
            // of the record being written.
            if ((pVal.EventType == BoEventTypes.et_FORM_DATA_UPDATE || pVal.EventType == BoEventTypes.et_FORM_DATA_ADD)) {
                if(pVal.BeforeAction)
                    MandatoryFieldCheckController.DoCheckOnDataAddAndUpdate(pVal, eventForm);
            }
        }

        #region Setup

        /// <summary>
        /// Registers BOY_MANDATORY as a master-data UDO. It is searchable by Code, form type and
        /// description, and its lines come from the BOY_MANDATORY_LINES table, so both tables must
        /// exist.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges) {
            base.SetupUDO(ref metadataChanges);


            UserDefinedObjectsSearchFields fields = new UserDefinedObjectsSearchFields {
                {"Code", "Code"}, 
                {"U_BOY_FTEX", "FormType"}, 
                {"U_BOY_DESC", "Description"}
            };

            UserDefinedObjectsLines lines = new UserDefinedObjectsLines  {{"BOY_MANDATORY_LINES", String.Empty}};

            UserDefinedObjects.AddMasterDataUdo(
                "BOY_MANDATORY",
                "Mandatory Fields: Config",
                "BOY_MANDATORY", false, true, false, fields, lines, ref metadataChanges);

            GC.Collect();

        }

        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges) {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            Version versionThatMovedFormTypeToUdf = new Version(5, 2, 0, 0);

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, versionThatMovedFormTypeToUdf))
                MigrationController.ConvertOldSettingsToUserSpecific();
        }

        /// <summary>
        /// The header fields hold one configuration per form. The lines fields hold one item, or
        /// one matrix column, per row.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges) {

            // Setup the master data UDT
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_CATE", "Category", 30, ref metadataChanges);
            // The one-character fields get defaults: add and update checks Y, warning-only N, user
            // setting 0 and active Y. The Add/Update Uid defaults to "1".
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_ADD", "Check Add", 1,"Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_UPD", "Check Update", 1,"Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_WAR", "Warning only", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_AUID", "Add/Update Uid", 10, "1", true, ref metadataChanges);
            // Holds the form type that configurations are matched on. Rows stored before the
            // migration had it empty, and the migration fills it from Code.
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_FTEX", "Formtype Ex", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_MANDATORY", "BOY_USR", "Users", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_USRS", "Usersettings", 1, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_ISAC", "Active", 1, "Y", true, ref metadataChanges);
            // This BOY_COL is numeric and belongs to the header table. The lines table has its own
            // alphanumeric BOY_COL for a column UID.
            UserDefinedFields.AddNumeric("BOY_MANDATORY", "BOY_COL", "Indicator Color", ref metadataChanges);
		

            //Setup the lines UDT
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_UID", "Item UID", 10, ref metadataChanges);
            // BOY_COL holds the column UID inside the item named by BOY_UID.
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_COL", "Column UID", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_EMPT", "Empty value", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_ILR", "Ignore last row", 1,"Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_CATE", "Category", 30, ref metadataChanges);
        }

        public override void SetupMenuItems() {
            base.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_MANDATORY_CONFIG", LRF.Translation.MandatoryFieldsConfiguration);
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            // Header and lines use the master-data and master-data-lines types, which the
            // master-data UDO in SetupUDO pairs together.
            UserDefinedTables.Add("BOY_MANDATORY", "Mandatory Fields: Header", BoUTBTableType.bott_MasterData, ref metadataChanges);
            UserDefinedTables.Add("BOY_MANDATORY_LINES", "Mandatory Fields: Lines", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
        }

        public override AddonEventFilter SetupEventFilter() {

                // The filter is cleared first, so each call rebuilds it from the current user and
                // configurations.
                EventFilter.Reset();
                EventFilter.Add(BoEventTypes.et_MENU_CLICK, new string[0]);

                // A superuser gets right-click on every form; for everyone else, right-click is
                // added further down only for the config form.
                if(UserInformation.CurrentUser.IsSuperUser)
                    EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, new string[0]);

                //Addon windows
                EventFilter.Add(BoEventTypes.et_MATRIX_LOAD, new[] {"BOY_MANDATORY_CONFIG"});
                EventFilter.Add(BoEventTypes.et_CLICK, new[] {"BOY_MANDATORY_CONFIG"});
                EventFilter.Add(BoEventTypes.et_VALIDATE, new[] {"BOY_MANDATORY_CONFIG", "BOY_MANDATORY_IE"});
                EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "BOY_MANDATORY_CONFIG", "BOY_MANDATORY_IE" });
                EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, new[] { "BOY_MANDATORY_CONFIG" });
                EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, new[]{"BOY_MANDATORY_CONFIG"});
                EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, new[]{"BOY_MANDATORY_CONFIG"});
                EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, new[]{"BOY_MANDATORY_CONFIG"});
                EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, new[]{"BOY_MANDATORY_CONFIG"});

                //All forms
                List<string> usedFormTypes = MandatoryFields.Control.ConfigurationController.GetConfigurations().GetUsedFormTypes(UserInformation.CurrentUser.Username);
                // Form-type events are registered only when at least one active configuration
                // applies to the current user. The list is already free of duplicates.
                if (usedFormTypes.Count > 0) {
                    EventFilter.Add(BoEventTypes.et_FORM_LOAD, usedFormTypes.ToArray());
                // FORM_VISIBLE is added only where the SBO version supports it, and only for form
                // types starting with "UDO" in any case. It feeds the UDO branch of EventItem.
                if(SboVersion.IsEventFormVisibleSupported())
                    EventFilter.Add(BoEventTypes.et_FORM_VISIBLE, usedFormTypes.Where(x => x.ToUpperInvariant().StartsWith("UDO")).ToArray());

                    // Item-pressed events reach CheckMandatoryFields through EventItem. Data add
                    // and update events reach DoCheckOnDataAddAndUpdate through EventFormData.
                    EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, usedFormTypes.ToArray());
                    EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, usedFormTypes.ToArray());
                    EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, usedFormTypes.ToArray());
                }

                return EventFilter;
        }

        /// <summary>
        /// Adds one help entry to the config form. It attaches to item BOY_16 and explains when the
        /// Add/Update Uid must differ from the usual "1", with a link to the matching e-learning
        /// page.
        /// </summary>
        public override System.Collections.Generic.List<SBO.QuariFen.Model.HelpButtonEntry> SetupHelpButtons() {
            SBO.QuariFen.Model.HelpButtonEntry entry = new SBO.QuariFen.Model.HelpButtonEntry("BOY_MANDATORY_CONFIG");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("This field allows you to define which item is the Add / Update button of the configured form.");
            sb.AppendLine("");
            sb.AppendLine("Throughout SAP Business One almost every Add/Update is '1', but in a few special cases (Employee Master Data, Service Calls, Customer Equipment Card and Service Contract among other) the Add/Update button have special item Uids.");
            sb.AppendLine("");
            sb.AppendLine("If you use mandatory fields on an other add-on window it is likely that you need to change the UID");

            entry.HelpButtonItems.Add(new SBO.QuariFen.Model.HelpButtonItem("BOY_16", "Add / Update Uid", sb.ToString(), "http://service.vendor.example/education/b1-usability-package/e-learning/mandatory-fields/#c4440", string.Empty));

            return new System.Collections.Generic.List<SBO.QuariFen.Model.HelpButtonEntry>{entry};
        } 

        #endregion
    }
    #endregion
}
