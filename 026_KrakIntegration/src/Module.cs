/*
 * Wires the Krak add-on into the host's module lifecycle. It creates the KRAK configuration table
 * and its fields, seeds default data, adds two menu entries and declares which events reach the
 * add-on. The constructor subscribes to the quick-create business partner form's static events.
 * The _active flag, set while the menu items exist, gates both handlers so they act only on form
 * type BOY_23_01 while the module is active. The static error helpers give Krak service failures
 * one shared status-bar wording.
 */
using QuickCreate.View;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using System.Web.Services.Protocols;
using KrakIntegration.Control;
using KrakIntegration.Model;
using KrakIntegration.View;
using SAPbobsCOM;
using Metadata = SBO.DI.Metadata;

namespace KrakIntegration
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// True between SetupMenuItems and RemoveMenuItems. The handlers subscribed in the
        /// constructor stay attached the whole time, so this flag is what keeps them idle
        /// otherwise.
        /// </summary>
        private bool _active;

        public Module(AddonData addOnData)
            : base(addOnData)
        {
            QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent +=
                FormLoadedEventHandler;
            QuickCreateBusinessPartnerForm.QuickCreateBusinessPartnerEvent +=
                QuickCreateEventHandler;
        }

        private void FormLoadedEventHandler(B1Form loadedForm, BoCardTypes defaulCardType)
        {
            if (loadedForm.TypeEx == "BOY_23_01" && _active)
            {
                QuickCreateBusinessPartnerAdditionsForm.OpenForm(loadedForm);
            }
        }

        private void QuickCreateEventHandler(B1Form qcForm, IBusinessPartners bp)
        {
            if (qcForm.TypeEx == "BOY_23_01" && _active)
            {
                // Copies user datasource BOY_24_01 into the new partner's Krak-number field
                // U_BOY_24_1, the field SetupFields adds to OCRD.
                bp.UserFields.Fields.Item("U_BOY_24_1").Value = qcForm.UserDatasources["BOY_24_01"].ValueAsString;

                string webAdress = qcForm.UserDatasources["BOY_24_03"].ValueAsString;

                // The form value overwrites the website unless it is empty while the partner
                // already has one. An empty form value with an existing website keeps that
                // website, but an empty value with no website still assigns the empty string.
                if (!string.IsNullOrEmpty(webAdress) || string.IsNullOrEmpty(bp.Website))
                {
                    bp.Website = webAdress;
                }

                string email = qcForm.UserDatasources["BOY_24_04"].ValueAsString;

                // Same rule as the website: a non-empty form email always wins, and an empty one
                // is only assigned when the partner has no email.
                if (!string.IsNullOrEmpty(email) || string.IsNullOrEmpty(bp.EmailAddress))
                {
                    bp.EmailAddress = email;
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            Metadata.UserDefinedTables.Add("BOY_KRAK_CONFIG", "KRAK Configuration", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Text fields of the configuration table; U_BOY_USER, U_BOY_PASS and U_BOY_24_2 are
            // what the configuration form binds its edit boxes to.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_USER", "Username", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_PASS", "Password", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_24_2", "Product-id", 100, ref metadataChanges);

            // One-character flags, bound to the configuration form's checkboxes.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_24_1", "PhoneIsCode", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_24_3", "CompanySearch", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_24_4", "TeleSearch", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_KRAK_CONFIG", "BOY_24_5", "AddKrakOnBPAdd", 1, ref metadataChanges);

            // Krak-number storage on partners (OCRD) and on the company record (OADM); U_BOY_24_1
            // on OCRD is what the number lookups read and write.
            Metadata.UserDefinedFields.AddAlphaRegular("OCRD", "BOY_24_1", "Krak-number", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("OADM", "BOY_24_1", "Krak-number", 50, ref metadataChanges);
        }

        public override void SetupData()
        {
            base.SetupData();

            ConfigurationController.CreateDefaultConfig();
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            _active = true;

            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_24_01", "Krak konfiguration");
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_24_02", "Hent krak-numre");
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            _active = false;
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Only these event types and form types reach the add-on. Form 134 is the one
            // BusinessPartnerForm watches for its add button, and menu clicks arrive without a
            // form restriction.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED,
                            "134", "BOY_24_04", "BOY_24_03", "BOY_24_01", "BOY_24_02", "BOY_23_01");

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD, "BOY_24_04");

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, "BOY_24_04", "BOY_24_01");

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, "BOY_24_04", "BOY_24_01");

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN, "BOY_24_01");

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK, "BOY_24_01");

            return EventFilter;
        }

        internal static void ShowKrakConnectionGeneralErrorMessage(SoapException ex)
        {
            Notification.StatusbarError("Kunne ikke forbinde til Krak-service: " + ex.Message);
        }

        internal static void ShowKrakConnectionCredentialsErrorMessage()
        {
            Notification.StatusbarError(
                "Kunne ikke forbinde til Krak-service: Brugernavn, password eller produkt-id ikke korrekt.");
        }
    }
}
