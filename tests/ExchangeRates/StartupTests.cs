/*
 * Checks what the exchange-rate module's start jobs did with the currencies and feed that RateFeed
 * set up before the add-on ran: codes filled in for currencies without an ISO code, and today's
 * rates imported.
 */
using Xunit;

namespace Tests.ExchangeRates
{
    [Collection("Addon")]
    public class StartupTests
    {
        /// <summary>
        /// The fixture is required but not stored; the tests only read what the started add-on
        /// wrote.
        /// </summary>
        public StartupTests(AddonFixture addon)
        {
        }

        [Fact]
        public void CurrencyWithoutIsoCodeGetsOneFromItsSymbolAtStart()
        {
            Assert.Equal("EUR", AddonFixture.Value("SELECT U_BOY_EXCODE FROM OCRN WHERE CurrCode = '€'"));
            Assert.Equal("", AddonFixture.Value("SELECT IFNULL(U_BOY_EXCODE, '') FROM OCRN WHERE CurrCode = 'USD'"));
        }

        [Fact]
        public void CurrencyWithAMixedCaseCodeGetsItsCodeToo()
        {
            AddonFixture.Sql("INSERT INTO OCRN (CurrCode, CurrName, ISOCurrCod) VALUES ('SFr', 'Franc', '')");
            try
            {
                global::ExchangeRates.Control.CurrencyExtensionController.CopyCurrencyCodeToB1UpExCode();
                Assert.Equal("SFr", AddonFixture.Value("SELECT U_BOY_EXCODE FROM OCRN WHERE CurrCode = 'SFr'"));
            }
            finally
            {
                // Removes the extra currency so later tests see only the currencies RateFeed
                // created.
                AddonFixture.Sql("DELETE FROM OCRN WHERE CurrCode = 'SFr'");
            }
        }

        [Fact]
        public void TodaysRatesAreImportedAtStartForEveryForeignCurrency()
        {
            // The feed quotes rates per 100 units, so 746,00 becomes 7.46. DKK gets no rate, so
            // Rate returns null.
            Assert.Equal(7.46, RateFeed.Rate("€"));
            Assert.Equal(6.4, RateFeed.Rate("USD"));
            Assert.Null(RateFeed.Rate("DKK"));
        }
    }
}
