/*
 * Adds a directory search to the quick-create business partner form. OpenForm must first be run on
 * that form: it adds three user data sources, a search button and a Krak number field, and places
 * them beside the form's own items. Pressing the button builds search criteria from the name,
 * phone, zip code and CVR digits on the form and runs KrakSearchController. One hit fills the
 * form, several are offered in KrakSelectForm, and none gives a warning. SOAP faults are turned
 * into credential or general connection messages by the Module.
 */
using System.Globalization;
using System.Web.Services.Protocols;
using KrakIntegration.Control;
using KrakIntegration.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using QcForm = QuickCreate.View.QuickCreateBusinessPartnerForm;

namespace KrakIntegration.View
{
    /// <summary>
    /// The directory search on the quick-create business partner form (BOY_23_01): it adds its
    /// items to that form, and fills the form from the directory hit that is found or chosen.
    /// </summary>
    public class QuickCreateBusinessPartnerAdditionsForm : ModuleFormAdapter
    {
        private struct Button
        {
            public const string Search = "BOY_24_02";
        }

        private struct StaticText
        {
            public const string KrakNumber = "BOY_24_05";
        }

        private struct EditText
        {
            public const string KrakNumber = "BOY_24_06";
        }

        /// <summary>The Module copies these into the new partner when it is created.</summary>
        private struct Userdatasource
        {
            public const string KrakNumber = "BOY_24_01";
            public const string Website = "BOY_24_03";
            public const string Email = "BOY_24_04";
        }

        public QuickCreateBusinessPartnerAdditionsForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only presses of the search button on the quick-create form start a search.
            if (pVal.FormTypeEx == QcForm.FormType && pVal.IsItemPressed(Button.Search))
            {
                SearchKrak(eventForm);
            }
        }

        public static void OpenForm(B1Form quickCreateForm)
        {
            // The Krak number edit text is bound to the first of these sources, so all three are
            // added before the items.
            quickCreateForm.UserDatasources.Add(Userdatasource.KrakNumber, BoDataType.dt_SHORT_TEXT, 50);
            quickCreateForm.UserDatasources.Add(Userdatasource.Website, BoDataType.dt_SHORT_TEXT, 100);
            quickCreateForm.UserDatasources.Add(Userdatasource.Email, BoDataType.dt_SHORT_TEXT, 100);

            var searchButton = quickCreateForm.Buttons.Add(Button.Search, "Søg i Krak", 80);
            var krakNumberText = quickCreateForm.StaticTexts.Add(StaticText.KrakNumber, "Krak-nummer", 70);
            var krakNumber = quickCreateForm.EditTexts.Add(EditText.KrakNumber, "Krak-nummer", Userdatasource.KrakNumber, 80);

            // The new items are placed to the right of the form's type combo box and name field,
            // so those items must already exist.
            searchButton.PlaceRightTo(quickCreateForm.ComboBoxes[QcForm.ComboBox.Type], 10);
            krakNumberText.PlaceRightTo(quickCreateForm.EditTexts[QcForm.EditText.Name], 10);
            krakNumber.PlaceRightTo(krakNumberText);
            krakNumberText.LinkTo(krakNumber);
        }

        /// <summary>Fills the quick-create form with a directory hit.</summary>
        public static void FillQuickCreateWindow(B1Form quickCreateForm, KrakBusinesspartner kbp)
        {
            var userDatasources = quickCreateForm.UserDatasources;

            // With the PhoneIsCode setting on, the directory phone number also becomes the partner
            // code.
            if (ConfigurationController.GetConfiguration().PhoneIsCode)
            {
                userDatasources[QcForm.Userdatasource.Code].ValueAsString = kbp.Phone;
            }

            userDatasources[QcForm.Userdatasource.Name].ValueAsString = kbp.BusinesspartnerName;
            // Trim drops the joining space when one part is empty, so a street with no number
            // gives just the street.
            userDatasources[QcForm.Userdatasource.Address].ValueAsString = (kbp.Street + " " + kbp.StreetNumber).Trim();
            userDatasources[QcForm.Userdatasource.ZipCode].ValueAsString = kbp.PostalCode;
            userDatasources[QcForm.Userdatasource.City].ValueAsString = kbp.City;
            userDatasources[QcForm.Userdatasource.Phone].ValueAsString = kbp.Phone;
            userDatasources[QcForm.Userdatasource.Mobile].ValueAsString = kbp.CellPhone;
            // A CVR number of 0 is taken as missing and leaves the field empty instead of showing
            // "0".
            userDatasources[QcForm.Userdatasource.FederalTaxId].ValueAsString = kbp.CvrNumber != 0 ? kbp.CvrNumber.ToString(CultureInfo.InvariantCulture) : string.Empty;
            // These three go into this module's own data sources instead of the quick-create
            // form's.
            userDatasources[Userdatasource.KrakNumber].ValueAsString = kbp.KrakUid;
            userDatasources[Userdatasource.Website].ValueAsString = kbp.Url;
            userDatasources[Userdatasource.Email].ValueAsString = kbp.Email;
        }

        /// <summary>
        /// Searches the directory for what the form holds: one hit fills the form, several are
        /// offered in the select list.
        /// </summary>
        private static void SearchKrak(B1Form quickCreateForm)
        {
            var userDatasources = quickCreateForm.UserDatasources;
            // Whatever the form holds is used as criteria. The CVR field is reduced to its digits
            // by CvrController first.
            var krakBp = new KrakBusinesspartner
            {
                BusinesspartnerName = userDatasources[QcForm.Userdatasource.Name].ValueAsString,
                Phone = userDatasources[QcForm.Userdatasource.Phone].ValueAsString,
                PostalCode = userDatasources[QcForm.Userdatasource.ZipCode].ValueAsString,
                CvrNumber = CvrController.GetCvrDigitsFromString(userDatasources[QcForm.Userdatasource.FederalTaxId].ValueAsString)
            };

            try
            {
                var result = new KrakSearchController().GetKrakBusinessPartners(krakBp);

                if (result.IsUniqueMatch())
                {
                    FillQuickCreateWindow(quickCreateForm, result.UniqueMatch);
                }
                else if (result.KrakBusinessPartners.Count > 1)
                {
                    // Called with only the form UID and no row, as opposed to the row-based call
                    // from the bulk list.
                    KrakSelectForm.OpenForm(quickCreateForm.UniqueID, result);
                }
                else
                {
                    Notification.StatusbarWarning("Ingen match i Krak.");
                }
            }
            catch (SoapException ex)
            {
                // A fault whose message contains "adgangskode" is reported as a credentials error,
                // and every other SOAP fault as a general connection error. Exceptions of any
                // other type are not caught here.
                if (ex.Message.Contains("adgangskode"))
                {
                    Module.ShowKrakConnectionCredentialsErrorMessage();
                }
                else
                {
                    Module.ShowKrakConnectionGeneralErrorMessage(ex);
                }
            }
        }
    }
}
