/*
 * Tests the month details form BOY_90_BSD, opened by double-clicking a scenario line, on a budget
 * whose year starts in April and an even default method. Each instance resets the data, stores
 * method 1 with twelve equal factors and opens the scenario, so every test starts from the same
 * lines.
 */
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class DetailsTests : IClassFixture<BudgetData>
    {
        private readonly AddonFixture _addon;

        public DetailsTests(AddonFixture addon)
        {
            _addon = addon;
            BudgetData.Reset(addon);
            BudgetData.Method(1, "Even", "Y", 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
            // The budget year runs from April.
            BudgetData.OpenScenario(_addon, BudgetData.Budget("Customers", 2, startMonth: 4));
        }

        [Fact]
        public void MonthDetailsShowTheBudgetYearAndWriteChangesBack()
        {
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 1200");
            _addon.Run("click BOY_90_BS 1");
            // Saved lines come after the unsaved ones: C1 is row 1 now.
            BudgetData.DoubleClick("BOY_90_BS", "BOY_14", 1);
            var shown = _addon.Run("show BOY_90_BSD");
            _addon.Run("set BOY_90_BSD BOY_60 0 BOY_90b 300");
            _addon.Run("click BOY_90_BSD BOY_20");
            _addon.Run("click BOY_90_BSD 1");
            _addon.Run("close BOY_90_BSD");
            var parent = _addon.Run("show BOY_90_BS");
            _addon.Run("click BOY_90_BS 1");

            // Month 0 is April and month 11 is March; 100 of 1200 is 8.333333 percent.
            Assert.Contains("0 | April | 100 | 8.333333 |", shown);
            Assert.Contains("11 | March | 100 | 8.333333 |", shown);
            // The method reads -1 now, as for a manual split, and the line's total stays 1200.
            Assert.Contains("| Y | C1 | Alfa | -1 | 1200 |", parent);
            Assert.Equal("1|0|300 2|0|100 3|0|100 4|0|100 5|0|100 6|0|100 7|0|100 8|0|100 9|0|100 10|0|100 11|0|100 12|100|0", BudgetData.Months("C1"));
        }

        [Fact]
        public void DetailsNeedAnIncludedLineAndMonthsThatAddUp()
        {
            // A line without a total is not included, so the double-click opens no details; once
            // it has a total, raising one month to 300 breaks the sum.
            BudgetData.DoubleClick("BOY_90_BS", "BOY_14", 0);
            Assert.DoesNotContain("BOY_90_BSD", _addon.Run("forms"));

            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 1200");
            BudgetData.DoubleClick("BOY_90_BS", "BOY_14", 0);
            _addon.Run("set BOY_90_BSD BOY_60 0 BOY_90b 300");

            Assert.Contains("Monthly total does not match total", _addon.Run("click BOY_90_BSD 1"));
        }
    }
}
