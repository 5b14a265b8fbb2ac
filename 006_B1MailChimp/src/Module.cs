/*
 * Registers the add-on's module with the host framework. This covers its five forms, the two user
 * tables and their fields, the menu items, the permission tree, the event filter, the help-button
 * text and the usage feedback. The fields added in SetupFields belong to the tables that
 * SetupTables creates, and ConfigurationController reads the BOY_18_CONFIG table. The three static
 * counters are reported as feedback entries with Operation.Sum. When the license status is not
 * Valid, the menu items are removed after the base license check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using Metadata = SBO.DI.Metadata;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.Feedback.Control;
using B1MailChimp.Control;
using B1MailChimp.View;

namespace B1MailChimp
{
    public class Module:ModuleAdapter
    {
        public Module(AddonData addonData)
            : base(addonData)
        {
            ModuleForms.Add(new BusinessPartnerForm(addonData));
            ModuleForms.Add(new PropertiesForm(addonData));
            ModuleForms.Add(new ConfigurationForm(addonData));
            ModuleForms.Add(new ReportForm(addonData));
            ModuleForms.Add(new AddSubscribersForm(addonData));
        }
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            // These are plain tables with Code and Name, and ConfigurationController reads the
            // configuration by its Code "Setup".
            Metadata.UserDefinedTables.Add("BOY_18_CONFIG", "B1 MailChimp Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_18_MERGETAGS", "B1 MailChimp Merge Tags", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            // These Y/N valid values are shared by every flag field below, and each of those
            // fields defaults to "N".
            var validValuesYesNo = new Metadata.UserDefinedFieldsValidValues()
                                       {
                                           {"Y", SboTranslation.Yes},
                                           {"N", SboTranslation.No}
                                       };
            // Adds two one-character Y/N flags to OCPR.
            Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_18_BOUNCE", "B1Mailchimp Bounce", 1,
                                                       validValuesYesNo, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_18_UNSUB", "B1Mailchimp Unsubscribed", 1,
                                                       validValuesYesNo, "N", true, ref metadataChanges);

            // The API key holds up to 254 characters. BOY_18_SECURE is a Y/N field that
            // ConfigurationController reads and writes as a bool.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_APIKEY", "Api Key", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_SECURE", "Secure connection", 1, validValuesYesNo, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_CONFID", "Conf id", 100, ref metadataChanges);
            
            // Each BOY_18_MERGETAGS row stores a list, a table name, a field name and a merge tag.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_LIST", "List", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_FIELD", "Field", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_TABLE", "Table", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_MERGETAG", "Merge Tag", 30, ref metadataChanges);
        }
        public const string ProductIdentifier = "BOY_MAILCHIMP";

        public override FeedbackModule ReportFeedback()
        {
            var f = new FeedbackModule(ProductIdentifier, "B1 MailChimp");
            // This loads and caches the configuration. If the Setup row cannot be read, the
            // exception ends the feedback report.
            var config = ConfigurationController.GetConfiguration();
            f.AddEntry(new ModuleEntry("API Key entered", !String.IsNullOrEmpty(config.ApiKey)));
            // Any error inside IsServerComponentEnabled is reported as false.
            f.AddEntry(new ModuleEntry("Server Component Active",ConfigurationController.IsServerComponentEnabled()));
            f.AddEntry(new ModuleEntry("Report Form Open Count", ReportFormOpenCount, Operation.Sum));
            f.AddEntry(new ModuleEntry("Add Subscribers Run Count", AddSubscribersCount, Operation.Sum));
            f.AddEntry(new ModuleEntry("Properties Form Open Count", PropertiesFormOpenCount, Operation.Sum));
            return f;
        }

        internal static int ReportFormOpenCount;
        internal static int AddSubscribersCount;
        internal static int PropertiesFormOpenCount;

        public override void SetupMenuItems()
        {
            var mnuHeader = AddonData.AddonMenuItemHeader;
            // With a license, the items go under their own BOY_18_CHIMP header. Without one, they
            // go directly under the add-on's header.
            if(ModuleLicenseCheck)
                mnuHeader = mnuHeader.AddMenuHeader("BOY_18_CHIMP", LRF.Translation.B1MailChimp);

            mnuHeader.AddMenuItem("BOY_18_CONFIG", LRF.Translation.Configuration);
            mnuHeader.AddMenuItem("BOY_18_SUBR", LRF.Translation.AddSubscribers);
            mnuHeader.AddMenuItem("BOY_18_BOUNCR", LRF.Translation.BounceReport);
            mnuHeader.AddMenuItem("BOY_18_UNSUBR", LRF.Translation.UnsubscribeReport);
        }
        public override void SetupUserPermissionTree()
        {
            base.SetupUserPermissionTree();
            PermissionTreeController.CreatePermissionTree();
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            // The BOY_18_CHIMP header is removed under the same ModuleLicenseCheck condition that
            // created it in SetupMenuItems.
            if(ModuleLicenseCheck)
                B1MenuItem.RemoveMenuItem("BOY_18_CHIMP");
        }

        //This method is called every time a menu item is clicked
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Only before-action menu events are handled.
            if (pVal.BeforeAction)
            {
                switch (pVal.MenuUID)
                {
                    case "275": // F1 - Context sensitive help
                        if(pVal.BeforeAction)
                        {
                            try
                            {
                                // A HelpNotFoundException is shown in a message box, and any other
                                // exception propagates.
                                HelpController.ActivateContextSensitiveHelp(AddonData, pVal, eventForm);
                            }
                            catch(HelpNotFoundException ex)
                            {
                                Notification.MessageBox(ex.Message);
                            }
                        }
                        break;
                }
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Each entry pairs an event type with the form type ids it applies to. Form type "134"
            // is the only one listed for the data-load, data-update and form-load events.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, new[] {"134"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE, new[] {"134"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, new[] { "134" });

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, new[] { "134", "BOY_18_PROF", "BOY_18_CONF", "BOY_18_ADDSUB", "BOY_18_MERGETAGS"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, new[] { "BOY_18_PROF", "BOY_18_ADDSUB", "BOY_18_CONF"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, new[] { "BOY_18_CONF" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, new[] { "BOY_18_PROF", "134", "BOY_18_ADDSUB", "BOY_18_MERGETAGS" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_VALIDATE, new []{"134", "BOY_18_MERGETAGS"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK, new[] { "BOY_18_CONF"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED, new[] { "BOY_18_REPORT", "BOY_18_ADDSUB"});
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_LOST_FOCUS, new[] { "BOY_18_REPORT"});
            return EventFilter;
        }

        public override void PostLicenseCheck(Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            // Any status other than Valid removes the menu items after the base check has run.
            if(licenseStatus != Status.Valid)
                RemoveMenuItems();
        }

        public override List<SBO.QuariFen.Model.HelpButtonEntry> SetupHelpButtons()
        {
            // Gives form BOY_18_CONF one help item about the API key.
            var entry = new SBO.QuariFen.Model.HelpButtonEntry("BOY_18_CONF");
            var helpItem = new System.Text.StringBuilder();
            helpItem.AppendLine("The API key needs to be acquired from www.mailchimp.com, see the video 'Setup' for information on where to find it");
            entry.HelpButtonItems.Add(new SBO.QuariFen.Model.HelpButtonItem("BOY_01", "API Key", helpItem.ToString(), "http://service.example/education/b1-productivity-package/b1-mailchimp/e-learning/", string.Empty));
            return new List<SBO.QuariFen.Model.HelpButtonEntry> { entry };
        }
    }
}
