/*
 * Tests the report form BOY_90_BUD_REPORT, which runs the quarterly report with the chosen budget
 * and filters as parameters and refuses to run without a budget. Each instance resets the data
 * first.
 */
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class ReportTests : IClassFixture<BudgetData>
    {
        private readonly AddonFixture _addon;

        public ReportTests(AddonFixture addon)
        {
            _addon = addon;
            BudgetData.Reset(addon);
        }

        [Fact]
        public void ReportShowsTheChosenBudgetWithItsFilters()
        {
            var code = BudgetData.Budget("Per employee", 2, useSalesEmployee: "Y");
            _addon.Run("menu BOY_90_BUDGET_REPORT");
            _addon.Run("select BOY_90_BUD_REPORT BOY_10 " + code);
            _addon.Run("select BOY_90_BUD_REPORT BOY_05 1");
            _addon.Run("select BOY_90_BUD_REPORT BOY_13 2");
            _addon.Run("click BOY_90_BUD_REPORT BOY_14");
            var report = BudgetData.ShownReport();

            Assert.Contains("Report: B1 Budget - Quarterly", report);
            // The newline after each value checks that the value ends there, so 1 could not also
            // match 10.
            Assert.Contains("Parameter Budget: " + code + "\n", report);
            Assert.Contains("Parameter SalesEmployee: 1\n", report);
            // Project and profit centre come through as -999, the value a saved line holds when
            // none is chosen.
            Assert.Contains("Parameter Project: -999\n", report);
            Assert.Contains("Parameter ProfitCenter: -999\n", report);
        }

        [Fact]
        public void ReportWithoutBudgetIsRefused()
        {
            _addon.Run("menu BOY_90_BUDGET_REPORT");
            Assert.Contains("No budget selected", _addon.Run("click BOY_90_BUD_REPORT BOY_14"));
        }
    }
}
