/*
 * Checks that the sync started from the configuration form flags contacts and sends merge tags.
 * The service is given three L1 members: subscribed, cleaned and unsubscribed. A merge tag row
 * maps the Name field to FNAME. Because the sync writes in the background, Flags polls until the
 * expected flags appear.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class SyncTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public SyncTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
        }

        /// <summary>The bounce and unsubscribe flags of the contacts once the background sync has written them.</summary>
        private static string Flags(string expected)
        {
            // Flags polls every 100 ms for up to 20 seconds and returns the last value it read, so
            // a timeout shows the actual flags in the failed assert. In "NN YN NY", contact 1 has
            // no flag, contact 2 is bounced and contact 3 is unsubscribed.
            var watch = Stopwatch.StartNew();
            string flags;
            while ((flags = string.Join(" ", AddonFixture.Rows("SELECT U_BOY_18_BOUNCE || U_BOY_18_UNSUB FROM OCPR ORDER BY CntctCode"))) != expected && watch.ElapsedMilliseconds < 20000)
                Thread.Sleep(100);
            return flags;
        }

        [Fact]
        public void SyncFlagsBouncesAndUnsubscribesAndSendsMergeTags()
        {
            MailChimpData.Service.Member("L1", "ann@a.example", "subscribed");
            MailChimpData.Service.Member("L1", "Bob@a.example", "cleaned");
            MailChimpData.Service.Member("L1", "cid@b.example", "unsubscribed", "NORMAL");
            // The merge-tag row is inserted directly, mapping field Name of table 2 to FNAME for
            // list L1.
            AddonFixture.Sql("INSERT INTO [@BOY_18_MERGETAGS] (Code, Name, U_BOY_18_LIST, U_BOY_18_FIELD, U_BOY_18_TABLE, U_BOY_18_MERGETAG) VALUES ('1', '1', 'L1', 'Name', 2, 'FNAME')");
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("answer 1");
            _addon.Run("click BOY_18_CONF BOY_05");

            Assert.Equal("NN YN NY", Flags("NN YN NY"));
            // FNAME=Ann shows that the mapped Name field of the subscribed contact was sent with
            // the subscription.
            Assert.Contains("listSubscribe L1 ann@a.example FNAME=Ann Html False True True False", MailChimpData.Service.Calls);
        }
    }
}
