/*
 * Checks the mailing-list actions on the partner form opened for L1, whose contact on row 1 is
 * Cid. They are syncing its flags, unsubscribing through its unsubscribe field, and the properties
 * window. Each test gives the service whatever membership it needs first, and answers
 * confirmations before the action that asks.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class BusinessPartnerTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public BusinessPartnerTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
            _addon.Run("open 134 L1");
        }

        [Fact]
        public void SyncSelectedContactRefreshesItsFlagsAndSendsItsMergeTags()
        {
            // For an unsubscribed member with reason NORMAL, the refresh shows the contact's two
            // flags as N and Y.
            MailChimpData.Service.Member("L1", "cid@b.example", "unsubscribed", "NORMAL", "Cid");

            Assert.Contains("Refresh completed", _addon.Run("click 134 BOY_04_3"));
            Assert.Contains("1 | Cid | cid@b.example | N | Y", _addon.Run("show 134"));
            // The merges struct arrives empty, which shows as the doubled space. Reset has emptied
            // the merge tag table beforehand.
            Assert.Contains("listSubscribe L1 cid@b.example  Html False True True False", MailChimpData.Service.Calls);
        }

        [Fact]
        public void UnsubscribingAContactUnsubscribesItEverywhereAndResubscribingIsRefused()
        {
            MailChimpData.Service.Member("L1", "cid@b.example", "subscribed");
            _addon.Run("answer 1");
            // Choosing Y in the unsubscribe field, with the question answered yes, unsubscribes
            // Cid from L1.
            _addon.Run("select 134 107 1 U_BOY_18_UNSUB Y");

            Assert.Contains("listUnsubscribe L1 cid@b.example", MailChimpData.Service.Calls);
            // Setting the field back to N is refused afterwards.
            Assert.Contains("You cannot reubscribe a contact person", _addon.Run("select 134 107 1 U_BOY_18_UNSUB N"));
        }

        [Fact]
        public void PropertiesShowTheMembershipsOfTheContact()
        {
            MailChimpData.Service.Member("L1", "cid@b.example", "subscribed");
            _addon.Run("click 134 BOY_04_1");

            Assert.Contains("Newsletter", _addon.Run("show BOY_18_PROF"));
        }

        [Fact]
        public void PropertiesSubscribeTheContactToTheChosenListAndGroups()
        {
            _addon.Run("click 134 BOY_04_1");
            _addon.Run("select BOY_18_PROF BOY_18_7 L1");
            _addon.Run("select BOY_18_PROF BOY_18_16 7");
            _addon.Run("click BOY_18_PROF BOY_18_18 0 BOY_18_19b");
            _addon.Run("click BOY_18_PROF 1");

            Assert.Contains("listSubscribe L1 cid@b.example GROUPINGS={0={groups=News,id=7}} Html False True True False", MailChimpData.Service.Calls);
        }

        [Fact]
        public void AContactOnNoListIsNeitherSyncedNorUnsubscribed()
        {
            // With no membership anywhere, both actions stop with a message, and the service never
            // gets a subscribe or unsubscribe call.
            Assert.Contains("Could not update the contact person as the email does not exist in mail chimp", _addon.Run("click 134 BOY_04_3"));
            _addon.Run("answer 1");
            Assert.Contains("Member is not part of any list and cannot be unsubscribed", _addon.Run("select 134 107 1 U_BOY_18_UNSUB Y"));
            Assert.DoesNotContain(MailChimpData.Service.Calls, c => c.StartsWith("listSubscribe") || c.StartsWith("listUnsubscribe"));
        }

        [Fact]
        public void DecliningTheUnsubscribeKeepsTheFlagAndPropertiesNeedOkMode()
        {
            // Answering no to the question leaves the flag at N.
            _addon.Run("answer 2");
            _addon.Run("select 134 107 1 U_BOY_18_UNSUB Y");
            Assert.Contains("1 | Cid | cid@b.example | N | N", _addon.Run("show 134"));

            _addon.Run("set 134 7 Gamma");
            // Editing field 7 takes the form out of ok mode, and the properties window then
            // refuses to open.
            Assert.Contains("Properties window is only available in ok mode", _addon.Run("click 134 BOY_04_1"));
            Assert.Empty(MailChimpData.Service.Calls);
        }
    }
}
