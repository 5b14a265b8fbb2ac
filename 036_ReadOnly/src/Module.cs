/*
 * Connects the read-only feature to the add-on host by overriding its event hooks and setup steps.
 * Item events go straight to ReadOnlyCheckController. Data loads, two menu actions and add-on form
 * loads reapply all rules through the same controller. Super users get a right-click entry that
 * opens the configuration form for the current form. Setup creates the rule table and its fields,
 * and SetupEventFilter subscribes to events based on the current user's rules at the time it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Control;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using SAPbouiCOM;
using BoEventTypes = SAPbouiCOM.BoEventTypes;

namespace ReadOnly
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Uid of the hidden edit text that ReadOnlyCheckController adds to forms to take focus.
        /// </summary>
        public const string DummyToFocus = "BOYX_A2_DU";

        public Module(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            ReadOnlyCheckController.CheckReadOnlyFields(pVal, eventForm);
        }

        #region ReportFeedback

        /// <summary>
        /// Builds usage figures. counter maps each distinct form type to its number of rules, and
        /// the first entry reports how many distinct form types there are. systemform counts
        /// distinct form types that IsSystemForm rejects. Convert.ToInt32 rounds halves to even:
        /// counts of 2 and 3 average 2.5 and report 2, while 3 and 4 average 3.5 and report 4.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            int averageItemCount = 0;
            int maxItemCount = 0;
            int systemform = 0;
            Dictionary<string, int> counter = new Dictionary<string, int>();

            List<Model.Config> configurations = ConfigurationController.GetConfigurations();

            foreach (Model.Config config in configurations)
            {
                if (!counter.ContainsKey(config.FormType))
                {
                    if (!SystemFormController.IsSystemForm(config.FormType))
                        systemform++;
                    counter.Add(config.FormType, 1);
                }
                else
                    counter[config.FormType]++;
            }

            // Average and Max throw on an empty sequence, so both stay 0 when there are no rules.
            if (counter.Count > 0)
            {
                averageItemCount = Convert.ToInt32(counter.Values.Average());
                maxItemCount = counter.Values.Max();
            }

            FeedbackModule feedbackModule = new FeedbackModule("BOY_A2", "Make Items Read Only");

            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", counter.Count, Operation.Sum));
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations on add-on windows", systemform, Operation.Sum));
            feedbackModule.AddEntry(new ModuleEntry("Average Item count", averageItemCount, Operation.Sum));
            feedbackModule.AddEntry(new ModuleEntry("Max Item count", maxItemCount, Operation.Sum));

            return feedbackModule;
        }

        #endregion

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Before the click, the entry is added for super users only; after the click, the
            // entry is removed for every user.
            if (pVal.BeforeAction)
            {
                if (SBO.Enviroment.UserInformation.CurrentUser.IsSuperUser)
                {
                    string formType = eventForm.TypeEx;
                    // Form types "169" and "0", and any type starting with "-", get no entry.
                    switch (formType)
                    {
                        case "169":
                        case "0":
                            return;
                    }

                    //Only a selection of relevant windows will have the right-click context menu available
                    if (!formType.StartsWith("-"))
                    {
                        string addonPath = AddonData.GetAddonResourceFolder();
                        // The menu icon is a bitmap read from the add-on's resource folder.
                        string imagePath = $"{addonPath}\\make_read_only.bmp";

                        B1MenuItem menu = RightClickController.GetRightClickMenuItemParent();
                        menu.AddMenuItem(MenuItems.MakeReadOnly, LRF.Translation.MakeItemsReadOnly, imagePath);
                    }
                }
            }
            else
                B1MenuItem.RemoveMenuItem(MenuItems.MakeReadOnly);
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            // Only a successful data load reapplies the rules.
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                ReadOnlyCheckController.CheckReadOnlyOnModeChange(eventForm);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // After either of these two menu actions runs, all rules are reapplied to the
                // form.
                case "1282":
                case "1281":
                    if (pVal.BeforeAction == false)
                    {
                        ReadOnlyCheckController.CheckReadOnlyOnModeChange(eventForm);
                    }
                    break;
                case MenuItems.MakeReadOnly:
                    if (pVal.BeforeAction == false)
                    {
                        // Opens the configuration form for the form on which the right-click entry
                        // was chosen.
                        View.ConfigurationForm.OpenForm(eventForm);
                    }
                    break;
            }
        }

        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);

            // Add-on forms with at least one rule for the current user are locked as soon as they
            // load.
            if (pVal.EventType == ExternalEventType.AddonFormLoaded)
            {
                List<Model.Config> configurations = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, SBO.Enviroment.UserInformation.CurrentUser.Username);

                if (configurations.Count != 0)
                {
                    ReadOnlyCheckController.DisableItems(eventForm);
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Creates the rule table as a no-object user table; metadataChanges is passed by
            // reference so the add call can report what it changed.
            SBO.DI.Metadata.UserDefinedTables.Add(Tables.ReadOnly.Uid, "Read Only Configurations", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedTables table = new SBO.DI.Metadata.UserDefinedTables(Tables.ReadOnly.Uid);

            // The sizes limit what can be stored: item uids up to 10 characters, form types up to
            // 20 and categories up to 30. The three mode flags are one character with a default of
            // "N".
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.ItemUid, "Item uid", 10, ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.FormType, "Form type", 20, ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.Add, "Use in add mode", 1, "N", false, ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.Ok, "Use in ok mode", 1, "N", false, ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.Find, "Use in find mode", 1, "N", false, ref metadataChanges); //OK
            table.AddFieldText(Tables.ReadOnly.Fields.Users, "Users", ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.UserSettings, "User settings", 1, "0", true, ref metadataChanges); //OK
            table.AddFieldAlphaRegular(Tables.ReadOnly.Fields.Category, "Category", 30, ref metadataChanges); //OK
        }

        /// <summary>
        /// Rebuilds the filter from scratch on each call. Menu clicks and the configuration form's
        /// events are always subscribed, and right click on every form only for super users. Item,
        /// load and data-load events are limited to the form types in this user's rules.
        /// Form-visible is limited to those types starting with "UDO", and only when the client
        /// supports it. A user with no rules gets none of these events.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);

            if (UserInformation.CurrentUser.IsSuperUser)
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK);

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK, "BOY_A2_CONF");
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, "BOY_A2_CONF");
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "BOY_A2_CONF");
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, "BOY_A2_CONF");

            List<string> usedFormTypes = ConfigurationController.GetUsedFormTypes(UserInformation.CurrentUser.Username);
            if (usedFormTypes.Count > 0)
            {
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_GOT_FOCUS, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, usedFormTypes.ToArray());
                EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, usedFormTypes.ToArray());

                if (SboVersion.IsEventFormVisibleSupported())
                    EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_VISIBLE, usedFormTypes.Where(x => x.ToUpperInvariant().StartsWith("UDO")).ToArray());

                EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, usedFormTypes.ToArray());
            }

            return EventFilter;
        }
    }
}
