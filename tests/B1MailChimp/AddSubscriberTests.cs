/*
 * Checks the form that adds contacts to a mailing list. The constructor makes Ann a subscribed
 * member of L1, marks contact 2 as bounced and opens the form. That leaves Cid as the only contact
 * offered. The service records each call for the assertions.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class AddSubscriberTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public AddSubscriberTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
            MailChimpData.Service.Member("L1", "ann@a.example", "subscribed");
            AddonFixture.Sql("UPDATE OCPR SET U_BOY_18_BOUNCE = 'Y' WHERE CntctCode = 2");
            _addon.Run("menu BOY_18_SUBR");
        }

        [Fact]
        public void TickedContactsAreSubscribedToTheListWithTheChosenGroups()
        {
            _addon.Run("select BOY_18_ADDSUB BOY_06 L1");
            _addon.Run("select BOY_18_ADDSUB BOY_11 7");
            _addon.Run("click BOY_18_ADDSUB BOY_17 0 BOY_13b");
            _addon.Run("click BOY_18_ADDSUB BOY_25");
            _addon.Run("click BOY_18_ADDSUB BOY_02 0 BOY_01a");
            _addon.Run("click BOY_18_ADDSUB 1");

            // The recorded text leaves out the API key and flattens the merge struct. GROUPINGS
            // holds grouping 7 with its group News, as chosen above.
            Assert.Contains("listSubscribe L1 cid@b.example GROUPINGS={0={groups=News,id=7}} Html False True True False", MailChimpData.Service.Calls);
            // The grid is emptied once the contacts have been added.
            Assert.Contains("BOY_02 grid rows=0", _addon.Run("show BOY_18_ADDSUB"));
        }

        [Fact]
        public void OnlyContactsNotOnAListAndNotBouncedAreOfferedAndAListIsRequired()
        {
            _addon.Run("click BOY_18_ADDSUB BOY_25");

            Assert.Contains("0 | N | Beta | Cid | cid@b.example", _addon.Run("show BOY_18_ADDSUB"));
            Assert.Contains("BOY_02 grid rows=1", _addon.Run("show BOY_18_ADDSUB"));
            _addon.Run("click BOY_18_ADDSUB BOY_02 0 BOY_01a");
            // Nothing is sent without a list, even with a contact ticked.
            Assert.Contains("Please select a list before adding", _addon.Run("click BOY_18_ADDSUB 1"));
            Assert.DoesNotContain(MailChimpData.Service.Calls, c => c.StartsWith("listSubscribe"));
        }

        [Fact]
        public void TheBusinessPartnerTypeFilterKeepsOnlyThatType()
        {
            _addon.Run("select BOY_18_ADDSUB BOY_05 C");
            _addon.Run("click BOY_18_ADDSUB BOY_25");

            // Cid belongs to L1, a partner of type L, so filtering on C leaves no rows.
            Assert.Contains("BOY_02 grid rows=0", _addon.Run("show BOY_18_ADDSUB"));
        }
    }
}
