/*
 * Two choose-from-list adapters that add a New button to windows of form type 9999. When that
 * button is pressed, they click the form's item "2" and open the form for creating a report
 * definition or a report action. A caller first calls ReadyForOpen with the target form, item,
 * column and row. Those values live in static fields, so only the latest call per class counts.
 * The next loading event for that form type clears the flag and adds the button, so the button
 * appears once per ReadyForOpen.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.View
{
    public class ChooseFromListCrystalDefinitionForm : ModuleFormAdapter
    {
        public const string FormType = "9999";
        /// <summary>
        /// ReadyForOpen sets this flag and the next form load clears it. Loads with no ReadyForOpen
        /// before them get no button.
        /// </summary>
        private static bool _chooseFromListWindowAboutToBeShown = false;
        private static string _addTargetFormUid;
        private static string _addTargetItemUid;
        private static string _addTargetColumnUid;
        private static int _addTargetRow;

        /// <summary>
        /// Each class uses its own button UID, so a press is handled only by the class that added
        /// that button.
        /// </summary>
        private struct Button
        {
            public const string New = "BOY_85_2";
        }

        public ChooseFromListCrystalDefinitionForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (_chooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    _chooseFromListWindowAboutToBeShown = false;
                    // Hebrew is laid out right to left, so the button goes to the left of item "2"
                    // instead of the right.
                    if (SBO.QuariFen.Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        eventForm.Buttons.Add(Button.New, SboTranslation.New).PlaceRightTo("2");
                    }
                    else
                    {
                        eventForm.Buttons.Add(Button.New, SboTranslation.New).PlaceLeftTo("2");
                    }
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    // Item "2" is clicked before the definition form opens with the target saved
                    // by ReadyForOpen.
                    eventForm.Buttons["2"].Click();
                    ReportDefinitionForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColumnUid, _addTargetRow);
                }
            }
        }

        /// <summary>
        /// Must be called before the list window loads. It stores where the new record should go
        /// and arms the button for the next load.
        /// </summary>
        public static void ReadyForOpen(string addTargetFormUid, string addTargetItemUid, string addTargetColumnUid, int addTargetRow)
        {
            _addTargetFormUid = addTargetFormUid;
            _addTargetItemUid = addTargetItemUid;
            _addTargetColumnUid = addTargetColumnUid;
            _addTargetRow = addTargetRow;
            _chooseFromListWindowAboutToBeShown = true;
        }
    }

    /// <summary>
    /// Uses the same mechanism as ChooseFromListCrystalDefinitionForm, with separate static state
    /// and button UID, but opens ReportActionForm.
    /// </summary>
    public class ChooseFromListReportActionForm : ModuleFormAdapter
    {
        public const string FormType = "9999";
        private static bool _chooseFromListWindowAboutToBeShown = false;
        private static string _addTargetFormUid;
        private static string _addTargetItemUid;
        private static string _addTargetColumnUid;
        private static int _addTargetRow;

        private struct Button
        {
            public const string New = "BOY_85_1";
        }

        public ChooseFromListReportActionForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (_chooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    _chooseFromListWindowAboutToBeShown = false;
                    if (SBO.QuariFen.Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        eventForm.Buttons.Add(Button.New, SboTranslation.New).PlaceRightTo("2");
                    }
                    else
                    {
                        eventForm.Buttons.Add(Button.New, SboTranslation.New).PlaceLeftTo("2");
                    }
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    eventForm.Buttons["2"].Click();
                    ReportActionForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColumnUid, _addTargetRow);
                }
            }
        }

        public static void ReadyForOpen(string addTargetFormUid, string addTargetItemUid, string addTargetColumnUid, int addTargetRow)
        {
            _addTargetFormUid = addTargetFormUid;
            _addTargetItemUid = addTargetItemUid;
            _addTargetColumnUid = addTargetColumnUid;
            _addTargetRow = addTargetRow;
            _chooseFromListWindowAboutToBeShown = true;
        }
    }
}
