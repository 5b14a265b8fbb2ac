/*
 * Tries single rules of the rate import on GBP, whose rates the constructor deletes before every
 * test, since xUnit builds a new instance for each one. SetRatesNow saves the given settings,
 * presses the import button and returns the form's output. It then always restores the default
 * settings, so the next test starts from the same setup. The feed gives GBP as 8.5 unless a test
 * changes it.
 */
using System;
using System.Linq;
using SBO.Businesslogic;
using SBO.DI;
using Xunit;

namespace Tests.ExchangeRates
{
    /// <summary>The rules the rate import rests on, tried on GBP (its rates are removed first).</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        private readonly AddonFixture _addon;

        public RuleTests(AddonFixture addon)
        {
            _addon = addon;
            AddonFixture.Sql("DELETE FROM ORTT WHERE Currency = 'GBP'");
        }

        private string SetRatesNow(params string[] configuration)
        {
            RateFeed.Form(_addon, true, configuration);
            try
            {
                return RateFeed.Form(_addon, false, "click BOY_17");
            }
            finally
            {
                RateFeed.Form(_addon, true, "set BOY_6 4", "set BOY_7 0", "set BOY_8 100", "set BOY_14 0", "set BOY_15 0", "set BOY_16 0", "select BOY_10 D");
            }
        }

        /// <summary>
        /// Answer 1 accepts the deviating rate and 8.5 is stored; answer 2 refuses it, so nothing
        /// is stored and the refusal is reported.
        /// </summary>
        [Theory]
        [InlineData(1, 8.5)]
        [InlineData(2, null)]
        public void RateBeyondTheDeviationFromTheLastRateIsImportedOnlyWhenTheUserAgrees(int answer, double? expected)
        {
            // Yesterday's 7 is the last rate the deviation is measured against: 8.5 minus 7 gives
            // the 1.5 in the message.
            new B1BOB().SetCurrencyRate("GBP", DateTime.Today.AddDays(-1), 7, true);
            // The answer is queued before the click, so the question raised during the import is
            // answered with it.
            _addon.Run("answer " + answer);
            // BOY_8 is lowered from the reset value 100 to 10, which makes the jump from 7 to 8.5
            // count as a deviation.
            var output = SetRatesNow("set BOY_8 10");

            Assert.Contains("The rate of currency GBP deviates by 1.5 (today 8.5 vs. last rate 7)", output);
            Assert.Equal(expected, RateFeed.Rate("GBP"));
            Assert.Equal(answer == 2, output.Contains("Rates for GBP not imported due to deviations"));
        }

        [Fact]
        public void FeesAreAddedBeforeTheRateIsInvertedForIndirectQuotation()
        {
            // Indirect quotation is switched on for the company, and the cached company info is
            // cleared so that the import reads the new value; the finally block switches back and
            // clears the cache again.
            AddonFixture.Sql("UPDATE OADM SET DirectRate = 'N'");
            B1CompanyInfo.ClearCache();
            try
            {
                SetRatesNow("set BOY_15 0.02", "set BOY_14 1");
            }
            finally
            {
                AddonFixture.Sql("UPDATE OADM SET DirectRate = 'Y'");
                B1CompanyInfo.ClearCache();
            }
            // 8.5 plus the fee 0.02 is 8.52, and times 1.01 (BOY_14 at 1) it is 8.6052. Only then
            // is it inverted: 1 / 8.6052 rounds to 0.1162.
            Assert.Equal(Math.Round(1 / ((8.5 + 0.02) * 1.01), 4), RateFeed.Rate("GBP"));
        }

        [Fact]
        public void DaysInTheFutureMoveTheDayAndMissingDaysBeforeItAreFilled()
        {
            SetRatesNow("set BOY_16 1", "set BOY_7 2");

            // With BOY_16 at 1 the rate is dated tomorrow, and with BOY_7 at 2 yesterday and today
            // are filled too, while the day before yesterday stays empty.
            Assert.Equal(new double?[] { null, 8.5, 8.5, 8.5 }, new[] { -2, -1, 0, 1 }.Select(d => RateFeed.Rate("GBP", d)));
        }

        [Fact]
        public void MonthlyIntervalFillsEveryDayOfTheMonth()
        {
            SetRatesNow("select BOY_10 M");

            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Every day of the current month, from the first to the last, must hold 8.5; each day
            // is looked up by its offset in days from today.
            Assert.All(Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)), d => Assert.Equal(8.5, RateFeed.Rate("GBP", (first.AddDays(d) - DateTime.Today).Days)));
            // The last day of the previous month must stay empty, so the fill stops at the start
            // of the month.
            Assert.Null(RateFeed.Rate("GBP", (first.AddDays(-1) - DateTime.Today).Days));
        }

        [Fact]
        public void UserWithoutFullRightsToImportRatesImportsNone()
        {
            // Limiting user 1 to R on permission 6 must make the import do nothing, not even show
            // a message.
            AddonFixture.Sql("INSERT INTO USR3 (UserLink, PermId, Permission) VALUES (1, '6', 'R')");
            try
            {
                Assert.DoesNotContain("[message]", RateFeed.Form(_addon, false, "click BOY_17"));
            }
            finally
            {
                AddonFixture.Sql("DELETE FROM USR3 WHERE PermId = '6'");
            }
            Assert.Null(RateFeed.Rate("GBP"));
        }

        [Fact]
        public void FeedThatCannotBeReadIsReportedWithAHintAboutIsoCodes()
        {
            RateFeed.Gbp = null;
            try
            {
                var output = RateFeed.Form(_addon, false, "click BOY_17");
                // A 404 from the feed must be reported together with the hint about ISO codes, and
                // no GBP rate is stored.
                Assert.Contains("(404) Not Found.) - Please ensure that ISO currency codes are specified", output);
            }
            finally
            {
                RateFeed.Gbp = "850,00";
            }
            Assert.Null(RateFeed.Rate("GBP"));
        }
    }
}
