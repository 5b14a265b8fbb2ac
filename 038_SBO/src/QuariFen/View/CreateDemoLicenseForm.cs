/*
 * Drives the demo-licence signup form. OpenForm asks the licence web service whether this
 * installation is already a customer, and if so creates the demo without showing anything.
 * Otherwise it loads the country and partner lists, builds or reloads the form in DesignForm, and
 * fills in defaults and company data. Pressing Send goes through EventItem to
 * ValidateInfoAndSendIt, which reads the same user data sources back and blocks the press when
 * required fields are empty. If all are filled, it registers customer and demo in one service call
 * and then re-runs the licence check; the nested structs hold the UIDs every step shares.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.com.elderix.it.license;
using SBO.Logging;
using SBO.UI.Events;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoFormMode = SAPbouiCOM.BoFormMode;
using B1Form = SBO.UI.B1Form;
using ItemEvent = SBO.UI.Events.B1ItemEvent;
using Notification = SBO.UI.Notification;
using XmlDocument = System.Xml.XmlDocument;

namespace SBO.QuariFen.View
{
    internal class CreateDemoLicenseForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used in EventItem to pick out this form's events, and by DesignForm as the key
        /// under which the layout is cached as XML.
        /// </summary>
        public const string FormType = "BOY_SBO_DEMOLICENSE";

        public CreateDemoLicenseForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// The base handler runs first. Only Send presses on this form type are acted on, and only
        /// in the before-action phase, so validation can still cancel the press.
        /// </summary>
        public override void EventItem(ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Send, EventState.BeforeAction))
                {
                    ValidateInfoAndSendIt(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// The five required fields are read first, and each empty one adds its translated label to
        /// errors. Optional fields, combos and the installation ID are read only once all five are
        /// present.
        /// </summary>
        private void ValidateInfoAndSendIt(ItemEvent pVal, B1Form eventForm)
        {
            var companyName = eventForm.EditTexts[EditText.CompanyName].GetDataSourceValueAsString();
            var address = eventForm.EditTexts[EditText.Address].GetDataSourceValueAsString();
            var zipcode = eventForm.EditTexts[EditText.ZipCode].GetDataSourceValueAsString();
            var city = eventForm.EditTexts[EditText.City].GetDataSourceValueAsString();
            var email = eventForm.EditTexts[EditText.Email].GetDataSourceValueAsString();

            var errors = new List<string>();
            if (string.IsNullOrEmpty(companyName))
            {
                errors.Add(SboTranslation.CompanyName);
            }
            if (string.IsNullOrEmpty(address))
            {
                errors.Add(SboTranslation.Address);
            }
            if (string.IsNullOrEmpty(zipcode))
            {
                errors.Add(SboTranslation.ZipCode);
            }
            if (string.IsNullOrEmpty(city))
            {
                errors.Add(SboTranslation.City);
            }
            if (string.IsNullOrEmpty(email))
            {
                errors.Add(SboTranslation.Email);
            }

            if (errors.Count == 0)
            {
                var contactName = eventForm.EditTexts[EditText.ContactPerson].GetDataSourceValueAsString();
                var homepage = eventForm.EditTexts[EditText.Homepage].GetDataSourceValueAsString();
                var phone = eventForm.EditTexts[EditText.Phone].GetDataSourceValueAsString();
                var additionalInfo = eventForm.EditTexts[EditText.AdditionalInfo].GetDataSourceValueAsString();
                // Country, reseller and users come from combos but are read through their bound
                // data sources, like the edit fields.
                var country = eventForm.ComboBoxes[Combobox.Country].GetDataSourceValueAsString();
                var reseller = eventForm.ComboBoxes[Combobox.Reseller].GetDataSourceValueAsString();
                var users = eventForm.ComboBoxes[Combobox.Users].GetDataSourceValueAsString();
                var installationId = ((ICompany)SBO.UI.Connection.SboApplication.Company).InstallationId;

                try
                {
                    // Any exception from here on goes to the catch below, including a reseller or
                    // user value that Convert.ToInt32 cannot parse. The catch closes the form,
                    // logs the exception as a warning and asks the user before launching an
                    // external link.
                    var client = new ElderixService();
                    // The reseller combo stores partner IDs as text; the No Partner entry is "-1"
                    // and converts to -1.
                    var intReseller = System.Convert.ToInt32(reseller);
                    client.ws_addCustomerAndDemo(installationId, companyName, contactName, country, address, zipcode, city, email, homepage, intReseller, phone, additionalInfo, AddonData.ProductIdentifier, System.Convert.ToInt32(users));
                    // The licence check runs only after the service call succeeded. The form
                    // closes and the success message shows only if that check does not throw.
                    Addon.DoASecondLicenseCheck();
                    eventForm.Close();
                    Notification.StatusbarSuccess(SboTranslation.DemoRegistrationCompleteTheAddonIsNowReadyToUse);
                }
                catch (System.Exception ex)
                {
                    eventForm.Close();
                    Log.WriteDefaultLogEntry("License creator (Could not create demo): " + ex, LogEntryType.Warning);
                    if (Notification.Prompt(SboTranslation.CouldNotCreateDemoLicense))
                    {
                        SBO.Businesslogic.ExternalLauncher.Run("http://license.vendor.example");
                    }
                }
            }
            else
            {
                // Each label is followed by " | ". For example, missing City and Email appends
                // "City | Email | " (in the translated labels) to the PleaseProvide text.
                var errorString = errors.Aggregate(string.Empty, (current, error) => current + error + " | ");
                Notification.StatusbarError(SboTranslation.PleaseProvide + errorString);
                // Cancelling the bubble stops the Send press, so the form stays open with the
                // entered values.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Any failure to read the active form counts as a modal form being open, so OpenForm then
        /// returns Error instead of opening the signup form.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (System.Exception ex)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in Create Demo (" + ex.Message + ")", LogEntryType.Warning);
                return true;
            }
        }

        /// <summary>
        /// Returns AddedDemoLicenseAutomatically when the service already knows this installation.
        /// Returns Error when a modal form is active, or when the country or partner lists cannot
        /// be fetched or parsed. Returns ShowedDemoLicenseCreationForm once the form is built and
        /// filled.
        /// </summary>
        public static StatusOfLicenseCreation OpenForm(string productIdentifier)
        {
            if (ModalFormIsActive())
            {
                return StatusOfLicenseCreation.Error;
            }
            Dictionary<string, string> countries;
            Dictionary<string, string> partners;
            try
            {
                var client = new ElderixService();
                var installationId = ((ICompany)SBO.UI.Connection.SboApplication.Company).InstallationId;
                try
                {
                    // A non-empty answer means the installation is already a customer. The demo is
                    // then created at once with the fixed value 20, and no form is shown.
                    var result = client.ws_getCustomerByCustomerIdentifier(installationId);
                    if (!string.IsNullOrEmpty(result))
                    {
                        client.ws_createDemo(installationId, productIdentifier, 20);
                        return StatusOfLicenseCreation.AddedDemoLicenseAutomatically;
                    }
                }
                catch
                {
                }
                // Failures in the customer lookup or automatic creation are swallowed above and
                // fall through to the manual signup path. Failures fetching or parsing countries
                // or partners reach the outer catch and return Error.
                countries = Countries(client.ws_getCountries());
                partners = Partners(client.ws_getPartners());
            }
            catch
            {
                return StatusOfLicenseCreation.Error;
            }

            // DesignForm returns the layout either loaded from cached XML or freshly built. From
            // here on exceptions are not caught; they leave OpenForm after the finally block runs.
            var xmlDoc = DesignForm();
            try
            {
                // Freezing holds off redraws while the combos and data sources are filled; the
                // finally block unfreezes even if filling throws.
                xmlDoc.Freeze();

                var comboCountry = xmlDoc.ComboBoxes[Combobox.Country];
                comboCountry.SetValidValues(countries);
                comboCountry.SetDatasourceValue("DK");

                var comboPartner = xmlDoc.ComboBoxes[Combobox.Reseller];
                comboPartner.SetValidValues(partners);
                // "-1" matches the No Partner entry that Partners always inserts, and "20" is the
                // first key of the user counts below.
                comboPartner.SetDatasourceValue("-1");

                const string defaultUsers = "20";
                var users = new Dictionary<string, string>
                                    {
                                        {"20","20"},
                                        {"30","30"},
                                        {"40","40"},
                                        {"50","50"},
                                        {"60","60"},
                                        {"70","70"},
                                        {"80","80"},
                                        {"90","90"},
                                        {"100","100"}
                                    };

                var combobox = xmlDoc.ComboBoxes[Combobox.Users];
                combobox.SetValidValues(users);
                combobox.SetDatasourceValue(defaultUsers);

                var companyInfo = Businesslogic.B1CompanyInfo.GetCompanyInfo();

                // ToUpperInvariant makes the DEMO test case-insensitive. A database named
                // "Test_Demo", for example, leaves every field blank for the user to type in. Only
                // when neither name contains it are the company details copied in.
                if (!companyInfo.Name.ToUpperInvariant().Contains("DEMO") && !Addon.CachedStartupInformation.Database.ToUpperInvariant().Contains("DEMO"))
                {
                    xmlDoc.UserDatasources[UserdataSource.CompanyName].ValueAsString = companyInfo.Name;
                    xmlDoc.UserDatasources[UserdataSource.ContactPerson].ValueAsString = Enviroment.UserInformation.CurrentUser.Name;
                    xmlDoc.UserDatasources[UserdataSource.Email].ValueAsString = Enviroment.UserInformation.CurrentUser.Email;
                    try
                    {
                        // Country is set in its own try, so a failure here still lets the address,
                        // phone and homepage below be filled.
                        xmlDoc.UserDatasources[UserdataSource.Country].ValueAsString = companyInfo.Address.Country;
                    }
                    catch
                    {
                    }
                    xmlDoc.UserDatasources[UserdataSource.ZipCode].ValueAsString = companyInfo.Address.ZipCode;
                    xmlDoc.UserDatasources[UserdataSource.City].ValueAsString = companyInfo.Address.City;
                    xmlDoc.UserDatasources[UserdataSource.Address].ValueAsString = companyInfo.Address.Street;
                    xmlDoc.UserDatasources[UserdataSource.Phone].ValueAsString = companyInfo.Phone1;
                    xmlDoc.UserDatasources[UserdataSource.Homepage].ValueAsString = companyInfo.Website;
                }
            }
            finally
            {
                // Centring and unfreezing happen even when pre-filling failed, so the form is not
                // left frozen. The exception itself still propagates from OpenForm.
                xmlDoc.Centrer();
                xmlDoc.UnFreeze();
            }
            return StatusOfLicenseCreation.ShowedDemoLicenseCreationForm;
        }

        /// <summary>
        /// Turns the partner XML into ID-to-name pairs, built from each row element's CustomerId
        /// and CustomerName children and placed after a fixed "-1" No Partner entry. A row missing
        /// a child keeps an empty string for it. A repeated ID, including "-1" or two rows with no
        /// ID, makes Dictionary.Add throw, which OpenForm turns into Error.
        /// </summary>
        private static Dictionary<string, string> Partners(string xml)
        {
            var xmldoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced in the
            // service response.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xml);
            var list = xmldoc.GetElementsByTagName("row");

            var dictionary = new Dictionary<string, string> { { "-1", "No Partner" } };

            foreach (System.Xml.XmlNode xmlNode in list)
            {
                var id = string.Empty;
                var name = string.Empty;

                foreach (System.Xml.XmlNode node in xmlNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "CustomerId":
                            id = node.InnerText;
                            break;
                        case "CustomerName":
                            name = node.InnerText;
                            break;
                    }
                }

                dictionary.Add(id, name);
            }
            return dictionary;
        }

        /// <summary>
        /// Parses the same way as Partners, but maps each row's iso child to its printable_name and
        /// has no extra first entry; duplicate or missing codes throw in the same way.
        /// </summary>
        private static Dictionary<string, string> Countries(string xml)
        {
            var xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xml);
            var list = xmldoc.GetElementsByTagName("row");

            var dictionary = new Dictionary<string, string>();

            foreach (var xmlNode in list)
            {
                var iso = string.Empty;
                var name = string.Empty;

                foreach (System.Xml.XmlNode node in ((System.Xml.XmlNode)xmlNode).ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "iso":
                            iso = node.InnerText;
                            break;
                        case "printable_name":
                            name = node.InnerText;
                            break;
                    }
                }

                dictionary.Add(iso, name);
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the layout cached under FormType when one exists. Only when none is found is it
        /// built item by item and saved with SaveToXML, so layout changes below take effect only
        /// where no cached XML exists yet.
        /// </summary>
        private static B1Form DesignForm()
        {
            var xmlDoc = B1Form.GetFromXml(FormType);
            if (xmlDoc == null)
            {
                xmlDoc = new B1Form(SboTranslation.SignupForDemoLicense, FormType, BoFormBorderStyle.fbs_Fixed, 320, 400, false);
                //Userdata sources
                xmlDoc.UserDatasources.Add(UserdataSource.CustomerType, BoDataType.dt_SHORT_TEXT, 50);
                // Every control below is bound to one of these user data sources; the last
                // argument is the field length. Users is numeric even though its combo keys are
                // text such as "20".
                xmlDoc.UserDatasources.Add(UserdataSource.CompanyName, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.ContactPerson, BoDataType.dt_SHORT_TEXT, 50);
                xmlDoc.UserDatasources.Add(UserdataSource.Country, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.Address, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.ZipCode, BoDataType.dt_SHORT_TEXT, 20);
                xmlDoc.UserDatasources.Add(UserdataSource.City, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.Phone, BoDataType.dt_SHORT_TEXT, 20);
                xmlDoc.UserDatasources.Add(UserdataSource.Email, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.Homepage, BoDataType.dt_SHORT_TEXT, 100);
                xmlDoc.UserDatasources.Add(UserdataSource.Users, BoDataType.dt_LONG_NUMBER, 50);
                xmlDoc.UserDatasources.Add(UserdataSource.AdditionalInfo, BoDataType.dt_SHORT_TEXT, 254);
                xmlDoc.UserDatasources.Add(UserdataSource.Reseller, BoDataType.dt_SHORT_TEXT, 100);

                // The three intro texts get width 300. Their returned items and the first label
                // are kept for the manual positioning below.
                var introductionText = xmlDoc.StaticTexts.Add(StaticText.Intoduction, SboTranslation.WeCouldNotFindAValidLicenseForThisAddon, 300);
                var introductionText1 = xmlDoc.StaticTexts.Add(StaticText.Intoduction1, SboTranslation.IfYouWouldLikeA20DayFREEDemoVersionPlease, 300);
                var introductionText2 = xmlDoc.StaticTexts.Add(StaticText.Intoduction2, SboTranslation.ProvideTheInformationBelowToRegisterForFree, 300);
                var staticText = xmlDoc.StaticTexts.Add(StaticText.CompanyName, SboTranslation.CompanyName);
                xmlDoc.StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson);
                xmlDoc.StaticTexts.Add(StaticText.Country, SboTranslation.Country);
                xmlDoc.StaticTexts.Add(StaticText.Address, SboTranslation.Address);
                xmlDoc.StaticTexts.Add(StaticText.ZipCode, SboTranslation.ZipCode);
                xmlDoc.StaticTexts.Add(StaticText.City, SboTranslation.City);
                xmlDoc.StaticTexts.Add(StaticText.Phone, SboTranslation.Phone);
                xmlDoc.StaticTexts.Add(StaticText.Email, SboTranslation.Email);
                xmlDoc.StaticTexts.Add(StaticText.Homepage, SboTranslation.Homepage);
                xmlDoc.StaticTexts.Add(StaticText.Users, SboTranslation.Users);
                xmlDoc.StaticTexts.Add(StaticText.Reseller, SboTranslation.Reseller);
                xmlDoc.StaticTexts.Add(StaticText.AdditionalInfo, SboTranslation.AdditionalInfo);

                // Every edit, combo and text area is bound through its UserdataSource constant.
                // That binding is how OpenForm fills values and ValidateInfoAndSendIt reads them
                // back without touching the controls directly.
                xmlDoc.EditTexts.Add(EditText.CompanyName, SboTranslation.CompanyName, UserdataSource.CompanyName, 200);
                xmlDoc.EditTexts.Add(EditText.ContactPerson, SboTranslation.ContactPerson, UserdataSource.ContactPerson, 200);
                xmlDoc.ComboBoxes.Add(Combobox.Country, true, UserdataSource.Country, 200);
                xmlDoc.EditTexts.Add(EditText.Address, SboTranslation.Address, UserdataSource.Address, 200);
                xmlDoc.EditTexts.Add(EditText.ZipCode, SboTranslation.ZipCode, UserdataSource.ZipCode, 200);
                xmlDoc.EditTexts.Add(EditText.City, SboTranslation.City, UserdataSource.City, 200);
                xmlDoc.EditTexts.Add(EditText.Phone, SboTranslation.Phone, UserdataSource.Phone, 200);
                xmlDoc.EditTexts.Add(EditText.Email, SboTranslation.Email, UserdataSource.Email, 200);
                xmlDoc.EditTexts.Add(EditText.Homepage, SboTranslation.Homepage, UserdataSource.Homepage, 200);
                xmlDoc.ComboBoxes.Add(Combobox.Users, true, UserdataSource.Users, 200);
                xmlDoc.ComboBoxes.Add(Combobox.Reseller, true, UserdataSource.Reseller, 200);
                xmlDoc.EditTexts.AddTextArea(EditText.AdditionalInfo, SboTranslation.AdditionalInfo, UserdataSource.AdditionalInfo, 200, 100, true);

                // Only the intro block is placed by hand, starting at 5,5, with the first field
                // label 10 below it.
                introductionText.Move(5, 5);
                introductionText1.PlaceBelow(introductionText);
                introductionText2.PlaceBelow(introductionText1);
                introductionText2.PlaceBelow(introductionText1);
                staticText.PlaceBelow(introductionText2, 10);

                // Items are passed as label-then-control pairs in display order. Adding a field
                // needs its data source, label, control and a pair here.
                xmlDoc.PlaceItems(2, true,
                    StaticText.CompanyName, EditText.CompanyName,
                    StaticText.ContactPerson, EditText.ContactPerson,
                    StaticText.Country, Combobox.Country,
                    StaticText.Address, EditText.Address,
                    StaticText.ZipCode, EditText.ZipCode,
                    StaticText.City, EditText.City,
                    StaticText.Phone, EditText.Phone,
                    StaticText.Email, EditText.Email,
                    StaticText.Homepage, EditText.Homepage,
                    StaticText.Users, Combobox.Users,
                    StaticText.Reseller, Combobox.Reseller,
                    StaticText.AdditionalInfo, EditText.AdditionalInfo
                    );

                // The OK button gets the Send UID, which is the press EventItem watches for.
                xmlDoc.Buttons.AddOk(Button.Send, SboTranslation.Send);
                xmlDoc.Buttons.AddCancel();
                xmlDoc.AddSupportForHebrewLanguage();

                // Saved only on the first build; later OpenForm calls reuse this layout from XML.
                xmlDoc.SaveToXML();
            }
            return xmlDoc;
        }

        /// <summary>
        /// These structs only group string constants. The same strings are used to create, bind and
        /// look up items, so a changed value must match everywhere it is used.
        /// </summary>
        private struct Button
        {
            public const string Send = "BOY_43";
        }

        private struct Combobox
        {
            public const string Country = "BOY_24";
            public const string Users = "BOY_25";
            public const string Reseller = "BOY_26";
        }

        private struct EditText
        {
            public const string CompanyName = "BOY_14";
            public const string ContactPerson = "BOY_15";
            public const string Address = "BOY_16";
            public const string ZipCode = "BOY_17";
            public const string City = "BOY_18";
            public const string Phone = "BOY_19";
            public const string Email = "BOY_20";
            public const string Homepage = "BOY_21";
            public const string AdditionalInfo = "BOY_22";
        }

        private struct StaticText
        {
            public const string CompanyName = "BOY_2";
            public const string ContactPerson = "BOY_3";
            public const string Country = "BOY_4";
            public const string Address = "BOY_5";
            public const string ZipCode = "BOY_6";
            public const string City = "BOY_7";
            public const string Phone = "BOY_8";
            public const string Email = "BOY_9";
            public const string Homepage = "BOY_10";
            public const string Users = "BOY_11";
            public const string AdditionalInfo = "BOY_12";
            public const string Reseller = "BOY_13";
            public const string Intoduction = "BOY_40";
            public const string Intoduction1 = "BOY_41";
            public const string Intoduction2 = "BOY_42";
        }

        /// <summary>
        /// OpenForm writes to these data sources directly, and each bound control shows its value.
        /// </summary>
        private struct UserdataSource
        {
            public const string CustomerType = "BOY_27";
            public const string CompanyName = "BOY_28";
            public const string ContactPerson = "BOY_29";
            public const string Country = "BOY_30";
            public const string Address = "BOY_31";
            public const string ZipCode = "BOY_32";
            public const string City = "BOY_33";
            public const string Phone = "BOY_34";
            public const string Email = "BOY_35";
            public const string Homepage = "BOY_36";
            public const string Users = "BOY_37";
            public const string AdditionalInfo = "BOY_38";
            public const string Reseller = "BOY_39";
        }
    }
}
