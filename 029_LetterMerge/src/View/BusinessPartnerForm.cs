/*
 * Adds a letter-merge button to forms of type "134" and opens the single letter-merge form when
 * that button is pressed. The button is built while the form loads, placed beside item "271" and
 * scaled to the client font size. Pressing it in OK, update or view mode opens the merge form for
 * that form, and each successful data load enables it again.
 */
using System;
using SBO.QuariFen;
using SBO.UI.Events;
using SBO.UI;
using SBO.Enviroment;
using SAPbouiCOM;

namespace LetterMerge.View
{
    public class BusinessPartnerForm : ModuleFormAdapter
    {
        public BusinessPartnerForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        { }

        private struct Button
        {
            public const string LetterMerge = "BOY_20_LM";
        }

        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only form type "134" is handled; other forms get only the base handling.
            if (pVal.FormTypeEx == "134")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                    // Returning here keeps the load event from also being tested as a button
                    // press.
                    return;
                }
                if (pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_OK_MODE) || pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_UPDATE_MODE) || pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_VIEW_MODE))
                {
                    SingleLetterMergeForm.OpenForm(eventForm);
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx != "134") return;

            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                try
                {
                    // Any error while reaching the button is ignored, so a failure here can't
                    // interrupt the data load.
                    eventForm.Buttons[Button.LetterMerge].Enabled = true;
                }
                catch { }
            }
        }

        private static void DesignForm(B1Form eventForm)
        {
            // The form is frozen while the button is added and positioned, and unfrozen at the
            // end.
            eventForm.Freeze();

            // The base size 80×19 applies at font size 10 and is scaled by FontSize/10; at font
            // size 12 the factor is 1.2, giving 96×23 after Convert.ToInt32 rounds 22.8.
            int width = 80;
            int height = 19;

            if (10 != ClientConfiguration.CurrentConfiguration.FontSize)
            {
                var uiChangeDbl = Convert.ToDouble(ClientConfiguration.CurrentConfiguration.FontSize) / Convert.ToDouble(10);
                width = Convert.ToInt32(width * uiChangeDbl);
                height = Convert.ToInt32(height * uiChangeDbl);
            }

            eventForm.Buttons.Add(Button.LetterMerge, LetterMerge.IXVONIX.Translation.LetterMerge, width, height);
            var lang = Addon.CurrentRunningLanguage;
            // For Hebrew the button sits to the right of item "271", otherwise to its left, with a
            // gap of 5 in both cases.
            if (lang == BoLanguages.ln_Hebrew)
            {
                eventForm.Buttons[Button.LetterMerge].PlaceRightTo("271", 5);
            }
            else
            {
                eventForm.Buttons[Button.LetterMerge].PlaceLeftTo("271", 5);
            }
            eventForm.Buttons[Button.LetterMerge].Enabled = true;
            // The button stays disabled in find and add modes, so it can only be pressed on an
            // existing record.
            eventForm.Buttons[Button.LetterMerge].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
            eventForm.Buttons[Button.LetterMerge].SetEnabledStatus(BoAutoFormMode.afm_Add, false);

            eventForm.UnFreeze();
        }

    }
}
