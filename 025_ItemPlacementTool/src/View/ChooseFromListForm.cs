/*
 * Adds a New button to choose-from-list windows of form type 9999. When that button is pressed, it
 * clicks item 2 and opens the configuration form for the stored target form and item. Other code
 * must set the target UIDs and raise ChooseFromListWindowAboutToBeShown before the window loads.
 */
#region

using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.View;

#endregion

namespace ItemPlacementTool.View
{
    public class ChooseFromListForm : ModuleFormAdapter
    {
        public const string FormType = "9999";
        public static string AddTargetItemUid;
        public static string AddTargetFormUid;
        public static bool ChooseFromListWindowAboutToBeShown;

        public ChooseFromListForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // The flag is cleared on the first loading event, so the button is added once per
                // request rather than on every load.
                if (ChooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    ChooseFromListWindowAboutToBeShown = false;
                    // In Hebrew the button goes left of item 2, and in other languages to its
                    // right, in both cases with an offset of 3.
                    if (SBO.QuariFen.Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                    {
                        ((B1Item)eventForm.Buttons.Add(Button.New, LRF.Translation.NewWithShortcut)).PlaceLeftTo("2",3);
                    }
                    else
                    {
                        ((B1Item)eventForm.Buttons.Add(Button.New, LRF.Translation.NewWithShortcut)).PlaceRightTo("2", 3);
                    }
                    
                }

                if(pVal.IsItemPressed(Button.New))
                {
                    ((B1Item)eventForm.Buttons["2"]).Click();
                    UniversalFunctions.View.ConfigurationForm.OpenForm(AddTargetFormUid, AddTargetItemUid, string.Empty, -1);

                }
            }
        }


        private struct Button
        {
            public const string New = "BOY_IPT_1";
        }
    }
}
