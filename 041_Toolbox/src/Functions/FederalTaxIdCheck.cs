/*
 * Checks a federal tax id against the EU VAT check web service when item "1" is pressed on form
 * type "134" in add or update mode, and only while
 * config.BusinessPartner.UseValidFederalTaxIdCheck is on. SetupEventFilter registers the
 * item-pressed event for that form under the same setting. A rejected number or a failed call asks
 * the user whether to continue, and a "no" answer cancels the press by clearing BubbleEvent before
 * the form acts on it.
 */
using System;

using SAPbouiCOM;

using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;

using Toolbox.eu.europa.ec;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class FederalTaxIdCheck : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "134":
                    if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate) && config.BusinessPartner.UseValidFederalTaxIdCheck)
                    {
                        string frmId = eventForm.EditTexts["41"].Value;
                        string cardCode = eventForm.DBDatasources["OCRD"].GetValueAsString("Country");

                        // The id's first two characters are sent as the country code and the rest
                        // as the number, e.g. XX12345 sends XX and 12345. Entries of two or fewer
                        // characters are not checked at all.
                        if (frmId != string.Empty && frmId.Length > 2)
                        {
                            try
                            {
                                var countryCode = frmId.Substring(0, 2);
                                var vatNumber = frmId.Substring(2);

                                // The EU test uses the form's Country field, not the id's prefix.
                                // For a non-EU country the break leaves the switch, and the press
                                // goes ahead unchecked.
                                if (!CountryHelper.GetB1CountryFromCode(cardCode).IsEu)
                                {
                                    break;
                                }

                                var service = new checkVatService();

                                var proxy = Proxy.GetWebProxy();
                                if (proxy != null)
                                {
                                    service.Proxy = proxy;
                                }

                                bool isValid;
                                string requestDate, name;
                                service.checkVat(ref countryCode, ref vatNumber, out isValid, out requestDate, out name);

                                if (!isValid)
                                {
                                    if (!Notification.Prompt(LRF.Translation.TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway))
                                    {
                                        pVal.BubbleEvent = false;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any exception, including a failed web call, is handled like an
                                // invalid result, with its message appended to the same prompt.
                                if (!Notification.Prompt(LRF.Translation.TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway + " (Error: " + e.Message + ")"))
                                {
                                    pVal.BubbleEvent = false;
                                }
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseValidFederalTaxIdCheck)
            {
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "134");
            }
        }
    }
}
