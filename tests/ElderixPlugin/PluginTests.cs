/*
 * Checks the plugin adapter and its event filter without a running client. A nested adapter
 * subclass adds one menu-click entry to the inherited filter and returns it, which is all the
 * reset test needs. The adapter test passes null event objects to every handler and expects each
 * one to leave its bubble flag true. The filter tests show how entries merge: there is one entry
 * per event type, form types are collected without blanks or repeats, and an entry with no form
 * types stands for any form.
 */
using Elderix.Plugin;
using SAPbouiCOM;
using Xunit;

namespace Tests.ElderixPlugin
{
    public class PluginTests
    {
        private class Plugin : PluginAdapter
        {
            public override AddonEventFilter SetupEventFilter()
            {
                EventFilter.Add(BoEventTypes.et_MENU_CLICK);
                return EventFilter;
            }
        }

        [Fact]
        public void AdapterLetsEveryEventContinue()
        {
            IPlugin plugin = new Plugin();
            ItemEvent item = null; MenuEvent menu = null; BusinessObjectInfo data = null; ContextMenuInfo rightClick = null;
            PrintEventInfo print = null; ReportDataInfo report = null; ProgressBarEvent progress = null;
            plugin.ItemEvent("F1", ref item, out var b1);
            plugin.MenuEvent(ref menu, out var b2);
            plugin.FormDataEvent(ref data, out var b3);
            plugin.RightClickEvent(ref rightClick, out var b4);
            plugin.PrintEvent(ref print, out var b5);
            plugin.ReportDataEvent(ref report, out var b6);
            plugin.ProgressBarEvent(ref progress, out var b7);
            plugin.EventShutdown(true);
            Assert.True(b1 && b2 && b3 && b4 && b5 && b6 && b7);
        }

        [Fact]
        public void FilterKeepsOneEntryPerEventTypeWithDistinctFormTypes()
        {
            var filter = new AddonEventFilter();
            // The blank and null form types are dropped and the repeated 139 is kept once, so the
            // merged entry ends as 139, 142 in first-seen order; the second Add extends the first
            // entry rather than making a new one.
            filter.Add(BoEventTypes.et_ITEM_PRESSED, "139", "", "139");
            filter.Add(BoEventTypes.et_ITEM_PRESSED, "142", null, "139");
            filter.Add(BoEventTypes.et_FORM_LOAD);
            Assert.Equal(2, filter.Count);
            Assert.Equal(new[] { "139", "142" }, filter[0].FormTypes);
            Assert.Empty(filter[1].FormTypes);
        }

        [Fact]
        public void EntryForAnyFormStaysForAnyForm()
        {
            var filter = new AddonEventFilter();
            filter.Add(BoEventTypes.et_CLICK, "139");
            // An entry with no form types widens the click entry to every form, and the later 142
            // does not narrow it again.
            filter.Add(new AddonFilterEntry(BoEventTypes.et_CLICK));
            filter.Add(BoEventTypes.et_CLICK, "142");
            Assert.Empty(filter[0].FormTypes);
        }

        [Fact]
        public void ResetDropsEntriesButKeepsCatchFlags()
        {
            IPlugin plugin = new Plugin();
            plugin.EventFilter.CatchStatusbarEvent = true;
            Assert.Equal(1, plugin.SetupEventFilter().Count);
            // Reset clears the entries only; catch flags such as CatchStatusbarEvent belong to the
            // filter itself and keep their value.
            plugin.EventFilter.Reset();
            Assert.Equal(0, plugin.EventFilter.Count);
            Assert.True(plugin.EventFilter.CatchStatusbarEvent);
        }
    }
}
