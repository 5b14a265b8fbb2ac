/*
 * Calls ValidatorController.ValiderBpData and ExchangeRateCheck directly on seeded data, with no
 * form open. Each vendor is left incomplete in one way for its bank format, and the list of
 * missing items that comes back is compared exactly, order included. The rate test shows that DKK
 * passes with no rate row, while EUR needs an ORTT row for the day.
 */
using System;
using BankOut.Control;
using Xunit;

namespace Tests.BankOut
{
    /// <summary>The checks payments rest on: a vendor's bank data per format and the exchange rates a payment date needs.</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        public RuleTests(AddonFixture addon)
        {
            Bank.Seed();
        }

        [Fact]
        public void VendorBankDataIsCheckedPerFormat()
        {
            Bank.Vendor("RK", "KAS_KTO");
            Bank.Vendor("RI", "KAS_INB");
            Bank.Vendor("RO", "KAS_OVU");
            Bank.Vendor("RN", "");
            // With no default branch and no payment code, RK is reported for both the standard
            // payment method and RegNr.
            AddonFixture.Sql("UPDATE OCRD SET DflBranch = '', PymCode = '' WHERE CardCode = 'RK'");
            // A user number of seven digits is refused; the message requires eight.
            AddonFixture.Sql("UPDATE OCRB SET UsrNumber1 = '1234567' WHERE CardCode = 'RI'");
            AddonFixture.Sql("UPDATE OCRD SET U_BOY_OMK = '-', DflBankKey = '9' WHERE CardCode = 'RO'");
            AddonFixture.Sql("UPDATE OCRB SET IBAN = '' WHERE CardCode = 'RO'");
            Assert.Equal(new[] { "Standard betalingsmåde", "RegNr" }, ValidatorController.ValiderBpData("RK", true));
            Assert.Equal(new[] { "Brugernummer 1 (kreditor nummer) skal være 8 cifre" }, ValidatorController.ValiderBpData("RI", true));
            Assert.Equal(new[] { "Omk. ved udenlandsk", "Bank konti - IBAN", "Bank definition - SWIFT-kode" }, ValidatorController.ValiderBpData("RO", true));
            // A vendor with no bank format is reported only when the second argument is true; with
            // false the same vendor gives an empty list.
            Assert.Equal(new[] { "Bank Format" }, ValidatorController.ValiderBpData("RN", true));
            Assert.Empty(ValidatorController.ValiderBpData("RN", false));
        }

        [Fact]
        public void PaymentDateNeedsARateForEveryForeignCurrency()
        {
            var day = new DateTime(2024, 7, 1);
            Assert.True(ExchangeRateCheck.SystemCurrencyRateCheck(day));
            // DKK passes on a day for which no rate is inserted here, while EUR fails until the
            // ORTT row below is added.
            Assert.True(ExchangeRateCheck.CurrencyRateCheck(day, "DKK"));
            Assert.False(ExchangeRateCheck.CurrencyRateCheck(day, "EUR"));
            AddonFixture.Sql("INSERT INTO ORTT (RateDate, Currency, Rate) VALUES ('2024-07-01', 'EUR', 7.46)");
            Assert.True(ExchangeRateCheck.CurrencyRateCheck(day, "EUR"));
        }
    }
}
