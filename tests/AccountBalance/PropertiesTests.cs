/*
 * Filters the report for customers 10001 to 10002 by the business partner properties ticked in the
 * BOY_10_PROPERTIES dialog, joined by OR or AND. It then checks which statements reach the PDF.
 */
using Xunit;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class PropertiesTests : IClassFixture<AccountBalanceFixture>
    {
        private readonly AccountBalanceFixture _addon;

        public PropertiesTests(AccountBalanceFixture addon)
        {
            _addon = addon;
        }

        /// <summary>Opens the properties dialog from the report form, ticks the given rows, picks And/Or and presses OK.</summary>
        private string Choose(string andOr, params int[] rows)
        {
            _addon.OpenReport("10001", "10002");
            _addon.Run("click BOY_10_KONTOUDTOG BOY_43");
            foreach (var row in rows)
            {
                // Rows are ticked by their index in the grid BOY_7; the asserts show that BOY_4
                // picks OR and BOY_5 picks AND.
                _addon.Run("set BOY_10_PROPERTIES BOY_7 " + row + " CHECKBOX Y");
            }
            _addon.Run("click BOY_10_PROPERTIES " + andOr);
            _addon.Run("click BOY_10_PROPERTIES BOY_10");
            return _addon.Run("show BOY_10_KONTOUDTOG");
        }

        [Fact]
        public void PropertyFilterKeepsOnlyPartnersWithTheProperty()
        {
            Assert.Contains("BOY_44 edit (disabled) = \"1 Properties ]OR[\"", Choose("BOY_4", 1));
            _addon.Produce();

            var page = Assert.Single(_addon.PdfPages());
            Assert.Contains("Alfa A/S", page);
        }

        [Fact]
        public void AndNeedsEveryTickedProperty()
        {
            Assert.Contains("2 Properties ]AND[", Choose("BOY_5", 0, 1));
            // Rows 0 and 1 together match no partner in the range, so AND leaves nothing to print.
            Assert.Contains("No Data", _addon.Produce());
        }

        [Fact]
        public void NoTickedPropertyMeansNoFilter()
        {
            Assert.Contains("None of the properties", Choose("BOY_4"));
            _addon.Produce();

            // Two pages, one per customer, the same result as with no filter at all.
            Assert.Equal(2, _addon.PdfPages().Length);
        }
    }
}
