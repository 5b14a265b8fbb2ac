/*
 * Handles the Add or Update press on the partner form before it is processed, then checks three
 * OCRD fields for empty values. Any check can cancel the save by clearing BubbleEvent. The checks
 * run in the order contact person, bill-to, ship-to, and each later check runs only while the
 * event is still bubbling, so the user sees at most one error or declined prompt per press.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Before a business partner (form 134) is added or updated, checks that it has a contact
    /// person, a bill-to and a ship-to address (the partner's defaults), each where switched on.
    /// Type "E" stops the save; type "W" asks whether to save anyway.
    /// </summary>
    public class MandatoryFields : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Item "1" pressed, before the action, in add or update mode; other modes and items
            // are ignored.
            if (pVal.FormTypeEx == "134" && pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
            {
                var businessPartner = config.BusinessPartner;
                var ocrd = eventForm.DBDatasources["OCRD"];

                if (businessPartner.UseMandatoryContactPerson)
                {
                    Check(pVal, ocrd.GetValueAsString("CntctPrsn"), businessPartner.MandatoryContactPersonType, LRF.Translation.NoContactPersonWasEntered);
                }

                // Skipped once an earlier check has cancelled the event, so the user is never
                // asked again about a save that is already stopped.
                if (pVal.BubbleEvent && businessPartner.UseMandatoryBillTo)
                {
                    Check(pVal, ocrd.GetValueAsString("BillToDef"), businessPartner.MandatoryBillToType, LRF.Translation.NoBillToAddressWasEntered);
                }

                if (pVal.BubbleEvent && businessPartner.UseMandatoryShipTo)
                {
                    Check(pVal, ocrd.GetValueAsString("ShipToDef"), businessPartner.MandatoryShipToType, LRF.Translation.NoShipToAddressWasEntered);
                }
            }
        }

        private static void Check(B1ItemEvent pVal, string value, string type, string message)
        {
            // Any non-empty value passes the check; the type matters only when the field is empty.
            if (value != string.Empty)
            {
                return;
            }

            // Any type other than "E", including an empty one, shows a prompt. For example, type
            // "W" with no contact person asks whether to continue, and answering no cancels the
            // save.
            if (type == "E")
            {
                Notification.StatusbarError(message);
                pVal.BubbleEvent = false;
            }
            else if (!Notification.Prompt(message + ". " + LRF.Translation.DoYouWantToContinue))
            {
                pVal.BubbleEvent = false;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            var businessPartner = config.BusinessPartner;
            if (businessPartner.UseMandatoryContactPerson || businessPartner.UseMandatoryBillTo || businessPartner.UseMandatoryShipTo)
            {
                // One registration covers all three checks; when all three are off, the press
                // never reaches HandleItemEvent.
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "134");
            }
        }
    }
}
