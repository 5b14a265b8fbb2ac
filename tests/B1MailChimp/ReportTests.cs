/*
 * Checks the bounce and unsubscribe reports against three members of list L1: one subscribed, one
 * cleaned and one unsubscribed with reason NORMAL. Each report must show the matching contact and
 * set that contact's flag in OCPR. A contact who is subscribed on another list must not be
 * reported as unsubscribed.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class ReportTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public ReportTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
            MailChimpData.Service.Member("L1", "ann@a.example", "subscribed");
            // The address has a capital B, yet the report row below shows it unchanged.
            MailChimpData.Service.Member("L1", "Bob@a.example", "cleaned");
            MailChimpData.Service.Member("L1", "cid@b.example", "unsubscribed", "NORMAL");
        }

        [Fact]
        public void BounceReportFlagsAndListsHardBounces()
        {
            _addon.Run("menu BOY_18_BOUNCR");

            // The report row gives the partner name, contact name and address of the cleaned
            // member, and contact 2 is the only one flagged as bounced.
            Assert.Contains("0 | Alfa | Bob | Bob@a.example", _addon.Run("show BOY_18_REPORT"));
            Assert.Equal(new[] { "2" }, AddonFixture.Rows("SELECT CntctCode FROM OCPR WHERE U_BOY_18_BOUNCE = 'Y'"));
        }

        [Fact]
        public void UnsubscribeReportFlagsAndListsUnsubscribedWithTheirReason()
        {
            _addon.Run("menu BOY_18_UNSUBR");

            // The reason NORMAL given to the service shows up in the report as "NORMAL by user".
            Assert.Contains("0 | Beta | Cid | cid@b.example | NORMAL by user", _addon.Run("show BOY_18_REPORT"));
            Assert.Equal(new[] { "3" }, AddonFixture.Rows("SELECT CntctCode FROM OCPR WHERE U_BOY_18_UNSUB = 'Y'"));
        }

        [Fact]
        public void ContactSubscribedOnAnotherListIsNotReportedAsUnsubscribed()
        {
            // A second list is added, and the same address is subscribed there, before the report
            // runs.
            MailChimpData.Service.Lists["L2"] = "Offers";
            MailChimpData.Service.Member("L2", "cid@b.example", "subscribed");
            _addon.Run("menu BOY_18_UNSUBR");

            Assert.Contains("BOY_18_02 grid rows=0", _addon.Run("show BOY_18_REPORT"));
            // With that subscription the grid is empty and no contact is flagged.
            Assert.Empty(AddonFixture.Rows("SELECT CntctCode FROM OCPR WHERE U_BOY_18_UNSUB = 'Y'"));
        }
    }
}
