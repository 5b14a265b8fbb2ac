/*
 * Fills the city in the first row of a business partner's address matrix from its zip code, when
 * the zip column is validated and the auto zip code switch is on. SetCityFromZipcode reads country
 * and zip from row 1. GetCity maps the five supported country codes to the lookups in
 * SBO.Businesslogic.ZipCodes. The city is written only when a lookup returns something.
 */
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class ZipCodes : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case SboTransactionType.frm_BusinessPartnerMasterData:
                    if (config.BusinessPartner.UseAutoZipCode)
                    {
                        // Reacts only to validation of column 5 in matrix 178 that is not an inner
                        // event.
                        if (pVal.IsValidate("178", "5") && !pVal.InnerEvent)
                        {
                            SetCityFromZipcode(eventForm);
                        }
                    }
                    break;
            }
        }

        private static void SetCityFromZipcode(B1Form eventForm)
        {
            SBO.UI.FormItems.B1Matrix addresses = eventForm.Matrixes["178"];
            // Only row 1 of the matrix is read and written.
            var selectedCountry = addresses.Columns["8"].GetValueAsString(1);
            switch (selectedCountry)
            {
                case "DK":
                case "NO":
                case "FR":
                case "CZ":
                case "SK":
                    string zipcode = addresses.Columns["5"].GetValueAsString(1);
                    string city = GetCity(selectedCountry, zipcode);
                    // An empty result leaves the city unchanged.
                    if (city != string.Empty)
                    {
                        SBO.UI.FormItems.B1Column cityColumn = addresses.Columns["4"];
                        // The city is only written when its column is editable and visible;
                        // otherwise a warning is shown. Freeze and UnFreeze wrap the single cell
                        // write.
                        if (cityColumn.Editable && cityColumn.Visible)
                        {
                            eventForm.Freeze();
                            cityColumn.SetValue(1, city);
                            eventForm.UnFreeze();
                        }
                        else
                        {
                            Notification.StatusbarWarning(Translation.TheCityFieldMustBeActiveAndVisibleInOrderForTheAutomaticZipcodesToWork);
                        }
                    }
                    break;
                default:
                    return;
            }

        }

        /// <summary>
        /// Any country outside DK, NO, FR, CZ and SK returns an empty string.
        /// </summary>
        private static string GetCity(string selectedCountry, string value)
        {
            string result = string.Empty;
            switch (selectedCountry)
            {
                case "DK":
                    result = SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(value);
                    break;
                case "NO":
                    result = SBO.Businesslogic.ZipCodes.Norway.GetCityFromZipcode(value);
                    break;
                case "FR":
                    result = SBO.Businesslogic.ZipCodes.France.GetCityFromZipcode(value);
                    break;
                case "CZ":
                    result = SBO.Businesslogic.ZipCodes.CzechRepublic.GetCityFromZipcode(value);
                    break;
                case "SK":
                    result = SBO.Businesslogic.ZipCodes.Slovakia.GetCityFromZipcode(value);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Registers validate events for the business partner master data form, and only when the
        /// auto zip code switch is on.
        /// </summary>
        public void SetupEventFilter(SBO.QuariFen.AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseAutoZipCode)
            {
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_VALIDATE, new[]{SboTransactionType.frm_BusinessPartnerMasterData});
            }
        }
    }
}
