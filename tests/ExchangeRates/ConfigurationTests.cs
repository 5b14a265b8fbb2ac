/*
 * Drives the rate import setup form through the shared addon fixture and checks what lands in the
 * setup row, in the rates table and on the server schedule. Calls that change settings pass true
 * to RateFeed.Form, and those that only show or click pass false. Each test puts back the settings
 * it changed, because every class in the Addon collection shares one fixture and so one database.
 */
using Shared.Control;
using Xunit;

namespace Tests.ExchangeRates
{
    [Collection("Addon")]
    public class ConfigurationTests
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void ConfigurationIsSavedToTheSetupRow()
        {
            var form = RateFeed.Form(_addon, false, "show");
            Assert.Contains("BOY_9 combobox = \"0\" (1=European Central Bank, 0=National Bank of Denmark", form);
            try
            {
                // Choosing the source by its caption stores its key, so the source column reads 1
                // where the combobox first showed 0.
                RateFeed.Form(_addon, true, "select BOY_9 \"European Central Bank\"", "set BOY_6 2", "select BOY_10 M", "set BOY_15 0.5");
                Assert.Equal("1|2|M|0.5", string.Join("|", AddonFixture.Rows("SELECT U_BOY_SRC, U_BOY_RND, U_BOY_INT, U_BOY_DFEE FROM [@BOY_EXCHANGE_CONFIG] WHERE Code = 'Setup'")));
            }
            finally
            {
                // These are the values the other tests start from; RuleTests resets the same
                // settings after each import.
                RateFeed.Form(_addon, true, "select BOY_9 0", "set BOY_6 4", "select BOY_10 D", "set BOY_15 0");
            }
        }

        [Fact]
        public void SetRatesNowImportsTheMissingRatesFromTheFeed()
        {
            AddonFixture.Sql("DELETE FROM ORTT WHERE Currency = 'GBP'");
            // A feed value of 900,00 is expected back as rate 9, as the default 850,00 gives 8.5:
            // the comma is the decimal mark and the value ends up divided by 100.
            RateFeed.Gbp = "900,00";
            try
            {
                RateFeed.Form(_addon, false, "click BOY_17");
            }
            finally
            {
                RateFeed.Gbp = "850,00";
            }
            Assert.Equal(9, RateFeed.Rate("GBP"));
            // USD keeps the rate imported at start, while the deleted GBP rate is fetched again.
            Assert.Equal(6.4, RateFeed.Rate("USD"));
        }

        [Fact]
        public void ServerScheduleIsSavedOnTheServerAndShownAgain()
        {
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            RateFeed.Form(_addon, true, "click BOY_25", "set BOY_20 6", "set BOY_21 30", "set BOY_31 error@example.com");

            // the run time is kept on the server only, under the schedule id of the setup row
            var form = RateFeed.Form(_addon, false, "show");
            Assert.Contains("BOY_25 checkbox \"Enabled\" [x]", form);
            Assert.Contains("BOY_20 edit = \"6\"", form);
            Assert.Contains("BOY_21 edit = \"30\"", form);

            // switched off, the schedule is removed from the server
            RateFeed.Form(_addon, true, "click BOY_25");
            Assert.Empty(ScheduleController.GetSchedules());
        }
    }
}
