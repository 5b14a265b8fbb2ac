/*
 * Turns an Enter key press on document and journal forms into activation of menu item 5902 and
 * stops the Enter's normal handling. HandleItemEvent runs the journal check and the document check
 * independently, each gated by its own configuration flag, and each dispatches on FormTypeEx.
 * Positive form types act on the form itself; the negative types are passed to
 * GoToLastLineFromUdfSidebar, which finds the parent through B1Form.GetParentFormToSidebar,
 * focuses an editable field there and activates the same menu. SetupEventFilter registers key-down
 * for these types, so without it no event arrives.
 */
namespace Toolbox.Functions
{
    using System;
    using System.Linq;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;

    using Shared.Control;
    using Shared.Model;

    using Toolbox.Model;

    public class GoToLastLine : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Financials.UseEnterGotoLastLine)
            {
                // Both checks can run for one event; the form type switches keep them from acting
                // on the same form.
                GoToLastLineOnJournalEntry(pVal, eventForm);
            }

            if (config.Documents.UseEnterGoToLastLine)
            {
                GoToLastLineOnDocuments(pVal, eventForm);
            }
        }

        private static void GoToLastLineOnDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            string type = pVal.FormTypeEx;

            switch (type)
            {
                case "65213":
                case "65214":
                case "720":
                case "721":
                case "149":
                case "60091":
                case "65300":
                case "65308":
                case "140":
                case "139":
                case "180":
                case "179":
                case "133":
                case "60090":
                case "60092":
                case "65309":
                case "65301":
                case "141":
                case "540000988":
                case "142":
                case "181":
                case "182":
                case "143":
                    // Acts only before the key is processed, for Enter (character 13) on any item
                    // except BOY_97_4 and extended edit fields, outside Find mode, and when
                    // Modifiers is not exactly 0x1000; a value combining 0x1000 with another flag
                    // still passes. Because of short-circuit order, the Items lookup runs only for
                    // Enter key-downs in the before phase.
                    if (pVal.BeforeAction
                        && pVal.ItemUID != "BOY_97_4"
                        && pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && pVal.IsFormModeFind == false
                        && (int)pVal.Modifiers != 0x1000)
                    {
                        // A failing menu activation becomes a status bar warning and a log entry,
                        // but BubbleEvent is still cleared below, so Enter is consumed either way.
                        try
                        {
                            B1MenuItem.ActivateMenuItem("5902");
                        }
                        catch (Exception ex)
                        {
                            var error = SBO.QuariFen.LRF.SboTranslation.CouldNotGoToLastLine + ": " + ex.Message;
                            Notification.StatusbarWarning(error);
                            SBO.Logging.Log.WriteDefaultLogEntry(error);
                        }

                        pVal.BubbleEvent = false;
                    }

                    break;
                case "-65213":
                case "-65214":
                case "-720":
                case "-721":
                case "-149":
                case "-60091":
                case "-65300":
                case "-65308":
                case "-140":
                case "-139":
                case "-180":
                case "-179":
                case "-133":
                case "-60090":
                case "-60092":
                case "-65309":
                case "-65301":
                case "-141":
                case "-540000988":
                case "-142":
                case "-181":
                case "-182":
                case "-143":
                    // Same conditions as the positive types; here BubbleEvent is cleared only
                    // inside GoToLastLineFromUdfSidebar when everything there succeeds.
                    if (pVal.BeforeAction
                        && pVal.ItemUID != "BOY_97_4"
                        && pVal.EventType == BoEventTypes.et_KEY_DOWN
                        && pVal.CharPressed == 13
                        && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT
                        && pVal.IsFormModeFind == false
                        && (int)pVal.Modifiers != 0x1000)
                    {
                        GoToLastLineFromUdfSidebar(pVal, eventForm);
                    }

                    break;
            }
        }

        private static void GoToLastLineFromUdfSidebar(B1ItemEvent pVal, B1Form eventForm)
        {
            var parentForm = B1Form.GetParentFormToSidebar(eventForm.UniqueID);

            // With no parent form found nothing happens and Enter keeps its normal effect.
            if (parentForm != null)
            {
                // Takes the first visible, enabled edit item in GetAllItems order; Select and
                // Focus move input to the parent form before the menu is activated.
                var lastItem = XmlItemController.GetAllItems(parentForm).FirstOrDefault(x => x.Type == BoFormItemTypes.it_EDIT && x.Enabled && x.Visible);

                if (lastItem != null)
                {
                    try
                    {
                        // Freeze is undone in finally, so the parent is unfrozen even if Select,
                        // Focus or the menu throws; BubbleEvent is cleared only when all of them
                        // succeed.
                        parentForm.Freeze();
                        parentForm.Select();
                        parentForm.Items[lastItem.UniqueId].Focus();
                        B1MenuItem.ActivateMenuItem("5902");
                        pVal.BubbleEvent = false;
                    }
                    catch (Exception ex)
                    {
                        var error = "Unable to go to last line from UDF sidebar: " + ex.Message;
                        Notification.StatusbarWarning(error);
                        SBO.Logging.Log.WriteDefaultLogEntry(error);
                    }
                    finally
                    {
                        parentForm.UnFreeze();
                    }
                }
            }
        }

        private static void GoToLastLineOnJournalEntry(B1ItemEvent pVal, B1Form eventForm)
        {
            var type = pVal.FormTypeEx;

            switch (type)
            {
                case "392":
                case "390":
                    // Same Enter rule as for documents, without the BOY_97_4 exclusion; an
                    // exception from the menu activation is not caught here and goes to the
                    // caller.
                    if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13 && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT && pVal.IsFormModeFind == false && (int)pVal.Modifiers != 0x1000)
                    {
                        B1MenuItem.ActivateMenuItem("5902");
                        pVal.BubbleEvent = false;
                    }

                    break;
                case "-392":
                case "-390":
                    if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13 && eventForm.Items[pVal.ItemUID].Type != BoFormItemTypes.it_EXTEDIT && pVal.IsFormModeFind == false && (int)pVal.Modifiers != 0x1000)
                    {
                        GoToLastLineFromUdfSidebar(pVal, eventForm);
                    }

                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Documents.UseEnterGoToLastLine)
            {
                // The document flag's list also contains the negative journal types -392 and -390,
                // so their key-downs arrive whenever that flag is on.
                eventFilter.Add(BoEventTypes.et_KEY_DOWN, new[]
                {
                    "65213",
                    "65214",
                    "720",
                    "721",
                    "149",
                    "60091",
                    "65300",
                    "65308",
                    "140",
                    "139",
                    "180",
                    "179",
                    "133",
                    "60090",
                    "65300",
                    "65308",
                    "60092",
                    "65309",
                    "65301",
                    "141",
                    "540000988",
                    "142",
                    "181",
                    "182",
                    "143",
                    "65301",
                    "65309",
                    "-149",
                    "-60091",
                    "-65300",
                    "-65308",
                    "-140",
                    "-139",
                    "-180",
                    "-179",
                    "-133",
                    "-60090",
                    "-65300",
                    "-65308",
                    "-60092",
                    "-65309",
                    "-65301",
                    "-141",
                    "-540000988",
                    "-142",
                    "-181",
                    "-182",
                    "-143",
                    "-392",
                    "-390",
                    "-85",
                    "-65213",
                    "-65214",
                    "-720",
                    "-721",
                    "-65301",
                    "-65309"
                });
            }

            if (config.Financials.UseEnterGotoLastLine)
            {
                // Only the two positive journal types are tied to the financials flag.
                eventFilter.Add(BoEventTypes.et_KEY_DOWN, new[]
                {
                    "392",
                    "390"
                });
            }
        }
    }
}
