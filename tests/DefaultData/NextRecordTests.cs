/*
 * Adds two records in a row in one window 134 and in one window 150 without closing the window in
 * between. Only the second record is then read from the database, so the defaults must be applied
 * again after each add.
 */
using Xunit;

namespace Tests.DefaultData
{
    /// <summary>After an add the client empties the window for the next record, which gets the defaults again.</summary>
    [Collection("Addon")]
    public class NextRecordTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public NextRecordTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        [Fact]
        public void SecondPartnerAddedInTheWindowCarriesTheDefaults()
        {
            // BOY_57 is 0 here, and the group is not among the columns read back for C911.
            _addon.Configure("select BOY_55 C", "select BOY_56 100", "select BOY_57 0", "select BOY_58 EUR", "set BOY_64 5", "set BOY_65 1000");
            _addon.Run("open 134");
            // The same window is reused for both codes; clicking item 1 adds the record and leaves
            // the window open.
            foreach (var code in new[] { "C910", "C911" })
            {
                _addon.Run("set 134 5 " + code);
                _addon.Run("set 134 7 Partner");
                _addon.Run("click 134 1");
            }

            _addon.CloseAll("134");

            // Only C911 is read, which is the record entered after the window was emptied by the
            // first add.
            Assert.Equal(new[] { "C|EUR|5|1000" }, AddonFixture.Rows("SELECT CardType, Currency, Discount, CreditLine FROM OCRD WHERE CardCode = 'C911'"));
        }

        [Fact]
        public void SecondItemAddedInTheWindowCarriesTheDefaults()
        {
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_21 N", "set BOY_24 N", "set BOY_26 Box", "set BOY_34 5", "select BOY_17 P1",
                             "select BOY_18 S1", "select BOY_102 -1");
            _addon.Run("open 150");
            foreach (var code in new[] { "I910", "I911" })
            {
                _addon.Run("set 150 5 " + code);
                _addon.Run("set 150 7 Item");
                _addon.Run("click 150 1");
            }

            _addon.CloseAll("150");

            // Only I911 is read. It must have the same values the single-item test expects for its
            // one add.
            Assert.Equal(new[] { "I|N|Y|Box|5" }, AddonFixture.Rows("SELECT ItemType, SellItem, PrchseItem, BuyUnitMsr, MinLevel FROM OITM WHERE ItemCode = 'I911'"));
        }
    }
}
