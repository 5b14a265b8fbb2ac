/*
 * Adds a button to the right of edit text "394" on the Business Partner Master Data form and
 * launches the field's content with iexplore.exe, while the open-website option is enabled. The
 * button is only created when WebsiteButton is also set. Pressing it, or double-clicking the field
 * with modifier value 4096, launches the address. Events are registered on the option alone, and
 * HandleFormDataEvent re-enables the button after each successful data load.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class Website : IFunction, IFunctionItemEvent, IFunctionFormDataEvent
    {
        private struct Button
        {
            public const string GoToWebsite = "BOY_UP_2";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "134":
                    if (config.BusinessPartner.UseOpenWebsite)
                    {
                        // When WebsiteButton is off, a load event falls through to the press and
                        // double-click checks, which do not match it.
                        if (config.BusinessPartner.WebsiteButton && pVal.IsFormLoading(EventState.After))
                        {
                            AddWebsiteButton(eventForm);
                        }
                        else if (pVal.IsItemPressed(Button.GoToWebsite))
                        {
                            LaunchWebsite(eventForm);
                        }
                        else if (pVal.IsDoubleClick("394", EventState.Before) && (int) pVal.Modifiers == 4096)
                        {
                            LaunchWebsite(eventForm);
                        }
                    }
                    break;
            }
        }

        private static void AddWebsiteButton(B1Form eventForm)
        {
            var width = SBO.Businesslogic.FontHelper.CorrectForFontSize(14);
            var height = SBO.Businesslogic.FontHelper.CorrectForFontSize(14);

            var et = eventForm.EditTexts["394"];
            // The field shrinks by the button width so the button fits to its right; both sizes
            // come from the same font correction.
            et.ResizeDynamic(-width, 0);

            var bt = eventForm.Buttons.AddToPane(1, Button.GoToWebsite, "<", width, height);
            bt.Description = LRF.Translation.GoToWebsite;
            bt.PlaceRightTo(et);
            bt.LinkTo("394");

            System.GC.Collect();
        }

        private static void LaunchWebsite(B1Form eventForm)
        {
            var url = eventForm.EditTexts["394"].Value;
            // An empty field gives a status-bar warning instead of starting the browser.
            if (url != string.Empty)
            {
                SBO.Businesslogic.ExternalLauncher.Run("iexplore.exe", url);
            }
            else
            {
                Notification.StatusbarWarning(LRF.Translation.NoWebsiteEntered);
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseOpenWebsite)
            {
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "134");
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, "134");
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "134");
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, "134");
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx == "134" && pVal.IsDataLoad() && pVal.ActionSuccess)
            {
	            // The lookup fails when the button was never added, and that case is ignored.
	            try
	            {
		            eventForm.Buttons[Button.GoToWebsite].Enabled = true;
	            }
	            catch
	            {
	            }
            }
        }
    }
}
