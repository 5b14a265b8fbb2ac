/*
 * Produces pay-in slips for single customers and reads the PDF text back. It checks the code line
 * with its check digit, the addresses and the amount, then the code-line-only variant, and finally
 * the refusal of a customer code that is not all digits.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class PayInSlipTests : IClassFixture<AccountBalanceFixture>
    {
        private readonly AccountBalanceFixture _addon;

        public PayInSlipTests(AccountBalanceFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void PayInSlipCarriesTheCodeLineAddressesAndAmount()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The Danish culture writes the thousands separator as a period, so 1,100.00 (500 +
            // 1,000 - 400) appears as 1.100 followed by 00. The old culture is restored in finally
            // because the same thread runs later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                _addon.OpenReport("10001", "10001");
                _addon.Run("click BOY_10_KONTOUDTOG BOY_24");
                _addon.Run("click BOY_10_KONTOUDTOG BOY_27");
                _addon.Produce();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            var page = Assert.Single(_addon.PdfPages());
            // 10001 padded to 14 digits, weights 1,2,...: sum 2, check digit 8.
            Assert.Contains("+71<100010000000008 +12345678<", page);
            Assert.Contains("Alfa A/S\nStrandvej 5\n2900 Hellerup", page);
            Assert.Contains("Nordlys ApS", page);
            Assert.Contains("1.100\n00\n31.01.2024", page);
        }

        [Fact]
        public void OnlyTheCodeLineAndACheckDigitOfZero()
        {
            _addon.OpenReport("19", "19");
            _addon.Run("click BOY_10_KONTOUDTOG BOY_24");
            // With BOY_50 ticked the slip keeps the code line but drops the addresses, so the
            // second address asserted in the first test must be absent.
            _addon.Run("click BOY_10_KONTOUDTOG BOY_50");
            _addon.Produce();

            var page = Assert.Single(_addon.PdfPages());
            // 19 padded: 1 + (9*2 = 18 -> 1+8) = 10, a multiple of ten, so the check digit is 0.
            Assert.Contains("Payment", page);
            Assert.Contains("+71<190000000000000 +12345678<", page);
            Assert.DoesNotContain("Nordlys ApS", page);
        }

        [Fact]
        public void AlphanumericCustomerCodeStopsThePayInSlip()
        {
            _addon.OpenReport("C-X", "C-X");
            _addon.Run("click BOY_10_KONTOUDTOG BOY_24");
            Assert.Contains("Only BP codes with numeric numbers are supported for Pay In Form", _addon.Produce());
        }
    }
}
