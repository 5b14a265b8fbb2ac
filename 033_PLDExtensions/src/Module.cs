/*
 * Adds a context-menu entry that minimizes every open form of three listed types, and reports how
 * often import and export were used. Right-clicking one of those forms adds the entry in the
 * before-action phase and removes it in the after-action phase. Choosing the entry calls
 * MinimizeAll. The designer form increments the two static counters on each button press, and
 * ReportFeedback reads them when feedback is gathered.
 */
using PLDExtensions.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;

namespace PLDExtensions
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Nothing in this class resets these counters, so each one keeps growing for as long as
        /// the process runs.
        /// </summary>
        internal static int ExportClicks = 0;
        internal static int ImportClicks = 0;

        public Module(AddonData addonData) : base(addonData)
        {
        }

        public override FeedbackModule ReportFeedback()
        {
            var module = new FeedbackModule("BOY_PLD", "PLD Extensions");
            module.AddEntry(new ModuleEntry("Import count", ImportClicks));
            module.AddEntry(new ModuleEntry("Export count", ExportClicks));
            return module;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Acting only in the before-action phase makes the minimize run once per click rather
            // than again on the after-action event.
            if (pVal.MenuUID == MenuItems.MinimizeAll && pVal.BeforeAction) MinimizeAll();
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            switch (eventForm.TypeEx)
            {
                case "60500":
                case "60550":
                case "60551":
                    // The entry exists only between the before and after phases of the
                    // right-click, so it is offered only on these three form types.
                    if (pVal.BeforeAction)
                        B1MenuItem.TopmenuSections.Data.AddMenuItem(MenuItems.MinimizeAll, Translation.MinimizePrintLayoutDesigner);
                    else
                        B1MenuItem.RemoveMenuItem(MenuItems.MinimizeAll);
                    break;
                default:
                    break;
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are accepted from any form so the minimize entry is caught wherever it
            // is chosen; the other events are limited to the listed form types.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "60213");
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "60213");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK,
                "60500", "60550", "60551");
            
            return EventFilter;
        }

        private static void MinimizeAll()
        {
            var formsOf60550 = B1Form.GetFormsOfType("60550");
            var formsOf60551 = B1Form.GetFormsOfType("60551");
            var formsOf60500 = B1Form.GetFormsOfType("60500");

            foreach (var form in formsOf60550)
            {
                form.State = BoFormStateEnum.fs_Minimized;
            }
            foreach (var form in formsOf60551)
            {
                form.State = BoFormStateEnum.fs_Minimized;
            }
            foreach (var form in formsOf60500)
            {
                form.State = BoFormStateEnum.fs_Minimized;
            }
        }
    }
}
