/*
 * Checks that the partner defaults stored through Configure reach window 134. After an add they
 * must be in the OCRD row, and on a new record the type, group, price list and tax fields must
 * follow the configured type.
 */
using Xunit;

namespace Tests.DefaultData
{
    [Collection("Addon")]
    public class BusinessPartnerFormTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        /// <summary>
        /// The DefaultDataCompany parameter only makes xUnit create that fixture for this class;
        /// the instance is not kept.
        /// </summary>
        public BusinessPartnerFormTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        /// <summary>The client opens a new partner as a customer: the first partner of a window gets the customer defaults.</summary>
        [Fact]
        public void AddedBusinessPartnerCarriesTheDefaults()
        {
            // BOY_56 and BOY_57 get different groups, 100 and 101. The row check then shows which
            // one type C picked.
            _addon.Configure("select BOY_55 C", "select BOY_56 100", "select BOY_57 101", "select BOY_58 EUR", "set BOY_64 5", "set BOY_65 1000");
            _addon.Run("open 134");
            _addon.Run("set 134 5 C900");
            _addon.Run("set 134 7 Nine");
            _addon.Run("click 134 1");
            _addon.CloseAll("134");

            // Rows joins the columns with '|'. Group 100 here means the customer type took the
            // BOY_56 group and not the BOY_57 group.
            Assert.Equal(new[] { "C|100|EUR|5|1000" }, AddonFixture.Rows("SELECT CardType, GroupCode, Currency, Discount, CreditLine FROM OCRD WHERE CardCode = 'C900'"));
        }

        [Theory]
        [InlineData("C", "100", "1", "Y", "S1")]
        [InlineData("S", "101", "2", "N", "P1")]
        public void TypeChoosesGroupPriceListAndTax(string type, string group, string priceList, string taxType, string taxGroup)
        {
            // Every pair is configured for both types: groups 100/101, price lists 1/2, tax types
            // Y/N and tax groups S1/P1. Only the BOY_55 type changes between the two cases.
            _addon.Configure("select BOY_55 " + type, "select BOY_56 100", "select BOY_57 101", "select BOY_62 1", "select BOY_95 2",
                             "select BOY_71 Y", "select BOY_72 S1", "select BOY_93 N", "select BOY_94 P1");
            _addon.Run("open 134");
            _addon.Run("menu 1282");
            var form = _addon.Run("show 134");
            _addon.CloseAll("134");

            // Items 40, 16, 81, 76 and 183 must carry the value of the pair that matches the type,
            // for example S gives 101, 2, N and P1.
            Assert.Contains("40 combobox = \"" + type + "\"", form);
            Assert.Contains("16 combobox = \"" + group + "\"", form);
            Assert.Contains("81 combobox = \"" + priceList + "\"", form);
            Assert.Contains("76 combobox = \"" + taxType + "\"", form);
            Assert.Contains("183 edit = \"" + taxGroup + "\"", form);
        }
    }
}
