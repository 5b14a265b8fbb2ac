/*
 * Gives a business partner a Krak number automatically when it is added, if the configuration
 * enables it. On form 134's add button, the before-action event stores the entered CardCode in
 * _lastAddedCardCode. The later event reloads that partner, runs a Krak search and, on a unique
 * match, writes the Krak UID to U_BOY_24_1.
 */
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using KrakIntegration.Control;
using KrakIntegration.Model;
using SBO.DI;
using System.Web.Services.Protocols;

namespace KrakIntegration.View
{
    public class BusinessPartnerForm : ModuleFormAdapter
    {

        /// <summary>
        /// Carries the card code between the before and after events of one add; it is read once
        /// the add has completed.
        /// </summary>
        private string _lastAddedCardCode;

        public BusinessPartnerForm(AddonData addonData) : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "134")
            {
                var config = ConfigurationController.GetConfiguration();

                // The configuration is reread on every event from form 134, and a null
                // configuration or a cleared flag disables both branches. The first branch takes
                // the before-action press, so the else branch handles the press after it.
                if (config != null && config.AddKrakNumberOnBpAdd && pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE, EventState.BeforeAction))
                {
                    GetLastAddedCode(eventForm);
                }
                else if (config != null && config.AddKrakNumberOnBpAdd && pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE))
                {
                    AddKrakNummerOnBpAdd();
                }
            }
        }

        private void AddKrakNummerOnBpAdd()
        {
            KrakBusinesspartner krakBp = FillKrakBpFromCardCode(_lastAddedCardCode);

            // Only partners whose Krak Number is 0 are searched, and a SOAP fault from the search
            // leaves the completed add as it is.
            if (krakBp != null && krakBp.Number == 0)
            {
                try
                {
                    KrakSearchController searchController = new KrakSearchController();
                    KrakBpSearchResult resultat = searchController.GetKrakBusinessPartners(krakBp);

                    if (resultat.IsUniqueMatch())
                    {
                        SetKrakUidOnBusinessPartnerIgnoreErrors(_lastAddedCardCode, resultat.UniqueMatch.KrakUid);
                    }
                }
                catch (SoapException)
                {

                }
            }
        }

        private void GetLastAddedCode(B1Form eventForm)
        {
            _lastAddedCardCode = eventForm.EditTexts["5"].Value;
        }

        private static void SetKrakUidOnBusinessPartnerIgnoreErrors(string cardCode, string krakUid)
        {
            var businessPartner = B1BusinessObjects.BusinessPartners.TemplateObject;
            
            if (businessPartner.GetByKey(cardCode))
            {
                businessPartner.UserFields.Fields.Item("U_BOY_24_1").Value = krakUid;
                businessPartner.Update();
            }
        }

        private static KrakBusinesspartner FillKrakBpFromCardCode(string cardCode)
        {
            var businessPartner = B1BusinessObjects.BusinessPartners.TemplateObject;
            // Yields null when no partner with that code exists, which makes the caller skip the
            // search.
            var result = businessPartner.GetByKey(cardCode) ? KrakBusinessPartnerController.GetKrakBusinessPartner(businessPartner) : null;

            return result;
        }

    }
}
