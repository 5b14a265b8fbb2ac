/*
 * Checks that an empty purchase tax group in the item defaults still lets the BOY_31 value reach
 * field 157 and the sales tax group S1 reach field 69 of a new window 150.
 */
using Xunit;

namespace Tests.DefaultData
{
    [Collection("Addon")]
    public class ItemTaxTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public ItemTaxTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        [Fact]
        public void BlankPurchaseTaxKeepsTheDefaultsAfterIt()
        {
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_31 6", "select BOY_17 \"\"", "select BOY_18 S1", "select BOY_102 -1");
            _addon.Run("open 150");
            var form = _addon.Run("show 150");
            _addon.CloseAll("150");

            Assert.Contains("157 edit = \"6\"", form);
            Assert.Contains("69 combobox = \"S1\"", form);
        }
    }
}
