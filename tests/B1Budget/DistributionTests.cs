/*
 * Tests the distribution method form BOY_90_BUD_DIS, which saves a name, a total and twelve month
 * factors to @BOY_90_BUD_DIS. The constructor resets the data and reuses the form if it is still
 * open. It opens the form through its menu only when the click on BOY_5 returns an error, then
 * sends menu 1282 so each test starts a new record.
 */
using SAPbouiCOM;
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class DistributionTests : IClassFixture<BudgetData>
    {
        private readonly AddonFixture _addon;

        public DistributionTests(AddonFixture addon)
        {
            _addon = addon;
            BudgetData.Reset(addon);
            // The form stays open between tests: the client stand-in fills no record into a UDO
            // form built again from its saved XML, so later tests start a new record on it.
            if (_addon.Run("click BOY_90_BUD_DIS BOY_5").StartsWith("[error]"))
            {
                _addon.Run("menu BOY_90_BUDGET_DIS");
            }
            _addon.Run("menu 1282");
        }

        [Fact]
        public void DistributionFormSavesMethodWithItsMonthFactors()
        {
            // Total 6 equals 3 + 2 + 1 over the first three months, so the save passes and the
            // other nine months stay 0.
            _addon.Run("set BOY_90_BUD_DIS BOY_5 Spring");
            _addon.Run("set BOY_90_BUD_DIS BOY_6 6");
            _addon.Run("set BOY_90_BUD_DIS BOY_7 0 BOY_10 3");
            _addon.Run("set BOY_90_BUD_DIS BOY_7 1 BOY_10 2");
            _addon.Run("set BOY_90_BUD_DIS BOY_7 2 BOY_10 1");
            _addon.Run("click BOY_90_BUD_DIS 1");

            Assert.Equal(new[] { "Spring|6|3|2|1|0|0|0|0|0|0|0|0|0" }, AddonFixture.Rows("SELECT U_BOY_NAME, U_BOY_TOT, U_BOY_M1, U_BOY_M2, U_BOY_M3, U_BOY_M4, U_BOY_M5, U_BOY_M6, U_BOY_M7, U_BOY_M8, U_BOY_M9, U_BOY_M10, U_BOY_M11, U_BOY_M12 FROM [@BOY_90_BUD_DIS]"));
        }

        [Fact]
        public void MethodNeedsNameAndTotalEqualToItsMonths()
        {
            // No name, a total of 0 and a month sum of 4 fail all three checks in one save, and no
            // row is written.
            _addon.Run("set BOY_90_BUD_DIS BOY_6 0");
            _addon.Run("set BOY_90_BUD_DIS BOY_7 0 BOY_10 4");
            var output = _addon.Run("click BOY_90_BUD_DIS 1");

            Assert.Contains("No name entered", output);
            Assert.Contains("Total cannot be zero", output);
            Assert.Contains("Total does not match sum of months", output);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_90_BUD_DIS]"));
        }

        [Fact]
        public void ShownMethodBecomesDefaultAndCannotBeRemovedWhileInUse()
        {
            // Method 1 starts as the default; entry E1 uses method 2, which is what counts as in
            // use.
            BudgetData.Method(1, "Even", "Y", 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
            BudgetData.Method(2, "Spring", "N", 3, 2, 1);
            AddonFixture.Sql("INSERT INTO [@BOY_90_BUD_ENTRY] (Code, Name, U_BOY_DMETHOD) VALUES ('E1', 'E1', 2)");
            // The form shows method 2 (the client stand-in has no record browsing of its own).
            var form = Client.Application.Forms.Item("BOY_90_BUD_DIS");
            // The record is set through the data source as DocEntry 2 and the form put in OK mode,
            // as if it had been browsed to.
            form.DataSources.DBDataSources.Item("@BOY_90_BUD_DIS").SetValue("DocEntry", 0, "2");
            form.Mode = BoFormMode.fm_OK_MODE;

            // Making method 2 the default clears the flag on method 1, leaving one Y.
            Assert.Contains("This entry is now default", _addon.Run("click BOY_90_BUD_DIS BOY_11"));
            Assert.Equal(new[] { "1|N", "2|Y" }, AddonFixture.Rows("SELECT DocEntry, U_BOY_DFLT FROM [@BOY_90_BUD_DIS] ORDER BY DocEntry"));
            Assert.Contains("This entry cannot be removed since it is in use", _addon.Run("menu 1283"));
        }
    }
}
