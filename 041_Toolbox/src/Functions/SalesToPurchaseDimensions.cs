/*
 * On form type "150", while the option is enabled, adds a button sized like button "112" and
 * placed below it. Pressing it copies the selection of combo "75" into combo "51" and the edit
 * texts "66", "54", "61", "67" and "71" into "37", "10", "99", "38" and "47". The form is frozen
 * during the copy so it redraws only once.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class SalesToPurchaseDimensions : IFunction, IFunctionItemEvent
    {
        private struct Button
        {
            public const string KopierKnap = "BOY_UP_1";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx == "150")
            {
                if (config.Items.UseSaleToPurchaseDimensions)
                {
                    if (!pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD)
                    {
                        var refBt = eventForm.Buttons["112"];
                        var caption = "<<";
                        // Hebrew runs right to left, so the arrow caption points the other way.
                        if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                        {
                            caption = ">>";
                        }
                        // Taking width and height from button "112" keeps the new button the same
                        // size as its neighbour without separate font-size scaling.
                        var newBt = eventForm.Buttons.AddToPane(1, Button.KopierKnap, caption, refBt.Width, refBt.Height);
                        newBt.Description = LRF.Translation.GetUnits;
                        newBt.PlaceBelow("112");
                        newBt.SetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Find, false);
                    }
                    if (pVal.IsItemPressed(Button.KopierKnap))
                    {
                        eventForm.Freeze();
                        // Selects in combo "51" the value currently selected in combo "75"; the
                        // edit text copies below go by their Value text.
                        eventForm.ComboBoxes["51"].SelectByValue(eventForm.ComboBoxes["75"].SelectedValue);
                        eventForm.EditTexts["37"].Value = eventForm.EditTexts["66"].Value;
                        eventForm.EditTexts["10"].Value = eventForm.EditTexts["54"].Value;
                        eventForm.EditTexts["99"].Value = eventForm.EditTexts["61"].Value;
                        eventForm.EditTexts["38"].Value = eventForm.EditTexts["67"].Value;
                        eventForm.EditTexts["47"].Value = eventForm.EditTexts["71"].Value;
                        eventForm.UnFreeze();
                    }
                }
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Items.UseSaleToPurchaseDimensions)
            {
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "150");
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "150");
            }
        }
    }
}
