/*
 * Adds a "New" button to the choose-from-list window of form type FormType, and uses it to open
 * the configuration form. The button is added only while Module.ChooseFromListWindowAboutToBeShown
 * is set. Pressing it opens the configuration form for the target that Module stores, then clears
 * that target.
 */
namespace AddAndEditMenus.View
{
    using global::AddAndEditMenus.LRF;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;

    public class ChooseFromListForm : ModuleFormAdapter
    {
        public const string FormType = "9999";

        public ChooseFromListForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == ChooseFromListForm.FormType)
            {
                // The flag is cleared as soon as the button is added, so the button is added at
                // most once per time the flag is set.
                if (Module.ChooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    Module.ChooseFromListWindowAboutToBeShown = false;

                    // Button "2" is the form's cancel button by client convention. The new button
                    // sits three units to its right, or to its left in Hebrew to follow the
                    // right-to-left layout.
                    if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, Translation.NewWithShortcut).PlaceRightTo("2", 3);
                    }
                    else
                    {
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, Translation.NewWithShortcut).PlaceLeftTo("2", 3);
                    }
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    // The list window is closed through its cancel button before the configuration
                    // form opens.
                    eventForm.Buttons["2"].Click();

                    UniversalFunctions.View.ConfigurationForm.OpenForm(Module.AddTargetFormUid, Module.AddTargetItemUid, Module.AddTargetColUid, Module.AddTargetRow);

                    // The stored target is reset, with the row set to -1, so that a later press
                    // does not reuse a stale form, item, column or row.
                    Module.AddTargetColUid = string.Empty;
                    Module.AddTargetFormUid = string.Empty;
                    Module.AddTargetItemUid = string.Empty;
                    Module.AddTargetRow = -1;
                }
            }
        }

        private struct Button
        {
            public const string New = "BOY_60_1";
        }
    }
}
