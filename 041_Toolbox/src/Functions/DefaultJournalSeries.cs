/*
 * Writes the configured journal series into the Series field of the OJDT data source on journal
 * entry forms. It does this after such a form loads in add mode, and again after the add menu runs
 * on an open one. Only the load event is registered in the filter; the menu path is a static
 * method with no interface behind it.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Puts the configured series on a new journal entry (form 392), when it opens and after menu
    /// 1282 (add). The series "-1" means none.
    /// </summary>
    public class DefaultJournalSeries : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx == "392" && pVal.IsFormLoading(EventState.After) && pVal.IsFormModeAdd)
            {
                SetSeries(eventForm, config);
            }
        }

        public static void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, Config config)
        {
            if (pVal.MenuUID == "1282" && !pVal.BeforeAction && eventForm != null && eventForm.TypeEx == "392")
            {
                SetSeries(eventForm, config);
            }
        }

        private static void SetSeries(B1Form eventForm, Config config)
        {
            var series = config.Financials.JournalSeries;
            // When the option is off, or the series is empty or "-1", nothing is written and the
            // form keeps its own series.
            if (config.Financials.UseDefaultJournalEntrySeries && !string.IsNullOrEmpty(series) && series != "-1")
            {
                eventForm.DBDatasources["OJDT"].SetValue("Series", series);
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Financials.UseDefaultJournalEntrySeries)
            {
                // Without this registration the load event does not reach HandleItemEvent, which
                // does not check the option itself.
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "392");
            }
        }
    }
}
