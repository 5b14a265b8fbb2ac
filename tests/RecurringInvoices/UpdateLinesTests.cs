/*
 * Tests the BOY_ABON_LINES_UPDATE menu, which refreshes template lines from the current item data.
 * Template 30 is marked for update and template 31 is not, so only 30's line takes the item's
 * description, price and totals, while 31 keeps "Old text" and 90. The second test shows the
 * update is refused while a template form is still open.
 */
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class UpdateLinesTests
    {
        private readonly AddonFixture _addon;

        public UpdateLinesTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        [Fact]
        public void LinesMarkedForUpdateTakeTheItemsLatestData()
        {
            Company.Template(30, "C100", 3, "SEP", update: "Y");
            Company.Template(31, "C100", 3, "SEP");
            _addon.CloseAll("BOY_ABON_MAIN");
            // The answer is queued before the menu is sent, so it is ready for the prompt the
            // update raises.
            _addon.Run("answer 1");
            var o = _addon.Run("menu BOY_ABON_LINES_UPDATE");
            System.Console.WriteLine(o);

            Assert.Equal(new[] { "30|Support agreement|100|180|S1|3", "31|Old text|90|162|S1|3" },
                AddonFixture.Rows("SELECT DocEntry, U_BOY_DESC, U_BOY_PRI, U_BOY_TOT, U_BOY_VATG, U_BOY_SAL FROM [@BOY_ABON_LINES] WHERE DocEntry IN (30, 31) ORDER BY DocEntry"));
            // 171 is the refreshed line total 180 less 5 %, so the header total is recomputed from
            // the updated line.
            Assert.Equal("171", AddonFixture.Value("SELECT U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = 30"));
        }

        [Fact]
        public void UpdateIsRefusedWhileATemplateFormIsOpen()
        {
            // The set-up menu leaves a template form open, which is what makes the update refuse;
            // the form is closed only after the menu ran.
            _addon.Run("menu BOY_ABON_SETUP");
            _addon.Run("answer 1");
            var o = _addon.Run("menu BOY_ABON_LINES_UPDATE");
            _addon.CloseAll("BOY_ABON_MAIN");
            Assert.Contains("Please close all open recurring invoice lines", o);
        }
    }
}
